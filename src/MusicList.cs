/*
 * Builds a scrolling list of music entries and the static queries that fill it. The caller passes
 * in a source dictionary. init copies that dictionary into mData, repeating it until there are at
 * least five entries, and builds one hidden view object per copy. init then fills mView, which
 * maps view slots (these can be negative) to clones placed by setPostion. next and prev move
 * pointView and pointData together: each step drops the slot leaving the window and adds one at
 * the far side. GetRandomMusicList and GetMusicList assemble source dictionaries from the Setting
 * catalogues, the user's MusicFileList bucket and the campaign bucket. MusicFolderData carries a
 * folder between screens as a comma-joined string.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using KiiCorp.Cloud.Storage;

////////////////////////////////////////////////////////////////////////////////
//リストをスクロールさせるモジュール
////////////////////////////////////////////////////////////////////////////////
public class MusicList : mList
{
    /// <summary>
    /// Sets the window half-width used by prevItem and nextItem. With 3, each step removes the slot
    /// three behind the new pointView and adds the slot two ahead, so the window spans pointView-2
    /// to pointView+2.
    /// </summary>
    static public int viewCount = 3;
    /// <summary>
    /// Name of the audio played on each step; it plays only when it is non-null and present in
    /// mResource.Asset.audios.
    /// </summary>
    public string SoundName=null;
    /// <summary>
    /// Stays false while init builds the window, so its setup steps make no sound; init sets it to
    /// true as its last step.
    /// </summary>
    bool onSound=false;

    //ビューリスト
    public Dictionary<int, MusicMetaData> mData;

    //表示用リスト
    public Dictionary<int, MusicMetaData> mView;

    //ソースリスト
    public Dictionary<int, MusicMetaData> mSource;

    /// <summary>
    /// GameObject that receives the LoadImage and SetLoadedImage components for Folder and File
    /// items in initData.
    /// </summary>
    public GameObject target;

    public MusicList(GameObject parent, Dictionary<int, MusicMetaData> data)
    {
        // Only the pointers, designs and empty dictionaries are set here. get, active and change
        // index mView[pointView], which throws KeyNotFoundException on an empty dictionary, so
        // init must run before them.
        pointView = 0;
        pointData = 0;

        defaultDesign = new mDesign();
        itemDesign = new mDesign();
        grid = Vector3.zero;

        // The source dictionary is kept as passed and is read only by init.
        this.mSource = data;
        this.target = parent;
        // mData is keyed 0..Count-1 with no gaps once init has filled it, which rand and getData
        // rely on.
        this.mData = new Dictionary<int, MusicMetaData>(64);
        this.transition = TRANSITION.NONE;
        // mView is keyed by view slot, not by data index; after steps the keys can be negative.
        mView = new Dictionary<int, MusicMetaData>(64);
        pointRange = new mRange();
    }

    /// <summary>
    /// Bundles one list item's GameObject with the widgets whose colors the list tints.
    /// </summary>
    public class MusicViewData
    {
        public GameObject obj;
        public Transform tfm;
        public UITexture texture;
        public UISprite icon;
        public UISprite click;
        public UILabel label;
        public UILabel info;

        /// <summary>
        /// Used for File items: icon, label and info stay null.
        /// </summary>
        public MusicViewData(GameObject obj, UITexture texture, UISprite click)
        {
            this.obj = obj;
            this.tfm = obj.transform;
            this.click = click;
            this.texture = texture;
        }

        /// <summary>
        /// Used for Shop and Folder items. initData passes the frame sprite as icon and the
        /// background sprite as click.
        /// </summary>
        public MusicViewData(GameObject obj, UITexture texture, UISprite icon, UILabel label, UILabel info, UISprite click)
        {
            this.obj = obj;
            this.tfm = obj.transform;
            this.click = click;
            this.label = label;
            this.icon = icon;
            this.texture = texture;
            this.info = info;
        }

        /// <summary>
        /// texture, icon, label and info are all optional.
        /// </summary>
        public Color color
        {
            // The click sprite is not tinted here, so the selection background keeps its own
            // color.
            set
            {
                if (texture != null)
                {
                    texture.color = value;
                }
                if (icon != null)
                {
                    icon.color = value;
                }
                if (label != null)
                {
                    label.color = value;
                }
                if (info != null)
                {
                    info.color = value;
                }
            }
        }

    }


    /// <summary>
    /// One list entry. For File entries the ID keys Setting.Music.Data, and for Shop and Folder
    /// entries it keys Setting.Artist.Data. The root shop link and the random folder use an empty
    /// ID.
    /// </summary>
    public class MusicMetaData : MetaData
    {
        public string name;
        public string uri;
        public mParams.MusicFileType type;
        public MusicViewData item;
        public AudioClip clip;
        public bool campaign;
        /// <summary>
        /// Set by the list builders from whether the ID appears in the user's MusicFileList bucket;
        /// GetMusicList's folder views set it to true directly.
        /// </summary>
        public bool isBaught;

        /// <summary>
        /// Takes the name from the music catalogue, or an empty string when the ID is unknown; uri
        /// stays null.
        /// </summary>
        public MusicMetaData(string ID)
        {
            this.ID = ID;
            type = mParams.MusicFileType.File;
            campaign = false;
            isBaught = false;

            if(Setting.Music.Data.ContainsKey(this.ID))
                this.name = Setting.Music.Data[this.ID].text.name;
            else
                this.name = string.Empty; 
        }

        /// <summary>
        /// item stays null, so entries built this way cannot be passed to get(name, pos) until init
        /// rebuilds them with a view object.
        /// </summary>
        public MusicMetaData(string ID, string Name, mParams.MusicFileType type, bool campaign, bool isBaught, string uri = "")
        {
            this.ID = ID;
            this.type = type;
            this.campaign = campaign;

            this.name = Name;
            this.uri = uri;
            this.isBaught = isBaught;
        }
        /// <summary>
        /// Full constructor used by clone and by init's copies.
        /// </summary>
        public MusicMetaData(string ID, string Name, mParams.MusicFileType type, bool campaign, bool isBaught, string uri, MusicViewData item)
        {
            this.ID = ID;
            this.item = item;
            this.campaign = campaign;

            this.type = type;
            this.name = Name;
            
            this.isBaught = isBaught;
            this.uri = uri;
        }

        public MusicMetaData clone
        { get {
            // MusicViewData is a class, so the clone shares the same item and GameObject. Moving
            // or tinting one clone affects every entry cloned from the same data entry.
            return new MusicMetaData(ID, name, type, campaign, isBaught, uri, item);
        }}

        public MusicMetaData get(string name, Vector3 pos)
        {
            // Renames, moves and activates the shared item, then returns this entry rather than a
            // copy; callers clone the result themselves.
            item.obj.name = name;

            item.tfm.localPosition = pos;

            if (!item.obj.activeSelf)
            {
                item.obj.SetActive(true);
            }

            return this;
        }
    }


    ////////////////////////////////////////////////////////////////////////////////
    public Dictionary<string, object>[] getIDList()
    {
        // Builds one dictionary per mData entry in enumeration order, with loadkey as "music" + ID
        // (ID "12" gives "music12"). Because init can repeat source entries, the same ID can
        // appear more than once.
        System.Collections.Generic.Dictionary<string, object>[] ret
        = new System.Collections.Generic.Dictionary<string, object>[mData.Count];

        int count = 0;
        foreach (KeyValuePair<int, MusicMetaData> m in mData)
        {

            ret[count] = new System.Collections.Generic.Dictionary<string, object>(64)
                { 
                    {"id",m.Value.ID},
                    {"loadkey","music"+m.Value.ID}
                };
            count++;
        }
        return ret;
    }

    ////////////////////////////////////////////////////////////////////////////////
    //前に移動
    public override void next( bool isSound=true )
    {
        // Steps once; next moves the pointers down through nextItem.
        next( 1, isSound );
    }

    ////////////////////////////////////////////////////////////////////////////////
    //次に移動
    public override void prev( bool isSound = true )
    {
        // Steps once; prev moves the pointers up through prevItem.
        prev( 1, isSound );
    }

    ////////////////////////////////////////////////////////////////////////////////
    //前に移動
    public override void next( int num , bool isSound = true)
    {
        // Calls nextItem num times, each call playing the step sound if enabled; zero or a
        // negative num does nothing.
        for (int i = 0; i < num; i++)
        {
            nextItem(isSound);
        }
    }

    ////////////////////////////////////////////////////////////////////////////////
    //次に移動
    public override void prev( int num, bool isSound = true )
    {
        // Calls prevItem num times; zero or a negative num does nothing.
        for (int i = 0; i < num; i++)
        {
            prevItem(isSound);
        }
    }

    ////////////////////////////////////////////////////////////////////////////////
    //ポインタのデータを取得
    public MusicMetaData get()
    {
        // Returns the entry in the current center slot.
        return mView[pointView];
    }

    ////////////////////////////////////////////////////////////////////////////////
    //指定した相対位置のデータを取得
    public MusicMetaData get(int point)
    {
        //検出したやつ
        int cPoint = range(pointData + point, 0, mData.Count);
        // Offsets from pointData, not pointView, and passes the result through range with bounds 0
        // and mData.Count before indexing.
        return mData[cPoint];
    }

    ////////////////////////////////////////////////////////////////////////////////
    //先頭のデータを取得
    public MusicMetaData getData()
    {
        // Returns the entry at key 0, which throws on an empty list.
        return mData[0];
    }

    ////////////////////////////////////////////////////////////////////////////////
    //指定した絶対位置のデータを取得
    public MusicMetaData getData(int point)
    {
        // Indexes by absolute data key; keys outside 0..Count-1 throw.
        return mData[point];
    }

    ////////////////////////////////////////////////////////////////////////////////
    //ランダムな位置のデータを取得
    public MusicMetaData rand()
    {
        // The int overload of Random.Range excludes the upper bound, so with 6 entries the index
        // is 0..5. With no entries it yields 0 and mData[0] throws.
        int cnt = mData.Count;
        return mData[UnityEngine.Random.Range(0, cnt)];
    }

    ////////////////////////////////////////////////////////////////////////////////
    //配列内検査
    public override bool ContainsKey(string ID)
    {
        // A linear scan comparing IDs across mData; duplicates from init's repetition do not
        // change the result.
        foreach (KeyValuePair<int, MusicMetaData> i in mData)
        {
            if (i.Value.ID == ID)
                return true;
        }
        return false;
    }

    ////////////////////////////////////////////////////////////////////////////////
    //ビュー中央アクティブ
    public override void active(bool flag)
    {
        // Affects only the center slot's object.
        mView[pointView].item.obj.SetActive(flag);
    }

    ////////////////////////////////////////////////////////////////////////////////
    //ビュー全アクティブ
    public override void activeAll(bool flag)
    {
        // Affects every slot in the window, including clones that share one object.
        foreach (KeyValuePair<int, MusicMetaData> i in mView)
        {
            i.Value.item.obj.SetActive(flag);
        }
    }

    ////////////////////////////////////////////////////////////////////////////////
    //ビュー中央以外をアクティブ
    public override void activeOther(bool flag)
    {
        foreach (KeyValuePair<int, MusicMetaData> i in mView)
        {
            // Compares by ID, so any slot holding the same ID as the center (a repeated source
            // entry) is skipped as well.
            if (i.Value.ID != mView[pointView].ID)
            {
                i.Value.item.obj.SetActive(flag);
            }
        }
    }

    ////////////////////////////////////////////////////////////////////////////////
    //ビュー中央の色変更
    public override void change(Color color)
    {
        // Tints the center item through MusicViewData.color.
        mView[pointView].item.color = color;
    }

    ////////////////////////////////////////////////////////////////////////////////
    //ビュー全色変更
    public override void changeAll(Color color)
    {
        // Tints every slot in the window.
        foreach (KeyValuePair<int, MusicMetaData> i in mView)
        {
            i.Value.item.color = color;
        }
    }

    ////////////////////////////////////////////////////////////////////////////////
    //ビュー中央以外を色変更
    public override void changeOther(Color color)
    {
        foreach (KeyValuePair<int, MusicMetaData> i in mView)
        {
            // Skips by ID, as activeOther does, so copies of the center's ID keep their color.
            if (i.Value.ID != mView[pointView].ID)
            {
                i.Value.item.color = color;
            }
        }
    }

    ////////////////////////////////////////////////////////////////////////////////
    public override Vector3 init(GameObject settle, mDesign design, Transform parent, Vector3 grid, string soundName )
    {
        // Silences the step sound until the window is built.
        onSound = false;

        this.settle = settle;

        this.parent = parent;
        SoundName = soundName;

        // Both dictionaries are replaced, so any view objects from a previous init are no longer
        // referenced by this list.
        mView = new Dictionary<int, MusicMetaData>(64);

        mData = new Dictionary<int, MusicMetaData>(64);
        int i = 0;
        // Repeats the whole source until at least five entries exist, so mSource must hold at
        // least one entry for the loop to end. For example, two source entries take three passes
        // and give keys 0..5.
        while (mData.Count < 5)
        {
            foreach (KeyValuePair<int, MusicMetaData> i_data in mSource)
            {
                // Each copy gets its own new view object from initData, named by its key and
                // placed at grid * key.
                mData.Add(i, new MusicMetaData(i_data.Value.ID, i_data.Value.name, i_data.Value.type, i_data.Value.campaign, i_data.Value.isBaught, i_data.Value.uri, initData(i, i_data.Value.ID, i_data.Value.type, i_data.Value.campaign)));
                i++;
            }
        }

        // The design after set(parent) becomes the default design; the unmodified design is kept
        // as the item design.
        defaultDesign = design.set(this.parent);
        itemDesign = design;
        this.grid = grid;

        pointView = 0;
        pointData = 0;

        // Each create stores a clone for the current pointView and pointData pair, so the pointer
        // moves between the calls decide which slots are filled.
        create();
        forward(mData.Count);
        create();
        forward(mData.Count);
        create();

        // Each prev call adds the slot at the window's far edge through prevItem; no sound plays
        // because onSound is still false.
        prev(true);
        prev(true);

        onSound = true;

        // The return value is whatever reset yields after the window is complete.
        return reset();
    }

    ////////////////////////////////////////////////////////////////////////////////
    void loadImage(mDesign design)
    {


        // Adds one LoadImage component to settle for each File entry. The entry's ID must exist in
        // Setting.Music.Data, or the indexer throws KeyNotFoundException.
        foreach (KeyValuePair<int, MusicMetaData> data in mData)
        {

            if (data.Value.type == mParams.MusicFileType.File)
            {
                LoadImage loadImage = settle.AddComponent<LoadImage>();
                loadImage.init(
                        data.Value.ID,              //データのID
                        LoadImage.getURL(LoadImage.Type.MusicThumb),                 //サムが見つからないときのフォルダ
                        Setting.Music.Data[data.Value.ID].music.miniThumb,        //データが見つからないときのパス
                        Setting.Music.Data[data.Value.ID].music.miniThumb,        //オリジナルリソース名
                        design.scale,              //サムネのスケール
                        null,                       //データのタイプ[string]
                        mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music) //見つからないとき代理リソース
                    );

            }
        }
    }


    ////////////////////////////////////////////////////////////////////////////////
    MusicViewData initData(int i, string id, mParams.MusicFileType type, bool campaign)
    {
        // The item object is named by its data key and starts hidden; get activates it when it
        // enters the window.
        GameObject item = mLayout.setObject(
                string.Empty + i,
                        this.parent,
                        this.grid * i,
                        Vector3.one
                );

        item.SetActive(false);

        // This background sprite becomes the click member in every branch below.
        UISprite back = mLayout.setSprite(
                    Setting.MusicList.Item.Select.clone
                    .set(item.transform)
                    .set(UIBasicSprite.Type.Tiled)
                    .set(false)
                );

        // Shop items use the shop placeholder texture and load no image.
        if (type == mParams.MusicFileType.Shop)
        {
            UITexture texture = mLayout.setTexture(
                    Setting.MusicList.Item.Folder.Thumb.clone
                    .set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Shop))
                    .set(item.transform)
                );

            mLayout.setSpriteAttribute(
                    mLayout.SpriteType.TileTileTile,
                    mLayout.setSprite(
                        Setting.MusicList.Item.Folder.Background.clone
                        .set(item.transform)
                    )
                );

            mLayout.setSpriteAttribute(
                    mLayout.SpriteType.TileTileTile,
                    mLayout.setSprite(
                        Setting.MusicList.Item.Folder.Foreground.clone
                        .set(item.transform)
                    )
                );

            // The frame is stored in MusicViewData's icon member.
            UISprite frame = mLayout.setSprite(
                    Setting.MusicList.Item.Folder.Frame.clone
                    .set(item.transform)
                );

            UILabel label = null;
            UILabel info = null;

            // A known artist ID gives a "ShopLink" label formatted with the artist name; an empty
            // or unknown ID gives the "ShopLinkRoot" label. Shop items keep info null.
            if (!string.IsNullOrEmpty(id) && Setting.Artist.Data.ContainsKey(id))
            {
                label = mLayout.setLabel(
                    Setting.MusicList.Item.Folder.ShopLabel.clone
                    .set(Setting.MusicList.Item.Thumb.color)
                    .set(string.Format( Localization.Get("ShopLink"), Setting.Artist.Data[id].text.name))
                    .set(item.transform)
                );
            }
            else
            {
                label = mLayout.setLabel(
                    Setting.MusicList.Item.Folder.ShopLabel.clone
                    .set(Setting.MusicList.Item.Thumb.color)
                    .set(Localization.Get( "ShopLinkRoot"))
                    .set(item.transform)
                );

            }

            return new MusicViewData(item, texture, frame, label, info, back );
        }

        //フォルダの場合
        else if (type == mParams.MusicFileType.Folder)
        {
            // Folder items start with the folder placeholder. A remote artist image is requested
            // only for known artists, and SetLoadedImage is attached to bind it to this texture.
            UITexture texture = mLayout.setTexture(
                    Setting.MusicList.Item.Folder.Thumb.clone
                    .set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Folder))
                    .set(item.transform)
                );


            if (!string.IsNullOrEmpty(id) && Setting.Artist.Data.ContainsKey(id))
            {
                target.gameObject.AddComponent<LoadImage>().init(
                        id,     //データのID
                        LoadImage.getURL( LoadImage.Type.TwitterIcon ),             //サムが見つからないときのフォルダ
                        Setting.Artist.Data[id].image,   //データが見つからないときのパス
                        Setting.Artist.Data[id].ID,   //オリジナルリソース名
                        Setting.MusicList.Item.Folder.Thumb.scale,   //サムネのスケール
                        null,                       //データのタイプ[string]
                        mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Chara)        //見つからないとき代理リソース
                    );


                target.gameObject.AddComponent<SetLoadedImage>().init(id, texture);
            }

            mLayout.setSpriteAttribute(
                    mLayout.SpriteType.TileTileTile,
                    mLayout.setSprite(
                        Setting.MusicList.Item.Folder.Background.clone
                        .set(item.transform)
                    )
                );

            mLayout.setSpriteAttribute(
                    mLayout.SpriteType.TileTileTile,
                    mLayout.setSprite(
                        Setting.MusicList.Item.Folder.Foreground.clone
                        .set(item.transform)
                    )
                );

            UISprite frame = mLayout.setSprite(
                    Setting.MusicList.Item.Folder.Frame.clone
                    .set(item.transform)
                );

            UILabel label = null;
            UILabel info = null;

            // The known-artist test decides both texts: artist name with "BaughtItem" for a known
            // artist, or "RandomFolder" with "FreeItem" otherwise.
            if (!string.IsNullOrEmpty(id) && Setting.Artist.Data.ContainsKey(id))
            {
                label = mLayout.setLabelWidth(
                    1,
                    Setting.MusicList.Item.Folder.Label,
                    mLayout.setLabel(
                    Setting.MusicList.Item.Folder.Label.clone
                    .set(Setting.MusicList.Item.Thumb.color)
                    .set(Setting.Artist.Data[id].text.name)
                    .set(item.transform)
                    )
                );
            }
            else
            {
                label = mLayout.setLabelWidth(
                    1,
                    Setting.MusicList.Item.Folder.Label,
                    mLayout.setLabel(
                    Setting.MusicList.Item.Folder.Label.clone
                    .set(Setting.MusicList.Item.Thumb.color)
                    .set(Localization.Get( "RandomFolder"))
                    .set(item.transform)
                    )
                );
            }

            if (!string.IsNullOrEmpty(id) && Setting.Artist.Data.ContainsKey(id))
            {
                info = mLayout.setLabelWidth(
                    1,
                    Setting.MusicList.Item.Folder.Info,
                    mLayout.setLabel(
                    Setting.MusicList.Item.Folder.Info.clone
                    .set(Setting.MusicList.Item.Thumb.color)
                    .set(Localization.Get( "BaughtItem")) 
                    .set(item.transform)
                    )
                );
            }
            else
            {
                info = mLayout.setLabelWidth(
                    1,
                    Setting.MusicList.Item.Folder.Info,
                    mLayout.setLabel(
                    Setting.MusicList.Item.Folder.Info.clone
                    .set(Setting.MusicList.Item.Thumb.color)
                    .set(Localization.Get( "FreeItem"))
                    .set(item.transform)
                    )
                );
            }

            return new MusicViewData(item, texture, frame, label, info, back);
        }

        else
        {
            // A File entry not in the catalogue gets no texture. The color setter skips the missing
            // texture.
            if (Setting.Music.Data.ContainsKey(id))
            {
                // The texture starts as the music placeholder, and a LoadImage component requests
                // the thumbnail for this ID.
                UITexture texture = mLayout.setTexture(
                    Setting.MusicList.Item.Thumb.clone
                    .set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music))
                    .set(item.transform)
                    );

                //ロードイメージ追加
                target.gameObject.AddComponent<LoadImage>().init(
                        id,              //データのID
                        LoadImage.getURL( LoadImage.Type.MusicThumb ),                 //サムが見つからないときのフォルダ
                        Setting.Music.Data[id].music.miniThumb,        //データが見つからないときのパス
                        Setting.Music.Data[id].music.miniThumb,        //オリジナルリソース名
                        Setting.MusicList.Item.Thumb.scale,              //サムネのスケール
                        null,                       //データのタイプ[string]
                        mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Music) //見つからないとき代理リソース
                    );
                target.gameObject.AddComponent<SetLoadedImage>().init(id, texture);

                return new MusicViewData(item, texture, back);
            }

            else
                return new MusicViewData(item, null, back);

        }





    }

    ////////////////////////////////////////////////////////////////////////////////
    //アイテム生成
    void create()
    {
        // The object name joins slot and data index, so slot 0 with data 0 gives "0-0"; the
        // position comes from setPostion for the slot.
        mView[pointView] = mData[pointData].get(pointView + "-" + pointData, setPostion(pointView)).clone;
    }

    ////////////////////////////////////////////////////////////////////////////////
    //前にIndex移動
    Vector3 prevItem( bool isSound = true )
    {
        // Moves the pointers up. With viewCount 3 and pointView going from 0 to 1, slot -2 is
        // removed and slot 3 is added.
        pointView += 1;
        pointData += 1;

        if (mView.ContainsKey(pointView - viewCount))
        {
            mView.Remove(pointView - viewCount);
        }

        if (!mView.ContainsKey(pointView + (viewCount - 1)))
        {
            // The new slot's data index is pointData + 2, passed through range with bounds 0 and
            // mData.Count.
            int cPoint = range(pointData + (viewCount - 1), 0, mData.Count);
            mView[pointView + (viewCount - 1)] = mData[cPoint].get(
                    pointView + (viewCount - 1) + "-" + cPoint,
                    setPostion(pointView + (viewCount - 1))
                ).clone;
        }

        // The sound plays only after init has finished, when the caller allows it and the clip is
        // loaded.
        if (onSound && isSound && SoundName != null && mResource.Asset.audios.ContainsKey(SoundName))
        {
            mResource.Audio.audioPlay(SoundName);
        }

        // Returns panelPostion for the new center slot.
        return panelPostion(pointView);
    }


    ////////////////////////////////////////////////////////////////////////////////
    //次にIndex移動
    Vector3 nextItem(bool isSound = true)
    {
        // Mirror of prevItem. With viewCount 3 and pointView going from 0 to -1, slot 2 is removed
        // and slot -3 is added from data index pointData - 2.
        pointView -= 1;
        pointData -= 1;

        if (mView.ContainsKey(pointView + viewCount))
        {
            mView.Remove(pointView + viewCount);
        }

        if (!mView.ContainsKey(pointView - (viewCount - 1)))
        {
            int cPoint = range(pointData - (viewCount - 1), 0, mData.Count);
            mView[pointView - (viewCount - 1)] = mData[cPoint].get(
                    pointView - (viewCount - 1) + "-" + cPoint,
                    setPostion(pointView - (viewCount - 1))
                ).clone;
        }

        if (onSound && isSound && SoundName != null && mResource.Asset.audios.ContainsKey(SoundName) )
        {
            mResource.Audio.audioPlay(SoundName);
        }

        return panelPostion(pointView);
    }

    /// <summary>
    /// Returns up to length catalogue songs in shuffled order, keyed 0 upward. Outside the tutorial
    /// and demo, one or more shop links can follow the songs, so the result can be longer than
    /// length.
    /// </summary>
    public static Dictionary<int, MusicMetaData> GetRandomMusicList(KiiWrapperUser user, int length, int myItem, mParams.Genre genre = mParams.Genre.AllGenre, bool viewShop = true, List<string> artistList=null, List<string> fixList=null,string seedTxt=null)
    {
        if (mResource.Instance.scene.DemoMode)
        {
            // Demo mode replaces the caller's length and fixed list.
            length = 100;
            fixList = Setting.InitUserData.VRMusic;
        }

        //アーティストリストがあったらジャンルをallにする
        if(artistList != null && artistList.Count > 0)
        {
            // An artist list or a fixed list disables the genre filter.
            genre = mParams.Genre.AllGenre;
        }

        //固定リスト = 1番初めに検索されたリスト
        if (fixList != null && fixList.Count > 0)
        {
            //装備チェックをスキップする
            genre = mParams.Genre.AllGenre;
        }

        if(string.IsNullOrEmpty(seedTxt ))
        {
            // Without a seed text, the seed text is the user ID plus the current UTC date, so it
            // changes from day to day.
            seedTxt =  mResource.User.ID+DateTime.UtcNow.ToShortDateString();
        }

        int cnt = 0;
        Dictionary<int, MusicMetaData> ret = new Dictionary<int, MusicMetaData>(64);

        // The random generator is replaced before the shuffle.
        mResource.Random.srand = new System.Random(UserData.GetSeed(seedTxt));
        List<string> keys = new List<string>(Setting.Music.Data.Keys);

        //ランダムリストはshuffleしておく
        mUtil.sShuffle<string>(keys);

        //チュートリアル中は特別処理
        if (mResource.User.tutorialMode <= TutorialController.Mode.Present)
        {
            // In the early tutorial, songs are filtered only by the fixed list, the skip rules and
            // the equipment check; genre and artist filters do not apply here.
            foreach (string d in keys)
            {
                if (fixList != null && fixList.Count > 0 && !fixList.Contains(d) )
                {
                    continue;
                }

                //チュートリアル用の曲は演出上プレイさせないのでスキップ
                if (d == Setting.InitUserData.TutorialMusicID || d == Setting.InitUserData.AdjustMusicID
                || !Setting.Music.Data[d].music.abailable && !mResource.Instance.scene.TestMode && !mResource.Instance.scene.DemoMode
                || mResource.Instance.lang == mResource.Language.English && !Setting.Music.Data[d].music.enableOverSea
                )
                {
                    // Because && binds tighter than ||, a song is skipped if it is the tutorial or
                    // adjust song, or unavailable outside test and demo modes, or not enabled
                    // overseas while the language is English.
                    continue;
                }

                //装備チェック
                if (!isContainMusic(d))
                {
                    continue;
                }

                // Tutorial entries are never marked bought and carry no URI.
                ret.Add(cnt++, new MusicMetaData(d, Setting.Music.Data[d].text.name, mParams.MusicFileType.File,false,false));

                if (cnt >= length)
                {
                    break;
                }
            }
        }
        else
        {
            //ユーザー追加リスト
            KiiWrapperResult res = user
                .bucket(Setting.Bucket.User.MusicFileList,KiiWrapper.SaveLevel.UnSaveAndKeep)
                .Query(new KiiQuery(), "MyList", ModeData.SortMode.None);

            Dictionary<string, string> urldict = new Dictionary<string, string>();
            List<string> useridList = new List<string>();
            foreach (KiiWrapperObject r in res)
            {
                // Dictionary.Add throws ArgumentException if the bucket returns two objects with
                // the same ID.
                urldict.Add(r.GetString("ID"), r.Uri.ToString());
                useridList.Add(r.GetString("ID"));
            }

            foreach (string d in keys)
            {
                if (fixList != null && fixList.Count > 0 && !fixList.Contains(d) )
                {
                    continue;
                }

                //Genreフィルタ
                if (genre != mParams.Genre.AllGenre && genre != Setting.Music.Data[d].music.genre)
                    continue;

                //アーティストフィルタ
                if(artistList != null && artistList.Count > 0)
                {
                    if(!artistList.Contains(Setting.Music.Data[d].music.artistID))
                        continue;
                }

                //チュートリアル用の曲は演出上プレイさせないのでスキップ
                if (d == Setting.InitUserData.TutorialMusicID || d == Setting.InitUserData.AdjustMusicID
                || !Setting.Music.Data[d].music.abailable && !mResource.Instance.scene.TestMode && !mResource.Instance.scene.DemoMode
                || mResource.Instance.lang == mResource.Language.English && !Setting.Music.Data[d].music.enableOverSea
                )
                {
                    continue;
                }

                // isBaught and uri come from the user's bucket; songs not in it get false and
                // null.
                ret.Add(
                    cnt++,
                    new MusicMetaData(
                        d,
                        Setting.Music.Data[d].text.name,
                        mParams.MusicFileType.File,
                        false,
                        useridList.Contains(d),
                        urldict.ContainsKey(d)?urldict[d]:null
                    )
                );

                // The loop stops after length songs, but the shop links below are still added.
                if (cnt >= length)
                    break;
            }

            //チュートリアル未完了 or 購入済みでなければスキップ
            if (mResource.User.tutorialMode >= TutorialController.Mode.Ver100
            && viewShop && !mResource.Instance.scene.DemoMode)
            {
                //ジャンルが全部対象な場合のみshopを表示。
                if (genre == mParams.Genre.AllGenre && (artistList == null || artistList.Count <= 0))
                {
                    // With no genre or artist filter, one root shop link with an empty ID is
                    // appended.
                    ret.Add(cnt++,
                        new MusicMetaData(
                            string.Empty,
                            Localization.Get( "ShopLinkRoot"),
                            mParams.MusicFileType.Shop,
                            false,
                            false
                        )
                    );
                }

                //ジャンルが全部対象で、アーティストの指定がある場合
                if (genre == mParams.Genre.AllGenre && artistList != null && artistList.Count > 0)
                {
                    foreach (string s in artistList)
                    {
                        //全部表示したら対象外
                        if (Setting.Artist.Count.ContainsKey(s) && Setting.Artist.Count[s] > ret.Count)
                        {
                            // An artist gets a shop link only while its count in
                            // Setting.Artist.Count exceeds the current number of entries, and the
                            // artist must also exist in Setting.Artist.Data.
                            ret.Add(cnt++,
                                new MusicMetaData(
                                    s,
                                    string.Format(Localization.Get("ShopLink") , Setting.Artist.Data[s].text.name ),
                                    mParams.MusicFileType.Shop,
                                    false,
                                    false
                                )
                            );
                        }

                    }
                }

            }

        }


        return ret;
    }

    /// <summary>
    /// Returns true as soon as any equipped item's attribution has a positive weight for the song's
    /// genre; with no equipment it returns false. The key must exist in the music catalogue.
    /// </summary>
    public static bool isContainMusic( string key)
    {
        foreach (EquipmentData e in mResource.User.chara.equipment)
        {
            if (mParams.GenreAttribution[Setting.Music.Data[key].music.genre][(int)e.attribution] > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds the list for one screen. With no folder or an unknown folder, it lists artist folders
    /// plus extras chosen by mode. With a known folder, it lists that artist's songs.
    /// </summary>
    public static Dictionary<int, MusicMetaData> GetMusicList(KiiWrapperUser user, string folder, GameData.GameMode mode, int myItem, mParams.Genre genre = mParams.Genre.AllGenre, bool showRandom=true, bool showCampain=true, bool showShop=true, List<string> artList=null, List<string> fixList = null, string seedTxt = null , bool isTower = false )
    {
        if(folder==null)
        {
            folder = string.Empty;
        }

        //アーティストリストがあったらジャンルをallにする
        if(artList != null && artList.Count > 0)
        {
            // As in GetRandomMusicList, an artist list or a fixed list disables the genre filter.
            genre = mParams.Genre.AllGenre;
        }

        //固定リスト = 1番初めに検索されたリスト
        if (fixList != null && fixList.Count > 0)
        {
            //装備チェックをスキップする
            genre = mParams.Genre.AllGenre;
        }

        int cnt = 0;
        Dictionary<int, MusicMetaData> ret = new Dictionary<int, MusicMetaData>(64);


        //フォルダが設定されていない場合→フォルダが選ばれていない
        if (folder == string.Empty || !Setting.Artist.Data.ContainsKey(folder))
        {
            // With isSmartPath, the root view lists only Music-type artists as folders; the user
            // bucket, campaign songs and shop links are not added.
            if (mResource.Instance.scene.isSmartPath)
            {
                foreach (KeyValuePair<string, FixedSetting.Artist> f in Setting.Artist.Data)
                {

                    if (f.Value.artist.type != FixedSetting.Artist.Type.Music)
                        continue;

                    ret.Add(cnt++, new MusicMetaData(f.Key, Setting.Artist.Data[f.Key].text.name, mParams.MusicFileType.Folder,false,false));
                }
            }
            else
            {
                //まずユーザーがアップロードしたデータを開く
                KiiWrapperResult res = user
                    .bucket(Setting.Bucket.User.MusicFileList, KiiWrapper.SaveLevel.UnSaveAndKeep)
                    .Query(new KiiQuery(), "MyList", ModeData.SortMode.None);

                // Maps each song ID in the user's bucket to its object URI.
                Dictionary<string, string> urldict = new Dictionary<string, string>();
                List<string> artistidList = new List<string>();

                foreach (KiiWrapperObject r in res)
                {
                    // Dictionary.Add throws if the bucket returns the same ID twice.
                    urldict.Add(r.GetString("ID"), r.Uri.ToString());

                    //ユーザーのフォルダはどこ？
                    if (r.Has("Artist") && !artistidList.Contains(r.GetString("Artist")) && Setting.Artist.Data.ContainsKey(r.GetString("Artist")))
                    {
                        //ここに来る曲はアーティストフォルダが付与されている
                        artistidList.Add(r.GetString("Artist"));
                    }
                }

                List<string> useridList = new List<string>();
                foreach (KiiWrapperObject r in res)
                {
                    useridList.Add(r.GetString("ID"));
                }

                //そもそも自分の曲があるか調べる
                //あったらフォルダとして表示
                foreach (string ar in artistidList)
                {
                    if (artList != null && artList.Count > 0 && !artList.Contains(ar))
                        continue;

                    //全楽曲を回す
                    bool containFlag = false;

                    // Without a genre, a folder is shown if any catalogued user song passes the
                    // fixed list, whatever that song's artist is.
                    if (genre == mParams.Genre.AllGenre)
                    {
                        foreach (string key in useridList)
                        {

                            if (!Setting.Music.Data.ContainsKey(key))
                                continue;

                            if (fixList != null && fixList.Count > 0 && !fixList.Contains(key) )
                            {
                                continue;
                            }

                            containFlag = true;
                        }
                    }
                    else
                    {
                        foreach (string key in useridList)
                        {

                            if (!Setting.Music.Data.ContainsKey(key))
                                continue;

                            if (fixList != null && fixList.Count > 0 && !fixList.Contains(key) )
                            {
                                continue;
                            }

                            // With a genre, only this artist's songs of that genre turn the flag
                            // on.
                            if (Setting.Music.Data[key].music.artistID == ar)
                            {
                                if (genre != mParams.Genre.AllGenre)     //ジャンルの指定がある場合
                                {
                                    if (genre == Setting.Music.Data[key].music.genre)
                                    {
                                        containFlag = true;
                                    }
                                }
                            }
                        }
                    }

                    if (containFlag)
                    {
                        // The folder's uri is looked up under the artist ID in the song URI map.
                        ret.Add(
                            cnt++,
                            new MusicMetaData(ar, Setting.Artist.Data[ar].text.name, mParams.MusicFileType.Folder, false,false, urldict.ContainsKey(ar) ? urldict[ar] : null)
                        );
                    }
                }


                //フォルダは何件か限定するために曲を分割する
                if (!showRandom)
                {
                    //ランダムチェックあり
                    Dictionary<int, MusicMetaData> randlist = GetRandomMusicList(user, 5, myItem, genre, false, artList, fixList, seedTxt);
                    // With showRandom off, up to five random songs are appended instead of a
                    // random folder; viewShop is false, so the random list adds no shop links.
                    foreach (KeyValuePair<int, MusicMetaData> r in randlist)
                    {
                        ret.Add(cnt++, r.Value);
                    }
                }

                if (mode != GameData.GameMode.Tutorial && showCampain)
                {
                    //チュートリアル以外ではキャンペーンリストを加える
                    KiiWrapperResult cres = KiiWrapper.Bucket( Setting.Bucket.App.CampaignMusicList, KiiWrapper.SaveLevel.UnSaveAndKeep)
                        .Query(new KiiQuery(), "MyList", ModeData.SortMode.None);

                    // Every campaign bucket entry is appended, with isBaught and uri taken from
                    // the user's bucket.
                    foreach (KiiWrapperObject r in cres)
                    {
                        ret.Add(
                            cnt++,
                            new MusicMetaData(r.GetString("ID"), r.GetString("Name"), mParams.MusicFileType.File, false, useridList.Contains( r.GetString("ID")) , urldict.ContainsKey( r.GetString("ID")  )?urldict[ r.GetString("ID")  ]:null )
                        );
                    }
                }

                //アプリ内はモードによって出すフォルダを変更する
                if (mode == GameData.GameMode.VS && mResource.User.tutorialMode >= TutorialController.Mode.Ver100 && showRandom)
                {
                    //対戦ルールの場合はランダム
                    ret.Add(
                        cnt++,
                        new MusicMetaData(string.Empty, Localization.Get( "RandomFolder" ), mParams.MusicFileType.Folder,false,false)
                    );
                }
                else if (mode == GameData.GameMode.Practice || isTower )  //練習モード
                {
                    //チュートリアル未完了 or 購入済みでなければスキップ
                    if (mResource.User.tutorialMode >= TutorialController.Mode.Ver100 && showShop)
                    {
                        //ジャンルが全部対象な場合のみshopを表示。
                        if (genre == mParams.Genre.AllGenre && (artList == null || artList.Count <= 0))
                        {
                            // Practice and tower lists get the same shop links as
                            // GetRandomMusicList, past Ver100 and with showShop on.
                            ret.Add(cnt++,
                                new MusicMetaData(
                                    string.Empty,
                                    Localization.Get( "ShopLinkRoot"),
                                    mParams.MusicFileType.Shop,
                                    false,
                                    false
                                )
                            );
                        }

                        //ジャンルが全部対象で、アーティストの指定がある場合
                        if (genre == mParams.Genre.AllGenre && artList != null && artList.Count > 0)
                        {
                            foreach (string s in artList)
                            {
                                //全部表示したら対象外
                                if (Setting.Artist.Count.ContainsKey(s) && Setting.Artist.Count[s] > ret.Count)
                                {
                                    ret.Add(cnt++,
                                        new MusicMetaData(
                                            s,
                                            string.Format(Localization.Get("ShopLink") , Setting.Artist.Data[s].text.name ),
                                            mParams.MusicFileType.Shop,
                                            false,
                                            false
                                        )
                                    );

                                }

                            }
                        }
                    }
                }
            }

        }

        //フォルダがあって且つAssetsの場合/////////////////////////////////////////////////////////////
        else if (mResource.Instance.scene.isSmartPath)
        { 
            //ここでArtistフォルダを調査
            //ユーザーの楽曲リストとKeyが被った場合にそのフォルダを抽出する
            foreach (KeyValuePair<string, FixedSetting.Music> f in Setting.Music.Data)
            {

                //フォルダじゃなかったらスキップ
                if (f.Value.music.artistID != folder )
                    continue;

                // In the isSmartPath folder view, every catalogue song by this artist is listed as
                // bought with no URI; the genre, artist and fixed-list filters are not applied.
                ret.Add(cnt++, new MusicMetaData(f.Key, Setting.Music.Data[f.Key].text.name, mParams.MusicFileType.File, false,true));
            }
        }
        else
        {
            //フォルダがあって且つSmartModeDataModeでない場合/////////////////////////////////////////////////////////////

            //以下例外処理
            KiiWrapperResult res = user.bucket(Setting.Bucket.User.MusicFileList,KiiWrapper.SaveLevel.UnSaveAndKeep).Query(new KiiQuery(), "MyList", ModeData.SortMode.None);

            foreach (KiiWrapperObject r in res)
            {
                // Bucket entries missing from the catalogue are skipped before any catalogue
                // lookup.
                if (!Setting.Music.Data.ContainsKey(r.GetString("ID")) )
                {
                    continue;
                }

                //フォルダじゃなかったらスキップ
                if (Setting.Music.Data[r.GetString("ID")].music.artistID != folder )
                    continue;

                if (artList != null && artList.Count > 0 && !artList.Contains(Setting.Music.Data[r.GetString("ID")].music.artistID))
                    continue;

                if (fixList != null && fixList.Count > 0 && !fixList.Contains(r.GetString("ID")))
                {
                    continue;
                }

                //ジャンルが設定されている場合
                if (genre != mParams.Genre.AllGenre && genre != Setting.Music.Data[r.GetString("ID")].music.genre)
                    continue;

                // The name and URI come from the bucket object rather than the catalogue.
                ret.Add(
                    cnt++,
                    new MusicMetaData(
                        r.GetString("ID"),
                        r.GetString("Name"),
                        mParams.MusicFileType.File,
                        false,
                        true,
                        r.Uri.ToString()
                    )
                );
            }

            // In a folder view, the artist's shop link appears only outside the tutorial, past
            // Ver100, with no genre filter, and while the artist's count exceeds the
            // songs listed.
            if (Setting.Artist.Count.ContainsKey(folder) && Setting.Artist.Count[folder] > ret.Count && mode != GameData.GameMode.Tutorial && mResource.User.tutorialMode >= TutorialController.Mode.Ver100 && genre == mParams.Genre.AllGenre)
            {
                ret.Add(cnt++,
                    new MusicMetaData(
                        folder,
                        string.Format(Localization.Get("ShopLink") , Setting.Artist.Data[folder].text.name ),
                        mParams.MusicFileType.Shop,
                        false,
                        false
                    )
                );
            }
        }

        return ret;
    }

    public static MusicFolderData GetFolderData(KiiWrapperUser user, string folder)
    {
        // A null folder gives null, while an empty or unknown folder gives the random folder,
        // whose backID is null.
        if (folder == null)
            return null;

        if (folder == string.Empty || !Setting.Artist.Data.ContainsKey(folder))
        {
            return new MusicFolderData(string.Empty, Localization.Get( "RandomFolder"), null);
        }
        else
        {
            // A known artist folder carries an empty backID.
            return new MusicFolderData(folder, Setting.Artist.Data[folder].text.name, string.Empty);
        }
    }



    public static MusicFolderData GetMyFolder()
    {
            // Same as the random folder from GetFolderData, except that backID is an empty string.
            return new MusicFolderData(string.Empty, Localization.Get( "RandomFolder"), string.Empty);
    }

    //次画面に対して渡すフォルダデータ
    public class MusicFolderData
    {
        /// <summary>
        /// The ID is an artist ID, or empty for the random folder.
        /// </summary>
        public string ID;
        public string name;
        public string backID;

        /// <summary>
        /// Expects at least three comma-separated fields, or split[1] or split[2] throws
        /// IndexOutOfRangeException. A comma inside the name shifts the fields. getOut writes them
        /// in the same order: ("7", "Name", null) gives "7,Name,", which parses back with backID as
        /// "".
        /// </summary>
        public MusicFolderData(string text)
        {
            string[] split = text.Split(',');
            this.ID = split[0];
            this.name = split[1];
            this.backID = split[2];
        }

        public MusicFolderData(string id, string name, string backID)
        {
            this.ID = id;
            this.name = name;
            this.backID = backID;
        }

        //返す文字列
        public string getOut() { return this.ID + "," + this.name + "," + this.backID; }
    }
}
