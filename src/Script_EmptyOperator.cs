/*
 * An operator slot on the play page. Its 2D trigger records the operator icon hovering over it.
 * When such an icon is present, SetOperator shows the matching sprite, stores the operator text in
 * the page's emptyOperator1 to emptyOperator4 and asks the page to check the questions again. A
 * call while nothing hovers over the slot changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Script_EmptyOperator : MonoBehaviour
{
    private Image selfImage;
    private Script_PlayPage playPageObject;
    private GameObject draggedOperator;

    private void Start(){
        selfImage = GetComponent<Image>();
        playPageObject = GameObject.Find("ScriptContainer").GetComponent<Script_PlayPage>();
    }

    public void SetOperator(string operatorValue){
        if(draggedOperator != null){
            Sprite operatorSprite = null;

            // "+", "-" and "*" have their own sprites. Any other string, including "/", shows the
            // divide sprite, and the string itself is stored unchanged.
            if(operatorValue == "+"){
                operatorSprite = playPageObject.spritePlus;
            }else if(operatorValue == "-"){
                operatorSprite = playPageObject.spriteMinus;
            }else if(operatorValue == "*"){
                operatorSprite = playPageObject.spriteMultiply;
            }else{
                operatorSprite = playPageObject.spriteDivide;
            }
            
            selfImage.sprite = operatorSprite;
            selfImage.color = Color.white;
            setEmptyOperatorOperation(operatorValue);
            playPageObject.startParticle.transform.position = new Vector3(transform.position.x, transform.position.y, -1f);
            playPageObject.star.Simulate(0f,false,true);
            playPageObject.star.Play();
        }
    }

    private void setEmptyOperatorOperation(string operation){
        // The first digit from 1 to 4 found in the name picks the field. checkQuestions runs even
        // if no digit matches.
        if(gameObject.name.Contains("1")){
            playPageObject.emptyOperator1 = operation;
        }else if(gameObject.name.Contains("2")){
            playPageObject.emptyOperator2 = operation;
        }else if(gameObject.name.Contains("3")){
            playPageObject.emptyOperator3 = operation;
        }else if(gameObject.name.Contains("4")){
            playPageObject.emptyOperator4 = operation;
        }

        playPageObject.checkQuestions();
    }

    private void OnTriggerEnter2D(Collider2D hit){
        if(hit.gameObject.name.Contains("Operator")){
            selfImage.color = Color.yellow;
            draggedOperator = hit.gameObject;
        }
    }

    private void OnTriggerExit2D(Collider2D hit){
        if(hit.gameObject.name.Contains("Operator")){
            selfImage.color = Color.white;
            draggedOperator = null;
        }
    }
}
