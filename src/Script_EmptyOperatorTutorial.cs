/*
 * Drop slot for operators in the tutorial. Its trigger remembers an overlapping object whose name
 * contains "Operator". A released operator copy calls SetOperator on every slot with the
 * operator's symbol. A slot holding a remembered operator shows the matching sprite, stores the
 * symbol in the tutorial page field picked by a digit in its name, and runs checkQuestions. A slot
 * without one only adjusts hint pointers for steps 8, 11, 13 and 15.
 */
using UnityEngine;
using UnityEngine.UI;

public class Script_EmptyOperatorTutorial : MonoBehaviour
{

    Image selfImage;
    Script_Tutorial tutorialPageObject;
    GameObject draggedOperator;

    void Start() {
        selfImage = GetComponent<Image>();
        tutorialPageObject = GameObject.Find("ScriptContainer").GetComponent<Script_Tutorial>();
    }

    void Update() {
        
    }

    /// <summary>
    /// draggedOperator is the only test of whether the drop landed on this slot.
    /// </summary>
    public void SetOperator(string operatorValue) {
        if (draggedOperator != null) {

            // At each operator step, a successful drop hides both hints, disables operatorPlus and
            // starts showTutorial.
            if (tutorialPageObject.tutorialSequence == 8) {
                tutorialPageObject.pointer7.SetActive(false);
                tutorialPageObject.pointer8.SetActive(false);
                tutorialPageObject.operatorPlus.enabled = false;
                StartCoroutine(tutorialPageObject.showTutorial());
            } else if (tutorialPageObject.tutorialSequence == 11) {
                tutorialPageObject.pointer13.SetActive(false);
                tutorialPageObject.pointer14.SetActive(false);
                tutorialPageObject.operatorPlus.enabled = false;
                StartCoroutine(tutorialPageObject.showTutorial());
            } else if (tutorialPageObject.tutorialSequence == 13) {
                tutorialPageObject.pointer17.SetActive(false);
                tutorialPageObject.pointer18.SetActive(false);
                tutorialPageObject.operatorPlus.enabled = false;
                StartCoroutine(tutorialPageObject.showTutorial());
            } else if (tutorialPageObject.tutorialSequence == 15) {
                tutorialPageObject.pointer21.SetActive(false);
                tutorialPageObject.pointer22.SetActive(false);
                tutorialPageObject.operatorPlus.enabled = false;
                StartCoroutine(tutorialPageObject.showTutorial());
            }

            Sprite spriteToSet = null;
            // Any value other than +, - or * gets the divide sprite, including the empty string a
            // copy sends when its name matches no operator.
            if (operatorValue == "+") {
                spriteToSet = tutorialPageObject.spritePlus;
            } else if (operatorValue == "-") {
                spriteToSet = tutorialPageObject.spriteMinus;
            } else if (operatorValue == "*") {
                spriteToSet = tutorialPageObject.spriteMultiply;
            } else {
                spriteToSet = tutorialPageObject.spriteDivide;
            }

            selfImage.sprite = spriteToSet;
            selfImage.color = Color.white;

            // Stores the symbol and then calls checkQuestions.
            setEmptyOperatorOperation(operatorValue);

            tutorialPageObject.startParticle.transform.position = new Vector3(transform.position.x, transform.position.y, -1f);
            tutorialPageObject.star.Simulate(0f, false, true);
            tutorialPageObject.star.Play();

        } else {
            // This branch runs on every slot the operator missed, so with several slots the same
            // pointers are set once per missed slot.
            if (tutorialPageObject.tutorialSequence == 8) {
                tutorialPageObject.pointer7.SetActive(false);
                tutorialPageObject.pointer8.SetActive(true);
            } else if (tutorialPageObject.tutorialSequence == 11) {
                tutorialPageObject.pointer13.SetActive(true);
                tutorialPageObject.pointer14.SetActive(false);
            } else if (tutorialPageObject.tutorialSequence == 13) {
                tutorialPageObject.pointer17.SetActive(true);
                tutorialPageObject.pointer18.SetActive(false);
            } else if (tutorialPageObject.tutorialSequence == 15) {
                tutorialPageObject.pointer21.SetActive(true);
                tutorialPageObject.pointer22.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Digits 1 to 4 are tested in order. A name containing none still reaches checkQuestions
    /// without storing anything.
    /// </summary>
    void setEmptyOperatorOperation(string operation) {
        if (gameObject.name.Contains("1")) {
            tutorialPageObject.emptyOperator1 = operation;
        } else if (gameObject.name.Contains("2")) {
            tutorialPageObject.emptyOperator2 = operation;
        } else if (gameObject.name.Contains("3")) {
            tutorialPageObject.emptyOperator3 = operation;
        } else if (gameObject.name.Contains("4")) {
            tutorialPageObject.emptyOperator4 = operation;
        }
        tutorialPageObject.checkQuestions();
    }//setEmptyOperatorOperation

    void OnTriggerEnter2D (Collider2D hit) {
        if (hit.gameObject.name.Contains("Operator")) {
            selfImage.color = Color.yellow;
            draggedOperator = hit.gameObject;
        }
    }//OnTriggerEnter2D

    /// <summary>
    /// Any operator leaving clears the candidate, even if another operator still overlaps.
    /// </summary>
    void OnTriggerExit2D (Collider2D hit) {       
        if (hit.gameObject.name.Contains("Operator")) {
            selfImage.color = Color.white;
            draggedOperator = null;
        }
    }//OnTriggerExit2D

}//Script_EmptyOperatorTutorial
