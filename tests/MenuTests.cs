// The splash, the main page and its panels, and the stage select, played through the host.
using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MenuTests
{
    /// <summary>The lines of collections card n (its ticks, name and image) on the screen.</summary>
    static string Card(string screen, int n) => string.Join("\n", screen.Split('\n')
        .SkipWhile(l => l != n + " [card]").Skip(1).TakeWhile(l => !l.EndsWith(" [card]") && !l.StartsWith("CloseCollections")));

    /// <summary>
    /// Looks the object up by name on every call, so after a scene load it returns the source found
    /// in the scene at that moment.
    /// </summary>
    static AudioSource Source(string name) => GameObject.Find(name).GetComponent<AudioSource>();

    [Fact]
    public void Job01_SplashFadesInHoldsFadesOutThenOpensMainPage()
    {
        // FromMainPage clears saved prefs and fixes the random seed. Booting again restarts at the
        // splash, so the waits below count from zero.
        Play.FromMainPage();
        Game.Boot();
        Assert.Equal("Fader [fader] black alpha 0.98", Play.Line(Game.Screen(), "Fader"));
        // After 1.1 s the fader has cleared, so the splash has faded in.
        Assert.Equal("Fader [fader] black alpha 0.00", Play.Line(Play.Do("wait 1.1"), "Fader"));
        // At 2.9 s the splash is still held with the fader clear.
        string held = Play.Do("wait 1.8");
        Assert.StartsWith("== Scene_Splash", held);
        Assert.Equal("Fader [fader] black alpha 0.00", Play.Line(held, "Fader"));
        // At 3.5 s the fader is darkening again and the splash is still showing.
        string fading = Play.Do("wait 0.6");
        Assert.StartsWith("== Scene_Splash", fading);
        Assert.DoesNotContain("alpha 0.00", Play.Line(fading, "Fader"));
        // At 4.1 s in total the main page has opened, which is why FromMainPage waits 4.2 s.
        string main = Play.Do("wait 0.6");
        Assert.StartsWith("== Scene_MainPage", main);
        Assert.NotNull(Source("AudioObject"));
        Assert.Equal("music: menuSong, volume 1", Play.Line(main, "music"));
    }

    [Fact]
    public void Job02_MainPageUnlocksCharacter1PlaysIntroOnceAndMenuSong()
    {
        // On a fresh install the first visit unlocks character 1, plays the intro movie and starts
        // the menu song.
        string first = Play.FromMainPage();
        // The value 2 marks a character as unlocked; Job07 shows that a 3 leaves its card locked.
        Assert.Equal(2, PlayerPrefs.GetInt("Character1Unlocked", 0));
        Assert.Equal("movie: Opening.mp4", Play.Line(first, "movie"));
        Assert.Equal("music: menuSong, volume 1", Play.Line(first, "music"));
        // The movie count and a stopped song are the baseline, and a second visit must change
        // neither.
        int movies = Handheld.MoviesPlayed;
        Source("BGMObject").Stop();
        string again = Play.Do("load Scene_MainPage");
        // The first visit set IntroPlayed, so the reload plays no movie.
        Assert.Null(Play.Line(again, "movie"));
        Assert.Equal(movies, Handheld.MoviesPlayed);
        Assert.False(Source("BGMObject").isPlaying); // the menu song already set is not played again
    }

    [Fact]
    public void Job03_FirstPlayOpensTutorialLaterPlayOpensPlayPage()
    {
        Play.FromMainPage();
        // A fresh install has no TutorialDone, so Play leads to the tutorial first and saves both
        // the flag and the scene to return to.
        Assert.StartsWith("== Scene_TutorialPage", Play.Do("tap Play"));
        Assert.Equal("Yes", PlayerPrefs.GetString("TutorialDone", ""));
        Assert.Equal("Scene_PlayPage", PlayerPrefs.GetString("AfterTutorialScene", ""));
        // Leaves the tutorial through Pause, Home and HomeYes. The waits let each panel slide in
        // before its button is tapped.
        Assert.StartsWith("== Scene_MainPage", Play.Do("wait 0.5", "tap Pause", "wait 0.4", "tap Home", "wait 0.4", "tap HomeYes"));
        // TutorialDone is now "Yes", so Play skips the tutorial.
        Assert.StartsWith("== Scene_PlayPage", Play.Do("tap Play"));
    }

    [Fact]
    public void Job04_TutorialFromMenuComesBackToMainPage()
    {
        Play.FromMainPage();
        // From the Tutorial button the saved return scene is the main page, and finishing every
        // tutorial move lands back there.
        Assert.StartsWith("== Scene_TutorialPage", Play.Do("tap Tutorial"));
        Assert.Equal("Scene_MainPage", PlayerPrefs.GetString("AfterTutorialScene", ""));
        Assert.StartsWith("== Scene_MainPage", TutorialTests.Steps(TutorialTests.Moves.Length).Last());
        Assert.Equal("Yes", PlayerPrefs.GetString("TutorialDone", ""));
    }

    [Fact]
    public void Job05_SettingsCollectionsAndCreditsOpenAndClose()
    {
        Play.FromMainPage();
        string settings = Play.Do("tap Settings");
        // An open settings panel hides the Particle object and closing it brings it back. The
        // collections panel below does the same.
        Assert.NotNull(Play.Line(settings, "SettingsFrame"));
        Assert.Null(Play.Line(settings, "Particle"));
        string closed = Play.Do("tap CloseSettings");
        Assert.Null(Play.Line(closed, "SettingsFrame"));
        Assert.NotNull(Play.Line(closed, "Particle"));

        RectTransform content = Play.Script<Script_MainPage>("ScriptContainer").collectionsRectTransform;
        // Scrolls the collections content far down so the reset on opening can be seen: the
        // content comes back to (0, 310).
        content.anchoredPosition = new Vector2(0f, 900f); // left scrolled down before it opens
        string collections = Play.Do("tap Collections");
        Assert.NotNull(Play.Line(collections, "CollectionsFrame"));
        Assert.Null(Play.Line(collections, "Particle"));
        Assert.Equal((0f, 310f), (content.anchoredPosition.x, content.anchoredPosition.y));
        closed = Play.Do("tap CloseCollections");
        Assert.Null(Play.Line(closed, "CollectionsFrame"));
        Assert.NotNull(Play.Line(closed, "Particle"));

        // Credits opens mid-fade, so its line carries an alpha. After 0.2 s the line shows no
        // alpha because the fade has finished.
        Assert.Contains("alpha", Play.Line(Play.Do("tap Credits"), "CreditsFrame"));
        Assert.Equal("CreditsFrame [creditsFrame]", Play.Line(Play.Do("wait 0.2"), "CreditsFrame"));
        Assert.Null(Play.Line(Play.Do("tap CloseCredits"), "CreditsFrame"));
    }

    [Fact]
    public void Job06_CutscenePlaysTheIntroMovieAgain()
    {
        Play.FromMainPage();
        // The intro has already played once, yet Cutscene plays it again and adds exactly one to
        // the count.
        int movies = Handheld.MoviesPlayed;
        Assert.Equal("movie: Opening.mp4", Play.Line(Play.Do("tap Cutscene"), "movie"));
        Assert.Equal(movies + 1, Handheld.MoviesPlayed);
    }

    [Fact]
    public void Job07_CollectionsShowUnlockedCharactersAndClearedLevels()
    {
        Play.FromMainPage();
        // Only the value 2 counts. Character 2 and its level 3 show as unlocked and cleared, while
        // character 3 and its level 1, set to 3, stay locked and grey.
        PlayerPrefs.SetInt("Character2Unlocked", 2);
        PlayerPrefs.SetInt("Character2Level3", 2);
        PlayerPrefs.SetInt("Character3Unlocked", 3);
        PlayerPrefs.SetInt("Character3Level1", 3);
        string screen = Play.Do("tap Collections");

        string card2 = Card(screen, 2), card3 = Card(screen, 3);
        Assert.Equal("Name \"ADITAS\"", Play.Line(card2, "Name"));
        Assert.Equal("UnlockedImage [character2]", Play.Line(card2, "UnlockedImage"));
        Assert.Equal("Tick3 [tick]", Play.Line(card2, "Tick3"));
        // Level 1 of card 2 was never set, so its tick stays grey at half alpha.
        Assert.Equal("Tick1 [tick] grey alpha 0.50", Play.Line(card2, "Tick1"));
        Assert.Equal("Name \"????\"", Play.Line(card3, "Name"));
        Assert.Null(Play.Line(card3, "UnlockedImage"));
        Assert.Equal("Tick1 [tick] grey alpha 0.50", Play.Line(card3, "Tick1"));
    }

    [Fact]
    public void Job08_ResetClearsProgressKeepsCharacter1AndRepaintsCards()
    {
        Play.FromMainPage();
        PlayerPrefs.SetInt("Character2Unlocked", 2);
        // Character 1's level 1 is marked cleared and music is turned off first, so the checks
        // after Reset show both the progress and the setting wiped.
        PlayerPrefs.SetInt("Character1Level1", 2);
        Assert.Equal("Name \"ADITAS\"", Play.Line(Card(Play.Do("tap Collections"), 2), "Name"));
        Play.Do("tap CloseCollections", "tap Settings", "tap Music", "tap Reset", "tap CloseSettings");

        // Reset keeps character 1 unlocked at 2. It removes character 2, the intro flag and the
        // BGMOn setting, which now reads its default.
        Assert.Equal(2, PlayerPrefs.GetInt("Character1Unlocked", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("Character2Unlocked", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("IntroPlayed", 0));
        Assert.Equal("none", PlayerPrefs.GetString("BGMOn", "none"));
        // Reopening collections repaints the cards from the cleared prefs: card 2 is locked again
        // and card 1's tick is grey.
        string screen = Play.Do("tap Collections");
        Assert.Equal("Name \"????\"", Play.Line(Card(screen, 2), "Name"));
        Assert.Equal("Name \"SI KOSONG\"", Play.Line(Card(screen, 1), "Name"));
        Assert.Equal("Tick1 [tick] grey alpha 0.50", Play.Line(Card(screen, 1), "Tick1"));
    }

    [Fact]
    public void Job09_MusicAndSoundFlipSpriteVolumeAndSetting()
    {
        Play.FromMainPage();
        // One tap on each turns both off: the off sprites show, both sources drop to volume 0 and
        // "No" is saved.
        string off = Play.Do("tap Settings", "tap Music", "tap Sound");
        Assert.Equal("Music [bgmOffButton]", Play.Line(off, "Music"));
        Assert.Equal("Sound [sfxOffButton]", Play.Line(off, "Sound"));
        Assert.Equal((0f, 0f), (Source("BGMObject").volume, Source("AudioObject").volume));
        Assert.Equal(("No", "No"), (PlayerPrefs.GetString("BGMOn", ""), PlayerPrefs.GetString("SFXOn", "")));

        // A second tap on each turns them back on, with volume 1 and "Yes" saved.
        string on = Play.Do("tap Music", "tap Sound");
        Assert.Equal("Music [bgmOnButton]", Play.Line(on, "Music"));
        Assert.Equal("Sound [sfxOnButton]", Play.Line(on, "Sound"));
        Assert.Equal((1f, 1f), (Source("BGMObject").volume, Source("AudioObject").volume));
        Assert.Equal(("Yes", "Yes"), (PlayerPrefs.GetString("BGMOn", ""), PlayerPrefs.GetString("SFXOn", "")));
    }

    [Fact]
    public void Job26_StageButtonsStoreTheirNumberAndOpenPlayPage()
    {
        Play.FromMainPage();
        // A stage button saves its number in StageNumber and opens the play page.
        Assert.StartsWith("== Scene_PlayPage", Play.Do("load Scene_SelectStage", "tap Stage2"));
        Assert.Equal(2, PlayerPrefs.GetInt("StageNumber", 0));
        // Stages 1 and 3 each overwrite the saved number.
        foreach (int n in new[] { 1, 3 })
        {
            Play.Do("load Scene_SelectStage", "tap Stage" + n);
            Assert.Equal(n, PlayerPrefs.GetInt("StageNumber", 0));
        }
    }

    [Fact]
    public void IntroPlaysOnlyWhileIntroPlayedIs1AndAgainAfterReset()
    {
        Play.FromMainPage();
        // With IntroPlayed at 3 the reload plays no movie. After Reset the next reload plays it
        // again and saves 2.
        PlayerPrefs.SetInt("IntroPlayed", 3);
        Assert.Null(Play.Line(Play.Do("load Scene_MainPage"), "movie"));
        Play.Do("tap Settings", "tap Reset");
        Assert.Equal("movie: Opening.mp4", Play.Line(Play.Do("load Scene_MainPage"), "movie"));
        Assert.Equal(2, PlayerPrefs.GetInt("IntroPlayed", 0));
    }

    [Fact]
    public void SettingsSavedOffStayOffInALaterSceneAndANewRun()
    {
        Play.FromMainPage();
        // Music and sound go off on the main page, and the tutorial loads its game song at volume
        // 0 while the effects source stays silent.
        Play.Do("tap Settings", "tap Music", "tap Sound", "tap CloseSettings");
        Assert.Equal("music: gameSong, volume 0", Play.Line(Play.Do("tap Tutorial"), "music"));
        Assert.Equal(0f, Source("AudioObject").volume);
        // Back on the main page the menu song is at volume 0 too, and the settings panel shows
        // music off.
        string back = Play.Do("wait 0.5", "tap Pause", "wait 0.4", "tap Home", "wait 0.4", "tap HomeYes", "tap Settings");
        Assert.Equal("Music [bgmOffButton]", Play.Line(back, "Music"));
        Assert.Equal("music: menuSong, volume 0", Play.Line(back, "music"));

        // Booting again without clearing prefs starts a new run. The 4.2 s covers the splash, and
        // both settings read back as off.
        Game.Boot();
        string run = Play.Do("wait 4.2", "tap Settings");
        Assert.Equal("Music [bgmOffButton]", Play.Line(run, "Music"));
        Assert.Equal("Sound [sfxOffButton]", Play.Line(run, "Sound"));
        Assert.Equal((0f, 0f), (Source("BGMObject").volume, Source("AudioObject").volume));
    }

    [Fact]
    public void StageSelectedByAnotherNameKeepsStoredStageNumber()
    {
        Play.FromMainPage();
        // Stage 3 is saved first, then the select scene is loaded again.
        Play.Do("load Scene_SelectStage", "tap Stage3", "load Scene_SelectStage");
        // The selected object's name belongs to no stage, so changeScene runs with no stage button
        // picked and StageNumber keeps 3.
        EventSystem.current.SetSelectedGameObject(GameObject.Find("Main Camera"));
        Play.Script<Script_SelecStage>("ScriptContainer").changeScene();
        Assert.StartsWith("== Scene_PlayPage", Play.Do("wait 0.1"));
        Assert.Equal(3, PlayerPrefs.GetInt("StageNumber", 0));
    }
}
