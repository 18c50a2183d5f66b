/*
 * Shows one category entry whose label uses the current language's name. Selection is shown by
 * swapping the background sprite between "class1" with a white label and "class0" with a brown
 * label. It can be set through Selected or flipped with ChangeSelect.
 */
using UnityEngine;

public class UCCategorie : MonoBehaviour {
    public Categories categories;
    public UISprite sprite;
    public UILabel label;
    bool selected;

    public bool Selected {
        get {
            return selected;
        }
        // Applies the visuals before storing the flag, so setting the same value again still
        // repaints the sprite and label.
        set {
            if (value) {
                sprite.spriteName="class1";
                label.color=new Color32(255, 255, 255, 255);
            } else {
                sprite.spriteName="class0";
                label.color=new Color32(96, 46, 19, 255);
            }
            selected=value;
        }
    }

    /// <summary>
    /// Sets only the text and the unselected brown colour. The sprite and the selected flag keep
    /// their prior state.
    /// </summary>
    public void Init(Categories categories) {
        this.categories=categories;
        bool isChinese = Language.instance.language == LanguageType.Chinese;
        label.text=isChinese? categories.IndCategoryCnName: categories.IndCategoryEnName;
        label.color=new Color32(96, 46, 19, 255);
    }

    /// <summary>
    /// Flips the flag and applies the same visuals as the Selected setter.
    /// </summary>
    public void ChangeSelect() {
        selected=!selected;
        if (selected) {
            sprite.spriteName="class1";
            label.color=new Color32(255, 255, 255, 255);
        } else {
            sprite.spriteName="class0";
            label.color=new Color32(96, 46, 19, 255);
        }
    }
}
