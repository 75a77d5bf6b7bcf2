// Jobs 2, 3 and 7: start a run, control the runner, die and see the results; then the rules they rest on.
using System;
using ElneRex.FFSocial;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Helpers for the run and gadget tests; statics a test changes are put back when it ends.
	public abstract class RunTestBase : IDisposable
	{
		/// <summary>
		/// Each helper looks the instance up again on every use, so tests that restart the game
		/// always reach the current managers.
		/// </summary>
		protected static cGameManager Gm { get { return cGameManager.GetInstance(); } }
		protected static cSectionsManager Sections { get { return Gm.GetSectionsManager(); } }
		protected static cCharacterController Runner { get { return Gm.GetCharacterController(); } }

		protected static int Stat(cStatsEnum.eIntStats stat)
		{
			// Counts for the run in progress only.
			return cSaveDataComponent_Stats.GetInstance().GetIntStat(stat, cStatsEnum.eStatPeriod.STATPERIOD_CURRENT_GAME);
		}

		protected static bool InState(string state)
		{
			// Checks the animator's state on layer 0 by name.
			return Gm.GetAnimationController().m_CharacterAnimator.GetCurrentAnimatorStateInfo(0).IsName(state);
		}

		protected static bool Visible(string page)
		{
			return cUIManager.GetInstance().IsPageVisible(page);
		}

		// Runs in short steps, typing the turn at each turn section, until the condition holds; gives the time it took.
		protected static float RunUntil(GameSession game, Func<bool> condition, float seconds)
		{
			float t = 0f;
			// Each step either waits 0.1 s or, while the runner is on a turn section, types that
			// section's turn. A right-turn section gets "right", and every other turn type gets
			// "left". A turn step adds only EngineHost.FrameStep to the time. For example, three
			// waits and one turn before the condition holds return 0.3 + FrameStep.
			while (t < seconds && !condition())
			{
				bool turn = Sections.IsTurning();
				game.Type(!turn ? "wait 0.1" : Sections.m_MainSection.m_Type == cSection.eSectionType.TYPE_TURN_RIGHT ? "right" : "left");
				t += turn ? EngineHost.FrameStep : 0.1f;
			}
			// The failure message includes the screen, to show what the game was doing when the
			// wait ran out.
			Assert.True(condition(), "still waiting after " + seconds + " s\n" + game.Session.Screen());
			return t;
		}

		// A pooled obstacle of the kind put in the runner's lane, the given distance ahead.
		protected static GameObject PlaceAhead(Func<cSectionPoolManager, cSectionsManager.eEnvironment, GameObject> take, float distance)
		{
			// The obstacle is taken from the pool for the current section's environment, switched
			// on and placed along the runner's heading.
			GameObject obstacle = take(Sections.m_PoolManager, Sections.m_MainSection.m_EnvironmentType);
			obstacle.SetActive(true);
			obstacle.transform.position = Runner.selfTransform.position + Runner.selfTransform.forward * distance;
			return obstacle;
		}

		/// <summary>
		/// Runs after each test of a derived class, putting back the collision flag and the time
		/// scale that tests change.
		/// </summary>
		public void Dispose()
		{
			cTweakables.m_bRunnerCollisionsDisabled = false;
			Time.timeScale = 1f;
		}
	}

	public class RunTests : RunTestBase
	{
		[Fact]
		public void TapToPlayStartsARunWhoseDistanceScoreAndSpeedRise()
		{
			using (GameSession game = GameSession.AtHub())
			{
				game.Type("tap TAP_TO_PLAY");
				Assert.True(Gm.IsIntroRunStarted());
				// Right after the tap, the intro has started but the runner is not yet under
				// control.
				Assert.False(Gm.IsRunnerMode());
				game.Type("wait 1.5");
				// The countdown page shows 1.5 s in, and running begins 3 s after the tap.
				Assert.True(Visible("ingame_321GO_Page"));
				game.Type("wait 1.5");

				Assert.True(Gm.IsRunnerAliveAndRunnerMode());
				Assert.True(Visible("InGame"));
				cSection start = Sections.m_MainSection;
				float distance = Gm.m_fDistancePerRun, speed = Gm.m_fCurrentRunnerSpeed;
				Assert.True(distance > 0f);
				game.Type("wait 4");

				// More than 55 metres in 4 s means an average above 13.75 metres a second.
				Assert.True(Gm.m_fDistancePerRun > distance + 55f);
				Assert.True(Gm.m_fCurrentRunnerSpeed > speed);
				Assert.NotSame(start, Sections.m_MainSection);
				// Sections left behind are replaced, so no slot in the scene list is empty.
				Assert.DoesNotContain(null, Sections.m_SectionOnScene);
				Assert.True(Stat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED) >= (int)Gm.m_fDistancePerRun);
				// The screen's run line shows the distance in whole metres and the score.
				Assert.Contains("run: running, distance " + (int)Gm.m_fDistancePerRun + "m, score " + Stat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED), game.Session.Screen());
			}
		}

		[Fact]
		public void KeysChangeLaneJumpAndSlideAndTheEdgeBumpsTheWall()
		{
			using (GameSession game = GameSession.AtHub())
			{
				game.Type("tap TAP_TO_PLAY", "wait 3");
				cTweakables.m_bRunnerCollisionsDisabled = true;

				game.Type("left", "wait 0.3");
				Assert.Equal(cCharacterController.eLane.LANE_LEFT, Runner.m_CurrentLane);
				// The left lane lies 2 units left of the section's centre line, checked to two
				// decimal places.
				Assert.Equal(-2f, Vector3.Dot(Runner.selfTransform.position - Sections.m_MainSection.transform.position, Runner.selfTransform.right), 2);
				game.Type("left", "wait 0.1");
				Assert.Equal(cCharacterController.eLane.LANE_LEFT, Runner.m_CurrentLane);
				// A second "left" from the left lane keeps the lane and plays the wall-touch
				// state.
				Assert.True(InState("_touch_wall_left"));

				game.Type("wait 1");
				int noJump = Stat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_JUMPING);
				game.Type("up", "wait 0.1");
				Assert.True(Gm.GetAnimationController().IsJumping());
				Assert.Equal(1, Stat(cStatsEnum.eIntStats.INTSTAT_JUMP_LEFT_LANE));
				// A jump stores the streak it ended as the best no-jump distance, allowing 1 metre
				// of rounding, and starts the streak again near 0.
				Assert.InRange(Stat(cStatsEnum.eIntStats.INTSTAT_HIGH_DISTANCE_RUN_NO_JUMPING), noJump, noJump + 1);
				Assert.True(Stat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_JUMPING) < 2);

				game.Type("wait 1", "right", "wait 0.5");
				int noSlide = Stat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_SLIDING);
				game.Type("down", "wait 0.2");
				Assert.True(Gm.GetAnimationController().IsSliding());
				Assert.Equal(1, Stat(cStatsEnum.eIntStats.INTSTAT_SLIDE_MIDDLE_LANE));
				Assert.InRange(Stat(cStatsEnum.eIntStats.INTSTAT_HIGH_DISTANCE_RUN_NO_SLIDING), noSlide, noSlide + 1);
				// A slide in the middle lane does the same for the no-slide distance.
				Assert.True(Stat(cStatsEnum.eIntStats.INTSTAT_DISTANCE_RUN_NO_SLIDING) < 5);
				// The slide lasts its 0.8 s of real time at any frame rate.
				game.Type("wait 0.7");
				// After 0.2 + 0.7 = 0.9 s, the slide flag is off.
				Assert.False(Gm.GetAnimationController().m_CharacterAnimator.GetBool("bSlide"));
			}
		}

		[Fact]
		public void RunningIntoAnObstacleEndsTheRunWithResultsAndAKeptHighScore()
		{
			using (GameSession game = GameSession.AtHub())
			{
				game.Type("tap TAP_TO_PLAY", "wait 3");
				// Collisions stay on, so running without input ends in a death within 60 s.
				for (float t = 0f; t < 60f && Gm.IsRunnerAlive(); t += 0.1f) game.Type("wait 0.1");
				Assert.False(Gm.IsRunnerAlive());
				Assert.Equal(1, Stat(cStatsEnum.eIntStats.INTSTAT_DEATHS));
				int score = Stat(cStatsEnum.eIntStats.INTSTAT_POINTS_SCORED), gems = Stat(cStatsEnum.eIntStats.INTSTAT_GEMS_COLLECTED);
				int distance = (int)Gm.m_fDistancePerRun;

				game.Type("wait 2");
				Assert.True(Visible("GameOver"));
				// "NoThanks" turns down the continue offered on the game-over page and goes on to
				// the results.
				game.Type("tap NoThanks", "wait 1");
				string screen = game.Session.Screen();
				Assert.Contains("Results_Results/Score: " + score.ToString("#,##0"), screen);
				Assert.Contains("Results_Results/Distance: " + distance + "m", screen);
				Assert.Contains("Results_Results/Gems: " + gems, screen);
				Assert.Contains("popup_unlocked_message/Highscore: " + score, screen);
				Assert.Equal(score, cSocialPlayerManager.GetInstance().GetMe().GetHighscore("Main"));

				game.Type("back", "wait 1", "tap Home", "wait 1");
				game.Restart();
				// The new high score is kept and shown in the hub after a restart.
				Assert.Contains("HUB/Highscore: " + score, game.Session.Screen());
			}
		}

		[Theory]
		[InlineData("SINGLE_LANE_JUMP", false, "_death_stumble")]
		[InlineData("LANE_BLOCKER", false, "_death_hit")]
		[InlineData("LANE_BLOCKER", true, "_death_slide")]
		public void EachObstacleKillsWithItsOwnDeath(string kind, bool slide, string death)
		{
			using (GameSession game = GameSession.AtHub())
			{
				game.Type("tap TAP_TO_PLAY", "wait 3");
				// For the blocker-with-slide case, the slide starts before the blocker is placed.
				if (slide) game.Type("down");
				PlaceAhead((pool, env) => kind == "SINGLE_LANE_JUMP" ? pool.GetSingleLaneJump(env) : pool.GetLaneBlocker(env), 3f);
				game.Type("wait 0.5");

				Assert.False(Gm.IsRunnerAlive());
				Assert.True(InState(death));
				Assert.Equal(1, Stat(cStatsEnum.eIntStats.INTSTAT_DEATHS));
			}
		}

		[Fact]
		public void ATurnTakenFromTheWrongLaneOrWayIsRefusedAndTheRunnerFalls()
		{
			using (GameSession game = GameSession.AtHub())
			{
				game.Type("tap TAP_TO_PLAY", "wait 3");
				cTweakables.m_bRunnerCollisionsDisabled = true;
				// Runs until the section linked next is a turn of some kind.
				RunUntil(game, () => Sections.m_MainSection.m_NextSectionLink[0] != null && Sections.m_MainSection.m_NextSectionLink[0].m_Type != cSection.eSectionType.TYPE_STRAIGHT, 40f);
				// Moving to the left lane puts the runner where a junction's right turn is
				// refused.
				game.Type("left");
				for (float t = 0f; t < 5f && !Sections.IsTurning(); t += 0.1f) game.Type("wait 0.1");
				cSection.eSectionType turn = Sections.m_MainSection.m_Type;
				Vector3 heading = Runner.selfTransform.forward;

				// The direction typed is always the wrong one: "left" at a right turn, "right" at
				// a left turn or a junction.
				game.Type(turn == cSection.eSectionType.TYPE_TURN_RIGHT ? "left" : "right");
				// A refused turn leaves the heading and the lane unchanged, with no wall touch.
				Assert.Equal(heading, Runner.selfTransform.forward);
				Assert.Equal(cCharacterController.eLane.LANE_LEFT, Runner.m_CurrentLane);
				Assert.False(InState("_touch_wall_left") || InState("_touch_wall_right"));
				for (float t = 0f; t < 3f && Gm.IsRunnerAlive(); t += 0.1f) game.Type("wait 0.1");

				// The runner died beyond the turn limit, measured along the old heading from the
				// section's origin.
				Assert.True(Vector3.Dot(Runner.selfTransform.position - Sections.m_MainSection.transform.position, heading) > Runner.m_fTurnLimit);
				Assert.True(InState("_death_fall"));
				Assert.Equal(1, Stat(cStatsEnum.eIntStats.INTSTAT_DEATHS_BY_FALL));
				// Only a junction adds to the T-junction death count.
				Assert.Equal(turn == cSection.eSectionType.TYPE_TURN_BOTH ? 1 : 0, Stat(cStatsEnum.eIntStats.INTSTAT_DEATHS_BY_T_JUNCTION));
			}
		}

		[Fact]
		public void SpeedStopsAtTheMaximumAndOnlyTheJetpackGoesPastIt()
		{
			using (GameSession game = GameSession.AtHub())
			{
				// Acceleration is set to 20 before the run, so the runner reaches top speed within
				// the first second of control.
				cTweakables.m_fRunnerAcceleration = 20f;
				game.Type("tap TAP_TO_PLAY", "wait 3");
				cTweakables.m_bRunnerCollisionsDisabled = true;
				game.Type("wait 1");
				Assert.Equal(cTweakables.GetMaximumSpeed(), Gm.m_fCurrentRunnerSpeed);
				float distance = Gm.m_fDistancePerRun;
				game.Type("wait 1");
				// At top speed, the distance gained in one second equals the speed, compared in
				// whole metres.
				Assert.Equal(cTweakables.GetMaximumSpeed(), Gm.m_fDistancePerRun - distance, 0);

				Gm.m_BoostsManager.EnableBoost(cBoostsManager.eBoosts.BOOST_JETPACK);
				game.Type("wait 1");
				// The jetpack is the only thing that runs faster than the top speed.
				Assert.Equal(cTweakables.m_fJetpackSpeed, Gm.m_fCurrentRunnerSpeed);
				RunUntil(game, () => !Gm.m_BoostsManager.IsBoostActive(cBoostsManager.eBoosts.BOOST_JETPACK), 12f);
				game.Type("wait 0.1");
				// Once the jetpack ends, the speed falls back to the top speed.
				Assert.Equal(cTweakables.GetMaximumSpeed(), Gm.m_fCurrentRunnerSpeed);
			}
		}

		[Fact]
		public void AfterEach1000MetresTheWorldIsShiftedBackWithTheRunnerOnItsSection()
		{
			using (GameSession game = GameSession.AtHub())
			{
				game.Type("tap TAP_TO_PLAY", "wait 3");
				cTweakables.m_bRunnerCollisionsDisabled = true;
				Vector3 last = Runner.selfTransform.position, offset = Vector3.zero, offsetAfter = Vector3.zero;
				cSection section = Sections.m_MainSection;
				RunUntil(game, () =>
				{
					Vector3 now = Runner.selfTransform.position;
					// A move of more than 500 units within one step can only be the world shift.
					if ((now - last).magnitude > 500f)
					{
						// The offset after the shift is taken from the section the runner was on
						// before it, which was kept from the previous step.
						offsetAfter = now - section.transform.position;
						return true;
					}
					last = now;
					// Each ordinary step keeps the current section and the runner's offset from
					// it, for comparison at the shift.
					section = Sections.m_MainSection;
					offset = now - section.transform.position;
					return false;
				}, 80f);

				Assert.True(Gm.m_fDistancePerRun > 1000f);
				// After the shift the runner is back within 100 units of the origin.
				Assert.True(Runner.selfTransform.position.magnitude < 100f);
				// The runner's offset from that section changed by less than 3 units, so the
				// section was moved together with the runner.
				Assert.True((offsetAfter - offset).magnitude < 3f);
				float distance = Gm.m_fDistancePerRun;
				// The run carries on normally for 100 metres after the shift.
				RunUntil(game, () => Gm.m_fDistancePerRun > distance + 100f, 10f);
				Assert.True(Gm.IsRunnerAliveAndRunnerMode());
			}
		}

		[Fact]
		public void ASectionMeshLoadedInTheBackgroundGoesToTheRequestItWasLoadedFor()
		{
			using (GameSession game = GameSession.AtHub())
			{
				cSection.cNewMeshLoader first = Loader(100000), second = Loader(100001);
				// Each request gets 0.02 s before the next. The first request's filter gets a mesh
				// and the second's is still empty, so the loaded mesh went to the request it was
				// loaded for.
				Sections.m_MeshesManager.RequestAsset(first);
				game.Type("wait 0.02");
				Sections.m_MeshesManager.RequestAsset(second);
				game.Type("wait 0.02");
				Assert.NotNull(first.m_MeshFilterReference.mesh);
				Assert.Null(second.m_MeshFilterReference.mesh);
			}
		}

		static cSection.cNewMeshLoader Loader(int id)
		{
			// Each loader targets a new "Ground" object's MeshFilter and names its mesh resource
			// after its id.
			return new cSection.cNewMeshLoader { m_UniqueID = id, m_MeshResourceName = "Meshes/FOREST/" + id, m_Environment = cSectionsManager.eEnvironment.FOREST, m_MeshFilterReference = new GameObject("Ground").AddComponent<MeshFilter>() };
		}
	}
}
