/*
 * Lets a tutorial operator icon be dragged while the icon itself stays put. Each drag clones the
 * icon, replaces the clone's script with Script_TempOperatorsTutorial, and moves the clone with
 * the pointer. On release, the clone's destroySelf offers its operator to every empty operator
 * slot and then removes the clone.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Script_OperatorsTutorial : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

    GameObject tempOperatorIcon;
    Sprite currentOperatorSprite;
    GameObject emptyOperatorContainer;
    Script_Tutorial tutorialPageObject;

    void Start() {
        // Captured in Start and applied to each clone in OnBeginDrag.
        currentOperatorSprite = GetComponent<Image>().sprite;
        tutorialPageObject = GameObject.Find("ScriptContainer").GetComponent<Script_Tutorial>();
    }

    public void OnBeginDrag(PointerEventData eventData) {
        if (tutorialPageObject.gameStarted) {

            if (tutorialPageObject.tutorialSequence == 8) {
                tutorialPageObject.pointer7.SetActive(true);
                tutorialPageObject.pointer8.SetActive(false);
            } else if (tutorialPageObject.tutorialSequence == 11) {
                tutorialPageObject.pointer13.SetActive(false);
                tutorialPageObject.pointer14.SetActive(true);
            } else if (tutorialPageObject.tutorialSequence == 13) {
                tutorialPageObject.pointer17.SetActive(false);
                tutorialPageObject.pointer18.SetActive(true);
            } else if (tutorialPageObject.tutorialSequence == 15) {
                tutorialPageObject.pointer21.SetActive(false);
                tutorialPageObject.pointer22.SetActive(true);
            }

            // The clone is created under the same parent at the icon's position, and its name is
            // built from the icon's name, which Script_TempOperatorsTutorial reads to choose the
            // symbol.
            tempOperatorIcon = Instantiate(gameObject, transform.position, transform.rotation, transform.parent);
            Destroy(tempOperatorIcon.GetComponent<Script_OperatorsTutorial>());
            tempOperatorIcon.AddComponent<Script_TempOperatorsTutorial>();
            tempOperatorIcon.transform.SetAsLastSibling();
            tempOperatorIcon.GetComponent<Image>().sprite = currentOperatorSprite;
            
            tutorialPageObject.audioSource.PlayOneShot(tutorialPageObject.pickupSound);
        }
        
    }//OnBeginDrag
    /// <summary>
    /// Moves the clone at the same depth of 10 that the dice use, so it follows the pointer in the
    /// same plane.
    /// </summary>
    public void OnDrag(PointerEventData eventdata) {
        
        // In the play scene movement waits for the game to start; in other scenes the copy follows
        // the pointer whenever OnBeginDrag made one.
        if (SceneManager.GetActiveScene().name == "Scene_PlayPage") {
            if (tutorialPageObject.gameStarted) {
                tempOperatorIcon.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,  Input.mousePosition.y, 10f));
            }
        } else if (tempOperatorIcon != null) {
            tempOperatorIcon.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,  Input.mousePosition.y, 10f));
        }
        
    }//OnDrag
    /// <summary>
    /// destroySelf offers the operator to the slots and destroys the clone, so the copy does not
    /// outlive the drag.
    /// </summary>
    public void OnEndDrag(PointerEventData eventdata) {
        if (tutorialPageObject.gameStarted) {
            tempOperatorIcon.GetComponent<Script_TempOperatorsTutorial>().destroySelf();
            tutorialPageObject.audioSource.PlayOneShot(tutorialPageObject.putdownSound, 1.5f);
        } else if (tempOperatorIcon != null) {
            // The game stopped during the drag: the copy goes without offering its operator.
            Destroy(tempOperatorIcon);
        }
    }//OnEndDrag

}//Script_OperatorsTutorial
