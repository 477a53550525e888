/*
 * Builds a horizontally scrolling thumbnail list and drives it from drags, presses, timed
 * auto-advance and received move commands. Initialize creates the component disabled and calls
 * setFrame, which lays out the scroll panel through the list object and prewarms the effect
 * controllers. Every move goes through listMove. It may forward the step count as a command and
 * shifts the wrapping pointer-dot index. It then either jumps the list at once or animates the
 * panel and dot frame by frame, and finally re-enables input unless isAuto is set. Subclasses fill
 * the empty virtual hooks for press handling, target selection and start/end work.
 */
using System.Collections;
using UnityEngine;
using Setting;
using Color = UnityEngine.Color;

public class ListModule:mObject{

	/// <summary>
	/// When true, a fast drag can move several items on release; when false every drag moves
	/// exactly one item.
	/// </summary>
	public bool allowMulti;
	protected PageController controller;
	protected string label;
	protected mScrollPanel scrollDesign;
	protected mDesign thumbDesign;
	protected Vector3 thumbGrid;
	/// <summary>
	/// When set, listMove leaves the component disabled after each move, so OnDrag and OnPress stay
	/// inert.
	/// </summary>
	public bool isAuto;
	protected string sound;
	
	public Transform parent;
	public Vector3 position;
	
	
	public GameObject target;
	public string functionName;
	
	public mList list;
	/// <summary>
	/// Item count captured at creation; below 1 makes nearly every method return at once.
	/// </summary>
	protected int Count;
	protected mDrag drag;
	protected UIPanel panel;
	
	protected GameObject scrollPanel;
	protected Transform scrollPanelTransform;

	public UISprite leftArrow;
	public UISprite rightArrow;
	
	public UISprite fgLeft;
	public UISprite fgRight;
	public UISprite clickFrame;
	
	public string targetID;
	
	public UIPanel InfomationPanel;
	public UILabel InfomationLabel;
	
	/// <summary>
	/// Touch position stored on press-down; a release within Setting.List.ClickMoveMax on both axes
	/// counts as a click.
	/// </summary>
	public Vector2 beforeClick;
	protected GameObject clickObj;
	protected Transform clickTfm;
	
	/// <summary>
	/// Selects which control flag gates input: Flag.Control.EnableWindow when true,
	/// Flag.Control.Enable otherwise.
	/// </summary>
	protected bool isWindow;
	public bool isMoveDisable;
	public bool isPlaying;
	/// <summary>
	/// Deadline for the next auto-advance step; Reset pushes it forward by durationTime.
	/// </summary>
	private float endTime;
	private float durationTime;
	
	////////////////////////////////////////////
	/// Point
	////////////////////////////////////////////
	protected GameObject pointer;
	protected UISprite[] points;
	protected UISprite nowPoint;
	
	protected Vector3 pointerPos;
	protected int pointerWidth;
	protected float pointerRange;
	/// <summary>
	/// Index of the highlighted dot; starts at Count - 1 and moves opposite to the sign of a move's
	/// count.
	/// </summary>
	protected int pointerSeq;
	/// <summary>
	/// Resting position of the highlight for pointerSeq; drag offsets are added to it, not
	/// accumulated.
	/// </summary>
	protected Vector3 nowPos;
	protected EffectController<MoveDirection> pointerMove;

	public EffectController<TouchAppear> Touch;
	public EffectController<MoveDirectionWizmList> ListMoveIn;
	public EffectController<Fade> ListInfomationPanelFadeIn;
	public EffectController<Fade> ListInfomationPanelFadeOut;
	public EffectController<ColorChange> ListInfomationPanelColor;
	
	
	/// <summary>
	/// Count becomes 0 when list or its data is null. The component starts disabled, so input is
	/// ignored until a listMove finishes with isAuto off.
	/// </summary>
	public static ListModule Initialize(GameObject target,string functionName , mList list ,mScrollPanel scrollDesign, mDesign thumbDesign ,Vector3 thumbGrid ,string sound ,Vector3 position ,Transform transform,PageController controller){
		GameObject obj = new GameObject();
		ListModule lm = obj.AddComponent<ListModule>();
		
		lm.controller = controller;
		
		lm.target = target;
		lm.functionName = functionName;
		lm.parent = transform;
		lm.position = position;
		lm.list = list;
		lm.Count = ((list != null && list.mData != null) ? list.mData.Count : 0);
		lm.scrollDesign = scrollDesign;
		lm.thumbDesign = thumbDesign;
		lm.thumbGrid = thumbGrid;
		lm.sound = sound;
		lm.enabled = false;
		lm.allowMulti = true;
		lm.setFrame();
		return lm;
	}
	
	protected virtual void setFrame(){
		if (Count < 1) {
			return;
		}
		// The panel stays transparent until setShow raises its alpha.
		panel.alpha = 0f;
		
		scrollPanel = mLayout.setScrollPanel(panel ,mScrollPanel.clone(scrollDesign ,scrollDesign.design.clone.set(transform).set(false)));
		scrollPanelTransform = scrollPanel.transform;
		// The drag tracker is seeded with the panel position before list.init moves the panel to
		// its starting spot.
		drag = new mDrag(scrollPanel.transform.localPosition);
		scrollPanel.transform.localPosition = list.init(gameObject ,thumbDesign.clone , scrollPanel.transform , thumbGrid ,sound);
		
		// Arrow buttons are wired only when a main key manager exists.
		if(mResource.MainKeyManager != null){
			if(leftArrow != null){
				ListModuleControlButton.Initialize(
					this,leftArrow.gameObject,
					ListModuleControlButton.Mode.Left
					,new Vector3(leftArrow.width,leftArrow.height,0)
				);
			}
			if(rightArrow!= null){
				ListModuleControlButton.Initialize(
					this,rightArrow.gameObject,
					ListModuleControlButton.Mode.Right
					,new Vector3(rightArrow.width,rightArrow.height,0)
				);
			}
		}
		
		// Items stay hidden until setShow.
		list.activeAll(false);
		
		Touch = EffectController<TouchAppear>.Prewarm(gameObject, "ListTouchAppear", new TouchAppear(0, Common.Effect.TouchEffectMax, Common.Effect.TouchEffectEnd, Common.Effect.LightEffectOnTime, Common.Effect.LightEffectOffTime, mTransform.EASETYPE.QUINT_OUT));
		ListMoveIn = EffectController<MoveDirectionWizmList>.Prewarm(gameObject, "ListMoveIn", new MoveDirectionWizmList(),EffectController.EffectOption.Manual);
		ListInfomationPanelFadeIn = EffectController<Fade>.Prewarm(gameObject, "ListInfomationPanelFadeIn", new Fade(), EffectController.EffectOption.Manual);
		ListInfomationPanelFadeOut = EffectController<Fade>.Prewarm(gameObject, "ListInfomationPanelFadeOut", new Fade(), EffectController.EffectOption.Manual);
		ListInfomationPanelColor = EffectController<ColorChange>.Prewarm(gameObject, "ListInfomationPanelColor", new ColorChange(), EffectController.EffectOption.Manual);
	}
	
	public virtual void setHide(){
		if (Count < 1) {
			return;
		}
	
		list.activeAll(false);
	}
	
	public virtual void setShow(){
		if (Count < 1) {
			return;
		}
	
		panel.alpha = 1f;
		list.activeAll(true);
		int count = getMoveCount();
		// isStart is true here, so this first move is never forwarded as a command; the step count
		// comes from getMoveCount, which is 0 in the base class.
		mResource.Thread.frameTask = listMove(true, mUtil.CalcListTime(Setting.List.AnimationTime,-count), count);
	}
	
	/// <summary>
	/// Negative count steps the list with list.next, positive with list.prev, and zero only settles
	/// the panel. animationTime at or below 0 jumps instantly instead of animating.
	/// </summary>
	public virtual IEnumerator listMove(bool isStart ,int animationTime ,int count){
		if (Count < 1) {
			yield break;
		}
	
		if(!isStart){
			// A real move is forwarded to the current page as a Move command, but not for start
			// moves or while the scene's isCommandRecv flag is set.
			if (count != 0) {
				if (mResource.CommandManager != null) {
					if (!mResource.Instance.scene.isCommandRecv) {
						if (controller != null) {
							if (controller.nowPage != null) {
								controller.nowPage.sendCommand(ModeData.ControlMode.Move ,count ,true);
							}
						}
					}
				}
			}
		}
		
		// The subclass start hook is queued as a frame task before the move itself runs.
		mResource.Thread.frameTask = inStartListMove(count ,isStart);
		
		int prevSeq = pointerSeq;
		
		if(nowPoint!= null){
			// Example: Count 5, pointerSeq 4, count -1 gives 4 - (-1) = 5, which wraps to dot 0.
			pointerSeq = getPointerSeq(prevSeq ,count);
			nowPos = points[pointerSeq].cachedTransform.localPosition;
		}
		
		if(animationTime <= 0){
			int pseq = pointerSeq;
			// One list step per unit of count, so count -2 calls list.next twice.
			for(int i=0;i<Mathf.Abs(count);i++){
				if(count < 0){
					list.next(false);
				}
				if(count > 0){
					list.prev(false);
				}
			}
			scrollPanelTransform.localPosition = list.panelPostion(list.now());
			if(nowPoint!= null){
				nowPoint.cachedTransform.localPosition = points[pseq].cachedTransform.localPosition;
			}
		}else{
			// ListMoveIn uses the Manual option, so the loop below advances it with c() every
			// frame until chk() reports it finished.
			ListMoveIn.Play(scrollPanel ,scrollPanelTransform , animationTime ,ListMoveIn.clone.set(drag.position ,list ,count ,mTransform.EASETYPE.QUINT_OUT) ,EffectController.TimeResource.Time);
			if(nowPoint!= null){
				if (pointerMove != null) {
					pointerMove.Play(nowPoint.cachedGameObject, nowPoint.cachedTransform, animationTime, pointerMove.clone.set(nowPoint.cachedTransform.localPosition,points[pointerSeq].cachedTransform.localPosition,mTransform.EASETYPE.QUINT_OUT) ,EffectController.TimeResource.Time);
				}
			}
			while(ListMoveIn.chk()){
				ListMoveIn.c();
				
				if(nowPoint!= null){
					pointerMove.c();
				}
				yield return null;
			}
		}
		// multi is cleared so the next drag computes its own step count.
		list.multi = 0;
		setTargetID();
		mResource.Thread.frameTask = inEndListMove(count ,isStart);
		// The coroutine can outlive the component; Unity's destroyed-object check stops it
		// re-enabling a dead one.
		if (this != null) {
			if (!isAuto) {
				enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Moves the panel horizontally with the touch, clamped to the list's grid bounds, slides the
	/// highlight to match, and decides which transition a release will trigger.
	/// </summary>
	void OnDrag(Vector2 delta){
		
		if (Count < 1) {
			return;
		}
		if (isMoveDisable){
			return;
		}
		if(!enabled){
			return;
		}
		if(!isWindow){
			if(!mResource.Status.chk(Flag.Control.Enable)) {
				return;
			}
		} else {
			if(!mResource.Status.chk(Flag.Control.EnableWindow)) {
				return;
			}
		}
		mControl.drag();
		// Dragging postpones auto-advance by pushing the deadline forward.
		Reset();

		list.isDrag = true;
		drag.dragRangeX (UICamera.lastTouchPosition.x ,list.gridMoveMinX() ,list.gridMoveMaxX());
		
		scrollPanelTransform.localPosition = new Vector3(drag.position.x ,scrollPanelTransform.localPosition.y ,scrollPanelTransform.localPosition.z);
		
		if(nowPoint!= null){
			// The highlight moves toward dot pointerSeq - 1 when the panel offset is negative,
			// toward pointerSeq + 1 otherwise, scaled by the offset's magnitude.
			if (list.PositionX(scrollPanelTransform.localPosition.x) < 0) {
				nowPoint.cachedTransform.localPosition = nowPos + new Vector3(Mathf.Abs(list.PositionX(scrollPanelTransform.localPosition.x)) * getPointerRange(pointerSeq ,1),0,0);
			} else {
				nowPoint.cachedTransform.localPosition = nowPos + new Vector3(Mathf.Abs(list.PositionX(scrollPanelTransform.localPosition.x)) * getPointerRange(pointerSeq ,-1),0,0);
			}
		}

		
		// A transition is armed only when drag direction and offset side agree, the distance
		// exceeds AnimationMoveMin and checkRange allows it. When only those inner checks fail,
		// the previous transition stays. Any other direction combination resets it to NONE.
		if(list.PositionX(scrollPanelTransform.localPosition.x) < 0  && delta.x > 0){
			if (list.DistanceX (scrollPanelTransform.localPosition.x) > Setting.List.AnimationMoveMin) {
				if (list.checkRange(mList.TRANSITION.PREV)) {
					list.isFlick = true;
					list.transition = mList.TRANSITION.PREV;
				}
			}
		}else if(list.PositionX(scrollPanelTransform.localPosition.x) > 0 && delta.x < 0){
			if (list.DistanceX (scrollPanelTransform.localPosition.x) > Setting.List.AnimationMoveMin) {
				if (list.checkRange(mList.TRANSITION.NEXT)) {
					list.isFlick = true;
					list.transition = mList.TRANSITION.NEXT;
				}
			}
		}else{
			list.transition = mList.TRANSITION.NONE;
		}
		if (allowMulti) {
			// Example: when |delta.x| is 2.4 times MultiAnimationMove, rounding gives 2, plus one
			// is 3, passed through mUtil.range with bounds 0 and 10.
			list.multi = mUtil.range(Mathf.RoundToInt(Mathf.Abs(delta.x) / Setting.List.MultiAnimationMove) + 1 ,0 ,10);
		} else {
			list.multi = 1;
		}
	}
	
	void OnPress(bool isDown){
		// Drag origin reset and auto-advance postponement run before any guard, so even ignored
		// presses apply them.
		drag.reset (scrollPanelTransform.localPosition);
		drag.OnPress(UICamera.lastTouchPosition);
		Reset();

		
		if (Count < 1) {
			return;
		}
		if(!enabled){
			return;
		}
		if(!isWindow){
			if(!mResource.Status.chk(Flag.Control.Enable)) {
				return;
			}
		} else {
			if(!mResource.Status.chk(Flag.Control.EnableWindow)) {
				return;
			}
		}
		
		if(isDown){
			PressDown();
		}else{
			PressUp();
		}
		
		// A release after a drag moves -multi for NEXT, +multi for PREV, or 0 to snap back for
		// NONE. A snap-back that ends near beforeClick also counts as a click.
		if(mResource.Status.chk("OnDrag") && !isDown){
			if(list.transition == mList.TRANSITION.NEXT){
				mResource.Thread.frameTask = listMove(false, mUtil.CalcListTime(Setting.List.AnimationTime,list.multi), -list.multi);
			}
			if(list.transition == mList.TRANSITION.PREV){
				mResource.Thread.frameTask = listMove(false, mUtil.CalcListTime(Setting.List.AnimationTime,list.multi), list.multi);
			}
			if(list.transition == mList.TRANSITION.NONE){
				mResource.Thread.frameTask = listMove(false, mUtil.CalcListTime(Setting.List.AnimationTime,list.multi), 0);
				if(Mathf.Abs((UICamera.lastTouchPosition.x - beforeClick.x)) < Setting.List.ClickMoveMax){
					if(Mathf.Abs((UICamera.lastTouchPosition.y - beforeClick.y)) < Setting.List.ClickMoveMax){
						setProcessUp();
					}
				}
			}
			list.isFlick =false;
			list.transition = mList.TRANSITION.NONE;
		}else{
			// Without a drag and with no animation running, a near-still release is a click, and a
			// press records beforeClick and runs the press-down hook.
			if(!isDown && !mResource.Status.anime()){
				if(Mathf.Abs((UICamera.lastTouchPosition.x - beforeClick.x)) < Setting.List.ClickMoveMax){
					if(Mathf.Abs((UICamera.lastTouchPosition.y - beforeClick.y)) < Setting.List.ClickMoveMax){
						setProcessUp();
						list.isFlick =false;
						list.isDrag = false;
					}
				}
			}else if(isDown && !mResource.Status.anime()){
				list.isFlick =false;
				list.isDrag = false;
				beforeClick = UICamera.lastTouchPosition;
				setProcessDown();
			}
		}
		
		mControl.drag(isDown);
	}
	
	/// <summary>
	/// Runs as a frame task just before the list moves; the base does nothing.
	/// </summary>
	public virtual IEnumerator inStartListMove(int count ,bool isStart){
		yield break;
	}
	
	/// <summary>
	/// Runs after a move completes, after setTargetID; the base does nothing.
	/// </summary>
	public virtual IEnumerator inEndListMove(int count ,bool isStart){
		yield break;
	}
	
	public virtual IEnumerator sendMessageProcess(){
		yield break;
	}
	
	public virtual void setProcessDown(){
		
	}
	
	public virtual void setProcessUp(){
		
	}
	
	public virtual void PressDown(){
		
	}
	
	public virtual void PressUp(){
		
	}
	
	public virtual void setClickFrame(){
	
	}
	
	public virtual void unsetClickFrame(){
	
	}
	
	/// <summary>
	/// Number of steps setShow moves on first show; 0 here means no shift.
	/// </summary>
	protected virtual int getMoveCount(){
		return 0;
	}
	
	/// <summary>
	/// Called after every move once multi is cleared.
	/// </summary>
	protected virtual void setTargetID(){
		
	}
	
	/// <summary>
	/// Hides the arrows and blocks dragging; presses are still handled.
	/// </summary>
	public void setMoveDisable(){
		if (leftArrow != null) {
			leftArrow.cachedGameObject.SetActive(false);
		}
		if (rightArrow != null) {
			rightArrow.cachedGameObject.SetActive(false);
		}
		isMoveDisable = true;
	}
	
	/// <summary>
	/// In landscape, Common.LandscapeOffset is subtracted; portrait returns the input unchanged.
	/// </summary>
	protected Vector3 setAreaOffset(Vector3 input){
		if(!mResource.Instance.scene.isLandscape){
			return input;
		}
		return input - Common.LandscapeOffset;
	}
	
	/// <summary>
	/// Every time seconds without a Reset, one list.next step runs at twice AnimationTime; Stop or
	/// OnDestroy ends the loop after the current wait.
	/// </summary>
	public void Play(float time){
		isPlaying = true;
		durationTime = time;
		endTime = mResource.Time.time + time;
		StartCoroutine(PlayProcess(time));
	}
	
	/// <summary>
	/// The waits re-read endTime each frame, so Reset from a drag or press lengthens the current
	/// interval.
	/// </summary>
	private IEnumerator PlayProcess(float time){
		while(endTime > mResource.Time.time){
			yield return null;
		}
		while(isPlaying){
			endTime = mResource.Time.time + time;
			mResource.Thread.main = listMove(false ,Setting.List.AnimationTime * 2 ,-1);
			while(endTime > mResource.Time.time){
				yield return null;
			}
			yield return null;
		}
	}
	
	public void Reset(){
		endTime = mResource.Time.time + durationTime;
	}
	
	public void Stop(){
		isPlaying = false;
	}
	
	private void OnDestroy()
	{
		isPlaying = false;
	}
	
	/// <summary>
	/// Builds a row of dots spanning width, centred on position, with the highlight on the last
	/// dot.
	/// </summary>
	public virtual void createPointer(Vector3 position ,int width){
		if (Count < 1) {
			return;
		}

		this.pointerPos = position;
		this.pointerWidth = width;
		
		pointer = mLayout.setObject(Setting.List.Pointer.Design.clone.set(transform).set(pointerPos));
		float widthDiv2 = (float)width / 2.0f;
		// Dots are spaced evenly across the width. For example, width 200 with 5 items gives a
		// spacing of 50, so dots sit at -100, -50 … 100. A Count of exactly 1 uses no spacing.
		this.pointerRange = (Count > 1) ? (float)width / (float)(Count - 1) : 0f;
		points = new UISprite[Count];
		for (int i = 0; i < Count; i++) {
			points[i] = mLayout.setSprite(Setting.List.Pointer.Point.clone.set(pointer.transform).add(new Vector3(-widthDiv2 + (pointerRange * i) ,0 ,0)));
		}
		
		pointerSeq = Count - 1;
		nowPoint = mLayout.setSprite(Setting.List.Pointer.PointPos.clone.set(pointer.transform).set(points[pointerSeq].transform.localPosition));
		this.nowPos = nowPoint.cachedTransform.localPosition;
		pointerMove = EffectController<MoveDirection>.Prewarm(gameObject, "ListPointerMove", new MoveDirection(), EffectController.EffectOption.Manual);
	}
	
	/// <summary>
	/// Returns now - next wrapped into 0..Count-1; for example Count 5, now 0, next 2 gives -2,
	/// which becomes 3.
	/// </summary>
	public int getPointerSeq(int now ,int next){
		int seq = now - next;
		while(seq < 0){
			seq += Count;
		}
		for(;seq >= Count;seq -= Count);
		
		return seq;
	}
	
	/// <summary>
	/// Example: width 200 with 5 items, prev 2, next -1 reaches dot 3, returning 50.
	/// </summary>
	public float getPointerRange(int prev ,int next){
		return points[getPointerSeq(prev,next)].cachedTransform.localPosition.x - points[prev].cachedTransform.localPosition.x;
	}
	
	/// <summary>
	/// Stores id in PlayerPrefs under the SHA-256 of "ListModulePosition_" plus ModuleID;
	/// getPosition reads the same key or returns def.
	/// </summary>
	public void setPosition(string ModuleID ,string id){
		PlayerPrefs.SetString(mUtil.sha256("ListModulePosition_" + ModuleID),id);
	}
	
	public string getPosition(string ModuleID ,string id , string def){
		if(PlayerPrefs.HasKey(mUtil.sha256("ListModulePosition_" + ModuleID))){
			return PlayerPrefs.GetString(mUtil.sha256("ListModulePosition_" + ModuleID));
		}
		return def;
	}

	/// <summary>
	/// Only Move commands with a nonzero _Value act; the value becomes listMove's count, so its
	/// sign picks the direction.
	/// </summary>
	public virtual void setCommand(mCommandManager.Command command){
		if (command.controlCommand != ModeData.ControlMode.Move) {
			return;
		}
		if (!command.data.ContainsKey("_Value")) {
			return;
		}
		if ((int)command.data["_Value"] == 0) {
			return;
		}
		mResource.Thread.main = listMove(false ,Setting.List.AnimationTime ,(int)command.data["_Value"]);
	}

}
