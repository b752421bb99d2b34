/*
 * Drives the win screen's buttons after winning a stage. Playback replays the recorded run without
 * paying. Restart replays the stage and pays again, while Next moves to the following stage or,
 * after stage 8, back to stage select. Store and Back lead to stage select. Coins and stageId are
 * read from Game.userData after each step.
 */
using UnityEngine;
using Xunit;

public class WinTests : PlayTest
{
    [Fact]
    public void WinScreenPlaysTheGhostBackRestartsGoesOnAndLeaves()
    {
        Win(6); // a stage past the first three plays back its recorded run too
        // A first win on stage 6 pays 30 coins.
        Assert.Equal(30, Game.userData.coins);

        // playback: the recorded run rides alone to the flag, and the win screen comes back unpaid
        Do("click UI/WinPanel/PlaybackButtonOn_Click");
        Do("wait 7");
        GameObject ghost = GameHost.Find("GameController/Roads/StartPoint/shadow");
        // Past x 10 at full alpha shows that the ghost rode forward and is drawn opaque.
        Assert.True(ghost.transform.position.x > 10);
        Assert.Equal(1, ghost.GetComponent<SpriteRenderer>().color.a);
        // Waits at most 4 for the win panel to return, then coins must still be 30.
        WaitFor(() => UI.winPanel.gameObject.activeSelf, 4);
        Assert.Equal(30, Game.userData.coins);

        Do("click UI/WinPanel/ButtonRestart_Click");
        Assert.True(Shown("UI/GamePanel"));
        Do("wait 5");
        // Going from 30 to 45 adds 15, which at 5 a star is three stars.
        Ride(6);
        Assert.Equal(45, Game.userData.coins); // a repeat pays 5 a star

        Do("click UI/WinPanel/ButtonNext_Click");
        Assert.Equal(7, Game.userData.stageId);
        Assert.True(Shown("UI/GamePanel"));
        Do("wait 5");
        Ride(6);
        Assert.True(Shown("UI/WinPanel"));

        Do("click UI/WinPanel/ButtonStore_Click");
        Assert.True(Shown("UI/StorePanel"));
        Do("click UI/StorePanel/ButtonBack_Click");
        Assert.True(Shown("UI/StagePanel"));
        // One ride on stage 7 stores three stars.
        Assert.Equal(3, Game.userData.StageStar(7));

        Do("click UI/StagePanel/ScrollView/Content/Page(Clone)/Cell2");
        Do("wait 5");
        Ride(6);
        Do("click UI/WinPanel/ButtonBack_Click");
        Assert.True(Shown("UI/StagePanel"));
        Assert.False(Shown("UI/WinPanel"));
    }

    [Fact]
    public void EveryEighthStageNextReturnsToStageSelect()
    {
        Win(7);
        Do("click UI/WinPanel/ButtonNext_Click");
        Assert.Equal(8, Game.userData.stageId);
        Assert.True(Shown("UI/GamePanel"));
        Do("wait 5");
        Ride(6);
        Assert.True(Shown("UI/WinPanel"));

        // Next after stage 8 shows stage select, keeps stageId at 8 and removes GameController.
        Do("click UI/WinPanel/ButtonNext_Click");
        Do("wait 5");
        Assert.True(Shown("UI/StagePanel"));
        Assert.False(Shown("UI/GamePanel"));
        Assert.Equal(8, Game.userData.stageId);
        Assert.Null(GameObject.Find("GameController"));
    }
}
