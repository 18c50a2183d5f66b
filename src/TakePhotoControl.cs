/*
 * Bridges photo capture and picking to native plugin functions and routes the resulting image
 * paths to App or to scene components. Each request method records what the result is for in
 * curType, product or mutType, then calls the native function. The Receive coroutines read those
 * fields to choose the handler, so only one request can be pending and a new call overwrites the
 * previous target. On desktop, picking from the album opens a file dialog, copies the chosen file
 * to temp.jpg in the textures cache and starts ReceiveImage directly.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class TakePhotoControl : MonoBehaviour {
    private static TakePhotoControl _instance;
    /// <summary>
    /// Creates a GameObject named "TakePhoto" holding the single instance the first time the
    /// property is read.
    /// </summary>
    public static TakePhotoControl Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "TakePhoto";
                _instance = go.AddComponent<TakePhotoControl>();
            }
            return _instance;
        }
    }


    /// <summary>
    /// "__Internal" binds to functions linked into the player itself, as on iOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void TakePhoto(bool isCrop, float width, float height);

    [DllImport("__Internal")]
    private static extern void SelectFromAlbum(bool isCrop, float width, float height);

    [DllImport("__Internal")]
    private static extern int PhotoPickerMult(int count, int method);

    [DllImport("__Internal")]
    private static extern int PhotoPickerSingle();
    private TakePhotoType curType;
    private Product product;
    private string puzzlePath;
    private int mutType;

    /// <summary>
    /// Bounding box that crop sizes are scaled to fit.
    /// </summary>
    private float limitWidth = 800f;
    private float limitHeight = 600f;
    private IEnumerator ReceiveImage()
    {
        yield return new WaitForEndOfFrame();
        string myImage;
        // The result file name is fixed: temp.jpg in persistent data on iPhone and Android, and in
        // the textures cache elsewhere, where the desktop path copies the file.
        if(Application.platform == RuntimePlatform.IPhonePlayer){
            myImage = Application.persistentDataPath + "/temp.jpg";
        }
        else if(Application.platform == RuntimePlatform.Android){
            myImage = Application.persistentDataPath + "/temp.jpg";
        }
        else{
            myImage = CachePath.TexturesCacheFile +"temp.jpg";
        }

        if (curType == TakePhotoType.ProductList)
        {
            App.instance.ReceiveProductImage(null, myImage, null, true);
        }
        else if (curType == TakePhotoType.ProductEdit)
        {
            App.instance.ReceiveProductImage(null, myImage, product, false);
            // Cleared so a later request does not reuse this product.
            product = null;
        }
        else if(curType==TakePhotoType.Puzzle){
            App.instance.ReceiveProductImage(puzzlePath);
        }
        else
        {
            WWW loadWWW = new WWW("file://" + myImage);
            yield return loadWWW;
            // A load error is only logged; the texture is still passed on.
            if (loadWWW.error != null)
            {
                Debug.Log(loadWWW.error);
            }
            App.instance.ReceiveSampleImage(loadWWW.texture, myImage);
        }

    }

    public void TakePhotoHandle(TakePhotoType type, float width, float height)
    {
        curType = type;
        float temp = GetScale(width, height);
        // The crop size keeps the given aspect ratio and fits within 800 by 600.
        TakePhoto(true, width * temp, height * temp);
    }

    public void SelectFromAlbumHandle(TakePhotoType type, float width, float height)
    {
        curType = type;
        float temp = GetScale(width, height);
        SelectFromAlbum(true, width * temp, height * temp);
    }

    public void TakePhotoHandle(TakePhotoType type, Product _product = null)
    {
        curType = type;
        product = _product;

        // Only iPhone calls the native camera, uncropped at 1024 by 768; other platforms get a
        // not-supported message.
        if (Application.platform == RuntimePlatform.IPhonePlayer) {

            TakePhoto(false, 1024f, 768f);
        } else if (Application.platform == RuntimePlatform.Android) {
            MNP.ShowRadioMessage ("提示", "Android 暂时不支持此功能！", "确定", null);
        } else {
            MNP.ShowRadioMessage ("提示", "PC 暂时不支持此功能！", "确定", null);
        }
    }

    public void SelectFromAlbumHandle(TakePhotoType type,Product _product = null)
    {
        curType = type;
        product = _product;

        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            SelectFromAlbum (false, 1024f, 768f);
        } else if (Application.platform == RuntimePlatform.Android) {
            MNP.ShowRadioMessage ("提示", "Android 暂时不支持此功能！", "确定", null);
        } else {
            WindowUtil.OpenFile(_path => {
                if(type == TakePhotoType.Puzzle){
                    puzzlePath = _path;
                }
                string originalFile = CachePath.TexturesCacheFile +"temp.jpg";
                // Any earlier temp.jpg is deleted before the chosen file is copied in.
                if (FileHandle.Exists(originalFile))
                {
                    FileHandle.DeleteFile(originalFile);
                }
                FileHandle.CopyFile(_path, originalFile);

                StartCoroutine(ReceiveImage());
            });
        }
    }
    private float GetScale(float width, float height)
    {
        float maxScaleW = limitWidth / width;
        float maxScaleH = limitHeight / height;
        // The smaller ratio wins so both sides fit: 1600 by 900 gives 0.5 and 0.667, so the scale
        // is 0.5 and the size 800 by 450. Smaller inputs are scaled up: 400 by 300 gives 2.
        return (maxScaleW > maxScaleH) ? maxScaleH : maxScaleW;
    }

    public void PhotoPickerSingleHandle(TakePhotoType _type ,Product _product = null)
    {
        curType = _type;
        product = _product;
        PhotoPickerSingle();
    }

    IEnumerator ReceiveSingleImage(string arg)
    {
        yield return new WaitForEndOfFrame();

        if (curType == TakePhotoType.ProductEdit)
        {
            App.instance.ReceiveProductImage(null, arg, product,true);
            product = null;
        }
        else
        {
            App.instance.ReceiveProductImage(null, arg, null, true);
        }
    }

    void CloseSelectImage()
    {
        MNP.HidePreloader();
    }

    public void PhotoPickerMultHandle(int type, int count, Product _product=null)
    {
        // mutType picks the handler in ReceiveMultImage: 0 sends the paths to App, 1 to the
        // UCCropPicture in the scene, and 2 to App as a product image, a new one when no product
        // was given.
        mutType = type;
        product = _product;
        PhotoPickerMult(count,1);
    }

    IEnumerator ReceiveMultImage(string arg)
    {
        yield return new WaitForEndOfFrame();

        if (mutType == 0)
        {
            App.instance.ReceiveProductImage(arg);
        }
        else if (mutType == 1)
        {
            UCCropPicture ucCropPicture = FindObjectOfType(typeof(UCCropPicture)) as UCCropPicture;
            ucCropPicture.MultHandle(arg);
        }
        else if (mutType == 2)
        {
            if (product == null)
            {
                App.instance.ReceiveProductImage(null, arg, null, true);
            }
            else
            {
                App.instance.ReceiveProductImage(null, arg, product, false);
                product = null;
            }
        }
    }

    public void SuggestionsImage(int count)
    {
        // Passes method 2, where PhotoPickerMultHandle passes 1.
        PhotoPickerMult(count, 2);
    }
    IEnumerator ReceiveSuggestionsImage(string arg)
    {
       
        yield return new WaitForEndOfFrame();
        // The result is dropped when no Suggestions component is in the scene.
        Suggestions _Suggestions = FindObjectOfType(typeof(Suggestions)) as Suggestions;
        if (_Suggestions!=null)
        {
            _Suggestions.Init(arg);
        }
        
    }
}
