/*
 * Uploads one picture to the server in resumable pieces and then displays the stored copy. Init
 * hashes the file with MD5, splits it into 51200-byte piece files in a cache folder named from the
 * hash, and calls UploadFile at offset 0. Each reply without a Url makes UploadFile send the piece
 * at the server's NextPosition, and a reply with a Url deletes the pieces and downloads the image.
 * state drives the state button through ChangeState, and after a failure (Breaking) a click on
 * that button restarts the upload at offset 0.
 */
using UnityEngine;
using LitJson;
using System;
using System.IO;


public class SuggestionsButtons : MonoBehaviour
{
    public UITexture texture;
    public string localPath;
    public UILabel progressText;
    public UploadState state;
    private float progress;
    public GameObject loading;
    private byte[] bytes;
    private string path;
    public string Path {
        get { return path; }
    }
    public General data;
    private string md5;
    public UIButton stateButton;
    public GameObject closeButton;
    /// <summary>
    /// 上传文件用的GUID
    /// </summary>
    public string ClientId;
    private bool isChinese;
    /// <summary>
    /// Registers the delete-confirmation and state-button handlers and creates one ClientId per
    /// instance, so every upload chain from this item sends the same GUID, restarts included.
    /// </summary>
    void Awake()
    {
        isChinese = Language.instance.language == LanguageType.Chinese;
        UIEventListener.Get(closeButton).onClick += delegate(GameObject go)
        {
            string title = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
            string text = Language.instance.language == LanguageType.Chinese ? "确定要删除图片?" : "Sure you want to delete the picture?";
            MNP.ShowMultiMessage(title, text,

           delegate
           {
               // Removal is handed to the Suggestions object found in the scene, which receives
               // this item's GameObject.
               Suggestions suggestions = FindObjectOfType(typeof(Suggestions)) as Suggestions;
               suggestions.DestroyImage(this.gameObject);

           },

           null,
           "确定",
           "取消"
           );

        };
        EventDelegate.Add(stateButton.onClick, delegate { OnClickState(); });
        ClientId = Guid.NewGuid().ToString();
    }
    /// <summary>
    /// Only Breaking does work here: it restarts the whole upload from offset 0 with the piece
    /// files still on disk, which are deleted only after a Url arrives. Clicks while Uploading or
    /// Waiting do nothing, so a running chain is not started a second time.
    /// </summary>
    private void OnClickState()
    {
        switch (state)
        {
            case UploadState.Complete:
                stateButton.GetComponent<UILabel>().text = isChinese ? "完成" : "complete";
                stateButton.enabled = false;
                break;
            case UploadState.Uploading:
                break;
            case UploadState.Waiting:
                break;
            case UploadState.Breaking:
                state = UploadState.Uploading;
                UploadFile(length, md5, 0);
                
                break;
            default:
                break;
        }
    }
    private string filePath;
    private TextureLoader textureLoader;
    public GameObject[] objFalse;
    /// <summary>
    /// Total byte count of the source file, set in Init and sent as the denominator of every range
    /// string.
    /// </summary>
    private double length;
    /// <summary>
    /// Piece size in bytes (50 × 1024); UploadFile maps an offset to a piece file by dividing by
    /// it.
    /// </summary>
    int space = 51200;
    /// <summary>
    /// 加载列表中的图片
    /// </summary>
    /// <param name="_path"></param>
    public void Init(string _path)
    {
        localPath = _path;

        texture.gameObject.SetActive(true);
        loading.SetActive(true);
        progressText.gameObject.SetActive(true);
        stateButton.gameObject.SetActive(true);
        closeButton.gameObject.SetActive(true);
        for (int i = 0; i < objFalse.Length; i++)
        {
            objFalse[i].SetActive(false);
        }
        state = UploadState.Uploading;
        ChangeState();
        // progress is still 0 on the first call, so this shows "0%".
        progressText.text = progress.ToString("0") + "%";
        bytes = File.ReadAllBytes(_path);
        md5 = Md5Hash.GetMd5Hash(bytes);
        // Identical file content gives the same MD5 and so the same piece folder.
        filePath = CachePath.TexturesCacheFile + "Cutting" + md5 + "/";

        FileHandle.CreateDirectory(filePath);

        FileStream fs = new FileStream(_path, FileMode.OpenOrCreate);
        length = fs.Length;
        using (BinaryReader reader = new BinaryReader(fs))
        {

            // Example: a 120000-byte file gives ceil(120000 / 51200) = 3 pieces, where _0 and _1
            // hold 51200 bytes each and _2 holds 17600 bytes.
            int pieceCount = Convert.ToInt32(Math.Ceiling((double)fs.Length / space));
            for (int i = 0; i < pieceCount; i++)
            {
                string piecePath = filePath + "_" + i + ".jpg";
                using (FileStream fss = new FileStream(piecePath, FileMode.OpenOrCreate))
                {
                    using (BinaryWriter writer = new BinaryWriter(fss))
                    {

                        // ReadBytes returns fewer than space bytes on the last piece, so each
                        // piece file is an exact consecutive slice of the source.
                        byte[] bs = reader.ReadBytes(space);

                        writer.Write(bs);

                    }

                }
            }
        }
        UploadFile(length, md5, 0);
    }
    
    /// <summary>
    /// minIndex is expected on a piece boundary (a multiple of space): the piece is picked by
    /// integer division, but the range string starts at minIndex itself. Example for the
    /// 120000-byte file at minIndex 51200: index 1, range "51200-102399/120000".
    /// </summary>
    private void UploadFile(double length, string md5, int minIndex)
    {
        // Unity's bool conversion is false once this component has been destroyed, so the
        // indicators are touched only while the item still exists.
        if (this)
        {
            loading.SetActive(true);
            progressText.gameObject.SetActive(true);

        }
        ChangeState();

        int index = minIndex / space;
        string item = filePath + "_" + index + ".jpg";
        byte[] byteItem = File.ReadAllBytes(item);
        Debug.Log("length" + length);
        Server.UploadGeneral(
                    byteItem,
                    md5,
                    string.Format("{0}-{1}/{2}", minIndex, minIndex + byteItem.Length - 1, length),
                    2,
                    ClientId,
                    delegate (ResultInfo<General> _res)
                    {
                        // Percentage of bytes through the end of this piece. For piece _1 above,
                        // (51200 + 51200 - 1) / 120000 × 100 = 85.33, shown as "85%". The last
                        // piece gives 99.999, shown as "100%".
                        progress = (minIndex + byteItem.Length - 1) * 1.0f / (float)length * 100;
                        progressText.text = progress.ToString("0") + "%";

                        Debug.Log("NextPosition" + _res.data.NextPosition);
                        // An empty Url means more data is expected, and NextPosition is the offset
                        // of the next piece to send.
                        if (string.IsNullOrEmpty(_res.data.Url))
                        {
                            UploadFile(length, md5, _res.data.NextPosition);

                        }
                        else
                        {
                            data = _res.data;
                            progressText.text = isChinese ? "下载中" : "Download";
                            // Piece files are removed only here, after completion is reported, so
                            // a retry after a failure can reuse them.
                            FileHandle.DirectoryDeleteFile(filePath);
                            
                            path = _res.data.Url;
                            textureLoader = new TextureLoader(CachePath.TexturesCacheFile);
                            
                            textureLoader.DownTexture(_res.data.Url, delegate (Texture2D t)
                            {
                                // state is updated before the destroyed check, while the display
                                // work below runs only if the item still exists.
                                state = UploadState.Complete;
                                if (this)
                                {
                                    Helper.AdaptiveImageWH(transform.FindChild("Texture").GetComponent<UITexture>(), t, 170, 160);
                                    ChangeState();
                                    loading.SetActive(false);
                                    progressText.gameObject.SetActive(false);
                                }
                            });
                        }

                    },
                    delegate (string _fail)
                    {
                        // A failed piece stops the chain. Breaking re-enables the state button as
                        // a retry control that starts again from offset 0.
                        state = UploadState.Breaking;
                        ChangeState();
                        Debug.Log("上传出错：" + _fail);
                        loading.SetActive(false);
                        progressText.gameObject.SetActive(false);
                        string title = Language.instance.language == LanguageType.Chinese ? "提示" : "Notice";
                        MNP.ShowRadioMessage(title, _fail, "确定", null);

                    });

    }
    /// <summary>
    /// Maps state onto the state button: label text for each state, disabled and hidden on
    /// Complete, re-enabled on Breaking.
    /// </summary>
    private void ChangeState()
    {
        switch (state)
        {
            case UploadState.Complete:
                stateButton.GetComponent<UILabel>().text = isChinese ? "完成" : "complete";
                stateButton.enabled = false;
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
