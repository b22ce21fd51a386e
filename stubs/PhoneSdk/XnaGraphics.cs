// Stand-in for XNA's Microsoft.Xna.Framework.Graphics on the phone: nothing is rendered; the
// graphics device keeps, for the device's "show", one line for each draw of the last frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows;

namespace Microsoft.Xna.Framework.Graphics
{
    public interface IGraphicsDeviceService
    {
        GraphicsDevice GraphicsDevice { get; }
    }

    public class GraphicsDevice
    {
        public GraphicsDevice()
        {
            Draws = new List<string>();
        }

        /// <summary>
        /// True while the screen shows the XNA frame instead of the Silverlight page.
        /// </summary>
        public bool SharingMode { get; internal set; }

        /// <summary>
        /// The draws of the frame since the last Clear: "sprite ASSET X,Y[ WxH][ NN%]" or
        /// "text "STRING" X,Y[ NN%]".
        /// </summary>
        public List<string> Draws { get; private set; }

        public void Clear(Color color)
        {
            Draws.Clear();
        }
    }

    public static class GraphicsDeviceExtensions
    {
        public static void SetSharingMode(this GraphicsDevice device, bool enabled)
        {
            device.SharingMode = enabled;
        }
    }

    public class Texture2D
    {
        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
        {
            Width = width;
            Height = height;
        }

        public string Name { get; set; }

        public int Width { get; private set; }

        public int Height { get; private set; }
    }

    public class SpriteFont
    {
        private readonly float size;

        internal SpriteFont(float size)
        {
            this.size = size;
        }

        /// <summary>
        /// Every character advances half the font size; a line is the font size high.
        /// </summary>
        public Vector2 MeasureString(StringBuilder text)
        {
            return new Vector2(text.Length * size / 2, size);
        }
    }

    public class SpriteBatch : IDisposable
    {
        private readonly GraphicsDevice graphicsDevice;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            this.graphicsDevice = graphicsDevice;
        }

        public void Begin()
        {
        }

        /// <summary>
        /// Nothing to release: the stand-in holds no device buffers.
        /// </summary>
        public void Dispose()
        {
        }

        public void End()
        {
        }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            Record("sprite " + texture.Name + " " + At(position), color);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            Record("sprite " + texture.Name + " " + destinationRectangle.X + "," + destinationRectangle.Y + " " + destinationRectangle.Width + "x" + destinationRectangle.Height, color);
        }

        public void DrawString(SpriteFont spriteFont, StringBuilder text, Vector2 position, Color color)
        {
            Record("text \"" + text + "\" " + At(position), color);
        }

        private static string At(Vector2 position)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0.##},{1:0.##}", position.X, position.Y);
        }

        private void Record(string draw, Color color)
        {
            graphicsDevice.Draws.Add((color.A < 255) ? draw + " " + Math.Round(color.A * 100 / 255.0) + "%" : draw);
        }
    }

    /// <summary>
    /// Holds a texture of the element's size; Render draws nothing into it.
    /// </summary>
    public class UIElementRenderer
    {
        public UIElementRenderer(UIElement rootElement, int textureWidth, int textureHeight)
        {
            Texture = new Texture2D(null, textureWidth, textureHeight) { Name = rootElement.GetType().Name };
        }

        public Texture2D Texture { get; private set; }

        public void Render()
        {
        }
    }
}
