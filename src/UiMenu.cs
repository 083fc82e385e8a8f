using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of items on its interface's object, laid out one after another from the corner of _Position
/// (interface units; down, or right when _Horizontal). A click on one of its items (or their children) first
/// reaches ProcessSelected, which selects the item.
/// </summary>
public class UiMenu : MonoBehaviour, ITouchCallback
{
	public Rect _Position;
	public bool _Horizontal = false;
	public bool _Visible = true;

	protected UiInterface mParentInterface;
	public List<UiItem> mItems = new List<UiItem>();
	protected UiItem mSelectedItem;
	protected int mTopIdx = 0;
	protected bool mInteractive = true;

	public virtual void Initialize(UiInterface parentInt)
	{
		mParentInterface = parentInt;
	}

	public virtual void Start()
	{
		TouchManager.AddListener(this, TouchManager.Layer.UiMid);
	}

	public virtual void Update()
	{
		for (int i = 0; i < mItems.Count; i++)
			mItems[i].UpdateItem(Time.deltaTime);
	}

	public virtual void OnDestroy()
	{
		TouchManager.RemoveListener(this);
	}

	/// <summary>A click on inItem (an item of the menu or a child of one); idx is the menu item's index.</summary>
	public virtual void ProcessSelected(UiItem item, int idx)
	{
		SetSelectedItem(item);
	}

	public virtual void SetVisibility(bool inVisible) { _Visible = inVisible; }
	public bool IsVisible() { return _Visible; }
	public void SetInteractive(bool inInteractive) { mInteractive = inInteractive; }
	public bool IsInteractive() { return mInteractive; }

	public UiItem AddItem(UiItem inItem)
	{
		return AddItemAt(mItems.Count, inItem);
	}

	public UiItem AddItemAt(int idx, UiItem inItem)
	{
		if (inItem.GetInterface() != null)
			inItem.GetInterface().RemoveItem(inItem);
		if (inItem.mMenu != null)
			inItem.mMenu.RemoveItem(inItem);
		inItem.SetInterface(mParentInterface);
		inItem.mMenu = this;
		mItems.Insert(Mathf.Clamp(idx, 0, mItems.Count), inItem);
		UpdatePosition();
		return inItem;
	}

	public void RemoveItem(UiItem inItem)
	{
		if (!mItems.Remove(inItem))
			return;
		inItem.mMenu = null;
		if (mSelectedItem == inItem)
			mSelectedItem = null;
		UpdatePosition();
	}

	public void ClearItems()
	{
		foreach (UiItem item in mItems)
			item.mMenu = null;
		mItems.Clear();
		mSelectedItem = null;
		mTopIdx = 0;
	}

	/// <summary>No selection, back to the first item.</summary>
	public void ResetMenu()
	{
		mSelectedItem = null;
		mTopIdx = 0;
		UpdatePosition();
	}

	public int GetNumItems() { return mItems.Count; }

	public UiItem FindItemAt(int idx)
	{
		return idx >= 0 && idx < mItems.Count ? mItems[idx] : null;
	}

	public int FindItemIndex(UiItem inItem) { return mItems.IndexOf(inItem); }

	public UiItem FindItem(string inName)
	{
		return UiItem.FindIn(mItems, inName);
	}

	public UiItem GetSelectedItem() { return mSelectedItem; }

	public int GetSelectedItemIndex() { return mItems.IndexOf(mSelectedItem); }

	/// <summary>Selects the menu item that is inItem or holds it.</summary>
	public void SetSelectedItem(UiItem inItem)
	{
		while (inItem != null && !mItems.Contains(inItem))
			inItem = inItem.GetParentItem();
		mSelectedItem = inItem;
	}

	/// <summary>Places the items in order from the corner of _Position, the top item first.</summary>
	public virtual void UpdatePosition()
	{
		float at = 0f;
		for (int i = mTopIdx; i < mItems.Count; i++)
		{
			UiItem item = mItems[i];
			item.SetPosition(_Position.x + (_Horizontal ? at : 0f), _Position.y + (_Horizontal ? 0f : at));
			at += _Horizontal ? item.GetWidth() : item.GetHeight();
		}
	}

	/// <summary>The items drawn and clickable now: those from the top item on.</summary>
	public virtual List<UiItem> GetShownItems()
	{
		return mTopIdx == 0 ? mItems : mItems.GetRange(mTopIdx, mItems.Count - mTopIdx);
	}

	/// <summary>
	/// The interface's BtnPrev and BtnNext page through the menu: the previous or next as many items as fit in
	/// _Position (all of them when it has no size) come to the top.
	/// </summary>
	public virtual void ProcessPageButton(UiItem item)
	{
		int dir = item.GetName() == "BtnNext" ? 1 : item.GetName() == "BtnPrev" ? -1 : 0;
		if (dir == 0 || mItems.Count == 0)
			return;
		float room = _Horizontal ? _Position.width : _Position.height;
		float step = _Horizontal ? mItems[0].GetWidth() : mItems[0].GetHeight();
		int page = room > 0f && step > 0f ? Mathf.Max(1, (int)(room / step + 0.001f)) : mItems.Count;
		int top = mTopIdx + dir * page;
		if (top < 0 || top >= mItems.Count)
			return;
		mTopIdx = top;
		UpdatePosition();
	}

	public virtual void OnTouch() { }
	public virtual void OnFingerDown(int inFingerID, Vector2 inVecPosition) { }
	public virtual void OnFingerUp(int inFingerID, Vector2 inVecPosition) { }
	public virtual void OnTap(int inFingerID, Vector2 inVecPosition) { }
	public virtual void OnFlick(int inFingerID, Vector2 inVecPosition, Vector2 inDeltaPos, int inDirection, int inMagnitude) { }
	public virtual void OnZoom(bool inZoomIn, float inDist) { }
	public virtual void OnRotate(bool inRight) { }
	public virtual void OnDragStart(Vector2 inPosition, int inFingerID) { }
	public virtual void OnDragEnd(Vector2 inPosition, int inFingerID) { }
	public virtual void OnDrag(Vector2 inNewPosition, Vector2 inOldPosition, int inFingerID) { }
}
