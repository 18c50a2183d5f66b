/*
 * Shows the current history products as a two-column grid of clickable thumbnails. Awake registers
 * the static instance and loads the HistoryItem prefab. Each Init destroys the previous buttons,
 * builds one per product from DiyParameter.GetHistoryProduct, and downloads each image
 * asynchronously.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarkPanel : MonoBehaviour
{
    public static MarkPanel instance;

    // 组成历史UIButton
    private UIButton[] itemsButton;             

    // 贴图
    private TextureLoader textureLoader;       

    // 当前场景历史组成
    private List<Product> hisProducts;

    // 被实例化的对象
    private GameObject obj;                    
    
    void Awake()
    {
        instance = this;

        obj = new ResourceLocal("UI/UC/History").Load<GameObject>("HistoryItem");

        if (textureLoader == null)
        {
            textureLoader = new TextureLoader(CachePath.TexturesCacheFile);
        }
    }

    /// <summary>
    /// 初始化历史信息
    /// </summary>
    public void Init()
    {
        if (itemsButton != null)
        {
            for (int i = 0; i < itemsButton.Length; i++)
            {
                UnityEngine.Object.Destroy(itemsButton[i].gameObject);
            }
        }
        itemsButton = null;

        hisProducts = DiyParameter.GetHistoryProduct();
        int count = hisProducts.Count;
        if (textureLoader == null)
        {
            textureLoader = new TextureLoader(CachePath.TexturesCacheFile);
        }
        if (hisProducts.Count != 0)
        {
            itemsButton = new UIButton[count];
        }
        for (int i = 0; i < count; i++)
        {
            GameObject item = UnityEngine.Object.Instantiate(obj);
            item.transform.name = i.ToString();
            item.transform.parent = transform;
            // Columns sit at x = 60 and 220, and rows step down by 160, so item 3 is at (220,
            // -160).
            item.transform.localPosition = new Vector3(60 + 160 * (i % 2), -(160 * (i / 2)), 0f);
            item.transform.localScale = Vector3.one;

            itemsButton[i] = item.GetComponent<UIButton>();
            var _cnt = i;
            // The click handler is attached only after the image downloads, so a thumbnail does
            // nothing until then. A tap passes that texture and its product to PutieMenu.
            textureLoader.DownTexture(hisProducts[_cnt].ImageData, (t =>
            {
                itemsButton[_cnt].transform.FindChild("Texture").transform.GetComponent<UITexture>().mainTexture = t;

                EventDelegate.Set(itemsButton[_cnt].onClick, () =>
                {
                    PutieMenu.instance.SetIconImage(t, hisProducts[_cnt]);
                });
            }));
        }
    }
}
