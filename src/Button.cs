/*
 * Image button driven by the first touch point. While that touch is pressed or moving inside the
 * rectangle, the button draws its highlight image. A release inside the rectangle raises OnClick
 * with null event arguments. Both textures must be loaded through LoadContent before Draw is
 * called.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Bubbles
{
    public class Button
    {
        #region Declaration Section


        private Texture2D image;
        private Texture2D imageMouseOver;
        private Rectangle rectangle;
        private bool mouseOver;


        #endregion

        #region Event Handler Section
        public event EventHandler OnClick;


        #endregion

        #region Constructor Method Section


        public Button(Rectangle rectangle)
        {
            this.rectangle = rectangle;
        }


        #endregion

        #region Load Content Method Section


        public void LoadContent(GamePage gamePage, string imageFilename, string imageMouseOverFilename)
        {
            image = gamePage.ContentManager.Load<Texture2D>(imageFilename);
            imageMouseOver = gamePage.ContentManager.Load<Texture2D>(imageMouseOverFilename);
        }


        #endregion

        #region Update And Draw Method Section


        public void Update(TimeSpan elapsedTime, TimeSpan totalTime, TouchCollection touchCollection)
        {
            // The highlight is worked out again on every update, so it drops as soon as the touch
            // leaves the rectangle or ends.
            mouseOver = false;
            if (touchCollection.Count > 0)
            {
                TouchLocation touchLocation = touchCollection[0];
                if (rectangle.Contains((int)touchLocation.Position.X, (int)touchLocation.Position.Y))
                {
                    if (touchLocation.State == TouchLocationState.Moved ||
                        touchLocation.State == TouchLocationState.Pressed)
                    {
                        mouseOver = true;
                    }
                    // A click fires only when the finger lifts inside the rectangle; lifting after
                    // sliding off does not click.
                    if (touchLocation.State == TouchLocationState.Released)
                    {
                        if (OnClick != null) OnClick(this, null);
                    }
                }
            }
        }

        public void Draw(GamePage gamePage, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            gamePage.SpriteBatch.Draw((mouseOver) ? imageMouseOver : image, rectangle, Color.White);
        }


        #endregion
    }
}
