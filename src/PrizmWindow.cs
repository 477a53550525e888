/*
 * Lists prizm purchase options in a scrolling panel and reacts when one is bought. setWindow
 * builds the frame and a MoneyListModule, whose selections come back through
 * PrizmWindowReceiver.setItem to window.update. setShow first finishes any billing status left in
 * local storage, waits for Unibiller, then fills the list and fades it in. setUpdate refreshes the
 * user data on the load thread, and setReshow reports the bought result. In a smart path scene,
 * only an error message and the close button are shown.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プリズム購入ウインドウ。
/// </summary>
public class PrizmWindow : Window
{
    protected int purchaseCount;
    public string title;
    public mButton close;
    /// <summary>
    /// The function ID that setReshow reports through the receiver once a purchase has been
    /// processed.
    /// </summary>
    public mButton baught;
    public GenericButton closeButton;
    public EffectController<Fade> contentsFade;
    public MoneyListModule moneyModule;

    public string explain;
    public bool isLoadUse = true;
    
    public PrizmWindow (GameObject target, string functionName, string title, string explain, mButton close, mButton bought)
    {
        this.target = target;
        this.functionName = functionName;
        this.title = title;
        this.explain = explain;
        this.close = close;
        this.baught = bought;
    }

    /// <summary>
    /// Passes "GetMoneyList" and false to the base initData.
    /// </summary>
    public override void initData()
    {
        base.initData ("GetMoneyList", false);
    }
    
    /// <summary>
    /// Refreshes the title and close label of a built window, re-registers it with its existing
    /// receiver and then runs setContents.
    /// </summary>
    public PrizmWindow set (GameObject target, string functionName, string title, string explain, mButton close, mButton bought)
    {
        this.target = target;
        this.functionName = functionName;
        this.title = title;
        this.explain = explain;
        this.close = close;
        this.baught = bought;

        titleLabel.text = title;
        closeButton.text = close.label;
        
        reiniWindow(controller);
        
        setContents();
        
        return this;
    }
    
    public override void iniWindow (WindowController controller)
    {
        base.iniWindow(target, functionName, controller, new GameObject().AddComponent<PrizmWindowReceiver>());
    }

    public override void reiniWindow (WindowController controller)
    {
        base.iniWindow(target, functionName, this.controller, receiver);
    }
    
    public override void setWindow (UIPanel panel)
    {
        if (receiver == null)
        {
            return;
        }
        
        functionValue = close.functionID;
        
        (receiver as PrizmWindowReceiver).init(this);
        
        // A smart path scene gets only the error message and the close button. moneyModule and
        // contentsFade stay null, so setShow and setExit check for this case.
        if (mResource.Instance.scene.isSmartPath)
        {
            setFrame(title, Setting.ErrorWindow.Height, close.functionID, panel);
            mLayout.setLabel(Setting.PrizmWindow.SPLabel.clone.set (Localization.Get("SmartPathPayError")).set (panel.transform));
        }
        else
        {
            setFrame(title, Setting.PrizmWindow.Height, close.functionID, panel);
            
            setScrollColider();
            
            mLayout.setLabel(Setting.PrizmWindow.Label.clone.set(explain).set (panel.transform));
            
            setContentsPanel();
            
            mLayout.setSprite(Setting.PrizmWindow.Line.clone.set (panel.transform).set (UIBasicSprite.Type.Tiled));
            mLayout.setSprite(Setting.PrizmWindow.Line.clone.set (panel.transform).set (Setting.PrizmWindow.UpLinePosition).set (UIBasicSprite.Type.Tiled));

            // Prewarmed with the Manual option; setShow plays it explicitly once the list data has
            // been set.
            contentsFade = EffectController<Fade>.Prewarm(controller.gameObject, "ContentsFade", new Fade (contents, 0, 255, mTransform.EASETYPE.NONE), new EffectController.EffectOption[]{EffectController.EffectOption.Manual});

            // Selecting an item calls the receiver's setItem method by name.
            moneyModule = MoneyListModule.Initialize(receiver.gameObject, "setItem", Setting.PrizmWindow.View, this.contents.transform, new Vector3 (400, 640, 0), controller);
            moneyModule.transform.localScale = Setting.PrizmWindow.Scale;
        }
        
        closeButton = GenericButton.Initialize(1, receiver.gameObject, "setClose", string.IsNullOrEmpty(close.image) ? "CloseIcon" : close.image, close.label, null, GenericButton.Mode.BigMenuWindow, Setting.ColorSet.Red.c, false, this.panel.transform, buttonPos + Setting.Window.One.Button01);
    }

    public override IEnumerator setShow ()
    {
        // Nothing is loaded in a smart path scene, where moneyModule was not created.
        if (mResource.Instance.scene.isSmartPath)
        {
            yield break;
        }
        
        // Finishes a purchase left in local storage. This runs only for non-guests, when the
        // encrypted value stored under the SHA-256 of "BillingStatus" is not empty and no purchase
        // is already in progress. The PurchaseProcess flag is raised, and the loop waits until it
        // is cleared, leaving early if the module reports an error.
        if ((!mResource.User.isGuest) && (!string.IsNullOrEmpty(ZMonoSingleton<ZDatabase>.instance.ReadEncString(mUtil.sha256("BillingStatus")))) && (!mResource.Status.chk(Setting.Flag.Process.PurchaseProcess)))
        {
            Dictionary<string, object> res = mUtil.RestoreBillingStatus(ZMonoSingleton<ZDatabase>.instance.ReadEncString(mUtil.sha256("BillingStatus")));
            mResource.Status.set(Setting.Flag.Process.PurchaseProcess);

            if (res != null)
            {
                mResource.chkItemAndroid(null, null, (string)res["_LocalID"], res, moneyModule.showError (Localization.Get ("PrizmBeforePurchaseError")), false);
                while (mResource.Status.chk(Setting.Flag.Process.PurchaseProcess))
                {
                    yield return null;

                    if (moneyModule.isError)
                    {
                        yield break;
                    }
                }
                
                if (moneyModule.isError)
                {
                    yield break;
                }
            }
        }

        // Waits until Unibiller is initialised or has reported at least one error; those errors
        // are shown only after the list is displayed.
        while (!Unibiller.Initialised && Unibiller.Errors.Length < 1)
        {
            yield return Setting.Main.AnimationWait;
        }
        
        if (moneyModule.isError)
        {
            yield break;
        }
        moneyModule.setData();

        // One frame and then 0.1 seconds pass before the fade starts.
        yield return null;
        yield return new WaitForSeconds(0.1f);

        contentsFade.Play(controller.cachedGameObject, controller.cachedTransform, Setting.Window.AnimationTimeFade, contentsFade.clone, EffectController.TimeResource.Time);

        while (contentsFade.next)
        {
            yield return null;
        }

        if (moneyModule.isError)
        {
            yield break;
        }

        moneyModule.setShow();

        // All Unibiller errors are joined into one string, so they appear in a single error
        // window.
        if (Unibiller.Errors.Length > 0)
        {
            string tmp = string.Empty;
            foreach (UnibillError error in Unibiller.Errors)
            {
                tmp += error.ToString();
            }
            mResource.Thread.main = Error(tmp);
        }
    }
    
    /// <summary>
    /// Handles a purchased item ID from the list. An empty ID raises the Payment Invalid error.
    /// Otherwise windows are disabled and setReload is handed to the load thread.
    /// </summary>
    public override void setUpdate (string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            mResource.Thread.main = Error(Localization.Get("Payment Invalid"));
            return;
        }
        
        mResource.Instance.DisableWindow(false);
        mResource.Thread.load = setReload(id);
    }
    
    /// <summary>
    /// Refreshes the user data. On failure, the exception message is used as a localization key for
    /// the error, and the coroutine ends. Otherwise, unless the window is already in error,
    /// setReloadEnd is handed to the main thread.
    /// </summary>
    protected override IEnumerator setReload (string id)
    {
        try
        {
            mResource.User.Refresh(KiiWrapper.SaveLevel.UnSaveAndKeep);
        }
        catch (Exception e)
        {
            mResource.Thread.main = Error(Localization.Get(e.Message));
            
            yield break;
        }
        
        if (!this.isError)
        {
            mResource.Thread.main = setReloadEnd(id);
        }
    }

    protected override IEnumerator setReshow (string id)
    {
        // Records a PrizmPaid value of 1 through mResource.Ad, enables windows again and then
        // reports the bought function ID through the receiver.
        mResource.Ad.set ( new Dictionary<string, object>() { { "PrizmPaid" , (int)1 } });
        mResource.Instance.EnableWindow(false);

        (receiver as PrizmWindowReceiver).setBought();
        
        yield return null;
    }
    
    public override void setExit()
    {
        // moneyModule is null in a smart path scene, hence the check.
        base.setExit ();
        if (this.moneyModule != null)
        {
            this.moneyModule.setExit ();
        }
    }
}
