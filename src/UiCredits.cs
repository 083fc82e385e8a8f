/*
 * Shows the credits screen and closes it when its back item is clicked or Escape is released while
 * no level is loading; it then tells an optional message object that the credits are done.
 */
using System;
using UnityEngine;

public class UiCredits : UiInterface
{
	[NonSerialized]
	public UiCreditsScroll mScroll;
	public GameObject _MessageObject;
	private UiItem mBtnBack;

	public override void Start()
	{
		mBtnBack = FindItem("BtnBack"); 
	}
	
    public override void Update()
    {
        base.Update();

        if ((Input.GetKeyUp(KeyCode.Escape) == true) && (!Application.isLoadingLevel))
        {
            ProcessClicked(mBtnBack);
        }
    }
	
	public override void ProcessClicked(UiItem item)
	{
        if (item == mBtnBack) {
			EndScroll();
		}
		base.ProcessClicked(item);
	}
       	
	public void EndScroll(){
		// Unity delays Destroy until the frame ends, so the message below is still sent.
		// UiCreditsScroll also calls this method when its scroll finishes.
		Destroy(gameObject);
        if (_MessageObject)
        {
            _MessageObject.SendMessage("CreditsDone", SendMessageOptions.DontRequireReceiver);
        }		
	}
}
