/*
 * Right-aligned gold text that shows a prefix and a number. Setting Record rebuilds the text in
 * one reused StringBuilder, and Update measures it and moves the left edge so the right edge stays
 * at the given point. The font is static and loaded once, so LoadContent must run before Update.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;

namespace Bubbles
{
    public class Score
    {
        private static SpriteFont font;
        private Vector2 left, right;
        private string prefix;
        private bool isTime;
        private StringBuilder content;
        private int record;

        public int Record
        {
            get        
            {
                return record;
            }
            set
            {
                record = value;
                content.Clear();
                content.Append(prefix);

                // Time values are seconds shown as minutes and seconds: 125 gives 02:05, and 6000
                // gives 100:00, because D2 only pads and never cuts.
                if (isTime)
                    content.Append(string.Format("{0:D2}:{1:D2}", record / 60, record % 60));
                else
                    content.Append(record.ToString());
            }
        }

        public Score(Vector2 right, string prefix, bool isTime)
        {
            content = new StringBuilder();
            this.right = right;
            this.prefix = prefix;
            this.isTime = isTime;
            // Builds the text for a counter that nothing has set yet, e.g. "Total: 0" on a first run.
            Record = 0;
        }

        public void LoadContent(GamePage gamePage)
        {
            if (font == null)
                font = gamePage.ContentManager.Load<SpriteFont>("Fonts/Segoe16");
        }

        public void Update(TimeSpan elapsedTime, TimeSpan totalTime, TouchCollection touchCollection)
        {
            Vector2 size = font.MeasureString(content);
            // A wider text starts further left: a 90-pixel text that ends at x 470 starts at 380.
            left = new Vector2(right.X - size.X, right.Y);
        }

        public void Draw(GamePage gamePage, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            gamePage.SpriteBatch.DrawString(font, content, left, Color.Gold);
        }
    }
}
