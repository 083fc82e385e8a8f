using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A menu that shows one page of its items inside _Position, from the top item on; a drag that starts inside
/// _Position scrolls it an item at a time.
/// </summary>
public class UiScrollMenu : UiMenu
{
	bool mDragging = false;
	int mDragEndFrame = -1;
	int mDragTopIdx;
	Vector2 mDragStart;

	public int GetTopItemIdx() { return mTopIdx; }

	public void SetTopItemIdx(int idx)
	{
		mTopIdx = Mathf.Clamp(idx, 0, Mathf.Max(0, mItems.Count - GetNumItemsPerPage()));
		UpdatePosition();
	}

	/// <summary>How many items fit in _Position (all of them when it has no size).</summary>
	public int GetNumItemsPerPage()
	{
		float room = _Horizontal ? _Position.width : _Position.height;
		float step = GetStep();
		if (room <= 0f || step <= 0f)
			return Mathf.Max(1, mItems.Count);
		return Mathf.Max(1, (int)(room / step + 0.001f));
	}

	float GetStep()
	{
		if (mItems.Count == 0)
			return 0f;
		return _Horizontal ? mItems[0].GetWidth() : mItems[0].GetHeight();
	}

	public override List<UiItem> GetShownItems()
	{
		int n = Mathf.Min(GetNumItemsPerPage(), mItems.Count - mTopIdx);
		return n > 0 ? mItems.GetRange(mTopIdx, n) : new List<UiItem>();
	}

	/// <summary>True while a drag scrolls the menu, and in the frame that drag ends.</summary>
	public bool IsDragging()
	{
		return mDragging || mDragEndFrame == Time.frameCount;
	}

	/// <summary>Touch point (screen pixels, y down) in this menu's _Position, in its interface's units.</summary>
	protected bool IsInMenu(Vector2 inScreenPos)
	{
		if (mParentInterface == null || !_Visible || !mParentInterface.IsVisible())
			return false;
		float s = mParentInterface.GetScreenScale();
		Vector2 p = inScreenPos / s - mParentInterface._Pos;
		return _Position.Contains(p);
	}

	public override void OnDragStart(Vector2 inPosition, int inFingerID)
	{
		if (!IsInMenu(inPosition) || (UiInterface._GlobalExclusiveInt != null && UiInterface._GlobalExclusiveInt != mParentInterface))
			return;
		mDragging = true;
		mDragStart = inPosition;
		mDragTopIdx = mTopIdx;
	}

	public override void OnDrag(Vector2 inNewPosition, Vector2 inOldPosition, int inFingerID)
	{
		float step = GetStep() * (mParentInterface != null ? mParentInterface.GetScreenScale() : 1f);
		if (!mDragging || step <= 0f)
			return;
		// Content follows the finger: up or left shows later items.
		float moved = _Horizontal ? mDragStart.x - inNewPosition.x : mDragStart.y - inNewPosition.y;
		SetTopItemIdx(mDragTopIdx + Mathf.RoundToInt(moved / step));
	}

	public override void OnDragEnd(Vector2 inPosition, int inFingerID)
	{
		if (!mDragging)
			return;
		mDragging = false;
		mDragEndFrame = Time.frameCount;
	}
}
