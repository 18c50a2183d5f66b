/*
 * Holds the tile-laying editor's state in static fields and drives it. Init loads a scene prefab
 * from a resource bundle, resets the per-scene lists and collects the PlaneAttribute components
 * that can be tiled. Choosing a plane through AttributeIndex moves the camera and refreshes the
 * menus. GenerateTile builds a texture from the one or two product images in images, and
 * AplayPlane puts it on the current plane's material and records the settings twice: in
 * titlePlaneInfos for export and in titlePlaneExInfos, with textures, for preview. SetOriginal
 * replays a saved ExampleScene through these same shared fields, which is why it finishes one
 * plane before starting the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public static class DiyParameter
{
    /// <summary>
    /// Backing field for the selected plane; -1 means none. GetAttribute writes it directly, so its
    /// reset to 0 skips the setter's side effects.
    /// </summary>
    private static int attributeIndex = 0;

    /// <summary>
    /// 获得或设置属性编号
    /// </summary>
    public static int AttributeIndex {
        get {
            return attributeIndex;
        }
        set {
            attributeIndex = value;
            // -1 clears the selection. Any other value indexes planeAttributes, so it must lie
            // within the array that GetAttribute filled.
            if (value == -1) {
                curPlaneAttribute = null;
            } else {
                curPlaneAttribute = planeAttributes [value];
                SetCameraLookAt (curPlaneAttribute.centerPoint);
                MarkPanel.instance.Init ();
                // planeIdList holds the planes visited since the last Init, so SetTileParame
                // pushes a plane's stored settings into the menu only on its first visit.
                if (!planeIdList.Contains (value)) {
                    planeIdList.Add (value);
                    SetTileParame ();
                }
            }
        }
    }
    /// <summary>
    /// 是否混铺
    /// </summary>
    public static bool mixed = true;
    /// <summary>
    /// 分格间隔值.1 = 200mm (可见单格2m)
    /// </summary>
    public static int space = 1;
    /// <summary>
    /// 分格颜色
    /// </summary>
    public static Color color = Color.white;
    /// <summary>
    /// 铺贴方式
    /// </summary>
    public static int putieIndex = 0;
    /// <summary>
    /// 子铺贴方式
    /// </summary>
    public static int subPutieIndex = 0;
    /// <summary>
    /// 混铺
    /// </summary>
    public static int hunpuIndex = 0;
    /// <summary>
    /// 图片编号 1,2,3
    /// </summary>
    public static int picIndex = 0;
    /// <summary>
    /// 横向数量
    /// </summary>
    public static int horNum = 1;
    /// <summary>
    /// 竖向数量
    /// </summary>
    public static int verNum = 1;
    /// <summary>
    /// 载入案例场景标识：true 重建;false 空
    /// </summary>
    public static bool reNew = false;
    /// <summary>
    /// 纹理求值
    /// </summary>
    public static Texture texture;
    public static ResourceBase resources;
    /// <summary>
    /// 载入案例场景标识
    /// </summary>
    public static ExampleScene exampleScene;
    /// <summary>
    /// 纹理图片
    /// </summary>
    public static Texture2D[] images;
    /// <summary>
    /// 瓷砖信息
    /// </summary>
    public static Product[] products;
    /// <summary>
    /// 当前瓷砖属性
    /// </summary>
    private static PlaneAttribute curPlaneAttribute;
    /// <summary>
    /// 瓷砖属性
    /// </summary>
    public static PlaneAttribute[] planeAttributes;
    /// <summary>
    /// 当前场景信息
    /// </summary>
    public static SceneInfo sceneInfo;
    /// <summary>
    /// 当前场景信息
    /// </summary>
    public static List<TitlePlane> titlePlaneInfos;
    /// <summary>
    /// 当前场景信息
    /// </summary>
    public static List<TitlePlaneEx> titlePlaneExInfos;
    /// <summary>
    /// 所有平面属性编号
    /// </summary>
    private static List<int> planeIdList;
    /// <summary>
    /// 纹理加载器
    /// </summary>
    private static TextureLoader textureLoader;
    /// <summary>
    /// sceneObj is the instance of the bundle's "main" prefab, landScape is its LandScapeMono
    /// component, and bgObj is its "Box" child, whose materials ShowOrHide fades.
    /// </summary>
    public static GameObject sceneObj;
    public static LandScapeMono landScape;
    public static GameObject bgObj;

    /// <summary>
    /// True only when the bundle holds a "goodUP" texture. SwitchTexture does nothing while it is
    /// false.
    /// </summary>
    public static bool canSwitch = false;

    /// <summary>
    /// Must run before any other method here, because it creates sceneObj, bgObj, planeAttributes
    /// and the three lists that the rest of the class reads.
    /// </summary>
    public static void Init (ResourceBase _resources, SceneInfo _sceneInfo)
    {
        resources = _resources;

        sceneInfo = _sceneInfo;

        canSwitch = resources.Load<Texture> ("goodUP") != null;

        UCDIYMenu.instance.SetJingJianBtn (canSwitch);
        // The previous scene instance is destroyed before the new one is created, so only one
        // scene exists at a time.
        if (sceneObj != null) {
            GameObject.Destroy (sceneObj);
        }
        GameObject _mainObj = resources.Load<GameObject> ("main");
        sceneObj = GameObject.Instantiate (_mainObj);
        landScape = sceneObj.GetComponent<LandScapeMono> ();
        bgObj = sceneObj.transform.FindChild ("Box").gameObject;

        // Each Box material gets the blend shader and two textures chosen by the first two
        // characters of its name. For a material named "UPwall", they are "goodUP" and "niceUP".
        Material[] materials = bgObj.GetComponent<Renderer>().materials;
        foreach (Material m in materials)
        {
            m.shader = Shader.Find("FM_BlendEx");
            m.SetTexture("_MainTex", resources.Load<Texture>("good" + m.name.Substring(0, 2)));
            m.SetTexture("_BackTex", resources.Load<Texture>("nice" + m.name.Substring(0, 2)));
        }
        //场景切换重置图片信息
        images [0] = null;
        images [1] = null;
        // Lists are reused when they already exist and created on the first Init; either way each
        // scene starts empty.
        if (titlePlaneExInfos != null) {
            titlePlaneExInfos.Clear ();
        } else {
            titlePlaneExInfos = new List<TitlePlaneEx> ();
        }
        if (titlePlaneInfos == null) {
            titlePlaneInfos = new List<TitlePlane> ();
        } else {
            titlePlaneInfos.Clear ();
        }
        // Clearing this makes each plane's first selection in the new scene call SetTileParame
        // again.
        if (planeIdList == null) {
            planeIdList = new List<int> ();
        } else {
            planeIdList.Clear ();
        }
        // Starts the background on the normal texture set by fading the material alpha from 0 to
        // 1.
        SetNiceTexture ();


        UCDIYMenu.instance.InitMainMenu ();
        MonoBehave.UnloadUnusedAssets ();
        MNP.HidePreloader ();

        //绘制按钮属性按钮
        GetAttribute ();
        //保存顶层记录
        if (_sceneInfo != App.lastSceneInfo) {

            // The check compares references, so the scene is saved again only when a different
            // SceneInfo object is passed.
            LocalFile.SaveLastSceneInfo (_sceneInfo);
            App.lastSceneInfo = _sceneInfo;
        }
        // reNew marks a scene opened from a saved case, which is replayed asynchronously.
        // Otherwise any leftover case is dropped, so CompareCurrentSample returns false until a
        // case is saved.
        if (reNew) {
            MonoBehave.Instance.StartCoroutine (SetOriginal ());
        } else {
            if (exampleScene != null)
                exampleScene = null;
        }


    }

    /// <summary>
    /// 设置原案
    /// </summary>
    public static IEnumerator SetOriginal ()
    {
        // Coroutine that replays exampleScene. For each saved plane it loads three textures (the
        // saved tile image and the two product images), waits for all of them, then applies them
        // through WaitLoadTile and waits for that to finish.
        Debug.Log ("SetOriginal");
        if (exampleScene == null) {
            Debug.Log ("exampleScene is null");
            yield break;
        } else {
            //Generate　Tile
            loadCount = 0;
            // Saved tile images are written into the Tile folder of the texture cache, and this
            // loader reads them back from there.
            textureLoader = new TextureLoader (CachePath.TexturesCacheFile + "Tile/");
            int _count = exampleScene.titlePlanes.Count;
            // Planes run strictly one after another, because products, images, texture and
            // curPlaneAttribute are shared fields that each iteration overwrites and that
            // AplayPlane then reads.
            for (int i = 0; i < _count; i++) {
                bool _complete1 = false, _complete2 = false, _complete3 = false;
                // A per-iteration copy, so the lambdas below capture this plane's index rather
                // than the loop variable.
                int _index = i;
                TitlePlane _titlePlane = exampleScene.titlePlanes [_index];
                // Each saved plane is expected to carry at least two product slots; either slot
                // may be null.
                Product _product0 = _titlePlane.products [0];
                Product _product1 = _titlePlane.products [1];
                // The shared products array is overwritten so that AplayPlane records and measures
                // this plane's products.
                products [0] = _product0;
                products [1] = _product1;
                images [0] = images [1] = null;
                // This placeholder entry starts with empty images, and the load callbacks below
                // fill it by position _index. It is the entry just added, because Init emptied the
                // list.
                titlePlaneExInfos.Add (new TitlePlaneEx {
                    planeId = _titlePlane.planeId,
                    color = _titlePlane.color,
                    products = new Product[2] {
                        _product0, _product1
                    },
                    space = _titlePlane.space,
                    horNum = _titlePlane.horNum,
                    verNum = _titlePlane.verNum,
                    hunpuIndex = _titlePlane.hunpuIndex,
                    jiagongIndex = _titlePlane.jiagongIndex,
                    images = new Texture2D[2],
                });
                // The saved tile is stored as Base64 text. It is decoded, named by the MD5 of its
                // bytes, written to the cache as a jpg and then loaded back as a texture.
                byte[] _arr = System.Convert.FromBase64String (_titlePlane.texture64);
                string _name = Md5Hash.GetMd5Hash (_arr);
                FileHandle.Save (_arr, CachePath.TexturesCacheFile + "Tile/" + _name + ".jpg");
                // Besides setting texture, this callback selects the plane whose id matches the
                // saved planeId. If none matches, curPlaneAttribute keeps its previous value.
                textureLoader.DownTexture (CachePath.TexturesCacheFile + "Tile/" + _name + ".jpg", (Texture2D t) => {
                    for (int j = 0; j < planeAttributes.Length; j++) {
                        if (planeAttributes [j].id == _titlePlane.planeId) {
                            curPlaneAttribute = planeAttributes [j];
                            break;
                        }
                    }
                    texture = t;
                    _complete1 = true;
                });
                //瓷砖纹理1
                if (_product0 != null) {
                    // The first product image goes both into the shared slot used by AplayPlane
                    // and into this plane's preview entry.
                    textureLoader.DownTexture (_product0.ImageData, (Texture2D t) => {
                        images [0] = t;
                        titlePlaneExInfos [_index].images [0] = t;
                        _complete2 = true;
                    });
                } else {
                    // A missing product counts as loaded, so the wait below does not depend on it.
                    _complete2 = true;
                }
                //瓷砖纹理2
                if (_product1 != null) {
                    textureLoader.DownTexture (_product1.ImageData, (Texture2D t) => {
                        images [1] = t;
                        Debug.Log("Index:" + _index);
                        titlePlaneExInfos [_index].images [1] = t;
                        _complete3 = true;
                    });
                } else {
                    _complete3 = true;
                }
                // The loads finish through callbacks, so the coroutine checks once per frame until
                // all three flags are set.
                while (!_complete1 || !_complete2 || !_complete3) {
                    yield return new WaitForEndOfFrame ();
                }
                bool complete = false;
                // The next plane starts only after AplayPlane has called the Complete callback
                // passed through WaitLoadTile.
                WaitLoadTile (_count, () => {
                    complete = true;
                });
                while(!complete){
                    yield return new WaitForEndOfFrame ();
                }
            }
        }
    }

    /// <summary>
    /// Counts the planes applied in the current SetOriginal run. SetOriginal resets it to 0 before
    /// its loop.
    /// </summary>
    private static int loadCount = 0;

    /// <summary>
    /// Applies one replayed plane. Mixed laying is turned on only when both product images loaded,
    /// which matches the check inside AplayPlane.
    /// </summary>
    public static void WaitLoadTile(int _count, System.Action Complete = null)
    {
        if (images [0] != null && images [1] != null) {
            mixed = true;
        } else {
            mixed = false;
        }
        // Saving is on, so the replayed plane replaces its placeholder in titlePlaneExInfos and is
        // added to titlePlaneInfos.
        AplayPlane(true, () => {
            if (Complete != null)
                Complete();
        });
        // The counter increases after each apply. With three planes, the third call reaches 3,
        // which selects the first component button, refreshes the tile menu and ends the renew
        // mode.
        loadCount++;
        if (loadCount == _count) {
            UCWujian.instance.Button_OnClick(0);
            SetTileParame();
            reNew = false;
        }
    }

    /// <summary>
    /// Restores the current plane's recorded settings into the laying menu and its product icons. A
    /// plane with no record only logs and returns.
    /// </summary>
    public static void SetTileParame ()
    {
        TitlePlaneEx _titlePlane = titlePlaneExInfos.Find (delegate (TitlePlaneEx t) {
            return t.planeId == curPlaneAttribute.id;
        });
        if (_titlePlane == null) {
            Debug.Log ("_titlePlane == null");
            return;
        }
        // Four strings in menu order: processing index, "horNum|verNum" (such as "2|3"),
        // "space|color" where color is the "r,g,b,a" text, and the mixed-laying index.
        string[] productParame = new string[]{ _titlePlane.jiagongIndex.ToString (),
            _titlePlane.horNum.ToString () + "|" + _titlePlane.verNum.ToString (),
            _titlePlane.space + "|" + _titlePlane.color,
            _titlePlane.hunpuIndex.ToString (),

        };
        UCDIYMenu.instance.SetPutieMenu (productParame);
        PutieMenu.instance.AutoSetIconImage (_titlePlane.images, _titlePlane.products);
    }

    /// <summary>
    /// 清理场景
    /// </summary>
    public static void ClearScene ()
    {
        // Destroys the scene instance and drops the background and scene info, then clears the
        // web-load history.
        if (sceneObj != null) {
            MonoBehaviour.Destroy (sceneObj);
            bgObj = null;
        }
        sceneInfo = null;
        WebLoadManage.Instance.ClearHistory ();
    }

    /// <summary>
    /// Sets the active scene.
    /// </summary>
    /// <param name="_b">If set to <c>true</c> b.</param>
    public static void SetActiveScene (bool _b)
    {
        if (sceneObj != null) {
            sceneObj.SetActive (_b);
        }
    }

    /// <summary>
    /// 整铺图片按钮
    /// </summary>
    public static void ZhengpuShow ()
    {
        // The whole-tile button shows only for laying mode 0 with a 1×1 grid and no mixing.
        if (putieIndex == 0 && horNum == 1 && verNum == 1 && !mixed) {
            UCZhengpu.instance.ShowHide (true);
        } else {
            UCZhengpu.instance.ShowHide (false);
        }
    }

    public static void GenerateTile ()
    {
        // With no product image at all, texture is cleared, so a later AplayPlane returns at once.
        if (images == null || (images [0] == null && images [1] == null)) {
            texture = null;
            return;
        }
        //Get tile texture
        ZhengpuShow ();
        
        // Mixed laying combines both images. Otherwise only images[0] is used.
        if (mixed) {
            texture = GenerateTexture.Generate (images);
        } else {
            texture = GenerateTexture.Generate (images [0]);
        }
        PutieMenu.instance.SetImage (texture);
        // Unused assets are released 0.2 seconds later through UnLoadResource.
        MonoBehave.Instance.StartCoroutine (UnLoadResource ());
    }

    private static IEnumerator UnLoadResource ()
    {
        yield return new WaitForSeconds (0.2f);
        Resources.UnloadUnusedAssets ();
    }

    /// <summary>
    /// 设置平面贴图
    /// </summary>
    public static void AplayPlane (bool save = true, System.Action Complete = null)
    {
        // Applies texture to the current plane and, when save is true, records the plane's
        // settings. It returns early, without calling Complete, when texture is null, when mixed
        // laying lacks an image, or when no slot has both an image and a product.
        if (texture == null) {
            return;
        }
        if (mixed) {
            if (images [0] == null || images [1] == null) {
                MNP.ShowRadioMessage (Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "请设置混铺瓷砖！" : "Please set the mix shop！", "确定", null);
                return;
            }
        }
        int _index = 0;
        //设置平铺,用Hortile设置
        if (images [0] != null && products [0] != null) {
            _index = 0;
        } else if (images [1] != null && products [1] != null) {
            _index = 1;
        } else {
            return;
        }

        //获取平铺大小
        float _offsetX = texture.width * 1f / images [_index].width;
        //获取平铺大小
        float _offsetY = texture.height * 1f / images [_index].height;
        // The plane's span is 600 for inside planes and 1000 otherwise, in the same units as the
        // product's Width and Height.
        float width = curPlaneAttribute.state == State.Inside ? 600 : 1000;
        //计算实际瓷砖数量
        float _repeatX = width / (_offsetX * products [_index].Width);
        //计算实际瓷砖数量
        float _repeatY = width / (_offsetY * products [_index].Height);
        // Reading Renderer.material gives this renderer its own material instance, so other planes
        // are unaffected.
        curPlaneAttribute.gameObject.GetComponent<MeshRenderer> ().material.mainTexture = texture;
        curPlaneAttribute.gameObject.GetComponent<MeshRenderer> ().material.mainTextureScale = new Vector2 (_repeatX, _repeatY);
        if (save) {
            // The texture is cast to Texture2D to encode it. The jpg is cached under its MD5 name,
            // and the Base64 copy goes into the exported record.
            byte[] _bytes = ((Texture2D)texture).EncodeToJPG ();
            string _base64 = System.Convert.ToBase64String (_bytes);
            string md5 = Md5Hash.GetMd5Hash (_bytes);
            FileHandle.Save (_bytes, CachePath.TexturesCacheFile + "Tile/" + md5 + ".jpg");

            // The color is formatted with the invariant culture, so the "r,g,b,a" text always uses
            // '.' as the decimal point whatever the device locale.
            TitlePlane _titlePlane = new TitlePlane {
                color = string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", color.r, color.g, color.b, color.a),
                horNum = horNum,
                hunpuIndex = hunpuIndex,
                planeId = curPlaneAttribute.id,
                space = space, verNum = verNum,
                jiagongIndex = putieIndex,
                products = new Product[2] {
                    products [0], products [1]
                },
                texture64 = _base64
            };
            // Any record for this plane is replaced, so each planeId appears at most once in
            // titlePlaneInfos. The preview list below follows the same rule.
            TitlePlane _titlePlane0 = titlePlaneInfos.Find (delegate (TitlePlane t) {
                return t.planeId == curPlaneAttribute.id;
            });
            if (_titlePlane0 != null) {
                Debug.Log ("Remove");
                titlePlaneInfos.Remove (_titlePlane0);
            }
            titlePlaneInfos.Add (_titlePlane);
            //DIY预览
            TitlePlaneEx _titlePlaneEx = new TitlePlaneEx {
                color = string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", color.r, color.g, color.b, color.a),
                horNum = horNum,
                hunpuIndex = hunpuIndex,
                planeId = curPlaneAttribute.id,
                space = space,
                verNum = verNum,
                jiagongIndex = putieIndex,
                products = new Product[2] {
                    products [0], products [1]
                },
                images = new Texture2D[2] {
                    images [0], images [1]
                }
            };
            TitlePlaneEx _titlePlaneEx0 = titlePlaneExInfos.Find (delegate (TitlePlaneEx t) {
                return t.planeId == curPlaneAttribute.id;
            });
            if (_titlePlaneEx0 != null) {
                titlePlaneExInfos.Remove (_titlePlaneEx0);
            }
            titlePlaneExInfos.Add (_titlePlaneEx);

        }

        // Complete runs before the history update, and whether or not save was set.
        if (Complete != null)
            Complete();
        // MarkPanel is refreshed only when History accepts the tile.
        if (AddHistoryTile()) {
            //刷新
            MarkPanel.instance.Init();
        }
    }

    //获取属性列表
    private static void GetAttribute ()
    {
        // Every PlaneAttribute under the scene instance becomes selectable. The first one is
        // selected through the field, without a camera move or a planeIdList entry, so at least
        // one must exist.
        planeAttributes = sceneObj.GetComponentsInChildren<PlaneAttribute> ();
        attributeIndex = 0;
        curPlaneAttribute = planeAttributes [attributeIndex];
        UCWujian.instance.ReInit (planeAttributes);
    }

    /// <summary>
    /// 刷新瓷砖平移值
    /// </summary>
    /// <param name="offsetX">Offset x.</param>
    /// <param name="offsetY">Offset y.</param>
    public static void SetOffset (float offsetX, float offsetY)
    {
        // Offsets add to the current material offset, so repeated calls accumulate.
        PlaneAttribute _plane = curPlaneAttribute;
        Vector2 _offset = _plane.gameObject.GetComponent<MeshRenderer> ().material.mainTextureOffset;
        _offset.x += offsetX;
        _offset.y += offsetY;
        _plane.gameObject.GetComponent<MeshRenderer> ().material.mainTextureOffset = _offset;
    }

    public static bool AddHistoryTile ()
    {
        // The whole products array, including any null slot, is recorded under this scene and
        // plane.
        return History.AddTile (sceneInfo.ID, curPlaneAttribute.id, products);
    }

    /// <summary>
    /// 输出环境案例
    /// </summary>
    /// <returns>The export example scene.</returns>
    public static ExampleScene ExportExampleScene ()
    {
        // titlePlanes is the live titlePlaneInfos list itself, not a copy; AddSampleScene makes
        // its own copy before storing one.
        ExampleScene _scene = new ExampleScene {
            id = 0,
            sceneInfo = sceneInfo,
            titlePlanes = titlePlaneInfos
        };
        return _scene;
    }

    /// <summary>
    /// 获得已铺贴瓷砖信息
    /// </summary>
    /// <returns>The aplay tile info.</returns>
    public static string GetAplayTileInfo ()
    {
        // Builds text such as "Floor：A、B，Wall：C". Entries with no product, or whose plane id is
        // not found, are skipped.
        string msg = string.Empty;
        if (titlePlaneExInfos.Count == 0) {
            return string.Empty;
        }
        // The language enum's integer value indexes each plane's names array.
        int language = (int)Language.instance.language;
        int _count = titlePlaneExInfos.Count;
        for (int i = 0; i < _count; i++) {
            string planeName = string.Empty;
            string productNames = string.Empty;
            TitlePlaneEx _titlePlaneExInfo = titlePlaneExInfos [i];
            if (_titlePlaneExInfo.products [0] != null || _titlePlaneExInfo.products [1] != null) {
                for (int j = 0; j < planeAttributes.Length; j++) {            
                    if (planeAttributes [j].id == _titlePlaneExInfo.planeId) {
                        planeName = planeAttributes [j].names [language];
                        // When only the second product exists, the text for that plane starts with
                        // the "、" separator.
                        if (_titlePlaneExInfo.products [0] != null)
                            productNames = productNames + _titlePlaneExInfo.products [0].Name;
                        if (_titlePlaneExInfo.products [1] != null)
                            productNames = productNames + "、" + _titlePlaneExInfo.products [1].Name;
                        msg = msg + planeName + "：" + productNames + "，";
                        break;
                    }
                }
            }
        }
        // Removes the trailing "，" left by the last entry.
        if (msg.Length > 0)
            msg = msg.Remove (msg.Length - 1);
        Debug.Log ("msg" + msg);
        return msg;
    }

    /// <summary>
    /// 当前场景的最新记录
    /// </summary>
    public static List<Product> GetHistoryProduct ()
    {
        // Reads History for the current scene and the currently selected plane.
        return History.GetProductsByScene (sceneInfo.ID, curPlaneAttribute.id);
    }

    /// <summary>
    /// Tracks which texture set the background shows; it starts on the normal one.
    /// </summary>
    private static bool isGood = false;

    /// <summary>
    /// 切换纹理
    /// </summary>
    public static void SwitchTexture ()
    {
        // Toggles between the two texture sets, and only when the bundle provides the high-quality
        // set.
        if (!canSwitch)
            return;
        if (isGood) {
            SetNiceTexture ();
        } else {
            SetGoodTexture ();
        }
    }

    /// <summary>
    /// 切换至普品质纹理
    /// </summary>
    public static void SetNiceTexture ()
    {
        // Unlike SetGoodTexture, this has no early return, so calling it again replays the fade.
        isGood = false;
        ShowOrHide (0f, 1f, 0.2f, () => {});
    }

    /// <summary>
    /// 切换至高品质纹理
    /// </summary>
    public static void SetGoodTexture ()
    {
        // Already showing high quality: no second fade.
        if (isGood)
            return;
        isGood = true;
        // Fades the material alpha from 1 to 0 over 0.2 seconds.
        ShowOrHide (1f, 0f, 0.2f, () => {});
    }

    /// <summary>
    /// 摄像机绕物体看
    /// </summary>
    /// <param name="target">目标</param>
    public static void SetCameraLookAt (Transform target)
    {
        // Searches the scene for a LandScapeMono instead of using the cached landScape field, and
        // returns silently when there is none.
        LandScapeMono landScape = UnityEngine.Object.FindObjectOfType (typeof(LandScapeMono)) as LandScapeMono;
        if (landScape == null) {
            return;
        }
        landScape.SetCamera (target);

    }

    private static void ShowOrHide (float startValue, float endValue, float time, System.Action OnComplete)
    {
        // The material array is captured once, and each tween step sets every material to white
        // with the tweened value as alpha.
        Material[] material = bgObj.GetComponent<Renderer>().materials;
        Motion_UpdateDelegate fun = delegate(object myvalue) {
            for (int i = 0, _max = material.Length; i < _max; i++) {
                material[i].color = new Color (1, 1, 1, (float)myvalue);
            }
        };
        Motion_CompleteDelegate complete = delegate() {
            if (OnComplete != null)
                OnComplete();
        };
        // Linear tween from startValue to endValue over time seconds; OnComplete runs through the
        // complete delegate.
        FMAnimation.Motion_Update (startValue, endValue, time, EaseType.Linear, fun, complete);
    }




    /// <summary>
    /// 存储当前截图
    /// </summary>
    public static Texture2D CreateSampleImage ()
    {
        // Looks for a child named "camera" on the scene instance, renders it at 2048×1536 and
        // overwrites Sample.jpg in the texture cache.
        Camera _camera = sceneObj.transform.Find ("camera").GetComponent<Camera> ();
        if (_camera == null) {
            return null;
        }
        Texture2D _texture = Helper.CaptureCamera (_camera, new Rect (0, 0, 2048, 1536));
        FileHandle.Save (_texture.EncodeToJPG (), CachePath.TexturesCacheFile + "Sample.jpg");

        return _texture;
    }
	/// <summary>
	/// 比较当前场景与传入场景
	/// </summary>
	/// <returns><c>true</c> if this instance compare current sample the specified _data; otherwise, <c>false</c>.</returns>
	/// <param name="_data">Data.</param>
	public static bool CompareCurrentSample(ExampleScene _data)
	{
        // With no case loaded there is nothing to match, so the caller treats the scene as new.
        if (exampleScene == null)
        {
            return false;
        }
		bool _same = true;
		int _length = exampleScene.titlePlanes.Count;
		// Scene ID and plane count must match, and planes are compared by position, so the same
		// planes in a different order count as different.
		if (exampleScene.sceneInfo.ID == _data.sceneInfo.ID && _length == _data.titlePlanes.Count) {
			bool[] _arr = new bool[_length];
			for (int i = 0; i < _length; i++) {
				bool _currentSame = false;
				if (exampleScene.titlePlanes [i].color == _data.titlePlanes [i].color && 
					exampleScene.titlePlanes [i].horNum == _data.titlePlanes [i].horNum && 
					exampleScene.titlePlanes [i].hunpuIndex == _data.titlePlanes [i].hunpuIndex && 
					exampleScene.titlePlanes [i].jiagongIndex == _data.titlePlanes [i].jiagongIndex &&
					exampleScene.titlePlanes [i].planeId == _data.titlePlanes [i].planeId &&
					exampleScene.titlePlanes [i].space == _data.titlePlanes [i].space) {
                    Product _pp0 = exampleScene.titlePlanes [i].products[0];
                    Product _pp1 = exampleScene.titlePlanes [i].products[1];
                    Product _pnp0 = _data.titlePlanes [i].products[0];
                    Product _pnp1 = _data.titlePlanes [i].products[1];
                    bool _pb0, _pb1;
                    // Product slots are compared by ImageData. A null product and one with empty
                    // ImageData count as equal; two non-empty values must be identical strings.
                    if(_pp0!=null&&!string.IsNullOrEmpty(_pp0.ImageData)){
                        if(_pnp0!=null&&!string.IsNullOrEmpty(_pnp0.ImageData)){
                            if(_pp0.ImageData == _pnp0.ImageData){
                                _pb0 = true;
                            }else{
                                _pb0 = false;
                            }
                        }else{
                            _pb0 = false;
                        }
                    }else if(_pnp0!=null&&!string.IsNullOrEmpty(_pnp0.ImageData)){
                        _pb0 = false;
                    }else{
                        _pb0 = true;
                    }
                    if(_pp1!=null&&!string.IsNullOrEmpty(_pp1.ImageData)){
                        if(_pnp1!=null&&!string.IsNullOrEmpty(_pnp1.ImageData)){
                            if(_pp1.ImageData == _pnp1.ImageData){
                                _pb1 = true;
                            }else{
                                _pb1 = false;
                            }
                        }else{
                            _pb1 = false;
                        }
                    }else if(_pnp1!=null&&!string.IsNullOrEmpty(_pnp1.ImageData)){
                        _pb1 = false;
                    }else{
                        _pb1 = true;
                    }
                    if(_pb0 && _pb1){
                        _currentSame = true;
                    }else{
                        _currentSame = false;
                    }
				}
				_arr [i] = _currentSame;
			}
			// One differing plane makes the whole scene differ.
			for (int i = 0; i < _length; i++) {
				if (!_arr [i]) {
					_same = false;
					break;
				}
			}
		} else {
			_same = false;
		}
        Debug.Log(_same);
		return _same;
	}

	/// <summary>
	/// 上传案例图片
	/// </summary>
	public static void AddSampleScene ()
	{
        // A scene identical to the loaded case is not uploaded again; the user only gets the saved
        // prompt.
        ExampleScene _data = ExportExampleScene();
        bool _compareSuccess = CompareCurrentSample (_data);
        if (_compareSuccess) {
            MNP.ShowMultiMessage (Language.instance.language == LanguageType.Chinese ? "提示" : "Notice",
                Language.instance.language == LanguageType.Chinese ? "案例保存成功，查看历史记录？" : "Case saved. Would you like to view history?",
                () => {
                    PageManage.instance.LoadCaseView (PanelDisplayType.BackShow);
                    PageManage.instance.LoadSceneMenu (PanelDisplayType.BackHide);
                }, () => {
                }, "确定", "取消");
        } else {       
            // A new case is uploaded as a screenshot plus the JSON of the exported case.
            Texture2D _tex = CreateSampleImage ();
            byte[] _bytes = _tex.EncodeToJPG ();
            Server.AddSampleScene (_data.sceneInfo.ID, LitJson.JsonMapper.ToJson (_data), _bytes, (ResultInfo<ShareProduct> _result) => {
                // On success, the uploaded case becomes the comparison base. Its plane list is
                // copied, so later edits to titlePlaneInfos do not change it.
                exampleScene = new ExampleScene {
                    id = _data.id,
                    sceneInfo = _data.sceneInfo,
                    titlePlanes = new List<TitlePlane> (_data.titlePlanes)
                };
                MNP.ShowMultiMessage (Language.instance.language == LanguageType.Chinese ? "提示" : "Notice",
                    Language.instance.language == LanguageType.Chinese ? "案例保存成功，查看历史记录？" : "Case saved. Would you like to view history?",
                    () => {
                        PageManage.instance.LoadCaseView (PanelDisplayType.BackShow);
                        PageManage.instance.LoadSceneMenu (PanelDisplayType.BackHide);
                    }, () => {
                    }, "确定", "取消");
                                // The image bytes are then sent again to the UrlToken returned by
                                // the first call. Failure of this step shows the export-failed
                                // notice.
                                Server.UploadSample (_result.data.UrlToken, _bytes, (ResultInfo<string> result) => {
                                }, (string fail) => {
                                    MNP.ShowRadioMessage (Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "导出案例失败！" : "Export case failed!",
                                        "确定", null);

                                });
                            }, (string _fail) => {
                                Debug.Log (_fail);
                                MNP.ShowRadioMessage (Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", Language.instance.language == LanguageType.Chinese ? "导出案例失败！" : "Export case failed!", "确定", null);
                            });
        }

	}

    /// <summary>
    /// 上传分享场景
    /// </summary>
    /// <param name="_urlToken">URL token.</param>
    public static void UploadShareScene(string _urlToken)
    {
        // GetCurrentTexture renders and saves the six screenshot files, which are then read back
        // from disk in the same back, right, front, left, down, up order.
        List<Texture2D> _textures = GetCurrentTexture ();
        List<string> _pathArr = new List<string>
        {
            CachePath.TexturesCacheFile + "screenshotBK.jpg",
            CachePath.TexturesCacheFile + "screenshotRT.jpg",
            CachePath.TexturesCacheFile + "screenshotFR.jpg",
            CachePath.TexturesCacheFile + "screenshotLF.jpg",
            CachePath.TexturesCacheFile + "screenshotDN.jpg",
            CachePath.TexturesCacheFile + "screenshotUP.jpg"
        };
        List<byte[]> _arr = new List<byte[]> ();
        foreach (var path in _pathArr) {
            _arr.Add (System.IO.File.ReadAllBytes (path));
        }
        // The screenshot textures are destroyed only in the success callback.
        Server.UploadShareScene (_urlToken, _arr, (ResultInfo<string> _res) => {
            for (int i = 0; i < _textures.Count; i++) {
                GameObject.Destroy (_textures [i]);
            }
            MonoBehave.UnloadUnusedAssets ();
            Debug.Log (_res.message);
        }, (string _fail) => {
        });
    }


    /// <summary>
    /// 生成材质截图
    /// </summary>
    public static List<Texture2D> GetCurrentTexture ()
    {
        LandScapeMono landScape = UnityEngine.Object.FindObjectOfType (typeof(LandScapeMono)) as LandScapeMono;
        if (landScape == null) {
            return null;
        }
        // A temporary camera with a 90° field of view, so six renders at right angles cover every
        // direction like cube-map faces.
        Camera myCamera = new GameObject ("screenshot").AddComponent<Camera> ();
        myCamera.fieldOfView = 90;
        myCamera.clearFlags = CameraClearFlags.Depth;
        // Mask value 1 renders only layer 0.
        myCamera.cullingMask = 1;
        // The camera is placed at the landscape camera's position so the shots match the user's
        // viewpoint.
        myCamera.transform.parent = landScape.transform;
        myCamera.transform.position = landScape.cameraTransform.position;
        // Rotations pair by index with the names below. For example, yaw 90 gives "screenshotRT"
        // and pitch 90 gives "screenshotDN".
        List<Quaternion> _list = new List<Quaternion> {
            Quaternion.Euler (new Vector3 (0, 0, 0)),
            Quaternion.Euler (new Vector3 (0, 90, 0)),
            Quaternion.Euler (new Vector3 (0, 180, 0)),
            Quaternion.Euler (new Vector3 (0, 270, 0)),
            Quaternion.Euler (new Vector3 (90, 0, 0)),
            Quaternion.Euler (new Vector3 (-90, 0, 0))
        };
        List<Texture2D> _textures = new List<Texture2D> ();
        List<string> _nameList = new List<string> {
            "screenshotBK",//后
            "screenshotRT",//右
            "screenshotFR",//前
            "screenshotLF",//左
            "screenshotDN",//下
            "screenshotUP",//上
        };
        for (int i = 0; i < 6; i++) {
            myCamera.transform.rotation = _list [i];
            Texture2D _tex = CaptureImage (myCamera);
            _textures.Add (_tex);
            FileHandle.Save (_tex.EncodeToJPG (), CachePath.TexturesCacheFile + _nameList [i] + ".jpg");
        }
        // The temporary camera is destroyed; the returned textures belong to the caller.
        GameObject.Destroy (myCamera.gameObject);
        MonoBehave.UnloadUnusedAssets ();
        return _textures;
    }
    /// <summary>
    /// 生成指定摄像机渲染的图片
    /// </summary>
    public static Texture2D CaptureImage (Camera mycamera)
    {
        // Renders the camera into a 1400×1400 render texture, copies the active render texture
        // into a new Texture2D and applies it. It then resets the camera target and
        // RenderTexture.active before destroying the render texture.
        RenderTexture renderTexture = new RenderTexture (1400, 1400, 1);
        mycamera.targetTexture = renderTexture;
        mycamera.Render ();

        RenderTexture.active = renderTexture;
        Texture2D _cTexture = new Texture2D (1400, 1400);
        _cTexture.ReadPixels (new Rect (0, 0, 1400, 1400), 0, 0);
        _cTexture.Apply ();

        mycamera.targetTexture = null;
        RenderTexture.active = null;
        GameObject.Destroy (renderTexture);
        return _cTexture;
    }
}
