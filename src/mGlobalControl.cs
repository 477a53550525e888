/*
 * Describes UI elements as plain settings records for other code to build widgets from:
 * backgrounds, buttons, text inputs, scroll panels with grids and scroll bars, colliders,
 * pointers, menu entries, sliding windows, resource definitions and load rules. Most types are
 * structs whose constructors set isInit to true, so isSet() tells a constructed value from a
 * default one whose fields are all zero or null. Fluent set overloads assign a field or append to
 * a list and return the instance. Static clone helpers build a new instance that keeps selected
 * settings but takes new mDesign values. mLoad checks parsed data against its list of mLoadDefine
 * entries by handing each test to mLoadDefine.chk.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Background descriptor: a layout Type plus panel, main and top designs. usePanel stays false
/// unless one of the bool-first constructors passes true.
/// </summary>
public struct mBackGround
{
    public enum Type
    {
        Vertical,
        Horizonal,
    }
    public mDesign panel;
    public mDesign design;
    public mDesign top;
    public Type type;
    public bool usePanel;
    /// <summary>
    /// Only the constructors set this to true; default(mBackGround) keeps false, which is what
    /// isSet reports.
    /// </summary>
    public bool isInit;
    public mBackGround(Type type, mDesign panel, mDesign design, mDesign top)
    {
        this.isInit = true;
        this.usePanel = false;
        this.type = type;
        this.design = design;
        this.top = top;
        this.panel = panel;
    }
    /// <summary>
    /// Backgrounds without a top part get a default mDesign for top.
    /// </summary>
    public mBackGround(Type type, mDesign panel, mDesign design)
    {
        this.isInit = true;
        this.usePanel = false;
        this.type = type;
        this.design = design;
        this.top = new mDesign();
        this.panel = panel;
    }
    public mBackGround(bool usePanel, Type type, mDesign panel, mDesign design, mDesign top)
    {
        this.isInit = true;
        this.usePanel = usePanel;
        this.type = type;
        this.design = design;
        this.top = top;
        this.panel = panel;
    }
    public mBackGround(bool usePanel, Type type, mDesign panel, mDesign design)
    {
        this.isInit = true;
        this.usePanel = usePanel;
        this.type = type;
        this.design = design;
        this.top = new mDesign();
        this.panel = panel;
    }
    public bool isSet()
    {
        return this.isInit;
    }
    /// <summary>
    /// Keeps type and usePanel from bg and takes the given designs; top becomes a default mDesign
    /// even if bg had one. Both branches give the same usePanel value, because the non-panel
    /// constructor sets false and that branch is only reached when bg.usePanel is already false.
    /// </summary>
    public static mBackGround clone(mBackGround bg, mDesign panel, mDesign design)
    {
        if (bg.usePanel)
        {
            return new mBackGround(bg.usePanel, bg.type, panel, design);
        }
        return new mBackGround(bg.type, panel, design);
    }
    /// <summary>
    /// Same as the three-design clone but with an explicit top design, which replaces bg.top.
    /// </summary>
    public static mBackGround clone(mBackGround bg, mDesign panel, mDesign design, mDesign top)
    {
        if (bg.usePanel)
        {
            return new mBackGround(bg.usePanel, bg.type, panel, design, top);
        }
        return new mBackGround(bg.type, panel, design, top);
    }
}
/// <summary>
/// Button descriptor. Unlike the other descriptors here it is a class, so set calls change the
/// shared object and return the same reference rather than a copy.
/// </summary>
public class mButton
{
    public string functionID;
    public string label;
    public Color color;
    public string image;
    public string audioClip;
    public bool animeOff;
    public UIDragScrollView dragPanel;
    public System.Collections.Generic.List<EventDelegate> eventList;
    public System.Collections.Generic.List<string> activeFlagList;
    public mDesign design;
    public mDesign labelDesign;
    public mDesign buttonDesign;
    public bool isInit;
    /// <summary>
    /// The ID/text constructors leave eventList and activeFlagList null and color clear.
    /// set(EventDelegate) and set(string) append to those lists, so they need a button built by one
    /// of the hoverColor constructors, which create both lists with capacity 4.
    /// </summary>
    public mButton(string ID, string Text)
    {
        this.isInit = true;
        this.color = Color.clear;
        this.audioClip = null;
        this.dragPanel = null;
        this.eventList = null;
        this.activeFlagList = null;
        this.design = new mDesign();
        this.labelDesign = new mDesign();
        this.buttonDesign = new mDesign();
        this.functionID = ID;
        this.label = Text;
        this.animeOff = false;
        this.image = null;
    }
    /// <summary>
    /// Same as the two-argument form, with Sprite stored as the image name.
    /// </summary>
    public mButton(string ID, string Text, string Sprite)
    {
        this.isInit = true;
        this.color = Color.clear;
        this.audioClip = null;
        this.dragPanel = null;
        this.eventList = null;
        this.activeFlagList = null;
        this.design = new mDesign();
        this.labelDesign = new mDesign();
        this.buttonDesign = new mDesign();
        this.functionID = ID;
        this.label = Text;
        this.animeOff = false;
        this.image = Sprite;
    }
    /// <summary>
    /// Template form with no ID, label or image: hoverColor goes into color and both lists start
    /// empty. Without a labelDesign argument it is a default mDesign.
    /// </summary>
    public mButton(Color hoverColor, mDesign design, mDesign buttonDesign)
    {
        this.isInit = true;
        this.functionID = null;
        this.label = null;
        this.dragPanel = null;
        this.image = null;
        this.color = hoverColor;
        this.eventList = new System.Collections.Generic.List<EventDelegate>(4);
        this.activeFlagList = new System.Collections.Generic.List<string>(4);
        this.design = design;
        this.buttonDesign = buttonDesign;
        this.labelDesign = new mDesign();
        this.audioClip = null;
        this.animeOff = false;
    }
    public mButton(Color hoverColor, mDesign design, mDesign buttonDesign, mDesign labelDesign)
    {
        this.isInit = true;
        this.functionID = null;
        this.label = null;
        this.dragPanel = null;
        this.image = null;
        this.color = hoverColor;
        this.eventList = new System.Collections.Generic.List<EventDelegate>(4);
        this.activeFlagList = new System.Collections.Generic.List<string>(4);
        this.design = design;
        this.buttonDesign = buttonDesign;
        this.labelDesign = labelDesign;
        this.audioClip = null;
        this.animeOff = false;
    }
    /// <summary>
    /// The audioClip overloads only add the clip name; everything else matches the hoverColor
    /// constructors above.
    /// </summary>
    public mButton(string audioClip, Color hoverColor, mDesign design, mDesign buttonDesign)
    {
        this.isInit = true;
        this.functionID = null;
        this.label = null;
        this.dragPanel = null;
        this.image = null;
        this.color = hoverColor;
        this.eventList = new System.Collections.Generic.List<EventDelegate>(4);
        this.activeFlagList = new System.Collections.Generic.List<string>(4);
        this.design = design;
        this.buttonDesign = buttonDesign;
        this.labelDesign = new mDesign();
        this.audioClip = audioClip;
        this.animeOff = false;
    }
    public mButton(string audioClip, Color hoverColor, mDesign design, mDesign buttonDesign, mDesign labelDesign)
    {
        this.isInit = true;
        this.functionID = null;
        this.label = null;
        this.dragPanel = null;
        this.image = null;
        this.color = hoverColor;
        this.eventList = new System.Collections.Generic.List<EventDelegate>(4);
        this.activeFlagList = new System.Collections.Generic.List<string>(4);
        this.design = design;
        this.buttonDesign = buttonDesign;
        this.labelDesign = labelDesign;
        this.audioClip = audioClip;
        this.animeOff = false;
    }
    /// <summary>
    /// Every constructor sets isInit and nothing clears it, so this always returns true for a built
    /// object; an absent button shows up as a null reference instead.
    /// </summary>
    public bool isSet()
    {
        return this.isInit;
    }
    /// <summary>
    /// Each set overload returns this same object, so chained calls all apply to one button.
    /// </summary>
    public mButton set(bool animeOff)
    {
        this.animeOff = animeOff;
        return this;
    }
    public mButton set(UIDragScrollView dragPanel)
    {
        this.dragPanel = dragPanel;
        return this;
    }
    /// <summary>
    /// Appends rather than replaces, so repeated calls register several delegates in call order.
    /// </summary>
    public mButton set(EventDelegate eventItem)
    {
        this.eventList.Add(eventItem);
        return this;
    }
    public mButton set(string activeFlag)
    {
        this.activeFlagList.Add(activeFlag);
        return this;
    }
    public mButton setAudio(string audioClip)
    {
        this.audioClip = audioClip;
        return this;
    }
    /// <summary>
    /// Keeps only audioClip and color. functionID, label, image, dragPanel, animeOff, events and
    /// flags are not carried over, and the copy gets its own new empty lists.
    /// </summary>
    public static mButton clone(mButton button, mDesign design, mDesign buttonDesign, mDesign labelDesign)
    {
        return new mButton(button.audioClip, button.color, design, buttonDesign, labelDesign);
    }
    public static mButton clone(mButton button, mDesign design, mDesign buttonDesign)
    {
        return new mButton(button.audioClip, button.color, design, buttonDesign);
    }
}
/// <summary>
/// Text-input descriptor. As a struct, each set call changes the variable it is called on and
/// returns a copy: in input.set(10).set(true) only the first call alters input itself, so assign
/// the chain's result. The three lists are references, so copies made by assignment or returned by
/// set share them.
/// </summary>
public struct mInput
{
    public string name;
    public mDesign design;
    public mDesign buttonDesign;
    public bool animeOff;
    public System.Collections.Generic.List<EventDelegate> submitList;
    public System.Collections.Generic.List<EventDelegate> changeList;
    public System.Collections.Generic.List<string> activeFlagList;
    public string audioClip;
    public Color color;
    public UIDragScrollView dragPanel;
    public int maxChars;
    public UIInput.KeyboardType keyType;
    public UIInput.InputType inputType;
    public UIInput.OnValidate validator;
    public bool isInit;
    /// <summary>
    /// highlight is stored in color. validator, audioClip and dragPanel start null, animeOff false,
    /// and the submit, change and flag lists start empty.
    /// </summary>
    public mInput(string name, int maxChars, Color highlight, UIInput.KeyboardType keyType, UIInput.InputType inputType, mDesign design, mDesign buttonDesign)
    {
        this.isInit = true;
        this.name = name;
        this.audioClip = null;
        this.dragPanel = null;
        this.validator = null;
        this.maxChars = maxChars;
        this.color = highlight;
        this.keyType = keyType;
        this.inputType = inputType;
        this.animeOff = false;
        this.design = design;
        this.buttonDesign = buttonDesign;
        this.submitList = new System.Collections.Generic.List<EventDelegate>(4);
        this.changeList = new System.Collections.Generic.List<EventDelegate>(4);
        this.activeFlagList = new System.Collections.Generic.List<string>(4);
    }
    public bool isSet()
    {
        return this.isInit;
    }
    public mInput set(bool animeOff)
    {
        this.animeOff = animeOff;
        return this;
    }
    public mInput set(UIDragScrollView dragPanel)
    {
        this.dragPanel = dragPanel;
        return this;
    }
    public mInput set(int maxChars)
    {
        this.maxChars = maxChars;
        return this;
    }
    public mInput set(UIInput.OnValidate validator)
    {
        this.validator = validator;
        return this;
    }
    public mInput set(UIInput.KeyboardType type)
    {
        this.keyType = type;
        return this;
    }
    public mInput set(UIInput.InputType type)
    {
        this.inputType = type;
        return this;
    }
    /// <summary>
    /// Adds to the shared submitList, so the delegate is also seen by earlier copies of this value
    /// that hold the same list.
    /// </summary>
    public mInput setSubmit(EventDelegate eventItem)
    {
        this.submitList.Add(eventItem);
        return this;
    }
    /// <summary>
    /// Works like setSubmit but on changeList.
    /// </summary>
    public mInput setChange(EventDelegate eventItem)
    {
        this.changeList.Add(eventItem);
        return this;
    }
    public mInput set(string name)
    {
        this.name = name;
        return this;
    }
    public mInput setAudio(string audioClip)
    {
        this.audioClip = audioClip;
        return this;
    }
    /// <summary>
    /// Keeps name, maxChars, color, keyboard and input type. validator, audioClip, dragPanel,
    /// animeOff and all listeners and flags are reset, with new empty lists.
    /// </summary>
    public static mInput clone(mInput input, mDesign design, mDesign buttonDesign)
    {
        return new mInput(input.name, input.maxChars, input.color, input.keyType, input.inputType, design, buttonDesign);
    }
}
/// <summary>
/// Scroll panel descriptor of two kinds. The ScrollView constructors take clipping and an optional
/// clipEdge and leave drag settings at None, 0 and Horizontal with a default grid and scroll bar.
/// The longer constructors mark the panel DragScrollView and take direction, amount, effect, grid
/// and scroll bar.
/// </summary>
public struct mScrollPanel
{
    public enum Type
    {
        ScrollView,
        DragScrollView,
    }
    public UIDrawCall.Clipping clipping;
    public UIScrollView.DragEffect dragEffect;
    public UIScrollView.Movement dragDirection;
    public bool animeOff;
    public float dragAmount;
    public Vector3 clipEdge;
    public mDesign design;
    public mDesign panelDesign;
    public Vector3 adjustPosition;
    public float contentsLength;
    public mScrollBar scrollBar;
    public mGrid Grid;
    public System.Collections.Generic.List<string> activeFlagList;
    public System.Collections.Generic.List<GameObject> sendMsgList;
    public Type type;
    public bool isInit;
    /// <summary>
    /// With a single design, that value is used both as design and as panelDesign.
    /// </summary>
    public mScrollPanel(UIDrawCall.Clipping clipping, mDesign design)
    {
        this.isInit = true;
        this.sendMsgList = new System.Collections.Generic.List<GameObject>(4);
        this.scrollBar = new mScrollBar();
        this.Grid = new mGrid();
        this.contentsLength = 0;
        this.adjustPosition = Vector3.zero;
        this.dragEffect = UIScrollView.DragEffect.None;
        this.dragAmount = 0;
        this.dragDirection = UIScrollView.Movement.Horizontal;
        this.clipping = clipping;
        this.design = design;
        this.clipEdge = Vector3.zero;
        this.animeOff = false;
        this.panelDesign = design;
        this.type = Type.ScrollView;
        this.activeFlagList = new System.Collections.Generic.List<string>(4);
    }
    /// <summary>
    /// Adds a clipEdge; without one, clipEdge is Vector3.zero.
    /// </summary>
    public mScrollPanel(UIDrawCall.Clipping clipping, Vector3 clipEdge, mDesign design)
    {
        this.isInit = true;
        this.sendMsgList = new System.Collections.Generic.List<GameObject>(4);
        this.scrollBar = new mScrollBar();
        this.Grid = new mGrid();
        this.contentsLength = 0;
        this.adjustPosition = Vector3.zero;
        this.adjustPosition = Vector3.zero;
        this.dragEffect = UIScrollView.DragEffect.None;
        this.dragAmount = 0;
        this.dragDirection = UIScrollView.Movement.Horizontal;
        this.clipping = clipping;
        this.clipEdge = clipEdge;
        this.design = design;
        this.animeOff = false;
        this.panelDesign = design;
        this.type = Type.ScrollView;
        this.activeFlagList = new System.Collections.Generic.List<string>(4);
    }
    /// <summary>
    /// Separate panel design: panelDesign and design may differ here.
    /// </summary>
    public mScrollPanel(UIDrawCall.Clipping clipping, mDesign panelDesign, mDesign design)
    {
        this.isInit = true;
        this.sendMsgList = new System.Collections.Generic.List<GameObject>(4);
        this.scrollBar = new mScrollBar();
        this.Grid = new mGrid();
        this.contentsLength = 0;
        this.adjustPosition = Vector3.zero;
        this.adjustPosition = Vector3.zero;
        this.dragEffect = UIScrollView.DragEffect.None;
        this.dragAmount = 0;
        this.dragDirection = UIScrollView.Movement.Horizontal;
        this.clipping = clipping;
        this.design = design;
        this.clipEdge = Vector3.zero;
        this.animeOff = false;
        this.panelDesign = panelDesign;
        this.type = Type.ScrollView;
        this.activeFlagList = new System.Collections.Generic.List<string>(4);
    }
    public mScrollPanel(UIDrawCall.Clipping clipping, Vector3 clipEdge, mDesign panelDesign, mDesign design)
    {
        this.isInit = true;
        this.sendMsgList = new System.Collections.Generic.List<GameObject>(4);
        this.scrollBar = new mScrollBar();
        this.Grid = new mGrid();
        this.contentsLength = 0;
        this.adjustPosition = Vector3.zero;
        this.adjustPosition = Vector3.zero;
        this.dragEffect = UIScrollView.DragEffect.None;
        this.dragAmount = 0;
        this.dragDirection = UIScrollView.Movement.Horizontal;
        this.clipping = clipping;
        this.clipEdge = clipEdge;
        this.design = design;
        this.animeOff = false;
        this.panelDesign = panelDesign;
        this.type = Type.ScrollView;
        this.activeFlagList = new System.Collections.Generic.List<string>(4);
    }
    /// <summary>
    /// Drag form without clipEdge: clipEdge is Vector3.zero and panelDesign equals design.
    /// </summary>
    public mScrollPanel(UIDrawCall.Clipping clipping,
        UIScrollView.Movement dragDirection,
        float dragAmount,
        UIScrollView.DragEffect dragEffect,
        mGrid grid,
        mDesign design,
        mScrollBar scrollBar)
    {
        this.isInit = true;
        this.sendMsgList = new System.Collections.Generic.List<GameObject>(4);
        this.contentsLength = 0;
        this.adjustPosition = Vector3.zero;
        this.clipping = clipping;
        this.design = design;
        this.clipEdge = Vector3.zero;
        this.animeOff = false;
        this.panelDesign = design;
        this.type = Type.DragScrollView;
        this.activeFlagList = new System.Collections.Generic.List<string>(4);
        this.Grid = grid;
        this.dragEffect = dragEffect;
        this.dragAmount = dragAmount;
        this.dragDirection = dragDirection;
        this.scrollBar = scrollBar;
    }
    public mScrollPanel(UIDrawCall.Clipping clipping,
        Vector3 clipEdge,
        UIScrollView.Movement dragDirection,
        float dragAmount,
        UIScrollView.DragEffect dragEffect,
        mGrid grid,
        mDesign design,
        mScrollBar scrollBar)
    {
        this.isInit = true;
        this.sendMsgList = new System.Collections.Generic.List<GameObject>(4);
        this.contentsLength = 0;
        this.adjustPosition = Vector3.zero;
        this.clipping = clipping;
        this.clipEdge = clipEdge;
        this.design = design;
        this.animeOff = false;
        this.panelDesign = design;
        this.type = Type.DragScrollView;
        this.activeFlagList = new System.Collections.Generic.List<string>(4);
        this.dragEffect = dragEffect;
        this.Grid = grid;
        this.dragAmount = dragAmount;
        this.dragDirection = dragDirection;
        this.scrollBar = scrollBar;
    }
    public mScrollPanel(UIDrawCall.Clipping clipping,
        UIScrollView.Movement dragDirection,
        float dragAmount,
        UIScrollView.DragEffect dragEffect,
        mGrid grid,
        mDesign panelDesign,
        mDesign design,
        mScrollBar scrollBar)
    {
        this.isInit = true;
        this.sendMsgList = new System.Collections.Generic.List<GameObject>(4);
        this.contentsLength = 0;
        this.adjustPosition = Vector3.zero;
        this.clipping = clipping;
        this.design = design;
        this.clipEdge = Vector3.zero;
        this.animeOff = false;
        this.panelDesign = panelDesign;
        this.type = Type.DragScrollView;
        this.activeFlagList = new System.Collections.Generic.List<string>(4);
        this.dragEffect = dragEffect;
        this.Grid = grid;
        this.dragAmount = dragAmount;
        this.dragDirection = dragDirection;
        this.scrollBar = scrollBar;
    }
    /// <summary>
    /// Fullest form: every drag setting, clipEdge and separate panel and content designs.
    /// </summary>
    public mScrollPanel(UIDrawCall.Clipping clipping,
        Vector3 clipEdge,
        UIScrollView.Movement dragDirection,
        float dragAmount,
        UIScrollView.DragEffect dragEffect,
        mGrid grid,
        mDesign panelDesign,
        mDesign design,
        mScrollBar scrollBar)
    {
        this.isInit = true;
        this.sendMsgList = new System.Collections.Generic.List<GameObject>(4);
        this.contentsLength = 0;
        this.adjustPosition = Vector3.zero;
        this.clipping = clipping;
        this.clipEdge = clipEdge;
        this.design = design;
        this.animeOff = false;
        this.panelDesign = panelDesign;
        this.type = Type.DragScrollView;
        this.activeFlagList = new System.Collections.Generic.List<string>(4);
        this.dragEffect = dragEffect;
        this.Grid = grid;
        this.dragAmount = dragAmount;
        this.dragDirection = dragDirection;
        this.scrollBar = scrollBar;
    }
    public bool isSet()
    {
        return this.isInit;
    }
    public mScrollPanel set(bool animeOff)
    {
        this.animeOff = animeOff;
        return this;
    }
    /// <summary>
    /// contentsLength starts at 0 in every constructor; this overload is the only shown way to
    /// change it.
    /// </summary>
    public mScrollPanel set(float contentsLength)
    {
        this.contentsLength = contentsLength;
        return this;
    }
    public mScrollPanel set(Vector3 adjustPosition)
    {
        this.adjustPosition = adjustPosition;
        return this;
    }
    public mScrollPanel set(string activeFlag)
    {
        this.activeFlagList.Add(activeFlag);
        return this;
    }
    /// <summary>
    /// Stores the caller's own list object rather than a copy, so later changes by either side are
    /// seen by both.
    /// </summary>
    public mScrollPanel set(System.Collections.Generic.List<string> activeFlagList)
    {
        this.activeFlagList = activeFlagList;
        return this;
    }
    public mScrollPanel set(GameObject sendObj)
    {
        this.sendMsgList.Add(sendObj);
        return this;
    }
    /// <summary>
    /// Same sharing as the flag-list overload: the passed list becomes sendMsgList itself.
    /// </summary>
    public mScrollPanel set(System.Collections.Generic.List<GameObject> sendObjList)
    {
        this.sendMsgList = sendObjList;
        return this;
    }
    /// <summary>
    /// Rebuilds from clipping, clipEdge and kind, with the new design also used as panelDesign.
    /// contentsLength, adjustPosition, animeOff and both lists are reset. A DragScrollView keeps
    /// its grid and scroll bar; mGrid is a struct, so the grid is copied by value.
    /// </summary>
    public static mScrollPanel clone(mScrollPanel scrollPanel, mDesign design)
    {
        if (scrollPanel.type == Type.ScrollView)
        {
            return new mScrollPanel(scrollPanel.clipping, scrollPanel.clipEdge, design);
        }
        else
        {
            return new mScrollPanel(scrollPanel.clipping, scrollPanel.clipEdge, scrollPanel.dragDirection, scrollPanel.dragAmount, scrollPanel.dragEffect, scrollPanel.Grid, design, scrollPanel.scrollBar);
        }
    }
    /// <summary>
    /// Like the one-design clone but keeps panelDesign and design separate.
    /// </summary>
    public static mScrollPanel clone(mScrollPanel scrollPanel, mDesign panelDesign, mDesign design)
    {
        if (scrollPanel.type == Type.ScrollView)
        {
            return new mScrollPanel(scrollPanel.clipping, scrollPanel.clipEdge, panelDesign, design);
        }
        else
        {
            return new mScrollPanel(scrollPanel.clipping, scrollPanel.clipEdge, scrollPanel.dragDirection, scrollPanel.dragAmount, scrollPanel.dragEffect, scrollPanel.Grid, panelDesign, design, scrollPanel.scrollBar);
        }
    }
    /// <summary>
    /// The scrollBar argument goes into the result only for DragScrollView sources. A ScrollView
    /// source comes back with a default mScrollBar, as its constructor sets.
    /// </summary>
    public static mScrollPanel clone(mScrollPanel scrollPanel, mDesign design, mScrollBar scrollBar)
    {
        if (scrollPanel.type == Type.ScrollView)
        {
            return new mScrollPanel(scrollPanel.clipping, scrollPanel.clipEdge, design);
        }
        else
        {
            return new mScrollPanel(scrollPanel.clipping, scrollPanel.clipEdge, scrollPanel.dragDirection, scrollPanel.dragAmount, scrollPanel.dragEffect, scrollPanel.Grid, design, scrollBar);
        }
    }
    /// <summary>
    /// Combines the two overloads above: separate panelDesign and, for drag panels, a replacement
    /// scroll bar.
    /// </summary>
    public static mScrollPanel clone(mScrollPanel scrollPanel, mDesign panelDesign, mDesign design, mScrollBar scrollBar)
    {
        if (scrollPanel.type == Type.ScrollView)
        {
            return new mScrollPanel(scrollPanel.clipping, scrollPanel.clipEdge, panelDesign, design);
        }
        else
        {
            return new mScrollPanel(scrollPanel.clipping, scrollPanel.clipEdge, scrollPanel.dragDirection, scrollPanel.dragAmount, scrollPanel.dragEffect, scrollPanel.Grid, panelDesign, design, scrollBar);
        }
    }
}
/// <summary>
/// Grid cell spacing vector with a row limit and an arrangement; it has no isInit flag. The
/// one-argument constructor gives rowLimit 0 and Vertical, while the two-argument one gives
/// Horizontal. Passing a rowLimit therefore also switches the arrangement unless the third argument
/// sets it.
/// </summary>
public struct mGrid
{
    public Vector3 Grid;
    public int rowLimit;
    public UIGrid.Arrangement arrangement;
    public mGrid(Vector3 Grid)
    {
        this.Grid = Grid;
        this.rowLimit = 0;
        this.arrangement = UIGrid.Arrangement.Vertical;
    }
    public mGrid(Vector3 Grid, int rowLimit)
    {
        this.Grid = Grid;
        this.rowLimit = rowLimit;
        this.arrangement = UIGrid.Arrangement.Horizontal;
    }
    public mGrid(Vector3 Grid, int rowLimit, UIGrid.Arrangement arrangement)
    {
        this.Grid = Grid;
        this.rowLimit = rowLimit;
        this.arrangement = arrangement;
    }
    public mGrid set(int rowLimit)
    {
        this.rowLimit = rowLimit;
        return this;
    }
    public mGrid set(Vector3 grid)
    {
        this.Grid = grid;
        return this;
    }
    public mGrid set(UIGrid.Arrangement arrangement)
    {
        this.arrangement = arrangement;
        return this;
    }
    /// <summary>
    /// x, y and z read straight from the Grid vector.
    /// </summary>
    public float x
    {
        get
        {
            return this.Grid.x;
        }
    }
    public float y
    {
        get
        {
            return this.Grid.y;
        }
    }
    public float z
    {
        get
        {
            return this.Grid.z;
        }
    }
    /// <summary>
    /// Returns a field-by-field copy, the same result as assigning the struct.
    /// </summary>
    public mGrid clone
    {
        get
        {
            return new mGrid(this.Grid, this.rowLimit, this.arrangement);
        }
    }
}
/// <summary>
/// Scroll bar size, fill direction and three designs; clone replaces only the outer design and
/// keeps fgDesign and bgDesign.
/// </summary>
public struct mScrollBar
{
    public mDesign design;
    public UIProgressBar.FillDirection direction;
    public int width;
    public int height;
    public mDesign fgDesign;
    public mDesign bgDesign;
    public bool isInit;
    public mScrollBar(int width, int height, UIProgressBar.FillDirection direction, mDesign design, mDesign fgDesign, mDesign bgDesign)
    {
        this.isInit = true;
        this.width = width;
        this.height = height;
        this.direction = direction;
        this.design = design;
        this.fgDesign = fgDesign;
        this.bgDesign = bgDesign;
    }
    public bool isSet()
    {
        return this.isInit;
    }
    public static mScrollBar clone(mScrollBar scrollBar, mDesign design)
    {
        return new mScrollBar(scrollBar.width, scrollBar.height, scrollBar.direction, design, scrollBar.fgDesign, scrollBar.bgDesign);
    }
}
/// <summary>
/// Collider position, scale, offset and PositionType. default(mCollider) has ABSOLUTE, since it is
/// the enum's first member.
/// </summary>
public struct mCollider
{
    public Vector3 position;
    public Vector3 scale;
    public Vector3 offset;
    public PositionType positionType;
    public bool isInit;
    /// <summary>
    /// Without an explicit offset, the constructors use mLayout.DefaultSize.
    /// </summary>
    public mCollider(Vector3 position, Vector3 scale)
    {
        this.isInit = true;
        this.position = position;
        this.scale = scale;
        this.positionType = PositionType.ABSOLUTE;
        this.offset = mLayout.DefaultSize;
    }
    public mCollider(Vector3 position, Vector3 scale, PositionType positionType)
    {
        this.isInit = true;
        this.position = position;
        this.scale = scale;
        this.positionType = positionType;
        this.offset = mLayout.DefaultSize;
    }
    public mCollider(Vector3 position, Vector3 scale, Vector3 offset, PositionType positionType)
    {
        this.isInit = true;
        this.position = position;
        this.scale = scale;
        this.positionType = positionType;
        this.offset = offset;
    }
    public bool isSet()
    {
        return this.isInit;
    }
    public mCollider setOffset(Vector3 offset)
    {
        this.offset = offset;
        return this;
    }
    public mCollider set(Vector3 position)
    {
        this.position = position;
        return this;
    }
    /// <summary>
    /// Replaces position and scale together and keeps offset and positionType.
    /// </summary>
    public mCollider set(Vector3 position, Vector3 scale)
    {
        this.position = position;
        this.scale = scale;
        return this;
    }
    /// <summary>
    /// Uses the three-argument constructor, so a custom offset on collider is dropped and the copy
    /// falls back to mLayout.DefaultSize; the offset overload keeps one.
    /// </summary>
    public static mCollider clone(mCollider collider)
    {
        return new mCollider(collider.position, collider.scale, collider.positionType);
    }
    public static mCollider clone(mCollider collider, Vector3 offset)
    {
        return new mCollider(collider.position, collider.scale, offset, collider.positionType);
    }

    public enum PositionType
    {
        ABSOLUTE,
        RELATIVE
    }
}
/// <summary>
/// Pointer settings: width as a double, position, scale, color, and a parent Transform that is null
/// unless given.
/// </summary>
public struct mPointer
{
    public Vector3 position;
    public Vector3 scale;
    public double width;
    public Color color;
    public Transform parent;
    public bool isInit;
    public mPointer(double width, Vector3 position, Vector3 scale, Color color)
    {
        this.isInit = true;
        this.parent = null;
        this.position = position;
        this.scale = scale;
        this.width = width;
        this.color = color;
    }
    public mPointer(double width, Vector3 position, Vector3 scale, Color color, Transform parent)
    {
        this.isInit = true;
        this.position = position;
        this.scale = scale;
        this.width = width;
        this.color = color;
        this.parent = parent;
    }
    public bool isSet()
    {
        return this.isInit;
    }
    /// <summary>
    /// Keeps width, position, scale and color and swaps in the given parent.
    /// </summary>
    public static mPointer clone(mPointer pointer, Transform parent)
    {
        return new mPointer(pointer.width, pointer.position, pointer.scale, pointer.color, parent);
    }
}
/// <summary>
/// Menu entry. Each constructor sets only one of mode or menu, depending on whether a ControlMode
/// or a Mode is passed; the other keeps its enum default.
/// </summary>
public class  MenuStructure
{
    public string image;
    public ModeData.ControlMode mode;
    public ModeData.Mode menu;
    public string labelValue;
    public GenericButton itemModule;
    public bool isDouble;
    public Color color;
    /// <summary>
    /// The setter stores the raw key and the getter returns Localization.Get of it, so the value
    /// read back is the localized text, not what was assigned.
    /// </summary>
    public string label
    {
        get
        {
            return Localization.Get(this.labelValue);
        }
        set
        {
            this.labelValue = value;
        }
    }
    /// <summary>
    /// Reads the key with "Explain" appended; key Start reads Localization.Get("StartExplain"). Its
    /// setter also writes labelValue, so assigning explain changes label too.
    /// </summary>
    public string explain
    {
        get
        {
            return Localization.Get(this.labelValue + "Explain");
        }
        set
        {
            this.labelValue = value;
        }
    }
    /// <summary>
    /// label is a localization key stored through the label setter; itemModule starts null.
    /// </summary>
    public MenuStructure(string image, string label, ModeData.ControlMode mode, Color color)
    {
        this.label = label;
        this.color = color;
        this.image = image;
        this.mode = mode;
        this.itemModule = null;
        this.isDouble = false;
    }
    public MenuStructure(string image, string label, ModeData.ControlMode mode, Color color, bool isDouble)
    {
        this.label = label;
        this.color = color;
        this.image = image;
        this.mode = mode;
        this.itemModule = null;
        this.isDouble = isDouble;
    }
    public MenuStructure(string image, string label, ModeData.Mode mode, Color color)
    {
        this.label = label;
        this.color = color;
        this.image = image;
        this.menu = mode;
        this.itemModule = null;
        this.isDouble = false;
    }
    public MenuStructure(string image, string label, ModeData.Mode mode, Color color, bool isDouble)
    {
        this.label = label;
        this.color = color;
        this.image = image;
        this.menu = mode;
        this.itemModule = null;
        this.isDouble = isDouble;
    }
}
/// <summary>
/// Holds the parts of a sliding window: the panel and its transform, either display widgets or a
/// button, and fade-in and fade-out effect controllers.
/// </summary>
public struct SlideWinow{
    public GenericButton button;
    public GameObject panel;
    public Transform transform;
    public UISprite icon;
    public UISprite bg;
    public UILabel name;
    public UILabel point;
    public EffectController<SlideWindowEffect> fadeIn;
    public EffectController<SlideWindowEffect> fadeOut;
    public SlideWinow(GameObject panel,
        UISprite bg,
        UISprite icon,
        UILabel name,
        UILabel point,
        EffectController<SlideWindowEffect> fadeIn,
        EffectController<SlideWindowEffect> fadeOut)
    {
        // Zeroes every field first so the struct is fully assigned before the rest are set; fields
        // not passed stay null.
        this = new SlideWinow();
        this.panel = panel;
        // Caches panel.transform, so panel must not be null.
        transform = this.panel.transform;
        this.icon = icon;
        this.bg = bg;
        this.name = name;
        this.point = point;
        this.fadeIn = fadeIn;
        this.fadeOut = fadeOut;
    }
    public SlideWinow(GameObject panel,
        GenericButton button,
        EffectController<SlideWindowEffect> fadeIn,
        EffectController<SlideWindowEffect> fadeOut)
    {
        // Button form: icon, bg, name and point stay null.
        this = new SlideWinow();
        this.panel = panel;
        transform = this.panel.transform;
        this.button = button;
        this.fadeIn = fadeIn;
        this.fadeOut = fadeOut;
    }
}
/// <summary>
/// Resource definition: component, resource, name and an optional parent Transform.
/// </summary>
public struct mDefine
{
    public string name;
    public string resource;
    public string component;
    public Transform parent;
    public bool isInit;
    /// <summary>
    /// When no name is given, name is copied from component, and parent is null unless passed.
    /// </summary>
    public mDefine(string component,
        string resource)
    {
        this.isInit = true;
        this.name = component;
        this.resource = resource;
        this.component = component;
        this.parent = null;
    }
    public mDefine(string component,
        string resource,
        string name)
    {
        this.isInit = true;
        this.name = name;
        this.resource = resource;
        this.component = component;
        this.parent = null;
    }
    public mDefine(string component,
        string resource,
        Transform parent)
    {
        this.isInit = true;
        this.name = component;
        this.resource = resource;
        this.component = component;
        this.parent = parent;
    }
    public mDefine(string component,
        string resource,
        string name,
        Transform parent)
    {
        this.isInit = true;
        this.name = name;
        this.resource = resource;
        this.component = component;
        this.parent = parent;
    }
    public bool isSet()
    {
        return this.isInit;
    }
}
/// <summary>
/// Load rule: a key, a minimum array length and the mLoadDefine entries that data must satisfy.
/// </summary>
public struct mLoad
{
    public string key;
    public int arraySize;
    public mLoadDefine[] list;
    public bool isInit;
    /// <summary>
    /// arraySize 0 means any list length passes the length test in chk.
    /// </summary>
    public mLoad(string key, mLoadDefine[] list)
    {
        this.isInit = true;
        this.key = key;
        this.list = list;
        this.arraySize = 0;
    }
    public mLoad(string key, int arraySize ,mLoadDefine[] list)
    {
        this.isInit = true;
        this.key = key;
        this.arraySize = arraySize;
        this.list = list;
    }
    /// <summary>
    /// Checks every entry against the dictionary under key and stops at the first failure; an empty
    /// list returns true.
    /// </summary>
    public static bool chk(System.Collections.IDictionary data, mLoad loadDefine)
    {
        foreach (var part in loadDefine.list)
        {
            if (!mLoadDefine.chk(data, part, loadDefine.key))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Fails if the list is shorter than arraySize: arraySize 3 with 2 items returns false. Each
    /// item is then cast to IDictionary, which throws if it is not one, and is tested against
    /// list[0] only. list therefore needs at least one entry whenever data is non-empty. An empty
    /// data list with arraySize 0 returns true.
    /// </summary>
    public static bool chk(System.Collections.IList data,mLoad loadDefine)
    {
        if (data.Count < loadDefine.arraySize)
        {
            return false;
        }
        for (int index = 0; index < data.Count; index++)
        {
            if (!mLoadDefine.chk((System.Collections.IDictionary)data[index], loadDefine.list[0], loadDefine.key))
            {
                return false;
            }
        }
        return true;
    }
    public bool isSet()
    {
        return this.isInit;
    }
}
