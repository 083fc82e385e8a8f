/*
 * Detects a long press on an item in a scrolling menu. A drag start records the item under the
 * pointer and a square around the press point. Update then adds up the time held while the pointer
 * stays inside that square. Once that time exceeds _LongPressTime, the item's parent is handed to
 * the owning more-games screen. A drag end cancels the pending press.
 */
using System;
using UnityEngine;

public class UIMoreGamesScroll : UiControlInputScrollMenu {

    UiMoreGamesScreen mUiMoreGamesScreen;

    /// <summary>
    /// Seconds a press must last; the check uses a strict greater-than against the accumulated
    /// frame time.
    /// </summary>
    public float _LongPressTime = 3.0f;

    bool mIsItemPressed = false;
    float mSecElapsed = 0;

    UiItem mSelectedIcon = null;

    /// <summary>
    /// Width and height, in GUI units, of the square centred on the press point, so a value of 100
    /// allows 50 units of movement each way.
    /// </summary>
    private Vector2 mMaxDragRange = new Vector2(100.0f, 100.0f);
    private Vector2 mMousePosition = new Vector2(0,0);
    private Rect mMouseRect = new Rect();

    public override void Start()
    {
        base.Start();

        // Assumes the parent interface is a UiMoreGamesScreen; any other type throws
        // InvalidCastException.
        mUiMoreGamesScreen = (UiMoreGamesScreen)mParentInterface;
    }

    public override void ProcessSelected(UiItem item, int idx)
    {
        base.ProcessSelected(item, idx);

        SetSelectedItem(item.GetParentItem());
    }

    public override void Update()
    {
        base.Update();

        if (mIsItemPressed)
        {
            // Input.mousePosition has its origin at the bottom-left, so y is flipped to a top-down
            // GUI-style coordinate, then scaled to GUI units like the press rectangle.
            var vec = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            vec = ScreenToGUIPoint(vec);

            if (mMouseRect.Contains(vec) == false)
            {
                mIsItemPressed = false;
            }
            mSecElapsed += Time.deltaTime;

            if (mSecElapsed > _LongPressTime)
            {
                mIsItemPressed = false;
                // The press is cleared after firing, so holding longer does not fire it again.
                mSecElapsed = 0;
                if (mSelectedIcon != null && mSelectedIcon.GetParentItem() != null)
                    mUiMoreGamesScreen.SelectedMoreGamesApp(mSelectedIcon.GetParentItem());
            }
        }
    }

    public override void OnDragStart(Vector2 inVecPosition, int inFingerID)
    {
        base.OnDragStart(inVecPosition, inFingerID);

        mSelectedIcon = mMouseOverItem;
        mIsItemPressed = true;
        mSecElapsed = 0;
        mMousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        mMousePosition = ScreenToGUIPoint(mMousePosition);
        // Example: a press at (300,200) gives a square spanning x 250..350 and y 150..250.
        mMouseRect = new Rect(mMousePosition.x - (mMaxDragRange.x / 2), mMousePosition.y - (mMaxDragRange.y / 2), mMaxDragRange.x, mMaxDragRange.y);
    }

    public override void OnDragEnd(Vector2 inVecPosition, int inFingerID)
    {
        base.OnDragEnd(inVecPosition, inFingerID);

        mIsItemPressed = false;
        mSecElapsed = 0;
        mSelectedIcon = null;
    }
}
