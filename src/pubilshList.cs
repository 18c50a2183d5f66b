/*
 * MonoBehaviour holding a GameObject reference and an Init method taking a FilterInfo list.
 */
using UnityEngine;
using System.Collections.Generic;

public class pubilshList : MonoBehaviour
{
    public GameObject obj;
    GameObject[] item;
	public void Init(List<FilterInfo> info )
	{

	}
	void Update()
	{

	}
}
