/*
 * Fades the object's CanvasGroup from transparent to opaque over about 0.2 seconds after it
 * starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Script_TweenCanvasGroupAlpha : MonoBehaviour
{

    CanvasGroup canvasGroup;

    void Awake() {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void Start() {
        canvasGroup.alpha = 0f;
        StartCoroutine("FadeIn");
    }

    IEnumerator FadeIn() {

        float time = 0.2f;
        
        while (canvasGroup.alpha < 1) {
            // Each frame adds deltaTime / 0.2; for example, a 0.016 s frame adds 0.08, so about 13
            // frames reach 1 and end the loop.
            canvasGroup.alpha += Time.deltaTime / time;
            yield return null;
        }

    }//FadeIn

}//Script_TweenCanvasGroupAlpha
