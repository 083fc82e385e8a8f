using UnityEngine;

/// <summary>
/// Scene object through which the title level's interfaces find each other (they register themselves in their
/// Start, or are set in the level).
/// </summary>
public class ObjRefManager : MonoBehaviour
{
	public UiTitle _UiTitle;
	public UiParents _UiParents;
	public UiRegister _UiRegister;
	public UiAddChild _UiAddChild;
	public UiAuthorize _UiAuthorize;
	public UiChildLogIn _UiChildLogIn;
	public UiMoreGames _UiMoreGames;

	static ObjRefManager mInstance;

	public static ObjRefManager pInstance
	{
		get { return mInstance; }
	}

	void Awake()
	{
		mInstance = this;
	}
}
