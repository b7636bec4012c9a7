/*
 * Shows a fading logo while waiting for the shared database to be ready, then loads the next scene
 * in the background. Activation is held back until loading reaches its ready point and 1.5 more
 * seconds pass, so the logo stays on screen for at least that long. The fade coroutine runs
 * alongside and is stopped once the new scene is allowed to activate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class BeginGame : MonoBehaviour
{
    public Image logo;
    private IEnumerator Start() {
        var logoAnimCor =  StartCoroutine(logoAnimator());
        yield return new WaitUntil(() => DataBase.Instance.isReady);
        var ao = SceneManager.LoadSceneAsync("scene2");
        // With activation disabled, Unity holds the async load at progress 0.9 until it is
        // allowed, which is the value the next wait checks for.
        ao.allowSceneActivation = false;
        yield return new WaitUntil(() => ao.progress == 0.9f);
        yield return new WaitForSeconds(1.5f);
        ao.allowSceneActivation = true;
        StopCoroutine(logoAnimCor);
    }
    private IEnumerator logoAnimator() {
        float min = 0.1f;
        float max = 1f;
        int count = 30;
        // Alpha step per frame: (1 − 0.1) / 30 = 0.03, so the logo fades in over about 30 frames.
        float unit = (max - min) / count;
        int assistCount = 0;
        bool isAdd = true;
        while (true) {
            if (isAdd) {
                    logo.color = EvilMath.Change(logo.color,
                                             -1,
                                             -1,
                                             -1,
                                             min + (unit * assistCount++)
                                             );
                // Once alpha reaches the maximum the counter stops advancing and the loop only
                // yields, leaving the logo fully visible.
                if (logo.color.a == max)
                    isAdd = false;
            }
            yield return null;
        }
    }
}
