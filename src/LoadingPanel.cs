/*
 * Shows or hides a loading overlay object on request.
 */
using UnityEngine;

public class LoadingPanel : MonoBehaviour {

    public GameObject panel;

    public void SetShow(bool show)
    {
        panel.SetActive(show);
    }
}
