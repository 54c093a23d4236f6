/*
 * Main menu: plays the logo audio, runs a login through the IAP service, and handles the buttons
 * for adventure mode, settings, account switching and more games. The static didLogin outlives
 * scene reloads. Once ShowReward, the login callback, has set it, later menu loads skip the login.
 */
using UnityEngine;
using System.Collections;

// Main UI
public class MainUI : MonoBehaviour
{
    public AudioSource logoAudio;
    public GameObject moreGame;

    public Transform settingsPanel1;
    public Transform settingsPanel2;
    public Transform rewardPanel;
    
    private static bool didLogin = false;
    void Awake()
    {
        if (AppModel.Get().effect)
        {
            logoAudio.Play();
        }
        IAPService service = FindObjectOfType<IAPService>();
        IAP iap = service.GetIAP();
        if ( !didLogin && iap.HasLogin()){
            iap.Login(ShowReward);
        }
    }

    void Start() {
        IAPService service = FindObjectOfType<IAPService>();
        // Start tolerates a missing IAPService; when one exists, the more-games button is shown
        // only if HasMoreGame() is true.
        if (service != null)
        {
            moreGame.SetActive(service.GetIAP().HasMoreGame());
        }
    }

    public void onAdventureMode()
    {
        this.StartCoroutine(EnterBookView());
    }

    private IEnumerator EnterBookView()
    {
		ClickSound clickSound = GameObject.FindObjectOfType<ClickSound>();
		clickSound.Click ();
		// The short delay lets the click sound start before the theme scene loads.
		yield return new WaitForSeconds(0.2f);
        UILoader loader = GameObject.FindObjectOfType<UILoader>();
        loader.Load(SceneEnum.Theme);
    }


    public void ShowSettings() {
        IAPService service = FindObjectOfType<IAPService>();
        IAP iap = service.GetIAP();
        MainPanelController controller = FindObjectOfType<MainPanelController>();
        if (iap.HasLogin())
        {
            controller.ShowPanel(settingsPanel2);
        }
        else {
            controller.ShowPanel(settingsPanel1);
        }

        
    }

    public void SwitchUser() {
        IAPService service = FindObjectOfType<IAPService>();
        IAP iap = service.GetIAP();
        
        if (iap.HasLogin())
        {
            iap.SwitchUser();
        }
    }

    private void ShowReward() {
        if (!didLogin)
        {
            AppModel model = AppModel.Get();
            IAPService service = FindObjectOfType<IAPService>();
            IAP iap = service.GetIAP();
            // Grants the reward panel, 150 gems and the reward360 flag together. The flag is saved
            // with the model, so later logins on the "360" channel skip this block.
            if (iap.Channel() == "360" && !model.reward360) {
                MainPanelController controller = FindObjectOfType<MainPanelController>();
                controller.ShowPanel(rewardPanel);

                model.reward360 = true;
                model.gems += 150;
                model.Save();
            }
        }
        // Set even when no reward is given, so any later Awake skips the login call.
        didLogin = true;
    }

    public void MoreGames() {
        IAPService service = FindObjectOfType<IAPService>();
        if (service != null && service.GetIAP().HasMoreGame())
        {
            service.GetIAP().MoreGame();
        }
    }
}
