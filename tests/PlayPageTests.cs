// The play page's jobs (10-23 of JOBS.md) and the rules they rest on, played through the host as a
// player would. The dice are random: each test reads the dealt dice and target from the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayPageTests
{
    /// <summary>
    /// Stage names in stage order, so level L belongs to Names[(L - 1) / 5]. Level 7 gives index 1,
    /// ADITAS, which is also the name shown for character 2.
    /// </summary>
    static readonly string[] Names = { "SI KOSONG", "ADITAS", "BEPOP", "XENA", "VANNESS", "YUMI", "CIKGU NOODLE", "FROGGY", "SI KUCING", "SI GENIUS" };
    /// <summary>
    /// Maps the operator characters that Solve produces to the tray objects that PlaceAnswer drags.
    /// Job11 reads the Values in this order against the tray's x positions.
    /// </summary>
    static readonly Dictionary<char, string> Tiles = new Dictionary<char, string>
    {
        ['+'] = "OperatorPlus", ['-'] = "OperatorMinus", ['*'] = "OperatorMultiply", ['/'] = "OperatorDivide",
    };

    /// <summary>
    /// Fetched on every use, so after a scene load it returns the new page's script.
    /// </summary>
    static Script_PlayPage Page => Play.Script<Script_PlayPage>("ScriptContainer");
    static Vector3 At(string name) => GameObject.Find(name).transform.position;
    /// <summary>
    /// Counts the one-shot clips of the given name played on AudioObject, so a test can see that a
    /// sound fired once and not again.
    /// </summary>
    static int Sounds(string clip) => GameObject.Find("AudioObject").GetComponent<AudioSource>().OneShots.Count(c => c.name == clip);

    /// <summary>The play page, Ready, and half a second into the first question (49 s left).</summary>
    static string Begin() => Play.Do("load Scene_PlayPage", "tap Ready", "wait 2.5");

    /// <summary>
    /// Reads each die's face from its sprite name: "Dice3 [dice4]" gives 4. It only works once the
    /// dice are dealt, because an "[unknownDice]" line has no "[dice" part and indexing [1] throws.
    /// </summary>
    static int[] Dice(string screen) =>
        Enumerable.Range(1, 5).Select(n => int.Parse(Play.Line(screen, "Dice" + n).Split("[dice")[1].Split(']')[0])).ToArray();

    /// <summary>
    /// The target is the text between the first two quotes, so Target "7" gives 7.
    /// </summary>
    static int Target(string screen) => int.Parse(Play.Line(screen, "Target").Split('"')[1]);

    /// <summary>
    /// Returns the number after "fill" on the TimerBar line, such as 0.78 from "fill 0.78 blue". It
    /// returns 1 when the line has no fill, as before the question starts. InvariantCulture keeps
    /// the decimal point parsing the same under any locale.
    /// </summary>
    static double Fill(string screen)
    {
        string[] words = Play.Line(screen, "TimerBar").Split(' ');
        int at = Array.IndexOf(words, "fill");
        return at < 0 ? 1 : double.Parse(words[at + 1], CultureInfo.InvariantCulture);
    }

    /// <summary>Operators that take the dice left to right to a wanted result (division only when exact), or null.</summary>
    static string Solve(int[] dice, Func<int, bool> wanted, string ops = "+-")
    {
        IEnumerable<string> sequences = new[] { "" };
        for (int i = 0; i < 4; i++) sequences = sequences.SelectMany(s => ops.Select(o => s + o)).ToList();
        // Evaluates each string strictly left to right, with no precedence, and returns the first
        // one that satisfies wanted. Dice 3, 1, 2, 2, 1 with "+-+-" step through 4, 2, 4, 3.
        return sequences.FirstOrDefault(s =>
        {
            int result = dice[0];
            for (int i = 0; i < 4; i++)
            {
                // A division that leaves a remainder rules out the whole sequence, so every answer
                // built here is one the page accepts.
                if (s[i] == '/' && result % dice[i + 1] != 0) return false;
                result = s[i] == '+' ? result + dice[i + 1] : s[i] == '-' ? result - dice[i + 1] : s[i] == '*' ? result * dice[i + 1] : result / dice[i + 1];
            }
            return wanted(result);
        });
    }

    /// <summary>Drags the dice into their slots in order, then the operators, and lets the result frame slide in.</summary>
    static string PlaceAnswer(string ops) => Play.Do(Enumerable.Range(1, 5).Select(n => $"drag Dice{n} EmptyDice{n}")
        .Concat(ops.Select((o, i) => $"drag {Tiles[o]} EmptyOperator{i + 1}")).Append("wait 0.3").ToArray());

    /// <summary>A correct answer by the Cheat button, closed with ResultOK; the panels that follow have slid in.</summary>
    static readonly string[] Correct = { "tap Cheat", "wait 0.3", "tap ResultOK", "wait 0.7" };

    /// <summary>Cheats through levels, closing each stage-cleared panel on the way.</summary>
    static string Cheat(int levels = 1)
    {
        // Stays null when levels is 0.
        string screen = null;
        for (int i = 0; i < levels; i++)
        {
            screen = Play.Do(Correct);
            // Every fifth correct answer brings up the stage-cleared panel. It is closed and given
            // 0.4 s so the next stage's question is on screen.
            if (Play.Line(screen, "StageClearedOK") != null) screen = Play.Do("tap StageClearedOK", "wait 0.4");
        }
        return screen;
    }

    [Fact]
    public void Job10_StartShowsReadyThenGoThenTheQuestion()
    {
        Play.FromMainPage();
        // Before Ready the dice are unknown and the bar has no fill.
        string screen = Play.Do("load Scene_PlayPage");
        Assert.Equal("Ready \"READY?\"", Play.Line(screen, "Ready"));
        Assert.Equal("Dice1 [unknownDice]", Play.Line(screen, "Dice1"));
        Assert.Equal("TimerBar [timerBar] yellow", Play.Line(screen, "TimerBar"));
        // 0.6 s after Ready the text still reads READY?, and at 0.8 s it reads GO!, yet the game
        // has not started.
        Assert.Equal("Ready \"READY?\"", Play.Line(Play.Do("tap Ready", "wait 0.6"), "Ready"));
        Assert.Equal("Ready \"GO!\"", Play.Line(Play.Do("wait 0.2"), "Ready"));
        Assert.False(Page.gameStarted);

        // At 2.3 s the question is up. Level 1 dice run from 1 to 3, and the target can be reached
        // with plus and minus alone.
        screen = Play.Do("wait 1.5");
        Assert.Null(Play.Line(screen, "Ready"));
        Assert.True(Page.gameStarted);
        Assert.All(Dice(screen), d => Assert.InRange(d, 1, 3));
        Assert.NotNull(Solve(Dice(screen), r => r == Target(screen)));
        Assert.Equal("Stage \"STAGE : SI KOSONG\"", Play.Line(screen, "Stage"));
        Assert.Equal("Level \"LEVEL 1\"", Play.Line(screen, "Level"));
        // The bar holds 50 s and loses 0.02 a second, so it reads 0.98 here and 0.96 a second
        // later.
        Assert.Equal("TimerBar [timerBar] fill 0.98 yellow", Play.Line(screen, "TimerBar"));
        Assert.Equal("TimerBar [timerBar] fill 0.96 yellow", Play.Line(Play.Do("wait 1"), "TimerBar"));
    }

    [Fact]
    public void Job11_DifficultyFollowsTheCumulativeLevel()
    {
        Play.FromMainPage();
        string screen = Begin();
        // Each bandStarts[i] pairs with ranges[i]: levels 1-5 roll 1-3, levels 6-10 roll 1-4, and
        // so on up to levels 46-50, which roll 5-6.
        int[] bandStarts = { 1, 6, 11, 21, 31, 41, 46 };
        (int low, int high)[] ranges = { (1, 3), (1, 4), (1, 6), (2, 6), (3, 6), (4, 6), (5, 6) };
        var seen = bandStarts.Select(_ => new List<int>()).ToArray();
        for (int level = 1; level <= 50; level++)
        {
            Assert.Equal($"Level \"LEVEL {level}\"", Play.Line(screen, "Level"));
            // Ends with the stage's name (its last word: levels 46-50 say GENIUS, the panels SI GENIUS).
            Assert.EndsWith(Names[(level - 1) / 5].Split(' ').Last() + "\"", Play.Line(screen, "Stage"));
            // The band is the count of starts at or below the level, minus one. Level 12 passes 1,
            // 6 and 11, so it falls in band 2 with range 1-6.
            seen[bandStarts.Count(b => b <= level) - 1].AddRange(Dice(screen));
            // Divide stays off the tray through level 10. At level 11 all four tiles appear at
            // evenly spaced x positions.
            if (level == 10) Assert.Null(Play.Line(screen, "OperatorDivide"));
            if (level == 11)
            {
                Assert.Equal(new[] { -180f, -60f, 60f, 180f }, Tiles.Values.Select(t => At(t).x));
                Assert.All(Tiles.Values, t => Assert.NotNull(Play.Line(screen, t)));
            }
            // Level 50 is not cheated, because clearing it ends the game and leaves the page.
            if (level < 50) screen = Cheat();
        }
        // Each band's smallest and largest seen die must equal its range exactly, so every band
        // must actually roll both ends. The fixed seed makes those deals the same on every run.
        for (int band = 0; band < ranges.Length; band++)
        {
            Assert.Equal(ranges[band], (seen[band].Min(), seen[band].Max()));
        }
    }

    [Fact]
    public void Job12_DiceSitInSlotsGoHomeElsewhereAndFreeTheirSlot()
    {
        Play.FromMainPage();
        int[] dice = Dice(Begin());
        Vector3 home1 = At("Dice1"), home2 = At("Dice2");

        // A die dropped on a slot snaps to it, hides the empty slot and saves its value. A die
        // dropped elsewhere goes home.
        string screen = Play.Do("drag Dice1 EmptyDice1", "drag Dice2 away");
        Assert.Equal(At("EmptyDice1"), At("Dice1"));
        Assert.Null(Play.Line(screen, "EmptyDice1"));
        Assert.Equal(dice[0], Page.emptyDice1Number);
        Assert.Equal(home2, At("Dice2"));

        // Moving a slotted die to another slot frees the first slot: its empty sprite shows again
        // and its number is 0.
        screen = Play.Do("drag Dice1 EmptyDice3");
        Assert.Equal(At("EmptyDice3"), At("Dice1"));
        Assert.Equal("EmptyDice1 [spriteEmptyDice]", Play.Line(screen, "EmptyDice1"));
        Assert.Equal((0, dice[0]), (Page.emptyDice1Number, Page.emptyDice3Number));

        // Dragging a slotted die away sends it home and frees the slot it left.
        screen = Play.Do("drag Dice1 away");
        Assert.Equal(home1, At("Dice1"));
        Assert.Equal("EmptyDice3 [spriteEmptyDice]", Play.Line(screen, "EmptyDice3"));
        Assert.Equal(0, Page.emptyDice3Number);
    }

    [Fact]
    public void Job13_OperatorsDropACopyIntoASlot()
    {
        Play.FromMainPage();
        Begin();
        Vector3 plus = At("OperatorPlus");
        // An operator dropped outside a slot sets none of the four slots.
        string screen = Play.Do("drag OperatorMinus away");
        Assert.Equal(new[] { "", "", "", "" }, new[] { Page.emptyOperator1, Page.emptyOperator2, Page.emptyOperator3, Page.emptyOperator4 });
        Assert.Equal("EmptyOperator2 [spriteEmptyOperator]", Play.Line(screen, "EmptyOperator2"));

        // Dropping plus fills the slot with a copy. The slot gets the plus sprite and "+", while
        // the tray tile stays home and only one OperatorPlus line shows.
        screen = Play.Do("drag OperatorPlus EmptyOperator2");
        Assert.Equal("EmptyOperator2 [spritePlus]", Play.Line(screen, "EmptyOperator2"));
        Assert.Equal("+", Page.emptyOperator2);
        Assert.Equal(plus, At("OperatorPlus"));
        Assert.Single(screen.Split('\n'), l => l.StartsWith("OperatorPlus"));

        // A second operator dropped on a filled slot replaces the first.
        screen = Play.Do("drag OperatorMinus EmptyOperator2");
        Assert.Equal("EmptyOperator2 [spriteMinus]", Play.Line(screen, "EmptyOperator2"));
        Assert.Equal("-", Page.emptyOperator2);
        Assert.Equal("OperatorMinus [spriteMinus]", Play.Line(screen, "OperatorMinus"));
    }

    [Fact]
    public void Job14_EachLineShowsItsResultAndFeedsTheNext()
    {
        Play.FromMainPage();
        int[] d = Dice(Begin());
        // Slot 1 has no operator, so no line has a result yet even though three dice are placed.
        string screen = Play.Do("drag Dice1 EmptyDice1", "drag Dice2 EmptyDice2", "drag OperatorMinus EmptyOperator2", "drag Dice3 EmptyDice3");
        Assert.Null(Play.Line(screen, "Answer1"));
        Assert.Null(Play.Line(screen, "Answer3"));

        // With dice 2, 3 and 1, Answer1 and Answer2 both show 5, and Answer3 and Answer4 both show
        // 4, because each line's result carries into the next. Answer5 stays empty because dice 4
        // and 5 are not placed.
        screen = Play.Do("drag OperatorPlus EmptyOperator1");
        Assert.Equal($"Answer1 \"{d[0] + d[1]}\"", Play.Line(screen, "Answer1"));
        Assert.Equal($"Answer2 \"{d[0] + d[1]}\"", Play.Line(screen, "Answer2"));
        Assert.Equal($"Answer3 \"{d[0] + d[1] - d[2]}\"", Play.Line(screen, "Answer3"));
        Assert.Equal($"Answer4 \"{d[0] + d[1] - d[2]}\"", Play.Line(screen, "Answer4"));
        Assert.Null(Play.Line(screen, "Answer5"));

        // Taking die 2 out clears Answer1, and with it Answer3, which depends on it.
        screen = Play.Do("drag Dice2 away");
        Assert.Null(Play.Line(screen, "Answer1"));
        Assert.Null(Play.Line(screen, "Answer3"));
    }

    [Fact]
    public void Job15_AnswerCorrectMovesOnWrongClearsBoard()
    {
        Play.FromMainPage();
        Begin();
        // About 10 s in, a correct answer from Solve moves to level 2. It saves Character1Level1
        // as 2, resets the bar to 0.98 and empties the board.
        string screen = Play.Do("wait 10");
        screen = PlaceAnswer(Solve(Dice(screen), r => r == Target(screen)));
        Assert.Equal("RightWrongTitle \"CORRECT!\"", Play.Line(screen, "RightWrongTitle"));
        screen = Play.Do("tap ResultOK", "wait 0.4");
        Assert.Equal(2, PlayerPrefs.GetInt("Character1Level1", 0));
        Assert.Equal("Level \"LEVEL 2\"", Play.Line(screen, "Level"));
        Assert.Equal("TimerBar [timerBar] fill 0.98 yellow", Play.Line(screen, "TimerBar"));
        Assert.Equal("EmptyDice1 [spriteEmptyDice]", Play.Line(screen, "EmptyDice1"));

        // A wrong answer keeps the time left instead. The board clears, the dice go home and every
        // answer disappears.
        screen = Play.Do("wait 10");
        Vector3 home = At("Dice1");
        screen = PlaceAnswer(Solve(Dice(screen), r => r != Target(screen)));
        Assert.Equal("RightWrongTitle \"TRY AGAIN!\"", Play.Line(screen, "RightWrongTitle"));
        double left = Fill(screen);
        screen = Play.Do("tap ResultOK", "wait 0.4");
        string flash = Play.Line(screen, "TimerBar");
        Assert.Equal(left, Fill(screen), 2);
        Assert.Equal(home, At("Dice1"));
        Assert.Equal("EmptyDice5 [spriteEmptyDice]", Play.Line(screen, "EmptyDice5"));
        Assert.Equal("EmptyOperator4 [spriteEmptyOperator]", Play.Line(screen, "EmptyOperator4"));
        Assert.Equal((0, ""), (Page.emptyDice5Number, Page.emptyOperator4));
        Assert.Null(Play.Line(screen, "Answer1"));
        screen = Play.Do("wait 1");
        // A second later the bar has lost one more 0.02 step and shows blue.
        Assert.Equal($"TimerBar [timerBar] fill {left - 0.02:0.00} blue", Play.Line(screen, "TimerBar"));
        Assert.EndsWith(" red", flash); // 0.1 s into the 0.5 s red flash
    }

    [Fact]
    public void Job16_TimerBandsMoodsAndGameEnd()
    {
        Play.FromMainPage();
        Begin();
        // Six cheats reach level 7, the second level of stage 2, whose character is character 2.
        Cheat(6);
        // The bar's colour follows the time left: yellow through 0.80, blue from 0.78 to 0.22, and
        // red from 0.20. The character's mood moves from Normal to Thinking to Worried along with
        // it.
        string screen = Play.Do("wait 0.1");
        Assert.Equal("Level \"LEVEL 7\"", Play.Line(screen, "Level"));
        Assert.Equal("TimerBar [timerBar] fill 0.98 yellow", Play.Line(screen, "TimerBar"));
        Assert.Equal("Character [character2Normal]", Play.Line(screen, "Character"));
        Assert.Equal("TimerBar [timerBar] fill 0.80 yellow", Play.Line(Play.Do("wait 9"), "TimerBar"));
        screen = Play.Do("wait 1");
        Assert.Equal("TimerBar [timerBar] fill 0.78 blue", Play.Line(screen, "TimerBar"));
        Assert.StartsWith("Character [character2Thinking]", Play.Line(screen, "Character"));
        Assert.Equal("TimerBar [timerBar] fill 0.22 blue", Play.Line(Play.Do("wait 28"), "TimerBar"));
        // The timer sound plays once, on entering red, and not again when time runs out.
        Assert.Equal(0, Sounds("timerSound"));
        screen = Play.Do("wait 1");
        Assert.Equal("TimerBar [timerBar] fill 0.20 red", Play.Line(screen, "TimerBar"));
        Assert.StartsWith("Character [character2Worried]", Play.Line(screen, "Character"));
        Assert.Equal(1, Sounds("timerSound"));

        // The result panel appears at 50 s and names the stage and the level within it. Level 7
        // gives (7 - 1) % 5 + 1 = 2.
        Assert.Null(Play.Line(Play.Do("wait 9"), "ResultPanel"));
        screen = Play.Do("wait 1");
        Assert.Equal("ResultPanel [resultPanel]", Play.Line(screen, "ResultPanel"));
        Assert.Equal("ResultStage \"STAGE : ADITAS\"", Play.Line(screen, "ResultStage"));
        Assert.Equal("ResultLevel \"LEVEL 2\"", Play.Line(screen, "ResultLevel"));
        Assert.Equal("ResultCharacter [characterImage2]", Play.Line(screen, "ResultCharacter"));
        Assert.Equal(1, Sounds("timerSound"));

        // After the game ends, drags leave the dice home and the slots empty.
        Vector3 home = At("Dice1");
        Play.Do("drag Dice1 EmptyDice1", "drag OperatorPlus EmptyOperator1", "wait 2");
        Assert.Equal(home, At("Dice1"));
        Assert.Equal((0, ""), (Page.emptyDice1Number, Page.emptyOperator1));
    }

    [Fact]
    public void Job17_StageClearedUnlocksTheNextAndGameClearedEndsAtStage10()
    {
        Play.FromMainPage();
        Begin();
        // Four cheats and a fifth correct answer clear stage 1. The panel names that stage,
        // announces the next one and saves Character2Unlocked as 2.
        Cheat(4);
        string screen = Play.Do(Correct);
        Assert.Equal("StageClearedTitle \"STAGE CLEARED!\"", Play.Line(screen, "StageClearedTitle"));
        Assert.StartsWith("StageClearedCharacter [character1]", Play.Line(screen, "StageClearedCharacter"));
        Assert.Equal("StageClearedName \"SI KOSONG\"", Play.Line(screen, "StageClearedName"));
        Assert.Equal("StageUnlockedText \"ADITAS\\nSTAGE UNLOCKED!\"", Play.Line(screen, "StageUnlockedText"));
        Assert.Equal(2, PlayerPrefs.GetInt("Character2Unlocked", 0));

        // Closing the panel carries on at stage 2, level 6.
        screen = Play.Do("tap StageClearedOK", "wait 0.4");
        Assert.Null(Play.Line(screen, "StageClearedFrame"));
        Assert.Null(Play.Line(screen, "StageUnlockedFrame"));
        Assert.Equal("Stage \"STAGE : ADITAS\"", Play.Line(screen, "Stage"));
        Assert.Equal("Level \"LEVEL 6\"", Play.Line(screen, "Level"));

        // 44 more cheats reach level 50. Clearing it shows GAME CLEARED! with no unlock frame and
        // unlocks character 10 but no 11th, and OK returns to the main page.
        Cheat(44);
        screen = Play.Do(Correct);
        Assert.Equal("StageClearedTitle \"GAME CLEARED!\"", Play.Line(screen, "StageClearedTitle"));
        Assert.Equal("StageClearedName \"SI GENIUS\"", Play.Line(screen, "StageClearedName"));
        Assert.Null(Play.Line(screen, "StageUnlockedFrame"));
        Assert.Equal(2, PlayerPrefs.GetInt("Character10Unlocked", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("Character11Unlocked", 0));
        Assert.StartsWith("== Scene_MainPage", Play.Do("tap StageClearedOK", "wait 0.4"));
    }

    [Fact]
    public void Job18_PauseStopsTheCountdownResumeGoesOn()
    {
        Play.FromMainPage();
        Begin();
        // While paused the fill stays put for 3 s. After Resume it falls again, by one 0.02 step
        // at the first check and another a second later.
        string screen = Play.Do("tap Pause", "wait 0.3");
        Assert.Equal("PausePanel [pausePanel]", Play.Line(screen, "PausePanel"));
        double left = Fill(screen);
        Assert.Equal(left, Fill(Play.Do("wait 3")));
        screen = Play.Do("tap Resume", "wait 0.3");
        Assert.Null(Play.Line(screen, "PausePanel"));
        Assert.Equal(left - 0.02, Fill(screen), 2);
        Assert.Equal(left - 0.04, Fill(Play.Do("wait 1")), 2);
    }

    [Fact]
    public void Job19_RestartAsksThenClearsTheBoardKeepingTheQuestion()
    {
        Play.FromMainPage();
        Begin();
        // A die and an operator are placed so the restart has something to clear.
        string screen = Play.Do("drag Dice1 EmptyDice1", "drag OperatorPlus EmptyOperator1");
        int[] dice = Dice(screen);
        int target = Target(screen);
        // Restart replaces the pause panel with a confirmation.
        screen = Play.Do("tap Pause", "wait 0.3", "tap Restart", "wait 0.3");
        Assert.Equal("NotificationTitle \"RESET THIS LEVEL?\"", Play.Line(screen, "NotificationTitle"));
        Assert.Null(Play.Line(screen, "PausePanel"));
        // No returns to the pause panel and leaves the board untouched.
        screen = Play.Do("tap RestartNo", "wait 0.4");
        Assert.Null(Play.Line(screen, "NotificationFrame"));
        Assert.NotNull(Play.Line(screen, "PausePanel"));
        Assert.Equal(dice[0], Page.emptyDice1Number);

        double left = Fill(screen);
        // Yes clears the board but keeps the dice and the target, and the countdown goes on from
        // where it was.
        screen = Play.Do("tap Restart", "wait 0.3", "tap RestartYes", "wait 0.4");
        Assert.Null(Play.Line(screen, "NotificationFrame"));
        Assert.Null(Play.Line(screen, "PausePanel"));
        Assert.Equal("EmptyDice1 [spriteEmptyDice]", Play.Line(screen, "EmptyDice1"));
        Assert.Equal("EmptyOperator1 [spriteEmptyOperator]", Play.Line(screen, "EmptyOperator1"));
        Assert.Equal((0, ""), (Page.emptyDice1Number, Page.emptyOperator1));
        Assert.Equal(dice, Dice(screen));
        Assert.Equal(target, Target(screen));
        Assert.Equal(left - 0.02, Fill(screen), 2);
        Assert.Equal(left - 0.04, Fill(Play.Do("wait 1")), 2);
    }

    [Fact]
    public void Job20_HomeAsksThenOpensTheMainPage()
    {
        Play.FromMainPage();
        Begin();
        // Home also asks first. No keeps the play page, and HomeYes opens the main page.
        string screen = Play.Do("tap Pause", "wait 0.3", "tap Home", "wait 0.3");
        Assert.Equal("NotificationTitle \"ARE YOU SURE?\"", Play.Line(screen, "NotificationTitle"));
        screen = Play.Do("tap HomeNo", "wait 0.4");
        Assert.Null(Play.Line(screen, "NotificationFrame"));
        Assert.StartsWith("== Scene_PlayPage", screen);
        Assert.StartsWith("== Scene_MainPage", Play.Do("tap Home", "wait 0.3", "tap HomeYes"));
    }

    [Fact]
    public void Job21_PlayAgainGoesBackToStage1Level1()
    {
        Play.FromMainPage();
        Begin();
        // Ten cheats reach level 11, and 50 s without an answer ends the game there.
        Cheat(10);
        string screen = Play.Do("wait 50");
        Assert.Equal("Level \"LEVEL 11\"", Play.Line(screen, "Level"));
        Assert.NotNull(Play.Line(screen, "ResultPanel"));

        // Play Again returns to stage 1, level 1, before Ready, with unknown dice and an unfilled
        // bar.
        screen = Play.Do("tap PlayAgain", "wait 0.4");
        Assert.Null(Play.Line(screen, "ResultPanel"));
        Assert.Equal("Stage \"STAGE : SI KOSONG\"", Play.Line(screen, "Stage"));
        Assert.Equal("Level \"LEVEL 1\"", Play.Line(screen, "Level"));
        Assert.Equal("Ready \"READY?\"", Play.Line(screen, "Ready"));
        Assert.All(Enumerable.Range(1, 5), n => Assert.Equal($"Dice{n} [unknownDice]", Play.Line(screen, "Dice" + n)));
        Assert.Equal("TimerBar [timerBar] yellow", Play.Line(screen, "TimerBar"));

        // The new question uses level 1 dice again.
        screen = Play.Do("tap Ready", "wait 2.5");
        Assert.True(Page.gameStarted);
        Assert.All(Dice(screen), d => Assert.InRange(d, 1, 3));
        Assert.Equal("TimerBar [timerBar] fill 0.98 yellow", Play.Line(screen, "TimerBar"));
        // Level 11 had brought all four tray operators out; stage 1 offers plus and minus alone again.
        Assert.Null(Play.Line(screen, "OperatorMultiply"));
        Assert.Null(Play.Line(screen, "OperatorDivide"));
        Assert.Equal(new[] { -60f, 60f }, new[] { At("OperatorPlus").x, At("OperatorMinus").x });
    }

    [Fact]
    public void Job22_CheatShowsCorrectWithoutAnAnswer()
    {
        Play.FromMainPage();
        Begin();
        // Cheat shows CORRECT! and plays the correct sound once without putting anything on the
        // board.
        string screen = Play.Do("tap Cheat", "wait 0.3");
        Assert.Equal("RightWrongTitle \"CORRECT!\"", Play.Line(screen, "RightWrongTitle"));
        Assert.Equal(1, Sounds("correctSound"));
        Assert.Equal("EmptyDice1 [spriteEmptyDice]", Play.Line(screen, "EmptyDice1"));
        Assert.Null(Play.Line(screen, "Answer1"));
        Assert.Equal("Level \"LEVEL 2\"", Play.Line(Play.Do("tap ResultOK", "wait 0.4"), "Level"));
    }

    [Fact]
    public void Job23_ShopOpensTheShopScene()
    {
        Play.FromMainPage();
        Begin();
        // 49 s after Begin the Shop button is on screen, and tapping it loads Scene_Shop.
        Assert.NotNull(Play.Line(Play.Do("wait 49"), "Shop"));
        Assert.StartsWith("== Scene_Shop", Play.Do("tap Shop"));
    }

    [Fact]
    public void DivisionWithARemainderEmptiesItsSlotAndTheLineAfter()
    {
        Play.FromMainPage();
        Begin();
        // Level 11 is the first level with divide on the tray.
        string screen = Cheat(10);
        Assert.Equal("Level \"LEVEL 11\"", Play.Line(screen, "Level"));
        int[] d = null, pick = null;
        // Up to four deals are tried, cheating past each one that has no usable dice.
        for (int tries = 0; tries < 4 && pick == null; tries++)
        {
            // dice a / b is exact, a / c is not, e is any other (a new deal if none)
            if (tries > 0) screen = Cheat();
            d = Dice(screen);
            var indices = Enumerable.Range(0, 5).ToArray();
            // Picks distinct dice a, b and c where a is divisible by b but not by c, and takes e
            // as the first remaining index. For dice 6, 3, 4, 1, 2 that gives a = 0, b = 1, c = 2
            // and e = 3.
            pick = (from a in indices from b in indices from c in indices where a != b && a != c && b != c
                    && d[a] % d[b] == 0 && d[a] % d[c] != 0 select new[] { a, b, c, indices.First(e => e != a && e != b && e != c) }).FirstOrDefault();
        }
        Assert.NotNull(pick);
        string[] die = pick.Select(i => "Dice" + (i + 1)).ToArray();
        // Builds a / b + e across the first two lines, so both lines have results before the
        // divisor changes.
        screen = Play.Do($"drag {die[0]} EmptyDice1", $"drag {die[1]} EmptyDice2", "drag OperatorDivide EmptyOperator1",
            $"drag {die[3]} EmptyDice3", "drag OperatorPlus EmptyOperator2");
        Assert.Equal($"Answer1 \"{d[pick[0]] / d[pick[1]]}\"", Play.Line(screen, "Answer1"));
        Assert.Equal($"Answer3 \"{d[pick[0]] / d[pick[1]] + d[pick[3]]}\"", Play.Line(screen, "Answer3"));

        // Dropping c onto the divisor's slot sends b home and leaves a remainder. The divide slot
        // empties and all four answers clear, while the plus in slot 2 stays.
        screen = Play.Do($"drag {die[2]} EmptyDice2");
        Assert.Equal("EmptyOperator1 [spriteEmptyOperator]", Play.Line(screen, "EmptyOperator1"));
        Assert.Equal("", Page.emptyOperator1);
        Assert.All(new[] { "Answer1", "Answer2", "Answer3", "Answer4" }, a => Assert.Null(Play.Line(screen, a)));
        Assert.Equal("EmptyOperator2 [spritePlus]", Play.Line(screen, "EmptyOperator2"));
    }

    [Fact]
    public void SwapSendsTheHeldDieHomeFromTheTrayOrToTheOtherSlot()
    {
        Play.FromMainPage();
        int[] d = Dice(Begin());
        Vector3 home1 = At("Dice1");
        // A tray die dropped on a filled slot takes the slot and sends the die that was there
        // home.
        Play.Do("drag Dice1 EmptyDice1", "drag Dice2 EmptyDice1");
        Assert.Equal(At("EmptyDice1"), At("Dice2"));
        Assert.Equal(home1, At("Dice1"));
        Assert.Equal(d[1], Page.emptyDice1Number);

        // A slotted die dropped on another filled slot swaps with it. Dice 2 moves to slot 2 and
        // the saved numbers swap as well.
        string screen = Play.Do("drag Dice3 EmptyDice2", "drag Dice3 EmptyDice1");
        Assert.Equal(At("EmptyDice1"), At("Dice3"));
        Assert.Equal(At("EmptyDice2"), At("Dice2"));
        Assert.Equal((d[2], d[1]), (Page.emptyDice1Number, Page.emptyDice2Number));
        Assert.Null(Play.Line(screen, "EmptyDice1"));
        Assert.Null(Play.Line(screen, "EmptyDice2"));
    }

    [Fact]
    public void DragsAndPauseDoNothingBeforeGo()
    {
        Play.FromMainPage();
        Play.Do("load Scene_PlayPage");
        Vector3 home = At("Dice1");
        // Two passes are made: 0.8 s after loading, before Ready, and then 0.7 s after Ready while
        // Ready still shows. In both passes, drags and Pause do nothing.
        foreach (string first in new[] { "wait 0.1", "tap Ready" })
        {
            // before Ready, then while GO! shows
            string screen = Play.Do(first, "wait 0.7", "drag Dice1 EmptyDice1", "drag OperatorPlus EmptyOperator1", "tap Pause", "wait 0.3");
            Assert.Equal(home, At("Dice1"));
            Assert.Equal((0, ""), (Page.emptyDice1Number, Page.emptyOperator1));
            Assert.Equal("EmptyOperator1 [spriteEmptyOperator]", Play.Line(screen, "EmptyOperator1"));
            Assert.Null(Play.Line(screen, "PausePanel"));
            Assert.NotNull(Play.Line(screen, "Ready"));
        }
        // A second later the game has started, and the earlier Pause has left no panel behind.
        string started = Play.Do("wait 1");
        Assert.True(Page.gameStarted);
        Assert.Null(Play.Line(started, "PausePanel"));
        // Another second on, the bar reads 0.96.
        Assert.Equal(0.96, Fill(Play.Do("wait 1")), 2);
    }

    [Fact]
    public void NextCharacterUnlocksOnlyWhileLocked()
    {
        Play.FromMainPage();
        // Character 2 is already unlocked, so clearing stage 1 shows no unlock frame and leaves
        // the value at 2.
        PlayerPrefs.SetInt("Character2Unlocked", 2);
        Begin();
        Cheat(4);
        string screen = Play.Do(Correct);
        Assert.Equal("StageClearedName \"SI KOSONG\"", Play.Line(screen, "StageClearedName"));
        Assert.Null(Play.Line(screen, "StageUnlockedFrame"));
        Assert.Equal(2, PlayerPrefs.GetInt("Character2Unlocked", 0));
    }
}
