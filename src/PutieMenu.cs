/*
 * Runs the tile-layout panel where the user fills one or two image slots with products and tunes
 * the paving options in collapsible groups. The slot contents live in two parallel arrays, images
 * and products, which every slot change writes into DiyParameter before calling
 * DiyParameter.GenerateTile. Single mode keeps only slot 0 and hides the second slot and the
 * change button, while mixed mode shows both slots and enables expand group 3. Choosing a product
 * with IsSlab equal to 1 enters a "Big" state that disables all four expand groups and the double
 * button, and choosing a non-slab product afterwards leaves it. Start must run before any other
 * method, because it allocates the slot arrays and wires every button.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;


public class PutieMenu : UCView
{
    /// <summary>
    /// Set in Start, so it holds the most recently started panel.
    /// </summary>
    public static PutieMenu instance;

    public List<UCExpand> expandList;

    public UIButton singleBtn;
    public UIButton doubleBtn;
    public UIButton changeBtn;
    /// <summary>
    /// Slot 0 and slot 1 of the layout; products[i] always belongs with images[i], so every move or
    /// swap below changes both arrays in step.
    /// </summary>
    public Texture2D[] images;
    public Product[] products;
    /// <summary>
    /// Slot the next SetIconImage writes to; the two image buttons set it, and ClickSingle resets
    /// it to 0.
    /// </summary>
    private int imageIndex;
    public UIButton firstImgBtn;
    public UIButton secondImgBtn;
    public UITexture uiTexture;
    /// <summary>
    /// True while the last product passed to SetIconImage had IsSlab equal to 1; SetIconImage
    /// compares it with the next product to detect leaving slab mode.
    /// </summary>
    public bool isSlab;

    public UIButton aplayBtn;

     /// <summary>
     /// Index of the expand group currently open, or -1 when none is open.
     /// </summary>
     int buttonIndex = -1;

   public   override void Start()
    {
        base.Start();
        instance = this;
        // Must be allocated before InitSingle below, because ClickSingle reads and writes both
        // slots.
        images = new Texture2D[2];
        products = new Product[2];
        for (int i = 0; i < this.expandList.Count; i++)
        {
            UIButton curBtn = this.expandList[i].button;
            // Each delegate needs its own copy of the loop counter, otherwise the group clicks
            // would not each get their own index.
            int index = i;
            EventDelegate.Set(curBtn.onClick, delegate()
            {
                this.GroupButton_OnClick(index);  
            });
            UIButton backBtn = this.expandList[i].backBtn;
            EventDelegate.Set(backBtn.onClick, delegate()
            {
                // Collapsing through the back button also clears the open index and the animation
                // lock, so the next group click is not ignored.
                this.expandList[index].ShowHide(false,delegate()
                {
                    buttonIndex = -1;
                    moving = false;
                });
            });

        }

        EventDelegate.Set(firstImgBtn.onClick, delegate()
        {
            this.imageIndex = 0;
            // The slot is chosen here before handing off, so the product picked in the tile view
            // lands in that slot through SetIconImage.
            UCDIYMenu.instance.PutieToTileView(0);
        });

        EventDelegate.Set(secondImgBtn.onClick, delegate()
        {
            this.imageIndex = 1;
            UCDIYMenu.instance.PutieToTileView(1);
        });

        EventDelegate.Set(aplayBtn.onClick, delegate()
        {
            DiyParameter.AplayPlane(true, null);
        });

        InitSingle();

    }

    public void InitSingle()
    {
        EventDelegate.Set(singleBtn.onClick, delegate()
        {
            ClickSingle();
        });

        EventDelegate.Set(doubleBtn.onClick, delegate()
        {
            ClickDouble();
        });

        // ClickSingle returns at once when DiyParameter.mixed is already false, so the highlight
        // is also set by hand below for that case.
        ClickSingle();


        singleBtn.transform.FindChild("select").GetComponent<UISprite>().enabled = true;
        doubleBtn.transform.FindChild("select").GetComponent<UISprite>().enabled = false;

        singleBtn.transform.FindChild("label").GetComponent<UILabel>().color = new Color32(4, 90, 170, 255);
        doubleBtn.transform.FindChild("label").GetComponent<UILabel>().color = new Color32(0, 0, 0, 255);

        EventDelegate.Set(changeBtn.onClick, delegate()
        {
            ChangeData();
        });
    }

    public void InitParamet(string[] args)
    {
        // Each argument goes to the expand group at the same position, so args may not have more
        // entries than expandList.
        for (int i = 0; i < args.Length; i++)
        {
            this.expandList[i].SetDefaultValue(args[i]);
        }
    }

    public void SetImage(Texture _image)
    {
        if(_image == null)
        {
            uiTexture.mainTexture = null;
            return;
        }
        // The texture must be a Texture2D or the cast throws; it is fitted into a 520 by 520 box
        // on the preview.
        Helper.AdaptiveImageWH(uiTexture, (Texture2D)_image, 520, 520);
    }


    public void BigEnter()
    {
        MonoBehave.UnloadUnusedAssets();

        // Requires at least four expand groups; an open group among them is collapsed by
        // SetExpandEnable.
        for (int i = 0; i < 4; i++)
        {
            SetExpandEnable(i, false);
        }

        // Slab mode keeps a single slot, so mixed mode is left first, which also clears slot 1 and
        // resets imageIndex to 0.
        if (DiyParameter.mixed)
        {
            ClickSingle();
        }
        doubleBtn.transform.FindChild("label").GetComponent<UILabel>().color = new Color32(46, 30, 16, 120);

        doubleBtn.isEnabled = false;

        UCZhengpu.instance.ShowHide(false);
    }

    public void BigExit()
    {
        for (int i = 0; i < 3; i++)
        {
            SetExpandEnable(i, true);
        }
        // Group 3 belongs to mixed mode only, so it comes back only when two slots are in use.
        if (DiyParameter.mixed)
        {
            SetExpandEnable(3, true);
        }
        else
        {
            SetExpandEnable(3, false);
        }

        UCZhengpu.instance.SetDefaultValue("0");


        doubleBtn.transform.FindChild("label").GetComponent<UILabel>().color = new Color32(0, 0, 0, 255);
        doubleBtn.isEnabled = true;
    }

    /// <summary>
    /// Both arrays need at least two entries. Two textures select mixed mode, anything less selects
    /// single mode; the mode switch runs on the old slots before they are replaced by fresh arrays
    /// built from the arguments.
    /// </summary>
    public void AutoSetIconImage(Texture2D[] _tex, Product[] _product)
    {
        if (_tex[0] != null && _tex[1] != null)
        {
            ClickDouble();
            this.firstImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = _tex[0];
            this.secondImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = _tex[1];
        }
        else
        {
            ClickSingle();
            if (_tex[0] != null)
            {
                this.firstImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = _tex[0];
            }
            else
            {
                this.firstImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = null;
            }

            if(_tex[1] != null)
            {
                this.secondImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = _tex[1];
            }
            else
            {
                this.secondImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = null;
            }
        }
        // New arrays are created here, so DiyParameter is handed the new references right after.
        this.images = new Texture2D[] { _tex[0], _tex[1] };
        this.products = new Product[] { _product[0], _product[1] };

        DiyParameter.images = images;
        DiyParameter.products = products;
        DiyParameter.GenerateTile();
    }

    public void SetIconImage(Texture2D tex, Product product)
    {
        // An empty slot 0 is filled first; for example, with slot 0 empty and imageIndex 1, the
        // texture goes to slot 0.
        if (images[0] == null) imageIndex = 0;
        bool slab = product.IsSlab == 1;

        // Going from a slab to a non-slab product restores the groups and the double button before
        // the slot is written.
        if(isSlab && !slab)
        {
            BigExit();
        }

        isSlab = slab;

        if (!isSlab)
        {
            images[imageIndex] = tex;
            products[imageIndex] = product;
            if (imageIndex == 0)
            {
                this.firstImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = tex;
            }
            else
            {
                this.secondImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = tex;
            }

            DiyParameter.images = images;
            DiyParameter.products = products;
            DiyParameter.GenerateTile();
        }
        else
        {
            // BigEnter runs before the slot write: if mixed was on, it resets imageIndex to 0 and
            // clears slot 1, so the slab always lands in slot 0 and only the preview and
            // DiyParameter.texture are updated, with no GenerateTile call.
            BigEnter();
            images[imageIndex] = tex;
            products[imageIndex] = product;
            if (imageIndex == 0)
            {
                this.firstImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = tex;
            }
            else
            {
                this.secondImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = tex;
            }
            SetImage(tex);
            DiyParameter.texture = tex;

        }

    }

    /// <summary>
    /// Switches to one slot. The guard makes repeated calls do nothing, and OnDestroy sets mixed to
    /// true so that the next panel's startup call runs in full.
    /// </summary>
    public void ClickSingle()
    {
        if (!DiyParameter.mixed)
            return;
        DiyParameter.mixed = false;
        imageIndex = 0;
        singleBtn.transform.FindChild("select").GetComponent<UISprite>().enabled = true;
        doubleBtn.transform.FindChild("select").GetComponent<UISprite>().enabled = false;

        singleBtn.transform.FindChild("label").GetComponent<UILabel>().color = new Color32(4, 90, 170, 255);
        doubleBtn.transform.FindChild("label").GetComponent<UILabel>().color = new Color32(0, 0, 0, 255);

        TweenAlpha.Begin(this.changeBtn.gameObject, 0.1f, 0);
        TweenAlpha.Begin(this.secondImgBtn.gameObject, 0.1f, 0);
        TweenPosition.Begin(this.firstImgBtn.gameObject, 0.2f, new Vector3(-465, 145, 0));
        // With slot 0 empty and slot 1 filled, the content of slot 1 moves down so it is not lost
        // when slot 1 is cleared below.
        if (images[0] == null && images[1] != null)
        {
            Debug.Log("first");
            images[0] = images[1];
            products[0] = products[1];
            Texture textureTemp = this.secondImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture;
            this.firstImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = textureTemp;
        }
        this.secondImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = null;
        images[1] = null;
        products[1] = null;
        SetExpandEnable(3, false);
        DiyParameter.images = images;
        DiyParameter.products = products;
        DiyParameter.GenerateTile();
    }

    /// <summary>
    /// Switches to two slots without touching imageIndex or the slot contents; the guard makes
    /// repeated calls do nothing.
    /// </summary>
    public void ClickDouble()
    {
        if (DiyParameter.mixed)
            return;
        DiyParameter.mixed = true;
        singleBtn.transform.FindChild("select").GetComponent<UISprite>().enabled = false;
        doubleBtn.transform.FindChild("select").GetComponent<UISprite>().enabled = true;

        singleBtn.transform.FindChild("label").GetComponent<UILabel>().color = new Color32(0, 0, 0, 255);
        doubleBtn.transform.FindChild("label").GetComponent<UILabel>().color = new Color32(4, 90, 170, 255);


        TweenAlpha.Begin(this.changeBtn.gameObject, 0.1f, 1);
        TweenAlpha.Begin(this.secondImgBtn.gameObject, 0.1f, 1);
        TweenPosition.Begin(this.firstImgBtn.gameObject, 0.2f, new Vector3(-615, 145, 0));

        SetExpandEnable(3, true);

        DiyParameter.images = images;
        DiyParameter.products = products;
        DiyParameter.GenerateTile();
    }

    /// <summary>
    /// An open group that is being disabled is collapsed first, so it does not stay expanded behind
    /// a disabled button.
    /// </summary>
    public void SetExpandEnable(int index,bool enable)
    {
        if (expandList[index] == null)
            return;
        if(expandList[index].show && !enable)
        {
            expandList[index].ShowHide(enable, () => { });
        }
        expandList[index].button.isEnabled = enable;
        expandList[index].SetButtonEnable(enable);
    }

    public void ChangeData()
    {
        if (!DiyParameter.mixed)
            return;
        // Works only in mixed mode and does nothing when both slots are empty.
        if (images[0] == null && products[0] == null && images[1] == null && products[1] == null)
            return;
        // One filled slot moves across and two filled slots swap; for example, images [A, null]
        // become [null, A], and [A, B] become [B, A]. The thumbnails follow the arrays.
        if (this.images[1] == null && products[1] == null )
        {
            images[1] = images[0];
            images[0] = null;
            products[1] = products[0];
            products[0] = null;
            Texture textureTemp = this.firstImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture;
            this.secondImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = textureTemp;
            this.firstImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = null;
        }
        else if(this.images[0] == null && products[0] == null)
        {
            images[0] = images[1];
            images[1] = null;
            products[0] = products[1];
            products[1] = null;

            Texture textureTemp = this.secondImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture;
            this.firstImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = textureTemp;
            this.secondImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = null;
        }
        else
        {
            Texture2D imageTemp = images[0];
            images[0] = images[1];
            images[1] = imageTemp;

            Product productTemp = products[0];
            products[0] = products[1];
            products[1] = productTemp;

            Texture textureTemp = this.firstImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture;
            Texture textureTemp2 = this.secondImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture;
            this.firstImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = textureTemp2;
            this.secondImgBtn.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = textureTemp;
        }
        Debug.Log((images[0] == null)+ "," + (images[1] == null));

        DiyParameter.images = images;
        DiyParameter.products = products;
        DiyParameter.GenerateTile();
    }



    /// <summary>
    /// Set while a group expands or collapses, so clicks during the animation are ignored; the
    /// ShowHide callback clears it.
    /// </summary>
    bool moving;
    public void GroupButton_OnClick(int _index)
    {

        if (moving)
            return;


        moving = true;
        // Clicking the open group again closes it and leaves no group open.
        if (buttonIndex == _index)
        {
            expandList[buttonIndex].gameObject.transform.FindChild("light").transform.GetComponent<UISprite>().color = new Color(225f / 255, 200f / 255, 150f / 255, 0);
            buttonIndex = -1;
        }
        else
        {
            // Any other open group is closed at once, without animation, by flattening its panel
            // to zero height.
            if(buttonIndex != -1)
            {
                expandList[buttonIndex].expandPlane.transform.localScale = new Vector3(1, 0, 1);
                this.expandList[buttonIndex].show = false;
                this.expandList[buttonIndex].SetButton(false);
                expandList[buttonIndex].button.gameObject.transform.FindChild("light").transform.GetComponent<UISprite>().color = new Color(225f / 255, 200f / 255, 150f / 255, 0);
            }
            buttonIndex = _index;
            expandList[buttonIndex].button.gameObject.transform.FindChild("light").transform.GetComponent<UISprite>().color = new Color(225f / 255, 200f / 255, 150f / 255, 1);
        }

        // Shows the group when it became the open one and hides it when it was just toggled off.
        this.expandList[_index].ShowHide(buttonIndex == _index, () =>
         {
             moving = false;
         });
    }


    /// <summary>
    /// Sets the paving style, reinitialises the dependent panels, and takes the first horizontal
    /// and vertical cutting counts of that style as the new defaults, so each style needs at least
    /// one of each.
    /// </summary>
    public void JiagongChange(int _index)
    {
        DiyParameter.putieIndex = _index;
        UCQiezhuang.instance.ReInit(_index);
        UCHunpu.instance.ReInit(_index);
        DiyParameter.horNum = UCQiezhuang.instance.pavingStyles[_index].horCuttings[0].count;
        DiyParameter.verNum = UCQiezhuang.instance.pavingStyles[_index].verCuttings[0].count;
        DiyParameter.GenerateTile();
    }

    public void QiezhuangChange(int _hNum, int _vNum)
    {
        // Each of these setters writes its values into DiyParameter and regenerates the tile at
        // once.
        DiyParameter.horNum = _hNum;
        DiyParameter.verNum = _vNum;
        DiyParameter.GenerateTile();
    }

    public void GoufengChange(int _space, Color color)
    {
        DiyParameter.space = _space;
        DiyParameter.color = color;
        DiyParameter.GenerateTile();
    }

    public void HunpuChange(int _index)
    {
        DiyParameter.hunpuIndex = _index;
        DiyParameter.GenerateTile();
    }

    #region AnimShow
    public override void ShowPanel(System.Action complete = null)
    {
        base.ShowPanel(complete);
        // Fades the panel in from alpha 0 to 1, and the hide below fades it from 1 to 0.
        this.StartTweenerAlpha(UITweener.Style.Once, 0, 1, 0.6f, 0.1f, null);
    }

    public override void HidePanel(System.Action complete = null)
    {
        base.HidePanel(complete);
        this.StartTweenerAlpha(UITweener.Style.Once, 1, 0, 0.5f, 0.1f, null);
    }
    #endregion

    protected override void OnDestroy()
    {
        // Leaves mixed set to true, so the next panel's initial ClickSingle passes its guard and
        // resets the slots and buttons.
        DiyParameter.mixed = true;
    }
}
