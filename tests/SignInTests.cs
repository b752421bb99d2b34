/*
 * The sign-in view opens on the first start of a day and from its button. A new day, faked by
 * moving lastDay back one day, also resets the online award count and countdown kept in
 * PlayerPrefs.
 */
using System;
using UnityEngine;
using Xunit;

public class SignInTests : GameTest
{
    static bool SignViewOpen => GameHost.Find("UI/HomePanel/SignView").activeSelf;

    [Fact]
    public void SignInOpensOnANewDayAndFromItsButton()
    {
        Assert.True(SignViewOpen);
        Do("click UI/HomePanel/SignView/Close");
        PlayerPrefs.SetInt("awardOnlineNums", 2);
        PlayerPrefs.SetFloat("countDownTime", 50);
        Restart();
        Assert.False(SignViewOpen);
        Assert.Equal(2, PlayerPrefs.GetInt("awardOnlineNums"));
        // With two gifts claimed and 50 s left on the countdown, the online gift refuses a click
        // after the restart.
        Assert.StartsWith("refused", host.Do("click UI/HomePanel/OnlineAward"));
        Do("click UI/HomePanel/ButtonSign_Click");
        Assert.True(SignViewOpen);

        // the first start of a new day opens the view and resets the online award
        PlayerPrefs.SetString("lastDay", DateTime.Today.AddDays(-1).ToString());
        Restart();
        Assert.True(SignViewOpen);
        Assert.Equal(0, PlayerPrefs.GetInt("awardOnlineNums"));
        Assert.Equal(0, PlayerPrefs.GetFloat("countDownTime"));
        Do("click UI/HomePanel/OnlineAward");
    }
}
