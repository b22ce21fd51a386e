// Stand-in for XNA's content, audio and touch on the phone: the ContentManager reads the app's
// Content/ files themselves (PNG size, spritefont size), a sound prints its name when played, and the
// touch panel reports the finger that the device sets.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message)
            : base(message)
        {
        }
    }

    public class ContentManager
    {
        private readonly Dictionary<string, object> loadedAssets = new Dictionary<string, object>();

        public ContentManager(IServiceProvider serviceProvider, string rootDirectory)
        {
            ServiceProvider = serviceProvider;
            RootDirectory = rootDirectory;
        }

        public IServiceProvider ServiceProvider { get; private set; }

        public string RootDirectory { get; set; }

        /// <summary>
        /// Loads APP FOLDER/RootDirectory/ASSET.* once and keeps it. Textures and fonts need the
        /// graphics device service of the service provider.
        /// </summary>
        public T Load<T>(string assetName)
        {
            object asset;
            if (loadedAssets.TryGetValue(assetName, out asset))
            {
                return (T)asset;
            }
            IGraphicsDeviceService graphics = (IGraphicsDeviceService)ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            if ((graphics == null) && (typeof(T) != typeof(SoundEffect)))
            {
                throw new InvalidOperationException("No Graphics Device Service");
            }
            string path = Path.Combine(AppContext.BaseDirectory, RootDirectory, assetName);
            string folder = Path.GetDirectoryName(path);
            // The first file named ASSET with any extension is taken, where XNA reads only the
            // compiled ASSET.xnb.
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
            {
                throw new ContentLoadException("File not found: " + assetName);
            }
            if (typeof(T) == typeof(Texture2D))
            {
                // The PNG header holds the width and height at bytes 16 and 20.
                byte[] header = new byte[24];
                using (FileStream stream = File.OpenRead(file))
                {
                    stream.ReadExactly(header);
                }
                asset = new Texture2D(graphics.GraphicsDevice, BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(header.AsSpan(20))) { Name = assetName };
            }
            else if (typeof(T) == typeof(SpriteFont))
            {
                asset = new SpriteFont(float.Parse(XDocument.Load(file).Descendants("Size").First().Value, CultureInfo.InvariantCulture));
            }
            else
            {
                asset = new SoundEffect(assetName);
            }
            loadedAssets[assetName] = asset;
            return (T)asset;
        }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    public class SoundEffect
    {
        internal SoundEffect(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public bool Play()
        {
            Console.WriteLine("sound " + Name);
            return true;
        }
    }
}

namespace Microsoft.Xna.Framework.Input.Touch
{
    public enum TouchLocationState
    {
        Invalid,
        Released,
        Pressed,
        Moved
    }

    public struct TouchLocation
    {
        /// <summary>
        /// The id is dropped and the location has no Id, unlike XNA's TouchLocation, whose Id tells
        /// fingers apart.
        /// </summary>
        public TouchLocation(int id, TouchLocationState state, Vector2 position)
            : this()
        {
            State = state;
            Position = position;
        }

        public TouchLocationState State { get; private set; }

        public Vector2 Position { get; private set; }
    }

    public struct TouchCollection
    {
        private readonly TouchLocation[] touches;

        public TouchCollection(TouchLocation[] touches)
        {
            this.touches = touches;
        }

        public int Count
        {
            get { return (touches == null) ? 0 : touches.Length; }
        }

        public TouchLocation this[int index]
        {
            get { return touches[index]; }
        }
    }

    public static class TouchPanel
    {
        private static TouchCollection state;

        public static TouchCollection GetState()
        {
            return state;
        }

        /// <summary>
        /// The device sets the fingers that the following frames report.
        /// </summary>
        public static void SetState(TouchCollection touches)
        {
            state = touches;
        }
    }
}
