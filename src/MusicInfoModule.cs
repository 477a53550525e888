/*
 * Builds a music information panel under a given parent. For one track id, it fills the panel from
 * the music and artist settings and fades it in; unset fades it back out. Initialize copies its
 * arguments into fields and calls setFrame once. setFrame builds the rank label, the campaign
 * star, ten attribute icons (every mode but Practice), the event badges (VS only) and three
 * manually run effects. set and unset each start a coroutine that relies on those parts, and mode
 * decides which parts they touch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MusicInfoModule : mObject
{
	public enum Mode
	{
		VS,
		Practice,
		Shop,
		Item
	}

	public PageController	controller;
	public Mode				mode;

	protected UIPanel		InfomationPanel;
	protected UILabel		InfomationRank;
	protected UISprite		InfomationCampaign;
	protected GameObject	AttArea;
	protected Dictionary<int, UISprite>
							AttSprite;

	protected GameObject	EventArea;
	protected List<EventStruct>
							EventSprite;

	public EffectController<Fade>
							ListInfomationPanelFadeIn;
	public EffectController<Fade>
							ListInfomationPanelFadeOut;
	public EffectController<ColorChange>
							ListInfomationPanelColor;

	protected string		data;
	protected GameObject	target;
	protected string		functionID;

	public Vector3			position;
	public Transform		parent;
	public  bool			isTower, isAuto;

	/// <summary>
	/// Stands in for a constructor: every field setFrame reads (parent, position, mode) is assigned
	/// before setFrame runs. target and functionID are only passed on to the controller's artist
	/// call in setProcess.
	/// </summary>
	public static MusicInfoModule Initialize( GameObject target, string functionID, Mode mode, Transform transform, Vector3 position, PageController controller, bool isTower = false, bool isAuto = false )
	{
		GameObject g =	new GameObject();
		MusicInfoModule s = g.AddComponent<MusicInfoModule>();
		s.parent =		transform;
		s.position =	position;
		s.mode =		mode;
		s.isAuto =		isAuto;
		s.target =		target;
		s.functionID =	functionID;

		s.controller = controller;

		s.isTower = isTower;

		s.setFrame();
		return s;
	}

	protected virtual void setFrame()
	{
		InfomationPanel = mLayout.setPanel(
			gameObject,
			Setting.MusicInfo.Design.clone.set( position ).set( parent ).set( 0 ).set( 0 ) );

		if (mode == Mode.Item)
		{
			InfomationRank = mLayout.setLabel(
				Setting.MusicInfo.Rank.clone.set( string.Empty ).set( Setting.MusicInfo.Position ).set( InfomationPanel.transform ) );
		}
		else
		{
			InfomationRank = mLayout.setLabel(
				Setting.MusicInfo.Rank.clone.set( string.Empty ).set( InfomationPanel.transform ) );
		}

		InfomationCampaign = mLayout.setSprite(
			Setting.MusicInfo.CampaignStar.clone.set( Localization.Get("Star") ).set( InfomationPanel.transform ).set( 0 ) );

		// Zeroes the local z after layout, while position.z still drives the draw depth on the
		// next line.
		InfomationPanel.transform.localPosition = new Vector3( InfomationPanel.transform.localPosition.x, InfomationPanel.transform.localPosition.y, 0 );

		// Depth is the negated z, truncated: a z of -5 gives depth 5.
		InfomationPanel.depth = (int)-position.z;


		if ( mode != Mode.Practice )
		{
			AttSprite = new Dictionary<int, UISprite>();

			if (mode == Mode.Item)
			{
				AttArea = mLayout.setObject(
					Setting.MusicInfo.Attribution.Design.clone.set( Setting.MusicInfo.Attribution.Position ).set( InfomationPanel.transform ) );
			}
			else
			{
				AttArea = mLayout.setObject(
					Setting.MusicInfo.Attribution.Design.clone.set( InfomationPanel.transform ) );
			}

			// Ten icons in a 5-by-2 grid: i % 5 picks the column and i / 5 the row, so i = 7 lands
			// at column 2, row 1. Icons are keyed by i * 10 (0, 10 ... 90), matching the step of
			// ten setProcess uses to fill them.
			for ( int i = 0; i < 10; i++ )
			{
				UISprite AttIcon = mLayout.setSprite(
					Setting.MusicInfo.Attribution.Icon.clone.set( AttArea.transform ).add( Setting.MusicInfo.Attribution.GridX * (int)( i % 5.0f ) + Setting.MusicInfo.Attribution.GridY * (int)( i / 5.0f ) ) );

				if ( i >= 5 )
				{
					AttIcon.depth += 1;
				}

				AttSprite.Add( i * 10, AttIcon );
			}
		}


		if ( mode == Mode.VS )
		{
			EventSprite = new List<EventStruct>();

			EventArea = mLayout.setObject(
				Setting.MusicInfo.EventPanel.Design.clone.set( InfomationPanel.transform ) );

			// Creates MaxCount badge slots spaced by Grid, each starting inactive; setProcess
			// fills them from index 0 upward.
			for ( int i = 0; i < Setting.MusicInfo.EventPanel.MaxCount; i++ )
			{
				GameObject EventObject = mLayout.setObject(
					Setting.MusicInfo.EventPanel.Obj.clone.set( EventArea.transform ).add( Setting.MusicInfo.EventPanel.Grid * (float)i ).set( false ) );

				UISprite EventIcon = mLayout.setSpriteAttribute( mLayout.SpriteType.None, UIBasicSprite.Flip.Horizontally, mLayout.setSprite(
					Setting.MusicInfo.EventPanel.Icon.clone.set( EventObject.transform ).set( UIBasicSprite.Type.Sliced ) ) );

				UILabel EventName = mLayout.setLabel(
					Setting.MusicInfo.EventPanel.Label.clone.set( EventObject.transform ) );

				EffectController<JumpAppear> EventEffect = EffectController<JumpAppear>.Prewarm(
					EventObject, "EventEffect" + i,
					new JumpAppear( Setting.MusicInfo.EventPanel.Grid * i, Setting.MusicInfo.EventPanel.Jump, 4, 500, 1000, mTransform.EASETYPE.QUINT_OUT, mTransform.EASETYPE.QUINT_IN ) );

				EventSprite.Add( new EventStruct( EventObject, EventIcon, EventName, EventEffect ) );
			}
		}

		// All three effects are Manual, so they run only when Play is called, as set and unset do.
		ListInfomationPanelFadeIn = EffectController<Fade>.Prewarm( gameObject, "ListInfomationPanelFadeIn", new Fade(), EffectController.EffectOption.Manual );
		ListInfomationPanelFadeOut = EffectController<Fade>.Prewarm( gameObject, "ListInfomationPanelFadeOut", new Fade(), EffectController.EffectOption.Manual );
		ListInfomationPanelColor = EffectController<ColorChange>.Prewarm( gameObject, "ListInfomationPanelColor", new ColorChange(), EffectController.EffectOption.Manual );
	}

	/// <summary>
	/// Each call starts its own coroutine; earlier ones are not stopped here.
	/// </summary>
	public void set( string id, mParams.MusicFileType type, bool campaign, bool isBaught ) { StartCoroutine( setProcess( id, type, campaign, isBaught ) ); }
	private IEnumerator setProcess( string id, mParams.MusicFileType type, bool campaign, bool isBaught )
	{
		if ( type == mParams.MusicFileType.File )
		{
			// The artist call gets target and functionID only when all of these hold: portrait
			// mode, not auto, a controller, a known id and artist, and a non-empty artist url.
			// Otherwise a present controller gets the parameterless call.
			if ( !mResource.Instance.scene.isLandscape && !isAuto && controller != null && Setting.Music.Data.ContainsKey(id) && Setting.Artist.Data.ContainsKey( Setting.Music.Data[id].music.artistID ) && !string.IsNullOrEmpty( Setting.Artist.Data[Setting.Music.Data[id].music.artistID].artist.url ) )
			{
				controller.infomationModule.artist( target, functionID );
			}
			else
			{
				if (controller != null)
				{
					controller.infomationModule.artist();
				}
			}

			// Rank 3 shows as LEVEL3, and the same integer indexes RankColor.
			InfomationRank.text = "LEVEL"+(int)Setting.Music.Data[id].music.rank;
			InfomationRank.color = mParams.RankColor[(int)Setting.Music.Data[id].music.rank];

			if ( campaign )
			{
				InfomationCampaign.alpha = Setting.MusicInfo.CampaignStar.color.a;
			}
			else
			{
				InfomationCampaign.alpha = 0.0f;
			}

			if ( mode != Mode.Practice )
			{
				int i = 0;
				// Attribute kinds 2 to 6 each add one icon per started ten of the genre's value: a
				// value of 25 runs k = 0, 10, 20 and adds three icons. i advances by ten to follow
				// the icon keys.
				for ( int j = 2; j <= 6; j++ )
				{
					for ( int k = 0; k < mParams.GenreAttribution[Setting.Music.Data[id].music.genre][j]; k += 10 )
					{
						AttSprite[i].spriteName = Setting.Common.AttIconName[j];
						AttSprite[i].enabled = true;

						i += 10;
					}
				}

				// Disables the keys left after filling, so icons from an earlier track don't stay
				// visible.
				while ( AttSprite.ContainsKey( i ) )
				{
					AttSprite[i].enabled = false;
					i += 10;
				}

				AttArea.SetActive(true);
			}

			if ( mode == Mode.VS )
			{
				int index = 0;

				// Outside tower play, the stamina badge shows when the genre's day of week is
				// today's UTC day. It also shows whenever isBaught is true.
				if ( ( !isTower && mParams.GenreDayType[Setting.Music.Data[id].music.genre] == System.DateTime.UtcNow.DayOfWeek ) || isBaught )
				{
					EventSprite[index].label.text = Localization.Get(Setting.MusicInfo.EventPanel.StaminaIcon);

					EventSprite[index].sprite.color = Setting.MusicInfo.EventPanel.StaminaColor;

					EventSprite[index].obj.SetActive( true );

					EventSprite[index].effect.Play( EventSprite[index].obj, EventSprite[index].tfm, 0, EventSprite[index].effect.clone );

					index++;
				}

				// Compares with the last digit of the UTC day of month: on the 23rd, "23" yields
				// 3. A match fills two slots, exp then gold.
				if ( !isTower && mParams.GenreDateType[Setting.Music.Data[id].music.genre] == int.Parse( System.DateTime.UtcNow.ToString( "dd" ).Substring( 1, 1 )  ) )
				{
					EventSprite[index].label.text = Localization.Get(Setting.MusicInfo.EventPanel.ExpIcon);

					EventSprite[index].sprite.color = Setting.MusicInfo.EventPanel.ExpColor;

					EventSprite[index].obj.SetActive( true );

					EventSprite[index].effect.Play( EventSprite[index].obj, EventSprite[index].tfm, 0, EventSprite[index].effect.clone );

					index++;

					EventSprite[index].label.text = Localization.Get(Setting.MusicInfo.EventPanel.GoldIcon);

					EventSprite[index].sprite.color = Setting.MusicInfo.EventPanel.GoldColor;

					EventSprite[index].obj.SetActive( true );

					EventSprite[index].effect.Play( EventSprite[index].obj, EventSprite[index].tfm, 0, EventSprite[index].effect.clone );

					index++;
				}

				while ( index < EventSprite.Count )
				{
					EventSprite[index++].obj.SetActive( false );
				}
			}

			// The fade-in starts on the next frame, after the badge and icon changes above.
			yield return null;

			// Fades the panel from 0 to 255 over AnimationTime; the coroutine then waits each
			// frame while the effect reports next.
			ListInfomationPanelFadeIn.Play( InfomationPanel.cachedGameObject, InfomationPanel.cachedTransform, Setting.MusicInfo.AnimationTime, ListInfomationPanelFadeIn.clone.set( InfomationPanel, 0, 255, mTransform.EASETYPE.NONE ) );

			while ( ListInfomationPanelFadeIn.next )
			{
				yield return null;
			}
		}
		else
		{
			if ( controller != null )
			{
				controller.infomationModule.artist();
			}

			// Non-file entries show no rank and no attributes; the campaign star keeps its last
			// alpha.
			InfomationRank.text = string.Empty;

			if ( mode != Mode.Practice )
			{
				AttArea.SetActive(false);
			}

			int i = 0;

			// Only VS mode has badges to hide and waits a frame; other modes fade in at once.
			if ( mode == Mode.VS )
			{
				while ( i < EventSprite.Count )
				{
					EventSprite[i++].obj.SetActive( false );
				}

				yield return null;
			}

			ListInfomationPanelFadeIn.Play( InfomationPanel.cachedGameObject, InfomationPanel.cachedTransform, Setting.MusicInfo.AnimationTime, ListInfomationPanelFadeIn.clone.set( InfomationPanel, 0, 255, mTransform.EASETYPE.NONE ) );

			while ( ListInfomationPanelFadeIn.next )
			{
				yield return null;
			}
		}
	}

	public void unset() { StartCoroutine( unsetProcess() ); }
	private IEnumerator unsetProcess()
	{
		// OnPlayPause is called on the fade-out before it is started again from 255 to 0.
		ListInfomationPanelFadeOut.OnPlayPause();
		ListInfomationPanelFadeOut.Play( InfomationPanel.cachedGameObject, InfomationPanel.cachedTransform, Setting.MusicInfo.AnimationTime, ListInfomationPanelFadeOut.clone.set( InfomationPanel, 255, 0, mTransform.EASETYPE.NONE ) );

		while ( ListInfomationPanelFadeOut.chk() )
		{
			ListInfomationPanelFadeOut.c();
			yield return null;
		}
	}

	/// <summary>
	/// Groups one badge's parts; the transform is cached from obj for the effect Play calls.
	/// </summary>
	public struct EventStruct
	{
		public GameObject obj;
		public Transform tfm;
		public UISprite sprite;
		public UILabel label;
		public EffectController<JumpAppear> effect;

		public EventStruct( GameObject obj, UISprite sprite, UILabel label, EffectController<JumpAppear> effect )
		{
			this.obj =		obj;
			this.tfm =		obj.transform;
			this.sprite =	sprite;
			this.label =	label;
			this.effect =	effect;
		}
	}
}
