using UnityEngine;

/// <summary>
/// A horizontal slider; its position (0 to 1) follows the mouse while it is pressed, and the interface gets
/// OnSliderChanged.
/// </summary>
public class UiSliderBar : UiItem
{
	float mSliderPosition = 0.5f;

	public float GetSliderPosition() { return mSliderPosition; }

	public void SetSliderPosition(float inPos) { mSliderPosition = Mathf.Clamp01(inPos); }

	public override void UpdateItem(float dt)
	{
		base.UpdateItem(dt);
		if (mInterface == null || UiInterface.GetPressedItem() != this || !Input.GetMouseButton(0))
			return;
		Rect r = GetScreenRect();
		float pos = r.width > 0 ? Mathf.Clamp01((Input.mousePosition.x - r.x) / r.width) : 0f;
		if (pos != mSliderPosition)
		{
			mSliderPosition = pos;
			mInterface.OnSliderChanged(this, pos);
		}
	}

	public override void Draw(Rect r)
	{
		GUI.Box(r, GetText() + " " + Mathf.RoundToInt(mSliderPosition * 100) + "%");
	}
}
