/*
 * Lets the user either pick up to five local images, upload each and ask the server to stitch
 * them, or upload one image in 50 KB pieces; it then shows the resulting texture under a movable
 * crop frame. The frame (kuang) has four corner handles, two number fields in original-image
 * pixels, four dimming panels and guide lines, all kept in step through scal, the ratio of widget
 * units to original pixels. Start registers the buttons, one of the Init overloads loads an image,
 * and ReSetPos clears isControl, which is what lets scaling and the OK button work. WaitSave then
 * captures the framed region with myCamera and hands the capture and the crop rectangle, in
 * original pixels, to publishProduct.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using System;
using System.Text;
using System.IO;

/// <summary>
/// 裁剪图片.  
/// </summary>
public class UCCropPicture : UCView
{
    public UIButton BackBtn;
    public UIButton OKBtn;

    public UIButton uploadBtn;
    public UIButton addPicBtn;

    public GameObject downlineObj;
    public GameObject leftlineObj;

    /// <summary>
    /// Tick marks for the bottom and left rulers, built by InitLine; index 0 is the scene template
    /// and the rest are clones.
    /// </summary>
    GameObject[] downLineObjs;                                  //下标线
    GameObject[] leftLineObjs;                                  //左标线

    public GameObject downLineParent;                           //下标线父节点
    public GameObject lefyLineParent;                           //下标父节点

    public UILabel downLinetext;                                //下标线文字
    public UILabel leftLinetext;                                //左标线文字

    public UITexture image;
    public UISprite kuang;

    /// <summary>
    /// Image URL or path being cropped; it is set by the replace flow, by a finished chunk upload,
    /// by a stitch result or by ReInit, and WaitSave passes it on to publishProduct.
    /// </summary>
    public string path;                                     //替换图片原图

    public GameObject[] bgObjs;
    public GameObject[] lineObjs;
    public GameObject[] dragObjs;

    public UIScrollView ScrollView;
    public GameObject obj;

    public UIInput widthText;
    public UIInput widthShow;
    public UIInput heightText;
    public UIInput heightShow;
    public GameObject titleObjs;
    public GameObject explainObj;

    public Camera myCamera;
    public Texture cropPicture;

    Product product;
    //-----上传----
    public GameObject noInfo;
    public GameObject panel;

    public GameObject uploadPanel;      //上传面板
    public GameObject puzzleNewObj;     //拼图商品
    public GameObject dragPanel;        //操作面板            
    public GameObject elementObjs;          //元素点
    public GameObject noPuzzle;
    public GameObject puzzlesuccesObj;

    /// <summary>
    /// Set by ReSetPos from the caller or server result; when false the four size fields are
    /// hidden, and the value is forwarded to InitEx.
    /// </summary>
    bool IsSDImage = false;

    bool isChinese = false;

    public UIToggle toggle;

    TextureLoader textureLoader;

    /// <summary>
    /// imagePath holds the local paths already added, so CheckPath can reject repeats; objImages
    /// holds the thumbnail objects in on-screen order.
    /// </summary>
    List<string> imagePath;
    List<GameObject> objImages;

    /// <summary>
    /// filePath is the cache folder for the chunk files of the current upload, named after the
    /// file's MD5 and deleted once the server returns a URL.
    /// </summary>
    string filePath;
    /// <summary>
    /// tempPath is the URL of the last image that was downloaded; its last path segment names the
    /// cached file that Back deletes and that WaitSave reports to publishProduct.
    /// </summary>
    string tempPath;

    static Action<string> pathCallback;

    public override void Start()
    {
        base.Start();
        isChinese = Language.instance.language == LanguageType.Chinese;
        // isControl stays true until ReSetPos has laid out an image, so Scal and OnClickOKButton
        // do nothing before that.
        isControl = true;
        noInfo.SetActive(false);
        panel.SetActive(false);
        myCamera.gameObject.SetActive(false);
        RegisterEvent();

    }
    /// <summary>
    /// Ticks are 20 units apart, so the 81 bottom ticks span 80 × 20 = 1600 units and the 61 left
    /// ticks span 1200, matching the 1600 by 1200 area used by SetKuangBG and WaitSave. Every 10th
    /// tick is 50 long, every 5th is 36 and the others are 20; shorter ticks are pushed down by 7
    /// or 15 so that their ends line up.
    /// </summary>
    void InitLine()
    {
        downLineObjs = new GameObject[81];
        leftLineObjs = new GameObject[61];
        for (int i = 0; i < downLineObjs.Length; i++)
        {
            // Tick 0 reuses the template and keeps its scene position; every later tick is placed
            // relative to the one before it, so the order of the steps matters.
            if (i == 0)
            {
                downLineObjs[i] = downlineObj;
            }
            else
            {
                downLineObjs[i] = Instantiate(downlineObj);
                downLineObjs[i].transform.parent = downLineParent.transform;
                downLineObjs[i].name = i.ToString();
                downLineObjs[i].transform.localScale = Vector3.one;
            }
            if (i % 10 == 0)
            {
                downLineObjs[i].GetComponent<UIWidget>().height = 50;
                if (i != 0)
                {
                    downLineObjs[i].transform.localPosition = new Vector3(downLineObjs[i - 1].transform.localPosition.x + 20, 0, 0);
                }
            }
            else if (i % 5 == 0)
            {
                downLineObjs[i].GetComponent<UIWidget>().height = 36;
                downLineObjs[i].transform.localPosition = new Vector3(downLineObjs[i - 1].transform.localPosition.x + 20, -7, 0);
            }
            else
            {
                downLineObjs[i].GetComponent<UIWidget>().height = 20;
                downLineObjs[i].transform.localPosition = new Vector3(downLineObjs[i - 1].transform.localPosition.x + 20, -15, 0);
            }

        }

        // Same layout for the vertical ruler: widths instead of heights, x offsets of 7 and 15,
        // and steps along y.
        for (int i = 0; i < leftLineObjs.Length; i++)
        {
            if (i == 0)
            {
                leftLineObjs[i] = leftlineObj;
            }
            else
            {
                leftLineObjs[i] = Instantiate(leftlineObj);
                leftLineObjs[i].transform.parent = lefyLineParent.transform;
                leftLineObjs[i].name = i.ToString();
                leftLineObjs[i].transform.localScale = Vector3.one;
            }

            if (i % 10 == 0)
            {
                leftLineObjs[i].GetComponent<UIWidget>().width = 50;
                if (i != 0)
                {
                    leftLineObjs[i].transform.localPosition = new Vector3(0, leftLineObjs[i - 1].transform.localPosition.y + 20, 0);
                }
            }
            else if (i % 5 == 0)
            {
                leftLineObjs[i].GetComponent<UIWidget>().width = 36;
                leftLineObjs[i].transform.localPosition = new Vector3(7, leftLineObjs[i - 1].transform.localPosition.y + 20, 0);
            }
            else
            {
                leftLineObjs[i].GetComponent<UIWidget>().width = 20;
                leftLineObjs[i].transform.localPosition = new Vector3(15, leftLineObjs[i - 1].transform.localPosition.y + 20, 0);
            }
        }

    }

    void SetLineScal(float _scal)
    {
    }

    /// <summary>
    /// Entry point for stitching several images. The loader and both lists must exist before
    /// AddImage or CheckPath run, since both use them without null checks.
    /// </summary>
    public void Init(string _path)
    {
        textureLoader = new TextureLoader(CachePath.TexturesCacheFile);
        textureLoader.OnProgress += TextureLoader_OnProgress;
        imagePath = new List<string>();
        objImages = new List<GameObject>();
        StartCoroutine(WaitForInit(_path));
    }

    IEnumerator WaitForInit(string _path)
    {
        // Waits 1.2 s before hiding the preloader and showing the upload panel, the add button,
        // the upload button and the drag panel.
        yield return new WaitForSeconds(1.2f);
        MNP.HidePreloader();
        uploadPanel.SetActive(true);
        puzzleNewObj.SetActive(true);

        addPicBtn.gameObject.SetActive(true);
        uploadBtn.gameObject.SetActive(true);
        dragPanel.SetActive(true);

        // The argument is a comma-separated list of paths; a path already in imagePath is skipped,
        // and any past the fifth stops at AddImage's limit notice.
        string[] sunPath = _path.Split(',');
        for (int i = 0; i < sunPath.Length; i++)
        {
            if (CheckPath(sunPath[i]))
            {
                AddImage(sunPath[i]);
            }
        }
        // Thumbnails sit at x = -800 + 400·i, so the add button ends up 300 units to the right of
        // the last one; with two images they sit at -800 and -400 and the button at -100.
        addPicBtn.gameObject.transform.localPosition = new Vector3(-500 + 400 * (objImages.Count - 1), -668, 0);

    }

    /// <summary>
    /// Adds one thumbnail in the next free slot and starts its upload. At five images it only shows
    /// the limit notice and records nothing.
    /// </summary>
    void AddImage(string _path)
    {

        if (objImages.Count == 5)
        {
            string needname = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
            MNP.ShowRadioMessage(needname, Language.instance.language == LanguageType.Chinese ? "最多只能上传5张图片！" : "Up to 5 pictures can be uploaded!", "确定");
            return;
        }

        imagePath.Add(_path);
        int i = objImages.Count;
        // The template is switched on only for the Instantiate call, so the clone starts out
        // active while the template is hidden again at the end.
        obj.SetActive(true);
        GameObject newobj = Instantiate(obj);
        newobj.transform.parent = uploadPanel.transform;
        newobj.transform.localScale = Vector3.one;
        newobj.transform.localPosition = new Vector3(-800 + 400 * i, 50, 0);
        newobj.name = i.ToString();
        objImages.Add(newobj);
        UploadImagePath(newobj, _path);
        // Hides the add button once the fifth slot is filled; DestroyImage shows it again.
        if (objImages.Count == 5)
        {
            addPicBtn.gameObject.SetActive(false);
        }
        obj.SetActive(false);
    }

    /// <summary>
    /// Removes the image's path and thumbnail from both lists by the UploadImage's localPath, then
    /// re-lays out the remaining thumbnails.
    /// </summary>
    public void DestroyImage(GameObject _obj)
    {
        imagePath.Remove(_obj.GetComponent<UploadImage>().localPath);
        objImages.Remove(_obj);
        addPicBtn.gameObject.SetActive(true);
        UpdateObjList();
    }

    /// <summary>
    /// Sorts the thumbnails by their current x so that list order matches screen order before
    /// MoveToPos gives each one the slot of its index.
    /// </summary>
    void BubbleSort(List<GameObject> arry)
    {
        for (int i = 0; i < arry.Count; i++)
        {
            for (int j = 0; j < arry.Count - 1 - i; j++)
            {
                if (arry[j].transform.localPosition.x > arry[j + 1].transform.localPosition.x)//比较相邻的元素，如果前面的比后面的大
                {
                    GameObject temp = arry[j + 1];
                    arry[j + 1] = arry[j];
                    arry[j] = temp;             //交换两个数的位置大小数在后，小数在前
                }
            }
        }
    }

    /// <summary>
    /// After a removal, the remaining thumbnails still sit at their old x values; sorting keeps
    /// their left-to-right order, then each slides to slot i. For example, thumbnails at -800 and 0
    /// become slots 0 and 1, so the second one moves to -400.
    /// </summary>
    public void UpdateObjList()
    {
        BubbleSort(objImages);
        // The noPuzzle hint is only shown here; UploadImagePath hides it when an image is added.
        if (objImages.Count == 0)
        {
            noPuzzle.SetActive(true);
        }
        addPicBtn.gameObject.transform.localPosition = new Vector3(-500 + 400 * (objImages.Count - 1), -668, 0);
        for (int i = 0; i < objImages.Count; i++)
        {
          
            MoveToPos(i);
        }
    }
    /// <summary>
    /// Tweens one thumbnail linearly over 0.2 s to x = -800 + 400·index. The delegate reads
    /// objImages[_inde] on each step, so it moves whatever object holds that index at that time.
    /// </summary>
    void MoveToPos(int _inde)
    {
        Motion_UpdateDelegate fSetPos = (object myValue) =>
        {
            objImages[_inde].transform.localPosition = (Vector3)myValue;
        };
        FMAnimation.Motion_Update(objImages[_inde].transform.localPosition, new Vector3(-800 + 400 * _inde, 50, 0), 0.2f, EaseType.Linear, fSetPos);
    }
    //替换
    IEnumerator WaitForInitMul(string _repath, string _path, Rect _rect, Product _product = null, bool _isSDImage = false)
    {
        // Replacement and single-image flow. A non-null _path is a local file that gets chunked
        // and uploaded; a non-null _repath is a remote image that is downloaded directly. If both
        // are given, both branches run.
        yield return new WaitForSeconds(1.0f);
        textureLoader = new TextureLoader(CachePath.TexturesCacheFile);
        product = _product;
        SetLineScal(scal);
        if (_path != null)
        {
            byte[] bytes = System.IO.File.ReadAllBytes(_path);
            string loadingTitle = Language.GetText("loding");
            string uploadTitle = Language.GetText("uploadImage");

            MNP.ShowPreloader(loadingTitle, uploadTitle);
            // The MD5 of the file bytes names both the chunk folder and the upload id sent to the
            // server, so the same file always maps to the same folder.
            string fileName = Md5Hash.GetMd5Hash(bytes);
            filePath = CachePath.TexturesCacheFile + "Cutting" + fileName + "/";
            FileHandle.CreateDirectory(filePath);
            string md5 = fileName;
            FileStream stream = new FileStream(_path, FileMode.OpenOrCreate);
            long length = stream.Length;
            using (BinaryReader Reader = new BinaryReader(stream))
            {
                // Splits the file into pieces of space bytes; for example, a 122880-byte file
                // gives ceil(122880 / 51200) = 3 pieces of 51200, 51200 and 20480 bytes, written
                // as _0.jpg to _2.jpg.
                int pieceCount = Convert.ToInt32(Math.Ceiling(((double)stream.Length / space)));
                for (int j = 0; j < pieceCount; j++)
                {
                    string piecePath = filePath + "_" + j + ".jpg";
                    using (FileStream fs = new FileStream(piecePath, FileMode.OpenOrCreate))
                    {
                        using (BinaryWriter writer = new BinaryWriter(fs))
                        {
                            byte[] piece= Reader.ReadBytes(space);
                            writer.Write(piece);
                        }
                    }
                }
            }

            // Starts the upload at offset 0; UploadFile then calls itself for each later piece.
            UploadFile(_rect, length, md5);
        }

        if (_repath != null)
        {
            string title = Language.GetText("loding");
            MNP.ShowPreloader(title,title);
            path = _repath;
            tempPath = _repath;
            textureLoader.DownTexture(path, (t) =>
            {
                panel.SetActive(true);

                if (product != null)
                {
                    ReSetPos(_rect, t, _isSDImage);
                }
                else//替换原始的
                {
                    ReSetPos(_rect, t, _isSDImage);
                }
                MNP.HidePreloader();
            });
        }
    }

    public void Init(string _repath, string _path, Rect _rect, Product _product = null, bool _isSDImage = false)
    {
        StartCoroutine(WaitForInitMul(_repath, _path, _rect, _product, _isSDImage));
    }

    public void TextureLoader_OnProgress(string url, float progress)
    {
    }

    /// <summary>
    /// Piece size in bytes, shared by the splitting loop and by UploadFile's offset-to-piece
    /// lookup, so both must use the same value.
    /// </summary>
    int space = 1024 * 50;
    /// <summary>
    /// 上传文件
    /// </summary>
    void UploadFile(Rect _rect, double length, string md5, int minIndex = 0)
    {
        // The piece is picked by integer division, so an offset of 51200 selects _1.jpg.
        int index = minIndex / space;
        string filePath1 = filePath + "_" + index + ".jpg";
        byte[] byteItem = System.IO.File.ReadAllBytes(filePath1);

        Server.UploadCropping(md5, string.Format("{0}-{1}/{2}", minIndex, minIndex + byteItem.Length - 1, length), byteItem, null, (ResultInfo<Cropping> _res) =>
          {
              // Shows the share of bytes sent; after the second of three pieces that is 102399 /
              // 122880 × 100, shown as 83%.
              MNP.SetProgress(((minIndex + byteItem.Length - 1) * 1.0f / length * 100).ToString("0") + "%", Language.GetText("uploadImage"));
              if (string.IsNullOrEmpty(_res.data.Url))
              {
                  UploadFile(_rect, length, md5, _res.data.NextPosition);
              }
              else
              {
                  // A non-empty Url means the server has the whole file; the chunk folder is
                  // deleted, then the result is downloaded and shown.
                  FileHandle.DirectoryDeleteFile(filePath);
                  Debug.Log("上传完整：" + JsonMapper.ToJson(_res));
                  MNP.SetProgress(string.Empty, isChinese ? "下载中" : "Download");
                  path = _res.data.Url;
                  textureLoader.DownTexture(_res.data.Url, (t) =>
                  {
                      MNP.HidePreloader();
                      tempPath = _res.data.Url;
                      // Rejects a downloaded image narrower or shorter than minValue (10 by
                      // default) through NoInfo, instead of opening the cropper.
                      if (t.width < minValue || t.height < minValue)
                      {
                          string fail = Language.instance.language == LanguageType.Chinese ? "图片尺寸规格不符合！" : "Picture size does not conform to!";
                          NoInfo(fail);
                      }
                      else
                      {
                          ReSetPos(_rect, t, _res.data.IsSdImage);
                      }
                  });
              }
          }, (string _fail) =>
         {
             NoInfo(_fail);
             Debug.Log("上传出错：" + _fail);
         });
    }
    /// <summary>
    /// Shared failure path: it hides the preloader, shows the noInfo object and shows the message
    /// with a single button.
    /// </summary>
    void NoInfo(string _fail)
    {
        MNP.HidePreloader();
        string title = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
        noInfo.SetActive(true);
        MNP.ShowRadioMessage(title, _fail, "确定");
    }

    void UploadImagePath(GameObject go, string _path)
    {
        noPuzzle.SetActive(false);
        UploadImage uploadImage = go.GetComponent<UploadImage>();
        uploadImage.StartUpload(_path);
    }

    /// <summary>
    /// 截屏保存
    /// 性能好点
    /// </summary>
    IEnumerator CaptureScreenshotJPG(Texture2D t)///这个效率贼高贼高
    {
        JPGEncoder encoder = new JPGEncoder(t, 20);///这个参数是Jpg质量，最高100
        encoder.doEncoding();
        while (!encoder.isDone)
        {
            yield return null;
        }
        string filename = CachePath.TexturesCacheFile + "/screenName.png";
        System.IO.File.WriteAllBytes(filename, encoder.GetBytes());
    }

    /// <summary>
    /// Shrinks one side of the widget so that it matches the texture's aspect ratio. A 400×400
    /// widget with an 800×400 image gets height 400 / 2 = 200; with a 400×800 image it gets width
    /// 400 × 0.5 = 200.
    /// </summary>
    public static void AdaptiveImageWH(UITexture uitex, Texture2D image)
    {
        float widthHeightScain = uitex.width * 1.0f / uitex.height;
        float imageWidthHeightScain = image.width * 1.0f / image.height;
        if (widthHeightScain > imageWidthHeightScain)
        {
            uitex.width = (int)(uitex.height * imageWidthHeightScain);
        }
        else
        {
            uitex.height = (int)(uitex.width / imageWidthHeightScain);
        }
        uitex.mainTexture = image;
    }

    //初始化
    void ReSetPos(Rect _rect, Texture _image, bool _isSDImage = false)
    {
        panel.SetActive(true);
        OKBtn.isEnabled = true;
        image.mainTexture = _image;
        // The explanation object is shown only when both sides are under twice minValue, that is
        // under 20 pixels at the default.
        if (_image.width < minValue * 2 && _image.height < minValue * 2)
        {
            explainObj.SetActive(true);
        }
        else
        {
            explainObj.SetActive(false);
        }

        IsSDImage = _isSDImage;
        if (!IsSDImage)
        {
            widthText.gameObject.SetActive(false);
            widthShow.gameObject.SetActive(false);
            heightText.gameObject.SetActive(false);
            heightShow.gameObject.SetActive(false);
            titleObjs.transform.localPosition = new Vector3(10, -700, 0);
            toggle.transform.localPosition = new Vector3(-900, -700, 0);
        }
        //根据图片的长宽比, 调整scal的大小
        if ((image.mainTexture.height*1.0f/(image.mainTexture.width * 1.0f)) <= 0.75f)//定宽
        {
            scal = 1600.0f / image.mainTexture.width;
        }
        else
        {
            scal = 1200.0f / image.mainTexture.height;
        }

        image.width = (int)(_image.width * scal);
        image.height = (int)(_image.height * scal);
        image.transform.localPosition = Vector3.zero;

        Vector2 size = new Vector2(image.localSize.x, image.localSize.y);
        Vector3 pos = new Vector3(0, 0, 0);
        // Passing -1 moves every handle and makes SetKuangBG leave the fields alone; the fields
        // are filled right below in original pixels, by dividing by scal.
        SetkuangWidthAndheight(size, pos, -1);
        widthText.value = (kuang.width / scal).ToString("0");
        widthShow.value = widthText.value;
        // Sizes at or below minValue are shown as minValue.
        if (float.Parse(widthText.value) <= minValue)
        {
            widthText.value = minValue.ToString();
            widthShow.value = minValue.ToString();
        }

        heightText.value = (kuang.height / scal).ToString("0");
        heightShow.value = heightText.value;
        if (float.Parse(heightText.value) <= minValue)
        {
            heightText.value = minValue.ToString();
            heightShow.value = minValue.ToString();
        }
        isControl = false;
    }
    /// <summary>
    /// 设置框改变时的方法
    /// </summary>
    /// <param name="type"></param>
    public void SetKuangChange(DragType type)
    {
        Vector2 size = Vector2.zero;
        Vector3 pos = Vector3.zero;
        switch (type)
        {
            case DragType.leftUp:
                size = new Vector2(dragObjs[2].transform.localPosition.x - dragObjs[0].transform.localPosition.x, dragObjs[0].transform.localPosition.y - dragObjs[1].transform.localPosition.y);
                pos = new Vector3(dragObjs[0].transform.localPosition.x + size.x * 0.5f, dragObjs[0].transform.localPosition.y - size.y * 0.5f);
                break;
            case DragType.leftDown:
                size = new Vector2(dragObjs[3].transform.localPosition.x - dragObjs[1].transform.localPosition.x, dragObjs[0].transform.localPosition.y - dragObjs[1].transform.localPosition.y);
                pos = new Vector3(dragObjs[1].transform.localPosition.x + size.x * 0.5f, dragObjs[1].transform.localPosition.y + size.y * 0.5f);
                break;
            case DragType.rightUp:
                size = new Vector2(dragObjs[2].transform.localPosition.x - dragObjs[0].transform.localPosition.x, dragObjs[2].transform.localPosition.y - dragObjs[3].transform.localPosition.y);
                pos = new Vector3(dragObjs[2].transform.localPosition.x - size.x * 0.5f, dragObjs[2].transform.localPosition.y - size.y * 0.5f);
                break;
            case DragType.rightDown:
                size = new Vector2(dragObjs[3].transform.localPosition.x - dragObjs[1].transform.localPosition.x, dragObjs[2].transform.localPosition.y - dragObjs[3].transform.localPosition.y);
                pos = new Vector3(dragObjs[3].transform.localPosition.x - size.x * 0.5f, dragObjs[3].transform.localPosition.y + size.y * 0.5f);
                break;
        }
        // Clamps the centre so that the frame stays inside the image; with an image 1600 wide and
        // a frame 400 wide, the centre x is kept in [-600, 600].
        float x = Mathf.Clamp(pos.x, -image.width * 0.5f + size.x * 0.5f, image.width * 0.5f - size.x * 0.5f);
        float y = Mathf.Clamp(pos.y, -image.height * 0.5f + size.y * 0.5f, image.height * 0.5f - size.y * 0.5f);

        // The dragged type is passed as typeIndex, so the handle with that index is left where the
        // user put it while the others follow.
        SetkuangWidthAndheight(size, new Vector3(x, y, 0), (int)type);
    }

    /// <summary>
    /// 根据点击的方法，改变
    /// </summary>
    /// <param name="size"></param>
    /// <param name="pos"></param>
    /// <param name="typeIndex"></param>
    public void SetkuangWidthAndheight(Vector2 size, Vector3 pos, int typeIndex)
    {
        kuang.width = (int)size.x;
        kuang.height = (int)size.y;
        kuang.transform.localPosition = pos;

        for (int i = 0; i < dragObjs.Length; i++)
        {
            if (i != typeIndex)
            {
                dragObjs[i].GetComponent<DragCropPicture>().SetPos();
            }
        }

        if (typeIndex == -1)
        {
            SetKuangBG(true);
        }
        else
        {
            SetKuangBG();
        }
    }

    /// <summary>
    /// 通过文本控制Kuang大小
    /// </summary>
    /// <param name="_x"></param>
    /// <param name="_y"></param>
    public void SetkuangWidthAndheightEx(float _x, float _y)
    {
        kuang.width = (int)_x;
        kuang.height = (int)_y;
        float x = Mathf.Clamp(kuang.transform.localPosition.x, -image.width * 0.5f + kuang.width * 0.5f, image.width * 0.5f - kuang.width * 0.5f);
        float y = Mathf.Clamp(kuang.transform.localPosition.y, -image.height * 0.5f + kuang.height * 0.5f, image.height * 0.5f - kuang.height * 0.5f);
        kuang.transform.localPosition = new Vector3(x, y);

        for (int i = 0; i < dragObjs.Length; i++)
        {
            dragObjs[i].GetComponent<DragCropPicture>().SetPos();
        }

        SetKuangBG(true);
    }

    /// <summary>
    /// Resizes the four dimming panels around the frame within the 1600 by 1200 area centred on the
    /// origin. With a frame 800×400 at the origin, the top and bottom panels each get scale 400 /
    /// 1200 ≈ 0.333, and the side panels get 1 - 0.667 = 0.333 tall and 400 / 1600 = 0.25 wide.
    /// </summary>
    void SetKuangBG(bool isTrue = false)
    {
        //上部bg
        float upHeight = 600 - kuang.transform.localPosition.y - kuang.height * 0.5f;
        bgObjs[0].transform.localScale = new Vector3(1, upHeight / 1200, 1);
       
        float wd = kuang.width / 1600f;
        float upHetha = kuang.height / 3f;
        // lineObjs 0 to 3 are placed one third of the way in from each edge and stretched to the
        // frame's width or height; lineObjs 4 to 7 sit 6 units inside each edge.
        lineObjs[0].transform.localPosition = new Vector3(kuang.transform.localPosition.x, kuang.transform.localPosition.y + kuang.height * 0.5f - upHetha, 0);
        lineObjs[4].transform.localPosition = new Vector3(0, kuang.transform.localPosition.y + kuang.height * 0.5f - 6, 0);//字体上线
        lineObjs[0].transform.localScale = new Vector3(wd, 1, 1);
        // The width field floats 32 units inside the frame's top-left corner, and the height field
        // 32 units inside its bottom-right corner.
        widthShow.transform.localPosition = new Vector3(kuang.transform.localPosition.x - kuang.width * 0.5f + 32, kuang.transform.localPosition.y + kuang.height * 0.5f - 32, 0);
        if (!isTrue)
        {
            widthText.value = (kuang.width / scal).ToString("0");
            widthShow.value = widthText.value;
            if (float.Parse(widthText.value) <= minValue)
            {
                widthText.value = minValue.ToString();
                widthShow.value = widthText.value;
            }
        }

        //下部bg
        float dwHeight = 600 + kuang.transform.localPosition.y - kuang.height * 0.5f;
        bgObjs[1].transform.localScale = new Vector3(1, dwHeight / 1200, 1);
        lineObjs[1].transform.localPosition = new Vector3(kuang.transform.localPosition.x, kuang.transform.localPosition.y - kuang.height * 0.5f + upHetha, 0);
        lineObjs[5].transform.localPosition = new Vector3(0, kuang.transform.localPosition.y - kuang.height * 0.5f + 6, 0);
        lineObjs[1].transform.localScale = new Vector3(wd, 1, 1);

        float ah = 1 - (bgObjs[0].transform.localScale.y + bgObjs[1].transform.localScale.y);

        //左边bg
        float wdHeight = 800 + kuang.transform.localPosition.x - kuang.width * 0.5f;
        float hdwid = kuang.height / 1200f;

        float strechtWidth = kuang.width / 3f;

        bgObjs[2].transform.localScale = new Vector3(wdHeight / 1600, ah, 1);
        bgObjs[2].transform.localPosition = new Vector3(bgObjs[2].transform.localPosition.x, kuang.transform.localPosition.y, 0);
        lineObjs[2].transform.localPosition = new Vector3(kuang.transform.localPosition.x - kuang.width * 0.5f + strechtWidth, kuang.transform.localPosition.y, 0);
        lineObjs[6].transform.localPosition = new Vector3(kuang.transform.localPosition.x - kuang.width * 0.5f + 6, 0, 0);
        lineObjs[2].transform.localScale = new Vector3(1, hdwid, 1);

        //右边bg
        float hdHeight = 800 - kuang.transform.localPosition.x - kuang.width * 0.5f;
        bgObjs[3].transform.localScale = new Vector3(hdHeight / 1600, ah, 1);
        bgObjs[3].transform.localPosition = new Vector3(bgObjs[3].transform.localPosition.x, kuang.transform.localPosition.y, 0);
        lineObjs[3].transform.localPosition = new Vector3(kuang.transform.localPosition.x + kuang.width * 0.5f - strechtWidth, kuang.transform.localPosition.y, 0);
        lineObjs[7].transform.localPosition = new Vector3(kuang.transform.localPosition.x + kuang.width * 0.5f - 6, 0, 0);
        lineObjs[3].transform.localScale = new Vector3(1, hdwid, 1);

        heightShow.transform.localPosition = new Vector3(kuang.transform.localPosition.x + kuang.width * 0.5f - 32, kuang.transform.localPosition.y - kuang.height * 0.5f + 32, 0);
        if (!isTrue)
        {
            heightText.value = (kuang.height / scal).ToString("0");
            heightShow.value = heightText.value;
            if (float.Parse(heightText.value) <= minValue)
            {
                heightText.value = minValue.ToString();
                heightShow.value = heightText.value;
            }
        }

    }

    /// <summary>
    /// Swaps the texture and path without changing scal, the widget size or the frame.
    /// </summary>
    public void ReInit(Texture _image, string _path)
    {
        image.mainTexture = _image;
        path = _path;
    }

    bool isWidth = false;
    bool isHeight = false;
    /// <summary>
    /// Applies a size field once it loses focus. An empty, non-numeric or too-small value becomes
    /// minValue, a value above the texture width becomes that width, and a value wider than 1600 on
    /// screen becomes 1600 / scal. For example, with scal 0.5 and a 4000-pixel texture, entering
    /// 5000 gives 4000, then 4000 × 0.5 = 2000 &gt; 1600, so the field becomes 3200.
    /// </summary>
    void Update()
    {
        if (widthText.isSelected)
        {
            isWidth = true;
        }
        else if (isWidth)
        {
            widthShow.value = widthText.value;
            float width;
            if (widthText.value == string.Empty || !float.TryParse(widthText.value, out width) || width <= minValue)
            {
                widthText.value = minValue.ToString();
                widthShow.value = widthText.value;
            }
            if (float.Parse(widthText.value) > image.mainTexture.width)
            {
                widthText.value = image.mainTexture.width.ToString();
                widthShow.value = widthText.value;
            }
            if (float.Parse(widthText.value) * scal > 1600)
            {
                widthText.value = (1600 / scal).ToString();
                widthShow.value = widthText.value;
            }

            SetkuangWidthAndheightEx(float.Parse(widthText.value) * scal, float.Parse(heightText.value) * scal);
            isWidth = false;
        }
        // The height field follows the same rules, with the texture height and the 1200 screen
        // limit.
        if (heightText.isSelected)
        {
            isHeight = true;
        }
        else if(isHeight)
        {
            heightShow.value = heightText.value;
            float height;
            if (heightText.value == string.Empty || !float.TryParse(heightText.value, out height) || height <= minValue)
            {
                heightText.value = minValue.ToString();
                heightShow.value = heightText.value;
            }
            if (float.Parse(heightText.value) > image.mainTexture.height)
            {
                heightText.value = image.mainTexture.height.ToString();
                heightShow.value = heightText.value;
            }
            if (float.Parse(heightText.value) * scal > 1200)
            {
                heightText.value = (1200 / scal).ToString();
                heightShow.value = heightText.value;
            }
            SetkuangWidthAndheightEx(float.Parse(widthText.value) * scal, float.Parse(heightText.value) * scal);
            isHeight = false;
        }
    }

    //----------------------事件-------------------------
    /// <summary>
    /// 缩放
    /// </summary>
    /// <param name="vel"></param>
    void Scal(float vel)
    {
        if (isControl)
        {
            return;
        }

        scal += vel;
        scal = Mathf.Clamp(scal, scalMin, scalMax);
        image.width = (int)(image.mainTexture.width * scal);
        image.height = (int)(image.mainTexture.height * scal);
        heightText.value = (kuang.height / scal).ToString("0");
        widthText.value = (kuang.width / scal).ToString("0");
        widthShow.value = widthText.value;
        heightShow.value = heightText.value;

        for (int i = 0; i < dragObjs.Length; i++)
        {
            dragObjs[i].GetComponent<DragCropPicture>().ClampPos();
        }
        SetLineScal(scal);
    }

    /// <summary>
    /// scal is widget units per original-image pixel; every conversion between the frame and the
    /// size fields multiplies or divides by it.
    /// </summary>
    public float scal = 2;//缩放比
    float scalMin = 0.75f , scalMax = 2f;// 最大与最小
    /// <summary>
    /// minValue is the smallest accepted crop side and image side, in original pixels.
    /// </summary>
    public int minValue = 10;
    public bool isControl = true;//相机是否可以控制缩放
    string percentage = "1";
    void RegisterEvent()
    {
        EventDelegate.Set(BackBtn.onClick, OnClickBackButton);
        EventDelegate.Set(OKBtn.onClick, OnClickOKButton);
        EventDelegate.Set(uploadBtn.onClick, OnClickUploadButton);
        EventDelegate.Set(addPicBtn.onClick, OnClickAddPicBtnButton);
        EventDelegate.Set(toggle.onChange, OnChange_toggle);
        // OK stays disabled until ReSetPos enables it.
        OKBtn.isEnabled = false;
    }

    void RemoveEvent()
    {
        EventDelegate.Remove(BackBtn.onClick, OnClickBackButton);
        EventDelegate.Remove(OKBtn.onClick, OnClickOKButton);
        EventDelegate.Remove(uploadBtn.onClick, OnClickUploadButton);
        EventDelegate.Remove(addPicBtn.onClick, OnClickAddPicBtnButton);
        EventDelegate.Remove(toggle.onChange, OnChange_toggle);
    }
    /// <summary>
    /// Removes the button and toggle handlers that RegisterEvent set.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        RemoveEvent();
    }

    /// <summary>
    /// When the toggle is on, the frame is made square and the BoxColliders on lineObjs 4 and up
    /// stop taking input; turning it off enables them again.
    /// </summary>
    void OnChange_toggle()
    {
        if (toggle.value)
        {
            Debug.Log("保持缩放比");
            SetKuangtoggle();
            for (int i = 4; i < lineObjs.Length; i++)
            {
                lineObjs[i].gameObject.GetComponent<BoxCollider>().enabled = false;
            }
        }
        else
        {
            for (int i = 4; i < lineObjs.Length; i++)
            {
                lineObjs[i].gameObject.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    //根据相交的操作
    void SetKuangtoggle()
    {
        if (kuang.width > kuang.height)
        {
            widthText.value = heightText.value;
            widthShow.value = widthText.value;
            SetkuangWidthAndheightEx(float.Parse(widthText.value) * scal, float.Parse(heightText.value) * scal);
        }
        else
        {
            heightText.value = widthText.value;
            heightShow.value = heightText.value;
            SetkuangWidthAndheightEx(float.Parse(widthText.value) * scal, float.Parse(heightText.value) * scal);
        }
    }
    /// <summary>
    /// Asks for confirmation. On confirm it deletes the cached file named by tempPath's last
    /// segment, shows the product manager again and hides this page.
    /// </summary>
    void OnClickBackButton()
    {
        string needname = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
        string needContent = Language.instance.language == LanguageType.Chinese ? "确定取消当前操作！" : "Be sure to Cancel current operation?";
        MNP.ShowMultiMessage(needname, needContent, () =>
        {
            //删除文件
            if (tempPath != null)
            {
                string[] sate = tempPath.Split('/');
                string path = CachePath.TexturesCacheFile + sate[sate.Length - 1];
                FileHandle.DeleteFile(path);
            }
            PageManage.instance.LoadProductManager(PanelDisplayType.BackShow);
            PageManage.instance.LoadCropPicture(PanelDisplayType.BackHide);

        }, null, "确定", "取消");
    }

    /// <summary>
    /// Sets isControl before starting the capture, so a second tap while WaitSave runs returns at
    /// once.
    /// </summary>
    void OnClickOKButton()
    {
        if (isControl)
        {
            return;
        }
        isControl = true;
        StartCoroutine(WaitSave());
 
    }
    /// <summary>
    /// Stitching requires every thumbnail to report Complete and at least one thumbnail to exist.
    /// The server paths are joined with commas in list order, which is also the on-screen order.
    /// </summary>
    private void OnClickUploadButton()
    {
        for (int i = 0; i < objImages.Count; i++)
        {
            if (objImages[i].GetComponent<UploadImage>().state != UploadState.Complete)
            {
                string needname = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
                string needContent = Language.instance.language == LanguageType.Chinese ? "图片上传中，请等待上传结束！" : "Picture upload, please wait for the end of the upload!";
                MNP.ShowRadioMessage(needname, needContent, "确定");
                return;
            }
        }
        if (objImages.Count == 0)
        {
            string needname = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
            string needContent = Language.instance.language == LanguageType.Chinese ? "没有需要拼接的图片!" : "No need to splice the picture!";
            MNP.ShowRadioMessage(needname, needContent, "确定");
            return;
        }
        //请求拼接
        string newPath = string.Empty;
        for (int i = 0; i < objImages.Count; i++)
        {
            if (objImages[i] != null)
            {
                newPath += objImages[i].GetComponent<UploadImage>().Path;
                if (i != objImages.Count - 1)
                {
                    newPath += ",";
                }
            }
        }
        // On success the upload UI is hidden, and the success object is shown until the stitched
        // image has downloaded; the thumbnails are then destroyed and the result opens in the
        // cropper with the full image framed.
        Server.PatchworkPicture(newPath, (ResultInfo<Patchwork> _res) =>
         {
             //上传完成
             Debug.Log("上传完整：" + JsonMapper.ToJson(_res));
             path = _res.data.Url;
             MonoBehave.UnloadUnusedAssets();
             uploadPanel.SetActive(false);
             puzzleNewObj.SetActive(false);
             addPicBtn.gameObject.SetActive(false);
             uploadBtn.gameObject.SetActive(false);
             dragPanel.SetActive(false);
             puzzlesuccesObj.SetActive(true);
             textureLoader.DownTexture(_res.data.Url, (t) =>
             {
                 if (t != null)
                 {
                     if (objImages != null)
                     {
                         for (int i = 0; i < objImages.Count; i++)
                         {
                             Destroy(objImages[i]);
                         }
                     }

                     ReSetPos(new Rect(0, 0, 0, 0), t, _res.data.IsSdImage);
                 }
                 else
                 {
                     string needname = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
                     MNP.ShowRadioMessage(needname, Language.instance.language == LanguageType.Chinese ? "图片获取失败！" : "Image acquisition failed!", "确定");
                 }
                 puzzlesuccesObj.SetActive(false);
             });
         }, (string _fail) =>
        {
            MNP.HidePreloader();
            string needname = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
            // Only this exact timeout message is replaced with a localized one; any other message
            // is shown as received.
            if (_fail == "The request timed out.")
            {
                _fail = Language.instance.language == LanguageType.Chinese ? "数据请求超时，请检查网络后重试。" : "Data request timeout, please check the network and try again.";
            }
            MNP.ShowRadioMessage(needname, _fail, "确定");
        });
    }

    /// <summary>
    /// When Helper.PlatformJudge returns true, the paths from WindowUtil.OpenFile go to MultHandle;
    /// otherwise the photo picker gets the number of free slots, for example 2 when three
    /// thumbnails exist.
    /// </summary>
    private void OnClickAddPicBtnButton()
    {
        Debug.Log("添加图片");

        if (Helper.PlatformJudge())
        {
            WindowUtil.OpenFile((_path) =>
            {
                MultHandle(_path);
            });
        }
        else
        {
            int freeSlots = 5 - objImages.Count;
            TakePhotoControl.Instance.PhotoPickerMultHandle(1, freeSlots, null);
        }
    }

    public void MultHandle(string _path)
    {
        string[] sunPath = _path.Split(',');
        for (int i = 0; i < sunPath.Length; i++)
        {
            if (CheckPath(sunPath[i]))
            {
                AddImage(sunPath[i]);
            }
        }
        addPicBtn.gameObject.transform.localPosition = new Vector3(-500 + 400 * (objImages.Count - 1), -668, 0);
    }

    /// <summary>
    /// Duplicates are found by exact string match against the paths already added.
    /// </summary>
    bool CheckPath(string _path)
    {
        if (imagePath.Contains(_path))
        {
            return false;

        }
        return true;
    }

    //触发保存
    IEnumerator WaitSave()
    {
        myCamera.gameObject.SetActive(true);
        for (int i = 0; i < lineObjs.Length; i++)
        {
            lineObjs[i].SetActive(false);
        }
        widthText.gameObject.SetActive(false);
        heightText.gameObject.SetActive(false);
        widthShow.gameObject.SetActive(false);
        heightShow.gameObject.SetActive(false);
        kuang.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        // Turns the top-left handle into pixel coordinates with a top-left origin and insets 5 on
        // each side; a handle at (-400, 300) with an 800×600 frame gives (405, 305, 790, 590).
        Rect rect = new Rect(dragObjs[0].transform.localPosition.x + 800+5, 600- dragObjs[0].transform.localPosition.y+5, kuang.width-10, kuang.height-10);

        cropPicture = Helper.CaptureCameraEx(myCamera, rect,new Vector2(1600,1200) );
        myCamera.gameObject.SetActive(false);
        PageManage.instance.LoadCropPicture(PanelDisplayType.Hide);
        PageManage.instance.LoadPublishProduct(PanelDisplayType.Show);
        // The crop origin in original pixels is the distance from the image's top-left corner
        // divided by scal; with a 1600-wide image at scal 0.5 and the frame's left edge at -400, x
        // = (-400 + 800) / 0.5 = 800.
        float imageX = -image.width * 0.5f;
        float kuangX = kuang.transform.localPosition.x - kuang.width * 0.5f;
        float x = (kuangX - imageX) / scal;

        float imageY = image.height * 0.5f;
        float kuangY = kuang.transform.localPosition.y + kuang.height * 0.5f;
        float y = (imageY - kuangY) / scal;
        // With the square toggle on, the height field is forced to equal the width before the
        // rectangle is built from the fields.
        if (toggle.value)
        {
            heightText.value = widthText.value;
            heightShow.value = heightText.value;
        }
        Rect pointRect = new Rect(x, y, float.Parse(widthText.value), float.Parse(heightText.value));
        PageManage.instance.publishProduct.InitEx(cropPicture, pointRect, path, IsSDImage,  percentage, product);
        // Hands the cache-file path of the downloaded image to publishProduct, using the same
        // last-segment naming that Back uses.
        if (tempPath != null)
        {
            string[] _str = tempPath.Split('/');
            string _path = CachePath.TexturesCacheFile + _str[_str.Length - 1];
            PageManage.instance.publishProduct.tempPath = _path;
        }
    }

}
