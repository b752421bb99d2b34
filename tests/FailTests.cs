/*
 * Plays stage 2 into crashes and checks the fail screen. Its tip must be one of the six known
 * lines, and its restart and home buttons lead back into a run or to the stage list. The bike
 * offer appears only on the run after the third failure, whichever way the player came back.
 */
using UnityEngine;
using Xunit;

public class FailTests : PlayTest
{
    /// <summary>
    /// Every tip the fail screen may show; the test only checks membership, so order does not
    /// matter.
    /// </summary>
    static readonly string[] Tips =
    {
        "适当控制速度让你更好的通关", "更换车辆获得更强的战斗力", "左右倾斜手机通过重力感应控制车身",
        "有时候刹车也是必须的", "是不是该换一辆车啦？", "别灰心，继续加油哦",
    };

    [Fact]
    public void CrashShowsFailScreenWithATipThenRestartAndHome()
    {
        OpenStage(2);
        Crash();
        Assert.False(Shown("UI/GamePanel"));
        Assert.Contains(Text("UI/FailPanel/tiptext"), Tips);

        Do("click UI/FailPanel/ButtonRestart_Click");
        Assert.True(Shown("UI/GamePanel"));
        Assert.False(Shown("UI/FailPanel"));
        // Five seconds lets the restarted run arm before riding, as OpenStage does.
        Do("wait 5");
        Ride(6);
        Assert.True(Shown("UI/WinPanel"));

        Do("click UI/WinPanel/ButtonRestart_Click");
        Do("wait 5");
        Crash();
        Do("click UI/FailPanel/ButtonHome_Click");
        Assert.True(Shown("UI/StagePanel"));
        Assert.False(Shown("UI/FailPanel"));
        // Going home destroys the stage's controller object, so Find returns null.
        Assert.Null(GameObject.Find("GameController"));
    }

    [Fact]
    public void AfterEveryThirdFailureTheNextRunOffersABike()
    {
        OpenStage(2);
        for (int fail = 1; fail <= 4; fail++)
        {
            Crash();
            // Odd failures go home and reopen stage 2 through Cell1, and even ones restart, so the
            // failure count spans both ways back.
            if (fail % 2 == 0) Do("click UI/FailPanel/ButtonRestart_Click");
            else
            {
                Do("click UI/FailPanel/ButtonHome_Click");
                Do("click UI/StagePanel/ScrollView/Content/Page/Cell1");
            }
            Do("wait 5");
            Assert.Equal(fail == 3, Shown("UI/GamePanel/Content/titlestore"));
            if (fail != 3) continue;
            // a shop bike other than the riding one, shown for 8 s
            string offered = Text("UI/GamePanel/Content/titlestore/bikename");
            Assert.Contains(offered, System.Array.ConvertAll(TableManager.StoreTable.GetRows(), r => r.Name));
            Assert.NotEqual(TableManager.StoreTable.GetRow(Game.userData.bikeId).Name, offered);
            Do("wait 3.1");
            Assert.False(Shown("UI/GamePanel/Content/titlestore"));
        }
    }
}
