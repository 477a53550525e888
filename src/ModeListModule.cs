/*
 * Drives a horizontally looping mode selector. Taps in the left or right edge zones animate the
 * list by one step, and a tap in the middle confirms the current entry and sends its data to a
 * target object by message name. When a move ends, the current entry's ID is saved under
 * "ModeList" plus the object name, and getMoveCount reads it back to pick the starting entry.
 * Initialize sets every field before calling setFrame, which reads them, and leaves the component
 * disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class ModeListModule : ListModule {
  public ModeListModule() {}

  public static ModeListModule Initialize(GameObject target, string functionName, int count, ModeList list, mScrollPanel scrollDesign, mDesign thumbDesign, Vector3 thumbGrid, string sound, Vector3 position, Transform transform, PageController controller) {
    GameObject obj = new GameObject();
    ModeListModule module = obj.AddComponent<ModeListModule>();

    module.controller = controller;
    module.target = target;
    module.functionName = functionName;
    module.parent = transform;
    module.position = position;
    module.list = list;
    module.Count = count;
    module.scrollDesign = scrollDesign;
    module.thumbDesign = thumbDesign;
    module.thumbGrid = thumbGrid;
    module.sound = sound;
    module.enabled = false;
    module.allowMulti = false;

    module.setFrame();

    return module;
  }

  protected override void setFrame(){
    // With fewer than one entry nothing is built, so panel, arrows and clickFrame stay unset.
    if(Count < 1) return;
    panel = mLayout.setPanel(gameObject, Setting.ModeList.Design.clone.set(parent).set(position));

    rightArrow = mLayout.setSprite(Setting.ModeList.RightArrow.clone.set(transform).set(0));
    leftArrow = mLayout.setSpriteAttribute(mLayout.SpriteType.None, UIBasicSprite.Flip.Horizontally, mLayout.setSprite(Setting.ModeList.LeftArrow.clone.set(transform).set(0)));

    base.setFrame();

    clickFrame = mLayout.setSprite(Setting.ModeList.Select.clone.set(scrollPanel.transform).set(0));

    // The Enter control button is created only when a key manager is present, and it is sized to
    // match the selection frame.
    if(mResource.MainKeyManager != null){
      ListModuleControlButton.Initialize(this, mLayout.setObject("KeyManager", transform, new Vector3(0f, -100f, 0f), Vector3.one), ListModuleControlButton.Mode.Enter, new Vector3(clickFrame.width, clickFrame.height, 0f));
    }

    Touch.effect.set(clickFrame);

    createPointer(new Vector3(0f, -225f, 0f), 250);
  }

  public override IEnumerator inStartListMove(int count, bool isStart) {
    // A zero-step move leaves the frame and arrows as they are; any real move hides both arrows
    // and the frame during the animation.
    if(count != 0){
      unsetClickFrame();
      leftArrow.alpha = 0f;
      rightArrow.alpha = 0f;
    }
    yield break;
  }

  public override IEnumerator inEndListMove(int count, bool isStart) {
    // Unity reports a destroyed component as equal to null, so the coroutine ends here if the
    // module was destroyed during the move.
    if(this == null) yield break;
    // Restores the arrow colours highlighted by setProcessDown.
    leftArrow.color = Setting.ModeList.LeftArrow.color;
    rightArrow.color = Setting.ModeList.RightArrow.color;

    setPosition("ModeList" + name, ((ModeList)list).get().ID);
  }

  public override void setProcessDown() {
    Vector3 pos = setAreaOffset(mLayout.input());

    // X at or left of LeftMoveX counts as the left arrow, and X at or right of RightMoveX as the
    // right arrow; anything between is the item itself. setProcessUp and PressDown use the same
    // split.
    if(pos.x <= Setting.ModeList.LeftMoveX){
      leftArrow.color = Setting.ModeList.ClickArrowColor;
    }else if(pos.x >= Setting.ModeList.RightMoveX){
      rightArrow.color = Setting.ModeList.ClickArrowColor;
    }else{
      //Nothing
    }
  }

  public override void setProcessUp() {
    Vector3 pos = setAreaOffset(mLayout.input());

    if(pos.x <= Setting.ModeList.LeftMoveX){
      // The left zone moves by +1 and the right zone by -1; neither moves while a flick, a drag or
      // a move lock is active.
      if(!list.isFlick && !list.isDrag && !isMoveDisable){
        mResource.Thread.frameTask = listMove(false, Setting.List.AnimationTime, 1);
      }
    }else if(pos.x >= Setting.ModeList.RightMoveX){
      if(!list.isFlick && !list.isDrag && !isMoveDisable){
        mResource.Thread.frameTask = listMove(false, Setting.List.AnimationTime, -1);
      }
    }else{
      unsetClickFrame();
      // Confirming ignores isMoveDisable but still waits out an active flick or drag.
      if(!list.isFlick && !list.isDrag){
        mResource.Audio.audioPlay(controller.sClick());
        mResource.Thread.fixedTask = sendMessageProcess();
      }
    }
  }
  public override void PressDown() {
    Vector3 pos = setAreaOffset(mLayout.input());
    if(pos.x <= Setting.ModeList.LeftMoveX){
      // Arrow zones clear clickObj so PressUp does not undo an offset that was never applied.
      clickObj = null;
    }else if(pos.x >= Setting.ModeList.RightMoveX){
      clickObj = null;
    }else{
      setClickFrame();
      clickObj = ((ModeList)list).get().item.obj;
      clickTfm = clickObj.transform;
      // PressUp subtracts the same PressedMove, so each PressDown on the item needs exactly one
      // PressUp to bring it back to rest.
      clickTfm.localPosition += Setting.Page.PressedMove;
    }
  }
  public override void PressUp() {
    if(clickObj == null) return;
    clickTfm.transform.localPosition -= Setting.Page.PressedMove;
  }

  public override IEnumerator sendMessageProcess() {
    // Waits frame by frame until no animation is running, so the message goes out after the
    // current movement.
    while(mResource.Status.anime()){
      yield return Setting.Main.AnimationWait;
    }
    target.SendMessage(functionName, ((ModeList)list).get().data);
  }

  public override void setClickFrame() {
    clickFrame = ((ModeList)list).get().item.click;
    clickFrame.cachedGameObject.SetActive(true);
    Touch.Play(clickFrame.cachedGameObject, clickFrame.cachedTransform, 1000L, Touch.effect.set(clickFrame), EffectController.EffectOption.Disable);
  }

  public override void unsetClickFrame() {
    if(clickFrame == null) return;
  }

  protected override int getMoveCount() {
    int count = 0;

    // The target falls back in order: first the fixed play-vs-music-select mode, then a saved
    // position, then an InitMode value if one is set, with the last one winning.
    targetID = "" + ModeData.Mode.Play_VS_MusicSelect.ToString();
    targetID = getPosition("ModeList" + name, ((ModeList)list).get().ID, targetID);

    if(mResource.Mode.isGetNow("InitMode")){
      targetID = mResource.Mode.now<string>("InitMode", targetID);
    }

    if(((ModeList)list).ContainsKey(targetID)){
      // Steps backward at least ListMinMove times, then keeps going until the entry at that offset
      // has targetID, giving up past LoopCount. For example, with ListMinMove 3 and the target at
      // offset -5, count runs to -3, fails the match at -3 and -4, and stops at -5.
      while(count > -Setting.List.ListMinMove || ((ModeList)list).get(count).ID != targetID){
        count--;
        if(count < -Setting.List.LoopCount) break;
      }
    }else{
      // An ID that is not in the list just moves the minimum number of steps.
      count = -Setting.List.ListMinMove;
    }
    return mUtil.low(count, -((ModeList)list).mData.Count*2);
  }
}
