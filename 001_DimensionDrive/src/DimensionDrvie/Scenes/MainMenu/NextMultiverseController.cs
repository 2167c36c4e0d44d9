/*
 * Shows a localized label followed by a countdown to the next-multiverse time from build settings,
 * rebuilt every frame. Start looks up the label and parses the end time with Convert.ToDateTime,
 * which uses the current culture and throws on text it cannot parse.
 */
using DimensionDrive.Core.Configuration;
using DimensionDrive.Core.Language;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DimensionDrvie.Scenes.MainMenu
{
    public class NextMultiverseController : ObdaRex.TAGameObject
    {
        [SerializeField]
        private string textId = "TDD_NEXT_MULTIVERSE";

        [SerializeField]
        private Text nextMultiverseText;

        string nextMultistr;

        DateTime endTime;

        // Start is called before the first frame update
        void Start()
        {
            nextMultistr = LocalizationManager.Instance.GetTextForKey(textId.Trim());
            endTime = Convert.ToDateTime(GameSettings.Instance.BuildSettings.nextMulti);
        }

        // Update is called once per frame
        void Update()
        {
            // The countdown compares the parsed end time against UTC shifted by one hour, so the
            // configured time is read in that offset.
            DateTime newTime = DateTime.UtcNow.AddHours(1);
            //add 1 hour to that time to be cest

            TimeSpan duration = endTime - newTime;
            // Each part is clamped at zero separately. After the deadline every TimeSpan component
            // is zero or negative, so the text reads "00d 00h 00m 00s". Example: 1 day 2 hours 3
            // minutes 4 seconds left gives "01d 02h 03m 04s".
            int days = (duration.Days < 0 ? 0 : duration.Days);
            int hours = (duration.Hours < 0 ? 0 : duration.Hours);
            int minutes = (duration.Minutes < 0 ? 0 : duration.Minutes);
            int seconds = (duration.Seconds < 0 ? 0 : duration.Seconds);
            string n = string.Format("{0:00}d {1:00}h {2:00}m {3:00}s", days, hours, minutes, seconds);

            nextMultiverseText.text = nextMultistr + " " + n;
        }
    }
}
