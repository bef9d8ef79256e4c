// Part of the host, the stand-in for the Unity player: each scene of the build made in code, as its
// scene file would hold it (objects, names, tags, positions, colliders, first texts and sprites, and
// each script's public fields and button handlers). Sprites and sounds are blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// Builds each scene the way its scene file would hold it, so the page scripts find their
    /// objects by the same names, tags and field links. Every object is placed inside the area
    /// Game.Shown reports (|x| at most 400, |y| at most 700), unless it is meant to start hidden.
    /// </summary>
    static class Scenes
    {
        /// <summary>
        /// Maps each scene name to the method that builds it. Scene_Shop gets only the camera,
        /// because Camera here resolves to Build.Camera through the static import.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene("Scene_Splash", Splash);
            Engine.RegisterScene("Scene_MainPage", MainPage);
            Engine.RegisterScene("Scene_TutorialPage", TutorialPage);
            Engine.RegisterScene("Scene_PlayPage", PlayPage);
            Engine.RegisterScene("Scene_SelectStage", SelectStage);
            Engine.RegisterScene("Scene_Shop", Camera);
        }

        /// <summary>
        /// The logo sits under a full black fader. Color.black has alpha 1, so the logo stays
        /// covered until Script_Splash plays the fade.
        /// </summary>
        static void Splash()
        {
            Camera();
            // Game.Screen looks these two objects up by these exact names to report music and
            // one-shot sounds, so renaming either one silences that report.
            foreach (string name in new[] { "AudioObject", "BGMObject" })
            {
                GameObject audio = Obj(name, null, 0f, 0f);
                audio.AddComponent<AudioSource>();
                audio.AddComponent<Script_DontDestroy>();
            }
            Img("Logo", null, 0f, 0f, "logo");
            Image fader = Img("Fader", null, 0f, 0f, "fader");
            fader.color = Color.black;
            // Fades the fader's alpha from 1 to 0 over one second once played forward. TweenAlpha
            // writes the alpha into the Image colour because the fader has no CanvasGroup.
            TweenAlpha fade = Tween<TweenAlpha>(fader.gameObject, 1f);
            fade.from = 1f;
            fade.to = 0f;
            Obj("Splash", null, 0f, 0f).AddComponent<Script_Splash>().tweenAlpha_Fader = fade;
        }

        /// <summary>
        /// The main page has one always-active container that holds both page scripts. Six menu
        /// buttons run down the screen from y 200 to -300. Three panels (settings, collections,
        /// credits) start inactive and are opened by the page's handlers.
        /// </summary>
        static void MainPage()
        {
            Camera();
            GameObject container = Obj("ScriptContainer", null, 0f, 0f);
            Script_MainPage page = Placeholders(container.AddComponent<Script_MainPage>());
            Img("Particle", null, 0f, 400f, "particle").gameObject.AddComponent<ParticleSystem>();
            // Looks the particle object up by name, so it must be built on the line above before
            // this line runs.
            page.particle = GameObject.Find("Particle");
            Btn("Play", null, 0f, 200f, page.changeToPlayScene);
            Btn("Tutorial", null, 0f, 100f, page.changeToTutorialScene);
            Btn("Settings", null, 0f, 0f, page.openSettings);
            Btn("Collections", null, 0f, -100f, page.openCollections);
            Btn("Credits", null, 0f, -200f, page.openCredits);
            Btn("Cutscene", null, 0f, -300f, page.playCutscene);

            // Script_Settings sits on the always active container, so the saved choice is applied
            // when the page opens, not only when the settings panel first shows.
            Script_Settings settings = container.AddComponent<Script_Settings>();
            page.settingsFrame = Img("SettingsFrame", null, 0f, 0f, "settingsFrame", false).gameObject;
            Transform frame = page.settingsFrame.transform;
            settings.bgmButton = Btn("Music", frame, -100f, 100f, settings.toggleBGM).GetComponent<Image>();
            settings.sfxButton = Btn("Sound", frame, 100f, 100f, settings.toggleSFX).GetComponent<Image>();
            // Runs after both button images are assigned, and only fills Sprite and AudioClip
            // fields that are still empty. The next two lines depend on it: if bgmOnButton or
            // sfxOnButton were left null, the button sprite would be null and Game.Show would
            // print nothing for that button.
            Placeholders(settings);
            settings.bgmButton.sprite = settings.bgmOnButton;
            settings.sfxButton.sprite = settings.sfxOnButton;
            Btn("Reset", frame, 0f, -50f, page.resetAllAchievements);
            Btn("CloseSettings", frame, 0f, -200f, page.closeSettings);

            page.collectionsFrame = Img("CollectionsFrame", null, 0f, 0f, "collectionsFrame", false).gameObject;
            GameObject content = Obj("CollectionsContent", page.collectionsFrame.transform, 0f, 0f);
            page.collectionsRectTransform = content.GetComponent<RectTransform>();
            // Ten achievement cards, each 90 below the last. For example, card 1 sits at y -90 and
            // card 8 at -720. While the content stays at 0, cards 8 to 10 fall outside the 700
            // limit and are not reported until the content moves up. The array keeps card order 1
            // to 10.
            page.achievementObjects = Enumerable.Range(1, 10).Select(n =>
            {
                Image card = Img(n.ToString(), content.transform, 0f, -90f * n, "card");
                // Five ticks per card at x = 40·tick − 120, which gives -80, -40, 0, 40 and 80.
                for (int tick = 1; tick <= 5; tick++) Img("Tick" + tick, card.transform, 40f * tick - 120f, -20f, "tick");
                Txt("Name", card.transform, -100f, 20f);
                // Each card's unlocked image gets its own placeholder, "character1" through
                // "character10".
                Img("UnlockedImage", card.transform, -200f, 0f, "character" + n);
                return card.gameObject.AddComponent<Script_Achievements>();
            }).ToArray();
            Btn("CloseCollections", page.collectionsFrame.transform, 300f, 600f, page.closeCollections);

            page.creditsFrame = Img("CreditsFrame", null, 0f, 0f, "creditsFrame", false).gameObject;
            // The CanvasGroup gives the credits fade a value to drive. Game.Show prints "alpha"
            // for it whenever it is below 1.
            page.creditsFrame.AddComponent<CanvasGroup>();
            page.creditsFrame.AddComponent<Script_TweenCanvasGroupAlpha>();
            Btn("CloseCredits", page.creditsFrame.transform, 300f, 600f, page.closeCredits);
        }

        static void SelectStage()
        {
            Camera();
            Script_SelecStage page = Placeholders(Obj("ScriptContainer", null, 0f, 0f).AddComponent<Script_SelecStage>());
            // Three stage buttons at y 50, -100 and -250 share one handler. Game.Tap makes the
            // tapped button the event system's selected object before invoking it.
            for (int n = 1; n <= 3; n++) Btn("Stage" + n, null, 0f, 200f - 150f * n, page.changeScene);
        }

        /// <summary>The board both game pages share: the answer lines and the dice and operator slots,
        /// tagged for the page scripts to find.</summary>
        static (Text[] answers, Image[] diceSlots, Image[] operatorSlots) Board()
        {
            // The answers array is filled so that index k holds "Answer" + (k + 1), in the order
            // the page fields are assigned.
            Text[] answers = new Text[6];
            answers[0] = Txt("Answer1", null, 150f, 250f);
            Image[] diceSlots = new Image[5], operatorSlots = new Image[4];
            diceSlots[0] = Img("EmptyDice1", null, -250f, 250f, "spriteEmptyDice");
            for (int line = 1; line <= 4; line++)
            {
                float y = 350f - 100f * line;
                operatorSlots[line - 1] = Img("EmptyOperator" + line, null, -150f, y, "spriteEmptyOperator");
                diceSlots[line] = Img("EmptyDice" + (line + 1), null, -50f, y, "spriteEmptyDice");
                if (line > 1) answers[line * 2 - 3] = Txt("Answer" + (line * 2 - 2), null, -250f, y);
                if (line > 1 && line < 4) answers[line * 2 - 2] = Txt("Answer" + (line * 2 - 1), null, 150f, y);
            }
            // Game.Show relies on the EmptyDiceContainer tag to name the slot an untagged collider
            // object sits on. It reports "in EmptyDiceN" when positions are exactly equal.
            foreach (Image slot in diceSlots) slot.gameObject.tag = "EmptyDiceContainer";
            foreach (Image slot in operatorSlots) slot.gameObject.tag = "EmptyOperatorContainer";
            // Every slot gets a 90 by 90 collider so dragged dice and operators can meet it.
            foreach (Image slot in diceSlots.Concat(operatorSlots)) Box(slot.gameObject);
            return (answers, diceSlots, operatorSlots);
        }

        /// <summary>A die on its unknown face in the tray, with its pop tween and collider.</summary>
        static GameObject Die(int n)
        {
            // Dice 1 to 5 sit in the tray at x -240, -120, 0, 120 and 240, all at y -250. They
            // stay untagged, so Game.Show checks them against the dice slots.
            GameObject die = Img("Dice" + n, null, -360f + 120f * n, -250f, "unknownDice").gameObject;
            Box(die);
            // Only `from` is set. The scale pops from half size to the default `to` of one, over
            // 0.2 seconds.
            Tween<TweenScale>(die, 0.2f).from = new Vector3(0.5f, 0.5f, 1f);
            return die;
        }

        static GameObject TrayOperator(string name, float x)
        {
            // The sprite name drops the "Operator" prefix. For example, "OperatorPlus" becomes
            // "spritePlus".
            GameObject tile = Img(name, null, x, -400f, "sprite" + name.Substring("Operator".Length)).gameObject;
            Box(tile);
            return tile;
        }

        /// <summary>
        /// The play page builds the dice, the operator tray and the shared board. It then links
        /// them all to Script_PlayPage's public fields, and adds the overlays that start hidden: an
        /// inactive frame, zero scale, or a position off the screen.
        /// </summary>
        static void PlayPage()
        {
            Camera();
            // A null sprite leaves the image unreported until a script assigns one.
            Image character = Img("Character", null, -250f, 380f, null);
            Script_Character characterScript = Placeholders(character.gameObject.AddComponent<Script_Character>());
            Tween<TweenAlpha>(character.gameObject, 0.3f);
            // Slides the character in by 50, from x -300 to x -250, at y 380.
            TweenPosition slide = Tween<TweenPosition>(character.gameObject, 0.3f);
            slide.from = new Vector3(-300f, 380f, 0f);
            slide.to = new Vector3(-250f, 380f, 0f);
            Script_Dice[] dice = Enumerable.Range(1, 5).Select(n => Die(n).AddComponent<Script_Dice>()).ToArray();
            string[] operators = { "OperatorPlus", "OperatorMinus", "OperatorMultiply", "OperatorDivide" };
            // The four tray tiles sit at x -180, -60, 60 and 180, at y -400.
            GameObject[] tray = operators.Select((name, i) => TrayOperator(name, -180f + 120f * i)).ToArray();
            foreach (GameObject tile in tray) tile.AddComponent<Script_Operators>();
            var (answers, diceSlots, operatorSlots) = Board();
            foreach (Image slot in diceSlots) slot.gameObject.AddComponent<Script_EmptyDice>();
            foreach (Image slot in operatorSlots) slot.gameObject.AddComponent<Script_EmptyOperator>();

            Script_PlayPage page = Placeholders(Obj("ScriptContainer", null, 0f, 0f).AddComponent<Script_PlayPage>());
            page.characterImage = characterScript;
            page.dices = dice;
            (page.operator1, page.operator2, page.operator3, page.operator4) = (tray[0], tray[1], tray[2], tray[3]);
            (page.text_Answer1, page.text_Answer2, page.text_Answer3) = (answers[0], answers[1], answers[2]);
            (page.text_Answer4, page.text_Answer5, page.text_Answer6) = (answers[3], answers[4], answers[5]);
            page.emptyDices = diceSlots;
            page.emptyOperator = operatorSlots;
            page.text_Character = Txt("Stage", null, 0f, 560f);
            page.text_Level = Txt("Level", null, 0f, 520f);
            page.timerBar = Img("TimerBar", null, 0f, 480f, "timerBar");
            page.text_TargetAnswer = Txt("Target", null, 200f, 380f);
            Btn("Pause", null, 300f, 600f, page.pause);
            Btn("Cheat", null, -300f, 600f, page.cheat);
            page.startParticle = Obj("StartParticle", null, 0f, 0f);
            page.star = page.startParticle.AddComponent<ParticleSystem>();

            // The active fader starts as black at alpha 0.6, which Game.Show prints as "black
            // alpha 0.60".
            page.fader = Fader(true);
            // Passing null as the sprite gives Ready an image with no sprite. The screen therefore
            // shows only its "READY?" text, and tapping it calls startTimer.
            Button ready = Btn("Ready", null, 0f, 0f, page.startTimer, null);
            page.startingText = ready.gameObject;
            page.text_StartingText = ready.gameObject.AddComponent<Text>();
            page.text_StartingText.text = "READY?";
            // Unlike Shrunk, this leaves the scale at one. The object keeps full size until the
            // tween first applies a value.
            page.tweenScale_startingText = Tween<TweenScale>(ready.gameObject, 0.3f);

            Transform pausePanel;
            (pausePanel, page.pauseTweenScale, page.notificationFrameTweenScale, page.notificationFrameTitle, page.homeFrame, page.restartFrame) =
                PauseAndNotice(page.unpause, page.confirmBackToSelection, page.closeBackToSelection, page.backToSelection);
            // Restart joins Resume and Home on the pause panel. Its confirm buttons go into the
            // notification frame's restartFrame, which starts inactive.
            Btn("Restart", pausePanel, 0f, 0f, page.confirmRestart);
            Btn("RestartNo", page.restartFrame.transform, -100f, -100f, page.closeRestart);
            Btn("RestartYes", page.restartFrame.transform, 100f, -100f, page.restartQuestion);

            GameObject rightWrong = Img("RightWrongFrame", null, 0f, 0f, "rightWrongFrame").gameObject;
            // Starts the frame at y 1200. At that height neither it nor ResultOK (world y 1100)
            // counts as on screen, so Tap rejects ResultOK until the tween brings the frame to y
            // 0.
            page.rightWrongFrameTweenPosition = SlidOut(rightWrong, 1200f);
            page.rightWrongFrameTitle = Txt("RightWrongTitle", rightWrong.transform, 0f, 100f);
            Btn("ResultOK", rightWrong.transform, 0f, -100f, page.closeResult);

            GameObject result = Img("ResultPanel", null, 0f, 0f, "resultPanel").gameObject;
            // The result panel starts at zero scale. Game.Shown hides it and its children until
            // its TweenScale plays forward.
            page.resultTweenScale = Shrunk(result);
            page.textResultStage = Txt("ResultStage", result.transform, 0f, 200f);
            page.textResultLevel = Txt("ResultLevel", result.transform, 0f, 150f);
            page.resultCharacterImage = Img("ResultCharacter", result.transform, 0f, 0f, null);
            Btn("PlayAgain", result.transform, -100f, -200f, page.restart);
            Btn("Shop", result.transform, 100f, -200f, page.goToShop);

            page.stageClearedFrame = Img("StageClearedFrame", null, 0f, 0f, "stageClearedFrame", false).gameObject;
            // Placeholders runs before the child links are set, but those links are Text, Image
            // and tween fields, so it leaves them alone.
            Script_StageCleared cleared = Placeholders(page.stageClearedFrame.AddComponent<Script_StageCleared>());
            Transform clearedFrame = page.stageClearedFrame.transform;
            cleared.selfText = Txt("StageClearedTitle", clearedFrame, 0f, 300f, "STAGE CLEARED!");
            cleared.selfImage = Img("StageClearedCharacter", clearedFrame, 0f, 100f, null);
            cleared.selfTweenAlpha = Tween<TweenAlpha>(cleared.selfImage.gameObject, 0.3f);
            cleared.selfTweenPosition = Tween<TweenPosition>(cleared.selfImage.gameObject, 0.3f);
            // Lifts the character by 50, from y 50 to y 100, within the frame.
            cleared.selfTweenPosition.from = new Vector3(0f, 50f, 0f);
            cleared.selfTweenPosition.to = new Vector3(0f, 100f, 0f);
            cleared.characterName = Txt("StageClearedName", clearedFrame, 0f, -50f);
            Btn("StageClearedOK", clearedFrame, 0f, -250f, page.closeStageCleared);
            page.stageClearedScript = cleared;

            // The frame is placed at y -400 before SlidOut, because SlidOut reads that position as
            // its `to` and then moves the frame to y -1200.
            page.stageUnlockedFrame = Img("StageUnlockedFrame", null, 0f, -400f, "stageUnlockedFrame", false).gameObject;
            page.stageUnlockedTweenPosition = SlidOut(page.stageUnlockedFrame, -1200f);
            page.stageUnlockedText = Txt("StageUnlockedText", page.stageUnlockedFrame.transform, 0f, 0f);
            page.stageUnlockedImage = Img("StageUnlockedImage", page.stageUnlockedFrame.transform, -200f, 0f, null);
        }

        /// <summary>
        /// Both game pages use the same fader, black at 60 percent alpha. Only its starting
        /// activity differs.
        /// </summary>
        static GameObject Fader(bool active)
        {
            Image fader = Img("Fader", null, 0f, 0f, "fader", active);
            fader.color = new Color(0f, 0f, 0f, 0.6f);
            return fader.gameObject;
        }

        /// <summary>
        /// The tutorial builds the same board with one tray operator. It also hands Script_Tutorial
        /// every die, slot and collider as separate fields, along with 26 hidden pointer images.
        /// </summary>
        static void TutorialPage()
        {
            Camera();
            // The dice start before Script_Tutorial, which disables them in its Start.
            Script_DiceTutorial[] dice = Enumerable.Range(1, 5).Select(n => Die(n).AddComponent<Script_DiceTutorial>()).ToArray();
            // Only the plus tile exists, at x -60.
            GameObject plus = TrayOperator("OperatorPlus", -60f);
            var (answers, diceSlots, operatorSlots) = Board();
            foreach (Image slot in diceSlots) slot.gameObject.AddComponent<Script_EmptyDiceTutorial>();
            Script_EmptyOperatorTutorial[] operatorSlotScripts = operatorSlots.Select(s => s.gameObject.AddComponent<Script_EmptyOperatorTutorial>()).ToArray();

            Script_Tutorial page = Placeholders(Obj("ScriptContainer", null, 0f, 0f).AddComponent<Script_Tutorial>());
            page.dices = dice;
            page.operatorPlus = plus.AddComponent<Script_OperatorsTutorial>();
            (page.text_Answer1, page.text_Answer2, page.text_Answer3) = (answers[0], answers[1], answers[2]);
            (page.text_Answer4, page.text_Answer5, page.text_Answer6) = (answers[3], answers[4], answers[5]);
            page.emptyDices = diceSlots;
            page.emptyOperator = operatorSlots;
            (page.dice1Collider, page.dice2Collider, page.dice3Collider, page.dice4Collider, page.dice5Collider) =
                (Collider(dice[0]), Collider(dice[1]), Collider(dice[2]), Collider(dice[3]), Collider(dice[4]));
            (page.emptyDiceContainer1Collider, page.emptyDiceContainer2Collider, page.emptyDiceContainer3Collider) =
                (Collider(diceSlots[0]), Collider(diceSlots[1]), Collider(diceSlots[2]));
            (page.emptyDiceContainer4Collider, page.emptyDiceContainer5Collider) = (Collider(diceSlots[3]), Collider(diceSlots[4]));
            (page.emptyOperatorContainer1Collider, page.emptyOperatorContainer2Collider) = (Collider(operatorSlots[0]), Collider(operatorSlots[1]));
            (page.emptyOperatorContainer3Collider, page.emptyOperatorContainer4Collider) = (Collider(operatorSlots[2]), Collider(operatorSlots[3]));
            (page.emptyOperator1Object, page.emptyOperator2Object, page.emptyOperator3Object, page.emptyOperator4Object) =
                (operatorSlotScripts[0], operatorSlotScripts[1], operatorSlotScripts[2], operatorSlotScripts[3]);
            page.text_Score = Txt("Score", null, 0f, 520f);
            page.text_Coin = Txt("Coin", null, 0f, 560f);
            page.timerBar = Img("TimerBar", null, 0f, 480f, "timerBar");
            page.text_TargetAnswer = Txt("Target", null, 200f, 380f);
            Btn("Pause", null, 300f, 600f, page.pause);
            page.startParticle = Obj("StartParticle", null, 0f, 0f);
            page.star = page.startParticle.AddComponent<ParticleSystem>();
            page.fader = Fader(false);
            for (int n = 1; n <= 26; n++)
            {
                // Reflection fills the fields pointer1 to pointer26. GetField returns null when no
                // public field has that name, so a missing field makes SetValue throw. The
                // pointers run from y 280 down to -220 and all start inactive.
                typeof(Script_Tutorial).GetField("pointer" + n).SetValue(page, Img("Pointer" + n, null, 300f, 300f - 20f * n, "pointer", false).gameObject);
            }

            GameObject tutorialFrame = Img("TutorialFrame", null, 0f, -55f, "tutorialFrame").gameObject;
            // Starts the frame at y -1200 and slides it up to its built position at y -55.
            page.tutorialFrameTweenPosition = SlidOut(tutorialFrame, -1200f);
            page.tutorialFrameTitle = Txt("TutorialTitle", tutorialFrame.transform, 0f, 50f);
            page.tutorialContinueButton = Btn("Continue", tutorialFrame.transform, 0f, -50f, page.tutorialContinue);

            (_, page.pauseTweenScale, page.notificationFrameTweenScale, page.notificationFrameTitle, page.homeFrame, page.restartFrame) =
                PauseAndNotice(page.unpause, page.confirmBackToSelection, page.closeBackToSelection, page.backToSelection);
        }

        /// <summary>Both game pages' pause panel (Resume, Home) and the notification frame that asks
        /// before going home or restarting, each shrunk until its tween plays.</summary>
        static (Transform, TweenScale, TweenScale, Text, GameObject, GameObject) PauseAndNotice(
            UnityAction resume, UnityAction home, UnityAction homeNo, UnityAction homeYes)
        {
            // Returns, in order: the pause panel's transform, its tween, the notification frame's
            // tween, the notification title, the home frame and the restart frame. Both callers
            // unpack them in that order.
            GameObject pausePanel = Img("PausePanel", null, 0f, 0f, "pausePanel").gameObject;
            // The pause panel and the notification frame both start at zero scale, so their
            // buttons cannot be tapped until their tweens grow them.
            TweenScale pause = Shrunk(pausePanel);
            Btn("Resume", pausePanel.transform, 0f, 100f, resume);
            Btn("Home", pausePanel.transform, 0f, -100f, home);

            GameObject notice = Img("NotificationFrame", null, 0f, 0f, "notificationFrame").gameObject;
            TweenScale noticeTween = Shrunk(notice);
            Text title = Txt("NotificationTitle", notice.transform, 0f, 100f);
            // HomeFrame and RestartFrame both start inactive inside the notification frame. The
            // page scripts choose which one to show.
            GameObject homeFrame = Obj("HomeFrame", notice.transform, 0f, 0f, false);
            Btn("HomeNo", homeFrame.transform, -100f, -100f, homeNo);
            Btn("HomeYes", homeFrame.transform, 100f, -100f, homeYes);
            return (pausePanel.transform, pause, noticeTween, title, homeFrame, Obj("RestartFrame", notice.transform, 0f, 0f, false));
        }

        /// <summary>
        /// Returns the collider that Build.Box attached. Unity returns null if the object has none.
        /// </summary>
        static BoxCollider2D Collider(Component component) => component.GetComponent<BoxCollider2D>();
    }
}
