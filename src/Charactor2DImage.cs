/*
 * Builds a framed icon or a full-size character picture on a new game object, either from
 * equipment data or from an item, tuner or ability id. A static Initialize creates the object,
 * stores its inputs and calls setFrame. In Item mode, setFrame may first switch the mode and id by
 * prefix or by catalogue type, then places the layout panel and draws a frame sprite and icon
 * texture, taken from cached images or a per-kind fallback image. setShow relies on the mode and
 * id that setFrame leaves behind, so it has to run after Initialize. It attaches a LoadImage
 * component and clears isLoaded, so Update polls the shared image cache each frame and swaps in
 * the equipment's large image once it appears.
 */
using UnityEngine;
using System.Linq;

public class Charactor2DImage : mObject {

	/// <summary>
	/// Picks the branch that setFrame and setShow take. setFrame turns Item into Prizm, Gold,
	/// PrizmPiece, Tuner or Skill when the id allows it. Window matches no drawing branch, so only
	/// the panel is placed.
	/// </summary>
	public enum Mode {
		Single,
		Skill,
		Window,
		Item,
		Tuner,
		PrizmPiece,
		Prizm,
		Gold,
	}
	public Mode mode;
	/// <summary>
	/// Catalogue key for items, tuners or abilities; setFrame may overwrite it with the catalogue
	/// entry's dataID.
	/// </summary>
	protected string skill;
	/// <summary>
	/// Supplies largeImage and color for the Single picture and for Update's polling; it is null
	/// when the object is built from an id, which leaves Update idle.
	/// </summary>
	protected EquipmentData data;


	protected int	 	num;		// 2D画像保存番号(評価画面なら1~3 / 召喚1パターンのみなら0)
	public Vector3 position;		// 位置
	public Transform parent;		// 親




	/// <summary>
	/// Created by setFrame and replaced by Update; stays null in Window mode or when an id is not
	/// in its catalogue.
	/// </summary>
	protected UITexture tex3D;				// 2D画像テクスチャ
	public GameObject imagePanel;		// 2D画像配置用Panel
	public bool isWindow;
	/// <summary>
	/// Starts true, so Update does nothing until setShow sets it false.
	/// </summary>
	protected bool isLoaded = true;





	// 単発召喚時の生成
	public static Charactor2DImage Initialize (int num, EquipmentData data, Mode mode, Transform transform, Vector3 position) {
		GameObject obj = new GameObject();
		var chara   = obj.AddComponent<Charactor2DImage>();
		// Stored with an offset of 10: slot 2 becomes 12, and 0 becomes 10.
		chara.num	= num + 10;
		chara.mode	= mode;
		chara.parent = transform;
		chara.data = data;
		chara.position = position;
		chara.setFrame();

		return chara;
	}
	/// <summary>
	/// Shortcut that draws equipment data as a Single full-size picture.
	/// </summary>
	public static Charactor2DImage Initialize (int num, EquipmentData data, Transform transform, Vector3 position) {
		return Charactor2DImage.Initialize(num, data , Mode.Single, transform, position);
	}
		
	/// <summary>
	/// Id-based variant: data stays null, so setShow's last branch, which reads data, cannot be
	/// used with it.
	/// </summary>
	public static Charactor2DImage Initialize (int num, string skill, Mode mode, Transform transform, Vector3 position) {
		GameObject obj = new GameObject();
		var chara   = obj.AddComponent<Charactor2DImage>();
		chara.num	= num + 10;
		chara.mode	= mode;
		chara.parent = transform;
		chara.skill = skill;
		chara.position = position;
		chara.setFrame();

		return chara;
	}

	/// <summary>
	/// Resolves Item mode first, then draws. Each drawing branch returns on its own, and an id
	/// missing from its table leaves only the panel.
	/// </summary>
	protected virtual void setFrame() {
		// アイテム
		if (this.mode == Mode.Item) {
			// Only prefixes decide here: any id starting with Prizm_ becomes Prizm, Gold_ becomes
			// Gold, PrizmPiece_ becomes PrizmPiece. PrizmPiece_ does not start with Prizm_,
			// because its sixth character is P, so it reaches its own test. skill must be
			// non-null, since StartsWith is called on it.
			if ((skill == "Prizm_1") || (skill == "Prizm_2") || (skill.StartsWith("Prizm_"))) {
				mode = Mode.Prizm;
			} else if (skill.StartsWith("Gold_")) {
				mode = Mode.Gold;
			} else if (skill.StartsWith("PrizmPiece_")) {
				mode = Mode.PrizmPiece;
			} else if (Setting.Item.Data.ContainsKey(skill)) {
				// Ids without a known prefix fall back to the catalogue type. Other types, and
				// Tuner or Skill items whose dataID is missing from their table, keep Item mode.
				if (Setting.Item.Data[skill].item.type == mParams.ItemType.Prizm) {
					mode = Mode.Prizm;
				} else if (Setting.Item.Data[skill].item.type == mParams.ItemType.PrizmPiece) {
					mode = Mode.PrizmPiece;
				} else if (Setting.Item.Data[skill].item.type == mParams.ItemType.Tuner) {
					// Swaps the id for the dataID so the Tuner branch below and setShow key the
					// tuner table by it. Example: an item whose dataID is in that table switches
					// to Tuner mode and is drawn with that tuner's attribution color.
					if (Setting.Tuner.Data.ContainsKey(Setting.Item.Data[skill].item.dataID)) {
						mode = Mode.Tuner;
						skill = Setting.Item.Data[skill].item.dataID;
					}
				} else if (Setting.Item.Data[skill].item.type == mParams.ItemType.Skill) {
					if (Setting.Ability.Data.ContainsKey(Setting.Item.Data[skill].item.dataID)) {
						mode = Mode.Skill;
						skill = Setting.Item.Data[skill].item.dataID;
					}
				}

			}
		
		}

		// 表示キャラのオブジェクトをはめ込み
		imagePanel = mLayout.setObject(gameObject, Setting.Charactor2DImage.Design.clone.set(position).set(parent));

		// 召喚２Dイメージの生成
		if (this.mode == Mode.Prizm) {
			// プリズム
			mLayout.setSprite(Setting.Charactor2DImage.Skill.Image.Frame.clone.set(mParams.ItemTypeColor[1]).set(transform));
			// Frame takes item type color slot 1; the icon is the shared Prizm image with the
			// default layout color.
			tex3D = mLayout.setTexture(Setting.Charactor2DImage.Skill.Image.Icon.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Prizm)).set(mLayout.color()).set(transform));
			return;
		} else if (this.mode == Mode.Gold) {
			// 金
			mLayout.setSprite(Setting.Charactor2DImage.Skill.Image.Frame.clone.set(Setting.ColorSet.Yellow.b).set(transform));
			tex3D = mLayout.setTexture(Setting.Charactor2DImage.Skill.Image.Icon.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Gold)).set(mLayout.color()).set(transform));
			return;
		} else if (this.mode == Mode.PrizmPiece) {
			mLayout.setSprite(Setting.Charactor2DImage.Skill.Image.Frame.clone.set(mParams.ItemTypeColor[11]).set(transform));
			tex3D = mLayout.setTexture(Setting.Charactor2DImage.Skill.Image.Icon.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.PrizmPiece)).set(mLayout.color()).set(transform));
			return;
		} else if (this.mode == Mode.Item) {
			// アイテム画像
			if (Setting.Item.Data.ContainsKey(skill)) {
				// Fallback image kind for when the item's own image is not cached; each type
				// matches at most one check.
				mLayout.AlternativeImageType t = mLayout.AlternativeImageType.Item;
				if (Setting.Item.Data[skill].item.type == mParams.ItemType.Tuner) {
					t = mLayout.AlternativeImageType.Tuner;
				}
				if (Setting.Item.Data[skill].item.type == mParams.ItemType.ScoutMap) {
					t = mLayout.AlternativeImageType.ScoutMap;
				}
				if (Setting.Item.Data[skill].item.type == mParams.ItemType.Music) {
					t = mLayout.AlternativeImageType.MusicIcon;
				}
				if (Setting.Item.Data[skill].item.type == mParams.ItemType.ScoutTicket) {
					t = mLayout.AlternativeImageType.ScoutTicket;
				}
				if (Setting.Item.Data[skill].item.type == mParams.ItemType.PrizmPiece) {
					t = mLayout.AlternativeImageType.PrizmPiece;
				}

				// Frame color is indexed by the item type's integer value.
				mLayout.setSprite(Setting.Charactor2DImage.Skill.Image.Frame.clone.set(mParams.ItemTypeColor[(int)Setting.Item.Data[skill].item.type]).set(transform));
				// Uses the cached image named by the entry if present, else the fallback kind t.
				// PrizmPiece keeps the default color, while other types take their type color.
				tex3D = mLayout.setTexture(Setting.Charactor2DImage.Skill.Image.Icon.clone.set(mResource.Asset.images.ContainsKey(Setting.Item.Data[skill].image) ? mResource.Asset.images[Setting.Item.Data[skill].image] : mResource.Asset.getAlternativeImage(t)).set((Setting.Item.Data[skill].item.type == mParams.ItemType.PrizmPiece) ? mLayout.color() : mParams.ItemTypeColor[(int)Setting.Item.Data[skill].item.type]).set(transform));
			}
			return;
		} else if (this.mode == Mode.Tuner) {
			// チューナー画像
			if (Setting.Tuner.Data.ContainsKey(skill)) {
				// Frame and icon both take the tuner's attribution color, with the Tuner fallback.
				mLayout.setSprite(Setting.Charactor2DImage.Skill.Image.Frame.clone.set(mParams.attributionColor[(int)Setting.Tuner.Data[skill].tuner.attribution]).set(transform));
				tex3D = mLayout.setTexture(Setting.Charactor2DImage.Skill.Image.Icon.clone.set(mResource.Asset.images.ContainsKey(Setting.Tuner.Data[skill].image) ? mResource.Asset.images[Setting.Tuner.Data[skill].image] : mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Tuner)).set(mParams.attributionColor[(int)Setting.Tuner.Data[skill].tuner.attribution]).set(transform));
			}
			return;
		} else if (this.mode == Mode.Skill) {
			// スキル画像
			if (Setting.Ability.Data.ContainsKey(skill)) {
				// Same as tuners, but reads the ability table and falls back to the Skill image.
				mLayout.setSprite(Setting.Charactor2DImage.Skill.Image.Frame.clone.set(mParams.attributionColor[(int)Setting.Ability.Data[skill].ability.attribution]).set(transform));
				tex3D = mLayout.setTexture(Setting.Charactor2DImage.Skill.Image.Icon.clone.set(mResource.Asset.images.ContainsKey(Setting.Ability.Data[skill].image) ? mResource.Asset.images[Setting.Ability.Data[skill].image] : mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Skill)).set(mParams.attributionColor[(int)Setting.Ability.Data[skill].ability.attribution]).set(transform));
			}
			return;
		} else if (this.mode == Mode.Single) {
			// 立ち絵
			tex3D = mLayout.setTexture(Setting.Charactor2DImage.Single.Image.Chara.clone.set(mResource.Asset.images.ContainsKey(data.largeImage) ? mResource.Asset.images[data.largeImage] : mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.LargeImage)).set(data.color).set(transform));
			return;
		}
	}

	/// <summary>
	/// Starts the download for the resolved mode. Prizm, Gold and PrizmPiece draw built-in images
	/// and need none.
	/// </summary>
	public void setShow() {
		mLayout.AlternativeImageType t;
		if (this.mode == Mode.Prizm || this.mode == Mode.Gold || this.mode == Mode.PrizmPiece) {
			return;
		} else if (this.mode == Mode.Item) {
			// アイテム画像
			// An id missing from the item catalogue has no image to fetch, matching setFrame.
			if (!Setting.Item.Data.ContainsKey(skill)) {
				return;
			}
			isLoaded = false;
			t = mLayout.AlternativeImageType.Item;
			// PrizmPiece is not checked here, because setFrame has already moved PrizmPiece items
			// to PrizmPiece mode, which returned above.
			if (Setting.Item.Data[skill].item.type == mParams.ItemType.Tuner) {
				t = mLayout.AlternativeImageType.Tuner;
			}
			if (Setting.Item.Data[skill].item.type == mParams.ItemType.ScoutMap) {
				t = mLayout.AlternativeImageType.ScoutMap;
			}
			if (Setting.Item.Data[skill].item.type == mParams.ItemType.Music) {
				t = mLayout.AlternativeImageType.MusicIcon;
			}
			if (Setting.Item.Data[skill].item.type == mParams.ItemType.ScoutTicket) {
				t = mLayout.AlternativeImageType.ScoutTicket;
			}

			// The image name is passed three times, along with the item icon URL, the icon scale
			// and the fallback for t.
			gameObject.AddComponent<LoadImage>().init(Setting.Item.Data[skill].image, LoadImage.getURL(LoadImage.Type.ItemIcon), Setting.Item.Data[skill].image, Setting.Item.Data[skill].image, Setting.Charactor2DImage.Skill.Image.Icon.scale, null, mResource.Asset.getAlternativeImage(t));
		} else if (this.mode == Mode.Tuner) {
			// チューナー画像
			isLoaded = false;
			// No presence check here: skill must be a key in the tuner table, which holds when
			// setFrame switched to Tuner mode. Tuners use the skill icon URL and the Skill
			// fallback.
			gameObject.AddComponent<LoadImage>().init(Setting.Tuner.Data[skill].image, LoadImage.getURL(LoadImage.Type.SkillIcon), Setting.Tuner.Data[skill].image, Setting.Tuner.Data[skill].image, Setting.Charactor2DImage.Skill.Image.Icon.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Skill));
		} else if (this.mode == Mode.Skill) {
			// スキル画像
			isLoaded = false;
			gameObject.AddComponent<LoadImage>().init(Setting.Ability.Data[skill].image, LoadImage.getURL(LoadImage.Type.SkillIcon), Setting.Ability.Data[skill].image, Setting.Ability.Data[skill].image, Setting.Charactor2DImage.Skill.Image.Icon.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Skill));
		} else {
			// 立ち絵
			isLoaded = false;
			// Single and Window both land here and read data, so data must be non-null. The
			// picture uses the common character scale.
			gameObject.AddComponent<LoadImage>().init(data.largeImage, LoadImage.getURL(LoadImage.Type.LargeImage), data.largeImage, data.largeImage, Setting.Common.Chara.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.LargeImage));
		}
	}

	/// <summary>
	/// Polls each frame while a load is pending.
	/// </summary>
	void Update () {
		if (isLoaded) {
			return;
		}
		// Only a data-based instance with a texture can finish; id-based instances return here on
		// every frame.
		if ((this.data == null) || (string.IsNullOrEmpty(this.data.largeImage)) || (this.tex3D == null)) {
			return;
		}
		// Once the shared cache holds the large image, isLoaded is set, so the texture is swapped
		// a single time and polling stops.
		if (mResource.Asset.images.ContainsKey(data.largeImage)) {
			isLoaded = true;
			this.tex3D.mainTexture = mResource.Asset.images[data.largeImage];
		}
	}

}
