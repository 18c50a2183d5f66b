/*
 * Uploads one local image to the server in 51200-byte pieces, then downloads the uploaded image
 * and shows it. StartUpload reads and hashes the file, writes the pieces into a cache folder named
 * after the md5, and calls UploadFile at offset 0. Each reply gives either a next byte position,
 * which starts UploadFile for that piece, or a URL, after which the folder is deleted and the
 * texture is downloaded. A failure sets Breaking, and tapping the state button then restarts at
 * offset 0. ChangeState turns the current state into the button's label and enabled state.
 */
using UnityEngine;
using System.IO;
using System;

/// <summary>
/// 上传照片状态
/// </summary>
public enum UploadState
{
    Complete,
    Uploading,
    Waiting,
    Breaking
}
/// <summary>
/// 上传照片
/// </summary>
public class UploadImage : MonoBehaviour
{
    public UploadState state;
    //文件的字节流
    private byte[] bytes;
    //进度
    private float progress;
    //加载菊花图
    public GameObject loading;
    //字图
    public GameObject loadingtext;
    // 显示进度的Text控件
    UILabel progressText;
    //记录平台图片的链接
    string path;
    //当前图片的md5
    string md5;
    //用来保存父物体（需要获得下载图片的地址）
    UCCropPicture parent;
    //删除上传图片
    public GameObject closeButton;
    //本地图片路径
    public string localPath;
    //状态按钮
    public UIButton stateButton;
    //判断是否是中文
    bool isChinese;
    //图片储存的文件夹route
    string filePath;
    //图片的长度
    double length;
    //下载图片工具
    TextureLoader textureLoader;
    //上传切片的大小
    private int space = 51200;
    //记录平台图片的链接 被访问
    public string Path
    {
        get { return path; }
    }
    /// <summary>
    /// 语言设置
    /// </summary>
    void Awake()
    {
        // isChinese is read once here and used for the button labels; the dialogs check the
        // language again each time they open.
        isChinese = Language.instance.language == LanguageType.Chinese;
    }
    void Start()
    {
        //初始化文件的父物体
        parent = FindObjectOfType(typeof(UCCropPicture)) as UCCropPicture;
        //删除一个上传的图片
        UIEventListener.Get(closeButton).onClick += (obj) =>
        {
            var _title = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
            var _msg = Language.instance.language == LanguageType.Chinese ? "确定要删除图片?" : "Sure you want to delete the picture?";
            MNP.ShowMultiMessage(_title, _msg, () =>
            {
                // parent is looked up in Start, and DestroyImage is called with this object before
                // it is destroyed.
                parent.DestroyImage(gameObject);
                Destroy(gameObject);

            }, null, "确定", "取消");
          
        };
        //状态按钮
        EventDelegate.Add(stateButton.onClick, () =>
        {
            OnClickState();
        });
    }
    /// <summary>
    /// 图片上传
    /// </summary>
    /// <param name="_path"></param>
    public void StartUpload(string _path)
    {
       
        localPath = _path;
        //进度
        progressText = loadingtext.GetComponent<UILabel>();
        // progress is 0 on a new instance, so the label starts at "0%".
        progressText.text = progress.ToString("0") + "%";
        // 初始化上传文件状态
        state = UploadState.Uploading;
        ChangeState();
        //返回文件的byte[]
        bytes = File.ReadAllBytes(_path);
        //获取当前图片的md5码
        md5 = Md5Hash.GetMd5Hash(bytes);
        //把图片切片储存到当前文件package
        filePath = CachePath.TexturesCacheFile + "Cutting" + md5 + "/";
        // The button stays disabled during the upload; only ChangeState for Breaking enables it
        // again.
        stateButton.enabled = false;


        //如果图片切片的文件夹不存在需要进行创建
        FileHandle.CreateDirectory(filePath);
        FileStream fis = new FileStream(_path, FileMode.OpenOrCreate);
        length = fis.Length;
        using (BinaryReader br = new BinaryReader(fis))
        {
            // The piece count rounds up. A 120000-byte file gives 3 pieces, _0.jpg to _2.jpg, of
            // 51200, 51200 and 17600 bytes.
            int pieceCount = Convert.ToInt32(Math.Ceiling(fis.Length * 1.0 / space));
            for (int i = 0; i < pieceCount; i++)
            {
                string piecePath = filePath + "_" + i + ".jpg";
                using (FileStream stream = new FileStream(piecePath, FileMode.OpenOrCreate))
                using (BinaryWriter bw = new BinaryWriter(stream))
                {
                    byte[] temp = br.ReadBytes(space);
                    bw.Write(temp);
               }
            }
        }
        //开始上传文件
        UploadFile(length, md5, 0);
    }
    /// <summary>
    /// 状态按钮的点击
    /// </summary>
    void OnClickState()
    {
        switch (state)
        {
            //当完成的时候 需要取消（检验）
            case UploadState.Complete:
                stateButton.GetComponent<UILabel>().text = isChinese ? "完成" : "complete";
                stateButton.enabled = false;
                break;
            //当上传中的时候停止
            case UploadState.Uploading:
                break;
            //当等待的时候停止
            case UploadState.Waiting:
                break;
            //当失败的时候可以进行重新上传
            case UploadState.Breaking:
                state = UploadState.Uploading;
                stateButton.enabled = false;
                // A retry starts again from byte 0 and reads the pieces still stored in filePath.
                UploadFile(length, md5, 0);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 上传信息图片
    /// </summary>
    /// <param name="length"></param>
    /// <param name="md5"></param>
    private void UploadFile(double length, string md5, int minIndex)
    {
        // Unity's bool conversion is false for a destroyed component, so the loading widgets are
        // only touched while this object still exists.
        if (this)
        {
            loading.SetActive(true);
            loadingtext.SetActive(true);
        }
        ChangeState();
        // The piece index comes from the byte offset, e.g. 102400 / 51200 = piece 2, so positions
        // are expected to fall on piece boundaries.
        int i = minIndex / space;
        string piecePath = filePath+"_" + i + ".jpg";
        var byteItem = File.ReadAllBytes(piecePath);
        // The range is sent as "start-end/total" with an inclusive end, e.g. "0-51199/120000" for
        // the first piece of a 120000-byte file.
        Server.UploadPatchwork(md5, string.Format("{0}-{1}/{2}", minIndex,(minIndex+ byteItem.Length-1), length), byteItem, null, new Action<ResultInfo<Cropping>>((_res) =>
        {
            // Progress uses the last byte sent, so after the final piece of a 120000-byte file it
            // is 119999 / 120000 × 100, which shows as "100%".
            progress = (minIndex + byteItem.Length - 1) * 1f / (float)length * 100f;
            progressText.text = progress.ToString("0") + "%";
            // An empty Url means the upload is not finished; NextPosition says which offset to
            // send next.
            if (string.IsNullOrEmpty(_res.data.Url))
            {
                UploadFile(length, md5, _res.data.NextPosition);
            }
            else
            {
                progressText.text = isChinese ? "下载中" : "Download";
                FileHandle.DirectoryDeleteFile(filePath);
                path = _res.data.Url;
                Debug.Log(_res.data.Url);
                //图片下载 下载成功之后需要返回之前的界面
                textureLoader = new TextureLoader(CachePath.TexturesCacheFile);
                textureLoader.DownTexture(_res.data.Url,
                    (t =>
                    {
                        
                        state = UploadState.Complete;
                        if (this)
                        {
                            // The downloaded texture is placed on the child "Texture" widget,
                            // using limits of 350 and 900.
                            Helper.AdaptiveImageWH(transform.FindChild("Texture").GetComponent<UITexture>(), t, 350f, 900f);
                            ChangeState();
                            loading.SetActive(false);
                            loadingtext.SetActive(false);
                        }
                    }));
            }
        }), (_fail =>
        {
            // Breaking changes the label to the reupload text and enables the button, so
            // OnClickState can restart the upload.
            state = UploadState.Breaking;
            ChangeState();
            Debug.Log("上传出错：" + _fail);
            loading.SetActive(false);
            loadingtext.SetActive(false);
            var _title = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
            MNP.ShowRadioMessage(_title, _fail, "确定", null);
        }));
    }
    /// <summary>
    /// 状态的转变
    /// </summary>
    private void ChangeState()
    {
        // Returns early when no state button is assigned, so the label is left unchanged.
        if (stateButton == null)
        {
            return;
        }
        switch (state)
        {
            case UploadState.Complete:
                stateButton.GetComponent<UILabel>().text = isChinese ? "完成" : "complete";
                stateButton.enabled = false;
                // Complete hides the button entirely, so it cannot be tapped again after a
                // finished upload.
                stateButton.gameObject.SetActive(false);
                break;
            case UploadState.Uploading:
                stateButton.GetComponent<UILabel>().text = isChinese ? "上传中..." : "Upload...";
                break;
            case UploadState.Waiting:
                stateButton.GetComponent<UILabel>().text = isChinese ? "等待下载" : "Waiting for download";
                break;
            case UploadState.Breaking:
                stateButton.GetComponent<UILabel>().text = isChinese ? "重新上传" : "Reupload";
                stateButton.enabled = true;
                break;
            default:
                break;
        }
    }
}
