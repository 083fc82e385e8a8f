using System.Collections.Generic;
using UnityEngine;

// An interface's items come from its layout, the text file Resources/Layouts/<ClassName>.txt
// (src/Resources/Layouts/ in the source tree), one item a line:
//   Type Name x y width height Parent Text
// Type is UiItem, UiButton, UiToggleButton, UiEditBox, UiText, UiSliderBar or UiAnim2D, optionally followed by
// flags: /hidden (starts invisible), /off (not interactive), /disabled. x and y are GUI units (y down) relative to
// the Parent item, or to the interface's _Pos when Parent is "-"; a parent is named on an earlier line, or is the class
// name of one of the interface's menus (the item is then that menu's, placed by the menu). Text is the
// rest of the line and may be empty; for a UiAnim2D it lists its clips' lengths in seconds (each clip gets a
// placeholder frame a second). Blank lines and lines starting with # are skipped. No file: no items.

/// <summary>
/// A screen of items. Draws its visible items through GUI in OnGUI and turns the mouse into ProcessMousePress,
/// ProcessMouseDown (every frame held), ProcessClicked (released over the pressed item) and ProcessHoverExit.
/// </summary>
public class UiInterface : MonoBehaviour
{
	public bool _Visible = true;
	public bool _NotInteractive = false;
	public Vector2 _Pos;
	public float _ScreenHorRes = 1024f;
	public float _ScreenVerRes = 768f;
	public float _SlideDuration = 0.5f;

	/// <summary>The interface that takes all input while set (SetExclusive); null when none.</summary>
	public static UiInterface _GlobalExclusiveInt = null;

	public List<UiItem> mItems = new List<UiItem>();
	public List<UiMenu> mMenus = new List<UiMenu>();
	protected bool mInteractive = true;
	protected bool mDisabled = false;

	static List<UiInterface> mInterfaces = new List<UiInterface>();
	static Texture2D mExclusiveMask;
	static UiItem mMouseOverItem;
	static UiItem mPressedItem;
	static int mInputFrame = -1;
	static int mProcessedFrame = -1;

	public virtual void Awake()
	{
		mInterfaces.Add(this);
		Initialize();
	}

	/// <summary>Reads the layout and sets up the menus (UiMenu components on this object).</summary>
	public virtual void Initialize()
	{
		mItems.Clear();
		mMenus = new List<UiMenu>(GetComponents<UiMenu>());
		foreach (UiMenu menu in mMenus)
			menu.Initialize(this);
		TextAsset layout = Resources.Load("Layouts/" + GetType().Name) as TextAsset;
		if (layout != null)
			ReadLayout(layout.text);
	}

	void ReadLayout(string inText)
	{
		Dictionary<string, UiItem> byName = new Dictionary<string, UiItem>();
		foreach (string raw in inText.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line[0] == '#')
				continue;
			string[] f = line.Split(new char[] { ' ', '\t' }, 8, System.StringSplitOptions.RemoveEmptyEntries);
			if (f.Length < 7)
			{
				UtDebug.LogError(GetType().Name + " layout: bad line: " + line);
				continue;
			}
			string[] type = f[0].Split('/');
			UiItem item = CreateItem(type[0]);
			item.SetName(f[1]);
			item.SetPosition(ParseF(f[2]), ParseF(f[3]));
			item.SetWidthHeight(ParseF(f[4]), ParseF(f[5]));
			string text = f.Length > 7 ? f[7] : "";
			if (item is UiAnim2D)
				((UiAnim2D)item).SetClips(text);
			else
				item.SetText(text);
			for (int i = 1; i < type.Length; i++)
			{
				if (type[i] == "hidden")
					item.SetVisibility(false);
				else if (type[i] == "off")
					item.SetInteractive(false);
				else if (type[i] == "disabled")
					item.SetDisabled(true);
			}
			UiItem parent;
			UiMenu menu = mMenus.Find(m => m.GetType().Name == f[6]);
			if (menu != null)
				menu.AddItem(item);
			else if (f[6] != "-" && byName.TryGetValue(f[6], out parent))
				parent.AddChildItem(item);
			else
				AddItem(item);
			byName[f[1]] = item;
		}
	}

	static float ParseF(string s)
	{
		return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
	}

	static UiItem CreateItem(string inType)
	{
		switch (inType)
		{
			case "UiButton": return new UiButton();
			case "UiToggleButton": return new UiToggleButton();
			case "UiEditBox": return new UiEditBox();
			case "UiText": return new UiText();
			case "UiSliderBar": return new UiSliderBar();
			case "UiAnim2D": return new UiAnim2D();
			default: return new UiItem();
		}
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		ProcessInput();
		for (int i = 0; i < mItems.Count; i++)
			mItems[i].UpdateItem(Time.deltaTime);
	}

	public virtual void OnDestroy()
	{
		mInterfaces.Remove(this);
		if ((object)_GlobalExclusiveInt == this)
			_GlobalExclusiveInt = null;
	}

	public virtual void OnGUI()
	{
		if (!_Visible)
			return;
		if (_GlobalExclusiveInt == this && mExclusiveMask != null)
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), mExclusiveMask);
		for (int i = 0; i < mItems.Count; i++)
			DrawItem(mItems[i], false);
		foreach (UiMenu menu in mMenus)
		{
			if (menu == null || !menu.IsVisible())
				continue;
			foreach (UiItem item in menu.GetShownItems())
				DrawItem(item, false);
		}
		GUI.enabled = true;
	}

	void DrawItem(UiItem inItem, bool inParentDisabled)
	{
		if (!inItem.IsVisible())
			return;
		bool disabled = inParentDisabled || mDisabled || inItem.IsDisabled();
		GUI.enabled = !disabled;
		GUI.SetNextControlName(inItem.GetName());
		inItem.Draw(inItem.GetScreenRect());
		List<UiItem> children = inItem.GetChildItems();
		for (int i = 0; i < children.Count; i++)
			DrawItem(children[i], disabled);
	}

	// ---- input ----

	/// <summary>Once a frame, for all interfaces: hit test the mouse and send the item events.</summary>
	static void ProcessInput()
	{
		int frame = Time.frameCount;
		if (frame < mInputFrame)
			mInputFrame = mProcessedFrame = -1;
		if (frame == mInputFrame)
			return;
		mInputFrame = frame;
		mInterfaces.RemoveAll(ui => ui == null);
		Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		UiItem over = null;
		for (int i = mInterfaces.Count - 1; i >= 0 && over == null; i--)
			over = mInterfaces[i].HitTest(mouse);
		UiItem old = mMouseOverItem;
		mMouseOverItem = over;
		if (old != null && old != over && old.GetInterface() != null)
			old.GetInterface().ProcessHoverExit(old);
		if (Input.GetMouseButtonDown(0))
		{
			mPressedItem = null;
			if (over != null && !IsInputProcessed() && !over.GetInterface().IsItemDisabled(over))
			{
				mPressedItem = over;
				over.GetInterface().ProcessMousePress(over);
			}
		}
		UiItem pressed = mPressedItem;
		if (pressed == null || pressed.GetInterface() == null)
			return;
		UiInterface ui = pressed.GetInterface();
		if (Input.GetMouseButton(0) && pressed == over && !IsInputProcessed() && !ui.IsItemDisabled(pressed))
			ui.ProcessMouseDown(pressed);
		if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0))
		{
			mPressedItem = null;
			if (pressed == over && !IsInputProcessed() && !ui.IsItemDisabled(pressed))
				ui.Click(pressed);
		}
	}

	/// <summary>A click: the item's menu selects it, a toggle button flips, then ProcessClicked.</summary>
	void Click(UiItem inItem)
	{
		UiItem root = inItem;
		while (root.GetParentItem() != null)
			root = root.GetParentItem();
		if (root.mMenu != null)
			root.mMenu.ProcessSelected(inItem, root.mMenu.FindItemIndex(root));
		UiToggleButton toggle = inItem as UiToggleButton;
		if (toggle != null)
			toggle.SetStateUp(!toggle.IsUp());
		foreach (UiMenu menu in mMenus)
			if (menu != null)
				menu.ProcessPageButton(inItem);
		ProcessClicked(inItem);
	}

	/// <summary>Visible, interactive, enabled, and not shut out by an exclusive interface.</summary>
	public bool TakesInput()
	{
		return _Visible && mInteractive && !_NotInteractive && isActiveAndEnabled
			&& (_GlobalExclusiveInt == null || _GlobalExclusiveInt == this);
	}

	/// <summary>The topmost (last drawn) shown, interactive item under the GUI point, or null.</summary>
	UiItem HitTest(Vector2 inPoint)
	{
		if (!TakesInput())
			return null;
		for (int m = mMenus.Count - 1; m >= 0; m--)
		{
			if (mMenus[m] == null || !mMenus[m].IsVisible() || !mMenus[m].IsInteractive())
				continue;
			List<UiItem> shown = mMenus[m].GetShownItems();
			for (int i = shown.Count - 1; i >= 0; i--)
			{
				UiItem hit = HitTest(shown[i], inPoint);
				if (hit != null)
					return hit;
			}
		}
		for (int i = mItems.Count - 1; i >= 0; i--)
		{
			UiItem hit = HitTest(mItems[i], inPoint);
			if (hit != null)
				return hit;
		}
		return null;
	}

	static UiItem HitTest(UiItem inItem, Vector2 inPoint)
	{
		if (!inItem.IsVisible())
			return null;
		List<UiItem> children = inItem.GetChildItems();
		for (int i = children.Count - 1; i >= 0; i--)
		{
			UiItem hit = HitTest(children[i], inPoint);
			if (hit != null)
				return hit;
		}
		return inItem.IsInteractive() && inItem.GetScreenRect().Contains(inPoint) ? inItem : null;
	}

	bool IsItemDisabled(UiItem inItem)
	{
		if (mDisabled)
			return true;
		for (UiItem it = inItem; it != null; it = it.GetParentItem())
			if (it.IsDisabled())
				return true;
		return false;
	}

	public virtual void ProcessMousePress(UiItem item)
	{
	}

	public virtual void ProcessMouseDown(UiItem item)
	{
	}

	public virtual void ProcessClicked(UiItem item)
	{
	}

	public virtual void ProcessHoverExit(UiItem item)
	{
	}

	/// <summary>Called by an item when its MoveTo ends.</summary>
	public virtual void EndMoveTo(UiItem item)
	{
	}

	/// <summary>Called by a UiAnim2D when a clip (index aidx) ends.</summary>
	public virtual void OnAnimEnd(UiAnim2D item, int aidx)
	{
	}

	/// <summary>Called when a slider bar is dragged to a new value.</summary>
	public virtual void OnSliderChanged(UiSliderBar item, float newVal)
	{
	}

	/// <summary>The item under the mouse that would take a press now, in any interface.</summary>
	public static UiItem GetGlobalMouseOverItem()
	{
		return mMouseOverItem != null && mMouseOverItem.GetInterface() != null ? mMouseOverItem : null;
	}

	/// <summary>The current press is used up: no other interface or touch listener handles it this frame.</summary>
	public static void MarkInputProcessed()
	{
		mProcessedFrame = Time.frameCount;
		mPressedItem = null;
	}

	/// <summary>The item pressed and not yet released, or null.</summary>
	public static UiItem GetPressedItem()
	{
		return mPressedItem;
	}

	public static bool IsInputProcessed()
	{
		return mProcessedFrame == Time.frameCount;
	}

	/// <summary>Only inInterface takes input, drawn over inMask; null gives input back to all.</summary>
	public static void SetExclusive(UiInterface inInterface, Texture2D inMask)
	{
		_GlobalExclusiveInt = inInterface;
		mExclusiveMask = inInterface != null ? inMask : null;
		mPressedItem = null;
	}

	// ---- items ----

	public UiItem FindItem(string inName)
	{
		UiItem item = UiItem.FindIn(mItems, inName);
		if (item != null)
			return item;
		foreach (UiMenu menu in mMenus)
		{
			UiItem found = menu != null ? menu.FindItem(inName) : null;
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>Adds a top-level item (taken out of any parent item or menu) and returns it.</summary>
	public UiItem AddItem(UiItem inItem)
	{
		if (inItem.GetParentItem() != null)
			inItem.GetParentItem().RemoveChildItem(inItem);
		if (inItem.mMenu != null)
			inItem.mMenu.RemoveItem(inItem);
		inItem.SetInterface(this);
		if (!mItems.Contains(inItem))
			mItems.Add(inItem);
		return inItem;
	}

	public void RemoveItem(UiItem inItem)
	{
		if (!mItems.Remove(inItem) && inItem.GetParentItem() != null)
			inItem.GetParentItem().RemoveChildItem(inItem);
	}

	/// <summary>A copy of the item with copies of its children, belonging to this interface but not yet added.</summary>
	public UiItem DuplicateItem(UiItem inItem)
	{
		UiItem copy = inItem.Duplicate();
		copy.SetInterface(this);
		return copy;
	}

	public UiItem DuplicateItem(string inName)
	{
		return DuplicateItem(FindItem(inName));
	}

	public virtual void SetVisibility(bool inVisible)
	{
		_Visible = inVisible;
	}

	public bool IsVisible()
	{
		return _Visible;
	}

	public virtual void Show(bool inShow)
	{
		SetVisibility(inShow);
	}

	public void SetInteractive(bool inInteractive)
	{
		mInteractive = inInteractive;
	}

	public void SetDisabled(bool inDisabled)
	{
		mDisabled = inDisabled;
	}

	public void SetPosition(float x, float y)
	{
		_Pos = new Vector2(x, y);
	}

	/// <summary>The framework keeps no size for an interface: its items are placed from _Pos.</summary>
	public void SetWidthHeight(float w, float h)
	{
	}

	/// <summary>Screen pixels per layout unit (the layout is made for _ScreenHorRes x _ScreenVerRes).</summary>
	public float GetScreenScale()
	{
		return _ScreenVerRes > 0 ? Screen.height / _ScreenVerRes : 1f;
	}
}
