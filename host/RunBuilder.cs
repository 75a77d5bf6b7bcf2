// The run's objects: game manager, runner, camera, track sections with their obstacle sets, the pool prefabs and the animator graphs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class RunBuilder
	{
		/// <summary>
		/// Only the length of this array is used below. Each index from 0 to 3 is cast to
		/// eEnvironment, so the first four enum values are the environments that get prefabs.
		/// </summary>
		static readonly string[] Environments = { "JUNGLE", "TOWN", "SNOW", "BASE" };
		/// <summary>
		/// These are the straight section numbers. SectionNumbers yields them after 0, and Set
		/// registers every obstacle set for each of them.
		/// </summary>
		static readonly int[] Straights = { 1, 2, 4, 5, 9, 10, 11, 12, 13, 14, 15, 17 };
		/// <summary>
		/// Each kind becomes a pool prefab path per environment, such as "Pool/TOWN/SLIDE_SIGN",
		/// and Obstacle picks the collider shape from the name.
		/// </summary>
		static readonly string[] ObstacleKinds = { "SLIDE_OBSTACLE", "SINGLE_LANE_JUMP", "DOUBLE_LANE_JUMP", "TRIPLE_LANE_JUMP", "JUMP_AND_SLIDE", "SLIDE_SIGN", "DESTRUCTIBLE_CRATE", "LANE_BLOCKER" };

		public static void RegisterPrefabs()
		{
			// The graphs are keyed by name. The components built below point at them through a
			// RuntimeAnimatorController with the same name, such as "Runner" or "Camera".
			Animator.RegisterGraph("Runner", RunnerGraph());
			Animator.RegisterGraph("Camera", CameraGraph());
			// The parachute leaves Idle for Open on TriggerParachuteAnimation from no named source
			// state, and it returns to Idle when Open exits.
			Animator.RegisterGraph("Parachute", new AnimatorGraph().AddState("Idle", 1f, true).AddState("Open", 1f).OnTrigger(null, "Open", "TriggerParachuteAnimation").OnExit("Open", "Idle"));
			// The drone plays Jump on TriggerJump and goes back to Fly. While bSlide is true it
			// stays in Slide, and it goes back to Fly when bSlide turns false.
			Animator.RegisterGraph("Drone", new AnimatorGraph().AddState("Fly", 1f, true).AddState("Jump", 0.8f).AddState("Slide", 0.5f, true)
				.OnTrigger("Fly", "Jump", "TriggerJump").OnExit("Jump", "Fly").OnBool("Fly", "Slide", "bSlide", true).OnBool("Slide", "Fly", "bSlide", false));

			foreach (string runner in Enum.GetNames(typeof(cCharacterManager.eRunner)))
			{
				// Each loop copies its variable into a local, so every factory lambda keeps its
				// own runner name, section number, obstacle kind or gem type.
				string name = runner;
				EngineHost.RegisterPrefab("Characters/" + name, () => Runner(name));
			}
			for (int e = 0; e < Environments.Length; e++)
			{
				cSectionsManager.eEnvironment env = (cSectionsManager.eEnvironment)e;
				foreach (int n in SectionNumbers(env))
				{
					int number = n;
					// The path reads like "Sections/SNOW/16". Sections() builds the same strings
					// for the sections manager, so the two formats must stay the same.
					EngineHost.RegisterPrefab("Sections/" + env + "/" + number, () => Section(env, number));
				}
				foreach (string k in ObstacleKinds)
				{
					string kind = k;
					EngineHost.RegisterPrefab("Pool/" + env + "/" + kind, () => Obstacle(env, kind));
				}
			}
			foreach (cGems.eGemType t in new[] { cGems.eGemType.WHITE, cGems.eGemType.BLUE, cGems.eGemType.RED })
			{
				cGems.eGemType type = t;
				EngineHost.RegisterPrefab("Pool/GEM_" + type, () => Gem(type));
			}
			// The briefcase pickup is a 1×1×1 trigger box centred one unit up, so it rests on the
			// ground.
			EngineHost.RegisterPrefab("Pickups/pickup_mystery_briefcase", () => Make.Box("pickup_mystery_briefcase", null, new Vector3(0f, 1f, 0f), Vector3.one).gameObject);
			EngineHost.RegisterPrefab("Tweakables", () => Make.Add<cTweakables>("Tweakables").gameObject);
		}

		/// <summary>
		/// Gives 0, then the twelve straights, then the turns 3, 6 and 16. BASE leaves out 0, so it
		/// has 15 sections and every other environment has 16.
		/// </summary>
		static IEnumerable<int> SectionNumbers(cSectionsManager.eEnvironment env)
		{
			if (env != cSectionsManager.eEnvironment.BASE) yield return 0;
			foreach (int n in Straights) yield return n;
			yield return 3;
			yield return 6;
			yield return 16;
		}

		static AnimatorGraph RunnerGraph()
		{
			AnimatorGraph g = new AnimatorGraph();
			// Each state gets a name and a number. Some also get true; the looping ones, such as
			// _run and _slide_loop, are marked this way.
			g.AddState("Initial Empty State", 1f, true).AddState("_idle", 2f, true).AddState("Unload Runner", 0.1f, true)
			 .AddState("_intro_run", 1f).AddState("_run", 0.6f, true).AddState("_jump", 0.8f).AddState("_slide_start", 0.15f)
			 .AddState("_slide_loop", 0.5f, true).AddState("_slide_end", 0.15f).AddState("_run_with_gun", 0.6f, true)
			 .AddState("_death_hit", 1.5f).AddState("_death_stumble", 1.5f).AddState("_death_slide", 1.5f).AddState("_death_fall", 2f)
			 .AddState("_death_water", 2f).AddState("_resurrection", 2f).AddState("_airdrop", 1f, true).AddState("_airdrop_land", 0.5f)
			 .AddState("_touch_wall_left", 0.3f).AddState("_touch_wall_right", 0.3f).AddState("_transition_to_base", 1f).AddState("_jetpack", 1f, true);
			// A _run cycle fires two Footstep events, at 0.25 and 0.75. A landing fires Land, and
			// a water death fires Drowning early.
			g.AddEvent("_run", 0.25f, "Footstep").AddEvent("_run", 0.75f, "Footstep").AddEvent("_jump", 0.9f, "Land")
			 .AddEvent("_airdrop_land", 0.5f, "Land").AddEvent("_death_water", 0.2f, "Drowning");
			// The initial state goes to "Unload Runner" on TriggerGameStarted or straight to _idle
			// on TriggerGameStartedInstant. bIntroRun starts _intro_run, which exits into _run.
			// TriggerAirdrop is used twice: the first goes from _idle to _airdrop, the second from
			// _airdrop to _airdrop_land. A slide runs start, loop, end, and the loop holds until
			// bSlide turns false.
			g.OnTrigger("Initial Empty State", "Unload Runner", "TriggerGameStarted").OnTrigger("Initial Empty State", "_idle", "TriggerGameStartedInstant")
			 .OnTrigger("Initial Empty State", "Unload Runner", "TriggerChangeRunner").OnTrigger("_idle", "Unload Runner", "TriggerChangeRunner")
			 .OnBool("_idle", "_intro_run", "bIntroRun", true).OnBool("Initial Empty State", "_intro_run", "bIntroRun", true)
			 .OnExit("_intro_run", "_run")
			 .OnTrigger("_idle", "_airdrop", "TriggerAirdrop").OnTrigger("_airdrop", "_airdrop_land", "TriggerAirdrop").OnExit("_airdrop_land", "_run")
			 .OnTrigger("_run", "_jump", "TriggerJump").OnExit("_jump", "_run")
			 .OnBool("_run", "_slide_start", "bSlide", true).OnExit("_slide_start", "_slide_loop").OnBool("_slide_loop", "_slide_end", "bSlide", false).OnExit("_slide_end", "_run")
			 .OnTrigger("_run", "_touch_wall_left", "TouchWallLeft").OnExit("_touch_wall_left", "_run")
			 .OnTrigger("_run", "_touch_wall_right", "TouchWallRight").OnExit("_touch_wall_right", "_run")
			 .OnBool("_run", "_run_with_gun", "bShooting", true).OnBool("_run_with_gun", "_run", "bShooting", false)
			 .OnBool("_run", "_jetpack", "bBoostJetpack", true).OnBool("_jetpack", "_run", "bBoostJetpack", false)
			 .OnTrigger("_run", "_transition_to_base", "TriggerTransitionToBase").OnExit("_transition_to_base", "_run")
			 .OnExit("_resurrection", "_run");
			// The death clips are entered by their triggers with no source state given. Unlike the
			// moves above, they are not limited to starting from _run.
			g.OnTrigger(null, "_death_hit", "DeathHit").OnTrigger(null, "_death_stumble", "DeathStumble").OnTrigger(null, "_death_slide", "DeathSlide")
			 .OnTrigger(null, "_death_fall", "DeathFall").OnTrigger(null, "_death_water", "TriggerDeathWater");
			return g;
		}

		static AnimatorGraph CameraGraph()
		{
			AnimatorGraph g = new AnimatorGraph();
			// Makes one looping state per eCamera value below COUNT. Each state is entered by a
			// trigger of the same name, so firing "X" puts the camera in state "X".
			for (cCameraManager.eCamera c = 0; c < cCameraManager.eCamera.COUNT; c++)
				g.AddState(c.ToString(), 1f, true).OnTrigger(null, c.ToString(), c.ToString());
			return g;
		}

		// Menu characters (character select, results, popups) use this one: idle with two fidgets.
		public static AnimatorGraph SelectGraph()
		{
			return new AnimatorGraph().AddState("Idle", 2f, true).AddState("Fidget1", 1.5f).AddState("Fidget2", 1.5f)
				.OnTrigger("Idle", "Fidget1", "TriggerFidget1").OnTrigger("Idle", "Fidget2", "TriggerFidget2").OnExit("Fidget1", "Idle").OnExit("Fidget2", "Idle");
		}

		static GameObject Runner(string name)
		{
			GameObject go = Make.Go(name);
			go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "Runner" };
			cRunner r = go.AddComponent<cRunner>();
			go.AddComponent<cCharacterAnimationEvents>();
			// Kid and male flags come from the prefab name. A name starting with either listed
			// prefix is a kid. A name is not male if it starts with one of two listed prefixes or
			// equals "TheQueen".
			r.m_bKid = name.StartsWith("DashJr") || name.StartsWith("AgentRiley");
			r.m_bMale = !(name.StartsWith("JoannaGoodtug") || name == "TheQueen" || name.StartsWith("AgentRiley"));
			r.m_CharacterSelectAnimator = new RuntimeAnimatorController { name = "CharacterSelect" };
			// The gem magnet is an inactive child with a 6-unit trigger sphere. A kinematic
			// Rigidbody lets its trigger report contacts without being moved by physics.
			GameObject magnet = Make.Go("GemMagnet", go, false);
			SphereCollider sphere = magnet.AddComponent<SphereCollider>();
			sphere.radius = 6f;
			sphere.isTrigger = true;
			magnet.AddComponent<Rigidbody>().isKinematic = true;
			r.m_GemMagnetTrigger = magnet.AddComponent<cMagnetCollision>();
			r.m_EffectsHolder = Make.Go("Effects", go);
			WorldBuilder.Runner(r);
			r.m_GadgetAttachPoint = new[] { Make.Go("GadgetAttachPoint", go) };
			Make.Go("Bip01 Pelvis", go);
			return go;
		}

		static GameObject Section(cSectionsManager.eEnvironment env, int number)
		{
			GameObject go = Make.Go("Section_" + env + "_" + number);
			cSection s = go.AddComponent<cSection>();
			s.m_EnvironmentType = env;
			s.m_SectionNumberFromName = number;
			// The turn type follows the number yielded by SectionNumbers: 3 turns left, 6 turns
			// right, 16 turns both ways, and every other number is straight.
			s.m_Type = number == 3 ? cSection.eSectionType.TYPE_TURN_LEFT : number == 6 ? cSection.eSectionType.TYPE_TURN_RIGHT
				: number == 16 ? cSection.eSectionType.TYPE_TURN_BOTH : cSection.eSectionType.TYPE_STRAIGHT;
			s.m_SectionSets = Make.Go("Sets", go);
			WorldBuilder.Section(s);
			// Tanks beside the road of every base straight that can hold the shooting event.
			if (env == cSectionsManager.eEnvironment.BASE && s.m_Type == cSection.eSectionType.TYPE_STRAIGHT && number != (int)cSectionsManager.eSectionType.SECTION_AFTER_TURN)
			{
				// Two tanks stand 6 units either side of the centre line, 10 units ahead. Each has
				// an active Intact child and an inactive Destroyed child.
				foreach (float x in new[] { -6f, 6f })
				{
					cShootingDestructible tank = Make.Add<cShootingDestructible>("Tank", go);
					tank.transform.localPosition = new Vector3(x, 0f, 10f);
					tank.m_Intact = Make.Go("Intact", tank.gameObject);
					tank.m_Destroyed = Make.Go("Destroyed", tank.gameObject, false);
				}
			}
			return go;
		}

		static GameObject Obstacle(cSectionsManager.eEnvironment env, string kind)
		{
			bool slide = kind.StartsWith("SLIDE");
			// Worked example: "SLIDE_SIGN" starts with SLIDE, so it gets a 2×2×2 box centred at y
			// 2. "DOUBLE_LANE_JUMP" gets a 4×1.2×4 box at y 0.6. "LANE_BLOCKER" gets 2×4×2 at y 2,
			// and "JUMP_AND_SLIDE" gets a thin 2×0.5×2 at y 1.15.
			Vector3 center = slide || kind == "LANE_BLOCKER" ? new Vector3(0f, 2f, 0f) : kind == "JUMP_AND_SLIDE" ? new Vector3(0f, 1.15f, 0f) : new Vector3(0f, 0.6f, 0f);
			Vector3 size = slide ? new Vector3(2f, 2f, 2f) : kind == "LANE_BLOCKER" ? new Vector3(2f, 4f, 2f) : kind == "JUMP_AND_SLIDE" ? new Vector3(2f, 0.5f, 2f)
				: kind == "DOUBLE_LANE_JUMP" ? new Vector3(4f, 1.2f, 4f) : kind == "TRIPLE_LANE_JUMP" ? new Vector3(6f, 1.2f, 6f) : new Vector3(2f, 1.2f, 2f);
			GameObject go = Make.Box(kind, null, center, size).gameObject;
			cObstacle o = go.AddComponent<cObstacle>();
			// Lane blockers and jump-and-slide pieces keep NOT_SET. Every other kind takes its
			// environment's slide or jump type, so a crate in SNOW becomes JUMP_SNOW_FENCE.
			o.m_Type = kind == "LANE_BLOCKER" || kind == "JUMP_AND_SLIDE" ? cObstacle.eObstacleType.NOT_SET : ObstacleType(env, slide);
			if (kind == "DESTRUCTIBLE_CRATE")
			{
				// A crate gets an inactive points text that cDelayedAutoDisable switches off 1.5
				// seconds after it shows. Every other kind gets a 2×6×2 helper box on the
				// MISSION_HELPERS layer.
				cCratePoints points = Make.Add<cCratePoints>("CratePoints", go, false);
				points.m_Text = points.gameObject.AddComponent<TMPro.TextMeshPro>();
				points.gameObject.AddComponent<cDelayedAutoDisable>().m_fLifeTime = 1.5f;
			}
			else
				Make.Box("Helper", go, new Vector3(0f, 3f, 0f), new Vector3(2f, 6f, 2f)).gameObject.layer = (int)cGameManager.eLayer.MISSION_HELPERS;
			return go;
		}

		static cObstacle.eObstacleType ObstacleType(cSectionsManager.eEnvironment env, bool slide)
		{
			switch (env)
			{
				case cSectionsManager.eEnvironment.TOWN: return slide ? cObstacle.eObstacleType.SLIDE_TOWN_TRUCK : cObstacle.eObstacleType.JUMP_TOWN_ROADBLOCK;
				case cSectionsManager.eEnvironment.SNOW: return slide ? cObstacle.eObstacleType.SLIDE_SNOW_CABLECAR : cObstacle.eObstacleType.JUMP_SNOW_FENCE;
				case cSectionsManager.eEnvironment.BASE: return slide ? cObstacle.eObstacleType.SLIDE_BASE_DOOR : cObstacle.eObstacleType.JUMP_BASE_DANGER_BARRIER;
				// JUNGLE and any environment value not listed above take the jungle types.
				default: return slide ? cObstacle.eObstacleType.SLIDE_JUNGLE_TREE : cObstacle.eObstacleType.JUMP_JUNGLE_BARREL;
			}
		}

		static GameObject Gem(cGems.eGemType type)
		{
			GameObject go = Make.Box("Gem_" + type, null, Vector3.zero, Vector3.one).gameObject;
			// Gems are found by the "Collision_Gems" tag. Their magnet component starts disabled.
			go.tag = "Collision_Gems";
			cGems g = go.AddComponent<cGems>();
			g.m_Type = type;
			g.m_Renderer = go.AddComponent<MeshRenderer>();
			g.m_EffectsList = new[] { Make.Go("CollectEffect", go) };
			g.m_Magnet = Make.Add<cMagnet>("Magnet", go);
			g.m_Magnet.enabled = false;
			return go;
		}

		// First object of the main scene: its Start must run before the sections manager's.
		public static cGameManager GameManager()
		{
			GameObject go = Make.Go("GameManager");
			cGameManager gm = go.AddComponent<cGameManager>();
			go.AddComponent<cLightmapManager>();
			gm.m_Tweakables = Resources.Load("Tweakables");

			gm.m_BoostsManager = Make.Add<cBoostsManager>("BoostsManager", go);
			for (cBoostsManager.eBoosts b = 0; b < cBoostsManager.eBoosts.BOOST_COUNT; b++)
			{
				// Adds one inactive pickup per boost below BOOST_COUNT. Each is stored at the
				// index of its boost, so m_Pickups must already have BOOST_COUNT slots, because it
				// is indexed here and never grown.
				cGenericPickup pickup = Make.Box("Pickup_" + b, gm.m_BoostsManager.gameObject, new Vector3(0f, 1f, 0f), Vector3.one).gameObject.AddComponent<cGenericPickup>();
				pickup.m_Type = b;
				pickup.gameObject.SetActive(false);
				gm.m_BoostsManager.m_Pickups[(int)b] = pickup;
			}
			return gm;
		}

		public static void Run(cGameManager gm)
		{
			GameObject audio = Make.Go("AudioManager");
			cAudioManager am = audio.AddComponent<cAudioManager>();
			am.m_MusicSource = new[] { Make.Add<AudioSource>("Music_0", audio), Make.Add<AudioSource>("Music_1", audio) };

			// The player, camera rig, sections and the other run objects are all built in this one
			// call, after the game manager object exists.
			Player();

			GameObject rig = Make.Go("CameraRig");
			gm.m_CameraFollow = rig.AddComponent<cCameraFollow>();
			GameObject cam = Make.Go("Main Camera", rig);
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "Camera" };
			cam.AddComponent<cCameraShake>();
			cam.AddComponent<cCameraManager>();
			cam.AddComponent<AudioListener>();

			Sections();
			Make.Add<cInputManager>("InputManager");

			GameObject sun = Make.Go("Directional Light");
			sun.tag = "Main_Directional_Light";
			sun.AddComponent<Light>();
			cLightAdjustment light = sun.AddComponent<cLightAdjustment>();
			// Uses one light entry per environment 0 to 3, all with grey ambient and white
			// directional light, the same as the menu values set below.
			light.m_LightsPerScene = new cLightForScene[4];
			for (int i = 0; i < 4; i++) light.m_LightsPerScene[i] = new cLightForScene { m_Environment = (cSectionsManager.eEnvironment)i, m_AmbientLightColour = Color.grey, m_DirectionalLight = Color.white };
			light.m_MenuAmbientLightColour = Color.grey;
			light.m_MenuDirectionalLight = Color.white;

			GameObject suggestions = Make.Go("SuggestedPurchases");
			suggestions.AddComponent<cSuggestedPurchaseManager>();
			suggestions.AddComponent<cSetupSuggestedPopup>();

			cHUBActions hub = Make.Add<cHUBActions>("HUBActions");
			hub.m_HubObjects = new[] { Make.Go("HUB_Props", hub.gameObject) };
		}

		static void Player()
		{
			// The player box is 1×2×1 and centred one unit up, so its base sits at ground level on
			// LAYER_PLAYER.
			GameObject player = Make.Box("Player", null, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f)).gameObject;
			player.tag = "Player";
			player.layer = (int)cGameManager.eLayer.LAYER_PLAYER;
			player.AddComponent<Rigidbody>().isKinematic = true;
			cAnimationController anim = player.AddComponent<cAnimationController>();
			cCharacterController cc = player.AddComponent<cCharacterController>();

			GameObject parachute = Make.Go("Parachute", player, false);
			anim.m_ParachuteAnimator = parachute.AddComponent<Animator>();
			anim.m_ParachuteAnimator.runtimeAnimatorController = new RuntimeAnimatorController { name = "Parachute" };

			GameObject drone = Make.Box("Drone", player, Vector3.zero, new Vector3(1f, 1f, 1f)).gameObject;
			drone.AddComponent<Rigidbody>().isKinematic = true;
			cc.m_Drone = drone.AddComponent<cDrone>();
			cDroneAnimations droneAnim = Make.Add<cDroneAnimations>("DroneModel", drone);
			droneAnim.m_Animator = droneAnim.gameObject.AddComponent<Animator>();
			droneAnim.m_Animator.runtimeAnimatorController = new RuntimeAnimatorController { name = "Drone" };
			cc.m_Drone.m_Animations = droneAnim;
			// The drone is fully wired to the controller and its animator first, then left
			// inactive.
			drone.SetActive(false);
		}

		static void Sections()
		{
			GameObject go = Make.Go("SectionsManager");
			cSectionsManager sm = go.AddComponent<cSectionsManager>();
			List<string> paths = new List<string>();
			foreach (cSectionsManager.eEnvironment env in new[] { cSectionsManager.eEnvironment.JUNGLE, cSectionsManager.eEnvironment.TOWN, cSectionsManager.eEnvironment.SNOW, cSectionsManager.eEnvironment.BASE })
				foreach (int n in SectionNumbers(env)) paths.Add("Sections/" + env + "/" + n);
			sm.m_SectionPaths = paths.ToArray();
			sm.m_CopiesPerSection = 2;
			// A turn section comes after 7 to 10 other sections, and each section path is kept in
			// two copies.
			sm.m_MinSectionsBetweenTurns = 7;
			sm.m_MaxSectionsBetweenTurns = 10;
			sm.m_PoolManager = Make.Add<cSectionPoolManager>("Pool", go);
			sm.m_SectionSetManager = Make.Add<cSectionSetManager>("Sets", go);
			Sets(sm.m_SectionSetManager.gameObject);
			sm.m_MysteryBox = Make.Add<cMysteryBoxPickup>("MysteryBox", go);
			sm.m_DailyPlayLetters = Make.Add<cDailyPlayLetters>("DailyPlayLetters", go);
			cCurvedWorldManager curved = Make.Add<cCurvedWorldManager>("CurvedWorld", go);
			curved.m_FogPerEnvironment = new cCurvedWorldManager.cFogForScene[4];
			// Gives one fog entry per environment index 0 to 3, with only the environment set.
			for (int i = 0; i < 4; i++) curved.m_FogPerEnvironment[i] = new cCurvedWorldManager.cFogForScene { m_Environment = (cSectionsManager.eEnvironment)i };
			sm.m_CurvedWorldManager = curved;
			WorldBuilder.Sections(sm);
		}

		// Obstacle and gem sets; lanes at x -2, 0, 2 along z -25..25 of a section.
		static void Sets(GameObject parent)
		{
			// An item is either "NAME x z" for one object or "GEMS x z count" for a line of gems.
			// For example, "GEMS 0 -15 6" puts gems at z -15, -12, -9, -6, -3 and 0.
			Set(parent, "Set_01", 1, "OBJECT_JUMP_1 -2 10", "GEMS 0 -15 6", "OBJECT_GADGET 0 12");
			Set(parent, "Set_02", 1, "OBJECT_SLIDE 0 0", "GEMS -2 -12 5", "OBJECT_DESTRUCTIBLE_CRATE 2 5");
			Set(parent, "Set_03", 1, "OBJECT_LANE_BLOCKER 2 -5", "OBJECT_LANE_BLOCKER -2 8", "GEMS 0 -15 8");
			Set(parent, "Set_04", 1, "OBJECT_JUMP_3 0 5", "GEMS 2 -18 5", "OBJECT_GADGET 0 -12");
			Set(parent, "Set_05", 2, "OBJECT_DESTRUCTIBLE_CRATE 0 -10", "OBJECT_JUMP_2 -1 10", "GEMS 2 -15 6");
			Set(parent, "Set_06", 2, "OBJECT_JUMP_AND_SLIDE 0 0", "OBJECT_SLIDE_SIGN 2 10", "OBJECT_LANE_BLOCKER -2 -10", "GEMS 0 8 4");
			Set(parent, "Set_07", 3, "OBJECT_SLIDE -2 -8", "OBJECT_SLIDE 0 -8", "OBJECT_JUMP_1 2 5", "GEMS 2 -20 5");
			Set(parent, "Set_08", 4, "OBJECT_LANE_BLOCKER 0 -12", "OBJECT_JUMP_2 1 0", "OBJECT_SLIDE -2 12", "GEMS -2 -20 6");
			// Set_09 holds only gems and sets m_TransitionSection to 1.
			Set(parent, "Set_09", 1, "GEMS 0 -20 10").m_TransitionSection = 1;
		}

		static cSectionSetHelper Set(GameObject parent, string name, int difficulty, params string[] items)
		{
			cSectionSetHelper set = Make.Add<cSectionSetHelper>(name, parent);
			set.m_SetDifficulty = difficulty;
			// Every set is listed for each straight section number with an empty first argument.
			foreach (int n in Straights) set.AddToList("", n);
			foreach (string item in items)
			{
				string[] p = item.Split(' ');
				int x = int.Parse(p[1]), z = int.Parse(p[2]);
				if (p[0] == "GEMS")
					for (int i = 0; i < int.Parse(p[3]); i++) Make.Go("OBJECT_GEM", set.gameObject).transform.localPosition = new Vector3(x, 1f, z + i * 3f);
				else
					Make.Go(p[0], set.gameObject).transform.localPosition = new Vector3(x, p[0] == "OBJECT_GADGET" ? 1f : 0f, z);
			}
			return set;
		}
	}
}
