using UnityEngine;

/// <summary>
/// Keeps the mouse cursor's state: its kind (SetCursor), and auto-hiding after _HideTime seconds without mouse
/// movement (SetAutoHide), or also while it rests over an item (SetHoverAutoHide). One exists, made on first use.
/// </summary>
public class UiCursorManager : MonoBehaviour
{
	public float _HideTime = 3f;
	public float mHideCursorTimer = 0f;

	static UiCursorManager mInstance;
	bool mAutoHide = false;
	bool mHoverAutoHide = false;
	string mCursorName = "Arrow";
	bool mVisible = true;
	Vector3 mLastMouse;

	public static UiCursorManager pCursorManager
	{
		get
		{
			if (mInstance == null)
			{
				GameObject go = new GameObject("UiCursorManager");
				DontDestroyOnLoad(go);
				mInstance = go.AddComponent<UiCursorManager>();
			}
			return mInstance;
		}
	}

	public static void SetAutoHide(bool inAutoHide)
	{
		pCursorManager.mAutoHide = inAutoHide;
		pCursorManager.mHideCursorTimer = 0f;
		pCursorManager.mVisible = true;
	}

	public static void SetHoverAutoHide(bool inHoverAutoHide)
	{
		pCursorManager.mHoverAutoHide = inHoverAutoHide;
	}

	/// <summary>Shows the cursor of that name; inShow also makes it visible again at once.</summary>
	public static void SetCursor(string inName, bool inShow)
	{
		pCursorManager.mCursorName = inName;
		if (inShow)
		{
			pCursorManager.mVisible = true;
			pCursorManager.mHideCursorTimer = 0f;
		}
	}

	void Update()
	{
		Vector3 mouse = Input.mousePosition;
		bool over = UiInterface.GetGlobalMouseOverItem() != null;
		if (mouse != mLastMouse || !mAutoHide || (over && !mHoverAutoHide))
			mHideCursorTimer = 0f;
		else
			mHideCursorTimer += Time.deltaTime;
		mLastMouse = mouse;
		mVisible = mHideCursorTimer < _HideTime;
	}
}
