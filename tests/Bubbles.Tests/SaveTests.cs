/*
 * Checks that the game is kept across closing and deactivation through data.xml in isolated
 * storage, and that a broken save is ignored. Game joins the scores, records, sound switch and
 * every cell, '*' marking a star, into one string so a restored game is compared whole. A new
 * Device made without Start keeps the file, which models the next launch.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using Phone;
using Xunit;

namespace Bubbles.Tests
{
    public class SaveTests
    {
        private static string Game(BubbleCollection bubbles)
        {
            return string.Join(" ", bubbles.Score.Record, bubbles.TotalScore.Record, bubbles.ScoreRecord.Record, bubbles.TimeRecord.Record, bubbles.PlaySound,
                string.Concat(bubbles.Array.Cast<Bubble>().Select(bubble => (bubble.Removed ? "." : bubble.Type.ToString()) + (bubble.Double ? "*" : ""))));
        }

        [Fact]
        public void ClosingSavesAndTheNextLaunchResumesTheGame()
        {
            Device device = User.Start();
            BubbleCollection bubbles = device.App.Bubbles;
            Assert.True(bubbles.PlaySound);
            Assert.Equal(0, bubbles.TotalScore.Record);

            User.Run(device, "tap ImageNew", "wait 1");
            User.Lay(bubbles, "RBy", "YRB", "RBY");
            User.Drag(device, 0, 0, 2, 1);
            // The records are set to distinct values so a restore that mixed them up would not
            // match.
            bubbles.TotalScore.Record = 40;
            bubbles.ScoreRecord.Record = 30;
            bubbles.TimeRecord.Record = 200;
            // Ninety frames pass, then the menu turns the sound off so the saved game holds false.
            User.Run(device, "wait 90", "back", "tap ImageSettings");
            string saved = Game(bubbles);
            TimeSpan time = bubbles.TimeSpan;
            device.Close();

            Device next = new Device();
            string shown = User.Run(next, "tap ImageResume", "wait 1", "show");

            Assert.Equal(saved, Game(next.App.Bubbles));
            // The time goes on from where it was saved (to the millisecond), one frame later.
            Assert.InRange((next.App.Bubbles.TimeSpan - time).TotalMilliseconds, 32, 34);
            // At about 33 ms a frame, the ninety-odd frames waited come to just over three
            // seconds.
            Assert.Contains("text \"Time: 00:03\"", shown);
            // Cell (0, 0) was cleared by the drag, so background is drawn at 0,90.
            Assert.Contains("sprite Images/background 0,90", shown);
        }

        [Fact]
        public void DeactivateSavesAndActivateRestores()
        {
            Device device = User.Start();
            User.Run(device, "tap ImageNew", "wait 1");
            User.Lay(device.App.Bubbles, "RBY");
            User.Drag(device, 0, 0, 2, 0);
            string saved = Game(device.App.Bubbles);

            User.Run(device, "deactivate");
            // What the app kept in memory is lost while it is in the background.
            device.App.Bubbles.Score.Record = 999;
            device.App.Bubbles.Array[5, 5].Removed = true;
            string shown = User.Run(device, "activate", "wait 1", "show");

            // The 999 score and the cleared (5, 5) are gone, replaced by the saved game with its
            // score of 3 from clearing R, B, Y.
            Assert.Equal(saved, Game(device.App.Bubbles));
            Assert.Contains("text \"Score: 3\"", shown);
        }

        [Fact]
        public void APartlyWrittenSaveIsNotRestoredAndTheAppStarts()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (StreamWriter writer = new StreamWriter(store.CreateFile("data.xml")))
            {
                // The save stops inside the Time element, as if writing had been cut off.
                writer.Write("<?xml version=\"1.0\"?><BubbleCollectionData><Score>5</Score><Time>");
            }

            // A new Device rather than Start, so the broken file is still there at launch.
            Device device = new Device();
            string shown = User.Run(device, "tap ImageResume", "wait 1", "show");

            Assert.Equal(0, device.App.Bubbles.Score.Record);
            Assert.Contains("text \"Score: 0\"", shown);
        }
    }
}
