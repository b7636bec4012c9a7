/*
 * Pulses an ad button while an ad is ready and hides it otherwise. Awake wires the click to the
 * shared ad controller and records the button's resting scale. Update polls the ad's ready flag
 * each frame, toggles the button and restarts the pulse when it reappears. The pulse coroutine
 * grows the button toward the target scale and shrinks it back, forever.
 */
using UnityEngine;
using UnityEngine.UI;

public class ADSUIController : MonoBehaviour
{
    /// <summary>
    /// Target peak scale for the pulse; the animation moves between the recorded resting scale and
    /// this value.
    /// </summary>
    private Vector3 scaleChange = new Vector3(1.15f, 1.15f, 1.15f);
    private Vector3 normalScale;
    private RectTransform rectTransform;
    private Coroutine scaleCoroutine;
    private float duration = 0.5f;

    public Button m_Button;

    private void Awake() {
        if (m_Button) {
            // The ad controller singleton must already exist here, because its instance is read
            // during Awake.
            m_Button.onClick.AddListener(Singleton<AdsControl>.Instance.ShowAd);
            rectTransform = m_Button.GetComponent<RectTransform>();
            normalScale = rectTransform.localScale;
        }
    }

    private void OnEnable() {
        scaleCoroutine = StartCoroutine(Scale());
    }

    private void OnDisable() {
        if (scaleCoroutine != null) {
            StopCoroutine(scaleCoroutine);
        }
    }

    private void Update() {
        if (m_Button) {
            // The button is only switched when its state disagrees with the ready flag, so the
            // coroutine is not restarted every frame.
            if (Singleton<AdsControl>.Instance.isReady && !m_Button.gameObject.activeSelf) {
                m_Button.gameObject.SetActive(true);
                if (scaleCoroutine != null) {
                    StopCoroutine(scaleCoroutine);
                }
                scaleCoroutine = StartCoroutine(Scale());
            } else if (!Singleton<AdsControl>.Instance.isReady && m_Button.gameObject.activeSelf) {
                m_Button.gameObject.SetActive(false);
                if (scaleCoroutine != null) {
                    StopCoroutine(scaleCoroutine);
                }
            }
        }
    }

    private System.Collections.IEnumerator Scale() {
        // If the button is inactive when this starts (for example from OnEnable), the coroutine
        // ends at once, and Update starts it again after activating the button.
        if (!rectTransform || !rectTransform.gameObject.activeSelf) {
            yield break;
        }
        // Frame count for half a pulse, taken from the current frame time: at 60 fps (about 0.0167
        // s) this gives 30 frames; a frame longer than half a second gives 0 and the pulse is
        // skipped.
        int count = (int)(duration / Time.unscaledDeltaTime);
        if (count == 0) {
            yield break;
        }
        // Resetting to the resting scale first means a pulse cut off midway cannot leave the
        // button permanently enlarged.
        rectTransform.localScale = normalScale;
        // Per-frame step; with a resting scale of 1 and 30 frames this is 0.15 / 30 = 0.005 per
        // axis.
        Vector3 unit = (scaleChange - normalScale) / count;
        while (true) {
            for (int i = 0; i < count; i++) {
                rectTransform.localScale += unit;
                yield return null;
            }
            for (int i = 0; i < count; i++) {
                rectTransform.localScale -= unit;
                yield return null;
            }
        }
    }
}
