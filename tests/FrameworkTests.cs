/*
 * Checks the framework pieces the game builds on. EventManager must deliver an event only to
 * listeners of its type, stop delivering once a listener is removed, and cope with removals made
 * during delivery. FileUtils must round-trip a saved string and give an empty string for a missing
 * file. GenericKVManager must answer a lookup on a table that loaded nothing with its no-value
 * string.
 */
using System.Collections.Generic;
using DimensionDrive.Core.Utils;
using ObdaRex;
using Xunit;

namespace DimensionDrive.Tests
{
    public class FrameworkTests : GameTest
    {
        [Fact]
        public void ListenerGetsRaisedDataUntilRemoved()
        {
            List<string> got = new List<string>();
            OnEvent listener = e => got.Add(e.data);

            EventManager.Instance.AddEventListener(Globals.PLAYER_DIED, listener);
            EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_DIED, "1"));
            // Another event type must not reach the PLAYER_DIED listener.
            EventManager.Instance.RaiseEvent(new EventType(Globals.REFRESH_TEXT, "other"));
            // Removal is given the same delegate instance that was added, held in listener.
            EventManager.Instance.RemoveEventListener(Globals.PLAYER_DIED, listener);
            EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_DIED, "2"));

            Assert.Equal(new[] { "1" }, got);
        }

        [Fact]
        public void ListenersMayUnregisterWhileEventIsDelivered()
        {
            List<string> order = new List<string>();
            OnEvent second = e => order.Add("second");
            // Declared first and assigned after, so the lambda can pass itself to
            // RemoveEventListener.
            OnEvent first = null;
            first = e =>
            {
                order.Add("first");
                EventManager.Instance.RemoveEventListener(Globals.PLAYER_JUMP, first);
                // The second listener is removed while the first raise is still delivering. The
                // expected order of just "first" means it must not be called for that raise
                // either, and the second raise reaches no one.
                EventManager.Instance.RemoveEventListener(Globals.PLAYER_JUMP, second);
            };
            EventManager.Instance.AddEventListener(Globals.PLAYER_JUMP, first);
            EventManager.Instance.AddEventListener(Globals.PLAYER_JUMP, second);

            EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_JUMP));
            EventManager.Instance.RaiseEvent(new EventType(Globals.PLAYER_JUMP));

            Assert.Equal(new[] { "first" }, order);
        }

        [Fact]
        public void SavedFileIsLoadedBackAndMissingFileIsEmpty()
        {
            // A file that was never saved gives an empty string, not null.
            Assert.Equal(string.Empty, FileUtils.LoadFile("nothing.dd"));

            FileUtils.SaveFile("slot.dd", "{\"level\":3}");
            Assert.Equal("{\"level\":3}", FileUtils.LoadFile("slot.dd"));

            // After deletion the same name reads as missing again.
            FileUtils.DeleteFile("slot.dd");
            Assert.Equal(string.Empty, FileUtils.LoadFile("slot.dd"));
        }

        [Fact]
        public void MissingKeyAnswersNoValue()
        {
            GenericKVManager table = new GenericKVManager(false);
            // The file does not exist, so the table is expected to stay empty rather than fail.
            table.Load("enemies/no_such_file.txt");

            // Any key of an empty table answers this fixed string.
            Assert.Equal("NO-VALUE", table.GetValueForKey("AS_MK1_SHIELD"));
        }
    }
}
