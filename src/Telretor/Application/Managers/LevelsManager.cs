/*
 * Tracks level progress: which levels are unlocked, the best stars per level, and the current
 * level. It persists these in PlayerPrefs and loads the level list from JSON. Initialize loads the
 * saved states and counts unlocked levels into lastAvailable, which sets the starting level.
 * OnLevelComplete moves that frontier forward and unlocks the next level. The progress getters
 * compare the marker's Z with the current level's distance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Telretor.Application.Managers
{
    public static class LevelsManager
    {
        [System.Serializable]
        public class DBLevel
        {
            public int index;

            public int distance;

            public string image;

            public int stars;

            public LevelState state;
        }

        [System.Serializable]
        public class Structure
        {
            public List<DBLevel> levels;
        }

        public enum LevelState
        {
            LOCKED,
            UNLOCKED
        }

        public static Structure structure = null;

        /// <summary>
        /// The 1-based number of the furthest playable level. It can be one past the last level
        /// once the game is completed.
        /// </summary>
        public static int lastAvailable;

        public static int currentLevel;
        public static float currentLevelProgress;

        public static void Initialize()
        {
            EventsManager.LevelComplete += OnLevelComplete;
            EventsManager.Reset += OnReset;

            structure = Json.Get<Structure>("structure.levels");
            Load();
            foreach (DBLevel l in structure.levels)
            {
                if (l.state == LevelState.UNLOCKED)
                {
                    // Example: no GameCompleted flag and the first three levels unlocked give
                    // lastAvailable = 3, so play starts on level 3.
                    lastAvailable++;
                }
                l.stars = PlayerPrefs.GetInt("Stars" + l.index, 0);
            }

            // currentLevel is 1-based; every lookup uses currentLevel - 1. A completed game leaves
            // lastAvailable one past the last level, so it starts on the last one.
            currentLevel = Mathf.Min(lastAvailable, structure.levels.Count);
        }

        static void OnReset()
        {
            currentLevelProgress = 0;
        }

        public static float GetFinishZPoint()
        {
            return SettingsManager.application.pointsFrequency + structure.levels[currentLevel-1].distance;
        }

        public static float GetLevelDistanceProgress()
        {
            if (MarkerManager.Instance.marker == null)
                return 0;
            if ((MarkerManager.Instance.marker.transform.position.z - Telretor.Application.Entities.PointGenerator.firstPoint.z) < 0)
                return 0;
            // The marker's distance past the first generated point, divided by the level distance
            // and clamped to 0..1. Example: 50 past the start on a 200 level gives 0.25.
            return Mathf.Clamp01(Mathf.Clamp((MarkerManager.Instance.marker.transform.position.z - Telretor.Application.Entities.PointGenerator.firstPoint.z), 0, float.PositiveInfinity) / structure.levels[currentLevel - 1].distance);
        }
        public static float GetLevelDashLineProgress()
        {
            if (MarkerManager.Instance.marker == null)
                return 0;
            if ((MarkerManager.Instance.marker.transform.position.z - Telretor.Application.Entities.PointGenerator.firstPoint.z) < 0)
                return 0;

            // Uses currentLevelProgress, which OnReset sets to 0. Unlike the distance version, the
            // result is not clamped.
            return currentLevelProgress / structure.levels[currentLevel - 1].distance;
        }

        public static int GetLevelDashLinePercentsProgress()
        {
            // Truncates the result, so 0.257 gives 25.
            return (int)(GetLevelDashLineProgress()*100);
        }

        public static void Save(DBLevel item, LevelState state)
        {
            PlayerPrefs.SetInt("Level" + item.index, (int)state);
        }

        public static void Load()
        {
            // Starts at 1, so the first level keeps its JSON state. Any other level with no saved
            // key reads as 0, which is LOCKED.
            for (int i = 1; i < structure.levels.Count; i++)
            {
                structure.levels[i].state = (LevelState)PlayerPrefs.GetInt("Level" + structure.levels[i].index);
            }

            if (PlayerPrefs.GetInt("GameCompleted", 0) == 0)
                lastAvailable = 0;
            else {
                lastAvailable = 1;
            }
        }

        public static void OnLevelComplete(int stars, int progressPercents)
        {
            // A run with no stars neither records stars nor unlocks anything.
            if (stars > 0)
            {
                if (stars > structure.levels[currentLevel - 1].stars)
                {
                    structure.levels[currentLevel - 1].stars = stars;
                    PlayerPrefs.SetInt("Stars" + structure.levels[currentLevel - 1].index, stars);
                }
            
                if (lastAvailable <= structure.levels.Count)
                {
                    // lastAvailable only moves forward when the frontier level itself is
                    // completed. Replaying an earlier level just saves the frontier's unlock
                    // again. currentLevel is not changed here.
                    if (lastAvailable == currentLevel)
                    {
                        lastAvailable++;
                        Telretor.Platform.Services.UpdateLeaderboard(0, lastAvailable, null);
                    }
            
                    // Example with 5 levels: completing level 4 at the frontier makes
                    // lastAvailable 5 and unlocks level 5. Completing level 5 makes it 6, which
                    // sets GameCompleted instead.
                    if (lastAvailable <= structure.levels.Count)
                    {
                        Save(structure.levels[lastAvailable - 1], LevelState.UNLOCKED);
                        structure.levels[lastAvailable - 1].state = LevelState.UNLOCKED;
                    }
                    else
                    {
                        PlayerPrefs.SetInt("GameCompleted", 1);
                    }
                }
            }
        }
    }
}
