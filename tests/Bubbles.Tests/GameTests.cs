/*
 * Plays the game through the User helpers: each test starts a new game, lays a known board over
 * its top-left cells, drags across cells and checks the printed sounds and draws, the score and
 * the board. The board is 8 columns of 9 rows; cell (x, y) is drawn at x * 60, 90 + y * 60, and
 * User.Cell aims at its centre. Board flattens the bubbles to one character per cell, '.' for
 * cleared, so whole boards can be compared.
 */
using System;
using System.Linq;
using Phone;
using Xunit;

namespace Bubbles.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Start deletes any saved game first, and the one-frame wait gives the game page a frame
        /// before the test acts.
        /// </summary>
        private static Device NewGame()
        {
            Device device = User.Start();
            User.Run(device, "tap ImageNew", "wait 1");
            return device;
        }

        private static string Board(BubbleCollection bubbles)
        {
            // Cast walks the 2D array with the first index outermost, so the string runs column by
            // column and cell (x, y) is character x * 9 + y.
            return string.Concat(bubbles.Array.Cast<Bubble>().Select(bubble => bubble.Removed ? '.' : bubble.Type.ToString()[0]));
        }

        [Fact]
        public void NewGameDrawsTheWholeScreen()
        {
            string[] draws = User.Run(NewGame(), "show").Split('\n');

            // Index 0 is the page line that show prints before the draws, so the frame's draws
            // start at index 1.
            Assert.Equal("sprite Images/wallpaper 0,0", draws[1]);
            Assert.Equal("sprite Images/smalllogo 10,20", draws[2]);
            // Bubble sprites come column by column; for i = 10 the expected position is 10 / 9 *
            // 60 = 60 and 90 + 10 % 9 * 60 = 150.
            Assert.Equal(Enumerable.Range(0, 72).Select(i => (i / 9 * 60) + "," + (90 + i % 9 * 60)),
                draws.Where(draw => draw.StartsWith("sprite Images/red ") || draw.StartsWith("sprite Images/blue ") || draw.StartsWith("sprite Images/yellow ")).Select(draw => draw.Split(' ')[2]));
            Assert.Contains("sprite Images/menu 0,643 120x60", draws);
            Assert.Contains("sprite Images/hint 125,643 120x60", draws);
            foreach (string text in new[] { "Score: 0", "Time: 00:00", "Total: 0", "Highest: 0", "Fastest: 00:00" })
            {
                Assert.Contains(draws, draw => draw.StartsWith("text \"" + text + "\" "));
            }
        }

        [Fact]
        public void DragClearsEqualSetsScoresSquaresAndDoublesForStars()
        {
            Device device = NewGame();
            BubbleCollection bubbles = device.App.Bubbles;
            User.Lay(bubbles, "RBy", "YRB", "RBY");

            // Dragged from the bottom-right corner: the selection is faded while the finger is down.
            string held = User.Run(device, "press " + User.Cell(2, 1), "move " + User.Cell(0, 0), "show");
            // Cell (2, 0) is the starred yellow, drawn at 120,90 with its star 15 pixels in; cell
            // (0, 2) at 0,210 lies outside the two selected rows and stays unfaded.
            Assert.Contains("sprite Images/yellow 120,90 40%", held);
            Assert.Contains("sprite Images/star 135,105 40%", held);
            Assert.DoesNotContain("sprite Images/red 0,210 40%", held);
            string cleared = User.Run(device, "release " + User.Cell(0, 0), "wait 1", "show");

            // Two of each with one star: 2 * 2 * 3 * 2, and each cleared bubble shows 2 * 2.
            Assert.Equal(24, bubbles.Score.Record);
            // The sound line is printed before the page line and draws, and the cleared yellow's
            // cell is now drawn as background.
            Assert.StartsWith("sound Sounds/success\n", cleared);
            Assert.Contains("sprite Images/background 120,90", cleared);
            Assert.Equal(6, cleared.Split('\n').Count(draw => draw.StartsWith("text \"+4\"")));
            Assert.Contains("text \"Score: 24\"", cleared);

            // Cleared cells no longer count: this rectangle holds one of each still on the board.
            Assert.Equal("sound Sounds/success\n", User.Drag(device, 0, 0, 2, 2));
            // The remaining row R, B, Y is one of each: 1 * 1 * 3 = 3 on top of 24.
            Assert.Equal(27, bubbles.Score.Record);
        }

        [Fact]
        public void UnequalSetsFailAndClearNothing()
        {
            Device device = NewGame();
            User.Lay(device.App.Bubbles, "RBYR", "BYRB", "YRBY", "....");

            // Two reds to one blue and one yellow; four of each; nothing left on the board.
            Assert.Equal("sound Sounds/fail\n", User.Drag(device, 0, 0, 3, 0));
            Assert.Equal("sound Sounds/fail\n", User.Drag(device, 0, 0, 3, 2));
            Assert.Equal("sound Sounds/fail\n", User.Drag(device, 0, 3, 3, 3));
            Assert.Equal(0, device.App.Bubbles.Score.Record);
            // The only cleared cells are the four laid in row 3, so none of the failed drags
            // removed a bubble.
            Assert.Equal(4, Board(device.App.Bubbles).Count(c => c == '.'));
        }

        [Fact]
        public void ThreeOfEachStarsAnotherBubble()
        {
            Device device = NewGame();
            BubbleCollection bubbles = device.App.Bubbles;
            User.Lay(bubbles, "RBY", "BYR", "YRB");

            Assert.Equal("sound Sounds/star\n", User.Drag(device, 0, 0, 2, 2));
            // Three of each scores 3 * 3 * 3 = 27, and afterwards exactly one starred, uncleared
            // bubble is expected anywhere on the board.
            Assert.Equal(27, bubbles.Score.Record);
            Assert.Single(bubbles.Array.Cast<Bubble>(), bubble => bubble.Double && !bubble.Removed);
        }

        [Fact]
        public void HintSelectsTheFirstLegalRectangleAndMenuGoesBack()
        {
            Device device = NewGame();
            BubbleCollection bubbles = device.App.Bubbles;
            User.Lay(bubbles, "R", "B", "Y");

            // 185,670 falls inside the hint sprite drawn at 125,643 in 120x60; 60,670 below is
            // inside the menu sprite.
            User.Run(device, "press 185 670", "release 185 670", "wait 1");

            // The laid column R, B, Y is one of each, and the hint is expected to select exactly
            // those three cells.
            Assert.Equal(new[] { "0,0", "0,1", "0,2" }, bubbles.Array.Cast<Bubble>().Where(bubble => bubble.Selected).Select(bubble => bubble.X + "," + bubble.Y));
            Assert.Contains("page /MainPage.xaml\n", User.Run(device, "press 60 670", "release 60 670", "show"));
        }

        [Fact]
        public void NoLegalMoveLeftReshufflesTheRemainingBubbles()
        {
            Device device = NewGame();
            BubbleCollection bubbles = device.App.Bubbles;
            // Once column 2's bottom three are cleared, every rectangle holding a red and a blue
            // also holds all four yellows.
            User.Lay(bubbles, "R.......", "R.......", "R.......", "R.......", "..YYYY..", ".......B", "..R....B", "..B....B", "..Y....B");
            // The expected stuck board: column 2 rows 6 to 8 start at character 2 * 9 + 6 = 24 and
            // become cleared.
            string stuck = Board(bubbles).Remove(2 * 9 + 6, 3).Insert(2 * 9 + 6, "...");

            Assert.Equal("sound Sounds/success\n", User.Drag(device, 2, 6, 2, 8));

            string shuffled = Board(bubbles);
            // A reshuffle keeps the cleared cells and the count of each colour but moves the
            // bubbles.
            Assert.NotEqual(stuck, shuffled);
            Assert.Equal(stuck.Select(c => c == '.'), shuffled.Select(c => c == '.'));
            Assert.Equal(stuck.OrderBy(c => c), shuffled.OrderBy(c => c));
        }

        [Fact]
        public void ClearingTheBoardKeepsTheRecordsAndDealsANewBoard()
        {
            Device device = NewGame();
            BubbleCollection bubbles = device.App.Bubbles;
            string[] lastThree = { "RBY.....", "........", "........", "........", "........", "........", "........", "........", "........" };
            User.Lay(bubbles, lastThree);
            bubbles.Score.Record = 10;
            bubbles.TimeSpan = TimeSpan.FromSeconds(65);
            bubbles.ScoreRecord.Record = 12;
            bubbles.TimeRecord.Record = 100;

            Assert.Equal("sound Sounds/finish\n", User.Drag(device, 0, 0, 2, 0));
            // The clear adds 3 to make the score 13: the total becomes 0 + 13, the best score
            // rises from 12 to 13 and the fastest time drops from 100 to 65 seconds.
            Assert.Equal(new[] { 13, 13, 65 }, new[] { bubbles.TotalScore.Record, bubbles.ScoreRecord.Record, bubbles.TimeRecord.Record });
            Assert.Equal(0, bubbles.Score.Record);
            Assert.DoesNotContain('.', Board(bubbles));

            // A slower game with a lower score adds to the total and leaves the records.
            User.Lay(bubbles, lastThree);
            bubbles.Score.Record = 1;
            bubbles.TimeSpan = TimeSpan.FromSeconds(90);
            User.Drag(device, 0, 0, 2, 0);
            // This game ends at 1 + 3 = 4, so the total grows to 13 + 4 = 17, while 4 is under 13
            // and 90 seconds is over 65, leaving both records.
            Assert.Equal(new[] { 17, 13, 65 }, new[] { bubbles.TotalScore.Record, bubbles.ScoreRecord.Record, bubbles.TimeRecord.Record });
            Assert.Contains("text \"Fastest: 01:05\"", User.Run(device, "show"));
        }
    }
}
