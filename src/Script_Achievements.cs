/*
 * Shows one character's entry on the collection screen from saved PlayerPrefs flags, using this
 * GameObject's name (for example "3") as the character number inside every key. Start fills the
 * entry once, and the main page calls initializeCollections again after wiping saved data, so the
 * shown state follows the new values. In every key a stored 2 means unlocked or done, and a
 * missing key reads as 1, so nothing counts as earned until it has been saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class Script_Achievements : MonoBehaviour
{
    private Image tick1;
    private Image tick2;
    private Image tick3;
    private Image tick4;
    private Image tick5;
    private GameObject unlockedImage;
    private Text characterName;

    private void Start()
    {
        initializeCollections();
    }

    /// <summary>
    /// Looks up its child objects by name on each call. If a child named Tick1 to Tick5, Name or
    /// UnlockedImage is missing, Find returns null and the chained call throws.
    /// </summary>
    public void initializeCollections()
    {
        tick1 = transform.Find("Tick1").GetComponent<Image>();
        tick2 = transform.Find("Tick2").GetComponent<Image>();
        tick3 = transform.Find("Tick3").GetComponent<Image>();
        tick4 = transform.Find("Tick4").GetComponent<Image>();
        tick5 = transform.Find("Tick5").GetComponent<Image>();
        characterName = transform.Find("Name").GetComponent<Text>();
        unlockedImage = transform.Find("UnlockedImage").gameObject;

        // For an object named "3" this reads "Character3Unlocked". A name outside "1" to "10"
        // still shows the unlocked image but leaves the name text as it was.
        if(PlayerPrefs.GetInt("Character" + gameObject.name + "Unlocked", 1) == 2){
            unlockedImage.SetActive(true);
            switch(gameObject.name){
                case "1":
                    characterName.text = "SI KOSONG";
                    break;
                case "2":
                    characterName.text = "ADITAS";
                    break;
                case "3":
                    characterName.text = "BEPOP";
                    break;
                case "4":
                    characterName.text = "XENA";
                    break;
                case "5":
                    characterName.text = "VANNESS";
                    break;
                case "6":
                    characterName.text = "YUMI";
                    break;
                case "7":
                    characterName.text = "CIKGU NOODLE";
                    break;
                case "8":
                    characterName.text = "FROGGY";
                    break;
                case "9":
                    characterName.text = "SI KUCING";
                    break;
                case "10":
                    characterName.text = "SI GENIUS";
                    break;
            }
        }else{
            unlockedImage.SetActive(false);
            characterName.text = "????";
        }

        // Each tick follows its own key, for example "Character3Level1". A finished level is drawn
        // opaque white; otherwise the tick is half grey and half transparent.
        if(PlayerPrefs.GetInt("Character" + gameObject.name + "Level1", 1) == 2){
            tick1.color = new Color(1f, 1f, 1f, 1f);
        }else{
            tick1.color = new Color(.5f, .5f, .5f, .5f);
        }

        if(PlayerPrefs.GetInt("Character" + gameObject.name + "Level2", 1) == 2){
            tick2.color = new Color(1f, 1f, 1f, 1f);
        }else{
            tick2.color = new Color(.5f, .5f, .5f, .5f);
        }

        if(PlayerPrefs.GetInt("Character" + gameObject.name + "Level3", 1) == 2){
            tick3.color = new Color(1f, 1f, 1f, 1f);
        }else{
            tick3.color = new Color(.5f, .5f, .5f, .5f);
        }

        if(PlayerPrefs.GetInt("Character" + gameObject.name + "Level4", 1) == 2){
            tick4.color = new Color(1f, 1f, 1f, 1f);
        }else{
            tick4.color = new Color(.5f, .5f, .5f, .5f);
        }

        if(PlayerPrefs.GetInt("Character" + gameObject.name + "Level5", 1) == 2){
            tick5.color = new Color(1f, 1f, 1f, 1f);
        }else{
            tick5.color = new Color(.5f, .5f, .5f, .5f);
        }
    }
}
