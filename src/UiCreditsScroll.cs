/*
 * Loads the credits table from an XML resource and lays each row out as centered text, 50 units
 * apart, under a version header. It then scrolls the panel up each frame. Initialize links to the
 * parent UiCredits and starts the load, CreditsListReady parses the file and calls StartCredits,
 * and LateUpdate moves the panel until it passes its own height, then tells the parent to end.
 */
using System;
using UnityEngine;

public class UiCreditsScroll : UiInterface
{
    public float 	_ScrollRate = 10.0f;
	public GUISkin _PlainTextSkin;
	public GUISkin _BoldTextSkin;
	public GUISkin _BoldUnderlineTextSkin;
	
	private UiCredits mMainUI;
	
	private UtTableXMLReader mCreditsFile;
	private UtTable mCreditsTable;
	private bool mScroll = false;
	private float mTime = 0.0f;
	private int mHeight = 600;
	
	public override void Initialize(){
		var par = transform.parent;
		mMainUI = par.gameObject.GetComponent("UiCredits") as UiCredits;
		mMainUI.mScroll = this;
		
		string url = "RS_DATA/TbCredits.xml";
		RsResourceManager.Load( url, new RsResourceEventHandler(CreditsListReady) );
	}
	
	public void CreditsListReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
	{
        if (inEvent == RsResourceLoadEvent.COMPLETE)
		{
			string xmlfile = (string)inFile;
			mCreditsFile = new UtTableXMLReader();
			mCreditsFile.LoadString(xmlfile);
			StartCredits();
		}
	}	
	
	public void StartCredits(){
		if(mCreditsFile == null) return;
	
		string version = "Version " + ProductConfig.pProductVersion + ProductConfig.pServerType;

		string[] headers = { version };
		mCreditsTable = mCreditsFile["tnCredits"];
		// Each header uses two rows, its text and a blank line. With the single version header,
		// rows 0 and 1 are header rows and record r goes on row r + 2.
		int headers_num = headers.Length * 2;
		int total_num = mCreditsTable.GetRecordCount() + headers_num; //2 > blank line

		// Each row gets 50 units plus a 60-unit margin; for example, 20 records make 22 rows and a
		// height of 1160.
		mHeight = 60 + (total_num * 50);
		SetWidthHeight(800, mHeight);
		
		int bold = 0;
		int underline = 0;
		for (int i = 0; i < total_num; i++)
		{
			if (i < headers_num)
			{
				for (int j=0; j<headers.Length; j++)
				{
					if (i == (j * 2))
					{
						AddTextToList(i, _BoldUnderlineTextSkin, headers[j]);
					}
					else 
					{
						AddTextToList(i, _BoldUnderlineTextSkin, string.Empty);
					}
				}
			}
			else
			{
				string text = mCreditsTable.GetValue<string>(mCreditsTable.GetFieldIndex("tfString"), i-headers_num);
				GUISkin skin = _PlainTextSkin;
				// Empty rows keep the plain skin and skip the style lookups. Underline without
				// bold also stays plain.
				if (text != string.Empty)
				{
					bold = mCreditsTable.GetValue<int>(mCreditsTable.GetFieldIndex("tfBold"), i-headers_num);
					underline = mCreditsTable.GetValue<int>(mCreditsTable.GetFieldIndex("tfUnderLine"), i-headers_num);
					if (bold == 1 && underline == 1)
					{
						skin = _BoldUnderlineTextSkin;
					}
					else if (bold == 1)
					{
						skin = _BoldTextSkin;
					}
					else 
					{
						skin = _PlainTextSkin;
					}
				}
				AddTextToList(i, skin, text);
			}
		}
		
		SetPosition(_Pos.x, 650f);
		mTime = 0f;
		mScroll = true;
	}	
	
	private void AddTextToList(int idx, GUISkin skin, string str){
		float yy = 10 + (idx * 50);
		UiText item = new UiText(skin, str, 400f, yy, new Rect(0, 0, 700, 70), 5);
		item.SetScale(1.0f, 1.0f);
		item.SetScaleText(true);
		item.SetCenterReg(true);
		AddItem(item);		
	}	
	
	public override void Update(){
		base.Update();
	}
	
    public void LateUpdate(){
		if(mScroll == true){
			mTime += Time.deltaTime;
			// At the default rate of 10, the panel rises 100 units per second from 650. A
			// 1160-high list ends once yPos drops below -1160, about 18.1 seconds.
			float yPos = (-10.0f * mTime * _ScrollRate) + 650f;

	        if (yPos < -1 * mHeight)
	        {   // finished 
				mScroll = false;
				mMainUI.EndScroll();
			}
	        else
	        {
				SetPosition(_Pos.x, yPos);
	        }
		}
	}
}
