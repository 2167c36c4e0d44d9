/*
 * Singleton component that loads saved achievement records, builds a tracker from each one and
 * saves records again when a tracker changes state. Start reads the encoded file, or a default
 * JSON resource when the file is empty, into AchData. It then constructs twelve trackers from its
 * fields and keeps those not DONE in a dictionary keyed by type. OnRegisterEvents lets each kept
 * tracker subscribe to game events. A tracker that completes reaches OnSaveAchievement through its
 * OnSaveData, which writes its record into the matching AchData field and saves the whole set.
 */
using UnityEngine;
using DimensionDrive.Core.Utils;
using System.Collections.Generic;
using ObdaRex;

namespace DimensionDrive.Core.Achievements
{
    public class AchievementsManager : SingletonAsComponent<AchievementsManager>
    {
        #region Public Members

        // -----------------------------------------
        public enum EChallengeTypes
        {
            FAN = 0,   // user is fan for at least 30s
            ONE_HUNDRED = 1, // achieve a 100 in one level
            COLLECTOR = 2, // collect all data cubes of level from 1 to 4
            LIBRARIAN = 3, // collecr all data cubes of level from 5 to 8
            ERUDITE = 4, // collect all data cubes of level from 9 to 12
            ONEMILLION = 5, // get 1 mil bullets
            CINEMATIC = 6, // see all cutscenes only in campaing mode
            GHOST = 7, // jump 30 times in campaign mode
            PULSAR = 8, // jump 30 times in time trial
            JUMPER = 9, // jump 30 times in freeplay mode
            FIREFLY = 16, // jump 30 times in boss
            BLINKER = 17, // jump 30 times in endless
            GREEN_POWER = 18, // clear 6/12 levels without using Energy boosters
            POWER_SAVER = 19, // clear 12/12 levels without using Offensive Weapon Icons
            ENERGY_SAVER = 20 // clear al levels without using Energy Booster Icons
        }

        /// <summary>
        /// DONE is 4, so the codes written to records are 0, 1, 2 and 4. The base constructor reads
        /// any code other than 0 to 2 as DONE.
        /// </summary>
        public enum EChallengeState
        {
            IN_PROGRESS = 0,
            COMPLETED_AND_HOLD,
            COMPLETED_AND_DISPLAYED,
            DONE = 4
        }

        #endregion

        #region Private Members



        /// <summary>
        /// Holds only trackers that were not DONE at load, and is all that GetAchievement and
        /// OnRegisterEvents can see.
        /// </summary>
        Dictionary<EChallengeTypes, AchievementBase> _achievements;
        /// <summary>
        /// One record string per tracker. OnSaveAchievement updates it in place and serializes all
        /// of it.
        /// </summary>
        AchData _achievementsData;

        /// <summary>
        /// Resources path of the default JSON, read when the saved file content is empty.
        /// </summary>
        const string DEF_CONF_FILE = "game_settings/achievements";
        /// <summary>
        /// Saved file that OnSaveAchievement writes and OnLoadSaved reads.
        /// </summary>
        const string CONFIG_FILE_NAME = "achievements.dd";

        #endregion

        #region Constructors

        /// <summary>
        /// The dictionary exists from construction, so GetAchievement returns null instead of
        /// failing before Start has run.
        /// </summary>
        private AchievementsManager() { _achievements = new Dictionary<EChallengeTypes, AchievementBase>(); }

        public static AchievementsManager Instance
        {
            get { return (AchievementsManager)SingletonInstance; }
            set { SingletonInstance = value; }
        }



        #endregion


        #region Inititalize achievements

        /// <summary>
        /// Loading and tracker creation wait for Unity's Start, so an earlier OnRegisterEvents call
        /// finds an empty dictionary.
        /// </summary>
        void Start()
        {
            OnLoadSaved();
        }

        /// <summary>
        /// Returns null for any type not in the dictionary, for example a tracker whose record
        /// loaded as DONE.
        /// </summary>
        public AchievementBase GetAchievement(EChallengeTypes type)
        {
            if (_achievements.ContainsKey(type))
            {
                return _achievements[type];
            }

            return null;
        }


        void OnLoadSaved()
        {
            string fileContent = FileUtils.LoadFile(CONFIG_FILE_NAME);

            // The content was passed through EncryptDecript in OnSaveAchievement, and it passes
            // through EncryptDecript again here before parsing.
            if (string.Empty != fileContent)
            {
                fileContent = FileUtils.EncryptDecript(fileContent);
                _achievementsData = JsonUtility.FromJson<AchData>(fileContent);
            }
            else
            {
                // With no saved content, every tracker starts from the default text asset's
                // records.
                _achievementsData = JsonUtility.FromJson<AchData>((Resources.Load(DEF_CONF_FILE) as TextAsset).text);
            }

            

            OnCreateAchievements();
        }

        /// <summary>
        /// Each creator builds its tracker from one AchData field and adds it only when its state
        /// is not DONE. Dictionary.Add throws on a key already present, so this must run only once
        /// per instance.
        /// </summary>
        void OnCreateAchievements()
        {
            OnCreateFanAch();
            OnCreateOneHundred();
            OnCreateCollector();
            OnCreateLibrarian();
            OnCreateErudite();
            OnCreateOneMillion();
            OnCreateCinematic();
            OnCreateGhost();
            OnCreatePulsar();
            OnCreateJumper();
            OnCreateFirefly();
            OnCreateBlinker();
        }

        void OnCreateBlinker()
        {
            AchievementBase ach = new Blinker(_achievementsData.blinker);

            if (ach.ChallengeState != EChallengeState.DONE)
            {
                _achievements.Add(ach.AchType, ach);
            }
        }

        void OnCreateFirefly()
        {
            AchievementBase ach = new Firefly(_achievementsData.firefly);

            if (ach.ChallengeState != EChallengeState.DONE)
            {
                _achievements.Add(ach.AchType, ach);
            }
        }

        void OnCreatePulsar()
        {
            AchievementBase ach = new Pulsar(_achievementsData.pulsar);

            if (ach.ChallengeState != EChallengeState.DONE)
            {
                _achievements.Add(ach.AchType, ach);
            }
        }

        void OnCreateJumper()
        {
            AchievementBase ach = new Jumper(_achievementsData.jumper);

            if (ach.ChallengeState != EChallengeState.DONE)
            {
                _achievements.Add(ach.AchType, ach);
            }
        }


        void OnCreateGhost()
        {
            AchievementBase ach = new Ghost(_achievementsData.ghost);

            if (ach.ChallengeState != EChallengeState.DONE)
            {
                _achievements.Add(ach.AchType, ach);
            }
        }

        void OnCreateCinematic()
        {
            AchievementBase ach = new Cinematic(_achievementsData.cinematic);

            if (ach.ChallengeState != EChallengeState.DONE)
            {
                _achievements.Add(ach.AchType, ach);
            }
        }


        void OnCreateOneMillion()
        {
            AchievementBase ach = new OneMillion(_achievementsData.onemillion);

            if (ach.ChallengeState != EChallengeState.DONE)
            {
                _achievements.Add(ach.AchType, ach);
            }
        }

        void OnCreateErudite()
        {
            AchievementBase ach = new Erudite(_achievementsData.erudite);

            if (ach.ChallengeState != EChallengeState.DONE)
            {
                _achievements.Add(ach.AchType, ach);
            }
        }

        void OnCreateLibrarian()
        {
            AchievementBase ach = new Librarian(_achievementsData.librarian);

            if (ach.ChallengeState != EChallengeState.DONE)
            {
                _achievements.Add(ach.AchType, ach);
            }
        }

        void OnCreateCollector()
        {
            AchievementBase ach = new Collector(_achievementsData.collector);

            if (ach.ChallengeState != EChallengeState.DONE)
            {
                _achievements.Add(ach.AchType, ach);
            }
        }

        void OnCreateFanAch()
        {
            AchievementBase ach = new FanAch(_achievementsData.fan);

            if(ach.ChallengeState != EChallengeState.DONE)
            {
                _achievements.Add(ach.AchType, ach);
            }
        }

        void OnCreateOneHundred()
        {
            AchievementBase ach = new OneHundred(_achievementsData.onehundred);

            if (ach.ChallengeState != EChallengeState.DONE)
            {
                _achievements.Add(ach.AchType, ach);
            }
        }


        #endregion

        /// <summary>
        /// Each tracker checks IN_PROGRESS itself. Collector, Librarian, Erudite, OneMillion and
        /// Cinematic also read CurrentLevel, so they depend on the level that is current when this
        /// runs.
        /// </summary>
        public void OnRegisterEvents()
        {
            Dictionary<EChallengeTypes, AchievementBase>.Enumerator it = _achievements.GetEnumerator();

            while(it.MoveNext())
            {
                // Trackers completed in this session hold COMPLETED_AND_HOLD, not DONE, so they
                // pass here, and then their own OnAddEvents skips them.
                if(it.Current.Value.ChallengeState != EChallengeState.DONE)
                {
                    it.Current.Value.OnAddEvents();
                }
            }
        }

        /// <summary>
        /// Puts one tracker's record in the data (the field named as its type, e.g. ONE_HUNDRED in
        /// onehundred) and saves all of it, encoded, where OnLoadSaved reads it.
        /// </summary>
        public void OnSaveAchievement(EChallengeTypes type, string achData)
        {
            // Every type saved here needs an AchData field with that derived name, for example
            // BLINKER maps to blinker. GetField matches public fields by exact name.
            typeof(AchData).GetField(type.ToString().ToLower().Replace("_", "")).SetValue(_achievementsData, achData);
            // All twelve records are serialized on every save, so saving one tracker also rewrites
            // every other field with its current value.
            FileUtils.SaveFile(FileUtils.EncryptDecript(JsonUtility.ToJson(_achievementsData)), null, CONFIG_FILE_NAME);
        }
    }

    /// <summary>
    /// Serializable so that JsonUtility maps JSON keys to these public fields by name. These are
    /// also the names the reflection lookup in OnSaveAchievement must find.
    /// </summary>
    [System.Serializable]
    class AchData
    {
        public string fan;
        public string onehundred;
        public string collector;
        public string librarian;
        public string erudite;
        public string onemillion;
        public string cinematic;
        public string ghost;
        public string pulsar;
        public string jumper;
        public string firefly;
        public string blinker;
    }
}
