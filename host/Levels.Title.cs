// The title's own levels: the intro cut scene that the title's movie button loads.
using UnityEngine;

public static partial class Levels
{
	static partial void RegisterTitle()
	{
		EngineHost.RegisterLevel(CUT_SCENE, BuildCutScene);
	}

	// The intro movie: an animated object whose controller goes back to the title at the clip's end or on a click.
	static void BuildCutScene()
	{
		GameObject scene = new GameObject("CutSceneAnim");
		Animation anim = scene.AddComponent<Animation>();
		anim.clip = Placeholder<AnimationClip>("CutSceneIntro");
		anim.clip.length = 5f;
		scene.AddComponent<CsMadCutSceneAnim>()._NextLevel = TITLE;
	}
}
