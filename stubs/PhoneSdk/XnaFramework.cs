// Stand-in for XNA Framework for Windows Phone (Microsoft.Xna.Framework and its Silverlight interop):
// the maths types with XNA's meaning, the game timer driven by the device's frames, and the shared
// graphics device manager.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 Zero
        {
            get { return new Vector2(0, 0); }
        }
    }

    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int Left
        {
            get { return X; }
        }

        public int Right
        {
            get { return X + Width; }
        }

        public int Top
        {
            get { return Y; }
        }

        public int Bottom
        {
            get { return Y + Height; }
        }

        public bool Contains(int x, int y)
        {
            return (X <= x) && (x < X + Width) && (Y <= y) && (y < Y + Height);
        }
    }

    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(int r, int g, int b, int a)
        {
            R = (byte)Math.Clamp(r, 0, 255);
            G = (byte)Math.Clamp(g, 0, 255);
            B = (byte)Math.Clamp(b, 0, 255);
            A = (byte)Math.Clamp(a, 0, 255);
        }

        public static Color White
        {
            get { return new Color(255, 255, 255, 255); }
        }

        public static Color Black
        {
            get { return new Color(0, 0, 0, 255); }
        }

        public static Color Gold
        {
            get { return new Color(255, 215, 0, 255); }
        }

        /// <summary>
        /// Premultiplied alpha: every component is scaled, so White * 0.4f is White at 40 %.
        /// </summary>
        public static Color operator *(Color value, float scale)
        {
            return new Color((int)(value.R * scale), (int)(value.G * scale), (int)(value.B * scale), (int)(value.A * scale));
        }
    }

    public static class FrameworkDispatcher
    {
        /// <summary>
        /// Pumps XNA's audio and other framework services; the stand-in has none to pump.
        /// </summary>
        public static void Update()
        {
        }
    }

    public class GameTimerEventArgs : EventArgs
    {
        public GameTimerEventArgs(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            ElapsedTime = elapsedTime;
            TotalTime = totalTime;
        }

        public TimeSpan ElapsedTime { get; private set; }

        public TimeSpan TotalTime { get; private set; }
    }

    public class GameTimer
    {
        private static readonly List<GameTimer> started = new List<GameTimer>();

        private TimeSpan totalTime;

        public GameTimer()
        {
            // The phone's 30 frames a second.
            UpdateInterval = TimeSpan.FromTicks(333333);
        }

        public TimeSpan UpdateInterval { get; set; }

        public event EventHandler<EventArgs> FrameAction;
        public event EventHandler<GameTimerEventArgs> Update;
        public event EventHandler<GameTimerEventArgs> Draw;

        public void Start()
        {
            if (!started.Contains(this))
            {
                totalTime = TimeSpan.Zero;
                started.Add(this);
            }
        }

        public void Stop()
        {
            started.Remove(this);
        }

        /// <summary>
        /// One frame of the device: every started timer raises FrameAction, Update and Draw, and
        /// stops raising them as soon as a handler stops it.
        /// </summary>
        public static void RunFrame()
        {
            foreach (GameTimer timer in started.ToArray())
            {
                // Each device frame advances every started timer by exactly one UpdateInterval and
                // raises its events once, unlike the phone's GameTimer, which follows the real
                // clock.
                timer.totalTime += timer.UpdateInterval;
                GameTimerEventArgs args = new GameTimerEventArgs(timer.UpdateInterval, timer.totalTime);
                if (started.Contains(timer) && (timer.FrameAction != null))
                {
                    timer.FrameAction(timer, EventArgs.Empty);
                }
                if (started.Contains(timer) && (timer.Update != null))
                {
                    timer.Update(timer, args);
                }
                if (started.Contains(timer) && (timer.Draw != null))
                {
                    timer.Draw(timer, args);
                }
            }
        }

        internal static void StopAll()
        {
            started.Clear();
        }
    }

    public class SharedGraphicsDeviceManager : IGraphicsDeviceService
    {
        public SharedGraphicsDeviceManager()
        {
            Current = this;
            GraphicsDevice = new GraphicsDevice();
        }

        public static SharedGraphicsDeviceManager Current { get; private set; }

        public GraphicsDevice GraphicsDevice { get; private set; }
    }
}
