/*
 * Runs the tutorial scene as a numbered series of steps held in tutorialSequence. showTutorial
 * sets up the current step, with its text, pointer arrows and the dice and slots that accept
 * input, then slides the tutorial frame in. continueTutorial runs from the continue button: it
 * slides the frame out, advances the counter, and then either chains into the next step or hides
 * the fader so the player can drag a piece. checkQuestions evaluates the dice and operator row
 * left to right, and when the final value equals the target, checkAnswer restarts showTutorial for
 * the closing steps. The last step sets a PlayerPrefs flag and loads the next scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Script_Tutorial : MonoBehaviour {

	public Text text_Answer1;
	public Text text_Answer2;
	public Text text_Answer3;
	public Text text_Answer4;
	public Text text_Answer5;
	public Text text_Answer6;
	public Text text_TargetAnswer;
	/// <summary>
	/// Set true by startTutorial. pause only opens the pause panel while this is true.
	/// </summary>
	public bool gameStarted;
	public Text text_Score;
	int currentStage;
	public Text text_Coin;
	int currentCoin;
	public GameObject fader;
	public Image timerBar;

    /// <summary>
    /// setTimer divides by this value. Start sets it to 50 before the first setTimer call, so it is
    /// not zero there.
    /// </summary>
    int startingTime;
	int time;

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
	/// The code uses indexes 0 to 4, so the array needs at least five entries. Entry i is the die
	/// for dice slot i + 1.
	/// </summary>
	public Script_DiceTutorial[] dices;

	public Sprite unknownDice;

	public Image[] emptyDices;
	/// <summary>
	/// Images for the four operator slots. checkQuestions resets entries 0 to 3 to
	/// spriteEmptyOperator when it clears the matching operator string.
	/// </summary>
	public Image[] emptyOperator;

	/// <summary>
	/// Die values in the five dice slots. checkQuestions treats 0 as an empty slot, and that check
	/// also keeps its remainder and division steps from using a zero divisor.
	/// </summary>
	public int emptyDice1Number;
	public int emptyDice2Number;
	public int emptyDice3Number;
	public int emptyDice4Number;
	public int emptyDice5Number;
	/// <summary>
	/// Operator symbols in the four operator slots. string.Empty marks an empty slot. Calculate
	/// recognises "+", "-", "*" and "/" and returns 0 for anything else.
	/// </summary>
	public string emptyOperator1 = string.Empty;
	public string emptyOperator2 = string.Empty;
	public string emptyOperator3 = string.Empty;
	public string emptyOperator4 = string.Empty;
	int targetNumber;
	/// <summary>
	/// Result of the last step of the row, which checkAnswer compares with targetNumber.
	/// </summary>
	int currentAnswer;

	public TweenScale pauseTweenScale;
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
	bool timerSoundPlayed;

	public GameObject startParticle;
	public ParticleSystem star;
	public GameObject[] emptyDiceContainers;
	public GameObject[] emptyOperatorContainers;

    public TweenScale notificationFrameTweenScale;

    public TweenPosition tutorialFrameTweenPosition;
    public Text tutorialFrameTitle;
	/// <summary>
	/// Current tutorial step, from 1 to 19. Both coroutines switch on it. continueTutorial
	/// increments it before waiting, so the showTutorial it chains into reads the new step.
	/// </summary>
	public int tutorialSequence = 1;
    public GameObject homeFrame;
	public GameObject restartFrame;
	public Text notificationFrameTitle;

	public BoxCollider2D dice1Collider;
	public BoxCollider2D dice2Collider;
	public BoxCollider2D dice3Collider;
	public BoxCollider2D dice4Collider;
	public BoxCollider2D dice5Collider;
	public BoxCollider2D emptyDiceContainer1Collider;
	public BoxCollider2D emptyDiceContainer2Collider;
	public BoxCollider2D emptyDiceContainer3Collider;
	public BoxCollider2D emptyDiceContainer4Collider;
	public BoxCollider2D emptyDiceContainer5Collider;

	public BoxCollider2D emptyOperatorContainer1Collider;
	public BoxCollider2D emptyOperatorContainer2Collider;
	public BoxCollider2D emptyOperatorContainer3Collider;
	public BoxCollider2D emptyOperatorContainer4Collider;
	public Button tutorialContinueButton;

	public Script_OperatorsTutorial operatorPlus;
	public Script_EmptyOperatorTutorial emptyOperator1Object;
	public Script_EmptyOperatorTutorial emptyOperator2Object;
	public Script_EmptyOperatorTutorial emptyOperator3Object;
	public Script_EmptyOperatorTutorial emptyOperator4Object;
	public GameObject pointer1;
	public GameObject pointer2;
	public GameObject pointer3;
	public GameObject pointer4;
	public GameObject pointer5;
	public GameObject pointer6;
	public GameObject pointer7;
	public GameObject pointer8;
	public GameObject pointer9;
	public GameObject pointer10;
	public GameObject pointer11;
	public GameObject pointer12;
	public GameObject pointer13;
	public GameObject pointer14;
	public GameObject pointer15;
	public GameObject pointer16;
	public GameObject pointer17;
	public GameObject pointer18;
	public GameObject pointer19;
	public GameObject pointer20;
	public GameObject pointer21;
	public GameObject pointer22;
	public GameObject pointer23;
	public GameObject pointer24;
	public GameObject pointer25;
	public GameObject pointer26;

	// Use this for initialization
	void Start () {
        // The bar starts amber. Step 17 later turns it red.
        timerBar.color = new Color(1f, 0.807f, 0f, 1f);
		gameStarted = false;
		text_Score.text = "Level 1";
		text_Coin.text = "Stage : Tutorial";

        // startingTime must be set before setTimer runs, because setTimer divides by it. 50 of 50
        // gives a full bar.
        startingTime = 50;
		time = startingTime;
        setTimer(time);
        // Replaces any inspector value with the AudioSource found on the named object.
        // GameObject.Find returns null when no object has that name, and GetComponent on null
        // would then throw.
        audioSource = GameObject.Find("AudioObject").GetComponent<AudioSource>();
		bgmSource = GameObject.Find ("BGMObject").GetComponent<AudioSource>();
        timerSoundPlayed = false;

		// FindGameObjectsWithTag makes no promise about the order of the objects it returns.
		emptyDiceContainers = GameObject.FindGameObjectsWithTag ("EmptyDiceContainer");
		emptyOperatorContainers = GameObject.FindGameObjectsWithTag ("EmptyOperatorContainer");

		// The five die scripts and the plus operator start disabled. showTutorial enables each one
		// at the step where it is meant to be dragged.
		dices[0].enabled = false;
		dices[1].enabled = false;
		dices[2].enabled = false;
		dices[3].enabled = false;
		dices[4].enabled = false;

		operatorPlus.enabled = false;
		// startTutorial runs step 1 at once, so the audio sources found above must already be
		// assigned.
		startTutorial ();
		changeBGM ();

    }

	/// <summary>
	/// Restarts playback only when the clip differs, so music that is already playing gameSong
	/// carries on without a restart.
	/// </summary>
	public void changeBGM () {
		if (bgmSource.clip != gameSong) {
			bgmSource.clip = gameSong;
			bgmSource.Play ();
		}
	}

	public void startTutorial () {
		gameStarted = true;
		// Started by name as a string, which also allows StopCoroutine to stop it by that name.
		StartCoroutine ("showTutorial");
	}

	/// <summary>
	/// Shows the step held in tutorialSequence. Steps 11 to 15 also advance the counter themselves.
	/// Most steps make the continue button interactable again, switch on their pointers, set the
	/// text, play panelSound and replay the frame tween. Some steps also enable exactly one die or
	/// operator and one matching slot, so the player has a single move available.
	/// </summary>
	public IEnumerator showTutorial () {
		switch (tutorialSequence) {

		case 1:
			fader.SetActive (true);
			tutorialContinueButton.interactable = true;
			tutorialFrameTitle.text = "Welcome to the tutorial!";
			audioSource.PlayOneShot (panelSound, 1.5f);
			// Setting tweenFactor to 0 before PlayForward makes the slide start from the
			// beginning, whatever state the tween was left in.
			tutorialFrameTweenPosition.tweenFactor = 0;
			tutorialFrameTweenPosition.PlayForward ();
			break;

		case 2:
			fader.SetActive (true);
			tutorialContinueButton.interactable = true;
			pointer1.SetActive (true);
			pointer2.SetActive (true);
			tutorialFrameTitle.text = "You are given 5 random dice numbers and a target number below.";
			audioSource.PlayOneShot (panelSound, 1.5f);
			tutorialFrameTweenPosition.tweenFactor = 0;
			tutorialFrameTweenPosition.PlayForward ();
			// Waits until the frame has finished sliding in before filling in the dice and the
			// target.
			yield return new WaitForSeconds (tutorialFrameTweenPosition.duration);
            setupQuestion ();
			break;

		case 3:
			tutorialContinueButton.interactable = true;
			pointer3.SetActive (true);
			tutorialFrameTitle.text = "You are also given mathematic operators below.";
			audioSource.PlayOneShot (panelSound, 1.5f);
			tutorialFrameTweenPosition.tweenFactor = 0;
			tutorialFrameTweenPosition.PlayForward ();
			break;


		case 4:
			tutorialContinueButton.interactable = true;
			pointer4.SetActive (true);
			tutorialFrameTitle.text = "Within the time limit, you have to solve the question.";
			audioSource.PlayOneShot (panelSound, 1.5f);
			tutorialFrameTweenPosition.tweenFactor = 0;
			tutorialFrameTweenPosition.PlayForward ();
			break;

		case 5:
			tutorialContinueButton.interactable = true;
			tutorialFrameTitle.text = "To play, drag and drop the dice and operators into the containers.";
			audioSource.PlayOneShot (panelSound, 1.5f);
			tutorialFrameTweenPosition.tweenFactor = 0;
			tutorialFrameTweenPosition.PlayForward ();
			break;

		case 6:
			tutorialContinueButton.interactable = true;
			pointer5.SetActive (true);
			tutorialFrameTitle.text = "Try dragging the first dice into the first container.";
			// Among the dice colliders and the dice-slot colliders, only the first of each stays
			// enabled. This limits the drag to die 1 into slot 1.
			dices[0].enabled = true;
			dice1Collider.enabled = true;
			dice2Collider.enabled = false;
			dice3Collider.enabled = false;
			dice4Collider.enabled = false;
			dice5Collider.enabled = false;
			emptyDiceContainer1Collider.enabled = true;
			emptyDiceContainer2Collider.enabled = false;
			emptyDiceContainer3Collider.enabled = false;
			emptyDiceContainer4Collider.enabled = false;
			emptyDiceContainer5Collider.enabled = false;
			audioSource.PlayOneShot (panelSound, 1.5f);
			tutorialFrameTweenPosition.tweenFactor = 0;
			tutorialFrameTweenPosition.PlayForward ();
			break;

		case 7:
			tutorialContinueButton.interactable = true;
			fader.SetActive (true);
			pointer8.SetActive (true);
			tutorialFrameTitle.text = "Good! Now drag the plus operator into the first operator container.";
			// The plus operator becomes active, and only operator slot 1, both its collider and
			// its script, is enabled.
			operatorPlus.enabled = true;
			emptyOperatorContainer1Collider.enabled = true;
			emptyOperatorContainer2Collider.enabled = false;
			emptyOperatorContainer3Collider.enabled = false;
			emptyOperatorContainer4Collider.enabled = false;
			emptyOperator1Object.enabled = true;
			emptyOperator2Object.enabled = false;
			emptyOperator3Object.enabled = false;
			emptyOperator4Object.enabled = false;
			audioSource.PlayOneShot (panelSound, 1.5f);
			tutorialFrameTweenPosition.tweenFactor = 0;
			tutorialFrameTweenPosition.PlayForward ();
			break;

		case 8:
			tutorialContinueButton.interactable = true;
			fader.SetActive (true);
			pointer9.SetActive (true);
			tutorialFrameTitle.text = "Great! Now the second dice into the second container.";
			// The same one-die, one-slot pattern as step 6, now for die 2 and slot 2.
			dices[1].enabled = true;
			dice1Collider.enabled = false;
			dice2Collider.enabled = true;
			dice3Collider.enabled = false;
			dice4Collider.enabled = false;
			dice5Collider.enabled = false;
			emptyDiceContainer1Collider.enabled = false;
			emptyDiceContainer2Collider.enabled = true;
			emptyDiceContainer3Collider.enabled = false;
			emptyDiceContainer4Collider.enabled = false;
			emptyDiceContainer5Collider.enabled = false;
			audioSource.PlayOneShot (panelSound, 1.5f);
			tutorialFrameTweenPosition.tweenFactor = 0;
			tutorialFrameTweenPosition.PlayForward ();
			break;

		case 9:
			tutorialContinueButton.interactable = true;
			fader.SetActive (true);
			pointer11.SetActive (true);
			pointer12.SetActive (true);
			tutorialFrameTitle.text = "As you can see, the answer will appear here and brought down to the next line.";
			audioSource.PlayOneShot (panelSound, 1.5f);
			// The tween's target is changed in place and stays changed. Later steps keep y = 200
			// until step 10 sets -55 and step 16 sets 42, and steps 17 to 19 reuse 42.
			tutorialFrameTweenPosition.to = new Vector3 (tutorialFrameTweenPosition.to.x, 200, tutorialFrameTweenPosition.to.z);
			tutorialFrameTweenPosition.tweenFactor = 0;
			tutorialFrameTweenPosition.PlayForward ();
			break;

		case 10:
			tutorialContinueButton.interactable = true;
			fader.SetActive (true);
			pointer13.SetActive (true);
			tutorialFrameTitle.text = "Now let's fill in all the containers.";
			// Operator slot 2 is enabled this time, and slot 1 is closed.
			operatorPlus.enabled = true;
			emptyOperatorContainer1Collider.enabled = false;
			emptyOperatorContainer2Collider.enabled = true;
			emptyOperatorContainer3Collider.enabled = false;
			emptyOperatorContainer4Collider.enabled = false;
			emptyOperator1Object.enabled = false;
			emptyOperator2Object.enabled = true;
			emptyOperator3Object.enabled = false;
			emptyOperator4Object.enabled = false;
			audioSource.PlayOneShot (panelSound, 1.5f);
			tutorialFrameTweenPosition.to = new Vector3 (tutorialFrameTweenPosition.to.x, -55, tutorialFrameTweenPosition.to.z);
			tutorialFrameTweenPosition.tweenFactor = 0;
			tutorialFrameTweenPosition.PlayForward ();
			break;

		case 11:
			// Steps 11 to 15 show no frame and do not make the continue button interactable. Each
			// one enables the next die or operator slot and increments tutorialSequence itself, so
			// the next showTutorial call moves straight on to the following slot. After step 15
			// the counter is 16, which is the step checkAnswer starts when the row matches the
			// target.
			pointer15.SetActive (true);
			dices[2].enabled = true;
			dice1Collider.enabled = false;
			dice2Collider.enabled = false;
			dice3Collider.enabled = true;
			dice4Collider.enabled = false;
			dice5Collider.enabled = false;
			emptyDiceContainer1Collider.enabled = false;
			emptyDiceContainer2Collider.enabled = false;
			emptyDiceContainer3Collider.enabled = true;
			emptyDiceContainer4Collider.enabled = false;
			emptyDiceContainer5Collider.enabled = false;
			tutorialSequence += 1;
			break;

		case 12:
			// Opens operator slot 3 for the plus operator.
			pointer17.SetActive (true);
			operatorPlus.enabled = true;
			emptyOperatorContainer1Collider.enabled = false;
			emptyOperatorContainer2Collider.enabled = false;
			emptyOperatorContainer3Collider.enabled = true;
			emptyOperatorContainer4Collider.enabled = false;
			emptyOperator1Object.enabled = false;
			emptyOperator2Object.enabled = false;
			emptyOperator3Object.enabled = true;
			emptyOperator4Object.enabled = false;
			tutorialSequence += 1;
			break;

		case 13:
			// Opens die 4 and dice slot 4.
			pointer19.SetActive (true);
			dices[3].enabled = true;
			dice1Collider.enabled = false;
			dice2Collider.enabled = false;
			dice3Collider.enabled = false;
			dice4Collider.enabled = true;
			dice5Collider.enabled = false;
			emptyDiceContainer1Collider.enabled = false;
			emptyDiceContainer2Collider.enabled = false;
			emptyDiceContainer3Collider.enabled = false;
			emptyDiceContainer4Collider.enabled = true;
			emptyDiceContainer5Collider.enabled = false;
			tutorialSequence += 1;
			break;

		case 14:
			// Opens operator slot 4.
			pointer21.SetActive (true);
			operatorPlus.enabled = true;
			emptyOperatorContainer1Collider.enabled = false;
			emptyOperatorContainer2Collider.enabled = false;
			emptyOperatorContainer3Collider.enabled = false;
			emptyOperatorContainer4Collider.enabled = true;
			emptyOperator1Object.enabled = false;
			emptyOperator2Object.enabled = false;
			emptyOperator3Object.enabled = false;
			emptyOperator4Object.enabled = true;
			tutorialSequence += 1;
			break;

		case 15:
			// Opens die 5 and dice slot 5, the last piece of the row.
			pointer23.SetActive (true);
			dices[4].enabled = true;
			dice1Collider.enabled = false;
			dice2Collider.enabled = false;
			dice3Collider.enabled = false;
			dice4Collider.enabled = false;
			dice5Collider.enabled = true;
			emptyDiceContainer1Collider.enabled = false;
			emptyDiceContainer2Collider.enabled = false;
			emptyDiceContainer3Collider.enabled = false;
			emptyDiceContainer4Collider.enabled = false;
			emptyDiceContainer5Collider.enabled = true;
			tutorialSequence += 1;
			break;

		case 16:
			// Shown when checkAnswer finds that the completed row equals the target.
			tutorialContinueButton.interactable = true;
			fader.SetActive (true);
			tutorialFrameTitle.text = "Awesome! You have successfully solved the question!";
			tutorialFrameTweenPosition.to = new Vector3 (tutorialFrameTweenPosition.to.x, 42, tutorialFrameTweenPosition.to.z);
			audioSource.PlayOneShot (panelSound, 1.5f);
			tutorialFrameTweenPosition.tweenFactor = 0;
			tutorialFrameTweenPosition.PlayForward ();
			break;
		
		case 17:
			tutorialContinueButton.interactable = true;
			pointer4.SetActive (true);
			// setTimer(10) gives a fill of 10 / 50 = 0.2, shown in red.
			setTimer (10);
			timerBar.color = Color.red;
			tutorialFrameTitle.text = "The game is over when time runs out! The timer will be reset after each stage.";
			audioSource.PlayOneShot (panelSound, 1.5f);
			tutorialFrameTweenPosition.tweenFactor = 0;
			tutorialFrameTweenPosition.PlayForward ();
			break;
		
		case 18:
			tutorialContinueButton.interactable = true;
			pointer26.SetActive (true);
			tutorialFrameTitle.text = "The difficulty will increase with each level! Try to win as many stages as possible.";
			audioSource.PlayOneShot (panelSound, 1.5f);
			tutorialFrameTweenPosition.tweenFactor = 0;
			tutorialFrameTweenPosition.PlayForward ();
			break;
		
		case 19:
			tutorialContinueButton.interactable = true;
			tutorialFrameTitle.text = "Good luck and have fun!";
			audioSource.PlayOneShot (panelSound, 1.5f);
			tutorialFrameTweenPosition.tweenFactor = 0;
			tutorialFrameTweenPosition.PlayForward ();
			break;


		}
	}

	public void tutorialContinue () {
		// Plays the click sound, then changes step. continueTutorial makes the button
		// non-interactable before its first yield, so a second press cannot overlap the slide-out.
		audioSource.PlayOneShot (buttonSound, 1.0f);
		StartCoroutine ("continueTutorial");
	}

	/// <summary>
	/// Closes the current step. For each handled step it increments tutorialSequence, makes the
	/// continue button non-interactable, hides that step's pointers, reverses the frame tween and
	/// waits for the tween's duration. Steps 1 to 5, 9 and 16 to 18 then chain into showTutorial.
	/// Steps 6, 7, 8 and 10 instead hide the fader and stop, so the next step begins only when
	/// showTutorial is started again. Step 19 leaves the scene. Steps 11 to 15 have no case here.
	/// </summary>
	IEnumerator continueTutorial () {
		switch (tutorialSequence) {
		
		case 1:
			tutorialSequence += 1;
			tutorialContinueButton.interactable = false;
			tutorialFrameTweenPosition.PlayReverse ();
			yield return new WaitForSeconds (tutorialFrameTweenPosition.duration);
			StartCoroutine ("showTutorial");
			break;

		case 2:
			tutorialSequence += 1;
			tutorialContinueButton.interactable = false;
			pointer1.SetActive (false);
			pointer2.SetActive (false);
			tutorialFrameTweenPosition.PlayReverse ();
			yield return new WaitForSeconds (tutorialFrameTweenPosition.duration);
			StartCoroutine ("showTutorial");
			break;

		case 3:
			tutorialSequence += 1;
			tutorialContinueButton.interactable = false;
			pointer3.SetActive (false);
			tutorialFrameTweenPosition.PlayReverse ();
			yield return new WaitForSeconds (tutorialFrameTweenPosition.duration);
			StartCoroutine ("showTutorial");
			break;


		case 4:
			tutorialSequence += 1;
			tutorialContinueButton.interactable = false;
			pointer4.SetActive (false);
			tutorialFrameTweenPosition.PlayReverse ();
			yield return new WaitForSeconds (tutorialFrameTweenPosition.duration);
			StartCoroutine ("showTutorial");
			break;

		case 5:
			tutorialSequence += 1;
			tutorialContinueButton.interactable = false;
			tutorialFrameTweenPosition.PlayReverse ();
			yield return new WaitForSeconds (tutorialFrameTweenPosition.duration);
			StartCoroutine ("showTutorial");
			break;

		case 6:
			tutorialSequence += 1;
			tutorialContinueButton.interactable = false;
			tutorialFrameTweenPosition.PlayReverse ();
			yield return new WaitForSeconds (tutorialFrameTweenPosition.duration);
			// The fader is hidden so the enabled die or operator can be reached and dragged.
			fader.SetActive (false);
			break;

		case 7:
			tutorialSequence += 1;
			tutorialContinueButton.interactable = false;
			tutorialFrameTweenPosition.PlayReverse ();
			yield return new WaitForSeconds (tutorialFrameTweenPosition.duration);
			fader.SetActive (false);
			break;

		case 8:
			tutorialSequence += 1;
			tutorialContinueButton.interactable = false;
			tutorialFrameTweenPosition.PlayReverse ();
			yield return new WaitForSeconds (tutorialFrameTweenPosition.duration);
			fader.SetActive (false);
			break;

		case 9:
			tutorialSequence += 1;
			tutorialContinueButton.interactable = false;
			pointer11.SetActive (false);
			pointer12.SetActive (false);
			tutorialFrameTweenPosition.PlayReverse ();
			yield return new WaitForSeconds (tutorialFrameTweenPosition.duration);
			StartCoroutine ("showTutorial");
			break;
		
		case 10:
			tutorialSequence += 1;
			tutorialContinueButton.interactable = false;
			tutorialFrameTweenPosition.PlayReverse ();
			yield return new WaitForSeconds (tutorialFrameTweenPosition.duration);
			fader.SetActive (false);
			break;

		case 16:
			tutorialSequence += 1;
			tutorialContinueButton.interactable = false;
			tutorialFrameTweenPosition.PlayReverse ();
			yield return new WaitForSeconds (tutorialFrameTweenPosition.duration);
			StartCoroutine ("showTutorial");
			break;

		case 17:
			tutorialSequence += 1;
			tutorialContinueButton.interactable = false;
			pointer4.SetActive (false);
			tutorialFrameTweenPosition.PlayReverse ();
			yield return new WaitForSeconds (tutorialFrameTweenPosition.duration);
			StartCoroutine ("showTutorial");
			break;

		case 18:
			tutorialSequence += 1;
			tutorialContinueButton.interactable = false;
			pointer26.SetActive (false);
			tutorialFrameTweenPosition.PlayReverse ();
			yield return new WaitForSeconds (tutorialFrameTweenPosition.duration);
			StartCoroutine ("showTutorial");
			break;
		
		case 19:
			tutorialSequence += 1;
			tutorialContinueButton.interactable = false;
			tutorialFrameTweenPosition.PlayReverse ();
			yield return new WaitForSeconds (tutorialFrameTweenPosition.duration);
			// Leaves the tutorial only after the frame has finished sliding out.
			switchScene ();
		break;
		
		}
	}

	private void switchScene(){
            // Reads the destination from the PlayerPrefs key AfterTutorialScene, or uses
            // Scene_MainPage when the key is absent. It sets TutorialDone before loading, so the
            // flag is set whichever scene follows.
            string redirectScreen = PlayerPrefs.GetString("AfterTutorialScene", "Scene_MainPage");
            PlayerPrefs.SetString("TutorialDone", "Yes");
            SceneManager.LoadScene(redirectScreen);
	}

    /// <summary>
    /// Sets a fixed question: dice 1 to 5 and target 15. A row of all plus operators reaches it
    /// exactly: 1 + 2 = 3, 3 + 3 = 6, 6 + 4 = 10, 10 + 5 = 15. Plus is the only operator the
    /// tutorial ever enables.
    /// </summary>
    void setupQuestion()
    {
        audioSource.PlayOneShot(startSound, 0.5f);
        targetNumber = 15;
        dices[0].setDiceNumber(1);
        dices[1].setDiceNumber(2);
        dices[2].setDiceNumber(3);
        dices[3].setDiceNumber(4);
        dices[4].setDiceNumber(5);
        text_TargetAnswer.text = targetNumber.ToString();
    }

    void setTimer(int timeLeft)
    {
        // Casting to float before dividing makes 10 of 50 give 0.2 rather than the integer 0.
        timerBar.fillAmount = (float)timeLeft / startingTime;
    }

    void checkTime()
    {
        if (time < 40 && time > 10)
        {
            timerBar.color = new Color(0f, 139f / 255f, 1f, 1f);
        }

        if (time <= 10 && time > 0)
        {
            if (timerBar.color != Color.red)
            {
                timerBar.color = Color.red;
            }

            if (timerSoundPlayed == false)
            {
                audioSource.PlayOneShot(timerSound);
                timerSoundPlayed = true;
            }
        }
        else if (time <= 0)
        {
            time = 0;
            gameStarted = false;
            audioSource.PlayOneShot(wrongSound);
        }

    }

    /// <summary>
    /// Evaluates the row as a chain of four steps: step n combines the previous result with die n +
    /// 1 using operator n. Each result is written to two texts, and the second one feeds the next
    /// step through int.Parse. An incomplete or cleared step therefore leaves empty text for every
    /// step after it. A division that leaves a remainder has its operator taken out of the slot.
    /// When all four steps resolve, checkAnswer receives the final value.
    /// </summary>
    public void checkQuestions()
    {
        // Zero dice and empty operator strings mark unfilled slots. The die checks also keep the %
        // below from ever getting a zero divisor.
        if (emptyDice1Number != 0 && emptyDice2Number != 0 && emptyOperator1 != string.Empty)
        {
            int answer = Calculate(emptyDice1Number, emptyDice2Number, emptyOperator1);

            // Example: for 6 / 4, Calculate returns -666666 and 6 % 4 is 2, so the condition fails
            // and the operator is removed. For 6 / 3 the condition holds and 2 is shown.
            if (emptyOperator1 == "+" || emptyOperator1 == "-" || emptyOperator1 == "*" || (emptyOperator1 == "/" && answer != -666666) || (emptyDice1Number % emptyDice2Number == 0))
            {
                text_Answer1.text = answer.ToString();
                text_Answer2.text = answer.ToString();
            }
            else
            {
                // Restores the empty sprite and clears the symbol, so the slot both looks empty
                // and counts as empty on the next call.
                emptyOperator[0].sprite = spriteEmptyOperator;
                emptyOperator1 = string.Empty;
                text_Answer1.text = string.Empty;
                text_Answer2.text = string.Empty;
            }
        }
        else
        {
            text_Answer1.text = string.Empty;
            text_Answer2.text = string.Empty;
        }


        // text_Answer2 holds a value only if the first step succeeded earlier in this same call,
        // so a blank value never reaches int.Parse here.
        if (text_Answer2.text != string.Empty && emptyDice3Number != 0 && emptyOperator2 != string.Empty)
        {
            // Example from the tutorial row: 3 from the first step plus die 3 gives 6.
            int answer = Calculate(int.Parse(text_Answer2.text), emptyDice3Number, emptyOperator2);

            if (emptyOperator2 == "+" || emptyOperator2 == "-" || emptyOperator2 == "*" || (emptyOperator2 == "/" && answer != -666666) || ((int.Parse(text_Answer2.text)) % emptyDice3Number == 0))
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


        if (text_Answer4.text != string.Empty && emptyDice4Number != 0 && emptyOperator3 != string.Empty)
        {
            // Continues the chain: 6 plus die 4 gives 10 in the tutorial row.
            int answer = Calculate(int.Parse(text_Answer4.text), emptyDice4Number, emptyOperator3);

            if (emptyOperator3 == "+" || emptyOperator3 == "-" || emptyOperator3 == "*" || (emptyOperator3 == "/" && answer != -666666) || ((int.Parse(text_Answer4.text)) % emptyDice4Number == 0))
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


        // Unlike the earlier steps, the final result goes into currentAnswer instead of a text. If
        // the last slots are not all filled, this step leaves the texts as they are.
        if (text_Answer6.text != string.Empty && emptyDice5Number != 0 && emptyOperator4 != string.Empty)
        {
            currentAnswer = Calculate(int.Parse(text_Answer6.text), emptyDice5Number, emptyOperator4);

            if (emptyOperator4 == "+" || emptyOperator4 == "-" || emptyOperator4 == "*" || (emptyOperator4 == "/" && currentAnswer != -666666) || ((int.Parse(text_Answer6.text)) % emptyDice5Number == 0))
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

    /// <summary>
    /// Within this class it is called only from checkQuestions, once every slot is filled. A match
    /// restarts showTutorial, which reaches step 16 when steps 11 to 15 have each run once. A
    /// mismatch only plays the panel sound.
    /// </summary>
    void checkAnswer()
    {
        audioSource.PlayOneShot(panelSound);

        if (targetNumber == currentAnswer)
        {
            audioSource.PlayOneShot(correctSound);
            StartCoroutine ("showTutorial");

        }
    }

    /// <summary>
    /// Returns -666666 as a marker when "/" leaves a remainder, and 0 for an unrecognised symbol.
    /// Its callers pass a nonzero second number, since a zero divisor in % or / would throw.
    /// </summary>
    int Calculate(int number1, int number2, string mathOperator)
    {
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
                // Only exact division produces a result, so every value stays a whole number. For
                // example, 12 / 4 gives 3, while 12 / 5 gives the marker.
                if (number1 % number2 == 0)
                {
                    answer = number1 / number2;
                }
                else
                {
                    answer = -666666;
                }
                break;
            default:
                break;
        }

        return answer;

    }

    /// <summary>
    /// Swaps the pause panel for the confirmation frame. The pause tween reverses, homeFrame is
    /// shown, and its scale tween replays from 0.
    /// </summary>
    public void confirmBackToSelection()
    {
        audioSource.PlayOneShot(buttonSound, 1.0f);
        notificationFrameTitle.text = "ARE YOU SURE?";
		pauseTweenScale.PlayReverse ();
        homeFrame.SetActive(true);
        notificationFrameTweenScale.tweenFactor = 0;
        notificationFrameTweenScale.PlayForward();
    }

    public void closeBackToSelection()
    {
        StartCoroutine("closeBackToSelectionHandler");
        audioSource.PlayOneShot(buttonSound, 1.0f);
    }

    /// <summary>
    /// Waits for the confirmation frame to finish shrinking before bringing the pause panel back
    /// and deactivating homeFrame, so the frame does not vanish mid-animation.
    /// </summary>
    IEnumerator closeBackToSelectionHandler()
    {
        notificationFrameTweenScale.PlayReverse();
		yield return new WaitForSeconds (notificationFrameTweenScale.duration);
		pauseTweenScale.PlayForward ();
		homeFrame.SetActive (false);

    }

    /// <summary>
    /// Loads the main page directly instead of going through switchScene, so TutorialDone is not
    /// set on this path.
    /// </summary>
    public void backToSelection()
    {
        audioSource.PlayOneShot(buttonSound, 1.0f);
        SceneManager.LoadScene("Scene_MainPage");
    }

    /// <summary>
    /// Shows the fader behind the pause panel. It does nothing until startTutorial has set
    /// gameStarted.
    /// </summary>
    public void pause()
    {
        if (gameStarted == true)
        {
        	fader.SetActive (true);
            audioSource.PlayOneShot(buttonSound, 1.0f);
            pauseTweenScale.PlayForward();
        }
    }

    /// <summary>
    /// Hides the fader no matter which tutorial step is currently showing.
    /// </summary>
    public void unpause()
    {
        audioSource.PlayOneShot(buttonSound, 1.0f);
        pauseTweenScale.PlayReverse();
        fader.SetActive (false);
    }
}
