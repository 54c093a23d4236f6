/*
 * Turns its object into a screen-space button. Start sizes a rectangle around the object's screen
 * position. Each frame, once countDown is off, mouse presses inside the rectangle send pressDown
 * or pressUp, and leaving it while pressed sends moveOut; these go to the object's own components
 * along with matching Animator triggers.
 */
using UnityEngine;

public class MyButton : MonoBehaviour {
	const int offset=0;
	int index;
	Rect btn;
	Animator anim;

	// Use this for initialization
	void Start () {
		Vector3 v = Camera.main.WorldToScreenPoint(this.transform.position);
		if (this.transform.GetComponent<SpriteRenderer>() != null) {
			btn.width=this.transform.GetComponent<SpriteRenderer>().sprite.rect.width;
			btn.height=this.transform.GetComponent<SpriteRenderer>().sprite.rect.height;
		} else {
			btn.width=this.transform.GetComponent<BoxCollider2D>().size.x*PubData.CWIDTH;
			btn.height=this.transform.GetComponent<BoxCollider2D>().size.y*PubData.CHEIGHT;
		}
		btn.x = v.x - btn.width / 2;
		btn.y = v.y - btn.height / 2;
		anim = this.GetComponent<Animator>();
	}
	public void setxy(int x,int y){
		btn.x = x - btn.width / 2;
		btn.y = y - btn.height / 2;
	}
	// Update is called once per frame
	void Update () {
		if (!Current.countDown) {
			if (Input.GetMouseButtonUp (0) && btn.Contains (Input.mousePosition)) {
				index = 2;
				SendMessage ("pressUp", index);
				if (anim != null)
					anim.SetTrigger ("up");
			}
			if (Input.GetMouseButtonDown (0) && btn.Contains (Input.mousePosition)) {
				index = 1;
				SendMessage ("pressDown", index);
				if (anim != null)
					anim.SetTrigger ("down");

			}
			// index stays 1 after a press, so this fires once when the pointer leaves; setting it
			// to 3 stops repeats.
			if (index == 1 && !btn.Contains (Input.mousePosition)) {
				index = 3;
				SendMessage ("moveOut", index);
				if (anim != null)
					anim.SetTrigger ("up");
			}
		}
		
	}
	
}
