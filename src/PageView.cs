/*
 * Drives a horizontal paged scroller: Update runs a two-state touch machine that drags contentRect
 * sideways while a finger or mouse button is held, and on release picks a page-aligned target and
 * starts ContinueMove. ContinueMove eases contentRect to that target, then derives pageIndex from
 * it, enables or disables the two buttons and raises onPageEvent. Button clicks go through
 * SetPage, which computes a clamped target from a page number and restarts the same coroutine. A
 * new press stops any running ContinueMove, so a drag always takes over from a snap in progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public  class PageView : MonoBehaviour {
	public  float scrollTime=1;//滚动时间
	public	RectTransform pageRect;
	public	RectTransform contentRect;
	public	Button leftButton;
	public	Button rightButton;

	Vector2 deltaPosition;//单帧滑动偏移量
	Vector2 mousePosition=new Vector2();//电脑端用到的上一帧鼠标的位置

	/// <summary>
	/// Only NoTouch and every other value matter to Update: any non-NoTouch value counts as
	/// dragging.
	/// </summary>
	TouchStatus status;
	public FlipPageType flipPageType=FlipPageType.ByDir;

	int pageIndex;//0开始

	public PaveViewEvent onPageEvent;

	void Start(){
		status=TouchStatus.NoTouch;
		
		// scrollTime divides elapsed time in ContinueMove, so zero or negative values are replaced
		// with 1 second.
		if(scrollTime<=0){
			scrollTime=1;
		}

		pageIndex = 0;
		if (leftButton != null) {
			leftButton.onClick.AddListener(Left);
		}
		
		if (rightButton != null) {
			rightButton.onClick.AddListener(Right);
		}
		// Listeners get page 0 once at start, before any snap has run.
		onPageEvent.Invoke (pageIndex);
	}

	/// <summary>
	/// 点击的时候
	/// </summary>
	/// <returns><c>true</c>, if touch down was ised, <c>false</c> otherwise.</returns>
	bool IsTouchDown(){
		if (Input.touchSupported) {
			return Input.touchCount==1&&Input.GetTouch(0).phase==TouchPhase.Began;
		} else {
			return Input.GetButtonDown ("Fire1");
		}
		
	}
	
	/// <summary>
	/// 结束触摸
	/// </summary>
	/// <returns><c>true</c>, if touch up was ised, <c>false</c> otherwise.</returns>
	bool IsTouchUp(){
		if (Input.touchSupported) {
			
			TouchPhase phase=Input.GetTouch(0).phase;
			// On touch devices, a second finger, a lifted or cancelled finger, or a fresh Began
			// all end the drag.
			return Input.touchCount!=1 ||phase==TouchPhase.Began ||phase==TouchPhase.Canceled||phase==TouchPhase.Ended;
		} else {
			return Input.GetButtonUp ("Fire1");
		}
	}

	/// <summary>
	/// 得到手指滑行偏移量
	/// </summary>
	void CalculatePosition(){
		
		if (!Input.touchSupported) {
			
			Vector3 currentPosition=Input.mousePosition;
			// Update calls this before changing status, so on the press frame only the position is
			// recorded, and the first delta comes on the next frame from that recorded point.
			if(status==TouchStatus.DidTouch){//第一帧等于0
				deltaPosition=new Vector2(currentPosition.x-mousePosition.x,currentPosition.y-mousePosition.y);
			}
			mousePosition.x=currentPosition.x;
			mousePosition.y=currentPosition.y;
		}
	}

	/// <summary>
	/// 得到手指滑行偏移量
	/// </summary>
	/// <returns>The touch delta position.</returns>
	Vector2 GetTouchDeltaPosition(){
		if (Input.touchSupported) {
			return Input.GetTouch(0).deltaPosition;
		} else {
			return deltaPosition;
		}
		
	}
	
	/// <summary>
	/// 根据页码获得移动的目标位置
	/// </summary>
	/// <returns>The page target.</returns>
	/// <param name="pageIdx">Page idx.</param>
	Vector3 GetPageTarget(int pageIdx){
		// Clamps to the scrollable range: with page width 100 and content width 400, page 5 gives
		// -500 and is clamped to -300, page -1 gives 100 and is clamped to 0.
		float width=pageRect.rect.width;
		float target=-width*pageIdx;
		
		if(target>0){
			target=0;
		}else if(target<-contentRect.rect.width+pageRect.rect.width ){
			target=-contentRect.rect.width+pageRect.rect.width;
		}

		return  new Vector3(target,0,0);
	}

	/// <summary>
	/// 判断滑动到的位置是在第几页上
	/// </summary>
	/// <returns>The targe poiton by mid.</returns>
	Vector3 GetTargetPoitionByMid(){
		float width=pageRect.rect.width;
		float contentPosition=contentRect.localPosition.x;
		// Casting to int truncates toward zero, so remainder is positive only when content has
		// moved right past 0, and otherwise lies in (-width, 0].
		float remainder=contentPosition-(int)(contentPosition/width)*width;
		int page=0;

		if (remainder > 0) {//滑动过头了
			return Vector3.zero;
		} else if (contentPosition < -contentRect.rect.width + pageRect.rect.width) {//滑动过头了
			return  new Vector3(-contentRect.rect.width + pageRect.rect.width,0,0);
		}
		// Rounds to the nearer page: width 100 at x = -230 gives remainder -30 and page -2 (target
		// -200); at x = -260 remainder is -60, so page -3 (target -300).
		if(remainder>-width/2){
			page=(int)(contentPosition/width);
		}else{
			page=(int)(contentPosition/width)-1;
		}
		return new Vector3(page*width,0,0);
	}

	/// <summary>
	/// 根据移动方向判断滑动到的位置是在第几页上
	/// </summary>
	/// <returns>The targe poiton by dir.</returns>
	Vector3 GetTargetPoitionByDir(){
		float width=pageRect.rect.width;
		float contentPosition=contentRect.localPosition.x;
		// Computes the target exactly as GetTargetPoitionByMid does, by truncation and half-page
		// rounding.
		float remainder=contentPosition-(int)(contentPosition/width)*width;
		int page=0;

		if (remainder > 0) {//滑动过头了
			return Vector3.zero;
		} else if (contentPosition < -contentRect.rect.width + pageRect.rect.width) {//滑动过头了
			return  new Vector3(-contentRect.rect.width + pageRect.rect.width,0,0);
		}
		if(remainder>-width/2){
			page=(int)(contentPosition/width);
		}else{
			page=(int)(contentPosition/width)-1;
		}
		return new Vector3(page*width,0,0);
	}

	IEnumerator ContinueMove(Vector3 target){
		float startTime = Time.time;
		while (Vector3.Distance(target, contentRect.localPosition) > 1) {
			// Lerps from the current position each frame with t growing from 0 to 1 over
			// scrollTime, so movement eases out; the loop ends once within 1 unit.
			contentRect.localPosition =Vector3.Lerp(contentRect.localPosition,target, (Time.time - startTime) / scrollTime); 
			yield return null;
		}
		contentRect.localPosition=target;
		float pageWidth=pageRect.rect.width;
		// Target -300 with page width 100 gives pageIndex 3.
		pageIndex=(int)(-target.x/pageWidth);
		
		if (leftButton != null) {
			// With content 400 and page 100, maxIndex is 4, so leftButton, which advances the
			// page, is disabled on page 3.
			int maxIndex=(int)(contentRect.rect.width/pageRect.rect.width);
			leftButton.enabled =  pageIndex < maxIndex-1;
		}
		
		if (rightButton != null) {
			rightButton.enabled = pageIndex >0;
		}
		onPageEvent.Invoke (pageIndex);
		
	}

	/// <summary>
	/// 设置页码
	/// </summary>
	/// <param name="pageIdx">Page idx.从0开始.</param>
	public void SetPage(int pageIdx){
		// Started by name here and in Update, so stopping by name cancels a snap already running
		// before the new one starts.
		StopCoroutine ("ContinueMove");
		StartCoroutine ("ContinueMove", GetPageTarget (pageIdx));
	}

	/// <summary>
	/// 仅仅用于测试
	/// </summary>
	/// <returns>The set page.</returns>
	IEnumerator TestSetPage(){
		yield return new WaitForSeconds (2);
		SetPage(1);
		yield return new WaitForSeconds (2);
		SetPage(2);
		yield return new WaitForSeconds (2);
		SetPage(3);
		yield return new WaitForSeconds (2);
		SetPage(3);
		yield return new WaitForSeconds (2);
		SetPage(2);
		yield return new WaitForSeconds (2);
		SetPage(1);
		yield return new WaitForSeconds (2);
		SetPage(0);
		yield return new WaitForSeconds (2);
		SetPage(3);
	}
	
	int GetPage(){
		return pageIndex;
	}

	void Left(){
		// Left moves to the next page index and Right to the previous one.
		SetPage(GetPage()+1);
	}

	void Right(){
		SetPage(GetPage()-1);
	}

	// Update is called once per frame
	void Update () {
		CalculatePosition ();
		switch (status) {
		case TouchStatus.NoTouch:
			if(IsTouchDown()){
				status=TouchStatus.DidTouch;
				StopCoroutine ("ContinueMove");
			}
			break;
		default:
			if(IsTouchUp()){
				status=TouchStatus.NoTouch;
				
				// ByDir selects GetTargetPoitionByMid; any other value uses GetTargetPoitionByDir.
				Vector3 target=(flipPageType==FlipPageType.ByDir)?GetTargetPoitionByMid():GetTargetPoitionByDir();
				StartCoroutine ("ContinueMove",target);
			}else{
				Vector2 deltaVector2=GetTouchDeltaPosition();
				
				Vector3 deltaVector3=new Vector3();
				deltaVector3.x=deltaVector2.x;
				
				// Only the horizontal delta is applied, and to the world position, so vertical
				// drag is ignored.
				contentRect.position=contentRect.position+deltaVector3;
			}
			break;
		}
		
	}
}
