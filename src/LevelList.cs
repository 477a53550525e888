/*
 * Drives a scrolling list of game difficulty levels, each shown as a panel with its stamina cost
 * and expected experience and gold bonus for the current mode. init expands the sLevel to eLevel
 * range into mData, a run of at least five entries keyed from 0, and builds one panel object per
 * entry. mView holds the panels currently placed, keyed by view slot; next and prev move pointView
 * and pointData together, dropping the slot that leaves the window and filling the slot that
 * enters it from mData. The constructor only stores settings, so init must run before anything
 * that reads mData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using KiiCorp.Cloud.Storage;

public class LevelList : mList
{
	/// <summary>
	/// Shared by every instance. After each step the slot viewCount away on the trailing side is
	/// dropped and the slot viewCount - 1 away on the leading side is filled.
	/// </summary>
	public static int viewCount = 3;
	public string SoundName;
	bool onSound;
    GameData.GameMode mode;
    public PageController controller;
    public bool isTower;
    public bool isCol;
    public bool isSession;
    public bool isView;
    public int towerCount;
    public string towerID;
    public FixedSetting.BattleTower.StageType towerType;
	public GameData.GameLevel sLevel;
	public GameData.GameLevel eLevel;
	
	/// <summary>
	/// Keys are view slot numbers and can go negative as the list scrolls; each value shares its
	/// panel object with an mData entry.
	/// </summary>
	public Dictionary<int ,LevelMetaData>      mView;		// リスト内データ（ビュー用）
	/// <summary>
	/// Keys run from 0 to Count - 1 in the order init adds them; only init creates this dictionary.
	/// </summary>
	public Dictionary<int ,LevelMetaData>      mData;		// リスト内データ（Json用）

	public LevelList( PageController controller , GameData.GameMode mode , bool isCol = false , bool isSession = false , bool isView = false , bool isTower = false , string towerID = null , int towerCount = 0 , GameData.GameLevel sLevel = GameData.GameLevel.Simple , GameData.GameLevel eLevel = GameData.GameLevel.Hell )
	{
		pointView			= 0;
        pointData			= 0;
		SoundName			= null;
		defaultDesign		= new mDesign();
        itemDesign          = new mDesign();
        grid                = Vector3.zero;
        transition          = TRANSITION.NONE;
        this.controller     = controller;
        this.mode           = mode;
        this.isCol          = isCol;
        this.isTower        = isTower;
        this.towerCount     = towerCount;
        this.towerID        = towerID;
        this.isSession      = isSession;
        this.isView         = isView;
        towerType           = FixedSetting.BattleTower.StageType.Normal;
        // towerType stays Normal unless towerID names a known tower whose stage list has an entry
        // at index towerCount. That stage's type then feeds the bonus calculation in initData.
        if( !string.IsNullOrEmpty( towerID ) && Setting.BattleTower.Data.ContainsKey( towerID ) && Setting.BattleTower.Data[towerID].battleTower.stageData.Count > this.towerCount )  towerType = Setting.BattleTower.Data[towerID].battleTower.stageData[this.towerCount].type;
		this.sLevel			= sLevel;
		this.eLevel			= eLevel;
		mView				= new Dictionary<int ,LevelMetaData>(8);
		pointRange			= new mRange();
	}

    public Dictionary<string , object>[] getIDList()
    {
        // Entries follow mData enumeration order. Because init repeats the level range, the same
        // level ID can appear more than once.
        Dictionary<string , object>[]       list = new Dictionary<string , object>[mData.Count];
        int                                 count = 0;
        foreach( KeyValuePair< int, LevelMetaData> pair in mData )
        {
            // loadkey is the level ID with a music prefix, so an ID of Hell gives musicHell.
            list[count] = new Dictionary<string , object>(8) { { "id" , pair.Value.ID } , { "loadkey" , "music" + pair.Value.ID } };
            count++;
        }
        return list;
    }

	/// <summary>
	/// next steps through nextItem, which lowers pointView and pointData; prev goes through
	/// prevItem, which raises them.
	/// </summary>
	public override void next( bool isSound = true )
	{
		next( 1 , isSound );
	}

	public override void prev( bool isSound = true )
	{
		prev( 1 , isSound );
	}
	
	public override void next( int num , bool isSound = true ) 
	{
        for( int i = 0 ; i < num ; i++ ) 	nextItem( isSound );
	}

	public override void prev( int num , bool isSound = true ) 
	{
        for( int i = 0 ; i < num ; i++ )    prevItem( isSound );
	}

	public LevelMetaData get()				    		{ return mView[pointView]; }
	/// <summary>
	/// Adds the offset to the current data pointer and passes the sum through the inherited range
	/// helper before indexing mData.
	/// </summary>
	public LevelMetaData get( int point )		    	{ int num = range( pointData + point , 0 , mData.Count ); return mData[num]; }
    public LevelMetaData getData()							{ return mData[0]; }
    public LevelMetaData getData( int point )				{ return mData[point]; }
    public LevelMetaData rand()                             { return mData[ UnityEngine.Random.Range( 0 , mData.Count - 1 ) ]; }

	public override bool ContainsKey( string ID )
	{
		// Matches on the level name held in ID, not on the mData key.
		foreach( KeyValuePair<int,LevelMetaData> pair in mData ){ if( pair.Value.ID == ID ) return true; }
		return false;
	}

	public class LevelMetaData : mList.MetaData
	{
		public LevelViewData    item;
		public GameData.GameLevel       level;
		public int number;

		public LevelMetaData( GameData.GameLevel level )
		{
			this.level		= level;
			// ID is the enum member name and number its integer value, so two entries for the same
			// level share both.
			ID				= string.Empty + level.ToString();
            number          = (int)level;
		}

		public LevelMetaData( GameData.GameLevel level , LevelViewData item )
		{
            this.level      = level;
            ID              = string.Empty + level.ToString();
            number          = (int)level;
			this.item		= item;
		}

        /// <summary>
        /// The copy references the same LevelViewData, so the clone and its source show and move
        /// one shared GameObject.
        /// </summary>
        public LevelMetaData clone{ get{ return new LevelMetaData( level , item ); } }

        /// <summary>
        /// Renames and repositions the shared panel object in place, then returns this entry so a
        /// caller can chain clone.
        /// </summary>
        public LevelMetaData get( string name , Vector3 pos )
        {
            item.obj.name           = name;
            item.tfm.localPosition  = pos;
            return this;
        }
	}

    public class LevelViewData
    {
        public GameObject   obj;
        public Transform    tfm;
        public UISprite     click;

        public LevelViewData( GameObject obj , UISprite click )
        {
            this.obj    = obj;
            this.click  = click;
            tfm         = obj.transform;
        }
    }

	public override void active( bool flag )
	{
		mView[pointView].item.obj.SetActive(flag);
	}

	public override void activeAll( bool flag )
	{
		foreach( KeyValuePair<int,LevelMetaData> pair in mView ){ pair.Value.item.obj.SetActive(flag); }
	}

	public override void activeOther( bool flag )
	{
		foreach( KeyValuePair<int,LevelMetaData> pair in mView )
		{
			// Compares by ID, so any other panel showing the same level as the current one is left
			// unchanged too.
			if( pair.Value.ID != mView[pointView].ID )	pair.Value.item.obj.SetActive(flag);
		}
	}

    public override Vector3 init( GameObject settle , mDesign design , Transform parent , Vector3 grid , string soundName )
	{
		// onSound stays false while the starting panels are laid out, so the two prev calls below
		// play no sound.
		onSound         = false;
		this.settle		= settle;
		this.parent     = parent;
		SoundName       = soundName;
		mView			= new Dictionary<int,LevelMetaData>(8);
		mData			= new Dictionary<int,LevelMetaData>();
        
        int             count = 0;
        // Repeats the whole range from eLevel down to sLevel until at least five entries exist.
        // With a two-level range the passes give 2, then 4, then 6 entries. Each pass adds
        // something only when (int)sLevel <= (int)eLevel.
        while( mData.Count < 5 )
        {
            for( int i = (int)eLevel ; i >= (int)sLevel ; i-- )
            {
                // Every entry, including a repeated level, gets its own panel object from
                // initData.
                mData.Add( count , new LevelMetaData( (GameData.GameLevel)i , initData( i ) ) );
                count++;
            }
        }

		defaultDesign	= design.set(this.parent);
        itemDesign      = design;
        this.grid       = grid;
		pointView		= 0;
		pointData		= 0;

		// Each create places the entry at pointData into slot pointView, with the inherited
		// forward step run between them. The two prev calls then raise both pointers by one each.
		create(); forward( mData.Count );
		create(); forward( mData.Count );
		create();
		prev(true);
		prev(true);
		
		onSound         = true;
        return reset();
	}

    LevelViewData initData( int i )
    {
        // The panel is named after the level's integer value and placed at grid times that value
        // under parent.
        GameObject  obj             = mLayout.setObject( string.Empty + i , parent , grid * i , mLayout.scale() );
            mLayout.setSpriteAttribute(	mLayout.SpriteType.TileTileTile ,
                                        mLayout.setSprite( Setting.LevelList.Background.clone.set( obj.transform ) )
                                        );
            mLayout.setTexture( Setting.LevelList.Thumb.clone.set( mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.MenuImage) ).set( obj.transform ) );
            mLayout.setLabelWidth( Setting.LevelList.Title ,
                                            mLayout.setLabel( Setting.LevelList.Title.clone.set( GameData.GameLevelLabel[i] ).set( GameData.GameLevelColor[i] ).set( obj.transform ) )
                                            );

        int             cost = 0;
        int             bonusExp = 0;
        int             bonusGold = 0;
        // Practice modes skip every calculation. Cost and both bonuses stay 0, and the labels
        // below show that as -.
        if( mode != GameData.GameMode.Practice  && mode != GameData.GameMode.PracticeTutorial )
        {
            if( isCol )
            {
                // Cost is 0 for an invited or media-linked match. Otherwise the stamina figure is
                // scaled by ColStaminaAdjust and truncated to int.
                cost = ( mResource.Mode.get<int>( "ColInvited" , 0 ) > 0 || !string.IsNullOrEmpty( mResource.Mode.get<string>( "MediaID" , null ) ) ) ? 0 : (int)( mParams.getUseStamina( mResource.User.useStamina , (GameData.GameLevel)i , mResource.Mode.get<string>( "MusicID" , string.Empty ) , ( mResource.Mode.get<int>( "MusicBaught" , 0 ) > 0 ) , false , null , 0 , true , isSession , isView ) * Setting.Game.ColStaminaAdjust );
                // Session bonuses use both players' MultiUser values from mResource.Mode. The
                // other branch uses the local user's exp and party point against the VS opponent
                // values. Both branches scale by the Col adjust factors and truncate.
                if( isSession )
                {
                    bonusExp   = (int)( mParams.getBonusExp( mResource.Mode.get<long>( "MultiUserExpMe" , 1 ) , mResource.Mode.get<int>( "MultiUserPartyPointMe" , 1 ) , mResource.Mode.get<int>( "MultiUserPartyPointEnemy" , 1 ) , mResource.Mode.get<long>( "MultiUserExpEnemy" , 1 ) , mParams.UserType.Random , 0 , (GameData.GameLevel)i , mResource.Mode.get<string>( "MusicID" , string.Empty ) , false , FixedSetting.BattleTower.StageType.Normal , true ) * Setting.Game.ColExpAdjust );
                    bonusGold  = (int)( mParams.getBonusGold( mResource.Mode.get<long>( "MultiUserExpMe" , 1 ) , mResource.Mode.get<int>( "MultiUserPartyPointMe" , 1 ) , mResource.Mode.get<int>( "MultiUserPartyPointEnemy" , 1 ) , mResource.Mode.get<long>( "MultiUserExpEnemy" , 1 ) , mParams.UserType.Random , 0 , (GameData.GameLevel)i , mResource.Mode.get<string>( "MusicID" , string.Empty ) , false , FixedSetting.BattleTower.StageType.Normal , true ) * Setting.Game.ColGoldAdjust );
                }
                else
                {
                    bonusExp   = (int)( mParams.getBonusExp( mResource.User.exp , mResource.User.chara.partyPoint , mResource.Mode.get<int>( "VSUserPartyPoint" , 1 ) , mResource.Mode.get<long>( "VSUserExp" , 1 ) , mParams.UserType.Random , 0 , (GameData.GameLevel)i , mResource.Mode.get<string>( "MusicID" , string.Empty ) , false , FixedSetting.BattleTower.StageType.Normal , true ) * Setting.Game.ColExpAdjust );
                    bonusGold  = (int)( mParams.getBonusGold( mResource.User.exp , mResource.User.chara.partyPoint , mResource.Mode.get<int>( "VSUserPartyPoint" , 1 ) , mResource.Mode.get<long>( "VSUserExp" , 1 ) , mParams.UserType.Random , 0 , (GameData.GameLevel)i , mResource.Mode.get<string>( "MusicID" , string.Empty ) , false , FixedSetting.BattleTower.StageType.Normal , true ) * Setting.Game.ColGoldAdjust );
                }
            }
            else
            {
                // No stamina cost while a stored tower run is set and continuing. The bonuses here
                // also use the opponent type and ranking, plus the tower stage type chosen in the
                // constructor.
                cost = ( mResource.Tower.isSet() && mResource.Tower.isContinue ) ? 0 : mParams.getUseStamina( mResource.User.useStamina , (GameData.GameLevel)i , mResource.Mode.get<string>( "MusicID" , string.Empty ) , ( mResource.Mode.get<int>( "MusicBaught" , 0 ) > 0 ) , isTower , towerID , towerCount );
                bonusExp   = mParams.getBonusExp( mResource.User.exp , mResource.User.chara.partyPoint , mResource.Mode.get<int>( "VSUserPartyPoint" , 1 ) , mResource.Mode.get<long>( "VSUserExp" , 1 ) , (mParams.UserType)mResource.Mode.get<int>( "VSUserType" , 0 ) , mResource.Mode.get<int>( "VSUserRanking" , 0 ) , (GameData.GameLevel)i , mResource.Mode.get<string>( "MusicID" , string.Empty ) , isTower , towerType );
                bonusGold  = mParams.getBonusGold( mResource.User.exp , mResource.User.chara.partyPoint , mResource.Mode.get<int>( "VSUserPartyPoint" , 1 ) , mResource.Mode.get<long>( "VSUserExp" , 1 ) , (mParams.UserType)mResource.Mode.get<int>( "VSUserType" , 0 ) , mResource.Mode.get<int>( "VSUserRanking" , 0 ) , (GameData.GameLevel)i , mResource.Mode.get<string>( "MusicID" , string.Empty ) , isTower , towerType );
            }
        }
        // The stamina box sits at y -60 within the panel and the bonus box at y -190.
        GameObject      tutorialBox = mLayout.setObject( Setting.LevelList.Box.Design.clone.set( new Vector3( 0 , -60 , 0 ) ).set( obj.transform ) );
            mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile , mLayout.setSprite( Setting.LevelList.Box.Background.clone.set( tutorialBox.transform ) ) );
            mLayout.setLabelWidth( Setting.LevelList.Box.Title , mLayout.setLabel( Setting.LevelList.Box.Title.clone.set( Localization.Get("UseStamina") ).set( tutorialBox.transform ) ) );
                // A cost of 0 or below is printed as -; the experience and gold labels follow the
                // same rule.
                mLayout.setLabelWidth( 1 , Setting.LevelList.Box.Stamina , mLayout.setLabel( Setting.LevelList.Box.Stamina.clone.set( ( cost <= 0 ) ? "-" : string.Empty + cost ).set( tutorialBox.transform ) ) );
            GameObject  multiBox = mLayout.setObject( Setting.LevelList.Box.Design.clone.set( new Vector3( 0 , -190 , 0 ) ).set( obj.transform ) );
            mLayout.setSpriteAttribute( mLayout.SpriteType.TileTileTile , mLayout.setSprite( Setting.LevelList.Box.Background.clone.set( multiBox.transform ) ) );
            mLayout.setLabelWidth( Setting.LevelList.Box.Title , mLayout.setLabel( Setting.LevelList.Box.Title.clone.set( Localization.Get("EarnBonus") ).set( multiBox.transform ) ) );
                mLayout.setLabelWidth( Setting.LevelList.Box.Bonus.ExpTitle , mLayout.setLabel( Setting.LevelList.Box.Bonus.ExpTitle.clone.set( Localization.Get("ThisExp") ).set( multiBox.transform ) ) );
                mLayout.setLabelWidth( 1 , Setting.LevelList.Box.Bonus.ExpLabel , mLayout.setLabel( Setting.LevelList.Box.Bonus.ExpLabel.clone.set( ( bonusExp <= 0 ) ? "-" : string.Empty + bonusExp ).set( multiBox.transform ) ) );
                mLayout.setSprite( Setting.LevelList.Box.Bonus.GoldTitle.clone.set( multiBox.transform ) );
                mLayout.setLabelWidth( 1 , Setting.LevelList.Box.Bonus.GoldLabel , mLayout.setLabel( Setting.LevelList.Box.Bonus.GoldLabel.clone.set( ( bonusGold <= 0 ) ? "-" : string.Empty + bonusGold ).set( multiBox.transform ) ) );

        // The selection sprite takes the level colour, so it matches the title label.
        UISprite        click   = mLayout.setSprite(   Setting.LevelList.Select.clone.set( obj.transform ).set( GameData.GameLevelColor[i] ).set( UIBasicSprite.Type.Tiled ).set( false ) );

        return new LevelViewData( obj , click );
    }

	void create()	
	{
        // Stores a clone that names the panel viewSlot-dataIndex, such as 0-3, and moves it to
        // that slot's position.
        mView[pointView] = mData[pointData].get( pointView + "-" + pointData , setPostion(pointView) ).clone;
	}
	
	/// <summary>
	/// Called by prev. With viewCount 3 and pointView 0, both pointers become 1, slot -2 is
	/// removed, and slot 3 is filled, if empty, from mData at the range-mapped index pointData + 2.
	/// </summary>
	Vector3 prevItem( bool isSound = true )
	{
		pointView++;
		pointData++;
		if( mView.ContainsKey( pointView - viewCount ) )	mView.Remove( pointView - viewCount );
		if( !mView.ContainsKey( pointView + ( viewCount - 1 ) ) ) 
		{
			int num	= range( pointData + ( viewCount - 1 ) , 0 , mData.Count );
			mView[pointView + ( viewCount - 1 ) ] = mData[num].get( pointView + ( viewCount - 1 ) + "-" + num , setPostion(pointView + ( viewCount - 1 )) ).clone;
		}

		// Sound plays only after init has finished, only when the caller asks for it, and only
		// when the named clip is loaded.
		if( onSound && isSound && SoundName != null && mResource.Asset.audios.ContainsKey( SoundName ) ) 	mResource.Audio.audioPlay( SoundName );
		// Returns the panel position for the new pointView; the next and prev overloads discard
		// it.
		return panelPostion(pointView);
	}

	/// <summary>
	/// Called by next and mirrors prevItem: it lowers both pointers, then with viewCount 3 it drops
	/// slot pointView + 3 and fills slot pointView - 2.
	/// </summary>
	Vector3 nextItem( bool isSound = true )
	{
		pointView--;
		pointData--;
		if( mView.ContainsKey( pointView + viewCount ) )	mView.Remove( pointView + viewCount );
		if( !mView.ContainsKey( pointView - ( viewCount - 1 ) ) ) 
		{
			int num	= range( pointData - ( viewCount - 1 ) , 0 , mData.Count );
			mView[pointView - ( viewCount - 1 ) ] = mData[num].get( pointView - ( viewCount - 1 ) + "-" + num , setPostion(pointView - ( viewCount - 1 )) ).clone;
		}
		if( onSound && isSound && SoundName != null && mResource.Asset.audios.ContainsKey( SoundName ) )	mResource.Audio.audioPlay( SoundName );
		return panelPostion(pointView);
	}
}
