/*
 * Shows the three strings passed to Init in its mobile, name and data labels.
 */
using UnityEngine;

public class UCSubUser : MonoBehaviour {

    public UILabel mobileLabel;
    public UILabel nameLabel;
    public UILabel dataLabel;

    public void Init(string mobile, string name, string data)
    {
        mobileLabel.text = mobile;
        nameLabel.text = name;
        dataLabel.text = data;
    }
}
