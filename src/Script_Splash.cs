/*
 * Splash screen sequence: it plays the fader forward, holds for two more seconds, plays the fader
 * in reverse, and then loads the main page scene. Each wait uses the tween's duration as read at
 * that moment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Script_Splash : MonoBehaviour
{

    public TweenAlpha tweenAlpha_Fader;

    void Start() {
        StartCoroutine("changeToMainPageScene");
    }

    IEnumerator changeToMainPageScene() {
        tweenAlpha_Fader.PlayForward();
        yield return new WaitForSeconds(tweenAlpha_Fader.duration);

        yield return new WaitForSeconds(2f);

        tweenAlpha_Fader.PlayReverse();
        yield return new WaitForSeconds(tweenAlpha_Fader.duration);

        SceneManager.LoadScene("Scene_MainPage");
    }//changeToMainPageScene

}//Script_Splash
