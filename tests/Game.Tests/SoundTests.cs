/*
 * Each test starts a test world, loads location1 or location2, runs simulated time and then checks
 * audio sources, mute flags, volumes and the mixer's "mainVolume" parameter. MainVolume reads that
 * parameter, and EnterLocation1 loads location1 and waits up to 10 seconds for it. The save tests
 * start online so that a save written by SaveManager.Save is read back when the scene is entered
 * again. DG.Tweening supplies the Ease passed to FadeAllSounds.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;

/// <summary>
/// Sound: location1's first visit, the mixer's fade, muting, channels in the saves and
/// location2's music volume.
/// </summary>
public class SoundTests
{
    private static float MainVolume()
    {
        float value;
        // The assert fails the test when the mixer has no "mainVolume" parameter, instead of
        // returning whatever the out value holds.
        Assert.True(SoundManager.Instance.Mixer.GetFloat("mainVolume", out value));
        return value;
    }

    private static void EnterLocation1()
    {
        Simulation.LoadScene("location1");
        TestWorld.RunUntil(() => Globals.Instance.AllLoaded, 10, "location1 loaded");
    }

    [Fact]
    public void Location1sFirstVisitPlaysTheChorusLoopAloneUntilTheDragonsSoulStartsTheMusic()
    {
        TestWorld.Start();
        EnterLocation1();
        AudioSource chorus = SoundManager.Instance.GetChannelAudio("chorus");
        AudioSource music = SoundManager.Instance.MusAudio;
        Assert.True(chorus.isPlaying && chorus.loop);
        Assert.Equal("brightonchorus3", chorus.clip.name);
        Assert.Equal("sfx", chorus.outputAudioMixerGroup.name);
        // The chorus plays at 0.3 of the sfx volume: with SfxVolume at 1 it is 0.3, compared to
        // five decimals.
        Assert.Equal(0.3f * SoundManager.Instance.SfxVolume, chorus.volume, 5);
        Assert.NotSame(chorus, music);
        Assert.Equal("1_loc", music.clip.name);
        Assert.False(music.isPlaying);

        // One second in, the music is still silent; it starts only later, within 20 seconds.
        Simulation.RunSeconds(1f);
        Assert.False(music.isPlaying);
        TestWorld.RunUntil(() => music.isPlaying, 20, "the music at the dragon's soul");
        Assert.True(chorus.isPlaying && music.loop);
    }

    [Fact]
    public void FadeAllSoundsMovesTheMixersVolumeToItsTargetOverItsTimeAndWantsAMixer()
    {
        TestWorld.Start();
        // Before any location is loaded, the fade returns null.
        Assert.Null(SoundManager.Instance.FadeAllSounds(0f, -80f, 2f));

        EnterLocation1();
        Simulation.RunSeconds(0.1f);
        // Entering location1 fades the mixer up: partway after 0.1 s, and fully at 0 dB by 0.3 s.
        Assert.InRange(MainVolume(), -79f, -1f);
        Simulation.RunSeconds(0.2f);
        Assert.Equal(0f, MainVolume());

        // With Ease.InQuad, 1 s of a 2 s fade gives progress 0.25: -10 + 0.25 × (-70) = -27.5,
        // which lies in the range checked below.
        SoundManager.Instance.FadeAllSounds(-10f, -80f, 2f, Ease.InQuad);
        Assert.Equal(-10f, MainVolume());
        Simulation.RunSeconds(1f);
        Assert.InRange(MainVolume(), -29f, -26f);
        Simulation.RunSeconds(1.1f);
        Assert.Equal(-80f, MainVolume());
    }

    [Fact]
    public void TheInGameMenuMutesEverySoundAndResumingUnmutesThem()
    {
        TestWorld.Start();
        EnterLocation1();
        TestWorld.RunUntil(() => SaveManager.Instance.HasSave && Globals.Instance.GameMode == Globals.GameModes.Game, 30, "the birth's end");
        AudioSource chorus = SoundManager.Instance.GetChannelAudio("chorus");

        Program.Run("key Escape");
        TestWorld.RunUntil(() => Globals.Instance.IngameMainMenu, 3, "the menu open");
        Assert.True(chorus.mute && SoundManager.Instance.MusAudio.mute && SoundManager.Instance.SfxAudio.mute);
        // A channel added and played while the menu is open must come out muted as well.
        SoundManager.Instance.AddChannel("late");
        SoundManager.Instance.PlaySoundLoop("late", "brightonchorus3");
        Assert.True(SoundManager.Instance.GetChannelAudio("late").mute);

        Assert.Equal("", Program.Run("press Resume"));
        TestWorld.RunUntil(() => !Globals.Instance.IngameMainMenu, 3, "the menu closed");
        // Resuming unmutes the chorus, the music and the late channel.
        Assert.False(chorus.mute || SoundManager.Instance.MusAudio.mute || SoundManager.Instance.GetChannelAudio("late").mute);
    }

    [Fact]
    public void AChannelsStateComesBackFromTheSaveLoopsPlayAgainAndStoppedOnesStayStopped()
    {
        TestWorld.StartOnline();
        EnterLocation1();
        TestWorld.RunUntil(() => SaveManager.Instance.HasSave, 30, "the birth's save");
        // The chorus gets a changed pitch and pan, and a loop channel is played and then stopped
        // before the save.
        SoundManager.Instance.SetChannelPitch("chorus", 0.5f);
        SoundManager.Instance.SetChannelPan("chorus", -0.4f);
        SoundManager.Instance.AddChannel("drips", SoundManager.MixerGroups.Loop);
        SoundManager.Instance.PlaySoundLoop("drips", "1_loc");
        SoundManager.Instance.StopChannel("drips");
        SaveManager.Instance.Save();

        EnterLocation1();
        AudioSource chorus = SoundManager.Instance.GetChannelAudio("chorus");
        Assert.True(chorus.isPlaying && chorus.loop);
        // All four values go in one array, so a single failure shows every value.
        Assert.Equal(new object[] { "brightonchorus3", "sfx", 0.5f, -0.4f }, new object[] { chorus.clip.name, chorus.outputAudioMixerGroup.name, chorus.pitch, chorus.panStereo });
        Assert.Equal(0.3f * SoundManager.Instance.SfxVolume, chorus.volume, 5);
        AudioSource drips = SoundManager.Instance.GetChannelAudio("drips");
        Assert.Equal("loop", drips.outputAudioMixerGroup.name);
        Assert.False(drips.isPlaying);
        // The saved music must play again within 1 second.
        TestWorld.RunUntil(() => SoundManager.Instance.isMusicPlayed, 1, "the saved music");
        Assert.Equal("1_loc", SoundManager.Instance.GetChannelClipName("mus"));
    }

    [Fact]
    public void Location2LoadedFromItsSaveAgainAndAgainKeepsItsMusicVolume()
    {
        TestWorld.StartOnline();
        var volumes = new float[3];
        for (int i = 0; i < volumes.Length; i++)
        {
            Simulation.LoadScene("location2");
            TestWorld.RunUntil(() => Globals.Instance.AllLoaded, 30, "location2 loaded");
            Simulation.RunSeconds(2f);
            SaveManager.Instance.Save();
            volumes[i] = SoundManager.Instance.MusVolume;
        }

        // Each pass saves location2 before it is loaded again; only the second and third volumes
        // are compared.
        Assert.Equal(volumes[1], volumes[2]);
    }
}
