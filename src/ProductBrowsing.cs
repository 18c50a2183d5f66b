/*
 * Carousel of product cards placed 750 units apart under a parent transform that slides 750 per
 * step. Init stores the list and allocates slots, and WaitInitObj builds the first cards. The left
 * and right handlers move index one step. They scale the centered card to 1, its neighbours to
 * 0.58 and the card leaving view to 0, and build the next card ahead on demand. The moving flag
 * blocks input until the slide animation completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProductBrowsing : MonoBehaviour
{
	public Transform parent;

	private GameObject _obj;
	private GameObject bigPic;

	private GameObject[] objs;
	private UIButton[] objsButton;

	/// <summary>
	/// Position in data of the centered card; it stays between 0 and counts minus 1.
	/// </summary>
	private int index;

	public int Index
	{
		get
		{
			return index;
		}
	}

	private List<Product> data;
	private int counts = 10;
	private bool moving = false;

	public void Init(List<Product> _data)
	{
		data = _data;
		counts = data.Count;
		objs = new GameObject[counts];
		objsButton = new UIButton[counts];
		if (objs.Length != 0)
			StartCoroutine(WaitInitObj());
	}

	private IEnumerator WaitInitObj()
	{
		if (counts == 1)
		{
			index = 0;
			objs[0] = InitGameObject(0.ToString(), 0);
			ObjScalTo(0, 1);
			// A lone card sits at x = -750, so the parent slides right by 750 to center it.
			ObjMoveTo(false);
		}
		else
		{
			index = 1;
			moving = true;
			// Builds at most three cards, one every 0.2 seconds, with card 1 centered; for 5
			// products, cards 0, 1 and 2 exist and card 3 is made on the first step right.
			for (int i = 0; i < (counts >= 3 ? 3 : counts); i++)
			{
				objs[i] = InitGameObject(i.ToString(), i);  
				ObjScalTo(i, index == i ? 1.0f : 0.58f);
				yield return new WaitForSeconds(0.2f);
			}
			moving = false;
		}
	}

	private void ObjScalTo(int inde, float to)
	{
		Motion_UpdateDelegate motion_update = delegate(object myvalue) { if (objs[inde] != null) objs[inde].transform.localScale = (Vector3)myvalue; };
		FMAnimation.Motion_Update(objs[inde].transform.localScale, new Vector3(to, to, to), 0.5f, EaseType.Linear, motion_update);
	}

	private void ObjMoveTo(bool isNext)
	{
		float cur = isNext ? parent.localPosition.x - 750 : parent.localPosition.x + 750;

		Motion_UpdateDelegate motion_update = delegate(object myvalue) { parent.localPosition = (Vector3)myvalue; };
		Motion_CompleteDelegate motion_complete = delegate() { moving = false; };

		FMAnimation.Motion_Update(parent.localPosition, new Vector3(cur, 0, 0), 0.5f, EaseType.Linear, motion_update, motion_complete);
	}



	GameObject InitGameObject(string nam, int inde)
	{
		// Cards scaled to 0 stay in objs, so revisiting an index only refreshes its data.
		if (objs[inde] != null)
		{
			SetItemData(inde);
			return objs[inde];
		}

		if (_obj == null)
		{
			_obj = new ResourceLocal("Prefabs/ProductDisplay/common").Load<GameObject>("productBrowsingObj");
		}
		objs[inde] = Instantiate(_obj);
		objs[inde].transform.parent = parent;
		// Card i sits at x = -750 + 750 * i, for example card 3 at 1500, which lines up with the
		// parent's 750 steps.
		objs[inde].transform.localPosition = new Vector3(-750 + 750 * inde, 0f, 0f);
		objs[inde].transform.localScale = Vector3.zero;
		objs[inde].name = nam;
		objsButton[inde] = objs[inde].transform.FindChild("Base").transform.FindChild("Background").GetComponent<UIButton>();

		EventDelegate.Add(objsButton[inde].onClick, () =>
		{
			ButtondOnClick(inde);
		});

		SetItemData(inde);
		return objs[inde];
	}

	private void SetItemData(int inde)
	{
		objs[inde].GetComponent<productBrowsingSetData>().Init(data[inde]);
	}

	void ButtondOnClick(int inde)
	{


		if (moving)
		{
			return;
		}

		// Tapping a side card steps toward it; tapping the centered card opens its big picture
		// through PageManage.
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
			PageManage.instance.LoadBigPic(BigPicShowType.ProductShow, objs[inde].GetComponent<productBrowsingSetData>().image.mainTexture, data[inde]);
		}
	}

	public void LeftButton_onClick()
	{
		if (index == 0)
		{
			return;
		}

		if (moving)
		{
			return;
		}

		moving = true;
		PreBrowsing();


	}

	public void RightButton_onClick()
	{
		if (index == counts - 1)
		{
			return;
		}

		if (moving)
		{
			return;
		}

		moving = true;
		NextBrowsing();

	}

	private void NextBrowsing()
	{
		Debug.Log("下一页");

		ObjMoveTo(true);

		ObjScalTo(index, 0.58f);
		ObjScalTo(index + 1, 1.0f);
		if (index > 0)
		{
			ObjScalTo(index - 1, 0f);
		}

		index++;

		if (index < counts - 1)
		{
			// Builds the card one beyond the new center, if there is one, and shows it at
			// neighbour size.
			objs[index + 1] = InitGameObject((index + 1).ToString(), index + 1); 
			ObjScalTo(index + 1, 0.58f);
		}


		SetItemData(index - 1);
		SetItemData(index); 
	}

	private void PreBrowsing()
	{
		Debug.Log("上一页");

		ObjMoveTo(false);

		ObjScalTo(index, 0.58f);
		ObjScalTo(index - 1, 1.0f);
		if (index < counts - 1)
		{
			ObjScalTo(index + 1, 0);  
		}
		index--;

		if (index > 0)
		{
			objs[index - 1] = InitGameObject((index - 1).ToString(), index - 1);
			ObjScalTo(index - 1, 0.58f);
		}

		SetItemData(index + 1);
		SetItemData(index);  
	}
}
