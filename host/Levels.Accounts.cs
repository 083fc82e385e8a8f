// The account screens of the title level (UiRegister, UiChildLogIn with its menu) and the prefabs they load
// by name, as a designer sets them up in Unity's editor.
using UnityEngine;

public static partial class Levels
{
	static partial void RegisterAccounts()
	{
		EngineHost.RegisterPrefab("PfUiUsername", () => Prefab<UiUsernameMain>("PfUiUsername").gameObject);
	}

	static partial void AddAccounts(UiTitle title)
	{
		UiRegister register = Add<UiRegister>("UiRegister");
		register._Visible = false;
		register.enabled = false;
		GameObject.Find("ObjRefManager").GetComponent<ObjRefManager>()._UiRegister = register;

		UiChildLogIn childLogIn = Add<UiChildLogIn>("UiChildLogIn");
		childLogIn._Visible = false;
		childLogIn._UiTitle = title;
		childLogIn.gameObject.AddComponent<UiChildLogInMenu>()._Position = new Rect(362, 190, 300, 350);
	}
}
