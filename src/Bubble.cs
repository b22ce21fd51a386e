/*
 * One cell of the game board: it holds grid coordinates, a colour and three flags set by other
 * code, and turns them into sprites. LoadContent must run before the first Update, because Update
 * reads the star texture's size. The textures are static, so the first bubble loads them and every
 * later one reuses them. Update converts the cell to pixel positions each frame, and Draw paints
 * from those cached values along with a score text that ShowScore positions.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
 
namespace Bubbles
{
    public enum BubbleType { Red, Blue, Yellow }
    
    public class Bubble
    {
        public const int WIDTH = 60;
        public const int HEIGHT = 60;

        private Vector2 position, starPosition;
        private float opacity;

        private static Texture2D red, blue, yellow, bg, star;

        /// <summary>
        /// Only a BubbleType value outside the three named ones falls through to the background
        /// texture.
        /// </summary>
        private Texture2D image
        {
            get
            {
                switch (Type)
                {
                    case BubbleType.Red:
                        return red;
                    case BubbleType.Blue:
                        return blue;
                    case BubbleType.Yellow:
                        return yellow;
                    default:
                        return bg;
                }
            }
        }

        private Text text;
        
        public BubbleType Type
        {
            get;
            set;
        }

        public int X
        {
            get;
            set;
        }

        public int Y
        {
            get;
            set;
        }

        public bool Selected
        {
            get;
            set;
        }

        public bool Removed
        {
            get;
            set;
        }

        public bool Double
        {
            get;
            set;
        }

        public Bubble()
        {
            text = new Text();
        }

        public void LoadContent(GamePage gamePage)
        {
            if (red == null)
                red = gamePage.ContentManager.Load<Texture2D>("Images/red");
            if (blue == null)
                blue = gamePage.ContentManager.Load<Texture2D>("Images/blue");
            if (yellow == null)
                yellow = gamePage.ContentManager.Load<Texture2D>("Images/yellow");
            if (bg == null)
                bg = gamePage.ContentManager.Load<Texture2D>("Images/background");
            if (star == null)
                star = gamePage.ContentManager.Load<Texture2D>("Images/star");

            text.LoadContent(gamePage);
        }

        public void Update(TimeSpan elapsedTime, TimeSpan totalTime, TouchCollection touchCollection)
        {
            // Grid to pixels: cell (2, 3) lands at (120, 180 + TOP), with TOP shifting the whole
            // board down.
            position = new Vector2(X * WIDTH, Y * HEIGHT + BubbleCollection.TOP);
            // Centres the star in the cell; integer division drops half a pixel when the size
            // difference is odd.
            starPosition = new Vector2(position.X + (WIDTH - star.Width) / 2, position.Y + (HEIGHT - star.Height) / 2);
            opacity = Selected ? 0.4f : 1f;
            text.Update(elapsedTime, totalTime, touchCollection);
        }

        public void Draw(GamePage gamePage, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // A removed cell keeps its slot and shows only the background, with no star even when
            // Double is set.
            if (Removed)
                gamePage.SpriteBatch.Draw(bg, position, Color.White);
            else
            {
                gamePage.SpriteBatch.Draw(image, position, Color.White * opacity);

                if (Double)
                    gamePage.SpriteBatch.Draw(star, starPosition, Color.White * opacity);
            }

            // The text is drawn in both branches, so a score stays visible after its bubble is
            // removed.
            text.Draw(gamePage, elapsedTime, totalTime);
        }

        public void ShowScore(int score)
        {
            // Centre of the cell: for (2, 3) this is (150, 210 + TOP).
            Vector2 pos = new Vector2(X * WIDTH + WIDTH / 2, Y * HEIGHT + HEIGHT / 2 + BubbleCollection.TOP);
            text.Reset("+" + score.ToString(), pos);
        }
    }
}
