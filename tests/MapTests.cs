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
        Ride(6);
        Assert.True(UI.winPanel.gameObject.activeSelf);
    }
}
