/*
 * Makes a tutorial die draggable on the UI: while the tutorial page reports gameStarted, dragging
 * moves the die under the pointer, and releasing asks every empty die container to check for it.
 * The containers write this die's public position and container fields during SetHoldingDice and
 * SwapDice. A drop that no container accepts therefore leaves isDroppedInContainer false, and the
 * die returns to its starting spot. Picking up and releasing also swap pairs of hint pointers on
 * the tutorial page at steps 7, 9, 12, 14 and 16.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Script_DiceTutorial : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    
    public Vector3 selfStartingPosition;
    public Vector3 selfCurrentPosition;
    public bool isDroppedInContainer;
    public GameObject currentContainer;
    Script_Tutorial tutorialPageObject;
    TweenScale selfTweenScale;
    public Image selfImage;
    public int diceNumber;

    void Awake() {
        // Looked up in Awake rather than Start, so the reference is set before any Start method in
        // the scene runs.
        tutorialPageObject = GameObject.Find("ScriptContainer").GetComponent<Script_Tutorial>();
        selfTweenScale = GetComponent<TweenScale>();
        selfImage = gameObject.GetComponent<Image>();
    }

    void Start()
    {
        // Start overwrites any inspector values: each die begins as a 1 at its scene position,
        // outside any container.
        diceNumber = 1;
        // Recorded once. resetDicePosition and a missed drop both return the die here, and
        // SwapDice compares selfCurrentPosition with this value to tell whether the die was
        // sitting in a container.
        selfStartingPosition = transform.position;
        selfCurrentPosition = selfStartingPosition;
        isDroppedInContainer = false;
        currentContainer = null;
    }//Start

    public void setDiceNumber(int number) {
        Sprite spriteToSet = null;
        // A number outside 1 to 6 matches no case, so the sprite is set to null and diceNumber
        // keeps its old value.
        switch (number) {
            case 1: spriteToSet = tutorialPageObject.dice1; diceNumber = 1; break;
            case 2: spriteToSet = tutorialPageObject.dice2; diceNumber = 2; break;
            case 3: spriteToSet = tutorialPageObject.dice3; diceNumber = 3; break;
            case 4: spriteToSet = tutorialPageObject.dice4; diceNumber = 4; break;
            case 5: spriteToSet = tutorialPageObject.dice5; diceNumber = 5; break;
            case 6: spriteToSet = tutorialPageObject.dice6; diceNumber = 6; break;
        }
        selfImage.sprite = spriteToSet;
        // ResetToBeginning is called before PlayForward on each call, so the scale animation
        // starts again from its beginning for every new number.
        selfTweenScale.ResetToBeginning();
        selfTweenScale.PlayForward();
    }//setDiceNumber

    /// <summary>
    /// Returns the die to its start and drops its container link; the container's own
    /// currentHoldingDice and stored number are not touched here.
    /// </summary>
    public void resetDicePosition() {
        transform.position = selfStartingPosition;
        selfCurrentPosition = selfStartingPosition;
        isDroppedInContainer = false;
        currentContainer = null;
    }

    public void OnBeginDrag(PointerEventData eventdata) {
        // All three drag handlers do nothing until the tutorial page sets gameStarted.
        if (tutorialPageObject.gameStarted) {
            
            // At each die-placing step, holding a die hides the first pointer and shows the
            // second; OnEndDrag reverses this when the drop misses.
            if (tutorialPageObject.tutorialSequence == 7) {
                tutorialPageObject.pointer5.SetActive(false);
                tutorialPageObject.pointer6.SetActive(true);
            } else if (tutorialPageObject.tutorialSequence == 9) {
                tutorialPageObject.pointer9.SetActive(false);
                tutorialPageObject.pointer10.SetActive(true);
            } else if (tutorialPageObject.tutorialSequence == 12) {
                tutorialPageObject.pointer15.SetActive(false);
                tutorialPageObject.pointer16.SetActive(true);
            } else if (tutorialPageObject.tutorialSequence == 14) {
                tutorialPageObject.pointer19.SetActive(false);
                tutorialPageObject.pointer20.SetActive(true);
            } else if (tutorialPageObject.tutorialSequence == 16) {
                tutorialPageObject.pointer23.SetActive(false);
                tutorialPageObject.pointer24.SetActive(true);
            }
            
            tutorialPageObject.audioSource.PlayOneShot(tutorialPageObject.pickupSound);
            
            // Lifting a die out of a container empties that container first: its stored number
            // becomes 0 and its image shows again.
            if (currentContainer != null) {
                isDroppedInContainer = false;
                currentContainer.GetComponent<Script_EmptyDiceTutorial>().ResetContainer();
            }
            // Making the die the last sibling draws it over the other UI elements while it is
            // dragged.
            GetComponent<RectTransform>().SetAsLastSibling();
        }
    }//OnBeginDrag

    public void OnDrag(PointerEventData eventdata) {
        if (tutorialPageObject.gameStarted) {
            // A fixed depth of 10 gives the world point 10 units in front of the main camera under
            // the pointer.
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,  Input.mousePosition.y, 10f));
        }
    }//OnDrag

    public void OnEndDrag(PointerEventData eventdata) {
        if (tutorialPageObject.gameStarted) {
            // Each container decides on its own whether this die is over it, using the die it last
            // saw in its trigger. A container that accepts the die sets isDroppedInContainer
            // through SetHoldingDice before the check below.
            foreach (GameObject container in tutorialPageObject.emptyDiceContainers) {
                container.GetComponent<Script_EmptyDiceTutorial>().CheckIfDiceDropped(diceNumber);
            }

            tutorialPageObject.audioSource.PlayOneShot(tutorialPageObject.putdownSound, 1.5f);

            // Still false here means no container took the die, so the hint pointers are restored
            // and the die snaps home.
            if (!isDroppedInContainer) {
                if (tutorialPageObject.tutorialSequence == 7) {
                    tutorialPageObject.pointer5.SetActive(true);
                    tutorialPageObject.pointer6.SetActive(false);
                } else if (tutorialPageObject.tutorialSequence == 9) {
                    tutorialPageObject.pointer9.SetActive(true);
                    tutorialPageObject.pointer10.SetActive(false);
                } else if (tutorialPageObject.tutorialSequence == 12) {
                    tutorialPageObject.pointer15.SetActive(true);
                    tutorialPageObject.pointer16.SetActive(false);
                } else if (tutorialPageObject.tutorialSequence == 14) {
                    tutorialPageObject.pointer19.SetActive(true);
                    tutorialPageObject.pointer20.SetActive(false);
                } else if (tutorialPageObject.tutorialSequence == 16) {
                    tutorialPageObject.pointer23.SetActive(true);
                    tutorialPageObject.pointer24.SetActive(false);
                }

                transform.position = selfStartingPosition;
                selfCurrentPosition = selfStartingPosition;
                currentContainer = null;
            }        
        }
    }//OnEndDrag

}//Script_DiceTutorial
