// Jobs 25 "Settings" and 26 "Daily play", the scene quality rules and the look of the world, through the start's scenes and typed commands.
using System.Linq;
using ElneRex.SaveData;
using Quality;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SettingsTests
	{
		/// <summary>
		/// Fetched on every use, so after a reload it returns the new manager; the NotSame check
		/// below depends on this.
		/// </summary>
		static cGameManager Gm { get { return cGameManager.GetInstance(); } }

		// The game's own reload of the main scene, as the quality popup starts it.
		static void Reload(GameSession game, eSceneQuality quality)
		{
			// Only the scene quality argument varies; the player quality is kept at ANDROID_HIGH
			// for every reload.
			cQualityManager.GetInstance().ChangeQuality(eUnityPlayerQuality.ANDROID_HIGH, quality);
			Gm.StartReset();
			// The wait lets the reload finish before the caller asserts on the new manager and
			// scene.
			game.Type("wait 2");
		}

		[Fact]
		public void SoundSwitchesOffAndANewSceneQualityReloadsTheGameBackToTheHub()
		{
			using (GameSession game = GameSession.AtHub())
			{
				// Held to show later that the scene quality change built a new game manager.
				cGameManager before = Gm;
				game.Type("tap Settings");
				Assert.Contains(cAudioManager.instance.m_Channels, c => c.isPlaying);
				game.Type("tap TOGGLE_SOUND");
				Assert.False(Gm.m_bSoundEnabled);
				Assert.DoesNotContain(cAudioManager.instance.m_Channels, c => c.isPlaying);
				Assert.True(cSaveDataComponent_Player.GetInstance().GetSaveData().GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_SETTINGS_SFX_DISABLED));

				game.Type("tap Quality", "wait 1");
				// Before anything is tapped the scene slider reads 1.
				Assert.Contains("popup_quality_settings/SceneSlider: 1", game.Session.Screen());
				game.Type("tap GraphicsSlider", "tap SceneSlider");
				// Changing the scene slider is what asks for a reload; the graphics slider alone
				// does not, as the last test shows.
				Assert.Contains("popup_quality_settings/ResetRequired: The game will reload", game.Session.Screen());
				game.Type("tap OK");
				// On OK the player quality is applied at once and the reload popup opens.
				Assert.Equal((int)eUnityPlayerQuality.ANDROID_HIGH, QualitySettings.GetQualityLevel());
				Assert.True(cPopupManager.GetInstance().IsPopupActive("popup_reload"));

				game.Type("wait 3");
				Assert.NotSame(before, Gm);
				Assert.True(Gm.IsGameLoaded());
				Assert.Equal(7, Gm.MAX_NUMBER_OF_SECTIONS_ON_SCENE);
				Assert.False(Gm.m_bLowQuality);
				// The sound switched off before the reload stays off, read back from the saved
				// setting.
				Assert.False(Gm.m_bSoundEnabled);
				Assert.Equal((int)eSceneQuality.HIGH, cSaveDataComponent_Player.GetInstance().SceneQuality);
				Assert.StartsWith("pages: HUB, Top_Bar_Hub", game.Session.Screen());
				Assert.Contains("popups: -", game.Session.Screen());
			}
		}

		[Fact]
		public void DailyPlayStaysDisabledInTheHub()
		{
			using (GameSession game = GameSession.AtHub())
			{
				// DailyPlay has no tap target in the hub, and the direct ShowDailyPlay call below
				// also opens no popup.
				Assert.Equal("nothing to tap named 'DailyPlay'", game.Session.Execute("tap DailyPlay"));
				cDailyPlayManager.GetInstance().ShowDailyPlay();
				game.Type("wait 1");
				Assert.False(cPopupManager.GetInstance().IsPopupActive("popup_Daily_Play"));
				Assert.All(Object.FindObjectsOfType<cDailyPlayItem>(), item => Assert.False(item.gameObject.activeInHierarchy));
				Assert.Equal(0, cDailyPlayManager.GetInstance().GetDaysCompleted());
			}
		}

		[Fact]
		public void SceneQualitySetsTheSectionsOnSceneAndTheLowQualityLook()
		{
			// A plain new session boots at the default scene quality: 5 sections, the low quality
			// flag, no sun, fog ending at 150 and section details hidden.
			using (GameSession game = new GameSession())
			{
				game.Start();
				Light sun = GameObject.FindGameObjectWithTag("Main_Directional_Light").GetComponent<Light>();
				Assert.Equal(5, Gm.MAX_NUMBER_OF_SECTIONS_ON_SCENE);
				Assert.True(Gm.m_bLowQuality);
				Assert.False(sun.enabled);
				Assert.Equal(150f, Gm.GetSectionsManager().m_CurvedWorldManager.m_FogPerEnvironment[0].m_FogEnd);
				Assert.All(Object.FindObjectsOfType<cSection>().Where(s => s.m_bSectionPlaced), s => Assert.False(s.transform.Find("Details").gameObject.activeSelf));

				// LOW cuts the sections to 3 and the fog end to 50.
				Reload(game, eSceneQuality.LOW);
				Assert.Equal(3, Gm.MAX_NUMBER_OF_SECTIONS_ON_SCENE);
				Assert.True(Gm.m_bLowQuality);
				Assert.False(Gm.m_bIPhone4Quality);
				Assert.Equal(50f, Gm.GetSectionsManager().m_CurvedWorldManager.m_FogPerEnvironment[0].m_FogEnd);

				// LOWER is no player's choice: saved, it reads as the default MEDIUM.
				Reload(game, eSceneQuality.LOWER);
				// The same 5 sections as at the first start.
				Assert.Equal(5, Gm.MAX_NUMBER_OF_SECTIONS_ON_SCENE);
				Assert.False(Gm.m_bIPhone4Quality);
				Assert.True(cQualityManager.GetInstance().CurrentSceneQualityMatchesSaved);

				Reload(game, eSceneQuality.HIGH);
				// Collected after the HIGH reload so the details and lights checked are those of
				// the new scene.
				cSection[] placed = Object.FindObjectsOfType<cSection>().Where(s => s.m_bSectionPlaced).ToArray();
				Assert.Equal(7, Gm.MAX_NUMBER_OF_SECTIONS_ON_SCENE);
				Assert.False(Gm.m_bLowQuality);
				Assert.True(GameObject.FindGameObjectWithTag("Main_Directional_Light").GetComponent<Light>().enabled);
				Assert.All(placed, s => Assert.True(s.transform.Find("Details").gameObject.activeSelf));
				// Every light under each placed section, inactive ones included, carries a
				// cLightSwitch.
				Assert.All(placed, s => Assert.All(s.m_SectionLights.GetComponentsInChildren<Light>(true), l => Assert.NotNull(l.GetComponent<cLightSwitch>())));
				Assert.Equal(2f, Gm.GetSectionsManager().m_MainSection.m_SectionLights.GetComponentInChildren<Light>().intensity);
			}
		}

		[Fact]
		public void ReloadPopupClosesOnlyWhenTheSavedQualityIsLoadedAndPlayerQualityAloneNeedsNoReload()
		{
			using (GameSession game = GameSession.AtHub())
			{
				cGameManager before = Gm;
				// Only the graphics slider changes, so OK applies and saves ANDROID_HIGH without a
				// reload and the same manager stays.
				game.Type("tap Settings", "wait 1", "tap Quality", "wait 1", "tap GraphicsSlider", "tap OK", "wait 2");
				Assert.Equal((int)eUnityPlayerQuality.ANDROID_HIGH, QualitySettings.GetQualityLevel());
				Assert.Equal((int)eUnityPlayerQuality.ANDROID_HIGH, cSaveDataComponent_Player.GetInstance().UnityPlayerQuality);
				Assert.False(cPopupManager.GetInstance().IsPopupActive("popup_reload"));
				Assert.Same(before, Gm);

				cQualityManager.GetInstance().ChangeQuality(eUnityPlayerQuality.ANDROID_HIGH, eSceneQuality.LOW);
				// The popup is opened by hand with no reset started, and it stays open 3 seconds
				// later.
				cPopupManager.GetInstance().OpenPopup("popup_reload");
				game.Type("wait 3");
				Assert.True(cPopupManager.GetInstance().IsPopupActive("popup_reload"));

				Gm.StartReset();
				bool openUntilLoaded = true;
				// Polls up to 60 times at 0.05 s, about 3 s, while the popup is open; the flag
				// turns false if the popup is ever found closed before IsGameLoaded is true.
				for (int i = 0; i < 60 && cPopupManager.GetInstance().IsPopupActive("popup_reload"); i++)
				{
					game.Type("wait 0.05");
					openUntilLoaded &= Gm.IsGameLoaded() || cPopupManager.GetInstance().IsPopupActive("popup_reload");
				}
				Assert.True(openUntilLoaded);
				Assert.False(cPopupManager.GetInstance().IsPopupActive("popup_reload"));
				Assert.Equal(3, Gm.MAX_NUMBER_OF_SECTIONS_ON_SCENE);
			}
		}
	}
}
