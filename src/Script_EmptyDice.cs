/*
 * A slot that a die can be dropped into on the play page. It writes the held die's value into the
 * page's emptyDice1Number to emptyDice5Number and asks the page to check the questions again. Its
 * 2D trigger records which die is hovering over it. When a drag ends, every slot is asked to
 * check, and only a slot with a recorded die acts, either taking the die into an empty slot or
 * swapping it with the die already there. The slot is emptied through ResetContainer, which a die
 * calls when it is picked up from the slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class Script_EmptyDice : MonoBehaviour
{
    public Image selfImage;
    private Script_PlayPage playPageObject;

    /// <summary>
    /// currentHoldingDice is the die placed in this slot. dice is the one whose collider is inside
    /// the trigger right now, or null.
    /// </summary>
    public GameObject currentHoldingDice, dice;

    private void Start(){
        selfImage = GetComponent<Image>();
        playPageObject = GameObject.Find("ScriptContainer").GetComponent<Script_PlayPage>();

        currentHoldingDice = null;
        dice = null;
    }

    public void CheckIfDiceDropped(int diceNumber){
        if(dice != null){
            // A different die over a filled slot causes a swap. The same die, compared by name, is
            // left alone.
            if(currentHoldingDice == null){
                SetDice(diceNumber);
            }else if(currentHoldingDice != null && currentHoldingDice.name != dice.name){
                SwapDice(diceNumber);
            }
        }
    }

    public void SwapDice(int diceNumber){
        Script_Dice selfHoldingDice = currentHoldingDice.GetComponent<Script_Dice>();
        Script_Dice otherDice = dice.GetComponent<Script_Dice>();

        // The held die first moves to where the incoming die last settled. The branch below
        // corrects this if that spot was the incoming die's start.
        currentHoldingDice.transform.position = dice.GetComponent<Script_Dice>().selfCurrentPosition;

        // If the incoming die came straight from its start, the displaced die goes back to its own
        // start and leaves every slot. Otherwise the incoming die came from another slot, whose
        // currentContainer is still set, and that slot takes the displaced die and its number.
        if(otherDice.selfCurrentPosition == otherDice.selfStartingPosition){
            currentHoldingDice.transform.position = selfHoldingDice.selfStartingPosition;
            selfHoldingDice.selfCurrentPosition = selfHoldingDice.selfStartingPosition;
            selfHoldingDice.currentContainer = null;
            selfHoldingDice.isDroppedInContainer = false;
        }else{
            otherDice.currentContainer.GetComponent<Script_EmptyDice>().SetEmptyDiceNumber(selfHoldingDice.diceNumber);
            otherDice.currentContainer.GetComponent<Script_EmptyDice>().SetHoldingDice(currentHoldingDice);
            otherDice.currentContainer.GetComponent<Script_EmptyDice>().selfImage.color = Color.white;
            otherDice.currentContainer.GetComponent<Script_EmptyDice>().HideContainer();
        }

        SetEmptyDiceNumber(diceNumber);
        SetHoldingDice(dice);

        playPageObject.checkQuestions();
        // The star particle is moved onto this slot at z -1 and restarted with Simulate(0,
        // restart) before Play, so it bursts from the new spot each time.
        playPageObject.startParticle.transform.position = new Vector3(transform.position.x, transform.position.y, -1f);
        playPageObject.star.Simulate(0f,false,true);
        playPageObject.star.Play();
    }

    public void SetDice(int diceNumber){
        HideContainer();
        SetEmptyDiceNumber(diceNumber);
        SetHoldingDice(dice);

        playPageObject.startParticle.transform.position = new Vector3(transform.position.x, transform.position.y, -1f);
        playPageObject.star.Simulate(0f,false,true);
        playPageObject.star.Play();
        selfImage.color = Color.white;

        playPageObject.checkQuestions();
    }

    /// <summary>
    /// The target field is picked by the first digit from 1 to 5 found in this GameObject's name,
    /// checked in that order.
    /// </summary>
    private void SetEmptyDiceNumber(int num){
        if(gameObject.name.Contains("1")){
            playPageObject.emptyDice1Number = num;
        }else if(gameObject.name.Contains("2")){
            playPageObject.emptyDice2Number = num;
        }else if(gameObject.name.Contains("3")){
            playPageObject.emptyDice3Number = num;
        }else if(gameObject.name.Contains("4")){
            playPageObject.emptyDice4Number = num;
        }else if(gameObject.name.Contains("5")){
            playPageObject.emptyDice5Number = num;
        }
    }

    private void SetHoldingDice(GameObject dice){
        currentHoldingDice = dice;
        Script_Dice diceScript = currentHoldingDice.GetComponent<Script_Dice>();

        diceScript.selfCurrentPosition = transform.position;
        currentHoldingDice.transform.position = transform.position;
        
        diceScript.currentContainer = gameObject;
        diceScript.isDroppedInContainer = true;
    }

    /// <summary>
    /// The value 0 marks the slot as empty in the play page state; the lines are worked out again so
    /// none shows a result without its dice.
    /// </summary>
    public void ResetContainer(){
        SetEmptyDiceNumber(0);
        currentHoldingDice = null;
        ShowContainer();
        playPageObject.checkQuestions();
    }

    public void ShowContainer(){
        selfImage.enabled = true;
    }

    public void HideContainer(){
        selfImage.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D hit){
        if(hit.gameObject.name.Contains("Dice")){
            selfImage.color = Color.yellow;
            dice = hit.gameObject;
        }
    }

    private void OnTriggerExit2D(Collider2D hit){
        if(hit.gameObject.name.Contains("Dice")){
            selfImage.color = Color.white;
            dice = null;
        }
    }
}
