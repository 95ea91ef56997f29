/*
 * Checks music and sound effects through the AudioSource on the audio manager object and the
 * playing sources of the pool object, across the title, the menu and an island. Mute buttons act
 * as toggles, and their state is expected to survive a scene reload through the save. Effects
 * lists only sources that are playing, so a finished or stopped effect drops out of it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AudioTests : GameTest
{
    static AudioSource Music { get { return Obj("Managers/AudioManager").GetComponent<AudioSource>(); } }

    static AudioSource[] Effects { get { return Obj("Managers/AudioSourcePoolManager").GetComponentsInChildren<AudioSource>().Where(a => a.isPlaying).ToArray(); } }

    static PlayMenuManager Title()
    {
        // The player's start goes through preload to the menu; the title scene is then loaded on
        // top of that.
        StartGame();
        Engine.LoadScene("title");
        Run(0.1f);
        return Script<PlayMenuManager>();
    }

    [Fact]
    public void TitleMutesMusicAndSoundWithHalfAlphaButtonsThatTheSaveKeeps()
    {
        PlayMenuManager title = Title();
        Assert.True(Music.isPlaying);
        Assert.Equal("MainThemeMusic", Music.clip.name);
        title.MuteMusic();
        title.MuteSound();
        Assert.False(Music.isPlaying);
        // A muted button is shown at half alpha.
        Assert.Equal(0.5f, Obj("Canvas/MusicButton").GetComponent<Image>().color.a);
        Assert.Equal(0.5f, Obj("Canvas/SoundButton").GetComponent<Image>().color.a);
        // Loading the title again must rebuild the muted look from the stored setting.
        Engine.LoadScene("title");
        Run(0.1f);
        Assert.Equal(0.5f, Obj("Canvas/MusicButton").GetComponent<Image>().color.a);
        Script<PlayMenuManager>().MuteSound();
        // The second toggle unmutes, restores full alpha and stores 0 under soundmuted.
        Assert.Equal(1f, Obj("Canvas/SoundButton").GetComponent<Image>().color.a);
        Assert.Equal(0, PlayerPrefs.GetInt("soundmuted"));
    }

    [Fact]
    public void TitleCreditsToggleAndPlayOpensTheMenu()
    {
        PlayMenuManager title = Title();
        title.ShowCredits();
        Assert.True(Shown("Canvas/CreditsPanel"));
        title.ShowCredits();
        Assert.False(Shown("Canvas/CreditsPanel"));
        // Nothing is asserted here; any exception a script throws fails the test, as set up in
        // GameTest.
        title.ShowLeaderboards();
        title.PlayGame();
        Run(0.1f);
        Assert.NotNull(Script<MainMenuManager>());
        Assert.Equal("MainMenuThemeMusic", Music.clip.name);
    }

    [Fact]
    public void MutedMusicPausesAndResumesWhereItWas()
    {
        StartIsland();
        Run(2);
        GameMenu menu = Script<GameMenu>();
        menu.MuteMusic();
        // Muting pauses the music, so its time is not expected to move during the second that
        // follows.
        float pausedAt = Music.time;
        Run(1);
        Assert.False(Music.isPlaying);
        menu.MuteMusic();
        Assert.True(Music.isPlaying);
        Assert.Equal(pausedAt, Music.time);
        // The music is muted again before Reload saves, so the new island starts muted and the
        // toggle after the load is what restarts it.
        menu.MuteMusic();
        Reload();
        Script<GameMenu>().MuteMusic();
        Assert.True(Music.isPlaying);
        Assert.Equal(0.5f, Music.volume);
    }

    [Fact]
    public void AStartPlaysNoMainThemeBeforeTheMenusTheme()
    {
        Engine.LoadScene("preload");
        Run(0.1f);
        // After 0.1 seconds of preload no music plays; within a second the menu theme has started.
        Assert.False(Music.isPlaying);
        Run(1);
        Assert.Equal("MainMenuThemeMusic", Music.clip.name);
    }

    [Fact]
    public void TheBattleLoopEndsWithTheFightWhenSoundIsToggledDuringIt()
    {
        PlayerPrefs.SetInt("MaxAccidentsChosenValue", 10);
        GameManager gm = WithMercenary(0, 0);
        GameMenu menu = Script<GameMenu>();
        // Sound is muted before the first fight and switched on during it.
        menu.MuteSound();
        Meet(3, () =>
        {
            gm.FightA3();
            menu.MuteSound();
            gm.SkipFightA3();
            Assert.True(Shown("Accident03/Second"));
            gm.CloseA3();
            return true;
        });
        Meet(3, () =>
        {
            gm.FightA3();
            // With sound on at the start of the fight, the battle loop plays from the pool.
            Assert.Contains(Effects, a => a.clip.name == "BattleLoop");
            menu.MuteSound();
            gm.SkipFightA3();
            gm.CloseA3();
            return true;
        });
        // Muting during the fight and closing it must leave no effect playing, the loop included.
        Assert.Empty(Effects);
    }

    [Fact]
    public void ButtonsPlayTheTouchEffectFromThePoolUnlessSoundIsMuted()
    {
        StartIsland().PlayButtonSound();
        // One button press takes one pool source playing the touch clip, which has finished after
        // 1.1 seconds.
        Assert.Equal("GuiTouchClip", Assert.Single(Effects).clip.name);
        Run(1.1f);
        Assert.Empty(Effects);
        Script<GameMenu>().MuteSound();
        Script<GameManager>().PlayButtonSound();
        Assert.Empty(Effects);
    }
}
