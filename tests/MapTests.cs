/*
 * On stage 2 the look button zooms the road out to half scale and hides itself. Either lookback or
 * a touch during the map view zooms back to full scale, and the run can still be won afterwards.
 */
using UnityEngine;
using Xunit;

public class MapTests : StageRunTest
{
    [Fact]
    public void LookAtTheMapBeforeTheRunAndBack()
    {
        OpenStage(2);
        Transform roads = GameObject.Find("GameController/Roads").transform;
        Assert.Equal(1, roads.localScale.x, 3);
        Do("click UI/GamePanel/Content/look");
        Do("wait 2");
        Assert.Equal(0.5f, roads.localScale.x, 3);
        Assert.False(GameHost.Find("UI/GamePanel/Content/look").activeSelf);

        Do("click UI/GamePanel/Content/lookback");
        Do("wait 3");
        Assert.Equal(1, roads.localScale.x, 3);
        Assert.True(GameHost.Find("UI/GamePanel/Content/look").activeSelf);
        Assert.False(GameHost.Find("UI/GamePanel/Content/lookback").activeSelf);

        // a touch on the map view brings it back as well, through the scene's game object
        Do("click UI/GamePanel/Content/look");
        Do("wait 2");
        // Standard error is swapped for a string writer so anything logged while the touch
        // restores the view can be searched for "Exception". It is put back before the asserts.
        System.IO.TextWriter stderr = System.Console.Error;
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetError(log);
        Ride(0.5f);
        Do("wait 3");
        System.Console.SetError(stderr);
        Assert.Equal(1, roads.localScale.x, 3);
        Assert.DoesNotContain("Exception", log.ToString());
        Ride(6);
        Assert.True(UI.winPanel.gameObject.activeSelf);
    }
}
