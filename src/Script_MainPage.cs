/*
 * Runs the main menu. It plays the intro movie on first launch, keeps the menu song on the shared
 * music source, opens and closes the settings, collections and credits frames, and sends the
 * player to the play or tutorial scene. Saved progress lives in PlayerPrefs, and
 * resetAllAchievements wipes it and refreshes every collection entry in place.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Script_MainPage : MonoBehaviour
{
    private AudioSource sfxSource, bgmSource;

    public AudioClip buttonSound, menuSong;
    public GameObject settingsFrame, collectionsFrame, creditsFrame;
    public RectTransform collectionsRectTransform;
    public GameObject particle;
    public Script_Achievements[] achievementObjects;

    private void Start()
    {
        // Written on every start, so the first character always counts as unlocked.
        PlayerPrefs.SetInt("Character1Unlocked", 2);

        // A missing key reads as 1, so the movie plays once and the stored 2 stops it on later
        // launches.
        if(PlayerPrefs.GetInt("IntroPlayed", 1) == 1){
            Handheld.PlayFullScreenMovie("Opening.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
            PlayerPrefs.SetInt("IntroPlayed", 2);
        }

        sfxSource = GameObject.Find("AudioObject").GetComponent<AudioSource>();
        bgmSource = GameObject.Find("BGMObject").GetComponent<AudioSource>();

        changeBGM();
    }

    public void changeBGM(){
        // A clip is swapped in only if it differs, so returning to the menu leaves a song that is
        // already playing untouched.
        if(bgmSource.clip != menuSong){
            bgmSource.clip = menuSong;
            bgmSource.Play();
        }
    }

    public void changeToPlayScene(){
        // The first play goes through the tutorial, with AfterTutorialScene stored as the scene to
        // go to next. TutorialDone is saved before the tutorial loads.
        if(PlayerPrefs.GetString("TutorialDone", "No") == "Yes"){
            SceneManager.LoadScene("Scene_PlayPage");
        }else{
            PlayerPrefs.SetString("TutorialDone", "Yes");
            PlayerPrefs.SetString("AfterTutorialScene", "Scene_PlayPage");
            SceneManager.LoadScene("Scene_TutorialPage");
        }
    }

    public void changeToTutorialScene(){
        sfxSource.PlayOneShot(buttonSound, 1f);

        PlayerPrefs.SetString("AfterTutorialScene", "Scene_MainPage");
        SceneManager.LoadScene("Scene_TutorialPage");
    }

    public void openSettings(){
        particle.SetActive(false);
        sfxSource.PlayOneShot(buttonSound, 1f);

        settingsFrame.SetActive(true);
    }

    public void closeSettings(){
        particle.SetActive(true);
        sfxSource.PlayOneShot(buttonSound, 1f);

        settingsFrame.SetActive(false);
    }

    public void openCollections(){
        particle.SetActive(false);
        sfxSource.PlayOneShot(buttonSound, 1f);

        // Opening always puts the collections panel back at the same anchored position.
        collectionsRectTransform.anchoredPosition = new Vector3(0f, 310f, 0f);
        collectionsFrame.SetActive(true);
    }

    public void closeCollections(){
        particle.SetActive(true);
        sfxSource.PlayOneShot(buttonSound, 1f);

        collectionsFrame.SetActive(false);
    }

    public void openCredits(){
        sfxSource.PlayOneShot(buttonSound, 1f);
        
        creditsFrame.SetActive(true);
    }

    public void closeCredits(){
        sfxSource.PlayOneShot(buttonSound, 1f);

        creditsFrame.SetActive(false);
    }

    public void playCutscene(){
        Handheld.PlayFullScreenMovie("Opening.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
    }

    public void resetAllAchievements(){
        sfxSource.PlayOneShot(buttonSound, 1f);

        // DeleteAll also clears IntroPlayed and TutorialDone, so the intro and the tutorial return
        // on the next launch and the first play. Character 1 is unlocked again at once.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Character1Unlocked", 2);

        for(int i = 0; i < achievementObjects.Length; i++){
            achievementObjects[i].initializeCollections();
        }
    }
}
