/*
 * Moves one UI item between its original position and that position shifted by (x, y). The
 * constructor records both positions and places the item at one of them. Slide animates from the
 * current position to either one, and Reset stops any motion and snaps to the shifted one. With a
 * null item, every call does nothing.
 */
using UnityEngine;

public class UiCycleSlideItem
{
    private UiItem mItem = null;

    private Vector2 mDownPosition = new Vector2();
    private Vector2 mUpPosition = new Vector2();

    public UiCycleSlideItem(UiItem item, float x, float y, bool isOutOfView)
    {
        mItem = item;

        if (mItem != null)
        {
            // The down position is the item's position at construction: from (10, 20), with x 0
            // and y 100, the up position is (10, 120).
            mDownPosition = mItem.mItemInfo._Pos;
            mUpPosition.x = mDownPosition.x + x;
            mUpPosition.y = mDownPosition.y + y;

            if (isOutOfView)
            {
                mItem.SetPosition(mUpPosition.x, mUpPosition.y, mItem.GetAnchorSide());
            }
            else
            {
                mItem.SetPosition(mDownPosition.x, mDownPosition.y, mItem.GetAnchorSide());
            }
        }
    }

    public void Slide(bool down, float duration)
    {
        if (mItem != null)
        {
            if (down)
            {
                // Starts from the item's current position rather than a stored end point.
                mItem.MoveTo(mItem.mItemInfo._Pos, mDownPosition, duration);
            }
            else
            {
                mItem.MoveTo(mItem.mItemInfo._Pos, mUpPosition, duration);
            }
               
        }
    }

    public void Reset()
    {
        if (mItem != null)
        {
            // The motion is stopped first, so the snap is not overwritten by a slide still
            // running.
            mItem.StopMoveTo();
            mItem.SetPosition(mUpPosition.x, mUpPosition.y, mItem.GetAnchorSide());
        }
    }
}
