/*
 * Play-scene version of the temporary operator. destroySelf reads the operator from the object's
 * name, offers it to every container in the play page's emptyOperatorContainers, and then destroys
 * the object.
 */
using UnityEngine;

public class Script_TempOperators : MonoBehaviour
{
    
    GameObject emptyOperatorContainer;
    Script_PlayPage playPageObject;

    void Awake() {
        playPageObject = GameObject.Find("ScriptContainer").GetComponent<Script_PlayPage>();
    }

    public void destroySelf() {
        
        string operatorValue = string.Empty;
        // Names are tested in the order Plus, Minus, Multiply, Divide; a name matching none sends
        // an empty string.
        if (gameObject.name.Contains("Plus")) {
            operatorValue = "+";
        } else if (gameObject.name.Contains("Minus")) {
            operatorValue = "-";
        } else if (gameObject.name.Contains("Multiply")) {
            operatorValue = "*";
        } else if (gameObject.name.Contains("Divide")) {
            operatorValue = "/";
        }

        foreach (GameObject container in playPageObject.emptyOperatorContainers) {
            container.GetComponent<Script_EmptyOperator>().SetOperator(operatorValue);
        }
        
        Destroy(gameObject);
    }//destroySelf

}//Script_TempOperators
