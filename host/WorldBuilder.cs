// The look of the world: section meshes, lamps and animated materials, low-end switches, effects and UI effects; and the hub's daily play entry.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class WorldBuilder
	{
		// One animated material per environment, named as in cTimePerMaterialValue (the town's is not listed there).
		static readonly string[] TimedMaterials = { "jungle_water_surface", "town_fountain_water", "snow_bridge_lighteffect", "base_pipes" };
		// The lightmaps in cLightmapManager's order: start sections use the first, the others their environment's.
		static readonly string[] Lightmaps = { "env_jungle_section00_lightmap", "env_jungle_lightmap", "env_town_lightmap", "env_snow_lightmap", "env_base_lightmap" };

		// The ground mesh comes through the assets manager; the lamps are lit when the section shows; details are for high-end devices.
		public static void Section(cSection s)
		{
			int env = (int)s.m_EnvironmentType;
			s.m_SectionMeshes = Make.Go("Meshes", s.gameObject);
			cLightMapUpdater lightmap = s.m_SectionMeshes.AddComponent<cLightMapUpdater>();
			lightmap.m_LightmapIndex = s.m_SectionNumberFromName == 0 ? 0 : env + 1;
			lightmap.m_LightmapFarTexture = Resources.Load<Texture2D>("Lightmaps/" + Lightmaps[lightmap.m_LightmapIndex]);
			Mesh("Ground", s.m_SectionMeshes, s.m_EnvironmentType.ToString().ToLower() + "_ground");
			s.m_AsyncMeshesList.Add(new cSection.cNewMeshLoader { m_ObjectName = "Ground", m_MeshResourceName = "Meshes/" + s.m_EnvironmentType + "/" + s.m_SectionNumberFromName, m_Environment = s.m_EnvironmentType });
			Mesh(TimedMaterials[env], s.m_SectionMeshes, TimedMaterials[env]).AddComponent<cShaderTimeMod>();
			s.m_SectionLights = Make.Go("Lights", s.gameObject);
			Make.Add<Light>("Lamp", s.m_SectionLights, false).intensity = 2f;
			Make.Add<Light>("Lamp", s.m_SectionLights, false).intensity = 2f;
			Make.Add<MeshRenderer>("Details", s.gameObject).gameObject.AddComponent<cDisableObjectForLowEndDevices>();
		}

		static GameObject Mesh(string name, GameObject parent, string material)
		{
			GameObject go = Make.Go(name, parent);
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = material };
			return go;
		}

		public static void Sections(cSectionsManager sm)
		{
			sm.m_MeshesManager = sm.gameObject.AddComponent<cAsyncAssetsManager>();
			sm.gameObject.AddComponent<cTimePerMaterialValue>();
			Make.Add<cObjectPooler>("EffectsPooler", sm.gameObject).m_SourceObject = Resources.Load("Effects/gem_sparkle");
		}

		// Shown again on every gem collected, it goes out by itself.
		public static void Runner(cRunner r)
		{
			r.m_GemCollectEffect = Make.Add<ParticleSystem>("GemCollectEffect", r.m_EffectsHolder, false).gameObject;
			r.m_GemCollectEffect.AddComponent<cDelayedAutoDisable>();
		}

		public static void Menu(GameObject root)
		{
			Transform ui = root.transform.Find("UI");
			foreach (string page in new[] { "StorePages/Gradient_BG_Gems", "StorePages/Gradient_BG_Microfilms" })
				Make.Image("Background", ui.Find(page).gameObject).gameObject.AddComponent<cGradient>();
			Image play = ui.Find("HUB/HUB/TAP_TO_PLAY").GetComponent<Image>();
			play.material = new Material((Shader)null) { name = "ui_play_shine" };
			play.gameObject.AddComponent<cMaterialTimeProperty>().m_Image = play;
			// The friend to chase is shown over the run without taking taps.
			GameObject chase = root.transform.Find("UI/pause_ui/InGame/ScoreChase").gameObject;
			chase.AddComponent<CanvasGroup>();
			chase.AddComponent<cCanvasGroupSetup>();
			// Slow motion slows time; the slow-motion button's sparkles keep real time.
			Make.Add<ParticleSystem>("Sparkles", root.transform.Find("HUD/INGAME_SLOMO").gameObject).gameObject.AddComponent<cParticleSystemIgnoreTimeScale>();
			DailyPlay(ui.Find("HUB/HUB").gameObject);
		}

		// The daily play entry with its day prizes; the hub holds it only while daily play is enabled.
		static void DailyPlay(GameObject hub)
		{
			GameObject daily = Make.Button("DailyPlay", hub, () => cDailyPlayManager.GetInstance().ShowDailyPlay()).gameObject;
			for (int day = 1; day <= 5; day++)
			{
				cDailyPlayItem item = Make.Add<cDailyPlayItem>("Day_" + day, daily);
				item.m_Locked = Make.Go("Locked", item.gameObject);
				item.m_Unlocked = Make.Go("Unlocked", item.gameObject, false);
			}
			daily.SetActive(!cDailyPlayManager.IsDisabled());
		}
	}
}
