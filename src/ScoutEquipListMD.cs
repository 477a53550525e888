/*
 * Lists the equipment a map can yield and opens the detail page for the one the user picks.
 * chkInit captures the map ID, and setInit then builds the list, or reuses a copy cached under
 * map-specific keys in mResource.Asset.data. setContents hands the list to a scroll grid, and
 * setSelect stores the chosen ID as the detail page's "EquipmentData" input before loading that
 * page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoutEquipListMD : PageModule
{
    protected UIDragScrollView scrollPanel;
    public List<string> rareList;

    public ScrollListModule grid;
    /// <summary>
    /// Total of normal plus rare entries, kept alongside the list in the cache.
    /// </summary>
    public int count;
    public List<EquipmentData> data;
    public List<EquipmentData> rare;
    public string mapID;

    public ScoutEquipListMD()
    {

    }

    //初期処理
    protected override void initData() { base.initData("ScoutEquipList", "IStatus",
            Localization.Get("ScoutEquipListPage"), string.Empty, false, ModeData.Mode.Scout, false, false, true, false, false); }

    //表示Object準備
    protected override bool chkInit()
    {
        if (string.IsNullOrEmpty(mResource.Mode.get<string>("MapData", string.Empty))) { mResource.Thread.frameTask = Error("InvalidData"); return (false); }
        // setInit builds its cache keys and map lookups from this field, so it depends on chkInit
        // having run first.
        mapID = mResource.Mode.get<string>("MapData", string.Empty);
        return (base.chkInit());
    }

    //Frame表示
    protected override void setFrame()
    {
        base.setFrame();
        controller.infomationModule.sub(pageName);
        controlModule = ControlModule.Initialize(gameObject, transform, controller, Setting.ScoutEquipList.LeftMenu, Setting.ScoutEquipList.RightMenu);
    }

    //画面切替直後の処理
    protected override void setContents()
    {
        base.setContents();
        // The grid key combines the page ID with the map ID, giving each map its own grid
        // identity.
        grid = ScrollListModule.Initialize(ID + mResource.Mode.get<string>("MapData", string.Empty), ScrollListModule.Type.CharaListWithRare, gameObject, "setSelect", Setting.Common.GridView, transform, new Vector3(400f, 640f, 0f), controller, true);
        grid.add(data, rareList);
        grid.setShow(true);
    }

    protected override void setShow()
    {
        base.setShow();
        controller.infomationModule.set("MapMemberList");
    }


    public void setSelect(EquipmentData data)
    {
        if (data == null) { return; }
        // The detail page reads this mode value in its chkInit and setInit.
        mResource.Mode.set("EquipmentData", data.ID);
        controller.loadModule(ModeData.Mode.Scout_EquipDetail);
    }

    //操作
    public override void setControl(ModeData.ControlMode mode)
    {
        if (mResource.Status.anime() || !mResource.Status.chk(Setting.Flag.Control.Enable)) { return; }
        if (mode == ModeData.ControlMode.None) { return; }
        if (mode == ModeData.ControlMode.Select) { }
        if (mode == ModeData.ControlMode.Back) { controller.backModule(); }
    }

    protected override IEnumerator setInit(bool overwrite)
    {
        try
        {
            rareList = new List<string>();
            // The presence of the data key decides whether the cache is used, and all three
            // entries are read back from it.
            if (mResource.Asset.data.ContainsKey("ScoutPackEquipmentListData"+mapID))
            {
                count = (int)mResource.Asset.data["ScoutPackEquipmentListCount"+mapID];
                data = (List<EquipmentData>)mResource.Asset.data["ScoutPackEquipmentListData"+mapID];
                rareList = (List<string>)mResource.Asset.data["ScoutPackEquipmentListRareData" + mapID];
            }
            else
            {
                List<string> normalList = null;
                // Maps with an explicit normal list use it, together with their rare list or an
                // empty one. Other maps generate both lists from the drop type at the normal and
                // rare levels, bounded by the scout lower and upper settings.
                if (Setting.Map.Data[mapID].map.normalData != null)
                {
                    normalList = Setting.Map.Data[mapID].map.normalData;
                    if (Setting.Map.Data[mapID].map.rareData != null) { rareList = Setting.Map.Data[mapID].map.rareData; }
                    else { rareList = new List<string>(); }
                }
                else { normalList = Setting.Equipment.getItemList(Setting.Map.Data[mapID].map.dropType, Setting.Map.Data[mapID].map.mapLevel, Setting.Drop.Scout.ScoutLower, Setting.Drop.Scout.ScoutUpper); rareList = Setting.Equipment.getItemList(Setting.Map.Data[mapID].map.dropType, Setting.Map.Data[mapID].map.rareLevel, Setting.Drop.Scout.ScoutLower, Setting.Drop.Scout.ScoutUpper); }
                // For example, 5 normal and 2 rare IDs give a count of 7.
                count = normalList.Count + rareList.Count;
                data = new List<EquipmentData>();
                rare = new List<EquipmentData>();
                // Normal entries come first, then rare ones, each tagged with its type so the grid
                // can tell them apart.
                foreach (string s in normalList) { data.Add(new EquipmentData(s, 0, 0).setType(EquipmentData.Type.Normal)); }
                foreach (string s in rareList) { data.Add((new EquipmentData(s, 0, 0).setType(EquipmentData.Type.Rare))); }
                // Caches the results, so returning to this map later skips the lookups above.
                mResource.Asset.data.Add("ScoutPackEquipmentListData"+mapID, data);
                mResource.Asset.data.Add("ScoutPackEquipmentListCount" + mapID, count);
                mResource.Asset.data.Add("ScoutPackEquipmentListRareData" + mapID, rareList);
            }
            setInitEndProcess();
        }
        catch (System.Exception e) { Debug.Log(e.StackTrace); mResource.Thread.main = Error(Localization.Get(e.Message)); yield break; }
        if (!isError) { mResource.Thread.main = setInitEnd(overwrite); }
        yield break;
    }
}
