// Stand-in for Rewired (input): the user data store. Save writes each player's keyboard bindings (its "Default"
// map) and keyboard ownership to a text file under Application.persistentDataPath; Load, run when ReInput starts,
// puts them back over the defaults.
using System.IO;
using System.Linq;
using Rewired.Interfaces;
using Rewired.Utils.Classes.Data;
using UnityEngine;

namespace Rewired.Interfaces
{
    public interface IUserDataStore
    {
        void Save();
    }
}

namespace Rewired.Data
{
    public class UserDataStore : IUserDataStore
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "RewiredUserData.txt"); } }

        public void Save()
        {
            var file = new KeyboardMapFile();
            foreach (var p in ReInput.players.AllPlayers)
            {
                file.settings.Add(new[] { p.id.ToString(), "hasKeyboard", p.controllers.hasKeyboard ? "true" : "false" });
                // Only each player's Default keyboard map in category 0 is written, so joystick
                // maps and other layouts are not kept, unlike Rewired's PlayerPrefs data store,
                // which saves every controller's maps.
                var map = DefaultMap(p);
                if (map == null) continue;
                foreach (var aem in map.AllMaps)
                    file.bindings.Add(new KeyboardMapFile.Binding { playerId = p.id, actionName = ReInput.mapping.GetActionName(aem.actionId), key = aem.keyCode });
            }
            File.WriteAllText(FilePath, file.Write());
        }

        public void Load()
        {
            if (!File.Exists(FilePath)) return;
            var file = KeyboardMapFile.Parse(File.ReadAllText(FilePath));
            foreach (var p in ReInput.players.AllPlayers)
            {
                var setting = file.settings.FirstOrDefault(s => s[0] == p.id.ToString());
                if (setting == null) continue;
                p.controllers.hasKeyboard = setting[2] == "true";
                var map = DefaultMap(p);
                foreach (var aem in map.AllMaps) map.Remove(aem);
                foreach (var b in file.bindings)
                {
                    var action = ReInput.mapping.GetAction(b.actionName);
                    if (b.playerId == p.id && action != null && b.key != KeyCode.None) map.Add(action.id, b.key);
                }
            }
        }

        static ControllerMap DefaultMap(Player p)
        {
            return p.controllers.maps.KeyboardMaps().FirstOrDefault(m => m.layoutName == ReInput.DefaultLayout && m.categoryId == 0);
        }
    }
}
