/*
 * Keeps the music and sound-effect switches in PlayerPrefs as the strings Yes or No under BGMOn
 * and SFXOn, with a missing key counting as Yes. Awake applies the stored choices to the button
 * sprites and to the volume of the two audio sources. Each toggle flips one setting, updating the
 * sprite, the volume and the stored value together.
 */
using UnityEngine;
using UnityEngine.UI;

public class Script_Settings : MonoBehaviour
{

    private AudioSource sfxSource;
    private AudioSource bgmSource;
    public AudioClip buttonSound;
    public AudioClip successSound;

    public Image bgmButton;
    public Image sfxButton;
    public Sprite bgmOnButton;
    public Sprite bgmOffButton;
    public Sprite sfxOnButton;
    public Sprite sfxOffButton;
    public TweenScale notificationFrameTweenScale;
    public GameObject fader;
    public TweenScale playPageResultTweenScale;
    public Text noticeTitleText;

    void Awake() {
        sfxSource = GameObject.Find("AudioObject").GetComponent<AudioSource>();
        bgmSource = GameObject.Find("BGMObject").GetComponent<AudioSource>();
        // Called from Awake, so both volumes are set before any Start method in the scene plays a
        // sound.
        settingsSetup();
    }

    void Start() {
        
    }

    void settingsSetup() {
        
        if (PlayerPrefs.GetString("BGMOn", "Yes") == "Yes") {
            bgmButton.sprite = bgmOnButton;
            bgmSource.volume = 1f;
        } else {
            bgmButton.sprite = bgmOffButton;
            bgmSource.volume = 0f;
        }

        if (PlayerPrefs.GetString("SFXOn", "Yes") == "Yes") {
            sfxButton.sprite = sfxOnButton;
            sfxSource.volume = 1f;
        } else {
            sfxButton.sprite = sfxOffButton;
            sfxSource.volume = 0f;
        }

    }//settingsSetup

    public void toggleBGM() {
        if (PlayerPrefs.GetString("BGMOn", "Yes") == "Yes") {
            bgmButton.sprite = bgmOffButton;
            bgmSource.volume = 0f;
            PlayerPrefs.SetString("BGMOn", "No");
        } else {
            bgmButton.sprite = bgmOnButton;
            bgmSource.volume = 1f;
            PlayerPrefs.SetString("BGMOn", "Yes");
        }

        // The click for the music toggle plays through the effects source, so it follows the SFX
        // setting.
        sfxSource.PlayOneShot(buttonSound, 1f);
    }//toggleBGM

    public void toggleSFX() {
        if (PlayerPrefs.GetString("SFXOn", "Yes") == "Yes") {
            sfxButton.sprite = sfxOffButton;
            sfxSource.volume = 0f;
            PlayerPrefs.SetString("SFXOn", "No");
        } else {
            sfxButton.sprite = sfxOnButton;
            sfxSource.volume = 1f;
            PlayerPrefs.SetString("SFXOn", "Yes");
            // The click plays only when effects are turned on; when they are turned off the volume
            // has just been set to 0.
            sfxSource.PlayOneShot(buttonSound, 1f);
        }
    }//toggleSFX

}//Script_Settings
