using System;
using UnityEngine;
using UnityEngine.UI;

public class Back : MonoBehaviour {
    public String backScene;

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // backScene must be set, even if empty. Empty means this screen quits the app.
            if (backScene.Length == 0) { //no scene back, app quit
                if (AppCurrent.isDemo) {
                    Application.Quit();
                } else {
                    // Outside demo builds, a store exit flow runs instead of a direct quit when
                    // the IAP service provides one.
                    IAPService iap = FindObjectOfType<IAPService>();
                    if (iap != null && iap.GetIAP().HasExit()) { //if has exit process
                        iap.GetIAP().ExitApp();
                    } else {
                        Application.Quit();
                    }
                }
            } else {
                AppCurrent.LoadLevel(backScene);
            }
        }
    }
}
