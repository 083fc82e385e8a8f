/*
 * When the scene starts, loads the sticker book prefab from resources, places an instance at z
 * 1000, fills it with the unlocked tracks and the returning-from-game flag, and logs the screen
 * view.
 */
using UnityEngine;

public class LoadStickerBook : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GameObject aStickerBook = RsResourceManager.LoadAssetFromResources("PfStickerBook") as GameObject;
		GameObject aBookInstance = (GameObject)Instantiate( aStickerBook );
		aBookInstance.transform.position = new Vector3(0,0,1000);
        aBookInstance.GetComponent<StickerBook> ().DisplayStickerBook
            (
                GameSettings.pInstance.pUnlockedTrackList,
                GameSettings.pInstance._IsReturningFromGame
            );
        AnalyticAgent.LogScreenEvent("Sticker Book");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
