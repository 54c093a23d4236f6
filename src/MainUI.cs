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
        IAPService iap = FindObjectOfType<IAPService>();
        IAP service = iap.GetIAP();
        if ( !didLogin && service.HasLogin()){
            service.Login(ShowReward);
        }
    }

    void Start() {
        IAPService iap = FindObjectOfType<IAPService>();
        if (iap != null)
        {
            moreGame.SetActive(iap.GetIAP().HasMoreGame());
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
		yield return new WaitForSeconds(0.2f);
        UILoader loader = GameObject.FindObjectOfType<UILoader>();
        loader.Load(SceneEnum.Theme);
    }


    public void ShowSettings() {
        IAPService iap = FindObjectOfType<IAPService>();
        IAP service = iap.GetIAP();
        MainPanelController controller = FindObjectOfType<MainPanelController>();
        if (service.HasLogin())
        {
            controller.ShowPanel(settingsPanel2);
        }
        else {
            controller.ShowPanel(settingsPanel1);
        }

        
    }

    public void SwitchUser() {
        IAPService iap = FindObjectOfType<IAPService>();
        IAP service = iap.GetIAP();
        
        if (service.HasLogin())
        {
            service.SwitchUser();
        }
    }

    private void ShowReward() {
        if (!didLogin)
        {
            AppModel model = AppModel.Get();
            IAPService iap = FindObjectOfType<IAPService>();
            IAP service = iap.GetIAP();
            if (service.Channel() == "360" && !model.reward360) {
                MainPanelController controller = FindObjectOfType<MainPanelController>();
                controller.ShowPanel(rewardPanel);

                model.reward360 = true;
                model.gems += 150;
                model.Save();
            }
        }
        didLogin = true;
    }

    public void MoreGames() {
        IAPService iap = FindObjectOfType<IAPService>();
        if (iap != null && iap.GetIAP().HasMoreGame())
        {
            iap.GetIAP().MoreGame();
        }
    }
}
