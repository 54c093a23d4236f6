/*
 * Watches for the Escape key each frame. When backScene is set, it loads that scene through
 * AppCurrent. When backScene is empty, it quits the app, but outside demo builds it first hands
 * off to the IAP exit process if one exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Back : MonoBehaviour {
    public String backScene;

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // An empty backScene marks this screen as the place where back means leaving the app.
            if (backScene.Length == 0) { //no scene back, app quit
                if (AppCurrent.isDemo) {
                    Application.Quit();
                } else {
                    IAPService service = FindObjectOfType<IAPService>();
                    // Quits directly when no IAPService is in the scene or its IAP reports no exit
                    // process.
                    if (service != null && service.GetIAP().HasExit()) { //if has exit process
                        service.GetIAP().ExitApp();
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
