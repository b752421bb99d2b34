/*
 * Sets the music volume to 0.3 and turns sound off in the home settings, then restarts on the same
 * data. The slider, the toggle, the volume and both mute flags must come back. Turning sound on
 * again unmutes the music, which plays.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{
    [Fact]
    public void VolumeAndMuteAreSetAndKeptAfterARestart()
    {
        const string set = "UI/HomePanel/setobj/";
        AudioSource music = AudioManager.DefaultMusicSource;
        Do("click UI/HomePanel/ButtonSetOn_Click");
        Do("slide " + set + "Setvolume 0.3");
        Assert.Equal(0.3f, UI.homePanel.sound.volume, 3);
        Assert.Equal(0.3f, music.volume, 3);
        Do("toggle " + set + "ToggleSound_Changed off");
        Assert.True(music.mute);
        Assert.True(AudioManager.SoundMute);
        Do("click " + set + "CloseSet");
        Assert.False(GameHost.Find("UI/HomePanel/setobj").activeSelf);

        Restart();
        // The music source is fetched again because the restart started a new game.
        music = AudioManager.DefaultMusicSource;
        Assert.Equal(0.3f, Find<Slider>(set + "Setvolume").value, 3);
        Assert.Equal(0.3f, music.volume, 3);
        Assert.False(Find<Toggle>(set + "ToggleSound_Changed").isOn);
        Assert.True(AudioManager.MusicMute && AudioManager.SoundMute);
        Assert.True(music.mute);

        Do("click UI/HomePanel/ButtonSetOn_Click");
        Do("toggle " + set + "ToggleSound_Changed on");
        Assert.False(music.mute || AudioManager.SoundMute);
        Assert.True(music.isPlaying);
    }
}
