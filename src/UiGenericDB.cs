using UnityEngine;

/// <summary>
/// The generic dialog: a message (TxtMessage), an optional title (TxtTitle) and the buttons BtnYes, BtnNo, BtnOK
/// and BtnClose; a click on one sends its message (_YesMessage, ...) to _MessageObject.
/// </summary>
public class UiGenericDB : UiInterface
{
	public GameObject _MessageObject;
	public string _YesMessage = "";
	public string _NoMessage = "";
	public string _OKMessage = "";
	public string _CloseMessage = "";
	/// <summary>When true the dialog closes itself (and gives input back) after a button's message.</summary>
	public bool _DestroyOnClick = false;

	UiItem mTxtMessage, mTxtTitle, mBtnYes, mBtnNo, mBtnOK, mBtnClose;

	public override void Initialize()
	{
		base.Initialize();
		mTxtMessage = FindItem("TxtMessage");
		mTxtTitle = FindItem("TxtTitle");
		mBtnYes = FindItem("BtnYes");
		mBtnNo = FindItem("BtnNo");
		mBtnOK = FindItem("BtnOK");
		mBtnClose = FindItem("BtnClose");
	}

	/// <summary>Sets the message, or the title when inTitle.</summary>
	public void SetText(string inText, bool inTitle)
	{
		UiItem item = inTitle ? mTxtTitle : mTxtMessage;
		if (item != null)
		{
			item.SetText(inText);
			item.SetVisibility(!string.IsNullOrEmpty(inText) || !inTitle);
		}
	}

	public void SetButtonVisibility(bool inYes, bool inNo, bool inOK, bool inClose)
	{
		mBtnYes.SetVisibility(inYes);
		mBtnNo.SetVisibility(inNo);
		mBtnOK.SetVisibility(inOK);
		mBtnClose.SetVisibility(inClose);
	}

	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		string message = item == mBtnYes ? _YesMessage : item == mBtnNo ? _NoMessage
			: item == mBtnOK ? _OKMessage : item == mBtnClose ? _CloseMessage : null;
		if (message == null)
			return;
		if (!string.IsNullOrEmpty(message) && _MessageObject != null)
			_MessageObject.SendMessage(message);
		if (_DestroyOnClick && this != null)
		{
			if (_GlobalExclusiveInt == this)
				SetExclusive(null, null);
			Destroy(gameObject);
		}
	}
}
