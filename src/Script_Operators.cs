/*
 * A palette operator that never moves itself. Dragging it makes a copy under the same parent,
 * turns that copy into a Script_TempOperators by swapping the component, and moves the copy with
 * the pointer. On release the copy's destroySelf is called; if the game has stopped by then, the
 * copy is simply destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Script_Operators : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private GameObject tempOperatorIcon;
    private Sprite currentOperatorSprite;
    private GameObject emptyOperatorContainer;
    private Script_PlayPage playPageObject;

    void Start()
    {
        currentOperatorSprite = GetComponent<Image>().sprite;
        playPageObject = GameObject.Find("ScriptContainer").GetComponent<Script_PlayPage>();
    }

    public void OnBeginDrag(PointerEventData eventData){
        if(playPageObject.gameStarted){
            // The copy keeps this icon's position, rotation and parent. Removing Script_Operators
            // stops the copy from answering drag events as a palette icon.
            tempOperatorIcon = Instantiate(gameObject, transform.position, transform.rotation, transform.parent);
            Destroy(tempOperatorIcon.GetComponent<Script_Operators>());
            tempOperatorIcon.AddComponent<Script_TempOperators>();
            tempOperatorIcon.transform.SetAsLastSibling();

            // currentOperatorSprite is read once in Start, so the copy shows the sprite the icon
            // had at that time.
            tempOperatorIcon.GetComponent<Image>().sprite = currentOperatorSprite;
            playPageObject.audioSource.PlayOneShot(playPageObject.pickupSound);
        }
    }

    public void OnDrag(PointerEventData eventdata){
        // Outside Scene_PlayPage the copy follows the pointer without checking gameStarted.
        if(SceneManager.GetActiveScene().name == "Scene_PlayPage"){
            if(playPageObject.gameStarted){
                tempOperatorIcon.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
            }
        }else{
            tempOperatorIcon.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));
        }
    }

    public void OnEndDrag(PointerEventData eventdata){
        if(playPageObject.gameStarted){
            tempOperatorIcon.GetComponent<Script_TempOperators>().destroySelf();
            playPageObject.audioSource.PlayOneShot(playPageObject.putdownSound, 1.5f);
        }else if(tempOperatorIcon != null){
            // The game ended during the drag: the copy goes without offering its operator.
            Destroy(tempOperatorIcon);
        }
    }
}
