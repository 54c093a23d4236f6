/*
 * Drives a falling pickup. move shifts it on screen by d pixels while its downlength counter stays
 * at or above zero. When the counter would drop below zero, move clamps the shift, plays
 * "falldown" and updates MyButton's screen position. A press then opens it, or closes it if it is
 * a popup copy. destory marks the task done and spawns a popup copy from the "falldown" prefab
 * unless this object is already one.
 */
using UnityEngine;

public class FallDownClick: MonoBehaviour{
	Animator anim;
	int downlength;
	bool down;
	bool popup;
	
	void Start(){
		anim = GetComponent<Animator>();
		down = false;
	}
	
	public void pressDown(){
		if(down){
			anim.SetTrigger("open");
		}
		if(popup){
			anim.SetTrigger("close");
		}
		
	}
	
	public void pressUp(){
	}
	
	public void moveOut(){
	}
	
	public void destory(){
		if(!popup){
			// A caught bonus finishes the collect task.
			Current.taskFinish = true;
			GameObject fallGo = Resources.Load(PubData.OTHERS_PREFAB+"falldown", typeof(GameObject)) as GameObject;
			GameObject newFallGo = Instantiate(fallGo, new Vector3(0, 0, 0), transform.rotation) as GameObject;
			FallDownClick fdc = newFallGo.GetComponent<FallDownClick>();
			fdc.setPopup();
		}
		Destroy(gameObject);
	}
	
	public void setPopup(){
		popup = true;
	}
	
	public void setTop(int t){
		downlength = t;
	}
	
	/// <summary>
	/// Example: with downlength 5, move(-8) makes it -3; y first drops 8, then rises 3, a net 5 to
	/// the limit, and downlength becomes 0.
	/// </summary>
	public void move(int d){
		if(down){
			return;
		}
		downlength += d;
		bool dodown = false;
		Vector3 screenPos =WorldFunction.WorldToScreenPoint(transform.position);
		screenPos.y += d;
		//限制上边界
		
		if(downlength<0 ){
			screenPos.y -= downlength;
			downlength = 0;
			dodown = true;
			
		}
		transform.position = WorldFunction.ScreenPointToWorld(new Vector3(screenPos.x,screenPos.y,0));

		
		if(dodown){
			down = true;
			anim.SetTrigger("falldown");
			MyButton mb = transform.GetComponent<MyButton>();
			Vector3 positionInCamera = Camera.main.WorldToScreenPoint (transform.position);
			mb.setxy((int)positionInCamera.x,(int)positionInCamera.y);
			
		}
		
	}
}
