using UnityEngine;

/// <summary>
/// A scroll menu driven by drags that also keeps the item that was under the finger when the drag began.
/// </summary>
public class UiControlInputScrollMenu : UiScrollMenu
{
	protected UiItem mMouseOverItem;

	public override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		base.Update();
	}

	public override void OnDragStart(Vector2 inVecPosition, int inFingerID)
	{
		base.OnDragStart(inVecPosition, inFingerID);
		UiItem over = UiInterface.GetGlobalMouseOverItem();
		mMouseOverItem = over != null && IsInMenu(inVecPosition) ? over : null;
	}

	public override void OnDragEnd(Vector2 inVecPosition, int inFingerID)
	{
		base.OnDragEnd(inVecPosition, inFingerID);
		mMouseOverItem = null;
	}

	// The menu takes the finger from the press on: its drag starts as the finger goes down and ends as it lifts.
	public override void OnFingerDown(int inFingerID, Vector2 inVecPosition)
	{
		OnDragStart(inVecPosition, inFingerID);
	}

	public override void OnFingerUp(int inFingerID, Vector2 inVecPosition)
	{
		OnDragEnd(inVecPosition, inFingerID);
	}

	/// <summary>A screen point (already y down) in the interface's GUI units.</summary>
	public Vector2 ScreenToGUIPoint(Vector2 inPoint)
	{
		float s = mParentInterface != null ? mParentInterface.GetScreenScale() : 1f;
		return inPoint / s;
	}
}
