/*
 * Keeps the running score of a level in the ScoreManager string store, driven by the game events
 * it subscribes to in Initialize. Enemy kills add points scaled by the combo multiplier and a
 * difficulty factor. Kills also count toward left or right totals, which are committed only at a
 * new respawn position or at level end; a death discards the uncommitted counts. At level end the
 * Get methods combine stored points, data cubes, energy warnings and remaining lives into a final
 * score and a rank from 1 to 4, which StoreResults writes to the player settings. Point,
 * multiplier and warning changes raise SCORE_UPDATED, and data cubes raise PU_DATA_CUBE_UPDATED.
 */
using UnityEngine;
using System;
using DimensionDrive;

namespace DimensionDrive.Core.Score
{
    /// <summary>
    /// Holds no score values itself apart from the per-area kill counts and the difficulty factor;
    /// everything else lives in ScoreManager under the keys below.
    /// </summary>
    public class DDScoreManager
    {

        /// <summary>
        /// Member names, taken through ToString, serve as store keys for data cubes, total enemies
        /// and energy warnings, alongside the SC_ string keys.
        /// </summary>
        public enum SCORE_TYPE
        {
            MULTIPLIER = 0,
            TOTAL_ENEMY_LEFT = 1,
            TOTAL_ENEMY_RIGHT = 2,
            TOTAL_ENEMY_KILL = 3,
            TOTAL_ENEMY = 4,
            DATA_CUBES = 5,
            ENERGY_WARNINGS = 6
        };

        /// <summary>
        /// The static field of this nested class is built on the first read of Instance, giving one
        /// lazily created instance.
        /// </summary>
        private class Nested
        {
            internal static readonly DDScoreManager instance = new DDScoreManager();
        }

        public static DDScoreManager Instance
        {
            get
            {
                return Nested.instance;
            }
        }

        public const string SC_MULTIPLIER = "SC_MULTIPLIER";
        public const string SC_TOTAL_ENEMY_LEFT = "SC_TOTAL_ENEMY_LEFT";
        public const string SC_TOTAL_ENEMY_RIGHT = "SC_TOTAL_ENEMY_RIGHT";
        public const string SC_TOTAL_POINTS = "SC_TOTAL_POINTS";
        public const string SC_TOTAL_LCOUNT = "SC_TOTAL_LCOUNT";
        public const string SC_TOTAL_RCOUNT = "SC_TOTAL_RCOUNT";

        /// <summary>
        /// Cap on the multiplier; increments stop once the stored value reaches 99.
        /// </summary>
        private const int MAX_MULTIPLIER = 99;

        /// <summary>
        /// Kills since the last checkpoint, per side. They stay out of the stored totals until
        /// OnCheckPoint commits them.
        /// </summary>
        private int curAreaEnemiesL = 0;
        private int curAreaEnemiesR = 0;

        /// <summary>
        /// Difficulty factor applied to kill points and to the lives bonus. It is recomputed only
        /// on reset, so a change of difficulty takes effect at the next reset.
        /// </summary>
        private float pointsDiffMultiplier = 0f;

        public float FloatForKey(string _scoreName)
        {
            return ScoreManager.Instance.floatForKey(_scoreName);
        }

        /// <summary>
        /// Parses as a float and truncates, so a value stored as 3.7 reads as 3.
        /// ScoreManager.intForKey would fail to parse that text and return 0.
        /// </summary>
        public int IntForKey(string _scoreName)
        {
            return (int)ScoreManager.Instance.floatForKey(_scoreName);
        }

        public string StringForKey(string _scoreName)
        {
            return ScoreManager.Instance.stringForKey(_scoreName);
        }

        /// <summary>
        /// Routes all ten subscribed events to OnEvent, then sets every value to its starting
        /// state.
        /// </summary>
        public void Initialize()
        {
            ObdaRex.EventManager.Instance.AddEventListener(Globals.ENEMY_DESTROYED, OnEvent);
            ObdaRex.EventManager.Instance.AddEventListener(Globals.ADD_POINTS, OnEvent);
            ObdaRex.EventManager.Instance.AddEventListener(Globals.RESET_MULTI, OnEvent);
            ObdaRex.EventManager.Instance.AddEventListener(Globals.RESET_SCORE, OnEvent);
            ObdaRex.EventManager.Instance.AddEventListener(Globals.PU_DATA_CUBE, OnEvent);
            ObdaRex.EventManager.Instance.AddEventListener(Globals.ADD_ENEMIES_COUNT, OnEvent);
            ObdaRex.EventManager.Instance.AddEventListener(Globals.NEW_RESPAWN_POS, OnEvent);
            ObdaRex.EventManager.Instance.AddEventListener(Globals.FLOW_LEVEL_ENDED, OnEvent);
            ObdaRex.EventManager.Instance.AddEventListener(Globals.PLAYER_DIED, OnEvent);
            ObdaRex.EventManager.Instance.AddEventListener(Globals.ENERGY_WARNING, OnEvent);

            OnResetScoreValues();
        }

        /// <summary>
        /// Sets the multiplier to 1 and the points and every counter to 0 by overwriting their
        /// keys. It also clears the uncommitted area counts and refreshes the difficulty factor.
        /// </summary>
        public void OnResetScoreValues()
        {
            ScoreManager.Instance.addValue(SC_MULTIPLIER, 1);
            ScoreManager.Instance.addValue(SC_TOTAL_ENEMY_LEFT, 0);
            ScoreManager.Instance.addValue(SC_TOTAL_ENEMY_RIGHT, 0);
            ScoreManager.Instance.addValue(SC_TOTAL_POINTS, 0);
            ScoreManager.Instance.addValue(SCORE_TYPE.DATA_CUBES.ToString(), 0);
            ScoreManager.Instance.addValue(SCORE_TYPE.TOTAL_ENEMY.ToString(), 0);
            ScoreManager.Instance.addValue(SCORE_TYPE.ENERGY_WARNINGS.ToString(), 0);

            curAreaEnemiesL = 0;
            curAreaEnemiesR = 0;

            pointsDiffMultiplier = GetPointsDiffMulti();
        }

        private float GetPointsDiffMulti()
        {
            if (Configuration.GameSettings.Instance.difficultyMode.CompareTo(Configuration.GameSettings.DIFFICULTY_MODES.HARD) == 0)
                return 1.25f;
            else if (Configuration.GameSettings.Instance.difficultyMode.CompareTo(Configuration.GameSettings.DIFFICULTY_MODES.EXTREME) == 0)
                return 1.5f;
            else if (Configuration.GameSettings.Instance.difficultyMode.CompareTo(Configuration.GameSettings.DIFFICULTY_MODES.WTF) == 0)
                return 2f;
            else
                return 1f;
        }

        /// <summary>
        /// Saves the current level's final score, cubes and rank, then persists the settings.
        /// Levels numbered below 13 also call SetNextEnabledLevel with the current id. It reads the
        /// same live values as GetRank and GetTotalPoints, so it must run before any reset.
        /// </summary>
        public void StoreResults()
        {
            int curlevelId = GameCore.Instance.CurrentLevel;
  
            if (curlevelId < 13)
                Configuration.PlayerSettings.Instance.SetNextEnabledLevel(curlevelId);

            Configuration.PlayerSettings.Instance.SetLevelScore(curlevelId, GetTotalPoints());
            Configuration.PlayerSettings.Instance.SetLevelDataCubes(curlevelId, GetCurrentDataCubes());
            Configuration.PlayerSettings.Instance.SetLevelRank(curlevelId, GetRank());
            Configuration.PlayerSettings.Instance.SavePlayerSettings();
        }

        /// <summary>
        /// With no lives left the rank is always 4. Otherwise each cube adds 5, while the shortfall
        /// from 3 cubes plus each warning subtracts 5. Example: 85% kills, 2 cubes and 1 warning
        /// give 85 + 10 - (3 - 2 + 1) * 5 = 85, which is rank 3. With 80%, 4 cubes and no warnings
        /// the sum is 80 + 20 + 5 = 105, and the cube and warning check gives rank 1.
        /// </summary>
        public int GetRank()
        {

            if (GetCurrentDrives() == 0)          
                return 4;  
                
            int result = 0;

            float enemypercentage = GetCurrentPercentage();
            float datasumary = GetCurrentDataCubes() * (5);
            float warningsSumary = (3 - GetCurrentDataCubes() + GetCurrentEnergyWarnings()) * (5);

            float finalPercentage = enemypercentage + datasumary - warningsSumary;

            if (finalPercentage > 90)
            {
                if (GetCurrentDataCubes() == 4 && GetCurrentEnergyWarnings() == 0)
                {
                    result = 1;                        
                }
                else          
                    result = 2;
                
            }
            else if (finalPercentage > 75)  
                result = 3;           
            else            
                result = 4;
                     
            /*  	
            TDD_MISSION_REPORT_RANK_S, if you have 4 datacubes short and no energy warning
            TDD_MISSION_REPORT_RANK_A if you have HIGHER  THAN 90% combining with datacubes and warnings
            TDD_MISSION_REPORT_RANK_B if you have HIGHER THAN 75% combining with datacubes and warnings
            TDD_MISSION_REPORT_RANK_C as default
            */

            return result;
        }

        /// <summary>
        /// Returns the text key for a rank; any number other than 1 to 3 gets the rank 4 key.
        /// </summary>
        public string GetRankString(int rank)
        {
            switch (rank)
            {
                case 1:
                    return "TDD_MISSION_REPORT_RANK_S";
                case 2:
                    return "TDD_MISSION_REPORT_RANK_A";
                case 3:
                    return "TDD_MISSION_REPORT_RANK_B";
                case 4:
                    return "TDD_MISSION_REPORT_RANK_C";
                default:
                    return "TDD_MISSION_REPORT_RANK_C";
            }
        }

        /// <summary>
        /// Remaining lives of player one, or 0 when there is no player, which zeroes the total
        /// score and forces rank 4.
        /// </summary>
        public int GetCurrentDrives()
        {
            if (GameCore.Instance.player1 != null)
                return GameCore.Instance.player1.Lives;
            else
                return 0;
        }

        public int GetDrivesPoints()
        {

            // The bonus follows the lives left. Example: 2 lives on HARD give 50000 * 1.25 = 62500.
            float result = (GetCurrentDrives() == 0) ? 0 * pointsDiffMultiplier : (GetCurrentDrives() == 1) ? 10000 * pointsDiffMultiplier : (GetCurrentDrives() == 2) ? 50000 * pointsDiffMultiplier : (GetCurrentDrives() == 3) ? 100000 * pointsDiffMultiplier : 100000 * pointsDiffMultiplier;

            return (int)result;

        }

        public int GetCurrentEnergyWarnings()
        {
            return ScoreManager.Instance.intForKey(SCORE_TYPE.ENERGY_WARNINGS.ToString());
        }

        /// <summary>
        /// Starts at 200000 and loses 10000 per warning, never dropping below 0. So 3 warnings give
        /// 170000, and 20 or more give 0.
        /// </summary>
        public int GetEnergyWarningsPoints()
        {
            int warnings = GetCurrentEnergyWarnings();

            int finalpoints = (200000 - (warnings * 10000));

            return (finalpoints > 0) ? finalpoints : 0;
        }

        public int GetCurrentDataCubes()
        {
            return ScoreManager.Instance.intForKey(SCORE_TYPE.DATA_CUBES.ToString());
        }

        /// <summary>
        /// Fixed bonus steps per cube count; 4 or more cubes all give 200000.
        /// </summary>
        public int GetDataCubesPoints()
        {
            return (GetCurrentDataCubes() == 0) ? 0 : (GetCurrentDataCubes() == 1) ? 10000 : (GetCurrentDataCubes() == 2) ? 50000 : (GetCurrentDataCubes() == 3) ? 100000 : 200000;
        }

        /// <summary>
        /// Share of all announced enemies that were killed, counting committed kills only. The
        /// division is on integers, so 7 kills of 9 give 700 / 9 = 77 before conversion. With no
        /// enemies announced the divisor becomes 1. A result over 100 is replaced by a random whole
        /// number from 88 to 99.
        /// </summary>
        public float GetCurrentPercentage()
        {
            int totaltotalEnemies = ScoreManager.Instance.intForKey(SCORE_TYPE.TOTAL_ENEMY.ToString());

            int killed = ScoreManager.Instance.intForKey(SC_TOTAL_ENEMY_RIGHT) + ScoreManager.Instance.intForKey(SC_TOTAL_ENEMY_LEFT);

            float percentage = (killed * 100) / (((totaltotalEnemies == 0) ? 1 : totaltotalEnemies));

            if (percentage > 100)
                percentage = 87 + new System.Random().Next(1, 13);
            return percentage;
        }

        public float GetCurrentPoints()
        {
            return FloatForKey(SC_TOTAL_POINTS);
        }

        /// <summary>
        /// Sum of the stored points and the three bonuses, clamped at 0; having no lives left gives
        /// 0 in every case. Example: 12000 points, 3 cubes, 1 warning and 2 lives at factor 1 give
        /// 12000 + 100000 + 190000 + 50000 = 352000.
        /// </summary>
        public int GetTotalPoints()
        {
            if (GetCurrentDrives() == 0)
                return 0;


            int total = (int)GetCurrentPoints() + GetDataCubesPoints() + GetEnergyWarningsPoints() + GetDrivesPoints();

            return (total < 0 ) ? 0: total;           
        }

        /// <summary>
        /// ENEMY_DESTROYED is tested on its own, and the rest form one chain in which at most one
        /// branch runs. A new respawn position and the end of a level both commit area kills.
        /// </summary>
        public void OnEvent(ObdaRex.EventType _e)
        {
            if (_e.type == Globals.ENEMY_DESTROYED)
            {
                EnemyGeneric.EventEnemyDie _event = ((EnemyGeneric.EventEnemyDie)_e);
                OnEnemyDestroyed(_event.pointsGiven, _event.isLeft, _event.isCollided);
            }

            if (_e.type == Globals.ADD_POINTS)
            {
                // The event data must be numeric text, since float.Parse throws on anything else.
                OnAddPoints(float.Parse(_e.data));
            }
            else if (_e.type == Globals.RESET_MULTI)
            {
                OnReset();
            }

            else if (_e.type == Globals.RESET_SCORE)
            {
                OnResetScore();
            }

            else if (_e.type == Globals.ADD_ENEMIES_COUNT)
            {
                OnAddEnemiesCount(_e.data);
            }
            else if (_e.type == Globals.PU_DATA_CUBE)
            {
                OnDataCube();
            }
            else if (_e.type == Globals.NEW_RESPAWN_POS)
            {
                OnCheckPoint();
            }
            else if (_e.type == Globals.FLOW_LEVEL_ENDED)
            {
                OnCheckPoint();
            }
            else if (_e.type == Globals.PLAYER_DIED)
            {
                OnPlayerDied();
            }
            else if (_e.type.Equals(Globals.ENERGY_WARNING))
            {
                OnEnergyWarning();
            }
        }

        /// <summary>
        /// Example: a multiplier of 3 and 100 points on HARD add 3 * 100 * 1.25 = 375.
        /// </summary>
        private void OnAddPoints(float pointsGiven)
        {
            float pointsToAdd = (FloatForKey(SC_MULTIPLIER) * pointsGiven) * pointsDiffMultiplier;
            
            ScoreManager.Instance.increaseValue(SC_TOTAL_POINTS, pointsToAdd);

            ObdaRex.EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.SCORE_UPDATED, string.Empty));      
        }

        /// <summary>
        /// Drops kills made since the last checkpoint, so they never reach the percentage.
        /// </summary>
        private void OnPlayerDied()
        {
            curAreaEnemiesL = 0;
            curAreaEnemiesR = 0;
        }

        private void OnEnergyWarning()
        {
            ScoreManager.Instance.increaseValue(SCORE_TYPE.ENERGY_WARNINGS.ToString(), 1);

            OnResetMultiplier(false);

            ObdaRex.EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.SCORE_UPDATED, string.Empty));
        }


        /// <summary>
        /// Moves the area kills into the stored left and right totals that GetCurrentPercentage
        /// reads.
        /// </summary>
        private void OnCheckPoint()
        {
            ScoreManager.Instance.increaseValue(SC_TOTAL_ENEMY_LEFT, curAreaEnemiesL);
            ScoreManager.Instance.increaseValue(SC_TOTAL_ENEMY_RIGHT, curAreaEnemiesR);

            curAreaEnemiesL = 0;
            curAreaEnemiesR = 0;
        }

        /// <summary>
        /// Points use the multiplier from before this kill raises it. The raise is kept only for a
        /// collided kill; any other kill resets the multiplier to 1 straight after. So a collided
        /// kill at multiplier 3 leaves 4, while a non-collided kill leaves 1.
        /// </summary>
        private void OnEnemyDestroyed(float pointsGiven, bool _isLeft, bool _isCollided)
        {
            if (_isLeft)
                curAreaEnemiesL++;
            else
                curAreaEnemiesR++;

            OnAddPoints(pointsGiven);

            if (IntForKey(SC_MULTIPLIER) < MAX_MULTIPLIER)
                ScoreManager.Instance.increaseValue(SC_MULTIPLIER, 1);
            OnResetMultiplier(_isCollided);

            ObdaRex.EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.SCORE_UPDATED, string.Empty));
        }

        private void OnDataCube()
        {
            ScoreManager.Instance.increaseValue(SCORE_TYPE.DATA_CUBES.ToString(), 1);

            ObdaRex.EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.PU_DATA_CUBE_UPDATED, string.Empty));
        }

        /// <summary>
        /// Adds to the enemy total that is the percentage denominator; the data must parse as an
        /// int, or int.Parse throws.
        /// </summary>
        private void OnAddEnemiesCount(string _data)
        {
            ScoreManager.Instance.increaseValue(SCORE_TYPE.TOTAL_ENEMY.ToString(), int.Parse(_data));
        }

        /// <summary>
        /// Clears only the points; the multiplier, counters and area kills keep their values.
        /// </summary>
        private void OnResetScore()
        {
            ScoreManager.Instance.addValue(SC_TOTAL_POINTS, 0);
        }

        private void OnReset()
        {
            OnResetMultiplier(false);

            ObdaRex.EventManager.Instance.RaiseEvent(new ObdaRex.EventType(Globals.SCORE_UPDATED, string.Empty));
        }

        /// <summary>
        /// A collided kill keeps its multiplier; every other caller passes false, which resets it
        /// to 1.
        /// </summary>
        private void OnResetMultiplier(bool _isCollided)
        {
            if (!_isCollided)
                ScoreManager.Instance.addValue(SC_MULTIPLIER, 1);
        }

    }
}
