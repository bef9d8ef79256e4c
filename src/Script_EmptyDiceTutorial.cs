/*
 * Acts as a drop slot for dice in the tutorial. Its 2D trigger remembers the last object whose
 * name contains "Dice" as the candidate, and a released die calls CheckIfDiceDropped on every
 * slot; only a slot with a candidate reacts. An empty slot takes the die through SetDice, while an
 * occupied slot trades its die with the candidate through SwapDice. Each placement writes the
 * die's number into one of emptyDice1Number to emptyDice5Number on the tutorial page, chosen by a
 * digit in this object's name. It then calls checkQuestions and plays the star particle at this
 * slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class Script_EmptyDiceTutorial : MonoBehaviour
{

    public Image selfImage;
    Script_Tutorial tutorialPageObject;
    public GameObject currentHoldingDice;
    public GameObject dice;

    void Start() {
        // Set in Start, so CheckIfDiceDropped and the trigger handlers rely on Start having
        // already run.
        selfImage = GetComponent<Image>();
        tutorialPageObject = GameObject.Find("ScriptContainer").GetComponent<Script_Tutorial>();
        currentHoldingDice = null;
        dice = null;
    }//Start

    public void CheckIfDiceDropped(int diceNumber) {
        // dice is set only while a die's collider overlaps this slot, so a release elsewhere
        // leaves this slot untouched.
        if (dice != null) {
            if (currentHoldingDice == null) {

                // The first die placed at each of these steps hides both hints, disables that
                // die's dragging and moves the tutorial on.
                if (tutorialPageObject.tutorialSequence == 7) {
                    tutorialPageObject.pointer5.SetActive(false);
                    tutorialPageObject.pointer6.SetActive(false);
                    tutorialPageObject.dices[0].enabled = false;
                    StartCoroutine(tutorialPageObject.showTutorial());
                } else if (tutorialPageObject.tutorialSequence == 9) {
                    tutorialPageObject.pointer9.SetActive(false);
                    tutorialPageObject.pointer10.SetActive(false);
                    tutorialPageObject.dices[1].enabled = false;
                    StartCoroutine(tutorialPageObject.showTutorial());
                } else if (tutorialPageObject.tutorialSequence == 12) {
                    tutorialPageObject.pointer15.SetActive(false);
                    tutorialPageObject.pointer16.SetActive(false);
                    tutorialPageObject.dices[2].enabled = false;
                    StartCoroutine(tutorialPageObject.showTutorial());
                } else if (tutorialPageObject.tutorialSequence == 14) {
                    tutorialPageObject.pointer19.SetActive(false);
                    tutorialPageObject.pointer20.SetActive(false);
                    tutorialPageObject.dices[3].enabled = false;
                    StartCoroutine(tutorialPageObject.showTutorial());
                } else if (tutorialPageObject.tutorialSequence == 16) {
                    tutorialPageObject.pointer23.SetActive(false);
                    tutorialPageObject.pointer24.SetActive(false);
                    // Unlike the earlier steps, step 16 disables the fifth die without starting
                    // showTutorial.
                    tutorialPageObject.dices[4].enabled = false;
                }

                SetDice(diceNumber);

            } else if (currentHoldingDice != null && currentHoldingDice.name != dice.name) {
                SwapDice(diceNumber);
            }
        }
    }//CheckIfDiceDropped

    /// <summary>
    /// Called with dice as the incoming die and currentHoldingDice as the die already here.
    /// Example: die A sits in slot 1 and die B in slot 2, and B is dragged onto slot 1. Lifting B
    /// reset slot 2 to 0. Here B's selfCurrentPosition is slot 2's position, not its start, so A
    /// moves into slot 2 with A's number, and B then takes slot 1.
    /// </summary>
    public void SwapDice(int diceNumber) {
        Script_DiceTutorial selfHoldingDice = currentHoldingDice.GetComponent<Script_DiceTutorial>();
        Script_DiceTutorial otherDice = dice.GetComponent<Script_DiceTutorial>();
        
        currentHoldingDice.transform.position = dice.GetComponent<Script_DiceTutorial>().selfCurrentPosition;
        
        // The incoming die's selfCurrentPosition still holds where it was picked up, because
        // OnBeginDrag does not change it; equality with its start means it came from the tray, not
        // from another slot.
        if (otherDice.selfCurrentPosition == otherDice.selfStartingPosition) {
            
            //move the held dice back to its own starting position
            currentHoldingDice.transform.position = selfHoldingDice.selfStartingPosition;
            currentHoldingDice.GetComponent<Script_DiceTutorial>().selfCurrentPosition = selfHoldingDice.selfStartingPosition;
            currentHoldingDice.GetComponent<Script_DiceTutorial>().currentContainer = null;
            currentHoldingDice.GetComponent<Script_DiceTutorial>().isDroppedInContainer = false;

        } else {
            
            //move the held dice to the other dice's container
            otherDice.currentContainer.GetComponent<Script_EmptyDiceTutorial>().SetEmptyDiceNumber(selfHoldingDice.diceNumber);
            // The source slot was emptied by ResetContainer when the incoming die was lifted, so
            // restoring its number, holder, colour and hidden image makes it a filled slot again.
            otherDice.currentContainer.GetComponent<Script_EmptyDiceTutorial>().SetHoldingDice(currentHoldingDice);
            otherDice.currentContainer.GetComponent<Script_EmptyDiceTutorial>().selfImage.color = Color.white;
            otherDice.currentContainer.GetComponent<Script_EmptyDiceTutorial>().HideContainer();
        }

        //move the other dice to this container
        SetEmptyDiceNumber(diceNumber);
        SetHoldingDice(dice);

        // checkQuestions runs after both slot numbers are written, so it sees the finished swap.
        tutorialPageObject.checkQuestions();

        // Moves the particle object onto this slot at z -1; Simulate with restart true resets the
        // star system to time zero before Play.
        tutorialPageObject.startParticle.transform.position = new Vector3(transform.position.x, transform.position.y, -1f);
        tutorialPageObject.star.Simulate(0f, false, true);
        tutorialPageObject.star.Play();
    }//SwapDice

    /// <summary>
    /// Fills an empty slot: its own image is hidden, its number is stored, and the die snaps onto
    /// it.
    /// </summary>
    public void SetDice(int diceNumber) {
        HideContainer();
        SetEmptyDiceNumber(diceNumber);
        SetHoldingDice(dice);
        tutorialPageObject.startParticle.transform.position = new Vector3(transform.position.x, transform.position.y, -1f);
        tutorialPageObject.star.Simulate(0f, false, true);
        tutorialPageObject.star.Play();
        selfImage.color = Color.white;
        tutorialPageObject.checkQuestions();
    }//SetDice

    /// <summary>
    /// Picks the target field by testing for the digits 1 to 5 in that order. A name holding both 1
    /// and 2 writes emptyDice1Number, and a name with none of them changes nothing.
    /// </summary>
    void SetEmptyDiceNumber(int num) {
        if (gameObject.name.Contains("1")) {
            tutorialPageObject.emptyDice1Number = num;
        } else if (gameObject.name.Contains("2")) {
            tutorialPageObject.emptyDice2Number = num;
        } else if (gameObject.name.Contains("3")) {
            tutorialPageObject.emptyDice3Number = num;
        } else if (gameObject.name.Contains("4")) {
            tutorialPageObject.emptyDice4Number = num;
        } else if (gameObject.name.Contains("5")) {
            tutorialPageObject.emptyDice5Number = num;
        }
    }//SetEmptyDiceNumber

    //the empty container will call the dice to set its current position and go to this container
    void SetHoldingDice(GameObject dice) {
        // The die's selfCurrentPosition becomes this slot's position, which SwapDice later reads
        // to find the slot a die came from.
        currentHoldingDice = dice;
        Script_DiceTutorial diceScript = currentHoldingDice.GetComponent<Script_DiceTutorial>();
        diceScript.selfCurrentPosition = transform.position;
        currentHoldingDice.transform.position = transform.position;
        diceScript.currentContainer = this.gameObject;
        diceScript.isDroppedInContainer = true;
    }//SetHoldingDice

    /// <summary>
    /// Called by a die as it is lifted out. It writes 0 as this slot's number and shows the image
    /// again, but does not call checkQuestions.
    /// </summary>
    public void ResetContainer() {
        SetEmptyDiceNumber(0);
        currentHoldingDice = null;
        ShowContainer();
    }//ResetContainer

    public void ShowContainer() {
        selfImage.enabled = true;
    }//ShowContainer

    public void HideContainer() {
        selfImage.enabled = false;
    }//HideContainer

    /// <summary>
    /// Only the latest die to enter is remembered, and any die leaving clears it, even if another
    /// die still overlaps.
    /// </summary>
    void OnTriggerEnter2D (Collider2D hit) {
        if (hit.gameObject.name.Contains("Dice")) {
            selfImage.color = Color.yellow;
            dice = hit.gameObject;
        }
    }//OnTriggerEnter2D

    void OnTriggerExit2D (Collider2D hit) {
        if (hit.gameObject.name.Contains("Dice")) {
            selfImage.color = Color.white;
            dice = null;
        }
    }//OnTriggerExit2D

}//Script_EmptyDiceTutorial
