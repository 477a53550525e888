/*
 * Shows the player's owned abilities as a paged, sortable grid, where each ability can be opened
 * or marked as a favourite. setInit and setReload query the user's ability bucket and rebuild data
 * (object URIs), uri2id (URI to ID), favList and newList. setContents and setUpdate then build the
 * scroll list and set the pagination button states from those collections. The page index seek and
 * sortMode are kept in shared mode and setting state, so they come back when the page is entered
 * again. Paging and sorting input goes through setControl, while a long press runs a favourite
 * toggle as a coroutine that hands its last step to mResource.Thread.main.
 */
using UnityEngine;
using KiiCorp.Cloud.Storage;
using System.Collections;
using System.Collections.Generic;

public class ItemAbilityMD : PageModule
{
	public string					tmpData;
	/// <summary>
	/// Object URIs of the loaded abilities in query order; the strings handed to setAbility are
	/// looked up as these URIs.
	/// </summary>
	public List<string>				data;
	/// <summary>
	/// Maps each URI in data to the object's ID field; that ID must exist in Setting.Ability.Data
	/// before an ability is opened or toggled.
	/// </summary>
	public Dictionary<string, string>	uri2id;
	/// <summary>
	/// URIs whose CreateTime lies within Setting.Main.NewTime of the current time.
	/// </summary>
	public List<string>				newList;
	/// <summary>
	/// URIs whose Favorite field is positive; setAbilityFavoriteCalc adds and removes entries in
	/// place.
	/// </summary>
	public List<string>				favList;
	/// <summary>
	/// Number of objects returned by the last query, used for the range label.
	/// </summary>
	public int						count;

	/// <summary>
	/// Overwritten in setFrame from the saved setting and advanced by setControl; it is also part
	/// of the scroll list key.
	/// </summary>
	public ModeData.SortMode		sortMode					= ModeData.SortMode.Name;

	public ScrollListModule			abilityList;

	/// <summary>
	/// Zero-based page index, restored from the mode value ListSeekCount in setFrame.
	/// </summary>
	int								seek						= 0;
	/// <summary>
	/// Gates both the Next button and the Next branch of setControl; while it is false, paging
	/// forward is refused.
	/// </summary>
	bool							hasNext						= false;

	GenericButton					prevButton;
	GenericButton					nextButton;
	GenericButton					sortButton;

	protected override void initData()
	{
		base.initData(
			"ItemAbility", "IItem", Localization.Get("ItemAbilityPage"), string.Empty,
			false,
			ModeData.Mode.Item,
			false,	// Social Button
			false,	// UserInfo
			true, false,	// Push
			false,
			new mDefine[ 0 ],
			new mDefine[ 0 ]
		);
	}

	protected override void setFrame()
	{
		base.setFrame();

		controller.infomationModule.sub( pageName );

		controlModule = ControlModule.Initialize(
			this.gameObject,
			this.transform,
			controller,
			Setting.StatusAbilitySelect.LeftMenu,
			Setting.StatusAbilitySelect.RightMenu
		);

		// The sort mode and page are restored before setContents builds the list with them.
		sortMode					= mResource.Mode.setting.SortModeSkill;

		seek						= mResource.Mode.now<int>( "ListSeekCount", 0 );
	}

	protected override void setContents()
	{
		base.setContents();

		// The key combines ID, page and sort mode, so each page and ordering gets its own list.
		// setAbility and setGesture on this object are registered as the list's callbacks.
		abilityList				= ScrollListModule.Initialize(
			ID + seek.ToString( ) + sortMode.ToString( ),
			ScrollListModule.Type.SkillList,
			this.gameObject, "setAbility", Setting.Common.GridView,
			contents.transform,
			new Vector3( 400.0f, 640.0f, 0.0f ), // row column max // scale
			controller, true
		).setGesture( this.gameObject, "setGesture" );

		// In landscape the shared pagination landscape offset is added to the button position.
		prevButton				= GenericButton.Initialize(
			0, this.gameObject, "setPrev",
			Setting.List.Pagenation.PrevButton, Setting.List.Pagenation.PrevButton,
			null,
			GenericButton.Mode.Circle,
			Setting.List.Pagenation.PrevColor,
			false,
			controller.buttonLayer.transform,
			Setting.List.Pagenation.PrevPosition + ( mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero )
		);

		nextButton				= GenericButton.Initialize(
			0, this.gameObject, "setNext",
			Setting.List.Pagenation.NextButton, Setting.List.Pagenation.NextButton,
			null,
			GenericButton.Mode.Circle,
			Setting.List.Pagenation.NextColor,
			false,
			controller.buttonLayer.transform,
			Setting.List.Pagenation.NextPosition + ( mResource.Instance.scene.isLandscape ? Setting.List.Pagenation.LandscapePosition : Vector3.zero )
		);

		// textureTransform is just the Next button's transform, so both circle buttons get the
		// same scale.
		Transform textureTransform		= nextButton.transform;
		Vector3 localScale				= Setting.List.Pagenation.CircleButtonScale;

		prevButton.transform.localScale	= localScale;
		textureTransform.localScale		= localScale;

		// In landscape the sort button uses Setting.Common.LandscapeOffset, not the pagination
		// offset.
		sortButton				= GenericButton.Initialize(
			0 /* Key */, this.gameObject, "setSort", null /* Disable */,
			Localization.Get( ModeData.SortModeName[ (int)sortMode ] ) /* Enable */, null,
			GenericButton.Mode.SortButton,
			Setting.List.Pagenation.SortColor,
			false,
			controller.buttonLayer.transform,
			Setting.List.Pagenation.SortPosition + ( mResource.Instance.scene.isLandscape ? Setting.Common.LandscapeOffset : Vector3.zero )
		);

		abilityList.add(
			data, newList, favList,
			uri2id
		);
		abilityList.setShow( true );

		// Sets the localized sort name and then refits the label width to it.
		sortButton.label.text	= Localization.Get( ModeData.SortModeName[ (int)sortMode ] );
		mLayout.setLabelWidth( 1.0f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label );

		// Prev is usable only past the first page, and Next only while hasNext is set.
		if( seek > 0 ) {
			prevButton.setDisable( false );
		} else {
			prevButton.setDisable( true );
		}

		if( hasNext ) {
			nextButton.setDisable( false );
		} else {
			nextButton.setDisable( true );
		}
	}

	protected override void setShow()
	{
		base.setShow();

		// The count label gets the total, the first shown index and the last shown index. Say
		// GridMaxCount is 20, seek is 1 and count is 45: the values are 45, 21 (seek*20+1 passed
		// through mUtil.low with 1) and 40, since 45 is not below 2*20. With count 30 the last
		// index becomes 30, and an empty list shows 0 as its first index.
		controller.infomationModule.set( "ListCountFormat", new string[] { count.ToString( ), ( count > 0 ? mUtil.low( seek * Setting.Common.GridMaxCount + 1, 1 ) : 0 ).ToString( ), ( count < ( seek + 1 ) * Setting.Common.GridMaxCount ) ? count.ToString( ) : ( ( seek + 1 ) * Setting.Common.GridMaxCount ).ToString( ) } );

		// Runs only outside the tutorial flow and after ItemInSkill is set. With no abilities, the
		// CantSelect hint comes first, and once it is marked, the Select hint is offered instead.
		// With abilities, only the Select hint is offered.
		if( !TutorialController.isTutorial( ) && mResource.User.isTutorial( "ItemInSkill" ) ) {
			if( data == null || data.Count < 1 ) {
				if( !mResource.User.isTutorial( "ItemSkillCantSelectInSkill" ) ) {
					mResource.Instance.turoailWindow.set( "ItemSkillCantSelectInSkill" );
				} else if( !mResource.User.isTutorial( "ItemSkillSelectInSkill" ) ) {
					mResource.Instance.turoailWindow.set( "ItemSkillSelectInSkill" );
				}
			} else {
				if( !mResource.User.isTutorial( "ItemSkillSelectInSkill" ) ) {
					mResource.Instance.turoailWindow.set( "ItemSkillSelectInSkill" );
				}
			}
		}

		// Shows the learned hint when ItemSkillLearning2InSkill is set and the hint's own flag is
		// not.
		if( !TutorialController.isTutorial( ) && mResource.User.isTutorial( "ItemSkillLearning2InSkill" ) && !mResource.User.isTutorial( "ItemSkillLearnedInSkill" ) ) {
			mResource.Instance.turoailWindow.set( "ItemSkillLearnedInSkill" );
		}
	}

	protected override void setUpdate( ModeData.ControlMode mode )
	{
		base.setUpdate( mode );

		// Rebuilds the grid under the new key after a reload and repeats the label and
		// button-state steps of setContents; the buttons themselves are reused.
		abilityList				= ScrollListModule.Initialize(
			ID + seek.ToString( ) + sortMode.ToString( ),
			ScrollListModule.Type.SkillList,
			this.gameObject, "setAbility", Setting.Common.GridView,
			contents.transform,
			new Vector3( 400.0f, 640.0f, 0.0f ), // row column max // scale
			controller, true
		).setGesture( this.gameObject, "setGesture" );

		abilityList.add(
			data, newList, favList,
			uri2id
		);
		abilityList.setShow( true );

		sortButton.label.text	= Localization.Get( ModeData.SortModeName[ (int)sortMode ] );
		mLayout.setLabelWidth( 1.0f, Setting.GenericButton.SortButton.Button.labelDesign, sortButton.label );

		if( seek > 0 ) {
			prevButton.setDisable( false );
		} else {
			prevButton.setDisable( true );
		}

		if( hasNext ) {
			nextButton.setDisable( false );
		} else {
			nextButton.setDisable( true );
		}
	}

	protected override void setReshow( ModeData.ControlMode mode )
	{
		base.setReshow( mode );

		// When the page is shown again, only the count label is refreshed and the grid is left as
		// it was.
		controller.infomationModule.set( "ListCountFormat", new string[] { count.ToString( ), ( count > 0 ? mUtil.low( seek * Setting.Common.GridMaxCount + 1, 1 ) : 0 ).ToString( ), ( count < ( seek + 1 ) * Setting.Common.GridMaxCount ) ? count.ToString( ) : ( ( seek + 1 ) * Setting.Common.GridMaxCount ).ToString( ) } );
	}

	public override void setExit()
	{
		// The three buttons were parented to controller.buttonLayer, not to this page, so each one
		// is destroyed here.
		if( nextButton != null && nextButton.gameObject != null ) {
			Destroy( nextButton.gameObject );
		}

		if( prevButton != null && prevButton.gameObject != null ) {
			Destroy( prevButton.gameObject );
		}

		if( sortButton != null && sortButton.gameObject != null ) {
			Destroy( sortButton.gameObject );
		}
	}

	public void setGesture( int direction )
	{
		// A positive direction pages forward, a negative one pages back, and zero is ignored.
		if( direction > 0 ) {
			setNext( );
		} else if( direction < 0 ) {
			setPrev( );
		}
	}

	public void setPrev() { setControl( ModeData.ControlMode.Prev ); }
	public void setNext() { setControl( ModeData.ControlMode.Next ); }
	public void setSort() { setControl( ModeData.ControlMode.Sort ); }

	public void setAbility( string data )
	{
		// The tapped URI must map to an ID known in Setting.Ability.Data; otherwise the tap does
		// nothing.
		if( string.IsNullOrEmpty( data ) ) { return; }
		if( !Setting.Ability.Data.ContainsKey( uri2id[ data ] ) ) { return; }

		// The ID, the URI and the favourite flag (1 or 0) are placed in mode state before the
		// detail page is loaded.
		mResource.Mode.set( "AbilityData", uri2id[ data ] );
		mResource.Mode.set( "AbilityDataURI", data );

		if( favList.Contains( data ) ) {
			mResource.Mode.set( "AbilityIsFav", 1 );
		} else {
			mResource.Mode.set( "AbilityIsFav", 0 );
		}

		controller.loadModule( ModeData.Mode.Item_Ability_Detail );
	}

	public void setAbility_long( string data )
	{
		if( string.IsNullOrEmpty( data ) ) { return; }
		if( !Setting.Ability.Data.ContainsKey( uri2id[ data ] ) ) { return; }

		mResource.Audio.audioPlay( controller.sLongPress( ) );

		// Clearing the control flag makes setControl ignore input while the toggle runs.
		mResource.Status.unset( Setting.Flag.Control.Enable );

		// The favourite toggle runs as a coroutine on mResource.Thread.load.
		mResource.Thread.load = setAbilityFavoriteCalc( data );
	}

	IEnumerator setAbilityFavoriteCalc( string data )
	{
		// The ID is checked again here because the coroutine runs after the tap.
		if( !Setting.Ability.Data.ContainsKey( uri2id[ data ] ) ) {
			mResource.Thread.main = Error( "DataInvalid" );

			yield break;
		}

		try {
			// Loads the object by its URI and flips Favorite. A stored 1 becomes 0 and the URI is
			// removed from favList; any other value, or a missing field, becomes 1 and the URI is
			// added. The same object is then saved.
			KiiWrapperObject object_ = KiiWrapperObject.CreateByUri( new System.Uri( data ), KiiWrapper.SaveLevel.UnSaveAndKeep );

			if( object_.Has( "Favorite" ) && object_.GetInt( "Favorite" ) == 1 ) {
				object_[ "Favorite" ]		= 0;
				if( favList != null ) {
					favList.Remove( data );
				}
			} else {
				object_[ "Favorite" ]		= 1;
				if( favList != null ) {
					favList.Add( data );
				}
			}
			object_.Save( KiiWrapper.SaveLevel.UnSaveAndKeep );
		} catch( System.Exception exception ) {
			UnityEngine.Debug.Log( exception.StackTrace );

			// The exception message is localized and shown through Error on the main thread.
			mResource.Thread.main = Error( Localization.Get( exception.Message ) );

			yield break;
		}

		// Stops quietly if the page has gone while the save ran; otherwise the finishing step is
		// queued on the main thread.
		if( !isExist( ) ) { yield break; }

		if( !isError ) { mResource.Thread.main = setAbilityFavoriteEnd( ); }
	}

	IEnumerator setAbilityFavoriteEnd()
	{
		// Refreshes the favourite marks in the grid. Under Favorite sort, update also reloads the
		// list so the order follows the new flag.
		abilityList.setFav( favList );

		mResource.Instance.Enable( false );

		if( sortMode == ModeData.SortMode.Favorite ) {
			update( ModeData.ControlMode.Fab );
		}

		yield break;
	}

	public override void setControl(ModeData.ControlMode mode)
	{
		// All input is ignored while an animation runs or while the control flag is cleared.
		if( mResource.Status.anime( ) || !mResource.Status.chk( Setting.Flag.Control.Enable ) ) { return; }

		if( mode == ModeData.ControlMode.Nothing ) {
			return;
		}

		// Select is accepted but has no effect here.
		if( mode == ModeData.ControlMode.Select ) {
		} else if( mode == ModeData.ControlMode.Sort ) {
			// Sort cycles Name, Time, Attribution, Type, Level, Favorite and back to Name, and any
			// other mode also restarts at Name. The choice is stored in the session setting and in
			// PlayerPrefs under a hashed key before reloading. seek is left unchanged, so the page
			// index carries over to the new ordering.
			if( sortMode == ModeData.SortMode.Name ) {
				sortMode				= ModeData.SortMode.Time;
			} else if( sortMode == ModeData.SortMode.Time ) {
				sortMode				= ModeData.SortMode.Attribution;
			} else if( sortMode == ModeData.SortMode.Attribution ) {
				sortMode				= ModeData.SortMode.Type;
			} else if( sortMode == ModeData.SortMode.Type ) {
				sortMode				= ModeData.SortMode.Level;
			} else if( sortMode == ModeData.SortMode.Level ) {
				sortMode				= ModeData.SortMode.Favorite;
			} else {
				sortMode				= ModeData.SortMode.Name;
			}
			mResource.Mode.setting.SortModeSkill = sortMode;
			PlayerPrefs.SetInt( mUtil.sha256( "SettingSortModeSkill" ), (int)sortMode );
			PlayerPrefs.Save( );

			update( mode );
		} else if( mode == ModeData.ControlMode.Next ) {
			// The new page index is stored in ListSeekCount, so setFrame restores it on the next
			// visit.
			if( !hasNext ) { return; }

			seek++;

			mResource.Mode.set( "ListSeekCount", seek );

			update( mode );
		} else if( mode == ModeData.ControlMode.Prev ) {
			if( seek <= 0 ) { return; }

			seek--;

			mResource.Mode.set( "ListSeekCount", seek );

			update( mode );
		} else if( mode == ModeData.ControlMode.Back ) {
			controller.backModule( );
		}
	}

	protected override IEnumerator setInit( bool overwrite )
	{
		try {
			// Loads up to Setting.Common.LoadMaxCount objects of the user's ability list, ordered
			// by sortMode, and builds all four collections from scratch.
			query			= new KiiQuery( );

			query.Limit		= Setting.Common.LoadMaxCount;

			KiiWrapperBucket bucket		= KiiWrapperUser.Bucket( Setting.Bucket.User.AbilityList, KiiWrapper.SaveLevel.UnSaveAndKeep );
			result						= bucket.Query( query, "MyList", sortMode );

			count						= result.Count;

			data						= new List<string>( );
			newList						= new List<string>( );
			favList						= new List<string>( );
			uri2id						= new Dictionary<string, string>( );

			foreach( KiiWrapperObject object_ in result ) {
				data.Add( object_.Uri.ToString( ) );
				// Adding a URI that is already in uri2id throws, which lands in the catch and
				// shows an error.
				uri2id.Add( object_.Uri.ToString( ), object_.GetString( "ID" ) );
				if( object_.Has( "Favorite" ) && object_.GetInt( "Favorite" ) > 0 ) {
					favList.Add( object_.Uri.ToString( ) );
				}
				// An object counts as new while the current Unix time is below CreateTime +
				// NewTime. For example, an object created at 1000 with a NewTime of 600 stays new
				// until 1600.
				if( object_.Has( "CreateTime" ) && /* Now < ( CreateTime + NewTime ) */ mUtil.DateTime2UnixTime( System.DateTime.UtcNow ) < ( object_.GetLong( "CreateTime" ) + Setting.Main.NewTime ) ) {
					newList.Add( object_.Uri.ToString( ) );
				}
			}

			// Once the collections are built, setInitEndProcess runs, and setInitEnd is queued on
			// the main thread unless an error was flagged.
			setInitEndProcess( );
		} catch( System.Exception exception ) {
			UnityEngine.Debug.Log( exception.StackTrace );

			mResource.Thread.main	= Error( Localization.Get( exception.Message ) );

			yield break;
		}

		if( !isError ) { mResource.Thread.main = setInitEnd( overwrite ); }
	}

	protected override IEnumerator setReload( ModeData.ControlMode mode, bool overwrite )
	{
		try {
			query			= new KiiQuery( );

			query.Limit		= Setting.Common.LoadMaxCount;

			KiiWrapperBucket bucket		= KiiWrapperUser.Bucket( Setting.Bucket.User.AbilityList, KiiWrapper.SaveLevel.UnSaveAndKeep );
			// Same query and rebuild as setInit, run for the update after a sort or page change;
			// errors here are shown without logging the stack trace.
			result						= bucket.Query( query, "MyList", sortMode );

			count						= result.Count;

			data						= new List<string>( );
			newList						= new List<string>( );
			favList						= new List<string>( );
			uri2id						= new Dictionary<string, string>( );

			foreach( KiiWrapperObject object_ in result ) {
				data.Add( object_.Uri.ToString( ) );
				uri2id.Add( object_.Uri.ToString( ), object_.GetString( "ID" ) );
				if( object_.Has( "Favorite" ) && object_.GetInt( "Favorite" ) > 0 ) {
					favList.Add( object_.Uri.ToString( ) );
				}
				if( object_.Has( "CreateTime" ) && /* Now < ( CreateTime + NewTime ) */ mUtil.DateTime2UnixTime( System.DateTime.UtcNow ) < ( object_.GetLong( "CreateTime" ) + Setting.Main.NewTime ) ) {
					newList.Add( object_.Uri.ToString( ) );
				}
			}

			setReloadEndProcess( );
		} catch( System.Exception exception ) {
			mResource.Thread.main		= Error( Localization.Get( exception.Message ) );

			yield break;
		}

		// Passes the reload mode on to setReloadEnd on the main thread unless an error was
		// flagged.
		if( !isError ) { mResource.Thread.main = setReloadEnd( mode, overwrite ); }
	}
}
