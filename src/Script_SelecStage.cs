/*
 * Stage selection screen: it plays a panel sound on start, and a stage button's changeScene stores
 * the chosen number in PlayerPrefs under StageNumber before loading the play scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Script_SelecStage : MonoBehaviour
{

    AudioSource audioSource;
    public AudioClip buttonSound;
    public AudioClip panelSound;

    void Start() {
        
        audioSource = GameObject.Find("AudioObject").GetComponent<AudioSource>();
        audioSource.PlayOneShot(panelSound, 1.5f);

    }

    public void changeScene() {

        audioSource.PlayOneShot(buttonSound, 0.4f);

        // The button is identified by the selected object's name. Any name other than Stage1 to
        // Stage3 leaves the stored StageNumber as it was but still loads the scene.
        if (EventSystem.current.currentSelectedGameObject.name == "Stage1") {
            PlayerPrefs.SetInt("StageNumber", 1);
        } else if (EventSystem.current.currentSelectedGameObject.name == "Stage2") {
            PlayerPrefs.SetInt("StageNumber", 2);
        } else if (EventSystem.current.currentSelectedGameObject.name == "Stage3") {
            PlayerPrefs.SetInt("StageNumber", 3);
        }
        
        SceneManager.LoadScene("Scene_PlayPage");  

    }//changeScene

}//Script_SelecStage
