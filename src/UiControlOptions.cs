/*
 * Panel for choosing between touch (slide) and tilt control. OnEnable reads the current choice
 * from GameSettings. Clicking either toggle or its background goes through EnableTouch, which
 * keeps the two toggles opposite. OnDisable writes the choice to PairData. The close button logs
 * the choice, notifies _MessageObject and destroys the panel.
 */
using UnityEngine;

public class UiControlOptions : UiInterface
{
    UiToggleButton mBtnTouch = null;
    UiToggleButton mBtnTilt = null;

    UiItem mBkgTilt = null; 
    UiItem mBkgTouch = null;
    UiItem mBtnClose = null;

    /// <summary>
    /// Holds the current choice; EnableTouch keeps both toggles in line with it.
    /// </summary>
    bool mTouchControlEnabled = false;

    //Specify what object to send a message to
    //Such as with OnButtonClick.
    public GameObject _MessageObject = null;

    // Use this for initialization
    public override void Initialize()
    {
        base.Initialize();
        // The casts assume these items are UiToggleButton, and EnableTouch needs both to be found.
        mBtnTouch = (UiToggleButton)FindItem("BtnTouch");
        mBtnTilt = (UiToggleButton)FindItem("BtnTilt");
        mBtnClose = FindItem("BtnClose");
        mBkgTilt = FindItem("BkgControlOptionsTilt");
        mBkgTouch = FindItem("BkgControlOptionsTouch");
    }

    public void OnEnable()
    {
        mTouchControlEnabled = GameSettings.pInstance.IsSlideControlEnabled();
        if(mTouchControlEnabled)
        {
            EnableTouch(true);
        }else
        {
            EnableTouch(false);
        }
    }

    public void OnDisable()
    {
        // Saved as "True" or "False". Destroying an active object also runs OnDisable, so closing
        // through ControlsDone saves the final choice.
        GameSettings.pInstance.pPairData.SetValue("SLIDE_CONTROL_ENABLED", mTouchControlEnabled.ToString());
    }

    public override void ProcessClicked(UiItem inItem)
    {
        base.ProcessClicked(inItem);

        //Since click is on icon and checkbox both lets sync them up before processing.
        if (inItem == mBkgTilt)
        {
            mBtnTilt.SetStateUp(true);
        }
        else if (inItem == mBkgTouch)
        {
            mBtnTouch.SetStateUp(true);
        }

        if((inItem == mBtnTilt) || (inItem == mBkgTilt))
        {
            // Reads the tilt toggle after the sync above: tilt up means touch is off.
            if(mBtnTilt.mIsUp)
            {
               EnableTouch(false);
            }else
            {
                EnableTouch(true);
            }
        }else if((inItem == mBtnTouch) || (inItem == mBkgTouch))
        {
            if (mBtnTouch.mIsUp)
            {
                EnableTouch(true);
            }else
            {
                EnableTouch(false);
            }
        }else if(inItem == mBtnClose)
        {
            ControlsDone();
        }
    }

    public void ControlsDone()
    {
        AnalyticAgent.LogEvent("Control Option Selected", "Choice:" + ((mTouchControlEnabled) ? "Touch" : "Tilt"));

        if (_MessageObject)
        {
            // DontRequireReceiver lets the call pass even when no script on the target has a
            // ControlsDone method.
            _MessageObject.SendMessage("ControlsDone", SendMessageOptions.DontRequireReceiver);
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Sets the two toggles to opposite states, so exactly one option shows as selected.
    /// </summary>
    public void EnableTouch(bool enable)
    {
        mTouchControlEnabled = enable;
        mBtnTouch.SetStateUp(enable);
        mBtnTilt.SetStateUp(!enable);
    }
}
