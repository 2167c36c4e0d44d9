using System;
using UnityEngine;
using DimensionDrive.Core.Utils;
using DimensionDrive.Weapons.Player;

namespace DimensionDrive.Core.Configuration
{
    /// <summary>
    /// The player's progress in SLOTS save slots: difficulty, unlocked levels, data cubes, scores
    /// and ranks per level, watched ability panels and played time. Each slot is saved as JSON to
    /// its own file in the save folder; the mirror unlock, shared by all slots, goes to
    /// GLOBAL_FILE. Everything is read back when the instance is first used.
    /// </summary>
    public class PlayerSettings
    {
        [Serializable]
        private class SlotData
        {
            public bool enabled;
            public GameSettings.DIFFICULTY_MODES difficulty = GameSettings.DIFFICULTY_MODES.NORMAL;
            public int maxLevelEnabled = FIRST_LEVEL;
            public int[] scores = new int[LEVELS];
            public int[] dataCubes = new int[LEVELS];
            // 1 is S to 4 is C; 0 means not played yet.
            public int[] ranks = new int[LEVELS];
            public bool jumpWatched;
            public bool reverseWatched;
            public bool driftWatched;
            public float playedTime;
        }

        [Serializable]
        private class GlobalData
        {
            public bool mirrorEnabled;
            public bool mirrorWatched;
        }

        private const int SLOTS = 3;
        // Levels 0 (tutorial) to 13 (the last one).
        private const int LEVELS = 14;
        // A new slot opens level 1; the tutorial, level 0, is below it.
        private const int FIRST_LEVEL = 1;
        // A level's data cube entry is unlocked with all its cubes collected.
        private const int LEVEL_DATA_CUBES = 4;

        private const string SLOT_FILE = "player_slot_{0}.dd";
        private const string GLOBAL_FILE = "player_settings.dd";

        private static PlayerSettings instance;

        private SlotData[] slots = new SlotData[SLOTS];
        private GlobalData global;

        public int CurrentSlot { get; set; }

        public static PlayerSettings Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayerSettings();
                return instance;
            }
        }

        /// <summary>
        /// Reads every slot and the shared data; a missing file gives an empty slot or no unlock.
        /// </summary>
        private PlayerSettings()
        {
            for (int i = 0; i < SLOTS; i++)
            {
                string saved = FileUtils.LoadFile(string.Format(SLOT_FILE, i));
                slots[i] = saved != string.Empty ? JsonUtility.FromJson<SlotData>(saved) : new SlotData();
            }

            string savedGlobal = FileUtils.LoadFile(GLOBAL_FILE);
            global = savedGlobal != string.Empty ? JsonUtility.FromJson<GlobalData>(savedGlobal) : new GlobalData();
        }

        private SlotData Current
        {
            get { return slots[CurrentSlot]; }
        }

        #region Slots

        /// <summary>
        /// Writes a slot (-1 is the current one) and the shared data.
        /// </summary>
        public void SavePlayerSettings(int _slot = -1)
        {
            if (_slot == -1)
                _slot = CurrentSlot;

            FileUtils.SaveFile(string.Format(SLOT_FILE, _slot), JsonUtility.ToJson(slots[_slot]));
            FileUtils.SaveFile(GLOBAL_FILE, JsonUtility.ToJson(global));
        }

        public bool isSlotEnabled(int _slot)
        {
            return slots[_slot].enabled;
        }

        /// <summary>
        /// A fresh slot in use: level 1 open, nothing scored. The caller saves it.
        /// </summary>
        public void CreateNewSlot(int _slot)
        {
            slots[_slot] = new SlotData();
            slots[_slot].enabled = true;
        }

        /// <summary>
        /// Empties the slot and deletes its file.
        /// </summary>
        public void DeletePlayerSettings(int _slot)
        {
            slots[_slot] = new SlotData();
            FileUtils.DeleteFile(string.Format(SLOT_FILE, _slot));
        }

        public GameSettings.DIFFICULTY_MODES GetSlotDifficulty(int _slot = -1)
        {
            return slots[_slot == -1 ? CurrentSlot : _slot].difficulty;
        }

        public void SetSlotDifficulty(GameSettings.DIFFICULTY_MODES _difficulty, int _slot)
        {
            slots[_slot].difficulty = _difficulty;
        }

        /// <summary>
        /// Game over on WTF loses the slot's progress: back to level 1 with no scores, cubes or
        /// ranks. In any other difficulty the progress stays. Saved at once.
        /// </summary>
        public void ResetCurrentSlot()
        {
            if (GameSettings.Instance.difficultyMode != GameSettings.DIFFICULTY_MODES.WTF)
                return;

            Current.maxLevelEnabled = FIRST_LEVEL;
            Current.scores = new int[LEVELS];
            Current.dataCubes = new int[LEVELS];
            Current.ranks = new int[LEVELS];
            SavePlayerSettings();
        }

        /// <summary>
        /// The last level is done: the mirror levels open. Saved at once.
        /// </summary>
        public void SetSlotCompleted()
        {
            global.mirrorEnabled = true;
            SavePlayerSettings();
        }

        public float GetPlayedTime(int _slot)
        {
            return slots[_slot].playedTime;
        }

        /// <summary>
        /// Adds the seconds played to the current slot and saves it.
        /// </summary>
        public void SetPlayedTime(float _seconds)
        {
            Current.playedTime += _seconds;
            SavePlayerSettings();
        }

        #endregion

        #region Levels

        public int GetMaxLevelEnabled(int _slot = -1)
        {
            return slots[_slot == -1 ? CurrentSlot : _slot].maxLevelEnabled;
        }

        public bool isLevelEnabled(int _level)
        {
            return _level <= Current.maxLevelEnabled;
        }

        /// <summary>
        /// Opens the level after the one just finished.
        /// </summary>
        public void SetNextEnabledLevel(int _level)
        {
            Current.maxLevelEnabled = Mathf.Max(Current.maxLevelEnabled, _level + 1);
        }

        public void UnlockAllLevels()
        {
            Current.maxLevelEnabled = GameSettings.Instance.LevelsConf.GetMaxAvailableLevel();
            SavePlayerSettings();
        }

        public bool isMirroLevelsEnabled()
        {
            return global.mirrorEnabled;
        }

        #endregion

        #region Level results

        // A level keeps its best result: the highest score and cube count, the best rank.

        public void SetLevelScore(int _level, int _score)
        {
            Current.scores[_level] = Mathf.Max(Current.scores[_level], _score);
        }

        public void SetLevelDataCubes(int _level, int _dataCubes)
        {
            Current.dataCubes[_level] = Mathf.Max(Current.dataCubes[_level], _dataCubes);
        }

        public void SetLevelRank(int _level, int _rank)
        {
            if (Current.ranks[_level] == 0 || _rank < Current.ranks[_level])
                Current.ranks[_level] = _rank;
        }

        public string GetLevelScore(int _level)
        {
            return Current.scores[_level].ToString();
        }

        public string GetLevelDataCubes(int _level)
        {
            return Current.dataCubes[_level].ToString();
        }

        public string GetLevelRank(int _level)
        {
            return Current.ranks[_level].ToString();
        }

        #endregion

        #region Data cubes

        /// <summary>
        /// The data cubes collected in all the levels of the current slot.
        /// </summary>
        public int GetSlotDataCubes()
        {
            int total = 0;
            for (int i = 0; i < Current.dataCubes.Length; i++)
            {
                total += Current.dataCubes[i];
            }

            return total;
        }

        public bool IsDCEnabledForLevel(int _level)
        {
            return Current.dataCubes[_level] >= LEVEL_DATA_CUBES;
        }

        /// <summary>
        /// The data cubes a weapon needs before it can be chosen.
        /// </summary>
        public int GetWeaponDC(PlayerWeaponManager.PlayerWeaponsTypes _weapon)
        {
            switch (_weapon)
            {
                case PlayerWeaponManager.PlayerWeaponsTypes.Pulse:
                    return 10;
                case PlayerWeaponManager.PlayerWeaponsTypes.Flak:
                    return 20;
                case PlayerWeaponManager.PlayerWeaponsTypes.Plasma:
                    return 30;
                default:
                    return 0;
            }
        }

        #endregion

        #region Watched panels

        public bool isJumpWatched()
        {
            return Current.jumpWatched;
        }

        public void SetIJumpAsWwatched()
        {
            Current.jumpWatched = true;
        }

        public bool isReverseWatched()
        {
            return Current.reverseWatched;
        }

        public void SetReverseAsWwatched()
        {
            Current.reverseWatched = true;
        }

        public bool isDriftWatched()
        {
            return Current.driftWatched;
        }

        public void SetIDriftAsWwatched()
        {
            Current.driftWatched = true;
        }

        public bool isMirorWatched()
        {
            return global.mirrorWatched;
        }

        public void SetMirorAsWwatched()
        {
            global.mirrorWatched = true;
        }

        #endregion
    }
}
