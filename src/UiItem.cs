using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One element of an interface: a name, a position relative to its parent item (or to the interface),
/// a size, a text, a texture and its child items. Plain items draw as a texture or a box.
/// </summary>
public class UiItem
{
	/// <summary>The item's designer data (as a layout line gives it).</summary>
	public class ItemInfo
	{
		public string _Name = "";
		public Vector2 _Pos;
		public float _Width;
		public float _Height;
		public string _Text = "";
		public Texture2D _Bitmap;
		public UiAnimInfo[] _AnimInfo;
		public int _Priority;
		public int _AnchorSide;
		public ItemInfo Copy() { return (ItemInfo)MemberwiseClone(); }
	}

	public ItemInfo mItemInfo = new ItemInfo();
	protected UiInterface mInterface;
	protected UiItem mParent;
	protected List<UiItem> mChildren = new List<UiItem>();
	protected Texture mTexture;
	protected bool mVisible = true;
	protected bool mInteractive = true;
	protected bool mDisabled = false;
	protected bool mCenterReg = false;
	protected Vector2 mScale = new Vector2(1f, 1f);
	protected UiItemUserData mUserData;
	internal UiMenu mMenu;
	Vector2 mMoveFrom, mMoveTo;
	float mMoveTime = -1f, mMoveDuration;

	public UiItem()
	{
	}

	public UiItem(float x, float y, int priority)
	{
		mItemInfo._Pos = new Vector2(x, y);
		mItemInfo._Priority = priority;
	}

	public UiItem(Texture2D tex, float x, float y, int priority) : this(x, y, priority)
	{
		SetTexture(tex);
		if (tex != null)
		{
			mItemInfo._Width = tex.width;
			mItemInfo._Height = tex.height;
		}
	}

	public string GetName() { return mItemInfo._Name; }
	public void SetName(string inName) { mItemInfo._Name = inName; }
	public virtual string GetText() { return mItemInfo._Text; }
	public virtual void SetText(string inText) { mItemInfo._Text = inText ?? ""; }
	public virtual Texture GetTexture() { return mItemInfo._Bitmap != null ? mItemInfo._Bitmap : mTexture; }

	public void SetTexture(Texture inTexture)
	{
		mTexture = inTexture;
		mItemInfo._Bitmap = inTexture as Texture2D;
	}
	public UiItemUserData GetUserData() { return mUserData; }
	public void SetUserData(UiItemUserData inData) { mUserData = inData; }
	public int GetPriority() { return mItemInfo._Priority; }
	public int GetAnchorSide() { return mItemInfo._AnchorSide; }
	public Vector2 GetPosition() { return mItemInfo._Pos; }
	public float GetWidth() { return mItemInfo._Width * mScale.x; }
	public float GetHeight() { return mItemInfo._Height * mScale.y; }

	public void SetPosition(float x, float y)
	{
		mItemInfo._Pos = new Vector2(x, y);
	}

	public void SetPosition(float x, float y, int inAnchorSide)
	{
		mItemInfo._AnchorSide = inAnchorSide;
		SetPosition(x, y);
	}

	/// <summary>With inCenter the item's centre goes to (x, y).</summary>
	public void SetPosition(float x, float y, bool inCenter)
	{
		SetPosition(inCenter && !mCenterReg ? x - GetWidth() / 2 : x, inCenter && !mCenterReg ? y - GetHeight() / 2 : y);
	}

	public void SetWidthHeight(float w, float h)
	{
		mItemInfo._Width = w;
		mItemInfo._Height = h;
	}

	public void SetScale(float x, float y) { mScale = new Vector2(x, y); }

	public void SetScaleInPixels(float w, float h)
	{
		mScale = new Vector2(1f, 1f);
		SetWidthHeight(w, h);
	}

	/// <summary>When true the position is the item's centre, not its top left corner.</summary>
	public void SetCenterReg(bool inCenter) { mCenterReg = inCenter; }

	public virtual void SetVisibility(bool inVisible) { mVisible = inVisible; }
	public bool IsVisible() { return mVisible; }
	public void SetInteractive(bool inInteractive) { mInteractive = inInteractive; }
	public bool IsInteractive() { return mInteractive; }
	public virtual void SetDisabled(bool inDisabled) { mDisabled = inDisabled; }
	public bool IsDisabled() { return mDisabled; }
	public void Disable() { SetDisabled(true); }

	public UiItem GetParentItem() { return mParent; }
	public UiInterface GetInterface() { return mInterface; }
	public List<UiItem> GetChildItems() { return mChildren; }

	public void AddChildItem(UiItem inItem)
	{
		if (inItem.mParent != null)
			inItem.mParent.mChildren.Remove(inItem);
		inItem.mParent = this;
		inItem.SetInterface(mInterface);
		mChildren.Add(inItem);
	}

	public void RemoveChildItem(UiItem inItem)
	{
		if (mChildren.Remove(inItem))
			inItem.mParent = null;
	}

	internal void SetInterface(UiInterface inInterface)
	{
		mInterface = inInterface;
		foreach (UiItem c in mChildren)
			c.SetInterface(inInterface);
	}

	/// <summary>Finds a descendant by name (depth first).</summary>
	public UiItem FindChildItem(string inName)
	{
		return FindIn(mChildren, inName);
	}

	/// <summary>Finds an item of inItems or one of their descendants by name (depth first).</summary>
	public static UiItem FindIn(List<UiItem> inItems, string inName)
	{
		foreach (UiItem item in inItems)
		{
			if (item.GetName() == inName)
				return item;
			UiItem found = FindIn(item.mChildren, inName);
			if (found != null)
				return found;
		}
		return null;
	}

	public UiItem FindChildItemAt(int idx)
	{
		return idx >= 0 && idx < mChildren.Count ? mChildren[idx] : null;
	}

	/// <summary>Slides the item from one position to another over the duration; the interface's EndMoveTo follows.</summary>
	public void MoveTo(Vector2 inFrom, Vector2 inTo, float inDuration)
	{
		mMoveFrom = inFrom;
		mMoveTo = inTo;
		mMoveDuration = inDuration;
		mMoveTime = 0f;
		mItemInfo._Pos = inFrom;
	}

	public void StopMoveTo() { mMoveTime = -1f; }

	/// <summary>A copy of the item and its children, with no parent; the user data is shared.</summary>
	public virtual UiItem Duplicate()
	{
		UiItem copy = (UiItem)MemberwiseClone();
		copy.mItemInfo = mItemInfo.Copy();
		copy.mParent = null;
		copy.mMenu = null;
		copy.mChildren = new List<UiItem>();
		foreach (UiItem c in mChildren)
			copy.AddChildItem(c.Duplicate());
		return copy;
	}

	/// <summary>Per frame: movement, and whatever the item type animates.</summary>
	public virtual void UpdateItem(float dt)
	{
		if (mMoveTime >= 0f)
		{
			mMoveTime += dt;
			float t = mMoveDuration > 0f ? Mathf.Clamp01(mMoveTime / mMoveDuration) : 1f;
			mItemInfo._Pos = mMoveFrom + (mMoveTo - mMoveFrom) * t;
			if (t >= 1f)
			{
				mMoveTime = -1f;
				if (mInterface != null)
					mInterface.EndMoveTo(this);
			}
		}
		for (int i = 0; i < mChildren.Count; i++)
			mChildren[i].UpdateItem(dt);
	}

	/// <summary>The item's rect in GUI coordinates (y down), from its parents and its interface.</summary>
	public Rect GetScreenRect()
	{
		Vector2 origin = mParent != null ? mParent.GetOrigin() : (mInterface != null ? mInterface._Pos : Vector2.zero);
		float w = GetWidth(), h = GetHeight();
		float x = origin.x + mItemInfo._Pos.x, y = origin.y + mItemInfo._Pos.y;
		if (mCenterReg)
		{
			x -= w / 2;
			y -= h / 2;
		}
		float s = mInterface != null ? mInterface.GetScreenScale() : 1f;
		return new Rect(x * s, y * s, w * s, h * s);
	}

	Vector2 GetOrigin()
	{
		Vector2 origin = mParent != null ? mParent.GetOrigin() : (mInterface != null ? mInterface._Pos : Vector2.zero);
		return origin + mItemInfo._Pos;
	}

	/// <summary>Draws the item's own control; the interface has set its name and GUI.enabled.</summary>
	public virtual void Draw(Rect r)
	{
		Texture tex = GetTexture();
		if (tex != null && string.IsNullOrEmpty(mItemInfo._Text))
			GUI.DrawTexture(r, tex);
		else
			GUI.Box(r, mItemInfo._Text);
	}
}
