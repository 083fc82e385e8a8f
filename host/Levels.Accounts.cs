// The account screens of the title level (UiRegister, UiChildLogIn with its menu) and the prefabs they load
// by name, as a designer sets them up in Unity's editor.
using UnityEngine;

public static partial class Levels
{
	static partial void RegisterAccounts()
	{
		RegisterPrefab<UiUsernameMain>("PfUiUsername");
	}

	static partial void AddAccounts(UiTitle title, ObjRefManager refs)
	{
		refs._UiRegister = Closed<UiRegister>("UiRegister");

		UiChildLogIn childLogIn = Add<UiChildLogIn>("UiChildLogIn");
		childLogIn._Visible = false;
		childLogIn._UiTitle = title;
		Menu<UiChildLogInMenu>(childLogIn, new Rect(362, 190, 300, 350));
	}
}
