/*
 * Shows a news screen of marketing messages fetched for this install. OnEnable clears the list,
 * shows a loading indicator, resets the ArrayOfMarketingMessage ready flag and starts the request.
 * Update polls that flag each frame. Once the flag is set, it builds one row per message or shows
 * a no-messages text, and mNewsShown limits this to once per enable. Image URLs then load
 * asynchronously, and IconsBundleLoaded puts each texture on the rows whose message uses that URL.
 * SeletedNewsItem opens a description screen for the chosen row and logs which message was read.
 */
using UnityEngine;

public class UiNotificationNews : UiInterface
{
	/// <summary>
	/// Longer alerts are cut: a 90-character alert keeps its first 72 characters plus "...", 75 in
	/// all, while a 75-character alert is left whole.
	/// </summary>
	private const int MESSAGE_LENGTH = 75;

	private UiItem mBtnClose;
	private bool mNewsShown;

	public GameObject _NewsSelObj;

	private  ArrayOfMarketingMessage mMarketingMessageData = null;
	private UiNotificationScroll mNewsScroll = null;
	private UiItem mBtnNewsTemplate;
	private UiItem[] mNewsItems;

	private UiItem mLoadingGear;
	private UiItem mNoMessagesText;

		
	// Use this for initialization
	public override void Initialize () {
		
		base.Initialize();
		
		mBtnClose = FindItem("BtnClose");
		mBtnNewsTemplate = FindItem("BtnNewsTemplate");
		mLoadingGear = FindItem("AniLoading");
		mNoMessagesText = FindItem("TxtNoMessages");
	
		mNewsScroll = GetComponent<UiNotificationScroll>();
	
	}
	
	public void OnEnable()
	{

		SetExclusive(this, GameSettings.pInstance._MaskTexture);

		if(mNewsScroll != null)
			mNewsScroll.ClearItems();

		ShowNoMessagesText(false);
		ShowLoading(true);
		// The flag is cleared before the request so that Update waits for this request's result
		// and not an earlier one.
		ArrayOfMarketingMessage.pIsReady = false;
		mNewsShown = false;
		ArrayOfMarketingMessage.GetMarketingMessages (new MarketingMsgRequest () { AppInstallID = NtNotificationManager.pInstallID, ByProductGroup = true });
		AdManager.pInstance.ShowAd(AdEventType.PUSH_NOTIFICATION,AdOption.CENTER,this);
	
	}
	
	private void AddNewsItems()
	{
		mNewsScroll.ClearItems();

		// mNewsItems parallels MarketingMessages by index, and IconsBundleLoaded relies on that to
		// find the row for a URL.
		mNewsItems = new UiItem[mMarketingMessageData.MarketingMessages.Length];

		for(int i = 0; i < mMarketingMessageData.MarketingMessages.Length; i++)
		{
			UiItem newButton = DuplicateItem(mBtnNewsTemplate);
			mNewsItems[i] = newButton;
			newButton.SetVisibility(true);
			newButton.SetName("news_" + i);

			string text = mMarketingMessageData.MarketingMessages[i].MessageAlert;
							
			if(text.Length > MESSAGE_LENGTH)
			{
				text = text.Substring(0, 72);
				text += "...";
			}

			newButton.FindChildItem("TxtMessage").SetText(text);


			newButton.SetInteractive(true);

			mNewsScroll.AddItem(newButton);
		}
	}

	private void UpdateNewsItems()
	{
		foreach(MarketingMessage marketing in mMarketingMessageData.MarketingMessages)
		{
			// Messages without an image URL keep whatever icon the template row carries.
			if(!string.IsNullOrEmpty(marketing.ImageUrl))
				RsResourceManager.Load(marketing.ImageUrl,IconsBundleLoaded);
		}
	}

	public void IconsBundleLoaded(string inURL, RsResourceLoadEvent inEvent, float inProgress, System.Object inFile)
		
	{
		if ( inEvent == RsResourceLoadEvent.COMPLETE )
		{
			for( int i = 0; i < mMarketingMessageData.MarketingMessages.Length; i++)
			{
				// Several messages may share a URL, and every matching row gets the texture, not
				// just the first.
				if(mMarketingMessageData.MarketingMessages[i].ImageUrl != inURL)
					continue;

				Texture texIcon = (Texture) inFile;
				mNewsItems[i].FindChildItem("IconMessage").SetTexture(texIcon);

			}
		}
		else if ( inEvent == RsResourceLoadEvent.ERROR )
		{
			Debug.LogError("Failed to load Marketing Message Image");
		}
			
		
	}



	public void OnDisable()
	{
		SetExclusive(null, null);
	}
	
	
	public override void ProcessClicked( UiItem item )
	{
		base.ProcessClicked(item);

		if( item == mBtnClose )
		{
			enabled = false;
		}

	}

	public override void Update ()
	{
		base.Update();

		// Runs once per enable; after mNewsShown is set, later frames skip this block.
		if(ArrayOfMarketingMessage.pIsReady && !mNewsShown)
		{
			mMarketingMessageData = ArrayOfMarketingMessage.pMarketingMessageData;
			ShowLoading(false);

			// A null response and an empty message list both end in the no-messages text.
			if(mMarketingMessageData != null && mMarketingMessageData.MarketingMessages.Length > 0)
			{
				AddNewsItems();
				UpdateNewsItems();
			}
			else
			{
				ShowNoMessagesText(true);
			}

			mNewsShown = true;
		}
	}
	
	
	public void SeletedNewsItem()
	{
		// The index goes straight into MarketingMessages, so it relies on the scroll keeping rows
		// in the order they were added.
		int curNewsIndex = mNewsScroll.GetSelectedItemIndex();

		UtDebug.Log("cur news = " + curNewsIndex);
		
		GameObject newsSelObj = (GameObject) Instantiate(_NewsSelObj);
		UiNotificationDescription descriptionScreen = newsSelObj.GetComponent<UiNotificationDescription>();
		SetExclusive(descriptionScreen, GameSettings.pInstance._MaskTexture);
		descriptionScreen._MessageObject = gameObject;
		descriptionScreen.FindItem("TxtDescription").SetText(mMarketingMessageData.MarketingMessages[curNewsIndex].MessageText);

		AnalyticAgent.LogEvent("News Item Read","News ID:"+ mMarketingMessageData.MarketingMessages[curNewsIndex].MessageID);
	}

	private void DescriptionDlgClosed()
	{
		SetExclusive(this, GameSettings.pInstance._MaskTexture);
	}

	private void CloseNewsScreen()
	{
		SetExclusive(null, null);
		enabled = false;
	}

	private void ShowLoading(bool show)
	{
		// The screen takes no input while the loading indicator is up.
		SetInteractive(!show);
		if(mLoadingGear != null)
			mLoadingGear.SetVisibility(show);
		
	}
	
	private void ShowNoMessagesText(bool show)
	{
		if(mNoMessagesText != null)
			mNoMessagesText.SetVisibility(show);
	}

}
