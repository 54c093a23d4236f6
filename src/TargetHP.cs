/*
 * Shows the target's HP as two digit sprites and switches its body animation between high, mid and
 * low bands. State is static so UpdateHP can be called without an instance, but only after Start
 * has filled the renderers. When HP hits zero, it marks the game status and removes itself on the
 * next Update.
 */
using UnityEngine;



public class TargetHP : MonoBehaviour {

	private static SpriteRenderer one;
	private static SpriteRenderer ten = null;
	private static Sprite[] num;
	/// <summary>
	/// Band last animated: 0 high, 1 mid, 2 low.
	/// </summary>
	private static int status;
	private static Animator anim;
	private static bool finish;
	private static int oldhp;


	// Use this for initialization
	void Start () {
		num = Resources.LoadAll<Sprite>(PubData.TARGET_SPRITE+"targetnum");
		ten = transform.Find ("ten").GetComponent<SpriteRenderer>();
		one = transform.Find ("one").GetComponent<SpriteRenderer>();
		anim = transform.Find ("body").GetComponent<Animator> ();
		status = 0;
		finish = false;
		UpdateHP ();
		oldhp = Current.TargetHP;
	}
	
	// Update is called once per frame
	void Update () {
		if (finish) {
			Destroy(gameObject);	
		}		
		playsound ();
	}

	public void playsound(){
		// Consumes the one-shot flag so each event plays the sound once.
		if (Current.huadiaoxue) {
			Current.huadiaoxue = false;
			if(Current.sound)
				audio.Play ();
		}
	}		

	public static void UpdateHP(){
		// Two digits, so HP is expected to be 0 to 99; 37 shows 3 and 7.
		ten.sprite = num[Current.TargetHP/10];
		one.sprite = num[Current.TargetHP%10];
		if(Current.TargetHP == 0){
			Current.GAME_STATUS = 1;
		}
		if(Current.TargetHP > PubData.TARGET_MID){
			if(status==1){
				anim.SetTrigger("high");					
				status = 0;
			}
		}else if(Current.TargetHP < PubData.TARGET_LOW){
			if(status==1){
				anim.SetTrigger("low");					
				status = 2;
			}
			if(Current.TargetHP==0){
				finish = true;			
			}
		}else{
			if (status==0){	
				status = 1;
				anim.SetTrigger("mid");			
			}else if(status==2){
				status = 1;
				anim.SetTrigger("mid");			
			}
		}	
		// Fires the hit animation whenever HP dropped since the previous call.
		if (oldhp > Current.TargetHP) {
			anim.SetTrigger("bit");
		}
		oldhp = Current.TargetHP;
	} 

	
}
