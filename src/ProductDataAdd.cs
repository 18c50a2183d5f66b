/*
 * Fills one product tile from a Product record and wires its buttons to server actions. Init
 * writes the name and an "W*Hmm" size label, then branches on the inspector-set type. The system
 * branch offers buy or add-to-my-products. The product branch offers edit and delete. InitEx skips
 * that branch and also downloads the tile image through a TextureLoader that only it creates.
 * Server callbacks then update this tile and other scene objects found by type, such as
 * UCMyProduct and ProductManagerView.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProductDataAdd : MonoBehaviour {
    public UITexture image;
    public UILabel myname;
    public UILabel size;
    //system
    public UIButton buyButton;
    public UIButton addButton;
    public GameObject yitianjiaObj;
    public GameObject lockObj;
    //product
    public UIButton deleteButton;
    public UIButton editButton;
    public Product data;
    public enum DataType {
        system,
        product
    }
    public DataType type;

    private TextureLoader textureLoader;

    public void Init(Product _data) {
        data = _data;
        myname.text = data.Name;
        // A product 200 wide and 300 high shows "200*300mm".
        size.text = data.Width + "*" + data.Height + "mm";
        if (type == DataType.system) {
            InitSystem();
        } else {
            InitProduct();
        }
    }

    /// <summary>
    /// Always takes the product path whatever the type is set to, and builds textureLoader first
    /// because InitProductEx uses it.
    /// </summary>
    public void InitEx(Product _data) {
        data = _data;
        textureLoader = new TextureLoader(CachePath.TexturesCacheFile);
        myname.text = data.Name;
        size.text = data.Width + "*" + data.Height + "mm";
        InitProductEx();
    }

    /// <summary>
    /// Fits the texture inside a 460 by 460 area through Helper.AdaptiveImageWH, the same call the
    /// download callback makes.
    /// </summary>
    public void SetTexture(Texture2D t) {
        Helper.AdaptiveImageWH(image, t, 460f, 460f);
    }

    void InitProductEx() {
        if (data.IsAdded) {
            if (yitianjiaObj != null) {
                yitianjiaObj.SetActive(true);
            }
        }
        string url = data.ImageData;
        // Replaces the character just before the last '.' with "M", so "img/a_S.jpg" becomes
        // "img/a_M.jpg". The URL needs a '.' at index 1 or later, or Remove throws.
        string newimageData = url.Remove(url.LastIndexOf('.') - 1, 1).Insert(url.LastIndexOf('.') - 1, "M");
        textureLoader.DownTexture(newimageData, delegate (Texture2D t) {
            Helper.AdaptiveImageWH(image, t, 460f, 460f);
        });
    }

    void InitProduct() {
        if (data.IsAdded) {
            if (yitianjiaObj != null) {
                yitianjiaObj.SetActive(true);
            }
        }
        else {
            if (editButton != null) {
                editButton.gameObject.SetActive(true);
                // Set replaces any handler already on the button, while the delete button below
                // uses Add, which appends.
                EventDelegate.Set(editButton.onClick, delegate () {
                    PageManage.instance.LoadProductManager(PanelDisplayType.Hide);
                    PageManage.instance.LoadPublishProduct(PanelDisplayType.Show);
                    string url = data.ImageData;
                    // Switches the folder name and drops the character before the extension
                    // without inserting one, so "CropImage/a_S.jpg" becomes "RealImage/a.jpg".
                    url = url.Replace("CropImage","RealImage");
                    string newimageData = url.Remove(url.LastIndexOf('.') - 1, 1);
                    PageManage.instance.publishProduct.InitEx(image.mainTexture, new Rect(-1, 0,data.Width, data.Height),newimageData, data.IsSdImage == 1, "1", data);
                });
            }
        }

        if (deleteButton != null) {
            EventDelegate.Add(deleteButton.onClick, delegate () {
                DeleteProduct();
            });
        }
    }

    void DeleteProduct() {
        // The server delete runs only if the user confirms. On success, the scene's UCMyProduct is
        // asked to reload its list.
        MNP.ShowMultiMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice",Language.instance.language == LanguageType.Chinese ? "确定要删除该产品?":"Are you sure to delete this product?", delegate () {
            Server.DeleteProducts(data.ID.ToString(), delegate (ResultInfo<string> result) {
                UCMyProduct myProduct = FindObjectOfType<UCMyProduct>();
                myProduct.IsUpadteProductList();
            }, delegate (string fail) {
                MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", fail, "确定", null);
            });
        },null,"确定", "取消");
    }

    /// <summary>
    /// A locked item takes precedence over an added one, so a locked item never shows the added
    /// marker. The buy button opens the pay menu only when the language is Chinese.
    /// </summary>
    void InitSystem() {
        if (data.IsLocked) {
            lockObj.SetActive(true);
            buyButton.gameObject.SetActive(true);
            EventDelegate.Add(buyButton.onClick, delegate () {
                if (Language.instance.language == LanguageType.Chinese) {
                    PopPayView.lastPay = "SystemProduct";
                    PopPayView.LoadPayMenu();
                }
            });
        }
        else if (data.IsAdded) {
            yitianjiaObj.SetActive(true);
        }
        else {
            addButton.gameObject.SetActive(true);
            EventDelegate.Add(addButton.onClick, delegate () {
                AddToMyProduct();
            });
        }
    }

    /// <summary>
    /// On success the tile switches from the add button to the added marker. The product count is
    /// then refreshed from a fresh MyProducts query. The matching entry in Server.builtProducts is
    /// flagged as added so other views built from that list agree.
    /// </summary>
    void AddToMyProduct() {
        Server.MoveToMyProduct(data.ID.ToString(),delegate (ResultInfo<string> result) {
            yitianjiaObj.SetActive(true);
            addButton.gameObject.SetActive(false);
            ProductManagerView productManagerView = FindObjectOfType<ProductManagerView>();
            Server.MyProducts(string.Empty, 0, 0, 0, 0, delegate (ResultInfo<List<Product>> _result) {
                // The count shown is the length of the returned list.
                productManagerView.SetProductCount(_result.data.Count);
            }, delegate (string error) {
                MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", error, "确定", null);
            });
            // The product must be present in Server.builtProducts. Otherwise Find returns null and
            // setting IsAdded throws.
            Server.builtProducts.Find(m => {
                if (m.ID == data.ID) {
                    return true;
                }
                return false;
            }).IsAdded = true;
        }, delegate (string fail) {
            MNP.ShowRadioMessage(Language.instance.language == LanguageType.Chinese ? "提示" : "Notice", fail, "确定", null);
        });
    }
}
