// Stand-in for the Soomla Highway, Sync, Profile and LevelUp plug-ins: no server; sync reports started and finished at once; a level's end saves its scores (an item score gives its item).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Highway
{
	public static class SoomlaHighway
	{
		public static void Initialize()
		{
		}
	}
}

namespace Soomla.Sync
{
	public static class SyncEvents
	{
		public static Action OnMetaDataSyncStarted = delegate { };
		public static Action OnMetaDataSyncFinished = delegate { };
		public static Action OnStateSyncStarted = delegate { };
		public static Action OnStateSyncFinished = delegate { };
	}

	public static class SoomlaSync
	{
		public enum ConflictStrategy { REMOTE_STATE }

		public static ConflictStrategy StateConflictStrategy = ConflictStrategy.REMOTE_STATE;

		// There is no server: each sync asked for starts and finishes at once with nothing changed.
		public static void Initialize(bool metaDataSync, bool stateSync)
		{
			if (metaDataSync)
			{
				SyncEvents.OnMetaDataSyncStarted();
			}
			if (stateSync)
			{
				SyncEvents.OnStateSyncStarted();
			}
			if (metaDataSync)
			{
				SyncEvents.OnMetaDataSyncFinished();
			}
			if (stateSync)
			{
				SyncEvents.OnStateSyncFinished();
			}
		}
	}
}

namespace Soomla.Profile
{
	public class ProfileEvents : MonoBehaviour
	{
	}

	public static class SoomlaProfile
	{
		/// <summary>
		/// This stub does nothing here, while Soomla's SoomlaProfile.Initialize sets up the
		/// configured social providers.
		/// </summary>
		public static void Initialize()
		{
		}
	}
}

namespace Soomla.Levelup
{
	public class Score
	{
		public string ID;
		public double TempScore;

		public Score(string id)
		{
			ID = id;
		}

		// Saving hands the running score on; either way it starts again.
		public void Reset(bool save)
		{
			// Unlike Soomla's Score, which on save also stores the running score as the latest
			// score and, when it beats the record, as the record score, this stub keeps neither
			// and only runs performSaveActions.
			if (save)
			{
				performSaveActions();
			}
			TempScore = 0;
		}

		protected virtual void performSaveActions()
		{
		}
	}

	public class VirtualItemScore : Score
	{
		public string AssociatedItemId;

		public VirtualItemScore(string id, string associatedItemId) : base(id)
		{
			AssociatedItemId = associatedItemId;
		}

		// The score collected is given as its item.
		protected override void performSaveActions()
		{
			Soomla.Store.StoreInventory.GiveItem(AssociatedItemId, (int)TempScore);
		}
	}

	public class World
	{
		public string ID;
		public bool Completed;
		public List<World> InnerWorlds = new List<World>();
		public Dictionary<string, Score> Scores = new Dictionary<string, Score>();

		public World(string id)
		{
			ID = id;
		}

		public void AddInnerWorld(World world)
		{
			InnerWorlds.Add(world);
		}

		public void AddScore(Score score)
		{
			Scores[score.ID] = score;
		}

		public void SetCompleted(bool completed)
		{
			Completed = completed;
		}

		public void IncScore(string scoreId, double amount)
		{
			Score score;
			if (Scores.TryGetValue(scoreId, out score))
			{
				score.TempScore += amount;
			}
		}
	}

	public class Level : World
	{
		public enum LevelState { Idle, Running, Paused, Ended }

		public LevelState State = LevelState.Idle;

		public Level(string id) : base(id)
		{
		}

		public bool Start()
		{
			if (State == LevelState.Running)
			{
				return false;
			}
			State = LevelState.Running;
			return true;
		}

		public void Pause()
		{
			if (State == LevelState.Running)
			{
				State = LevelState.Paused;
			}
		}

		public void End(bool completed)
		{
			State = LevelState.Ended;
			if (completed)
			{
				SetCompleted(true);
			}
			foreach (Score score in Scores.Values)
			{
				score.Reset(true);
			}
		}
	}

	public static class SoomlaLevelUp
	{
		private static World m_InitialWorld;

		public static void Initialize(World initialWorld)
		{
			m_InitialWorld = initialWorld;
		}

		// Null when no level has that id.
		public static Level GetLevel(string id)
		{
			return find(m_InitialWorld, id);
		}

		private static Level find(World world, string id)
		{
			if (world == null)
			{
				return null;
			}
			if (world is Level && world.ID == id)
			{
				return (Level)world;
			}
			foreach (World inner in world.InnerWorlds)
			{
				Level level = find(inner, id);
				if (level != null)
				{
					return level;
				}
			}
			return null;
		}
	}
}
