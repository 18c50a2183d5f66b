/*
 * Fills an NGUI popup list with country names and selects the first one.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGUIPopList : NGUITweener
{
    UIPopupList popList;
    public List<Country> countrys;
    public Country currentCountry { get { return countrys == null ? null : countrys.Find(c => c.Name == popList.value); } }
    public void Init(List<Country> _countrys)
    {
        countrys = _countrys;
        popList = gameObject.GetComponent<UIPopupList>();
        for (int i = 0; i < _countrys.Count; i++)
        {
            popList.AddItem(_countrys[i].Name);
        }
            // At least one country is needed; an empty list throws at this index.
            popList.value = _countrys[0].Name;
            EventDelegate.Add(popList.onChange, delegate()
            {
                Debug.Log(popList.value);
            });
    }
}
