/*
 * Starts analytics once per app run: the first Start reads the channel from IAPService, starts
 * TalkingData, and when umeng is enabled also starts Umeng and sets the TalkingData account. The
 * object is kept across scene loads, and the static inited flag stops later instances from
 * starting analytics again. Any exception during startup is swallowed, and inited is set anyway,
 * so startup is not retried.
 */
using UnityEngine;
using System;

public class TalkinDataStarter : MonoBehaviour {
	
	static bool inited=false;

	public static TDGAAccount account;

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (this);
		
		if (!inited) {

			string appKey="YOUR_TALKINGDATA_APP_KEY";

			try{
				IAPService service=FindObjectOfType<IAPService>();
				string channel=service.GetIAP().Channel();

				TalkingDataGA.OnStart(appKey,channel);
				if(AppConfig.Get().umeng){
					Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY",channel);
					// The only place TDProxy's account is set, so SetLevel depends on umeng being
					// enabled here.
					account=TDGAAccount.SetAccount( TalkingDataGA.GetDeviceId() );
					Umeng.Analytics.SetLogEnabled(false);
				}

			}catch(Exception){

			}
			
			inited=true;
		}
		
	}
	
	void  OnDestroy () {
	}

	
	public void OnApplicationPause(bool paused){
		Debug.Log("OnApplicationPause:"+paused);
		if (paused) {
			EndTD();
		}
		
	}
	
	public void OnApplicationQuit(){
		EndTD();
		Debug.Log("OnApplicationQuit");
	}
	
	void EndTD(){
	}

}
