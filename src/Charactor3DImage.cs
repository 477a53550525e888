/*
 * Builds a 3D preview of a character, unit, skill, item, tuner or lottery frame, drawn by its own
 * camera onto a single layer and spinning all the time. An Initialize overload creates a new
 * GameObject, copies its arguments into fields and calls setFrame. setFrame picks a branch by mode
 * and lays out a detached UIPanel, the image object, textures, camera, viewport and particles, and
 * it starts any image downloads. Update then rotates the image every frame and polls the shared
 * image cache until the downloaded texture can replace the placeholder. setShow plays the
 * particles and the fade-in, setDisable toggles the camera, and setEnd destroys the detached
 * panel.
 */
using System;
using UnityEngine;

using UnityStandardAssets.ImageEffects;

/*
* 生成時に指定した位置に表示
* 
* Charactor3DImage.Initializeで初期化ののち、setShow()で表示する。
* 
* showされた画像は操作と関係なく回る。そういう演出。
*/

/// <summary>
/// キャラクターイメージを3Dで表示
/// マスター情報とユーザ強化状態から使用する武器を取得して表示
/// (キャラクター、ユニット、ユニット数、装備武器)
/// </summary>
public class Charactor3DImage : mObject
{
    /// <summary>
    /// Chooses the branch in setFrame and in Update. Window has a branch in neither, so such an
    /// instance gets only the panel and the fade. Fukubiki builds its frame without loading any
    /// image.
    /// </summary>
    public enum Mode
    {
        Unit,
        Single,     //ユニット表示
        Skill,      //ユニットスキル
        Window,
        Item,
        Tuner,
        Fukubiki, //福引専用
    }

    public Mode mode;
    /// <summary>
    /// Lookup key for the Item, Ability or Tuner tables in those modes. In Fukubiki mode only
    /// whether it is empty matters, because that picks the frame color.
    /// </summary>
    protected string skill;
    /// <summary>
    /// Source of the color and the large image name in Single mode. Unit mode reads the user's
    /// equipment list instead.
    /// </summary>
    protected EquipmentData data;
    /// <summary>
    /// Layer index used for the panel, the particles and the camera's culling mask, so that the
    /// camera draws nothing else. It holds the caller's value plus 10.
    /// </summary>
    protected int num;

    //表示座標
    public Vector3 position;
    /// <summary>
    /// Parent for the root object, set by Initialize. Skill mode also needs it to be non-null
    /// before it places particles.
    /// </summary>
    public Transform parent;

    /// <summary>
    /// Receives the downloaded texture in Update for the Item, Skill, Tuner and Single modes.
    /// </summary>
    public UITexture tex3D;                                 //クエストなどイメージを表示するときのテクスチャ
    /// <summary>
    /// Unit mode only: one texture per equipment entry, in the same order as the user's equipment
    /// list.
    /// </summary>
    public UITexture[] tex3Ds;                             //パーティー装備表示などに使用
    public BloomOptimized bloom;                        //Bloomエフェクト

    /// <summary>
    /// setFrame detaches this panel from this object, so destroying this object does not remove it;
    /// setEnd does that.
    /// </summary>
    public UIPanel imagePanel;                              //表示のときに出るパネル
    public GameObject particle;                             //パーティクル

    /// <summary>
    /// Set only by branches that build an image. Update treats null as nothing to draw and skips
    /// both rotation and texture polling.
    /// </summary>
    public GameObject imageObj;
    public Transform imageTfm;

    /// <summary>
    /// Added by the Single, Unit and Fukubiki branches, and by Item, Tuner and Skill only when
    /// their key is found. setDisable ignores it when it is null.
    /// </summary>
    protected Camera backgroundCamera;                     //キャラ表示のカメラ

    public bool isWindow;
    public UIViewport uiViewPort;                           //キャラ表示のViewPortカメラ
    /// <summary>
    /// Branches that start a LoadImage clear this flag, and Update polls the image cache while it
    /// is false. Starting at true keeps modes without a download out of the polling code.
    /// </summary>
    protected bool isLoaded = true;                         //画像ロードフラグ、初期値はtrue

    /// <summary>
    /// Prewarmed at the end of setFrame and played by setShow, so setShow must not run before
    /// Initialize.
    /// </summary>
    public EffectController<Fade> fadeIn;                   //フェードインの設定

    /// <summary>
    /// 初期設定
    /// </summary>
    public static Charactor3DImage Initialize(int num, GameObject particle, EquipmentData data, Mode mode, Transform transform, Vector3 position)
    {
        // Creates a fresh GameObject to host the component. Every field that setFrame reads must
        // be assigned before the setFrame call at the end.
        var parent = new GameObject();
        var image = parent.AddComponent<Charactor3DImage>();

        // Example: num 3 becomes layer 13 and the camera mask 1 << 13 = 8192. Unity layers run
        // from 0 to 31, so callers can pass at most 21.
        image.num = num + 10;      // 9以下はMenuScene側で使用！

        image.particle = particle;
        image.mode = mode;
        image.parent = transform;
        image.data = data;
        image.position = position;

        // setFrame reads position, parent, mode, num, data and particle, so it has to run last.
        image.setFrame();

        return image;
    }

    /// <summary>
    /// 初期設定 Single専用
    /// </summary>
    public static Charactor3DImage Initialize(int num, GameObject particle, EquipmentData data, Transform transform, Vector3 position)
    {
        // Delegates with Mode.Single, the branch that reads data for the color and the image.
        return Initialize(num, particle, data, Mode.Single, transform, position);
    }

    /// <summary>
    /// 初期設定 Skill専用
    /// </summary>
    public static Charactor3DImage Initialize(int num, GameObject particle, string skill, Mode mode, Transform transform, Vector3 position)
    {
        // Same construction as the EquipmentData overload, but it stores a string key in skill
        // instead of data. It serves the Item, Skill, Tuner and Fukubiki branches, which read
        // skill.
        var parent = new GameObject();
        var image = parent.AddComponent<Charactor3DImage>();

        image.num = num + 10;      // 9以下はMenuScene側で使用！

        image.particle = particle;
        image.mode = mode;
        image.parent = transform;
        image.skill = skill;
        image.position = position;

        image.setFrame();

        return image;
    }

    /// <summary>
    /// Builds every visual piece for the current mode; both Initialize overloads call it. It is
    /// virtual so a subclass can replace the layout.
    /// </summary>
    protected virtual void setFrame()
    {
        //選択イメージの表示場所
        mLayout.setObject(gameObject, Setting.Charactor3DImage.Design.clone.set(position).set(parent));
        // The panel is created with an explicit render queue of 3000. The camera-owning Item,
        // Fukubiki, Tuner and Skill branches switch it to StartAt 1000.
        imagePanel = mLayout.setPanel(Setting.Charactor3DImage.Panel.clone.set(0).set(mDesign.Dimention.Three));
        imagePanel.renderQueue = UIPanel.RenderQueue.Explicit;
        imagePanel.startingRenderQueue = 3000;
        // Unparenting leaves the panel in world space, independent of this object, which is why
        // setEnd removes it separately.
        imagePanel.transform.parent = null;
        // Putting the panel on layer num lets only this instance's camera draw it, because that
        // camera's mask holds that one layer.
        imagePanel.gameObject.layer = num;

        // Item mode: without a matching Item entry only the panel is built, imageObj stays null
        // and Update does nothing.
        if (mode == Mode.Item)
        {
            if (Setting.Item.Data.ContainsKey(skill))
            {
                // The camera branches share the same settings: a depth-only clear so it draws over
                // earlier cameras, a one-layer mask, and depth -50 for early draw order.
                backgroundCamera = gameObject.AddComponent<Camera>();
                
                backgroundCamera.clearFlags = CameraClearFlags.Depth; // カラーバッファ以外だとキャラが消える
                
                backgroundCamera.cullingMask = 0;                                 // 一旦0にしてから1つレイヤーを表示する
                // The & 31 keeps the shift within a valid layer bit. C# masks int shift counts the
                // same way, so for num up to 31 the result equals 1 << num.
                backgroundCamera.cullingMask |= 1 << (num & 31);

                backgroundCamera.fieldOfView = 60;
                backgroundCamera.nearClipPlane = 0.03f;                             //カメラに映るY軸方向の最小値
                backgroundCamera.farClipPlane = 500f;                               //カメラに映るY軸方向の最大値
                backgroundCamera.depth = -50;                                     //表示順
                backgroundCamera.useOcclusionCulling = true;                        //背面オブジェクトのレンダリングをしない 負荷軽減

                imagePanel.renderQueue = UIPanel.RenderQueue.StartAt;             //レンダリングの順番
                imagePanel.startingRenderQueue = 1000;                     //詳細設定、1つ目に表示

                // NGUI's UIViewport fits the camera's rect to the screen area between the two
                // anchor objects created under this object's transform.
                uiViewPort = gameObject.AddComponent<UIViewport>();
                uiViewPort.topLeft = mLayout.setObject(Setting.Charactor3DImage.Skill.TopLeft.clone.set(transform)).transform;
                uiViewPort.bottomRight = mLayout.setObject(Setting.Charactor3DImage.Skill.RightBottom.clone.set(transform)).transform;

                imageObj = mLayout.setObject(Setting.Charactor3DImage.Skill.Image.Design.clone.set(imagePanel.transform).set(mDesign.Dimention.Three));
                imageTfm = imageObj.transform;
                // In landscape the image is moved by a fixed offset added to its layout position.
                if (mResource.Instance.scene.isLandscape)
                {
                    imageObj.transform.localPosition += Setting.Common.LandscapeOffset;
                }

                // The frame and the icon take their color from the item type, which is cast to an
                // index into ItemTypeColor. The icon starts with a placeholder image.
                mLayout.setSprite(Setting.Charactor3DImage.Skill.Image.Frame.clone.set(mParams.ItemTypeColor[(int)Setting.Item.Data[skill].item.type]).set(imageObj.transform).set(mDesign.Dimention.Three));
                tex3D = mLayout.setTexture(Setting.Charactor3DImage.Skill.Image.Icon.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Item)).set(mParams.ItemTypeColor[(int)Setting.Item.Data[skill].item.type]).set(imageObj.transform).set(mDesign.Dimention.Three));
                // Clearing the flag starts polling in Update, which looks in
                // mResource.Asset.images for the same name that is passed to LoadImage.
                isLoaded = false;
                gameObject.AddComponent<LoadImage>().init(Setting.Item.Data[skill].image, LoadImage.getURL(LoadImage.Type.SkillIcon), Setting.Item.Data[skill].image, Setting.Item.Data[skill].image, Setting.Charactor3DImage.Skill.Image.Icon.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Item));

                // Particle systems are looped and moved to layer num, so only this camera renders
                // them and they keep playing while shown.
                foreach (var child in particle.GetComponentsInChildren<ParticleSystem>())
                {
                    child.loop = true;
                    child.gameObject.layer = num;
                }
                mLayout.setObject(particle, Setting.Charactor3DImage.Skill.ParticleDesign.clone.set(imagePanel.transform).set(mDesign.Dimention.Three));
                if (mResource.Instance.scene.isLandscape)
                {
                    // In landscape the particle position is replaced outright, not offset like the
                    // image.
                    particle.transform.localPosition = Setting.Charactor3DImage.ParticleLandscapePos;
                }
            }
        }

        else if (mode == Mode.Fukubiki)
        {
            // Fukubiki always builds its frame, with no table lookup and no download, so isLoaded
            // stays true and Update only rotates it.
            backgroundCamera = gameObject.AddComponent<Camera>();
            
            backgroundCamera.clearFlags = CameraClearFlags.Depth; // カラーバッファ以外だとキャラが消える
            
            backgroundCamera.cullingMask = 0;                                 // 一旦0にしてから1つレイヤーを表示する
            backgroundCamera.cullingMask |= 1 << (num & 31);

            backgroundCamera.fieldOfView = 60;
            backgroundCamera.nearClipPlane = 0.03f;                             //カメラに映るY軸方向の最小値
            backgroundCamera.farClipPlane = 500f;                               //カメラに映るY軸方向の最大値
            backgroundCamera.depth = -50;                                     //表示順
            backgroundCamera.useOcclusionCulling = true;                        //背面オブジェクトのレンダリングをしない 負荷軽減

            imagePanel.renderQueue = UIPanel.RenderQueue.StartAt;             //レンダリングの順番
            imagePanel.startingRenderQueue = 1000;                     //詳細設定、1つ目に表示

            uiViewPort = gameObject.AddComponent<UIViewport>();
            uiViewPort.topLeft = mLayout.setObject(Setting.Charactor3DImage.Skill.TopLeft.clone.set(transform)).transform;
            uiViewPort.bottomRight = mLayout.setObject(Setting.Charactor3DImage.Skill.RightBottom.clone.set(transform)).transform;

            imageObj = mLayout.setObject(Setting.Charactor3DImage.Skill.Image.Design.clone.set(imagePanel.transform).set(mDesign.Dimention.Three));
            imageTfm = imageObj.transform;
            if (mResource.Instance.scene.isLandscape)
            {
                imageObj.transform.localPosition += Setting.Common.LandscapeOffset;
            }

            // A null or empty skill gives the mono color and any other string gives yellow. The
            // same choice tints the icon below.
            mLayout.setSprite(Setting.Charactor3DImage.Skill.Image.Frame.clone.set(string.IsNullOrEmpty(skill) ? Setting.ColorSet.Mono.c : Setting.ColorSet.Yellow.c).set(imageObj.transform).set(mDesign.Dimention.Three));   // 福引の背景枠！

            tex3D = mLayout.setTexture(Setting.Charactor3DImage.Skill.Image.Icon.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Fukubiki)).set(string.IsNullOrEmpty(skill) ? Setting.ColorSet.Mono.c : Setting.ColorSet.Yellow.c).set(imageObj.transform).set(mDesign.Dimention.Three));
        }

        else if (mode == Mode.Tuner)
        {
            // Tuner mode follows Item mode, but it colors by attribution and places no particles.
            if (Setting.Tuner.Data.ContainsKey(skill))
            {
                backgroundCamera = gameObject.AddComponent<Camera>();
                backgroundCamera.clearFlags = CameraClearFlags.Depth; // カラーバッファ以外だとキャラが消える
                backgroundCamera.cullingMask = 0;                                 // 一旦0にしてから1つレイヤーを表示する
                backgroundCamera.cullingMask |= 1 << (num & 31);
                backgroundCamera.fieldOfView = 60;
                backgroundCamera.nearClipPlane = 0.03f;                             //カメラに映るY軸方向の最小値
                backgroundCamera.farClipPlane = 500f;                               //カメラに映るY軸方向の最大値
                backgroundCamera.depth = -50;                                     //表示順
                backgroundCamera.useOcclusionCulling = true;                        //背面オブジェクトのレンダリングをしない 負荷軽減

                imagePanel.renderQueue = UIPanel.RenderQueue.StartAt;             //レンダリングの順番
                imagePanel.startingRenderQueue = 1000;                     //詳細設定、1つ目に表示

                uiViewPort = gameObject.AddComponent<UIViewport>();
                uiViewPort.topLeft = mLayout.setObject(Setting.Charactor3DImage.Skill.TopLeft.clone.set(transform)).transform;
                uiViewPort.bottomRight = mLayout.setObject(Setting.Charactor3DImage.Skill.RightBottom.clone.set(transform)).transform;

                imageObj = mLayout.setObject(Setting.Charactor3DImage.Skill.Image.Design.clone.set(imagePanel.transform).set(mDesign.Dimention.Three));
                imageTfm = imageObj.transform;
                if (mResource.Instance.scene.isLandscape)
                {
                    imageObj.transform.localPosition += Setting.Common.LandscapeOffset;
                }
                // attribution is cast to an index into attributionColor.
                mLayout.setSprite(Setting.Charactor3DImage.Skill.Image.Frame.clone.set(mParams.attributionColor[(int)Setting.Tuner.Data[skill].tuner.attribution]).set(imageObj.transform).set(mDesign.Dimention.Three));
                tex3D = mLayout.setTexture(Setting.Charactor3DImage.Skill.Image.Icon.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Tuner)).set(mParams.attributionColor[(int)Setting.Tuner.Data[skill].tuner.attribution]).set(imageObj.transform).set(mDesign.Dimention.Three));
                isLoaded = false;
                gameObject.AddComponent<LoadImage>().init(Setting.Tuner.Data[skill].image, LoadImage.getURL(LoadImage.Type.SkillIcon), Setting.Tuner.Data[skill].image, Setting.Tuner.Data[skill].image, Setting.Charactor3DImage.Skill.Image.Icon.scale, null,
                   mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Tuner));
            }
        }

        else if (mode == Mode.Skill)
        {
            // Skill mode looks up the ability. Its particles also depend on the ability type and
            // on parent.
            if (Setting.Ability.Data.ContainsKey(skill))
            {
                backgroundCamera = gameObject.AddComponent<Camera>();
                
                backgroundCamera.clearFlags = CameraClearFlags.Depth; // カラーバッファ以外だとキャラが消える
                
                backgroundCamera.cullingMask = 0;                                 // 一旦0にしてから1つレイヤーを表示する
                backgroundCamera.cullingMask |= 1 << (num & 31);

                backgroundCamera.fieldOfView = 60;
                backgroundCamera.nearClipPlane = 0.03f;                             //カメラに映るY軸方向の最小値
                backgroundCamera.farClipPlane = 500f;                               //カメラに映るY軸方向の最大値
                backgroundCamera.depth = -50;                                     //表示順
                backgroundCamera.useOcclusionCulling = true;                        //背面オブジェクトのレンダリングをしない 負荷軽減

                imagePanel.renderQueue = UIPanel.RenderQueue.StartAt;             //レンダリングの順番
                imagePanel.startingRenderQueue = 1000;                     //詳細設定、1つ目に表示

                uiViewPort = gameObject.AddComponent<UIViewport>();
                uiViewPort.topLeft = mLayout.setObject(Setting.Charactor3DImage.Skill.TopLeft.clone.set(transform)).transform;
                uiViewPort.bottomRight = mLayout.setObject(Setting.Charactor3DImage.Skill.RightBottom.clone.set(transform)).transform;

                imageObj = mLayout.setObject(Setting.Charactor3DImage.Skill.Image.Design.clone.set(imagePanel.transform).set(mDesign.Dimention.Three));
                imageTfm = imageObj.transform;
                if (mResource.Instance.scene.isLandscape)
                {
                    imageObj.transform.localPosition += Setting.Common.LandscapeOffset;
                }

                mLayout.setSprite(Setting.Charactor3DImage.Skill.Image.Frame.clone.set(mParams.attributionColor[(int)Setting.Ability.Data[skill].ability.attribution]).set(imageObj.transform).set(mDesign.Dimention.Three));
               
                tex3D = mLayout.setTexture(Setting.Charactor3DImage.Skill.Image.Icon.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Skill)).set(mParams.attributionColor[(int)Setting.Ability.Data[skill].ability.attribution]).set(imageObj.transform).set(mDesign.Dimention.Three));
                isLoaded = false;
                gameObject.AddComponent<LoadImage>().init(Setting.Ability.Data[skill].image, LoadImage.getURL(LoadImage.Type.SkillIcon), Setting.Ability.Data[skill].image, Setting.Ability.Data[skill].image, Setting.Charactor3DImage.Skill.Image.Icon.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.Skill));
                // Move-type abilities and a null parent leave the particles unplaced, without a
                // layer change and without looping.
                if (Setting.Ability.Data[skill].ability.type != FixedSetting.Ability.Type.Move && parent != null)
                {
                    foreach (var child in particle.GetComponentsInChildren<ParticleSystem>())
                    {
                        child.loop = true;
                        child.gameObject.layer = num;
                    }
                    if (mResource.Instance.scene.isLandscape)
                    {
                        // The ability key is already known to exist here. The test that matters is
                        // whether its skillID has a Skill entry, whose effect.position indexes the
                        // landscape position table.
                        if (Setting.Ability.Data.ContainsKey(skill) && Setting.Skill.Data.ContainsKey(Setting.Ability.Data[skill].ability.skillID))
                        {
                            mLayout.setObject(particle, Setting.Charactor3DImage.Skill.ParticleDesign.clone.set(Setting.Charactor3DImage.Skill.PositionLandscape[Setting.Skill.Data[Setting.Ability.Data[skill].ability.skillID].effect.position]).set(imagePanel.transform).set(mDesign.Dimention.Three));
                        }
                        else
                        {
                            // Without a Skill entry the default design is used, shifted by the
                            // landscape offset.
                            mLayout.setObject(particle, Setting.Charactor3DImage.Skill.ParticleDesign.clone.set(imagePanel.transform).add(Setting.Common.LandscapeOffset).set(mDesign.Dimention.Three));
                        }
                    }
                    else
                    {
                        if (Setting.Ability.Data.ContainsKey(skill) && Setting.Skill.Data.ContainsKey(Setting.Ability.Data[skill].ability.skillID))
                        {
                            // Portrait uses the Position table with the same index.
                            mLayout.setObject(particle, Setting.Charactor3DImage.Skill.ParticleDesign.clone.set(Setting.Charactor3DImage.Skill.Position[Setting.Skill.Data[Setting.Ability.Data[skill].ability.skillID].effect.position]).set(imagePanel.transform).set(mDesign.Dimention.Three));
                        }
                        else
                        {
                            mLayout.setObject(particle, Setting.Charactor3DImage.Skill.ParticleDesign.clone.set(imagePanel.transform).set(mDesign.Dimention.Three));
                        }
                    }
                }
            }
        }

        else if (mode == Mode.Single)
        {
            // Single mode shows one large character image tinted with data.color, so data must be
            // non-null here.
            imageObj = mLayout.setObject(Setting.Charactor3DImage.Single.Image.Design.clone.set(imagePanel.transform).set(mDesign.Dimention.Three));
            imageTfm = imageObj.transform;
            if (mResource.Instance.scene.isLandscape)
            {
                imageObj.transform.localPosition += Setting.Common.LandscapeOffset;
            }

            // The placeholder is shown until Update swaps in the image named by data.largeImage.
            tex3D = mLayout.setTexture(Setting.Common.Chara.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.LargeImage)).set(data.color).set(mDesign.Dimention.Three).set(imageObj.transform));
            isLoaded = false;
            gameObject.AddComponent<LoadImage>().init(data.largeImage, LoadImage.getURL(LoadImage.Type.LargeImage), data.largeImage, data.largeImage, Setting.Common.Chara.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.LargeImage));

            //Cameraの設定
            backgroundCamera = gameObject.AddComponent<Camera>();
            
            backgroundCamera.clearFlags = CameraClearFlags.Depth; // カラーバッファ以外だとキャラが消える
            
            backgroundCamera.cullingMask = 0;                                 // 一旦0にしてから1つレイヤーを表示する
            backgroundCamera.cullingMask |= 1 << (num & 31);

            backgroundCamera.fieldOfView = 60;
            backgroundCamera.nearClipPlane = 0.03f;                             //カメラに映るY軸方向の最小値
            backgroundCamera.farClipPlane = 500f;                               //カメラに映るY軸方向の最大値
            backgroundCamera.depth = -50;                                     //表示順
            backgroundCamera.useOcclusionCulling = true;                        //背面オブジェクトのレンダリングをしない 負荷軽減

            uiViewPort = gameObject.AddComponent<UIViewport>();
            uiViewPort.topLeft = mLayout.setObject(Setting.Charactor3DImage.Single.TopLeft.clone.set(transform)).transform;
            uiViewPort.bottomRight = mLayout.setObject(Setting.Charactor3DImage.Single.RightBottom.clone.set(transform)).transform;

            // Unlike Item and Skill, these particles are moved to layer num without setting loop.
            foreach (var child in particle.GetComponentsInChildren<ParticleSystem>())
            {
                child.gameObject.layer = num;
            }

            // The particles are parented to the panel, so setEnd removes them along with it.
            mLayout.setObject(particle, Setting.Charactor3DImage.Single.ParticleDesign.clone.set(imagePanel.transform).set(mDesign.Dimention.Three));
            if (mResource.Instance.scene.isLandscape)
            {
                particle.transform.localPosition = Setting.Charactor3DImage.ParticleLandscapePos;
            }
        }

        else if (mode == Mode.Unit)
        {
            imageObj = mLayout.setObject(Setting.Charactor3DImage.Unit.Image.Design.clone.set(imagePanel.transform).set(mDesign.Dimention.Three));
            imageTfm = imageObj.transform;
            if (mResource.Instance.scene.isLandscape)
            {
                imageObj.transform.localPosition += Setting.Common.LandscapeOffset;
            }

            // One texture per equipment entry. Update indexes this array by the same list.
            tex3Ds = new UITexture[mResource.User.chara.equipment.Count];

            //キャラクターの表示
            for (int i = 0; i < mResource.User.chara.equipment.Count; i++)
            {
                tex3Ds[i] = mLayout.setTexture(Setting.Common.Chara.clone.set(mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.LargeImage)).set(mResource.User.chara.equipment[i].color).set(imageObj.transform).set(mDesign.Dimention.Three));
                // UnitPosition and UnitAngle are read per entry, so each needs at least as many
                // elements as the equipment list. The position is scaled by UnitPositionBase.
                tex3Ds[i].transform.localPosition = Setting.Charactor3DImage.Unit.Image.UnitPosition[i] * Setting.Charactor3DImage.Unit.Image.UnitPositionBase;
                tex3Ds[i].transform.localEulerAngles = Setting.Charactor3DImage.Unit.Image.UnitAngle[i];
                // One LoadImage per entry. The flag is cleared only when at least one entry
                // exists, so an empty list leaves isLoaded true.
                isLoaded = false;
                gameObject.AddComponent<LoadImage>().init(mResource.User.chara.equipment[i].largeImage, LoadImage.getURL(LoadImage.Type.LargeImage), mResource.User.chara.equipment[i].largeImage, mResource.User.chara.equipment[i].largeImage, Setting.Common.Chara.scale, null, mResource.Asset.getAlternativeImage(mLayout.AlternativeImageType.LargeImage));
            }

            //Cameraの設定
            backgroundCamera = gameObject.AddComponent<Camera>();
            
            backgroundCamera.clearFlags = CameraClearFlags.Depth; // カラーバッファ以外だとキャラが消える
            
            backgroundCamera.cullingMask = 0;                                 // 一旦0にしてから1つレイヤーを表示する
            backgroundCamera.cullingMask |= 1 << (num & 31);

            backgroundCamera.fieldOfView = 60;
            backgroundCamera.nearClipPlane = 0.03f;                             //カメラに映るY軸方向の最小値
            backgroundCamera.farClipPlane = 500f;                               //カメラに映るY軸方向の最大値
            backgroundCamera.depth = -50;                                     //表示順
            backgroundCamera.useOcclusionCulling = true;                        //背面オブジェクトのレンダリングをしない 負荷軽減

            uiViewPort = gameObject.AddComponent<UIViewport>();
            uiViewPort.topLeft = mLayout.setObject(Setting.Charactor3DImage.Unit.TopLeft.clone.set(transform)).transform;
            uiViewPort.bottomRight = mLayout.setObject(Setting.Charactor3DImage.Unit.RightBottom.clone.set(transform)).transform;

            foreach (var child in particle.GetComponentsInChildren<ParticleSystem>())
            {
                child.gameObject.layer = num;
            }

            mLayout.setObject(particle, Setting.Charactor3DImage.Unit.ParticleDesign.clone.set(imagePanel.transform).set(mDesign.Dimention.Three));
            if (mResource.Instance.scene.isLandscape)
            {
                particle.transform.localPosition = Setting.Charactor3DImage.ParticleLandscapePos;
            }
        }

        // Only the root ParticleSystem is kept from playing on awake, and setShow starts it.
        // GetComponent needs the root object to carry one.
        if (particle != null)
        {
            particle.GetComponent<ParticleSystem>().playOnAwake = false;
        }

        // Fade on the panel from 0 to 255. It is prepared here and played only by setShow.
        fadeIn = EffectController<Fade>.Prewarm(gameObject, "ImageFadeIn", new Fade(imagePanel, 0, 255, mTransform.EASETYPE.NONE));
    }

    /// <summary>
    /// Call after Initialize. Plays the particles, refreshes the panel so its widgets are rebuilt,
    /// then runs the fade-in over AnimationTime.
    /// </summary>
    public void setShow()
    {
        if (particle != null)
        {
            mUtil.Play(particle.GetComponent<ParticleSystem>());
        }
        imagePanel.Refresh();
        fadeIn.Play(Setting.Charactor3DImage.AnimationTime, fadeIn.clone);
    }

    //回転と、読み込み完了した画像の反映
    private void Update()
    {
        // Null when the mode built no image or its key was missing. This also keeps the unchecked
        // table lookups below from running for unknown keys.
        if (imageObj == null)
        {
            return;
        }

        // Adds a fixed Euler step every frame, so the spin speed depends on the frame rate.
        imageTfm.localEulerAngles += Setting.Charactor3DImage.Angle; // 常に回る

        // Polling runs until the texture is in place. Modes that start no download keep isLoaded
        // true and skip it.
        if (!isLoaded)
        {
            if (mode == Mode.Item)
            {
                // Item, Skill and Tuner index their tables directly. setFrame cleared isLoaded
                // only after confirming the key, so the lookup succeeds here.
                if (skill == null) return;
                if (string.IsNullOrEmpty(Setting.Item.Data[skill].image) || tex3D == null)
                {
                    return;
                }
                // Nothing happens until the image name appears in the shared cache, and the check
                // repeats on the next frame.
                if (mResource.Asset.images.ContainsKey(Setting.Item.Data[skill].image))
                {
                    isLoaded = true;
                    tex3D.mainTexture = mResource.Asset.images[Setting.Item.Data[skill].image];
                }
            }
            else if (mode == Mode.Skill)
            {
                if (skill == null) return;
                if (string.IsNullOrEmpty(Setting.Ability.Data[skill].image) || tex3D == null)
                {
                    return;
                }
                if (mResource.Asset.images.ContainsKey(Setting.Ability.Data[skill].image))
                {
                    isLoaded = true;
                    tex3D.mainTexture = mResource.Asset.images[Setting.Ability.Data[skill].image];
                }
            }
            else if (mode == Mode.Tuner)
            {
                if (skill == null) return;
                if (string.IsNullOrEmpty(Setting.Tuner.Data[skill].image) || tex3D == null)
                {
                    return;
                }
                if (mResource.Asset.images.ContainsKey(Setting.Tuner.Data[skill].image))
                {
                    isLoaded = true;
                    tex3D.mainTexture = mResource.Asset.images[Setting.Tuner.Data[skill].image];
                }
            }
            else if (mode == Mode.Single)
            {
                // Single mode checks data itself, since data does not come from a table.
                if (data == null || string.IsNullOrEmpty(data.largeImage) || tex3D == null)
                {
                    return;
                }
                if (mResource.Asset.images.ContainsKey(data.largeImage))
                {
                    isLoaded = true;
                    tex3D.mainTexture = mResource.Asset.images[data.largeImage];
                }
            }
            else if (mode == Mode.Unit)
            {
                if (tex3Ds == null)
                {
                    return;
                }

                // Entries with an empty name or a null texture are skipped and never block
                // completion. For example, three entries with one unnamed and two cached set
                // isLoaded true. Until then, cached textures are reassigned every frame.
                bool allLoaded = true;

                // Walks the current equipment list and matches tex3Ds by index.
                for (int i = 0; i < mResource.User.chara.equipment.Count; i++)
                {
                    if (string.IsNullOrEmpty(mResource.User.chara.equipment[i].largeImage) || tex3Ds[i] == null)
                    {
                        continue;
                    }

                    if (mResource.Asset.images.ContainsKey(mResource.User.chara.equipment[i].largeImage))
                    {
                        tex3Ds[i].mainTexture = mResource.Asset.images[mResource.User.chara.equipment[i].largeImage];
                    }
                    else
                    {
                        allLoaded = false;
                    }
                }

                if (allLoaded)
                {
                    isLoaded = true;
                }

            }


        }

    }

    /// <summary>
    /// Turns this instance's camera on or off without destroying anything. Does nothing for modes
    /// that created no camera.
    /// </summary>
    public void setDisable(bool isDisable)
    {
        if (backgroundCamera == null)
        {
            return;
        }

        if (isDisable)
        {
            backgroundCamera.enabled = false;
        }
        else
        {
            backgroundCamera.enabled = true;
        }
    }

    /// <summary>
    /// Destroys only the detached panel, which takes the image object, textures and particles
    /// placed under it along with it. This object, its camera and the viewport anchors remain.
    /// </summary>
    public void setEnd()
    {
        if (imagePanel != null)
        {
            Destroy(imagePanel.gameObject);
        }
        
    }
    /// <summary>
    /// Re-enables the camera through setDisable(false).
    /// </summary>
    public void close(string mode)
    {
        setDisable(false);
    }
}
