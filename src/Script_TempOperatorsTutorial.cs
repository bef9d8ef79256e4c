/*
 * Attached at runtime to the dragged operator clone in the tutorial. destroySelf turns the clone's
 * name into an operator symbol, passes it to SetOperator on each tutorial operator slot, and
 * destroys the clone.
 */
using UnityEngine;

public class Script_TempOperatorsTutorial : MonoBehaviour
{

    GameObject emptyOperatorContainer;
    Script_Tutorial tutorialPageObject;

    void Awake() {
        tutorialPageObject = GameObject.Find("ScriptContainer").GetComponent<Script_Tutorial>();
    }

    public void destroySelf() {
        
        string operatorValue = string.Empty;
        // The clone's name comes from the source icon, so a source named without Plus, Minus,
        // Multiply or Divide sends an empty string, which SetOperator shows as the divide sprite.
        if (gameObject.name.Contains("Plus")) {
            operatorValue = "+";
        } else if (gameObject.name.Contains("Minus")) {
            operatorValue = "-";
        } else if (gameObject.name.Contains("Multiply")) {
            operatorValue = "*";
        } else if (gameObject.name.Contains("Divide")) {
            operatorValue = "/";
        }

        foreach (GameObject container in tutorialPageObject.emptyOperatorContainers) {
            container.GetComponent<Script_EmptyOperatorTutorial>().SetOperator(operatorValue);
        }
        
        // Runs after the loop, so every slot has been offered the operator before the clone goes.
        Destroy(gameObject);
    }//destroySelf

}//Script_TempOperatorsTutorial
