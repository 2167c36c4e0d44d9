/*
 * Loads a JSON table of worlds and their numbered levels from a Resources text asset and answers
 * lookups over it. The lookups cover the scene name for a level, a level's world and position
 * within that world, and the global level number for a world-relative index. Every lookup scans
 * all worlds and levels in order, so when several entries match, the last match wins.
 * JumpNextLevel and GetNextLevel share the same successor rule based on
 * GameCore.Instance.CurrentLevel, but only JumpNextLevel writes the result back.
 */
using System;
using UnityEngine;

namespace DimensionDrive.Core.Configuration
{
    public class LevelsConfiguration
    {
        [Serializable]
        public class DDLevels
        {
            public DDLevelsData[] data;
        }

        [Serializable]
        public class DDLevelsData
        {
            public int worldNumber;
            public Levels[] levels;
        }

        [Serializable]
        public class Levels
        {
            public int level;
            public string name;
        }

        /// <summary>
        /// Parsed once in the constructor and only read afterwards.
        /// </summary>
        private DDLevels levelsData;
        private int maxLevel;

        public LevelsConfiguration()
        {
            levelsData = JsonUtility.FromJson<DDLevels>((Resources.Load("game_settings/level_naming") as TextAsset).text);
            // This is the number of the last entry in the last world, not the largest number in
            // the table, so the JSON must be ordered. It needs at least one world, and the last
            // world must have at least one level, or indexing throws.
            maxLevel = levelsData.data[levelsData.data.Length-1].levels[levelsData.data[levelsData.data.Length-1].levels.Length-1].level;
        }

        public string GetSceneForLevel(int world, int level)
        {
            // Returned unchanged when no world and level pair matches.
            string ret = "1_1";

            for ( int i = 0; i < levelsData.data.Length; i++)
            {
                if( levelsData.data[i].worldNumber == world )
                {
                    for (int j = 0; j < levelsData.data[i].levels.Length; j++)
                    {
                        if (levelsData.data[i].levels[j].level == level)
                        {
                            ret = levelsData.data[i].levels[j].name;
                        }
                    }
                }
            }

            return ret;
        }

        public string GetSceneForLevel(int level)
        {
            // Matches the global level number in any world and ignores worldNumber, falling back
            // to "1_1" when nothing matches.
            string ret = "1_1";

            for (int i = 0; i < levelsData.data.Length; i++)
            {
                for (int j = 0; j < levelsData.data[i].levels.Length; j++)
                {
                    if (levelsData.data[i].levels[j].level == level)
                    {
                        ret = levelsData.data[i].levels[j].name;
                    }
                }
            }

            return ret;
        }

        public int GetWorldForLevel(int level)
        {
            int world = 0;

            for (int i = 0; i < levelsData.data.Length; i++)
            {
                for (int j = 0; j < levelsData.data[i].levels.Length; j++)
                {
                    if (levelsData.data[i].levels[j].level == level)
                    {
                        // Reports the array position plus one, not the stored worldNumber, and
                        // returns 0 when the level is not found.
                        world = i+1;
                    }
                }
            }

            return world;
        }

        public int GetWorldLevelForLevel(int level)
        {
            int worldLevel = 0;

            for (int i = 0; i < levelsData.data.Length; i++)
            {
                for (int j = 0; j < levelsData.data[i].levels.Length; j++)
                {
                    if (levelsData.data[i].levels[j].level == level)
                    {
                        // Positions in the first world are zero-based and later worlds are
                        // one-based. For example, the third entry gives 2 in world index 0 but 3
                        // in world index 1.
                        worldLevel = (i==0)?j:j+1;
                    }
                }
            }

            return worldLevel;
        }

        public int GetLevelNum(int world, int level)
        {
            int retLevel = 1;
           
            for (int i = 0; i < levelsData.data.Length; i++)
            {
                if (levelsData.data[i].worldNumber == world)
                {
                    // An index inside the world's array uses the stored number, and a larger index
                    // is extrapolated past the last entry. For example, if a world has 3 levels
                    // ending at 12, index 5 gives 12 + 5 - 2 = 15. A world that does not match
                    // leaves the result at 1.
                    if( levelsData.data[i].levels.Length-1 >= level )
                    {
                        retLevel = levelsData.data[i].levels[level].level;
                    }
                    else
                    {
                        return levelsData.data[i].levels[levelsData.data[i].levels.Length - 1].level + level - (levelsData.data[i].levels.Length-1);
                    }
                }
            }
           
            return retLevel;
        }

        public void JumpNextLevel()
        {
            int current = GameCore.Instance.CurrentLevel;
            int newlevel = current;

            for (int i = 0; i < levelsData.data.Length; i++)
            {
                for (int j = 0; j < levelsData.data[i].levels.Length; j++)
                {
                     if (levelsData.data[i].levels[j].level == current)
                     {
                         // Advances to the next entry in the same world, or else to the first
                         // entry of the next world. At the final level, or if the current level is
                         // absent, newlevel stays equal to current.
                         if (j < levelsData.data[i].levels.Length - 1)
                         {
                             newlevel = levelsData.data[i].levels[j + 1].level;
                         }
                         else if( i < levelsData.data.Length-1 )
                         {
                             newlevel = levelsData.data[i + 1].levels[0].level;
                         }
                     }
                }
            }

            // Written even when the level did not change.
            GameCore.Instance.CurrentLevel = newlevel;
        }

        /// <summary>
        /// Uses the same successor rule as JumpNextLevel without changing GameCore state.
        /// </summary>
        public int GetNextLevel()
        {
            int current = GameCore.Instance.CurrentLevel;
            int newlevel = current;

            for (int i = 0; i < levelsData.data.Length; i++)
            {
                for (int j = 0; j < levelsData.data[i].levels.Length; j++)
                {
                    if (levelsData.data[i].levels[j].level == current)
                    {
                        if (j < levelsData.data[i].levels.Length - 1)
                        {
                            newlevel = levelsData.data[i].levels[j + 1].level;
                        }
                        else if (i < levelsData.data.Length - 1)
                        {
                            newlevel = levelsData.data[i + 1].levels[0].level;
                        }
                    }
                }
            }

            return newlevel;
        }

        public bool IsWorldActive(int world)
        {
            // Compares against array positions rather than worldNumber. With 3 worlds, indices 0
            // to 2 return true, and so does any negative value.
            return (levelsData.data.Length-1 >= world)?true:false;
        }

        public int GetMaxAvailableLevel()
        {
            return maxLevel;
        }
    }
}
