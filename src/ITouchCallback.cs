using UnityEngine;

/// <summary>
/// A listener of TouchManager: finger (mouse) presses, releases, taps and drags; positions are screen
/// pixels from the top left (y down).
/// </summary>
public interface ITouchCallback
{
	void OnTouch();
	void OnFingerDown(int inFingerID, Vector2 inVecPosition);
	void OnFingerUp(int inFingerID, Vector2 inVecPosition);
	void OnTap(int inFingerID, Vector2 inVecPosition);
	void OnFlick(int inFingerID, Vector2 inVecPosition, Vector2 inDeltaPos, int inDirection, int inMagnitude);
	void OnZoom(bool inZoomIn, float inDist);
	void OnRotate(bool inRight);
	void OnDragStart(Vector2 inPosition, int inFingerID);
	void OnDragEnd(Vector2 inPosition, int inFingerID);
	void OnDrag(Vector2 inNewPosition, Vector2 inOldPosition, int inFingerID);
}
