// Stand-in for the phone itself: starts the app, raises its lifetime events, and turns each command
// into an element event, a touch, a frame of the game timers or a print of what the screen shows.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Bubbles;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Phone
{
    public class Device
    {
        /// <summary>
        /// Creates the app, raises Launching and shows the first page.
        /// </summary>
        public Device()
        {
            TouchPanel.SetState(new TouchCollection());
            App = new App();
            Running = true;
            Guard(delegate
            {
                PhoneApplicationService.Current.Raise("Launching");
                App.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            });
        }

        public App App { get; private set; }

        /// <summary>
        /// False once the app has closed.
        /// </summary>
        public bool Running { get; private set; }

        /// <summary>
        /// Runs one command line; blank lines and # lines do nothing.
        /// </summary>
        public void Execute(string line)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if ((words.Length > 0) && !words[0].StartsWith("#"))
            {
                Guard(delegate { Execute(words); });
            }
        }

        /// <summary>
        /// The app closes: Closing, and the device ends.
        /// </summary>
        public void Close()
        {
            Running = false;
            Guard(delegate { PhoneApplicationService.Current.Raise("Closing"); });
        }

        private void Execute(string[] words)
        {
            PhoneApplicationFrame frame = App.RootFrame;
            switch (words[0])
            {
                case "tap":
                case "enter":
                case "leave":
                case "click":
                    UIElement element = frame.Content.FindName(words[1]) as UIElement;
                    if (element == null)
                    {
                        Console.WriteLine("no element " + words[1]);
                        break;
                    }
                    element.Raise((words[0] == "tap") ? "Tap" : (words[0] == "enter") ? "MouseEnter" : (words[0] == "leave") ? "MouseLeave" : "Click");
                    break;
                case "press":
                case "move":
                case "release":
                    TouchLocationState state = (words[0] == "press") ? TouchLocationState.Pressed : (words[0] == "move") ? TouchLocationState.Moved : TouchLocationState.Released;
                    Vector2 position = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                    TouchPanel.SetState(new TouchCollection(new TouchLocation[] { new TouchLocation(0, state, position) }));
                    GameTimer.RunFrame();
                    // A finger still down reports Moved at its last point on the following frames.
                    TouchPanel.SetState((state == TouchLocationState.Released) ? new TouchCollection() : new TouchCollection(new TouchLocation[] { new TouchLocation(0, TouchLocationState.Moved, position) }));
                    break;
                case "wait":
                    for (int i = int.Parse(words[1]); i > 0; i--)
                    {
                        GameTimer.RunFrame();
                    }
                    break;
                case "show":
                    Show();
                    break;
                case "back":
                    if (frame.CanGoBack)
                    {
                        frame.GoBack();
                    }
                    else
                    {
                        Close();
                    }
                    break;
                case "deactivate":
                    frame.Deactivate();
                    PhoneApplicationService.Current.Raise("Deactivated");
                    break;
                case "activate":
                    PhoneApplicationService.Current.Raise("Activated");
                    frame.Activate();
                    break;
                default:
                    Console.WriteLine("unknown command " + words[0]);
                    break;
            }
        }

        /// <summary>
        /// The page, then the last XNA frame's draws while sharing mode is on, else the page's
        /// elements in tree order.
        /// </summary>
        private void Show()
        {
            Console.WriteLine("page " + App.RootFrame.CurrentSource.OriginalString);
            GraphicsDevice graphicsDevice = SharedGraphicsDeviceManager.Current.GraphicsDevice;
            if (graphicsDevice.SharingMode)
            {
                foreach (string draw in graphicsDevice.Draws)
                {
                    Console.WriteLine(draw);
                }
            }
            else
            {
                Show(App.RootFrame.Content.Content);
            }
        }

        private static void Show(UIElement element)
        {
            if (element is Image)
            {
                BitmapImage source = ((Image)element).Source as BitmapImage;
                Console.WriteLine("Image " + ((Image)element).Name + " " + ((source != null) ? source.UriSource.OriginalString : ""));
            }
            else if (element is System.Windows.Controls.Button)
            {
                Console.WriteLine("Button " + ((System.Windows.Controls.Button)element).Name + " " + ((System.Windows.Controls.Button)element).Content);
            }
            else if (element is TextBlock)
            {
                Console.WriteLine("TextBlock " + ((TextBlock)element).Text);
            }
            else if (element is Panel)
            {
                foreach (UIElement child in ((Panel)element).Children)
                {
                    Show(child);
                }
            }
        }

        /// <summary>
        /// An exception from the app raises its UnhandledException; unhandled, it goes on to the
        /// caller.
        /// </summary>
        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                if (!Application.Current.RaiseUnhandledException(exception))
                {
                    throw;
                }
            }
        }
    }
}
