using System;
using System.IO;
using System.IO.IsolatedStorage;
using Bubbles;
using Phone;
using Xunit;

// Application.Current, the game timers and the touch panel are static, as on the phone.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bubbles.Tests
{
    /// <summary>
    /// Drives the app through the phone stand-in, as a user does.
    /// </summary>
    internal static class User
    {
        /// <summary>
        /// A device started as on a first run, with no saved game.
        /// </summary>
        public static Device Start()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (store.FileExists("data.xml"))
                {
                    store.DeleteFile("data.xml");
                }
            }
            return new Device();
        }

        /// <summary>
        /// Runs the commands and returns what the device and the app printed.
        /// </summary>
        public static string Run(Device device, params string[] commands)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                foreach (string command in commands)
                {
                    device.Execute(command);
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// A finger dragged from cell (x0, y0) to cell (x1, y1) and lifted, then one frame.
        /// </summary>
        public static string Drag(Device device, int x0, int y0, int x1, int y1)
        {
            return Run(device, "press " + Cell(x0, y0), "move " + Cell(x1, y1), "release " + Cell(x1, y1), "wait 1");
        }

        public static string Cell(int x, int y)
        {
            return (x * 60 + 30) + " " + (y * 60 + 120);
        }

        /// <summary>
        /// Lays the board from its top-left corner: R, B, Y a bubble (lower case: starred), '.' a
        /// cleared cell; cells past the strings stay as they are.
        /// </summary>
        public static void Lay(BubbleCollection bubbles, params string[] rows)
        {
            for (int y = 0; y < rows.Length; y++)
            {
                for (int x = 0; x < rows[y].Length; x++)
                {
                    char c = rows[y][x];
                    Bubble bubble = bubbles.Array[x, y];
                    bubble.Type = (char.ToUpper(c) == 'B') ? BubbleType.Blue : (char.ToUpper(c) == 'Y') ? BubbleType.Yellow : BubbleType.Red;
                    bubble.Removed = (c == '.');
                    bubble.Double = char.IsLower(c);
                }
            }
        }
    }
}
