/*
 * Runs one play session of a dice arithmetic puzzle. Each question draws numbers for a set of dice
 * and builds a target number from them; the player fills dice slots and operator slots, which are
 * evaluated left to right into a running total. Control passes from startTimer through a countdown
 * coroutine into setupQuestion and a once-per-second timerFunction tick set up with
 * InvokeRepeating. A full chain in checkQuestions ends in checkAnswer, and closing the result
 * frame either advances the level, clears the stage after five levels, or empties the slots and
 * resumes the clock. The slot fields, answer texts, time counter and level and character counters
 * are shared by most methods, and progress is written to PlayerPrefs as per-level and per-stage
 * keys.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Most fields are set in the Inspector, but Start replaces audioSource, bgmSource and both
/// container arrays with scene lookups, so any Inspector values for those four are overwritten.
/// </summary>
public class Script_PlayPage : MonoBehaviour
{
    //Text
    public GameObject startingText;
    public Text text_StartingText;
    /// <summary>
    /// The same tween shows "READY?" in restart and "GO!" in startTimerFunction; it is reset to its
    /// beginning before each forward play so the text always grows from its start state.
    /// </summary>
    public TweenScale tweenScale_startingText;

    /// <summary>
    /// The answer texts come in pairs, one pair per operator step: 1 and 2 hold step one's result,
    /// 3 and 4 step two's, 5 and 6 step three's. checkQuestions reads the second text of each pair
    /// back with int.Parse as the left operand of the next step, so these texts carry the running
    /// total and must hold either a number or an empty string.
    /// </summary>
    public Text text_Answer1;
    public Text text_Answer2;
    public Text text_Answer3;
    public Text text_Answer4;
    public Text text_Answer5;
    public Text text_Answer6;

    //question
    public Text text_TargetAnswer;
    /// <summary>
    /// Raised only at the end of the countdown coroutine and lowered on time-out or restart; pause
    /// does nothing while it is false.
    /// </summary>
    public bool gameStarted;
    /// <summary>
    /// Selects the generation branch in setupQuestion; as a field it keeps its last value when
    /// cummulativeLevel matches none of the ranges there.
    /// </summary>
    private int difficulty;
    public Text text_Level;
    /// <summary>
    /// currentLevel counts 1 to 5 within a stage and returns to 1 for each new character, while
    /// cummulativeLevel counts across stages and drives both the level label and the difficulty:
    /// the second level of the third character has currentLevel 2 and cummulativeLevel 12.
    /// </summary>
    private int currentLevel;
    private int cummulativeLevel;
    public Text text_Character;
    /// <summary>
    /// Stage index from 1 to 10, used for names, sprites, animation and PlayerPrefs keys.
    /// </summary>
    private int currentCharacter;
    public GameObject stageClearedFrame;
    public Script_StageCleared stageClearedScript;
    public GameObject stageUnlockedFrame;
    public TweenPosition stageUnlockedTweenPosition;
    public Text stageUnlockedText;
    public Image stageUnlockedImage;

    //Fader
    public GameObject fader;

    //Timer
    public Image timerBar;
    /// <summary>
    /// Seconds per question: each tick removes one, and setTimer divides by this value to get the
    /// bar fill.
    /// </summary>
    private int startingTime;
    private int time;
    /// <summary>
    /// Stops startTimer from launching a second countdown; only restart clears it.
    /// </summary>
    private bool timerStarted;

    //Dice & OperationContainer
    public string emptyOperator1 = string.Empty;
    public string emptyOperator2 = string.Empty;
    public string emptyOperator3 = string.Empty;
    public string emptyOperator4 = string.Empty;

    public GameObject operator1;
    public GameObject operator2;
    public GameObject operator3;
    public GameObject operator4;
    /// <summary>
    /// Captured in Start before operator1 and operator2 are moved, so setupQuestion and restart can
    /// switch between the two-operator and four-operator layouts.
    /// </summary>
    private Vector3 operator1StartingPosition;
    private Vector3 operator2StartingPosition;
    private Vector3 operator3StartingPosition;

    public Sprite spriteEmptyDice;
    public Sprite dice1;
    public Sprite dice2;
    public Sprite dice3;
    public Sprite dice4;
    public Sprite dice5;
    public Sprite dice6;

    public Sprite spriteEmptyOperator;
    public Sprite spritePlus;
    public Sprite spriteMinus;
    public Sprite spriteMultiply;
    public Sprite spriteDivide;

    /// <summary>
    /// dices and emptyDices are walked with the same index in resetAll, so emptyDices needs at
    /// least as many entries as dices; setupQuestion gives each die its number.
    /// </summary>
    public Script_Dice[] dices;
    public Sprite unknownDice;

    public Image[] emptyDices;
    /// <summary>
    /// Indexed 0 to 3 in checkQuestions, one image per operator step, so an invalid division can
    /// blank the right slot.
    /// </summary>
    public Image[] emptyOperator;

    /// <summary>
    /// A value of 0 marks an empty dice slot. Slots 1 and 2 feed step one, and slots 3, 4 and 5
    /// supply the right operand of steps two, three and four.
    /// </summary>
    public int emptyDice1Number;
    public int emptyDice2Number;
    public int emptyDice3Number;
    public int emptyDice4Number;
    public int emptyDice5Number;

    /// <summary>
    /// Built in setupQuestion and shown in text_TargetAnswer; currentAnswer holds the fourth step's
    /// result, which checkAnswer compares with it.
    /// </summary>
    private int targetNumber;
    private int currentAnswer;

    public TweenScale pauseTweenScale;
    public TweenScale resultTweenScale;

    public Text textResultStage;
    public Text textResultLevel;
    public Image resultCharacterImage;

    public Sprite characterImage1;
    public Sprite characterImage2;
    public Sprite characterImage3;
    public Sprite characterImage4;
    public Sprite characterImage5;
    public Sprite characterImage6;
    public Sprite characterImage7;
    public Sprite characterImage8;
    public Sprite characterImage9;
    public Sprite characterImage10;

    //Audio
    public AudioSource audioSource;
    public AudioSource bgmSource;

    public AudioClip gameSong;

    public AudioClip buttonSound;
    public AudioClip panelSound;
    public AudioClip correctSound;
    public AudioClip wrongSound;
    public AudioClip startSound;
    public AudioClip timerSound;
    public AudioClip pickupSound;
    public AudioClip putdownSound;
    public AudioClip stageClearSound;

    /// <summary>
    /// Makes the countdown sound start only once per question; cleared when a correct answer
    /// refills the clock and when the game restarts.
    /// </summary>
    private bool timerSoundPlayed;

    public GameObject startParticle;
    public ParticleSystem star;
    
    //more
    public GameObject[] emptyDiceContainers;
    public GameObject[] emptyOperatorContainers;

    //notification
    public TweenScale notificationFrameTweenScale;
    public TweenPosition rightWrongFrameTweenPosition;
    public Text rightWrongFrameTitle;

    public GameObject homeFrame;
    public GameObject restartFrame;
    public Text notificationFrameTitle;
    public GameObject settingsFrame;

    public Button watchAdButton;

    //Characters
    public Script_Character characterImage;

    // Start is called before the first frame update
    void Start()
    {
        // Colours are given as 0-255 components divided by 255f because Color takes 0 to 1 floats;
        // this amber is the colour checkTime uses at 40 seconds or more, and restart and
        // closeResultHandler compare against it.
        timerBar.color = new Color(255 / 255f, 206 / 255f, 0 / 255f, 255 / 255f);
        timerStarted = false;
        gameStarted = false;
        cummulativeLevel = 1;
        currentLevel = 1;
        text_Level.text = "LEVEL 1";

        currentCharacter = 1;
        text_Character.text = getCharacterName(currentCharacter);
        // Animation state 1 matches the top timer band.
        characterImage.animateCharacter(currentCharacter, 1);

        startingTime = 50;
        time = startingTime;
        // The fill starts at 50 / 50, a full bar.
        setTimer(time);

        audioSource = GameObject.Find("AudioObject").GetComponent<AudioSource>();
        bgmSource = GameObject.Find("BGMObject").GetComponent<AudioSource>();
        timerSoundPlayed = false;

        // changeBGM reads bgmSource, so the lookup above has to come first.
        changeBGM();

        emptyDiceContainers = GameObject.FindGameObjectsWithTag("EmptyDiceContainer");
        emptyOperatorContainers = GameObject.FindGameObjectsWithTag("EmptyOperatorContainer");

        // The positions are captured before the move below. The first two operators then take the
        // second and third positions and the last two are hidden, giving the layout used until
        // cumulative level 11.
        operator1StartingPosition = operator1.transform.position;
        operator2StartingPosition = operator2.transform.position;
        operator3StartingPosition = operator3.transform.position;

        operator1.transform.position = operator2StartingPosition;
        operator2.transform.position = operator3StartingPosition;

        operator3.SetActive(false);
        operator4.SetActive(false);
    }

    //play the bgm that is meant for game
    public void changeBGM()
    {
        // Swaps and restarts only when a different clip is loaded, so calling it while the game
        // song is already assigned does not restart the song.
        if (bgmSource.clip != gameSong)
        {
            bgmSource.clip = gameSong;
            bgmSource.Play();
        }
    }

    //setup the question each time
    private void setupQuestion()
    {
        // Slots and answer texts are cleared before new numbers are drawn, so no earlier placement
        // is evaluated against the new target.
        resetAll();

        // play start sound
        audioSource.PlayOneShot(startSound, 0.5f);

        //reset Question
        targetNumber = 0;
        // Difficulty by cumulative level: 1-5 gives 1, 6-10 gives 2, 11-20 gives 3, 21-30 gives 4,
        // 31-40 gives 5, 41-45 gives 6, 46-50 gives 7. Each five-level range also sets the stage
        // label, except levels 1 to 5, whose label is set elsewhere. Above 50 no branch matches,
        // so difficulty and the label stay as they were.
        if(cummulativeLevel >= 1 && cummulativeLevel <= 5)
        {
            difficulty = 1;
        }
        else if (cummulativeLevel >= 6 && cummulativeLevel <= 10)
        {
            difficulty = 2;

            text_Character.text = "STAGE : " + "ADITAS";
        }
        else if (cummulativeLevel >= 11 && cummulativeLevel <= 15)
        {
            // Levels 11 to 15 restore the captured positions and show the third and fourth
            // operators; this runs for every question in that range, which is also where
            // difficulty 3 starts building targets with multiplication and division.
            operator1.transform.position = operator1StartingPosition;
            operator2.transform.position = operator2StartingPosition;
            operator3.SetActive(true);
            operator4.SetActive(true);
            difficulty = 3;

            text_Character.text = "STAGE : " + "BEPOP";
        }
        else if (cummulativeLevel >= 16 && cummulativeLevel <= 20)
        {
            difficulty = 3;

            text_Character.text = "STAGE : " + "XENA";
        }
        else if (cummulativeLevel >= 21 && cummulativeLevel <= 25)
        {
            difficulty = 4;

            text_Character.text = "STAGE : " + "VANNESS";
        }
        else if (cummulativeLevel >= 26 && cummulativeLevel <= 30)
        {
            difficulty = 4;

            text_Character.text = "STAGE : " + "YUMI";
        }
        else if (cummulativeLevel >= 31 && cummulativeLevel <= 35)
        {
            difficulty = 5;

            text_Character.text = "STAGE : " + "CIKGU NOODLE";
        }
        else if (cummulativeLevel >= 36 && cummulativeLevel <= 40)
        {
            difficulty = 5;

            text_Character.text = "STAGE : " + "FROGGY";
        }
        else if (cummulativeLevel >= 41 && cummulativeLevel <= 45)
        {
            difficulty = 6;

            text_Character.text = "STAGE : " + "SI KUCING";
        }
        else if (cummulativeLevel >= 46 && cummulativeLevel <= 50)
        {
            difficulty = 7;

            text_Character.text = "STAGE : " + "SI GENIUS";
        }

        // Each branch draws one number per die, gives it to that die and folds it into
        // targetNumber with a randomly chosen operation, undoing a step that crosses a limit.
        // Random.Range with int arguments excludes its upper bound, so Range(1, 4) gives 1 to 3
        // and Range(1, 3) picks between two operations. Limits are checked only after the step
        // they guard, so a total built by additions from 0 can sit below a floor.
        switch (difficulty)
        {
            case 1:
                for (int i = 0; i < dices.Length; i++)
                {
                    // Difficulty 1 uses dice 1 to 3 with addition and subtraction only.
                    int number = UnityEngine.Random.Range(1, 4);
                    switch (UnityEngine.Random.Range(1, 3))
                    {
                        case 1:
                            targetNumber += number;
                            break;
                        case 2:
                            targetNumber -= number;
                            // A subtraction that goes below zero becomes an addition by adding
                            // twice the number back: from 2 with a 3, 2 - 3 = -1, then -1 + 6 = 5,
                            // the same as 2 + 3.
                            if(targetNumber < 0)
                            {
                                targetNumber += number * 2;
                            }
                            break;
                    }
                    dices[i].setDiceNumber(number);
                }
                break;
            case 2:
                for (int i = 0; i < dices.Length; i++)
                {
                    int number = UnityEngine.Random.Range(1, 5);
                    switch (UnityEngine.Random.Range(1, 3))
                    {
                        case 1:
                            targetNumber += number;
                            break;
                        case 2:
                            targetNumber -= number;
                            // Difficulty 2 uses dice 1 to 4 and floors subtraction at 5 instead of
                            // 0: from 6 with a 4, 6 - 4 = 2 is under 5, so 2 + 8 = 10.
                            if (targetNumber < 5)
                            {
                                targetNumber += number * 2;
                            }
                            break;
                    }
                    dices[i].setDiceNumber(number);
                }
                break;
            case 3:
                // Difficulty 3 uses dice 1 to 6 and all four operations with the total capped at
                // 50; an addition over the cap is undone the same way a subtraction below the
                // floor is.
                int maximumNumber = 50;
                for (int i = 0; i < dices.Length; i++)
                {
                    int number = UnityEngine.Random.Range(1, 7);
                    switch (UnityEngine.Random.Range(1, 5))
                    {
                        case 1:
                            targetNumber += number;

                            if (targetNumber > maximumNumber)
                            {
                                targetNumber -= number * 2;
                            }
                            break;
                        case 2:
                            targetNumber -= number;
                            
                            if(targetNumber < 0)
                            {
                                targetNumber += number * 2;
                            }
                            break;
                        case 3:
                            // Operation 3 prefers multiplying, then dividing when the quotient is
                            // at least 5 and exact, then adding, and finally subtracting. The > 0
                            // test blocks multiplying a zero total: at 0 the product is 0 and the
                            // quotient is 0, so the die is added.
                            if (targetNumber * number <= maximumNumber && targetNumber * number > 0)
                            {
                                targetNumber *= number;
                            }
                            else if (targetNumber / number >= 5 && targetNumber % number == 0)
                            {
                                targetNumber /= number;
                            }
                            else if (targetNumber + number <= maximumNumber)
                            {
                                targetNumber += number;
                            }
                            else
                            {
                                targetNumber -= number;
                            }
                            break;
                        case 4:
                            // Operation 4 tries division first, and its multiply test has no > 0
                            // check, so a zero total stays zero here: with 0 and a 4, 0 / 4 = 0 is
                            // under 5, and 0 * 4 = 0 is within 50, so the total remains 0.
                            if (targetNumber / number >= 5 && targetNumber % number == 0)
                            {
                                targetNumber /= number;
                            }
                            else if (targetNumber * number <= maximumNumber)
                            {
                                targetNumber *= number;
                            }
                            else if (targetNumber + number <= maximumNumber)
                            {
                                targetNumber += number;
                            }
                            else
                            {
                                targetNumber -= number;
                            }
                            break;
                    }
                    dices[i].setDiceNumber(number);
                }
                break;
            case 4:
                // Difficulties 4 to 7 repeat the difficulty 3 rules with larger limits and a floor
                // that guards subtraction and division: 4 uses dice 2 to 6 within 20 to 100, 5
                // uses dice 3 to 6 within 50 to 200, 6 uses dice 4 to 6 within 100 to 400, and 7
                // uses dice 5 or 6 within 250 to 1000. The limit locals are reassigned, not
                // redeclared, because a local declared in one case is in scope across the whole
                // switch block.
                maximumNumber = 100;
                int minimumNumber = 20;
                for (int i = 0; i < dices.Length; i++)
                {
                    int number = UnityEngine.Random.Range(2, 7);
                    switch (UnityEngine.Random.Range(1, 5))
                    {
                        case 1:
                            targetNumber += number;
                            if (targetNumber > maximumNumber)
                            {
                                targetNumber -= number * 2;
                            }
                            break;
                        case 2:
                            targetNumber -= number;
                            // With floor 20, a total of 22 and a 5: 22 - 5 = 17 is under 20, so 17
                            // + 10 = 27.
                            if (targetNumber < minimumNumber)
                            {
                                targetNumber += number * 2;
                            }
                            break;
                        case 3:
                            if (targetNumber * number <= maximumNumber && targetNumber * number > 0)
                            {
                                targetNumber *= number;
                            }
                            else if (targetNumber / number >= minimumNumber && targetNumber % number == 0)
                            {
                                targetNumber /= number;
                            }
                            else if (targetNumber + number <= maximumNumber)
                            {
                                targetNumber += number;
                            }
                            else
                            {
                                targetNumber -= number;
                            }
                            break;
                        case 4:
                            if (targetNumber / number >= minimumNumber && targetNumber % number == 0)
                            {
                                targetNumber /= number;
                            }
                            else if (targetNumber * number <= maximumNumber)
                            {
                                targetNumber *= number;
                            }
                            else if (targetNumber + number <= maximumNumber)
                            {
                                targetNumber += number;
                            }
                            else
                            {
                                targetNumber -= number;
                            }
                            break;
                    }
                    dices[i].setDiceNumber(number);
                }
                break;
            case 5:
                maximumNumber = 200;
                minimumNumber = 50;
                for (int i = 0; i < dices.Length; i++)
                {
                    int number = UnityEngine.Random.Range(3, 7);
                    switch (UnityEngine.Random.Range(1, 5))
                    {
                        case 1:
                            targetNumber += number;
                            if (targetNumber > maximumNumber)
                            {
                                targetNumber -= number * 2;
                            }
                            break;
                        case 2:
                            targetNumber -= number;
                            if (targetNumber < minimumNumber)
                            {
                                targetNumber += number * 2;
                            }
                            break;
                        case 3:
                            if (targetNumber * number <= maximumNumber && targetNumber * number > 0)
                            {
                                targetNumber *= number;
                            }
                            else if (targetNumber / number >= minimumNumber && targetNumber % number == 0)
                            {
                                targetNumber /= number;
                            }
                            else if (targetNumber + number <= maximumNumber)
                            {
                                targetNumber += number;
                            }
                            else
                            {
                                targetNumber -= number;
                            }
                            break;
                        case 4:
                            if (targetNumber / number >= minimumNumber && targetNumber % number == 0)
                            {
                                targetNumber /= number;
                            }
                            else if (targetNumber * number <= maximumNumber)
                            {
                                targetNumber *= number;
                            }
                            else if (targetNumber + number <= maximumNumber)
                            {
                                targetNumber += number;
                            }
                            else
                            {
                                targetNumber -= number;
                            }
                            break;
                    }
                    dices[i].setDiceNumber(number);
                }
                break;
            case 6:
                maximumNumber = 400;
                minimumNumber = 100;
                for (int i = 0; i < dices.Length; i++)
                {
                    int number = UnityEngine.Random.Range(4, 7);
                    switch (UnityEngine.Random.Range(1, 5))
                    {
                        case 1:
                            targetNumber += number;
                            if (targetNumber > maximumNumber)
                            {
                                targetNumber -= number * 2;
                            }
                            break;
                        case 2:
                            targetNumber -= number;
                            if (targetNumber < minimumNumber)
                            {
                                targetNumber += number * 2;
                            }
                            break;
                        case 3:
                            if (targetNumber * number <= maximumNumber && targetNumber * number > 0)
                            {
                                targetNumber *= number;
                            }
                            else if (targetNumber / number >= minimumNumber && targetNumber % number == 0)
                            {
                                targetNumber /= number;
                            }
                            else if (targetNumber + number <= maximumNumber)
                            {
                                targetNumber += number;
                            }
                            else
                            {
                                targetNumber -= number;
                            }
                            break;
                        case 4:
                            if (targetNumber / number >= minimumNumber && targetNumber % number == 0)
                            {
                                targetNumber /= number;
                            }
                            else if (targetNumber * number <= maximumNumber)
                            {
                                targetNumber *= number;
                            }
                            else if (targetNumber + number <= maximumNumber)
                            {
                                targetNumber += number;
                            }
                            else
                            {
                                targetNumber -= number;
                            }
                            break;
                    }
                    dices[i].setDiceNumber(number);
                }
                break;
            case 7:
                maximumNumber = 1000;
                minimumNumber = 250;
                for (int i = 0; i < dices.Length; i++)
                {
                    int number = UnityEngine.Random.Range(5, 7);
                    switch (UnityEngine.Random.Range(1, 5))
                    {
                        case 1:
                            targetNumber += number;
                            if (targetNumber > maximumNumber)
                            {
                                targetNumber -= number * 2;
                            }
                            break;
                        case 2:
                            targetNumber -= number;
                            if (targetNumber < minimumNumber)
                            {
                                targetNumber += number * 2;
                            }
                            break;
                        case 3:
                            if (targetNumber * number <= maximumNumber && targetNumber * number > 0)
                            {
                                targetNumber *= number;
                            }
                            else if (targetNumber / number >= minimumNumber && targetNumber % number == 0)
                            {
                                targetNumber /= number;
                            }
                            else if (targetNumber + number <= maximumNumber)
                            {
                                targetNumber += number;
                            }
                            else
                            {
                                targetNumber -= number;
                            }
                            break;
                        case 4:
                            if (targetNumber / number >= minimumNumber && targetNumber % number == 0)
                            {
                                targetNumber /= number;
                            }
                            else if (targetNumber * number <= maximumNumber)
                            {
                                targetNumber *= number;
                            }
                            else if (targetNumber + number <= maximumNumber)
                            {
                                targetNumber += number;
                            }
                            else
                            {
                                targetNumber -= number;
                            }
                            break;
                    }
                    dices[i].setDiceNumber(number);
                }
                break;
        }

        // The target is shown only after every die is drawn; the dice themselves carry the numbers
        // the player places.
        text_TargetAnswer.text = targetNumber.ToString();
    }

    //go and start the timer
    public void startTimer()
    {
        if (!timerStarted)
        {
            // The coroutine is started by its string name, so this string has to match the method
            // name.
            StartCoroutine("startTimerFunction");

            timerStarted = true;
        }
    }

    //start timer handler
    //at the start there will be a delay before the timer start
    private IEnumerator startTimerFunction()
    {
        // Waits 0.7 s, shows "GO!" growing, holds it for 1 s and shrinks it over the tween's
        // duration before hiding it and the fader. The question is set up and the clock started
        // only after the text is gone, and gameStarted is raised last, so pause is ignored during
        // the countdown.
        yield return new WaitForSeconds(0.7f);

        text_StartingText.text = "GO!";

        tweenScale_startingText.ResetToBeginning();
        tweenScale_startingText.PlayForward();
        yield return new WaitForSeconds(1f);

        tweenScale_startingText.PlayReverse();
        yield return new WaitForSeconds(tweenScale_startingText.duration);

        startingText.SetActive(false);

        fader.SetActive(false);
        setupQuestion();
        // The first tick runs at once, so time reaches 49 as soon as play begins.
        InvokeRepeating("timerFunction", 0f, 1f);

        gameStarted = true;
    }

    //count down every second
    private void timerFunction()
    {
        // Time is decremented before it is drawn, so a fresh question shows 49 of 50 after its
        // first tick.
        time--;
        setTimer(time);

        checkTime();
    }

    //set the timer according to the time left
    private void setTimer(int timeLeft)
    {
        // The float cast avoids integer division: 25 / 50 is 0 in int arithmetic but gives a 0.5
        // fill as a float.
        timerBar.fillAmount = (float)timeLeft / startingTime;
    }

    //check the timer's current status
    private void checkTime()
    {
        // Three colour bands: 40 and above, 11 to 39, and 1 to 10. The colour test means the
        // character animation changes only when the band changes, not every second, and in the red
        // band the countdown sound starts once per question.
        if (time >= 40)
        {
            if (timerBar.color != new Color(255 / 255f, 206 / 255f, 0 / 255f, 255 / 255f))
            {
                timerBar.color = new Color(255 / 255f, 206 / 255f, 0 / 255f, 255 / 255f);
                characterImage.animateCharacter(currentCharacter, 1);
            }
        }
        else if (time < 40 && time > 10)
        {
            if (timerBar.color != new Color(0 / 255f, 139 / 255f, 255 / 255f, 255 / 255f))
            {
                timerBar.color = new Color(0 / 255f, 139 / 255f, 255 / 255f, 255 / 255f);
                characterImage.animateCharacter(currentCharacter, 2);
            }
        }
        else if (time <= 10 && time > 0)
        {
            if (timerBar.color != Color.red)
            {
                timerBar.color = Color.red;
                characterImage.animateCharacter(currentCharacter, 3);
            }

            if (!timerSoundPlayed)
            {
                audioSource.PlayOneShot(timerSound);
                timerSoundPlayed = true;
            }
        }
        else if (time <= 0)
        {
            // On time-out the shared source is stopped to end the countdown sound, the tick is
            // cancelled so checkTime is not reached again, and gameStarted is lowered so pause
            // stops working; then the end panel opens. Nothing here moves to another question.
            if (timerSoundPlayed)
            {
                audioSource.Stop();
            }
            CancelInvoke("timerFunction");

            gameStarted = false;

            audioSource.PlayOneShot(wrongSound, 0.5f);

            showGameEnd();
        }
    }

    //checking operation and result
    public void checkQuestions()
    {
        //Operator 1
        if (emptyDice1Number != 0 && emptyDice2Number != 0 && emptyOperator1 != string.Empty)
        {
            // Step one combines dice slots 1 and 2. The check relies on && binding tighter than
            // ||: it passes for +, - and *, and for "/" when Calculate did not return its -666666
            // uneven-division marker or when the left die divides evenly by the right. Example: 6
            // / 4 gives 6 % 4 = 2, Calculate returns the marker, the check fails, and the operator
            // slot, its sprite and both step-one texts are emptied.
            int answer = Calculate(emptyDice1Number, emptyDice2Number, emptyOperator1);

            if (emptyOperator1 == "+" || emptyOperator1 == "-" || emptyOperator1 == "*" ||
                (emptyOperator1 == "/" && answer != -666666 ||
                emptyDice1Number % emptyDice2Number == 0))
            {
                text_Answer1.text = answer.ToString();
                text_Answer2.text = answer.ToString();
            }
            else
            {
                emptyOperator[0].sprite = spriteEmptyOperator;
                emptyOperator1 = string.Empty;
                text_Answer1.text = string.Empty;
                text_Answer2.text = string.Empty;
            }
        }
        else
        {
            // With a die or the operator missing, the step-one texts are blanked; since step two
            // tests text_Answer2, every later step is blanked in the same call.
            text_Answer1.text = string.Empty;
            text_Answer2.text = string.Empty;
        }

        //Operator 2
        if (text_Answer2.text != string.Empty && emptyDice3Number != 0 && emptyOperator2 != string.Empty)
        {
            // Step two reads the step-one result back from text_Answer2 as its left operand, with
            // dice slot 3 on the right; results can be zero or negative, such as 2 - 5 = -3, which
            // int.Parse reads back.
            int answer = Calculate(int.Parse(text_Answer2.text), emptyDice3Number, emptyOperator2);

            if (emptyOperator2 == "+" || emptyOperator2 == "-" || emptyOperator2 == "*" ||
                (emptyOperator2 == "/" && answer != -666666 ||
                int.Parse(text_Answer2.text) % emptyDice3Number == 0))
            {
                text_Answer3.text = answer.ToString();
                text_Answer4.text = answer.ToString();
            }
            else
            {
                emptyOperator[1].sprite = spriteEmptyOperator;
                emptyOperator2 = string.Empty;
                text_Answer3.text = string.Empty;
                text_Answer4.text = string.Empty;
            }
        }
        else
        {
            text_Answer3.text = string.Empty;
            text_Answer4.text = string.Empty;
        }

        //Operator 3
        if (text_Answer4.text != string.Empty && emptyDice4Number != 0 && emptyOperator3 != string.Empty)
        {
            // Step three works the same way from text_Answer4 and dice slot 4.
            int answer = Calculate(int.Parse(text_Answer4.text), emptyDice4Number, emptyOperator3);

            if (emptyOperator3 == "+" || emptyOperator3 == "-" || emptyOperator3 == "*" ||
                (emptyOperator3 == "/" && answer != -666666 ||
                int.Parse(text_Answer4.text) % emptyDice4Number == 0))
            {
                text_Answer5.text = answer.ToString();
                text_Answer6.text = answer.ToString();
            }
            else
            {
                emptyOperator[2].sprite = spriteEmptyOperator;
                emptyOperator3 = string.Empty;
                text_Answer5.text = string.Empty;
                text_Answer6.text = string.Empty;
            }
        }
        else
        {
            text_Answer5.text = string.Empty;
            text_Answer6.text = string.Empty;
        }

        //Operator 4
        if (text_Answer6.text != string.Empty && emptyDice5Number != 0 && emptyOperator4 != string.Empty)
        {
            // The fourth step's result goes to currentAnswer instead of a text, and a complete
            // valid chain calls checkAnswer at once; an uneven final division clears the fourth
            // operator and text_Answer6.
            currentAnswer = Calculate(int.Parse(text_Answer6.text), emptyDice5Number, emptyOperator4);

            if (emptyOperator4 == "+" || emptyOperator4 == "-" || emptyOperator4 == "*" ||
                (emptyOperator4 == "/" && currentAnswer != -666666 ||
                int.Parse(text_Answer6.text) % emptyDice5Number == 0))
            {
                checkAnswer();
            }
            else
            {
                emptyOperator[3].sprite = spriteEmptyOperator;
                emptyOperator4 = string.Empty;
                text_Answer6.text = string.Empty;
            }
        }
    }

    //check the user answer
    private void checkAnswer()
    {
        // The clock stops first so no tick can end the game while the result frame is open, and
        // the countdown sound is stopped only if it had started. The comparison is exact: a target
        // of 12 reached as 3 * 4 shows "CORRECT!". The title is later read by closeResultHandler
        // to choose what follows.
        CancelInvoke("timerFunction");

        if (timerSoundPlayed)
        {
            audioSource.Stop();
        }

        // play panel sound
        audioSource.PlayOneShot(panelSound, 1.5f);

        if (targetNumber == currentAnswer)
        {
            audioSource.PlayOneShot(correctSound);
            showResult("CORRECT!");
        }
        else
        {
            audioSource.PlayOneShot(wrongSound, 0.5f);
            showResult("TRY AGAIN!");
        }
    }

    /// <summary>
    /// Follows the correct path of checkAnswer without comparing currentAnswer, so closing its
    /// frame advances as a right answer does.
    /// </summary>
    public void cheat()
    {
        CancelInvoke("timerFunction");

        if (timerSoundPlayed)
        {
            audioSource.Stop();
        }
        
        audioSource.PlayOneShot(panelSound, 1.5f);
        audioSource.PlayOneShot(correctSound);
        
        showResult("CORRECT!");
    }

    //show result with frame
    private void showResult(string result)
    {
        // The fader covers the board, and resetting tweenFactor to 0 makes the frame slide in from
        // its start even if an earlier play left it elsewhere.
        fader.SetActive(true);

        rightWrongFrameTitle.text = result;

        rightWrongFrameTweenPosition.tweenFactor = 0f;
        rightWrongFrameTweenPosition.PlayForward();
    }

    

    public void closeResult()
    {
        StartCoroutine("closeResultHandler");
    }

    //close the result frame
    private IEnumerator closeResultHandler()
    {
        // The board changes only after the frame has slid out. The branch reads the title:
        // "CORRECT!" contains "CORRECT" and "TRY AGAIN!" does not.
        rightWrongFrameTweenPosition.PlayReverse();
        yield return new WaitForSeconds(rightWrongFrameTweenPosition.duration);

        fader.SetActive(false);

        if (rightWrongFrameTitle.text.Contains("CORRECT"))
        {
            if (timerBar.color != new Color(255 / 255f, 206 / 255f, 0 / 255f, 255 / 255f))
            {
                timerBar.color = new Color(255 / 255f, 206 / 255f, 0 / 255f, 255 / 255f);
            }
            // Each correct answer refills the clock to startingTime and re-arms the countdown
            // sound.
            time = startingTime;
            setTimer(time);

            timerSoundPlayed = false;

            cummulativeLevel++;

            // Writes 2 under a key built from the character and the in-stage level, such as
            // "Character3Level2". cummulativeLevel was raised just before, so the label and the
            // next question already use the new level.
            PlayerPrefs.SetInt("Character" + currentCharacter + "Level" + currentLevel, 2);

            // Levels 1 to 4 of a stage go straight to the next question and restart the clock.
            // After the fifth the stage-cleared frame opens and the clock stays stopped until
            // closeStageCleared.
            if (currentLevel < 5)
            {
                currentLevel++;
                text_Level.text = "LEVEL " + cummulativeLevel;
                setupQuestion();
                characterImage.animateCharacter(currentCharacter, 1);
                InvokeRepeating("timerFunction", 0f, 1f);
            }
            else
            {
                fader.SetActive(true);
                stageClearedFrame.SetActive(true);

                //unlock next stage
                if (PlayerPrefs.GetInt("Character" + (currentCharacter + 1) + "Unlocked", 1) == 1 && currentCharacter != 10)
                {
                    // The next character's key is read with a default of 1, so a missing key
                    // counts as locked and 2 as unlocked; writing 2 below shows this banner only
                    // the first time a stage is cleared. Character 10 has no next stage and is
                    // skipped.
                    stageUnlockedFrame.SetActive(true);

                    stageUnlockedTweenPosition.tweenFactor = 0f;
                    stageUnlockedTweenPosition.PlayForward();

                    // Remove(0, 8) strips the eight-character "STAGE : " prefix that
                    // getCharacterName adds, turning "STAGE : XENA" into "XENA".
                    stageUnlockedText.text = getCharacterName(currentCharacter + 1).Remove(0, 8) + "\nSTAGE UNLOCKED!";
                    
                    Sprite charImage = null;
                    // The sprite follows the next character number, 2 to 10; characterImage1 is
                    // never needed here because currentCharacter + 1 is at least 2.
                    switch (currentCharacter + 1)
                    {
                        case 2:
                            charImage = characterImage2;
                            break;
                        case 3:
                            charImage = characterImage3;
                            break;
                        case 4:
                            charImage = characterImage4;
                            break;
                        case 5:
                            charImage = characterImage5;
                            break;
                        case 6:
                            charImage = characterImage6;
                            break;
                        case 7:
                            charImage = characterImage7;
                            break;
                        case 8:
                            charImage = characterImage8;
                            break;
                        case 9:
                            charImage = characterImage9;
                            break;
                        case 10:
                            charImage = characterImage10;
                            break;
                    }
                    stageUnlockedImage.sprite = charImage;

                    PlayerPrefs.SetInt("Character" + (currentCharacter + 1) + "Unlocked", 2);
                }

                audioSource.PlayOneShot(stageClearSound);
                stageClearedScript.changeCharacter(currentCharacter);
            }
        }
        else
        {
            // A wrong answer clears every placed die and operator but keeps the same dice numbers
            // and target, and the clock keeps its remaining time.
            resetAll();

            StartCoroutine("WrongAnimation");

            if (timerSoundPlayed)
            {
                // checkAnswer stopped the countdown sound, so it is replayed here if it had
                // already begun.
                audioSource.PlayOneShot(timerSound);
            }

            // The first tick comes a second later: an immediate checkTime would repaint the bar in
            // its band colour and cut the red flash of WrongAnimation short.
            InvokeRepeating("timerFunction", 1f, 1f);
        }
    }

    /// <summary>
    /// After stage 10 the player returns to the main page; otherwise the next character starts at
    /// its level 1. cummulativeLevel was already raised when the result closed, so clearing
    /// character 1 leads to "LEVEL 6" and difficulty 2.
    /// </summary>
    public void closeStageCleared()
    {
        audioSource.PlayOneShot(buttonSound);

        if (currentCharacter != 10)
        {
            if (stageUnlockedFrame.activeSelf)
            {
                stageUnlockedFrame.SetActive(false);
            }

            stageClearedFrame.SetActive(false);

            currentLevel = 1;
            text_Level.text = "LEVEL " + cummulativeLevel;
            currentCharacter++;
            // For cumulative levels above 5, setupQuestion writes this label again with the same
            // stage name.
            text_Character.text = getCharacterName(currentCharacter);

            fader.SetActive(false);
            setupQuestion();
            characterImage.animateCharacter(currentCharacter, 1);
            // Time was refilled in closeResultHandler before the frame opened, so the new stage
            // starts with a full clock.
            InvokeRepeating("timerFunction", 0f, 1f);
        }
        else
        {
            SceneManager.LoadScene("Scene_MainPage");
        }
    }

    // get character name with current stage
    private string getCharacterName(int currentCharacterStage)
    {
        // Maps 1 to 10 to a label with the "STAGE : " prefix, and any other number to
        // string.Empty; callers pass currentCharacter, or currentCharacter + 1 while
        // currentCharacter is below 10.
        string returnString = string.Empty;

        switch (currentCharacterStage)
        {
            case 1:
                returnString = "STAGE : " + "SI KOSONG";
                break;
            case 2:
                returnString = "STAGE : " + "ADITAS";
                break;
            case 3:
                returnString = "STAGE : " + "BEPOP";
                break;
            case 4:
                returnString = "STAGE : " + "XENA";
                break;
            case 5:
                returnString = "STAGE : " + "VANNESS";
                break;
            case 6:
                returnString = "STAGE : " + "YUMI";
                break;
            case 7:
                returnString = "STAGE : " + "CIKGU NOODLE";
                break;
            case 8:
                returnString = "STAGE : " + "FROGGY";
                break;
            case 9:
                returnString = "STAGE : " + "SI KUCING";
                break;
            case 10:
                returnString = "STAGE : " + "SI GENIUS";
                break;
        }

        return returnString;
    }

    //wrong animation
    private IEnumerator WrongAnimation()
    {
        // Flashes the bar red for half a second, then paints the colour of the current time's band
        // using the same thresholds as checkTime; the character animation is left as it was.
        timerBar.color = Color.red;
        yield return new WaitForSeconds(0.5f);

        if (time >= 40)
        {
            timerBar.color = new Color(255 / 255f, 206 / 255f, 0 / 255f, 255 / 255f);
        }
        else if (time < 40 && time > 10)
        {
            timerBar.color = new Color(0 / 255f, 139 / 255f, 255 / 255f, 255 / 255f);
        }
        else
        {
            timerBar.color = Color.red;
        }
    }

    //show end per game
    private void showGameEnd()
    {
        // The panel shows the in-stage level, 1 to 5, not the cumulative number shown during play:
        // a time-out at cumulative level 12, the third character's second level, shows "LEVEL 2".
        audioSource.PlayOneShot(panelSound, 1.5f);

        fader.SetActive(true);

        textResultStage.text = getCharacterName(currentCharacter);
        textResultLevel.text = "LEVEL " + currentLevel;

        // The portrait follows currentCharacter from 1 to 10.
        if (currentCharacter == 1)
        {
            resultCharacterImage.sprite = characterImage1;
        }
        else if (currentCharacter == 2)
        {
            resultCharacterImage.sprite = characterImage2;
        }
        else if (currentCharacter == 3)
        {
            resultCharacterImage.sprite = characterImage3;
        }
        else if (currentCharacter == 4)
        {
            resultCharacterImage.sprite = characterImage4;
        }
        else if (currentCharacter == 5)
        {
            resultCharacterImage.sprite = characterImage5;
        }
        else if (currentCharacter == 6)
        {
            resultCharacterImage.sprite = characterImage6;
        }
        else if (currentCharacter == 7)
        {
            resultCharacterImage.sprite = characterImage7;
        }
        else if (currentCharacter == 8)
        {
            resultCharacterImage.sprite = characterImage8;
        }
        else if (currentCharacter == 9)
        {
            resultCharacterImage.sprite = characterImage9;
        }
        else if (currentCharacter == 10)
        {
            resultCharacterImage.sprite = characterImage10;
        }

        // Reset to 0 so the panel always scales in from its start; restart plays it in reverse.
        resultTweenScale.tweenFactor = 0f;
        resultTweenScale.PlayForward();
    }

    //reset all the dices, close containers & result and set the empty dice back to original
    public void resetAll()
    {
        // For each die the matching empty-dice slot's image is turned back on and its held-dice
        // references are cleared, and the die goes back through resetDicePosition. Everything then
        // returns to the empty markers checkQuestions tests: 0 for dice slots, string.Empty for
        // operators, and empty answer texts.
        for (int i = 0; i < dices.Length; i++)
        {
            emptyDices[i].gameObject.GetComponent<Script_EmptyDice>().selfImage.enabled = true;
            emptyDices[i].gameObject.GetComponent<Script_EmptyDice>().currentHoldingDice = null;
            emptyDices[i].gameObject.GetComponent<Script_EmptyDice>().dice = null;
            dices[i].resetDicePosition();
        }

        for (int x = 0; x < emptyOperator.Length; x++)
        {
            emptyOperator[x].sprite = spriteEmptyOperator;
        }

        text_Answer1.text = string.Empty;
        text_Answer2.text = string.Empty;
        text_Answer3.text = string.Empty;
        text_Answer4.text = string.Empty;
        text_Answer5.text = string.Empty;
        text_Answer6.text = string.Empty;

        emptyDice1Number = 0;
        emptyDice2Number = 0;
        emptyDice3Number = 0;
        emptyDice4Number = 0;
        emptyDice5Number = 0;

        emptyOperator1 = string.Empty;
        emptyOperator2 = string.Empty;
        emptyOperator3 = string.Empty;
        emptyOperator4 = string.Empty;
    }

    //calculation logic
    //+, -, *, / based on the needs of the game
    private int Calculate(int number1, int number2, string mathOperator)
    {
        // Division returns a quotient only when it is exact and otherwise returns -666666, which
        // checkQuestions compares against: 8 / 2 gives 4 and 7 / 2 gives -666666. number2 comes
        // from a dice slot that checkQuestions has already found nonzero. An operator string
        // outside the four cases returns 0.
        int answer = 0;

        switch (mathOperator)
        {
            case "+":
                answer = number1 + number2;
                break;
            case "-":
                answer = number1 - number2;
                break;
            case "*":
                answer = number1 * number2;
                break;
            case "/":
                if (number1 % number2 == 0)
                {
                    answer = number1 / number2;
                }
                else
                {
                    answer = -666666;
                }
                break;
        }

        return answer;
    }

    //confirm back to home notification
    public void confirmBackToSelection()
    {
        // The pause panel shrinks away and the home confirmation opens inside the shared
        // notification frame, with its title set and its tween played from the start; the game
        // stays paused.
        audioSource.PlayOneShot(buttonSound);

        notificationFrameTitle.text = "ARE YOU SURE?";

        pauseTweenScale.PlayReverse();

        homeFrame.SetActive(true);

        notificationFrameTweenScale.tweenFactor = 0f;
        notificationFrameTweenScale.PlayForward();
    }

    //close confirmation of back to home notification frame
    public void closeBackToSelection()
    {
        // The coroutine runs up to its first wait before the button sound plays, so both start in
        // the same frame.
        StartCoroutine("closeBackToSelectionHandler");

        audioSource.PlayOneShot(buttonSound);
    }

    //close notification frame handler
    private IEnumerator closeBackToSelectionHandler()
    {
        // Waits for the notification to shrink before bringing the pause panel back and hiding the
        // home frame, so the two panels never show together.
        notificationFrameTweenScale.PlayReverse();
        yield return new WaitForSeconds(notificationFrameTweenScale.duration);

        pauseTweenScale.PlayForward();
        homeFrame.SetActive(false);
    }

    //back to home
    public void backToSelection()
    {
        // Loads the main page; the only progress kept is the PlayerPrefs keys written when results
        // close.
        audioSource.PlayOneShot(buttonSound);

        SceneManager.LoadScene("Scene_MainPage");
    }

    //confirm restart notification
    public void confirmRestart()
    {
        // Works like confirmBackToSelection but with restartFrame and its own title.
        audioSource.PlayOneShot(buttonSound);

        notificationFrameTitle.text = "RESET THIS LEVEL?";

        pauseTweenScale.PlayReverse();

        restartFrame.SetActive(true);

        notificationFrameTweenScale.tweenFactor = 0f;
        notificationFrameTweenScale.PlayForward();
    }

    //close confirmation of restart notification frame
    public void closeRestart()
    {
        StartCoroutine("closeRestartHandler");

        audioSource.PlayOneShot(buttonSound);
    }

    //close notification frame handler
    private IEnumerator closeRestartHandler()
    {
        // Same pattern as closeBackToSelectionHandler, for restartFrame.
        notificationFrameTweenScale.PlayReverse();
        yield return new WaitForSeconds(notificationFrameTweenScale.duration);

        pauseTweenScale.PlayForward();
        restartFrame.SetActive(false);
    }

    //restart current question
    public void restartQuestion()
    {
        // Keeps the current target, dice numbers and remaining time and clears only placements;
        // unpause then plays the button sound again, hides the fader and restarts the tick with no
        // delay.
        notificationFrameTweenScale.PlayReverse();

        audioSource.PlayOneShot(buttonSound);
        restartFrame.SetActive(false);

        resetAll();

        // play start sound
        audioSource.PlayOneShot(startSound, 0.5f);

        unpause();
    }

    //restart the game
    public void restart()
    {
        // Rebuilds the session state that Start sets up and reverses the end panel. Dice show the
        // unknown sprite, timerStarted is cleared so startTimer can run the countdown again, and
        // "READY?" is shown; the clock itself is not started here.
        audioSource.PlayOneShot(buttonSound);

        gameStarted = false;

        if (timerBar.color != new Color(255 / 255f, 206 / 255f, 0 / 255f, 255 / 255f))
        {
            timerBar.color = new Color(255 / 255f, 206 / 255f, 0 / 255f, 255 / 255f);
        }

        for (int i = 0; i < dices.Length; i++)
        {
            dices[i].selfImage.sprite = unknownDice;
        }

        resultTweenScale.PlayReverse();

        resetAll();
        timerStarted = false;
        time = startingTime;
        timerSoundPlayed = false;
        setTimer(time);
        // A restart always begins again from stage 1, level 1, whatever was unlocked, with the
        // two-operator layout that Start sets up.
        cummulativeLevel = 1;
        currentLevel = 1;
        text_Level.text = "LEVEL " + cummulativeLevel;
        operator1.transform.position = operator2StartingPosition;
        operator2.transform.position = operator3StartingPosition;
        operator3.SetActive(false);
        operator4.SetActive(false);

        currentCharacter = 1;
        text_Character.text = getCharacterName(currentCharacter);
        characterImage.animateCharacter(currentCharacter, 1);

        startingText.SetActive(true);

        text_StartingText.text = "READY?";
        tweenScale_startingText.ResetToBeginning();
        tweenScale_startingText.PlayForward();
    }

    //pause the game
    public void pause()
    {
        // Ignored outside play, so it cannot cancel the tick during the countdown or after a
        // time-out.
        if (gameStarted)
        {
            fader.SetActive(true);

            audioSource.PlayOneShot(buttonSound);

            pauseTweenScale.PlayForward();
            CancelInvoke("timerFunction");
        }
    }

    //unpause the game
    public void unpause()
    {
        audioSource.PlayOneShot(buttonSound);

        pauseTweenScale.PlayReverse();

        fader.SetActive(false);
        // The first tick runs at once, so each resume costs a second: paused at 30, the bar shows
        // 29 right after unpausing.
        InvokeRepeating("timerFunction", 0f, 1f);
    }

    //go to shop
    public void goToShop()
    {
        // Loads the shop scene; nothing from the running session is kept apart from the
        // PlayerPrefs keys.
        audioSource.PlayOneShot(buttonSound);

        SceneManager.LoadScene("Scene_Shop");
    }
}
