// The guided tutorial, played through the host.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the guided tutorial through the Play host and checks what the screen text and the
/// Script_Tutorial fields show. Each test starts with Play.FromMainPage and drives the game with
/// tap, drag and wait actions. Play.Do returns the resulting screen as text, and Play.Line picks
/// one line out of it, or null when nothing matches. The Moves table and Steps replay the whole
/// tutorial. The other tests check the pause and home dialogs, and that out-of-turn taps and drops
/// leave the tutorial step unchanged.
/// </summary>
public class TutorialTests
{
    /// <summary>What the player does, in order, from the tutorial's opening to its end; each move is
    /// followed by 0.7 s for the panels to slide.</summary>
    public static readonly string[] Moves =
    {
        "", "tap Continue", "tap Continue", "tap Continue", "tap Continue", "tap Continue",
        "tap Continue", "drag Dice1 EmptyDice1",
        "tap Continue", "drag OperatorPlus EmptyOperator1",
        "tap Continue", "drag Dice2 EmptyDice2",
        "tap Continue", "tap Continue",
        "drag OperatorPlus EmptyOperator2;drag Dice3 EmptyDice3;drag OperatorPlus EmptyOperator3;drag Dice4 EmptyDice4;drag OperatorPlus EmptyOperator4;drag Dice5 EmptyDice5",
        "tap Continue", "tap Continue", "tap Continue", "tap Continue",
    };

    /// <summary>Plays the first count moves in the tutorial and returns the screen after each.</summary>
    public static List<string> Steps(int count) =>
        Moves.Take(count).Select(m => Play.Do(m.Split(';', System.StringSplitOptions.RemoveEmptyEntries).Append("wait 0.7").ToArray())).ToList();

    /// <summary>
    /// Looks the script up again on every read, so each assertion sees the current field values.
    /// </summary>
    static Script_Tutorial Page => Play.Script<Script_Tutorial>("ScriptContainer");

    [Fact]
    public void Job24_TutorialStepsInOrderToTheTargetAndAfterTutorialScene()
    {
        Play.FromMainPage();
        Play.Do("tap Play");
        // With all 19 moves played, screens[i] is the screen after Moves[i].
        List<string> screens = Steps(Moves.Length);

        string[] titles =
        {
            "Welcome to the tutorial!",
            "You are given 5 random dice numbers and a target number below.",
            "You are also given mathematic operators below.",
            "Within the time limit, you have to solve the question.",
            "To play, drag and drop the dice and operators into the containers.",
            "Try dragging the first dice into the first container.",
            "Good! Now drag the plus operator into the first operator container.",
            "Great! Now the second dice into the second container.",
            "As you can see, the answer will appear here and brought down to the next line.",
            "Now let's fill in all the containers.",
            "Awesome! You have successfully solved the question!",
            "The game is over when time runs out! The timer will be reset after each stage.",
            "The difficulty will increase with each level! Try to win as many stages as possible.",
            "Good luck and have fun!",
        };
        // Screens with no TutorialTitle line are dropped. That leaves 14 titles from 19 screens,
        // and they must appear in exactly this order.
        Assert.Equal(titles.Select(t => "TutorialTitle \"" + t + "\""), screens.Select(s => Play.Line(s, "TutorialTitle")).Where(l => l != null));

        // Index 14 is the screen right after the combined six-drag move, which fills every slot.
        string solved = screens[14];
        Assert.Equal("Target \"15\"", Play.Line(solved, "Target"));
        Assert.Equal(new[] { "Dice1 [dice1] in EmptyDice1", "Dice5 [dice5] in EmptyDice5" }, new[] { Play.Line(solved, "Dice1"), Play.Line(solved, "Dice5") });
        Assert.Equal(new[] { "Answer1 \"3\"", "Answer3 \"6\"", "Answer5 \"10\"" },
            new[] { Play.Line(solved, "Answer1"), Play.Line(solved, "Answer3"), Play.Line(solved, "Answer5") });
        Assert.StartsWith("== Scene_PlayPage", screens.Last());
        // The "" default makes the check fail if the key was never written.
        Assert.Equal("Yes", PlayerPrefs.GetString("TutorialDone", ""));
    }

    [Fact]
    public void Job25_TutorialPauseResumeAndHome()
    {
        Play.FromMainPage();
        Play.Do("tap Tutorial", "wait 0.5");
        // Pausing must show both the pause panel and the fader, and Resume must remove both.
        string paused = Play.Do("tap Pause", "wait 0.4");
        Assert.NotNull(Play.Line(paused, "PausePanel"));
        Assert.NotNull(Play.Line(paused, "Fader"));
        string resumed = Play.Do("tap Resume", "wait 0.4");
        Assert.Null(Play.Line(resumed, "PausePanel"));
        Assert.Null(Play.Line(resumed, "Fader"));

        // Home opens a confirmation that takes the pause panel's place.
        string asked = Play.Do("tap Pause", "wait 0.4", "tap Home", "wait 0.4");
        Assert.Equal("NotificationTitle \"ARE YOU SURE?\"", Play.Line(asked, "NotificationTitle"));
        Assert.NotNull(Play.Line(asked, "HomeYes"));
        Assert.Null(Play.Line(asked, "PausePanel"));
        // Answering No closes the notification and brings the pause panel back.
        string no = Play.Do("tap HomeNo", "wait 0.4");
        Assert.Null(Play.Line(no, "NotificationFrame"));
        Assert.NotNull(Play.Line(no, "PausePanel"));
        // Answering Yes after Home leaves the tutorial for the main page scene.
        Assert.StartsWith("== Scene_MainPage", Play.Do("tap Home", "wait 0.4", "tap HomeYes"));
    }

    [Fact]
    public void ContinueIgnoresDoubleTapsAndAtADragStepOnlyTheAskedPieceAndSlotTakeADrop()
    {
        Play.FromMainPage();
        // A second tap while the panel slides out finds Continue not interactable.
        Play.Do("tap Tutorial", "wait 0.7", "tap Continue", "tap Continue", "wait 0.7");
        // The tutorial moves from 1 to 2, so only one of the two taps counted.
        Assert.Equal(2, Page.tutorialSequence);
        // Five pairs of tap and wait, flattened into ten actions, advance the step from 2 to 7.
        Play.Do(Enumerable.Repeat(new[] { "tap Continue", "wait 0.7" }, 5).SelectMany(m => m).ToArray());
        Assert.Equal(7, Page.tutorialSequence); // step 7: Dice1 into EmptyDice1

        // Dropping each dice into the other dice's slot is rejected. The step stays at 7, both
        // slot numbers stay 0, the empty sprites remain, and Dice1 returns to its start position.
        // No title panel appears while a drag is awaited.
        string screen = Play.Do("drag Dice2 EmptyDice1", "drag Dice1 EmptyDice2", "wait 0.7");
        Assert.Equal(7, Page.tutorialSequence);
        Assert.Equal((0, 0), (Page.emptyDice1Number, Page.emptyDice2Number));
        Assert.Equal("EmptyDice1 [spriteEmptyDice]", Play.Line(screen, "EmptyDice1"));
        Assert.Equal("EmptyDice2 [spriteEmptyDice]", Play.Line(screen, "EmptyDice2"));
        Script_DiceTutorial dice1 = Play.Script<Script_DiceTutorial>("Dice1");
        Assert.Equal(dice1.selfStartingPosition, dice1.transform.position);
        Assert.Null(Play.Line(screen, "TutorialTitle"));

        Play.Do("drag Dice1 EmptyDice1", "wait 0.7", "tap Continue", "wait 0.7"); // step 8: plus into EmptyOperator1
        // At step 8, a plus dropped on the second operator slot instead of the first is refused,
        // and emptyOperator2 stays empty.
        screen = Play.Do("drag OperatorPlus EmptyOperator2", "wait 0.7");
        Assert.Equal(8, Page.tutorialSequence);
        Assert.Equal("", Page.emptyOperator2);
        Assert.Equal("EmptyOperator2 [spriteEmptyOperator]", Play.Line(screen, "EmptyOperator2"));
    }
}
