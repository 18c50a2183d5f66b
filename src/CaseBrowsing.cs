/*
 * Drives a horizontal carousel of case items. Init takes the case list, sizes the parallel object
 * and button arrays, and starts a coroutine that spawns up to three picture items; further items
 * are created one step ahead as the user browses. The centered item (index) is scaled to 1, its
 * neighbors to 0.48 and items further out to 0, while the parent container slides 750 units per
 * step. Clicking a neighbor steps the carousel; clicking any other item fetches the case from the
 * server and either enters an edit scene or opens a large picture. The moving flag blocks input
 * while a slide runs and is cleared by that slide's completion callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using LitJson; 

public class CaseBrowsing : MonoBehaviour
{
    public Transform parent;

    /// <summary>
    /// Replaced by data.Count in Init; the arrays below are sized from it.
    /// </summary>
    private int counts=10;//产品个数
    private GameObject _obj;//单个产品
    private GameObject bigPic;

    /// <summary>
    /// Slots stay null until InitGameObject creates that item, so only the items browsed so far
    /// exist.
    /// </summary>
    private GameObject[] objs;//产品集合
    private UIButton[] objsButton;//产品集合按钮

    public GameObject deleteButton;
    /// <summary>
    /// Slot of the centered item: 0 when there is one item, and 1 as the starting value otherwise.
    /// </summary>
    private int index;//当前个数

    public int Index{get{return index;}}

    private List<SampleEx> data;
    /// <summary>
    /// Set by the left/right handlers and by EnterScene; only the ObjMoveTo completion callback
    /// clears it.
    /// </summary>
    private bool moving;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(List<SampleEx> _data)
    {
        ///获得数据
        data =_data;
        counts = data.Count;
        objs = new GameObject[counts];
        objsButton = new UIButton[counts];

        // With an empty list no items are spawned, but the delete button is still wired.
        if (objs.Length != 0)
        {
            ///初始化游戏对象
            StartCoroutine(WaitInitObj());
        }
        RegisterEvent();
    }

    void RegisterEvent()
    {
        UIEventListener.Get(deleteButton).onClick += delegate(GameObject go)
        {
            OndeleteButton();
        }; 
    }

    void RemoveEvent()
    {
    }

    /// <summary>
    /// 查看分享历史
    /// </summary>
    void OnSharedHistoryButton()
    {
        var prefab = new ResourceLocal("Prefabs/MyCase/common").Load<GameObject>("History");
        prefab = Instantiate(prefab);
        prefab.transform.parent = this.gameObject.transform.parent;
        prefab.transform.localPosition = Vector3.zero;
        prefab.transform.localScale = Vector3.one;

        CaseHistroy go = prefab.GetComponent<CaseHistroy>();
        // Opens the history for the currently centered case.
        go.Init(data[index].ID);
    }

    void OnDestroy()
    {
       RemoveEvent();
    }
    /// <summary>
    /// 删除案例
    /// </summary>
    void OndeleteButton()
    {
        // Deletion always targets the centered case; on success the CaseViewEx found in the scene
        // is asked to refresh its list.
        MNP.ShowMultiMessage(Language.instance.language == LanguageType.Chinese?"提示":"Notice", Language.instance.language == LanguageType.Chinese?"确定要删除该案例?":"Are you sure to delete this case?", delegate()
        {
            ///确定要删除方案?
            Server.DeleteSamples(data[index].ID.ToString(), delegate(ResultInfo<string> result)
            {
                CaseViewEx exam = UnityEngine.Object.FindObjectOfType<CaseViewEx>();
                exam.IsUpadteProductList();
                
            }, delegate(string fail)
            {
                MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese?"提示":"Notice", Language.instance.language == LanguageType.Chinese?"删除案例失败!":"Delete case failed!", "确定", null);
            });
        }, null, "确定", "取消");
    }

    /// <summary>
    /// 延迟初始化方法
    /// </summary>
    IEnumerator WaitInitObj()
    {
        // With one item, item 0 sits at x -750, so the parent slides +750 to bring it to the
        // center.
        if (counts == 1)
        {
            index = 0;
            objs[0] = InitGameObject("0", 0);
            ObjScalTo(0, 1);
            ObjMoveTo(false);
        }
        else
        {
            SetbuttonAlpha(true);
            index = 1;
            // Items sit at -750, 0 and 750, so item 1 is already centered without moving. Example:
            // counts 5 creates items 0–2, counts 2 creates items 0–1, each appearing 0.2 s after
            // the previous one.
            for (int i = 0; i < (counts >= 3 ? 3 : counts); i++)
            {
                objs[i] = InitGameObject(i.ToString(), i);
                ObjScalTo(i, index == i ? 1 : 0.48f);
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    /// <summary>
    /// 游戏对象大小变化
    /// </summary>
    void ObjScalTo(int inde, float to)
    {
        Motion_UpdateDelegate _dele = delegate(object myvalue)
        {
            // The object may be destroyed while the tween is still running, so each frame checks
            // it first.
            if (objs[inde] != null)
            {
                objs[inde].transform.localScale = (Vector3)myvalue;
            }
        };
        FMAnimation.Motion_Update(objs[inde].transform.localScale, new Vector3(to, to, to), 0.5f, EaseType.Linear, _dele);
    }

    /// <summary>
    /// 游戏对象左右移动
    /// </summary>
    void ObjMoveTo(bool isNext)
    {
        // The step of 750 matches the spacing InitGameObject uses between items.
        float toX = isNext ? (parent.localPosition.x - 750) : (parent.localPosition.x + 750);
        Motion_UpdateDelegate _dele = delegate(object myvalue)
        {
            parent.localPosition = (Vector3)myvalue;
        };
        Motion_CompleteDelegate _eleComple = delegate()
        {
            moving = false;
            SetbuttonAlpha(true);
        };

        FMAnimation.Motion_Update(parent.localPosition,new Vector3(toX,0,0), 0.5f, EaseType.Linear, _dele, _eleComple);
    }

    /// <summary>
    /// 初始化游戏对象
    /// </summary>
    GameObject InitGameObject(string nam,int inde)
    {
        if (objs[inde] == null)
        {
            var _Prefab = new ResourceLocal("Prefabs/MyCase/common").Load<GameObject>("Picture");

            objs[inde] = GameObject.Instantiate(_Prefab);

            objs[inde].transform.parent = parent;
            // x = -750 + 750 * inde, so item 0 is at -750 and item 3 at 1500; the scale starts at
            // zero so ObjScalTo can grow it.
            objs[inde].transform.localPosition = new Vector3(-750 + 750 * inde,0,0);
            objs[inde].transform.localScale = Vector3.zero;
            objs[inde].name = nam;
            objsButton[inde] = objs[inde].transform.FindChild("bg").GetComponent<UIButton>();

            // inde is captured per call, so each button reports its own slot.
            EventDelegate.Add(objsButton[inde].onClick, delegate()
            {
                ButtondOnClick(inde);
            });
            SetItemData(inde);
            return objs[inde];
        }
        else
        {
            // An existing item is reused, but its data is reassigned.
            SetItemData(inde);
            return objs[inde];
        }

    }

    /// <summary>
    /// 赋值
    /// </summary>
    void SetItemData(int inde)
    {
        objs[inde].GetComponent<CaseViewSetData>().Init(data[inde], new Vector2(1000,750));
    }

    /// <summary>
    /// 方案预览事件
    /// </summary>
    void ButtondOnClick(int inde)
    {
        if(moving)return;
        
        // Clicking the right or left neighbor steps the carousel; any other item, such as the
        // centered one, opens the case.
        if (inde == index + 1)
        {
            RightButton_onClick();
        }
        else if (inde == index - 1)
        {
            LeftButton_onClick();
        }
        else
        {
            int id = data[inde].ID ;
            Server.SampleInfo(data[inde].ID, delegate(ResultInfo<string> result)
            {
                ExampleScene exampleScene = LitJson.JsonMapper.ToObject<ExampleScene>(result.data);
                if(exampleScene != null)
                {
                    // The case ID from the list is written onto the deserialized scene object.
                    exampleScene.id = id;
                }
                // A SceneId of -1 or a null result shows the large picture of the centered item
                // rather than entering a scene.
                if (exampleScene != null && data[inde].SceneId != -1)
                {
                    EnterScene(exampleScene);
                }else{
                    PageManage.instance.LoadCaseBigPic(objs[index].GetComponent<UITexture>().mainTexture, data[index]);
                }
            }, delegate(string fail)
            {
                MNP.ShowMultiMessage("提示", "获取案例铺贴信息失败", () => { }, () => { }, "确定", "取消");
            });
        }
    }

    /// <summary>
    /// 进入指定编辑场景2
    /// </summary>
    public void EnterScene(ExampleScene exampleScene)
    {
        bool isChinese = Language.instance.language == LanguageType.Chinese;
        
        SceneInfo sceneInfo = exampleScene.sceneInfo;
        // Locked scenes open the pay menu only in Chinese; in other languages the method just
        // returns.
        if (sceneInfo.IsLocked)
        {
            Debug.Log("请先解锁！");
            if (isChinese)
            {
                PopPayView.lastPay = "SceneMenu";
                PopPayView.LoadPayMenu();
            }

            return;
        }
        string url;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            url = sceneInfo.UrlIos;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            url = sceneInfo.UrlAndroid;
        }
        else
        {
            url = sceneInfo.UrlPc;
        }

        // Takes the text after the last '/': ".../a/b.png" gives "b.png"; with no '/', LastIndexOf
        // returns -1 and the whole url is kept.
        int index2 = url.LastIndexOf('/');
        string fileName = url.Substring(index2 + 1, url.Length - index2 - 1);

        // The scene file must already be in the textures cache; nothing is downloaded here.
        bool exists = FileHandle.Exists(CachePath.TexturesCacheFile + fileName);
        if (!exists)
        {
            MNP.ShowRadioMessage(isChinese ? "提示":"Notice", isChinese?"请先下载文件！":"Please download the file first！", "确定", null);

            return;
        }

            // Blocks further carousel clicks while the view switches to the scene menu.
            moving = true;
            WebLoadManage.Instance.ClearHistory();
			DiyParameter.reNew = true;

			DiyParameter.exampleScene = exampleScene;
			PageManage.instance.LoadCaseView(PanelDisplayType.Hide);
			PageManage.instance.LoadSceneMenu(PanelDisplayType.Show);
			WebLoadManage.Instance.ReceiveMessage(sceneInfo);
    }

    /// <summary>
    /// 左侧按钮
    /// </summary>
    public void LeftButton_onClick()
    {
        // Already at the first item.
        if (index == 0) return;
        if (moving) return;
        moving = true;
        PreBrowsing();     
        SetbuttonAlpha(false);
    }

    /// <summary>
    /// 右侧按钮
    /// </summary>
    public void RightButton_onClick()
    {
        // Already at the last item.
        if (index == counts - 1) return;
        if (moving) return;
        moving = true;
        NextBrowsing();    
        SetbuttonAlpha(false);
    }

    void SetbuttonAlpha(bool isTrue)
    {
        // The delete button is hidden during a slide, then re-shown and faded from alpha 0 to 1.
        deleteButton.gameObject.SetActive(isTrue);
        if (!isTrue) return;
        Motion_UpdateDelegate _dele = delegate(object myvalue)
        {
            deleteButton.GetComponent<UISprite>().color = new Color(1, 1, 1, (float)myvalue);
        };
        FMAnimation.Motion_Update(0, 1, 0.5f, EaseType.Linear, _dele);
    }

    /// <summary>
    /// 下一页
    /// </summary>
    void NextBrowsing()
    {
        Debug.Log("下一页");
        ObjMoveTo(true);
        // These tweens use the old index. Example: index 1 of 5 shrinks item 1 to 0.48, grows item
        // 2 to 1, hides item 0, then index becomes 2.
        ObjScalTo(index, 0.48f);
        ObjScalTo(index + 1, 1);
        if (index > 0) ObjScalTo(index - 1, 0);
        index++;
        // Creates the next item (item 3 in the example) at 0.48 only if one exists beyond the new
        // center.
        if (index < counts - 1)
        {
                objs[index + 1] = InitGameObject((index + 1).ToString(), (index + 1));
            ObjScalTo(index + 1, 0.48f);
        }
        // Refreshes the data of the old and new centered items after the step.
        SetItemData(index - 1);
        SetItemData(index);
    }

    /// <summary>
    /// 上一页
    /// </summary>
    void PreBrowsing()
    {
        Debug.Log("上一页");
        ObjMoveTo(false);
        ObjScalTo(index, 0.48f);
        ObjScalTo(index - 1, 1);
        // Mirror of NextBrowsing: the item on the far right is hidden, guarded by the upper bound.
        if (index < counts - 1) ObjScalTo(index + 1, 0);
        index--;
        if (index > 0)
        {
            // Going back, the left neighbor was usually created earlier, so InitGameObject reuses
            // it.
            objs[index - 1] = InitGameObject((index - 1).ToString(), (index - 1));
            ObjScalTo(index - 1, 0.48f);
        }
        SetItemData(index + 1);
        SetItemData(index);
    }
}
