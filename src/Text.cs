/*
 * Floating score label. Reset writes a string centred on a point at full opacity. Each Update then
 * fades it by 0.05 and moves it up one pixel, until it is no longer drawn. The font is static and
 * loaded once, and it must be loaded before Reset measures the text.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Bubbles
{
    public class Text
    {
        #region Declaration Section


        private static SpriteFont font;
        private float opacity;
        private Vector2 position;
        private StringBuilder content;


        #endregion

        #region Constructor Method Section


        public Text()
        {
            content = new StringBuilder();
        }


        #endregion

        #region Load Content Method Section


        public void LoadContent(GamePage gamePage)
        {
            if (font == null)
            {
                font = gamePage.ContentManager.Load<SpriteFont>("Fonts/Segoe14");
            }
        }


        #endregion

        #region Update And Draw Method Section


        public void Update(TimeSpan elapsedTime, TimeSpan totalTime, TouchCollection touchCollection)
        {
            if (opacity > 0)
            {
                // Starting from 1, about twenty updates bring opacity down to zero, moving the
                // text up about twenty pixels.
                opacity -= 0.05F;
                position = new Vector2(position.X, position.Y - 1);
            }
        }

        public void Draw(GamePage gamePage, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (opacity > 0)
            {
                gamePage.SpriteBatch.DrawString(font, content, position, Color.Gold * opacity);
            }
        }


        #endregion

        #region Reset Method Section


        public void Reset(string text, Vector2 center)
        {
            // The same StringBuilder is cleared and refilled. MeasureString gives its size, which
            // sets the top-left corner so the text is centred.
            content.Clear();
            content.Append(text);
            Vector2 size = font.MeasureString(content);
            position = new Vector2(center.X - (size.X / 2), center.Y - (size.Y / 2));
            opacity = 1F;
        }


        #endregion
    }
}
