/*
 * Checks that game events play their clips through the audio manager's sources while sound is on,
 * and that the same route is silent after the sound toggle on the home settings is switched off.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests : PlayTest
{
    /// <summary>Whether the clip (null: any effect) is heard from a source of the audio manager.</summary>
    static bool Heard(string clip = null)
    {
        AudioManager audio = Find<AudioManager>("AudioManager");
        // The music source is added so a named clip can be found on either kind of source, while
        // the null case leaves music out, so background music alone does not count as an effect; a
        // playing but muted source counts as not heard.
        return audio.SoundSourceList.Concat(new[] { audio.MusicSource }).Any(s => s.isPlaying && !s.mute &&
            (clip == null ? s != audio.MusicSource : s.clip != null && s.clip.name == clip));
    }

    /// <summary>
    /// One pass from the home screen through Cell1, a win, a restart and a crash, with every sound
    /// check expected to equal sound, so the same steps serve both the audible and the muted run.
    /// </summary>
    void RideStageTwo(bool sound)
    {
        Do("click UI/HomePanel/ButtonCommom_Click");
        Assert.Equal(sound, Heard());
        Do("click UI/ClassifyPanel/commom/xian");
        Do("click UI/StagePanel/ScrollView/Content/Page/Cell1");
        Do("wait 5");
        Do("touch 1500 300");
        Do("wait 1");
        Assert.Equal(sound, Heard("movebgm"));
        Do("wait 5");
        Assert.True(Shown("UI/WinPanel"));
        Assert.Equal(sound, Heard("victory"));
        Do("release");
        Do("click UI/WinPanel/ButtonRestart_Click");
        Do("wait 5");
        Crash();
        Assert.Equal(sound, Heard("destroy"));
    }

    [Fact]
    public void ClicksWinsCrashesAndTheEnginePlayTheirClipsUnlessMuted()
    {
        RideStageTwo(true);
        // The first pass ends on the fail panel, so the test walks back home from there and turns
        // sound off before the second, silent pass.
        Do("click UI/FailPanel/ButtonHome_Click");
        Do("click UI/StagePanel/ButtonBack_Click");
        Do("click UI/ClassifyPanel/ButtonBack_Click");
        Do("click UI/HomePanel/ButtonSetOn_Click");
        Do("toggle UI/HomePanel/setobj/ToggleSound_Changed off");
        Do("click UI/HomePanel/setobj/CloseSet");
        Do("wait 1");
        RideStageTwo(false);
    }
}
