// The ride level (GameScene) and the prefabs it loads by name, as a designer sets them up in Unity's editor: the
// game manager with its track and cycle, the selection screen, the lesson menu, the HUD with its pause and tutorial
// boxes, the console, animals and obstacles along the track (z is the distance along it), the riders and rides of the
// store data, the projectile, the star and the reward screen. Models, clips and textures are blank placeholders.
using UnityEngine;

public static partial class Levels
{
	static readonly string[] Riders = { "Max", "Zoe", "Robo", "Penguin" };
	static readonly string[] Rides = { "Sled", "Tube", "Rocket", "Surf" };

	static partial void RegisterRide()
	{
		EngineHost.RegisterLevel(GAME_SCENE, BuildGameScene);
		RegisterPrefabs("PfRider", Riders, BuildRider);
		RegisterPrefabs("PfRide", Rides, name => BuildCycle(name, true).gameObject);
		EngineHost.RegisterPrefab("PfUiMonsterEnd", BuildMonsterEnd);
		EngineHost.RegisterPrefab("PfCycleBlast", BuildBlast);
		EngineHost.RegisterPrefab("PfBlastEffect", () => new GameObject("PfBlastEffect"));
		RegisterPrefab<TextMesh>("PfPointText");
		RegisterPrefab<ParticleEmitter>("PfCongratParticle");
		EngineHost.RegisterPrefab("PfStar", BuildStar);
		RegisterPrefab<ParticleEmitter>("PfRideParticles");
	}

	static void BuildGameScene()
	{
		CycleGameManager game = Add<CycleGameManager>("CycleGameManager");
		game._TrackManager = game.gameObject.AddComponent<TrackManager>();
		game._MenuMusic = Placeholder<AudioClip>("MusicRideMenu");
		game._CycleGoSound = Placeholder<AudioClip>("VOCycleGo");
		game._CycleController = BuildCycle("Cycle", false);

		UiCycleHUD hud = Add<UiCycleHUD>("UiCycleHUD");
		hud._Visible = false;
		hud._EventObject = game.gameObject;
		hud._CollectStarsVO = new AudioClip[] { Placeholder<AudioClip>("VOCollectStars1"), Placeholder<AudioClip>("VOCollectStars2"), Placeholder<AudioClip>("VOCollectStars3") };
		hud._OnCountDown = Placeholder<AudioClip>("SndCountDown");
		hud._TiltControlHelpVO = Placeholder<AudioClip>("VOTiltHelp");
		hud._SlideControlHelpVO = Placeholder<AudioClip>("VOSlideHelp");
		hud._WarningSound = Placeholder<AudioClip>("SndWarning");
		hud._PowerUpVO = Placeholder<AudioClip>("VOPowerUp");
		game._HUDObject = hud.gameObject;
		UiPauseDB pause = Add<UiPauseDB>("UiPauseDB");
		pause._Visible = false;
		pause._UiCycleHUD = hud;
		pause._MainScene = TITLE;
		pause._SliderControlHelpVO = hud._SlideControlHelpVO;
		pause._TiltControlHelpVO = hud._TiltControlHelpVO;
		hud._UiPauseDB = pause;
		UiTutorialDB tutorial = Add<UiTutorialDB>("UiTutorialDB");
		tutorial._Visible = false;
		tutorial._UiCycleHUD = hud;
		tutorial._SndControls = Placeholder<AudioClip>("VOControls");

		UiInventory inventory = Add<UiInventory>("UiInventory");
		inventory._MainScene = TITLE;
		inventory._LockedIcon = Placeholder<Texture2D>("IcoLock");
		inventory._LoadingGears = Placeholder<Texture2D>("AniLoadingGears");
		inventory._CharSelVO = Placeholder<AudioClip>("VOCharSelect");
		inventory._RiderDataList = new IAPItemData[0];
		inventory._RideDataList = new IAPItemData[0];
		Menu<UiPlayerSelectScroll>(inventory, new Rect(15, 100, 110, 460));
		Menu<UiScrollInventory>(inventory, new Rect(899, 100, 110, 460));
		CoIdleManager idles = inventory.gameObject.AddComponent<CoIdleManager>();
		idles._IdleInfo = new CharAnimInfo();
		idles._IdleInfo._Type = CharacterAnimType.IDLE;
		idles._IdleInfo._TimeInterval = new MinMax { _Min = 2, _Max = 4 };
		idles._IdleInfo._DefaultAnimName = new Anim { _AnimationName = "Idle" };
		idles._IdleInfo._AnimationSequences = new AnimationStates[]
		{
			IdleState(AnimationStates.CharacterAnimStates.ENTER_STATE, "Wave"),
			IdleState(AnimationStates.CharacterAnimStates.ANIMATE_STATE, "Jump", "Spin"),
			IdleState(AnimationStates.CharacterAnimStates.EXIT_STATE, "Bow"),
		};

		UiCycleLessonMB lessons = Add<UiCycleLessonMB>("UiCycleLessonMB");
		lessons._GameMsgObject = game.gameObject;
		lessons._LockTexture = Placeholder<Texture2D>("IcoLock");
		UiLessonMBLoading wait = lessons.gameObject.AddComponent<UiLessonMBLoading>();
		wait._Visible = false;
		lessons.gameObject.AddComponent<UiLessonMBScrollMenu>().mMainUI = lessons;

		UiConsole console = Add<UiConsole>("UiConsole");
		console._Visible = false;
		console.gameObject.AddComponent<TutorialConsole>();
		console.gameObject.AddComponent<TutorialMgrConsole>();

		BuildAnimal("AnimalCow", 50);
		BuildAnimal("AnimalSheep", 150);
		BuildAnimal("AnimalPig", 300);
		GameObject barrel = new GameObject("ObstacleBarrel");
		barrel.transform.position = new Vector3(0, 0, 40);
		barrel.AddComponent<CycleObstacle>()._Points = 25;
		barrel.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
	}

	static AnimationStates IdleState(AnimationStates.CharacterAnimStates state, params string[] clips)
	{
		AnimationStates s = new AnimationStates();
		s._AnimState = state;
		s._Animations = System.Array.ConvertAll(clips, c => new Anim { _AnimationName = c });
		s._Sounds = new AudioClip[] { Placeholder<AudioClip>("SndIdle" + clips[0]) };
		return s;
	}

	// A cycle: the controller on the root, the model (_Cycle, with its renderer) below it; a ride of the store also has
	// its particles and the magnet that rides with the model and pulls the stars within its reach.
	static CycleController BuildCycle(string name, bool ride)
	{
		CycleController cycle = Add<CycleController>(name);
		cycle._Cycle = new GameObject(name + "Model");
		cycle._Cycle.transform.parent = cycle.transform;
		cycle._Cycle.AddComponent<Renderer>();
		if (!ride)
			return cycle;
		cycle._RideParticles = Placeholder<GameObject>("PfRideParticles");
		GameObject magnet = new GameObject(name + "Magnet");
		magnet.transform.parent = cycle._Cycle.transform;
		magnet.AddComponent<PUMagnet>();
		BoxCollider reach = magnet.AddComponent<BoxCollider>();
		reach.isTrigger = true;
		reach.size = new Vector3(20, 20, 20);
		return cycle;
	}

	static GameObject BuildRider(string name)
	{
		CycleRider rider = Prefab<CycleRider>(name);
		rider.RiderSndIntro = new AudioClip[] { Placeholder<AudioClip>("VO" + name + "Intro") };
		rider.RiderSndStart = new AudioClip[] { Placeholder<AudioClip>("VO" + name + "Start") };
		Animation anim = rider.gameObject.AddComponent<Animation>();
		foreach (string clip in new[] { "Idle", "Wave", "Jump", "Spin", "Bow" })
		{
			AnimationClip c = Placeholder<AnimationClip>(clip);
			anim.AddClip(c, clip);
		}
		anim.clip = anim.GetClip("Idle");
		return rider.gameObject;
	}

	// An animal beside the track at distance z: its parts react with a clip and a sound when the ride passes.
	static void BuildAnimal(string name, float z)
	{
		AnimalObstacle animal = Add<AnimalObstacle>(name);
		animal.transform.position = new Vector3(15, 0, z);
		GameObject body = new GameObject(name + "Body");
		body.transform.parent = animal.transform;
		ObClickableAnimate part = body.AddComponent<ObClickableAnimate>();
		part._Animation = Placeholder<AnimationClip>("React");
		part._ClickSound._AudioClip = Placeholder<AudioClip>("Snd" + name);
		Animation anim = body.AddComponent<Animation>();
		anim.AddClip(Placeholder<AnimationClip>("Graze"), "Graze");
		anim.AddClip(part._Animation, "React");
		anim.clip = anim.GetClip("Graze");
	}

	static GameObject BuildBlast()
	{
		CycleBlast blast = Prefab<CycleBlast>("PfCycleBlast");
		blast._CollideEffect = Placeholder<GameObject>("PfBlastEffect");
		blast._PointText = Placeholder<GameObject>("PfPointText");
		BoxCollider c = blast.gameObject.AddComponent<BoxCollider>();
		c.isTrigger = true;
		return blast.gameObject;
	}

	// A star on the track, near enough to the start for the cycle's magnet.
	static GameObject BuildStar()
	{
		CyclePowerUp star = Prefab<CyclePowerUp>("PfStar");
		star._Type = CycleObstacleType.POWERUP;
		star.transform.position = new Vector3(5, 0, 8);
		star.gameObject.AddComponent<BoxCollider>();
		return star.gameObject;
	}

	static GameObject BuildMonsterEnd()
	{
		UiMonsterEnd end = Prefab<UiMonsterEnd>("PfUiMonsterEnd");
		end._OnStickerClicked = Placeholder<AudioClip>("SndStickerClick");
		end._PickStickerVO = Placeholder<AudioClip>("VOPickSticker");
		end._CongratParticle = Placeholder<GameObject>("PfCongratParticle");
		return end.gameObject;
	}
}
