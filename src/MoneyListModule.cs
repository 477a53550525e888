/*
 * Builds a scrollable shop list of prizm packs from the store items the Unibill biller reports,
 * and runs purchases through the biller's events. Initialize lays out the view and subscribes to
 * four static biller events. setData then builds one box per item and disables packs that would
 * exceed the prizm cap, and setShow restores the saved scroll position. A tap reaches setPurchase,
 * which blocks the window, shows a loading overlay and starts the purchase; the biller's event
 * handlers later release that state.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SimpleJSON;
using Unibill;
using Unibill.Impl;

public class MoneyListModule : mObject {
  protected mScrollPanel scrollDesign;
  /// <summary>
  /// Snapshot of the store's items taken in setFrame; setData builds boxes from it and setPurchase
  /// looks IDs up in it.
  /// </summary>
  private PurchasableItem[] items;

  public UIDragScrollView scrollPanel;

  public Transform parent;
  public Vector3 position;

  protected GameObject target;
  protected string functionID;

  /// <summary>
  /// Set while onPurchased hands a receipt on, so a repeated completion event arriving during that
  /// call is dropped.
  /// </summary>
  protected bool inPurchase = false;

  protected WindowController controller;

  /// <summary>
  /// Random 16-character code, generated anew for each purchase and sent along with it.
  /// </summary>
  protected string developerPayload;

  /// <summary>
  /// Once showError runs this stays true, and setPurchase then ignores further taps.
  /// </summary>
  public bool isError;

  public MoneyListModule() {}

  public static MoneyListModule Initialize(GameObject target, string functionID, mScrollPanel scrollDesign, Transform transform, Vector3 position, WindowController controller) {
    GameObject obj = new GameObject();
    MoneyListModule module = obj.AddComponent<MoneyListModule>();

    module.scrollDesign = scrollDesign;

    module.target = target;
    module.functionID = functionID;

    module.parent = transform;
    module.position = position;

    module.controller = controller;

    module.setFrame();

    return module;
  }

  public static MoneyListModule Initialize(ItemData data, mScrollPanel scrollDesign, Transform transform, Vector3 position, WindowController controller) {
    return Initialize(null, null, scrollDesign, transform, position, controller);
  }

  protected virtual void setFrame() {
    mLayout.setObject(gameObject, Setting.Common.ScrollDesign.clone.set(position).set(parent));

    // These events are static, so they keep this instance reachable until setExit removes the same
    // four handlers.
    Unibiller.onBillerReady += onBillerReady;
    Unibiller.onTransactionsRestored += onTransactionsRestored;
    Unibiller.onPurchaseFailed += onFailed;
    Unibiller.onPurchaseCompleteEvent += onPurchased;

    if(!Unibiller.Initialised) Unibiller.Initialise();

    items = Unibiller.AllPurchasableItems;
    scrollPanel = mLayout.setDragScrollView(mScrollPanel.clone(scrollDesign, scrollDesign.panelDesign.clone.set(transform) , scrollDesign.design.clone, mScrollBar.clone(scrollDesign.scrollBar, scrollDesign.scrollBar.design.clone.set(transform))).set(Setting.Flag.Control.EnableWindow));
    // Raising the panel depth by 605 draws the list above the surrounding window's panels.
    scrollPanel.scrollView.panel.depth += 605;
  }

  public void setData() {
    // No boxes are built while there are no items or while the biller has reported errors.
    if(items == null || items.Length < 1 || Unibiller.Errors.Length > 0) return;
    int count = 0;
    foreach(PurchasableItem item in items){
      // Maps each known ID to the number of prizm it grants; any other ID keeps 1.
      int amount = 1;
      if(item.Id == "prizm001"){
        amount = 1;
      }
      if(item.Id == "prizm003"){
        amount = 3;
      }
      if(item.Id == "prizm005"){
        amount = 5;
      }
      if(item.Id == "prizm010"){
        amount = 10;
      }
      if(item.Id == "prizm020"){
        amount = 20;
      }
      if(item.Id == "prizm030"){
        amount = 30;
      }
      if(item.Id == "prizm050"){
        amount = 50;
      }
      if(item.Id == "prizm100"){
        amount = 100;
      }
      // Each box is given this object, the "setPurchase" name and the item ID, which matches the
      // signature of setPurchase(string id), along with the store's localised price.
      ItemBoxModule module = ItemBoxModule.Initialize(0, gameObject, "setPurchase", ItemBoxModule.Mode.Prizm, item.Id, amount, item.localizedPriceString, Setting.ColorSet.Red.c, scrollPanel.transform, new Vector3(400f, 640f, 0f), false).set(scrollPanel);
      bool isDisable = false;

      // A pack is disabled when buying it would push paid plus free prizm above maxPrizm. For
      // example, with 80 paid, 15 free and a cap of 100, prizm010 gives 105 and is disabled, while
      // prizm005 gives exactly 100 and stays enabled.
      if(item.Id == "prizm001" && mResource.User.prizm_charge + mResource.User.prizm_free + 1 > mResource.User.maxPrizm){
        isDisable = true;
      }
      if(item.Id == "prizm003" && mResource.User.prizm_charge + mResource.User.prizm_free + 3 > mResource.User.maxPrizm){
        isDisable = true;
      }
      if(item.Id == "prizm005" && mResource.User.prizm_charge + mResource.User.prizm_free + 5 > mResource.User.maxPrizm){
        isDisable = true;
      }
      if(item.Id == "prizm010" && mResource.User.prizm_charge + mResource.User.prizm_free + 10 > mResource.User.maxPrizm){
        isDisable = true;
      }
      if(item.Id == "prizm020" && mResource.User.prizm_charge + mResource.User.prizm_free + 20 > mResource.User.maxPrizm){
        isDisable = true;
      }
      if(item.Id == "prizm030" && mResource.User.prizm_charge + mResource.User.prizm_free + 30 > mResource.User.maxPrizm){
        isDisable = true;
      }
      if(item.Id == "prizm050" && mResource.User.prizm_charge + mResource.User.prizm_free + 50 > mResource.User.maxPrizm){
        isDisable = true;
      }
      if(item.Id == "prizm100" && mResource.User.prizm_charge + mResource.User.prizm_free + 100 > mResource.User.maxPrizm){
        isDisable = true;
      }

      if(isDisable){
        module.setDisable();
      }

      count++;
    }

    // Sizes the scroll view for the count read from the SeqCount mode value, which is given
    // items.Length.
    mLayout.setDragScrollView(scrollPanel, mResource.Mode.now<int>("SeqCount", items.Length), scrollDesign, new Vector3(0f, 0f, 0f));
  }

  public void setShow() {
    // Runs adjustPosition as a scheduled frame task rather than inline.
    mResource.Thread.frameTask = adjustPosition();
  }

  public IEnumerator adjustPosition() {
    yield return StartCoroutine(mLayout.startDragScrollView(scrollPanel));
    // A saved position restores X and Y, the vertical clip offset and the clip centre, keeping the
    // clip region's other components unchanged.
    if(mResource.Asset.data.ContainsKey("ListPositionX_Prizm")){
      yield return StartCoroutine(mLayout.startDragScrollView(scrollPanel, new Vector3((float)mResource.Asset.data["ListPositionX_Prizm"], (float)mResource.Asset.data["ListPositionY_Prizm"], 0f), new Vector3(0f, (float)mResource.Asset.data["ListOffset_Prizm"], 0f), new Vector4(scrollPanel.scrollView.panel.baseClipRegion.x, (float)mResource.Asset.data["ListCenter_Prizm"], scrollPanel.scrollView.panel.baseClipRegion.z, scrollPanel.scrollView.panel.baseClipRegion.w)));
    }
    // recPosition is hooked only after the restore finishes, so from then on each stop of the list
    // saves its place.
    scrollPanel.scrollView.onStoppedMoving += recPosition;
  }

  public void recPosition() {
    // Because this method writes all four keys together, checking the X key alone stands for all
    // four.
    if(mResource.Asset.data.ContainsKey("ListPositionX_Prizm")){
      mResource.Asset.data["ListPositionX_Prizm"] = scrollPanel.scrollView.transform.localPosition.x;
      mResource.Asset.data["ListPositionY_Prizm"] = scrollPanel.scrollView.transform.localPosition.y;
      mResource.Asset.data["ListOffset_Prizm"] = scrollPanel.scrollView.panel.clipOffset.y;
      mResource.Asset.data["ListCenter_Prizm"] = scrollPanel.scrollView.panel.baseClipRegion.y;
    }else{
      mResource.Asset.data.Add("ListPositionX_Prizm", scrollPanel.scrollView.transform.localPosition.x);
      mResource.Asset.data.Add("ListPositionY_Prizm", scrollPanel.scrollView.transform.localPosition.y);
      mResource.Asset.data.Add("ListOffset_Prizm", scrollPanel.scrollView.panel.clipOffset.y);
      mResource.Asset.data.Add("ListCenter_Prizm", scrollPanel.scrollView.panel.baseClipRegion.y);
    }

    // The same four values are also written into Mode state.
    mResource.Mode.set("ListPositionX_Prizm", scrollPanel.scrollView.transform.localPosition.x);
    mResource.Mode.set("ListPositionY_Prizm", scrollPanel.scrollView.transform.localPosition.y);
    mResource.Mode.set("ListOffset_Prizm", scrollPanel.scrollView.panel.clipOffset.y);
    mResource.Mode.set("ListCenter_Prizm", scrollPanel.scrollView.panel.baseClipRegion.y);
  }

  public static void deletePosition(Type type) {
    // Removes Mode entries whose keys are the position key names followed by the type's name.
    mResource.Mode.delete("ListPositionX_Prizm" + type.ToString());
    mResource.Mode.delete("ListPositionY_Prizm" + type.ToString());
    mResource.Mode.delete("ListOffset_Prizm" + type.ToString());
    mResource.Mode.delete("ListCenter_Prizm" + type.ToString());
  }

  public void setPurchase(string id) {
    if(isError) return;

    // Window input is blocked and the loading overlay shown before the item is looked up.
    mResource.Instance.DisableWindow();

    mResource.Loading.show(Localization.Get("BaughtProcess"), "BaughtProcess", true, false);
    developerPayload = mUtil.GenerateCode(16);
		foreach (var p in items ){
			// On a match, the purchase flag is set and the purchase starts; the result comes back
			// through onPurchased or onFailed.
			if (p.Id.Equals( id )) {
        Debug.Log("Click" + id);
        mResource.Status.set(Setting.Flag.Process.PurchaseProcess);
        Unibiller.initiatePurchase(p, developerPayload );
				return;
			}
		}
    // No item had this ID, so the overlay is hidden again.
    mResource.Loading.hidden(false, false);
  }

  private void onBillerReady(UnibillState state) {
    Debug.Log("onBillerReady:" + state);
    // Once the biller reports ready, window input and the overlay are released.
    mResource.Instance.EnableWindow();
    mResource.Loading.hidden(false, false);
  }

  private void onTransactionsRestored (bool success) {
    Debug.Log("Transactions restored.");
    // The overlay and the purchase flag are cleared whether or not the restore succeeded.
    mResource.Loading.hidden(false, false);
    mResource.Status.unset(Setting.Flag.Process.PurchaseProcess);
  }

  private void onPurchased(PurchaseEvent e) {
    Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
    Debug.Log(string.Format ("{0} has now been purchased {1} times.",
    e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
    if(inPurchase) return;

    controller.setBackground();
    // Depth derives from the blackout design's z. For example, with z at -100 the depth becomes
    // 100 - 5 = 95.
    scrollPanel.scrollView.panel.depth = (int)(-Setting.BlackOut.Design.position.z - 5f);
    inPurchase = true;

    // The receipt is JSON whose "json" field is itself a JSON string, so it is decoded twice
    // before the inner dictionary is passed on.
    Dictionary<string, System.Object> dic = (Dictionary<string, System.Object>)Unibill.Impl.MiniJSON.jsonDecode(e.Receipt);
    Dictionary<string, System.Object> dic2 = (Dictionary<string, System.Object>)Unibill.Impl.MiniJSON.jsonDecode((string)dic["json"]);
    // Calling showError here only creates its iterator; none of its body runs unless
    // chkItemAndroid iterates or starts it.
    mResource.chkItemAndroid(target, functionID, e.PurchasedItem.LocalId, dic2, showError(Localization.Get("PrizmPurchaseError")), true);
    inPurchase = false;
  }

  public IEnumerator showError(string text) {
    // Only the first error is shown; later calls end at once.
    if(isError) yield break;
    isError = true;

    controller.Close();
    // Waits one frame at a time until the controller is destroyed or hidden, then shows the error
    // window.
    while(controller != null && controller.gameObject != null && controller.gameObject.activeSelf){
      yield return null;
    }
    mResource.Instance.Enable();

    WindowController.Init("InputError", new ErrorWindow(mResource.Instance.gameObject, "close", Localization.Get("ERROR"), Localization.Get(text), new mButton("Close", Localization.Get("CLOSE"))), WindowController.WindowOption.Show);
    yield return null;
  }

  private void onFailed (PurchaseFailedEvent e) {
    Debug.Log("Purchase failed: " + e.PurchasedItem.Id + e.PurchasedItem.ToString());
    // Undoes the blocking done in setPurchase so the list can be used again.
    mResource.Instance.EnableWindow();
    mResource.Loading.hidden(false, false);
    mResource.Status.unset(Setting.Flag.Process.PurchaseProcess);
  }

  public void setExit() {
    // Removes the four static handlers added in setFrame; OnDestroy removes only the recPosition
    // handler.
    Unibiller.onBillerReady -= onBillerReady;
    Unibiller.onTransactionsRestored -= onTransactionsRestored;
    Unibiller.onPurchaseFailed -= onFailed;
    Unibiller.onPurchaseCompleteEvent -= onPurchased;
  }

  private void OnDestroy() {
    // Hides the loading overlay even if the object is destroyed mid-purchase.
    mResource.Loading.hidden(false, false);

    // scrollPanel is null if setFrame never completed, and then there is no recPosition handler to
    // remove.
    if(scrollPanel == null) return;

    scrollPanel.scrollView.onStoppedMoving -= recPosition;
  }
}
