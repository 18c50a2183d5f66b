/*
 * Fades its object in and shows title and progress text. SetProgress may be called before Start,
 * in which case it stores the strings, and Start applies them once the labels are found.
 */
using UnityEngine;

public class UCProgress : MonoBehaviour 
{
    private UILabel title,progress;
    private string titleContent=string.Empty,progressContent=string.Empty;
	void Start () 
    {
        title = transform.FindChild("title").GetComponent<UILabel>();
        progress = transform.FindChild("progress").GetComponent<UILabel>();
        TweenAlpha.Begin(gameObject, 0.3f, 1);
        SetProgress(progressContent,titleContent);
	}

    public void SetProgress(string progressStr, string titleStr="")
    {
        if (progress==null||title==null)
        {
            titleContent = titleStr;
            progressContent = progressStr;
        }
        else
        {
            progress.text = progressStr;
            title.text = titleStr;
        }
    
    }




}
