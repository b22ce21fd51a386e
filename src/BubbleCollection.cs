/*
 * Holds the 8-by-9 bubble grid and runs play on it. A finger drag marks a rectangle of cells
 * between the first bubble touched and the one under the finger. Lifting the finger scores that
 * rectangle if its live red, blue and yellow bubbles match in number, one to three each. A hit
 * removes the cells, scores, may place a doubling bubble and checks for a cleared board, which
 * updates the records and resets the board; if no move remains, the live bubbles are reshuffled.
 * GamePage must be set before LoadContent. Update and Draw then forward each tick to the bubbles,
 * buttons and score displays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Bubbles
{
    public class BubbleCollection
    {
        #region Declaration Section


        public const int COLUMN = 8;
        public const int ROW = 9;
        /// <summary>
        /// Screen y of the grid's top edge in pixels; CurrentBubble subtracts it before dividing by
        /// the bubble height.
        /// </summary>
        public const int TOP = 90;


        /// <summary>
        /// The sounds are static, so every instance shares them, and LoadContent loads each one
        /// only while it is still null.
        /// </summary>
        private static SoundEffect success;
        private static SoundEffect fail;
        private static SoundEffect star;
        private static SoundEffect finish;


        /// <summary>
        /// First and latest bubble of the current drag. Begin stays fixed while end follows the
        /// finger, and CalculateBubbles nulls both so the next touch starts a new selection.
        /// </summary>
        private Bubble begin;
        private Bubble end;

        private Button menu;
        private Button hint;
        #endregion

        #region Property Section


        public GamePage GamePage { get; set; }
        public Score Score { get; set; }
        public Score Time { get; set; }
        public Score TotalScore { get; set; }
        public Score ScoreRecord { get; set; }
        public Score TimeRecord { get; set; }

        /// <summary>
        /// Indexed [column, row]. Each bubble's X and Y equal its indices, which SelectBubbles
        /// relies on when it tests cells against a rectangle in grid units.
        /// </summary>
        public Bubble[,] Array { get; private set; }

        /// <summary>
        /// Play time of the current game; Update adds each tick's elapsed time and Refresh(true)
        /// sets it back to zero.
        /// </summary>
        public TimeSpan TimeSpan { get; set; }
        public bool PlaySound { get; set; }


        #endregion

        #region Constructor Method Section


        public BubbleCollection()
        {
            Array = new Bubble[COLUMN, ROW];
            // Types are handed out by stepping through the enum from Red to Yellow and wrapping
            // back to Red. The starting board repeats that order until Refresh(true) at the end
            // shuffles it.
            BubbleType type = BubbleType.Red;
            for (int x = 0; x < COLUMN; x++)
            {
                for (int y = 0; y < ROW; y++)
                {
                    Array[x, y] = new Bubble
                        {
                            Type = type++,
                            X = x,
                            Y = y,
                            Selected = false,
                            Removed = false,
                            Double = false
                        };
                    if (type > BubbleType.Yellow)
                    {
                        type = BubbleType.Red;
                    }
                }
            }
            // Button rectangles are in screen pixels, below the grid. Their clicks arrive through
            // OnClick while Update runs.
            menu = new Button(new Rectangle(0, 643, 120, 60));
            menu.OnClick += new EventHandler(MenuClick);
            hint = new Button(new Rectangle(125, 643, 120, 60));
            hint.OnClick += new EventHandler(HintClick);
            Score = new Score(new Vector2(480, 15), "Score: ", false);
            Time = new Score(new Vector2(480, 40), "Time: ", true);
            TotalScore = new Score(new Vector2(480, 635), "Total: ", false);
            ScoreRecord = new Score(new Vector2(480, 655), "Highest: ", false);
            TimeRecord = new Score(new Vector2(480, 675), "Fastest: ", true);
            PlaySound = true;
            Refresh(true);
        }


        #endregion

        #region Load Content Method Section


        /// <summary>
        /// GamePage must already be set, since every load goes through its ContentManager.
        /// </summary>
        public void LoadContent()
        {
            if (success == null)
            {
                success = GamePage.ContentManager.Load<SoundEffect>("Sounds/success");
            }
            if (fail == null)
            {
                fail = GamePage.ContentManager.Load<SoundEffect>("Sounds/fail");
            }
            if (star == null)
            {
                star = GamePage.ContentManager.Load<SoundEffect>("Sounds/star");
            }
            if (finish == null)
            {
                finish = GamePage.ContentManager.Load<SoundEffect>("Sounds/finish");
            }
            foreach (Bubble bubble in Array)
            {
                bubble.LoadContent(GamePage);
            }
            menu.LoadContent(GamePage, "Images/menu", "Images/menumouseover");
            hint.LoadContent(GamePage, "Images/hint", "Images/hintmouseover");
            this.Score.LoadContent(GamePage);
            Time.LoadContent(GamePage);
            TotalScore.LoadContent(GamePage);
            ScoreRecord.LoadContent(GamePage);
            TimeRecord.LoadContent(GamePage);
        }


        #endregion

        #region Update And Draw Method Section


        public void Update(TimeSpan elapsedTime, TimeSpan totalTime, TouchCollection touchCollection)
        {
            // Only the first touch point is used. While a finger is down, begin keeps the first
            // bubble hit and end tracks the bubble now under the finger. Touches off the grid
            // leave the selection unchanged.
            if (touchCollection.Count > 0)
            {
                TouchLocation touchLocation = touchCollection[0];
                Bubble bubble = CurrentBubble(touchLocation.Position);
                if (bubble != null)
                {
                    if (begin == null)
                    {
                        begin = bubble;
                    }
                    end = bubble;
                    SelectBubbles();
                }
            }
            else if ((begin != null) && (end != null))
            {
                // With no touch and a drag in progress, the finger has been lifted, so the
                // rectangle is scored once. CalculateBubbles clears begin and end, so this branch
                // does not run again on the next tick.
                CalculateBubbles();
            }
            TimeSpan += elapsedTime;
            // Whole seconds, truncated: 59.9 s shows as 59.
            Time.Record = (int)TimeSpan.TotalSeconds;
            foreach (Bubble bubble in Array)
            {
                bubble.Update(elapsedTime, totalTime, touchCollection);
            }
            menu.Update(elapsedTime, totalTime, touchCollection);
            hint.Update(elapsedTime, totalTime, touchCollection);
            this.Score.Update(elapsedTime, totalTime, touchCollection);
            Time.Update(elapsedTime, totalTime, touchCollection);
            TotalScore.Update(elapsedTime, totalTime, touchCollection);
            ScoreRecord.Update(elapsedTime, totalTime, touchCollection);
            TimeRecord.Update(elapsedTime, totalTime, touchCollection);
        }

        public void Draw(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            foreach (Bubble bubble in Array)
            {
                bubble.Draw(GamePage, elapsedTime, totalTime);
            }
            menu.Draw(GamePage, elapsedTime, totalTime);
            hint.Draw(GamePage, elapsedTime, totalTime);
            this.Score.Draw(GamePage, elapsedTime, totalTime);
            Time.Draw(GamePage, elapsedTime, totalTime);
            TotalScore.Draw(GamePage, elapsedTime, totalTime);
            ScoreRecord.Draw(GamePage, elapsedTime, totalTime);
            TimeRecord.Draw(GamePage, elapsedTime, totalTime);
        }


        #endregion

        #region Refresh And Event Handler Method Section


        public void Refresh(bool refreshAll)
        {
            // A full refresh starts a new game: every cell goes back on the board, doubles and
            // selection are cleared, and score and time are zeroed. The total and the records are
            // kept.
            if (refreshAll)
            {
                foreach (Bubble bubble in Array)
                {
                    bubble.Selected = false;
                    bubble.Removed = false;
                    bubble.Double = false;
                }
                Time.Record = 0;
                this.Score.Record = 0;
                TimeSpan = new TimeSpan(0, 0, 0);
            }
            // Embaralhar.
            List<BubbleType> bubbleTypes = new List<BubbleType>();
            foreach (Bubble bubble in Array)
            {
                if (!bubble.Removed)
                {
                    bubbleTypes.Add(bubble.Type);
                }
            }
            // Shuffle without replacement: each live bubble takes a random type from the pool of
            // live types, and one copy of that type leaves the pool, so the colour counts are
            // kept. With live types Red, Red, Blue, whichever bubble draws Blue leaves only Red
            // for the other two.
            Random random = new Random();
            foreach (Bubble bubble in Array)
            {
                if (!bubble.Removed)
                {
                    bubble.Type = bubbleTypes[random.Next(bubbleTypes.Count)];
                    bubbleTypes.Remove(bubble.Type);
                }
            }
        }

        private void MenuClick(object sender, EventArgs e)
        {
            // Returns to the previous page. This instance is held by the App, so the game can be
            // resumed later.
            GamePage.NavigationService.GoBack();
        }

        private void HintClick(object sender, EventArgs e)
        {
            // CreateHint's rectangle is one cell short in width and height, so both loops use <=
            // to include its right and bottom cells. The highlighted selection stays until the
            // next drag or scoring clears it.
            Rectangle? hint = CreateHint();
            if (hint.HasValue)
            {
                for (int x = hint.Value.Left; x <= hint.Value.Right; x++)
                {
                    for (int y = hint.Value.Top; y <= hint.Value.Bottom; y++)
                    {
                        Array[x, y].Selected = true;
                    }
                }
            }
        }


        #endregion

        #region Implementation Method Section


        private Bubble CurrentBubble(Vector2 vector)
        {
            // Maps a screen point to a cell by dividing by the cell size. A y above TOP is forced
            // to -1, because integer division would round a small negative offset to row 0. Points
            // outside the 8-by-9 grid give null.
            int x = (int)vector.X / Bubble.WIDTH;
            int y = ((int)vector.Y < TOP) ? -1 : ((int)vector.Y - TOP) / Bubble.HEIGHT;
            return ((x >= 0) && (x < COLUMN) && (y >= 0) && (y < ROW)) ? Array[x, y] : null;
        }

        private void SelectBubbles()
        {
            Rectangle rectangle = SelectRectangle();
            foreach (Bubble bubble in Array)
            {
                bubble.Selected = rectangle.Contains(bubble.X, bubble.Y);
            }
        }

        private Rectangle SelectRectangle()
        {
            // Turns the two drag corners into a rectangle that counts cells inclusively. Begin
            // (5,2) and end (3,4) give left 3, top 2 and size 3 by 3, so Contains accepts columns
            // 3 to 5 and rows 2 to 4.
            int left = (begin.X > end.X) ? end.X : begin.X;
            int right = (begin.X > end.X) ? begin.X : end.X;
            int top = (begin.Y > end.Y) ? end.Y : begin.Y;
            int bottom = (begin.Y > end.Y) ? begin.Y : end.Y;
            return new Rectangle(left, top, right - left + 1, bottom - top + 1);
        }

        private void CalculateBubbles()
        {
            // Only live bubbles count. Each live double in the rectangle doubles the multiplier,
            // so two doubles give 4.
            int countRed = 0;
            int countBlue = 0;
            int countYellow = 0;
            int multiplier = 1;
            Rectangle rectangle = SelectRectangle();
            for (int x = rectangle.Left; x < rectangle.Right; x++)
            {
                for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                {
                    Bubble bubble = Array[x, y];
                    if (!bubble.Removed)
                    {
                        countRed += (bubble.Type == BubbleType.Red) ? 1 : 0;
                        countBlue += (bubble.Type == BubbleType.Blue) ? 1 : 0;
                        countYellow += (bubble.Type == BubbleType.Yellow) ? 1 : 0;
                        if (bubble.Double)
                        {
                            multiplier *= 2;
                        }
                    }
                    // Every cell in the rectangle is deselected, whether or not the move succeeds.
                    bubble.Selected = false;
                }
            }
            // Clearing the drag corners lets Update treat the next touch as a new selection.
            begin = null;
            end = null;
            // A hit needs the same number of live red, blue and yellow bubbles, from one to three
            // of each. A single tap marks only one cell, so it always fails here.
            if ((countRed >= 1) && (countRed <= 3) &&
                (countRed == countBlue) && (countRed == countYellow))
            {
                for (int x = rectangle.Left; x < rectangle.Right; x++)
                {
                    for (int y = rectangle.Top; y < rectangle.Bottom; y++)
                    {
                        Bubble bubble = Array[x, y];
                        if (!bubble.Removed)
                        {
                            // Each bubble shows its share, countRed × multiplier, but only if it was
                            // still on the board.
                            bubble.ShowScore(countRed * multiplier);
                        }
                        // Every cell in the rectangle is marked removed and loses any double,
                        // including cells that were already empty.
                        bubble.Removed = true;
                        bubble.Double = false;
                    }
                }
                // The score is the count squared, times 3, times the multiplier. Two of each
                // colour with one double gives 2×2×3×2 = 24.
                Score.Record += (countRed * countRed * 3) * multiplier;
                // Three of each colour earns a new double. It is placed before the game-over
                // check, which may then reshuffle or reset the board.
                if (countRed == 3)
                {
                    CreateDouble();
                }
                // When this move cleared the board, the finish sound plays instead of the star or
                // success sound.
                if (ValidateGameOver())
                {
                    Play(finish);
                }
                else
                {
                    if (countRed == 3)
                    {
                        Play(star);
                    }
                    else
                    {
                        Play(success);
                    }
                }
            }
            else
            {
                Play(fail);
            }
        }

        private void Play(SoundEffect sound)
        {
            // Every sound goes through here, so the menu's toggle silences all of them.
            if (PlaySound)
            {
                sound.Play();
            }
        }

        /// <summary>
        /// Picks one random live bubble that is not already a double. If no such bubble is left,
        /// nothing changes.
        /// </summary>
        private void CreateDouble()
        {
            List<Bubble> bubbles = new List<Bubble>();
            foreach (Bubble bubble in Array)
            {
                if ((!bubble.Removed) && (!bubble.Double))
                {
                    bubbles.Add(bubble);
                }
            }
            Random random = new Random();
            if (bubbles.Count > 0)
            {
                bubbles[random.Next(bubbles.Count)].Double = true;
            }
        }

        private bool ValidateGameOver()
        {
            // The loop only asks whether any live bubble remains. At the first one it looks for a
            // possible move, reshuffles the live types if none exists, and reports that the game
            // is not over.
            foreach (Bubble bubble in Array)
            {
                if (!bubble.Removed)
                {
                    // Verificar se existe jogada, caso negativo embaralhar.
                    if (CreateHint() == null)
                    {
                        Refresh(false);
                    }
                    return false;
                }
            }
            // The board is cleared: this game's score joins the total, and the time and score
            // records update. A TimeRecord of 0 means no game has finished yet, so the first
            // finished time always becomes the record.
            TotalScore.Record += Score.Record;
            if ((Time.Record < TimeRecord.Record) ||
                (TimeRecord.Record == 0))
            {
                TimeRecord.Record = Time.Record;
            }
            if (Score.Record > ScoreRecord.Record)
            {
                ScoreRecord.Record = Score.Record;
            }
            // The reset comes after the records are read, because it zeroes Score and Time.
            Refresh(true);
            return true;
        }

        private Rectangle? CreateHint()
        {
            // Brute-force search over every top-left cell and every bottom-right cell at or beyond
            // it, counting the live colours in each span. The first qualifying rectangle in
            // column-then-row order is returned, so the leftmost starting column wins.
            for (int x = 0; x < COLUMN; x++)
            {
                for (int y = 0; y < ROW; y++)
                {
                    for (int x1 = x; x1 < COLUMN; x1++)
                    {
                        for (int y1 = y; y1 < ROW; y1++)
                        {
                            int countRed = 0;
                            int countBlue = 0;
                            int countYellow = 0;
                            for (int a = x; a <= x1; a++)
                            {
                                for (int b = y; b <= y1; b++)
                                {
                                    Bubble bubble = Array[a, b];
                                    if (!bubble.Removed)
                                    {
                                        countRed += (bubble.Type == BubbleType.Red) ? 1 : 0;
                                        countBlue += (bubble.Type == BubbleType.Blue) ? 1 : 0;
                                        countYellow += (bubble.Type == BubbleType.Yellow) ? 1 : 0;
                                    }
                                }
                            }
                            if ((countRed >= 1) && (countRed <= 3) &&
                                (countRed == countBlue) && (countRed == countYellow))
                            {
                                // Width and height are x1 - x and y1 - y, one less than the cell
                                // counts. Column 2 with rows 3 to 5 gives Rectangle(2, 3, 0, 2),
                                // which HintClick walks inclusively.
                                return new Rectangle(x, y, x1 - x, y1 - y);
                            }
                        }
                    }
                }
            }
            // Null means no move exists on the current board.
            return null;
        }
        #endregion
    }
}
