/*
 * Animates modal panels in and out. Each target is a parent whose Image is a dark backdrop and
 * whose first child is the popup. Showing fades the backdrop from clear toward 0.7 alpha while the
 * child scales up over 0.2 seconds. Hiding runs the reverse, then deactivates the parent. A single
 * animate flag covers both directions, so a request made while any animation runs is dropped, not
 * queued.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainPanelController : MonoBehaviour {

    private static readonly float animateTime = 0.2f;
    private static readonly float baseAlpha = 0.7f;

    private bool animate;
	void Start () {
        this.animate = false;
	}

    public void ShowPanel(Transform target) {
        if (!animate) {
            this.StartCoroutine(StartShow(target));
        }
    }

    /// <summary>
    /// Easing curve with overshoot: 0 maps to 0, 0.75 maps to about 1.155 (the peak, since sin(π/2)
    /// is 1), and 1 maps back to exactly 1, so the popup grows past full size and then settles.
    /// </summary>
    static float Trans(float value) {
        return 2 * Mathf.Sin(value * 2 * Mathf.PI / 3) / Mathf.Sqrt(3);
    }

    IEnumerator StartShow(Transform targetParent)
    {
        animate = true;
        Image image = targetParent.gameObject.GetComponent<Image>();
        image.color = new Color(0, 0, 0, 0);

        targetParent.gameObject.SetActive(true);

        Transform target = targetParent.GetChild(0);
        target.localScale = new Vector3(0, 0, 1);

        float startTime = Time.time;
        while (Time.time < startTime + animateTime)
        {
            float alpha = (Time.time - startTime) / animateTime * baseAlpha;
            image.color = new Color(0, 0, 0, alpha);
            float scale = Trans(Mathf.Lerp(0, 1, (Time.time - startTime) / animateTime));
            target.localScale = new Vector3(scale, scale, 1);
            yield return null;
        }

        // The loop usually exits on a frame short of t = 1, so the final scale is set explicitly.
        target.localScale = new Vector3(1, 1, 1);
        animate = false;

    }
    public void HidePanel(Transform target) {
        if (!animate) {
            this.StartCoroutine(StartHide(target));
        }
    }

    IEnumerator StartHide(Transform targetParent)
    {
        animate = true;

        Transform target = targetParent.GetChild(0);
        Image image = targetParent.gameObject.GetComponent<Image>();
        image.color = new Color(0, 0, 0, baseAlpha);

        target.localScale = new Vector3(1, 1, 1);
        
        float startTime = Time.time;
        while (Time.time < startTime + animateTime)
        {
            float alpha = (1 - (Time.time - startTime) / animateTime) * baseAlpha;
            image.color = new Color(0, 0, 0, alpha);
            float scale = Trans(Mathf.Lerp(0, 1, 1 - (Time.time - startTime) / animateTime));
            target.localScale = new Vector3(scale, scale, 1);
            yield return null;
        }
        target.localScale = new Vector3(0, 0, 1);

        targetParent.gameObject.SetActive(false);
        animate = false;
    }
}
