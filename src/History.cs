/*
 * Keeps a short list of recently applied products for each scene and plane, and saves it through
 * LocalFile. Entries are keyed as 'sceneId-planeId', so scene 3, plane 7 uses '3-7'. hisMessage is
 * static and stays null until a History component's Awake loads it, so the static methods need
 * that to have run.
 */
using System.Collections.Generic;
using UnityEngine;

public class History : MonoBehaviour
{
    /// <summary>
    /// 历史消息列表
    /// </summary>
    public static List<HistoryMsg> hisMessage;

    public void Awake()
    {
        hisMessage = LocalFile.GetHistoryInfo();
    }

    /// <summary>
    /// 清除当前组合
    /// </summary>
    public static void ClearHistory()
    {
        hisMessage = new List<HistoryMsg>();
    }

    /// <summary>
    /// 根据场景Id及平面Id,找到对应的历史记录
    /// </summary>
    /// <param name="sceneId"></param>
    /// <param name="planeId"></param>
    /// <returns></returns>
    public static List<Product> GetProductsByScene(int sceneId, int planeId)
    {
        string _key = sceneId + "-" + planeId;
        List<Product> _products = new List<Product>();
        // A missing key gets an empty entry that is returned by reference. It is added only in
        // memory and is written out the next time AddTile saves.
        var his = hisMessage.Find(m => m.key == _key);
        if (his != null)
        {
            _products = his.productlist;
        }
        else
        {
            _products = new List<Product>();
            hisMessage.Add(new HistoryMsg()
            {
                key = _key,
                productlist = _products
            });
        }

        return _products;
    }

    public static bool AddTile(int sceneId, int planeId, Product[] tiledata)
    {
        string _key = sceneId + "-" + planeId;
        bool alter = false;
        var his = hisMessage.Find(m => m.key == _key);
        if (his != null)
        {
            for (int i = 0; i < tiledata.Length; i++)
            {
                if (tiledata[i] != null)
                {
                    // Products are matched by ImageData, so an image that is already listed is
                    // skipped.
                    var pro = his.productlist.Find(m => m.ImageData == tiledata[i].ImageData);
                    if (pro == null)
                    {
                        // New products go to the front, and the list is cut to four by dropping
                        // index 4: [a,b,c,d] plus e becomes [e,a,b,c]. Within one call, the last
                        // new tile ends up first.
                        his.productlist.Insert(0, tiledata[i]);
                        if (his.productlist.Count > 4)
                        {
                            //删除超过4张的记录
                            his.productlist.RemoveAt(4);
                        }
                        alter = true;
                    }
                }
            }
            OnSaveData();
            return alter;
        }
        else
        {
            // A new entry keeps every distinct non-null tile with no limit of four. The method
            // returns true even if every tile was null.
            List<Product> prlist = new List<Product>();
            for (int i = 0; i < tiledata.Length; i++)
            {
                if (tiledata[i] != null && prlist.Find(m => m.ImageData == tiledata[i].ImageData) == null)
                {
                    prlist.Add(tiledata[i]);
                }
            }

            hisMessage.Add(new HistoryMsg()
            {
                key = _key,
                productlist = prlist
            });
            OnSaveData();

            return true;
        }
    }

    /// <summary>
    /// 保存
    /// </summary>
    static void OnSaveData()
    {
        LocalFile.SaveHistoryInfo(hisMessage);
    }
}
