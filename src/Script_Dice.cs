/*
 * A draggable die that the player places into answer slots on the play page. Dragging lifts it out
 * of any slot it held and moves it under the pointer. On release it asks every slot in the page's
 * emptyDiceContainers to check for a drop, and a slot that claims it sets isDroppedInContainer and
 * currentContainer. If no slot claims it, the die snaps back to the position saved in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Script_Dice : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// The starting position is where the die sits when the scene starts. The current position is
    /// where it last settled, either a slot or the start.
    /// </summary>
    public Vector3 selfStartingPosition, selfCurrentPosition;
    public bool isDroppedInContainer;
    public GameObject currentContainer;

    private Script_PlayPage playPageObject;
    private TweenScale selfTweenScale;
    public Image selfImage;
    public int diceNumber;

    /// <summary>
    /// References are set in Awake, before any Start runs. The scene needs an object named
    /// ScriptContainer that carries Script_PlayPage.
    /// </summary>
    private void Awake()
    {
        playPageObject = GameObject.Find("ScriptContainer").GetComponent<Script_PlayPage>();
        selfTweenScale = GetComponent<TweenScale>();
        selfImage = gameObject.GetComponent<Image>();
    }

    private void Start(){
        diceNumber = 1;
        selfStartingPosition = transform.position;
        selfCurrentPosition = selfStartingPosition;
        isDroppedInContainer = false;
        currentContainer = null;
    }

    /// <summary>
    /// Values 1 to 6 set both the sprite and the number. Any other value leaves diceNumber
    /// unchanged and sets the sprite to null, and the scale tween replays in both cases.
    /// </summary>
    public void setDiceNumber(int number){
        Sprite diceSprite = null;

        switch(number){
            case 1:{
                diceSprite = playPageObject.dice1;
                diceNumber = 1;
                break;
            }case 2:{
                diceSprite = playPageObject.dice2;
                diceNumber = 2;
                break;
            }case 3:{
                diceSprite = playPageObject.dice3;
                diceNumber = 3;
                break;
            }case 4:{
                diceSprite = playPageObject.dice4;
                diceNumber = 4;
                break;
            }case 5:{
                diceSprite = playPageObject.dice5;
                diceNumber = 5;
                break;
            }case 6:{
                diceSprite = playPageObject.dice6;
                diceNumber = 6;
                break;
            }
        }

        selfImage.sprite = diceSprite;

        selfTweenScale.ResetToBeginning();
        selfTweenScale.PlayForward();
    }

    public void resetDicePosition(){
        transform.position = selfStartingPosition;
        selfCurrentPosition = selfStartingPosition;
        isDroppedInContainer = false;
        currentContainer = null;
    }

    public void OnBeginDrag(PointerEventData eventdata){
        if(playPageObject.gameStarted){
            playPageObject.audioSource.PlayOneShot(playPageObject.pickupSound);

            // Only the flag is cleared. currentContainer and selfCurrentPosition still point to
            // the old slot, and SwapDice in the target slot uses them to send a displaced die
            // there.
            if(currentContainer != null){
                isDroppedInContainer = false;
                currentContainer.GetComponent<Script_EmptyDice>().ResetContainer();
            }

            GetComponent<RectTransform>().SetAsLastSibling();
        }
    }

    public void OnDrag(PointerEventData eventdata){
        if(playPageObject.gameStarted){
            // The z of 10 is the distance in front of the camera at which the pointer position is
            // placed.
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
        }
    }

    public void OnEndDrag(PointerEventData eventdata){
        if(playPageObject.gameStarted){
            // A slot acts only if its trigger has recorded an overlapping die. The dragged die's
            // number is passed along so the slot can store it.
            foreach(GameObject gObj in playPageObject.emptyDiceContainers){
                gObj.GetComponent<Script_EmptyDice>().CheckIfDiceDropped(diceNumber);
            }

            playPageObject.audioSource.PlayOneShot(playPageObject.putdownSound, 1.5f);

            if(!isDroppedInContainer){
                transform.position = selfStartingPosition;
                selfCurrentPosition = selfStartingPosition;
                currentContainer = null;
            }
        }
    }
}
