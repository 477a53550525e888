/*
 * Holds one battle tower run: progress flags, stage numbers, a copy of the party and the collected
 * items. getQuery flattens the run into a dictionary of strings, longs and a double, and
 * setInitQuery reads that shape back. saveData writes the flattened form encrypted under a hashed
 * TowerData key, loadData reads it into restartQuery and applies it, and clearData removes it. As
 * a struct it is copied on assignment, so field changes made on a copy do not reach the original.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using KiiCorp.Cloud.Storage;

public struct TowerData
{
	public string               ID;                         // 管理ID
    public string               Number;                     // 管理番号
    public int                  _stageNum;                  //   ステージ番号
    public int nowStageNum;            //   進捗ステージ番号
    public bool                 isRetire;                   //   リタイアフラグ
    public bool                 isClear;                    //   クリアフラグ
    public bool                 isFinish;                   //   全クリアフラグ
    public bool                 isNextStage;                //   次へ行くフラグ
    public bool                 isItemRecord;               //   記録アイテム生成
    public bool                 isItemGet;  //   記録アイテム取得
    public string               stageItem;  //   特典アイテム情報
    /// <summary>
    /// Filled only by loadData with the raw stored query; neither update nor getQuery touches it.
    /// </summary>
    public Dictionary<string, object> restartQuery;
    public int                  maxEquipSet;                //   最大装備数
    public List<CharaData>      charaData;                  //   キャラクターデータ
    public int                  useChara;                   //   使用キャラクター
    public List<string>         item;                       //   アイテム
    public bool                 isContinue;                 //   コンティニュー判定
    public int                  continueCount;              //   コンティニュー回数
    public float                life;                       //   HP値

    /// <summary>
    /// Chaining to this() zero-fills every field first, which lets the body assign through the
    /// stageNum property. Number is a random value from 0 to 9999 stored as a string, and the party
    /// is rebuilt from user rather than shared.
    /// </summary>
    public TowerData( string ID , UserData user ) : this()
    {
        this.ID             = ID;
        stageNum            = 0;
        continueCount       = 0;
        maxEquipSet         = user.maxEquipSet;
        charaData           = InitCharaData( user.charaData );
        useChara            = user.useChara;
        isClear             = false;
        Number              = string.Empty + mResource.Random.rand.Next(0, 10000);
        isItemRecord        = false;
        isFinish            = false;
        isRetire            = false;
        isContinue          = false;
        life                = 0f;
        isNextStage         = false;
        isItemGet           = false;
        stageItem           = null;
        nowStageNum         = 0;
        item                = new List<string>();
    }

    public int stageNum
    {
        set{ _stageNum = value; }
        // The setter stores the raw value. When ID names a known tower, the getter passes it
        // through mUtil.range with bounds 0 and floorCount - 1.
        get{ return ( !string.IsNullOrEmpty(ID) && Setting.BattleTower.Data.ContainsKey(ID) ) ? mUtil.range( _stageNum , 0 , Setting.BattleTower.Data[ID].battleTower.floorCount - 1 ) : _stageNum ; }
    }

    public int nextStageNum{ get{ return nowStageNum + 1; } }
    /// <summary>
    /// useChara must be a valid index into charaData.
    /// </summary>
    public CharaData chara{ get{ return charaData[useChara]; } }

	public void update( TowerData data )
	{
        // Copies nothing unless the source names a known tower. charaData and item are assigned by
        // reference, so both structs then share those lists; restartQuery is not copied.
        if( !data.isSet() )     return;
        ID              = data.ID;
        Number          = data.Number;
        isClear         = data.isClear;
        isFinish        = data.isFinish;
        isItemRecord    = data.isItemRecord;
        stageNum        = data.stageNum;
        maxEquipSet     = data.maxEquipSet;
        useChara        = data.useChara;
        charaData       = data.charaData;
        item            = data.item;
        isContinue      = data.isContinue;
        continueCount   = data.continueCount;
        life            = data.life;
        isNextStage     = data.isNextStage;
        isRetire        = data.isRetire;
        isItemGet       = data.isItemGet;
        nowStageNum     = data.nowStageNum;
        stageItem       = data.stageItem;
	}

	public List<CharaData> InitCharaData( List<CharaData> chara )
	{
        // Null or empty input gives an empty list. Otherwise each entry is rebuilt as a new
        // CharaData from its data, number and exp, with false as the third argument.
        if( chara == null || chara.Count < 1 )  return new List<CharaData>();
        List<CharaData> data = new List<CharaData>();
        for( int i = 0 ; i < chara.Count ; i++ )    data.Add( new CharaData( chara[i].data , chara[i].number , false , chara[i].exp ) );
        return data;
	}

	public Dictionary<string, object> getQuery()
	{
        Dictionary<string, object>      query = new Dictionary<string, object>(32);

        query.Add( "TowerID"                , ID );
        query.Add( "TowerNumber"            , Number );
        // Flags go in as 1L or 0L and numbers as long or double because setInitQuery unboxes them
        // with exact long and double casts; a boxed int there would throw.
        query.Add( "TowerIsClear"           , isClear ? 1L : 0L );
        query.Add( "TowerIsFinish"          , isFinish ? 1L : 0L );
        query.Add( "TowerIsItemRecord"      , isItemRecord ? 1L : 0L );
        // Writes the value the stageNum getter returns, so the stored number is the range-mapped
        // one.
        query.Add( "TowerStage"             , (long)stageNum );
        query.Add( "TowerNowStage"          , (long)nowStageNum );
        query.Add( "TowerUseChara"          , (long)useChara );
        query.Add( "TowerMaxChara"          , (long)maxEquipSet );
        query.Add( "TowerIsContinue"        , isContinue ? 1L : 0L );
        query.Add( "TowerContinueCount"     , (long)continueCount );
        query.Add( "TowerLife"              , (double)life );
        query.Add( "TowerIsNextStage"       , isNextStage ? 1L : 0L );
        query.Add( "TowerIsRetire"          , isRetire ? 1L : 0L );
        query.Add( "TowerIsItemGet"         , isItemGet ? 1L : 0L );
        // Left out when empty, so setInitQuery keeps the current stageItem in that case.
        if( !string.IsNullOrEmpty( stageItem ) )    query.Add( "TowerStageItem" , stageItem );

        query = getCharaQuery( query );
        query = getItemQuery( query );

        return query;
	}

	public void setInitQuery( Dictionary<string, object> query )
	{
        if( query.ContainsKey( "TowerID" ) )                ID = (string)query["TowerID"];
        if( query.ContainsKey( "TowerNumber" ) )            Number = (string)query["TowerNumber"];
        if( query.ContainsKey( "TowerIsClear" ) )           isClear = (long)query["TowerIsClear"] > 0;
        if( query.ContainsKey( "TowerIsFinish" ) )          isFinish = (long)query["TowerIsFinish"] > 0;
        if( query.ContainsKey( "TowerIsItemRecord" ) )      isItemRecord = (long)query["TowerIsItemRecord"] > 0;
        if( query.ContainsKey( "TowerStage" ) )             stageNum = (int)(long)query["TowerStage"];
            if( query.ContainsKey( "TowerNowStage" ) )          nowStageNum = (int)(long)query["TowerNowStage"];
        if( query.ContainsKey( "TowerUseChara" ) )          useChara = (int)(long)query["TowerUseChara"];
        if( query.ContainsKey( "TowerMaxChara" ) )          maxEquipSet = (int)(long)query["TowerMaxChara"];
        if( query.ContainsKey( "TowerIsContinue" ) )        isContinue = (long)query["TowerIsContinue"] > 0;
        if( query.ContainsKey( "TowerContinueCount" ) )     continueCount = (int)(long)query["TowerContinueCount"];
        if( query.ContainsKey( "TowerLife" ) )              life = (float)(double)query["TowerLife"];
        if( query.ContainsKey( "TowerIsNextStage" ) )       isNextStage = (long)query["TowerIsNextStage"] > 0;
        if( query.ContainsKey( "TowerIsRetire" ) )          isRetire = (long)query["TowerIsRetire"] > 0;
        if( query.ContainsKey( "TowerIsItemGet" ) )         isItemGet = (long)query["TowerIsItemGet"] > 0;
        if( query.ContainsKey( "TowerStageItem" ) )         stageItem = (string)query["TowerStageItem"];

        // Runs after the scalar fields so setCharaQuery loops over the maxEquipSet just loaded.
        setCharaQuery( query );
        setItemQuery( query );
	}

    public Dictionary<string, object> getCharaQuery( Dictionary<string, object> query )
    {
        if( charaData == null || charaData.Count < 1 )      return query;
        for( int i = 0 ; i < charaData.Count ; i++ )
        {
            // Keys use 1-based suffixes. A character that lacks either equipment field is skipped,
            // and no TowerCharaExp is written for it either.
            if( charaData[i].data.Has( "EquipmentName" + ( i + 1 ) ) && charaData[i].data.Has( "Equipment" + ( i + 1 ) ) )
            {
                query.Add( "TowerEquipmentName" + ( i + 1 )    , charaData[i].data.GetString( "EquipmentName" + ( i + 1 ) ) );
                query.Add( "TowerEquipment" + ( i + 1 )        , charaData[i].data.GetString( "Equipment" + ( i + 1 ) ) );
                query.Add( "TowerCharaExp" + ( i + 1 )         , charaData[i].exp );
            }
        }
        return query;
    }

    public void setCharaQuery( Dictionary<string, object> query )
    {
        charaData                                   = new List<CharaData>();
        // One scratch object is reused for every slot, so fields written for an earlier slot
        // remain on it for later ones.
        KiiWrapperObject                            chara = KiiWrapper.Bucket( Setting.Bucket.App.DummyUserList , KiiWrapper.SaveLevel.Save ).NewKiiObject();

        // A slot without its equipment pair adds nothing, so list positions can differ from slot
        // numbers: slots 1 and 3 stored give a two-entry list.
        for( int i = 0 ; i < maxEquipSet ; i++ )
        {
            if( query.ContainsKey( "TowerEquipmentName" + ( i + 1 ) ) && query.ContainsKey( "TowerEquipment" + ( i + 1 ) ) )
            {
                chara["EquipmentName" + ( i + 1 )]     = (string)query["TowerEquipmentName" + ( i + 1 )];
                chara["Equipment" + ( i + 1 )]         = (string)query["TowerEquipment" + ( i + 1 )];
                
                charaData.Add( CharaData.GetDummyCharaData( chara , mResource.User , i ) );
            }
            if( query.ContainsKey( "TowerCharaExp" + ( i + 1 ) ) )     chara["Exp"] = (long)query["TowerCharaExp" + ( i + 1 )];
        }

    }

    public Dictionary<string, object> getItemQuery( Dictionary<string, object> query )
    {
        if( item == null || item.Count < 1 )      return query;
        // Stored as one comma-joined string; nothing is written for an empty or null list.
        query.Add( "TowerItemData" , string.Join( "," , item.ToArray() ) );
        return query;
    }

    public void setItemQuery( Dictionary<string, object> query )
    {
        item = new List<string>();
        // An absent or empty value leaves item as an empty list.
        if( query.ContainsKey( "TowerItemData" ) && !string.IsNullOrEmpty( (string)query["TowerItemData"] ) )     item = new List<string>( ((string)query["TowerItemData"]).Split(",".ToCharArray()) );
    }

	public void clearData()
	{
        // Removes the stored record, then resets every field, including ID, so isSet returns false
        // afterwards.
        ZDatabase.instance.RemoveField( mUtil.sha256( "TowerData" ) );
        this = new TowerData();
	}

    public void saveData()
    {
        Dictionary<string, object>  query = getQuery();
        if( query != null && query.Count > 0 )       ZDatabase.instance.WriteEnc( mUtil.sha256( "TowerData" ) , mUtil.getQuery( query ) );
    }

    public static TowerData loadData()
    {
        TowerData                   data = new TowerData();
        data.restartQuery           = new Dictionary<string, object>(32);

        // When nothing is stored, the result is a default struct whose only set field is an empty
        // restartQuery.
        if( ZDatabase.instance.ReadEncString( mUtil.sha256( "TowerData" ) ) != null && ZDatabase.instance.ReadEncString( mUtil.sha256( "TowerData" ) ).Length > 0 )
        {
            // mUtil.setQuery parses the stored string into restartQuery, and setInitQuery then
            // applies it field by field.
            data.restartQuery       = mUtil.setQuery( ZDatabase.instance.ReadEncString( mUtil.sha256( "TowerData" ) ) , data.restartQuery );
            data.setInitQuery( data.restartQuery );
        }

        return data;
    }

	public bool isSet()
	{
		// True only for a non-empty ID that Setting.BattleTower.Data knows; update and the
		// stageNum getter rely on the same lookup.
		return ( ID != null && ID.Length > 0 && Setting.BattleTower.Data.ContainsKey(ID) );
	}
}
