// Stand-in for Silverlight's System.Windows assembly on the phone: the application, the elements,
// input, images and navigation types that the app calls. Nothing is drawn: the device
// (stubs/Phone) reads the element tree and raises the events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Microsoft.Xna.Framework;

namespace System.Windows
{
    public class Application
    {
        private readonly List<object> lifetimeObjects = new List<object>();

        public Application()
        {
            // A new application is a new process on the phone: no timer of an earlier one runs on.
            GameTimer.StopAll();
            Current = this;
            Host = new SilverlightHost();
        }

        public static Application Current { get; private set; }

        public SilverlightHost Host { get; private set; }

        public UIElement RootVisual { get; set; }

        public IList ApplicationLifetimeObjects
        {
            get { return lifetimeObjects; }
        }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// Loads "/ASSEMBLY;component/FILE.xaml", the embedded XAML of the component's assembly,
        /// into the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            string file = path.Substring(path.IndexOf(";component/") + ";component/".Length);
            XamlReader.Load(component, XamlReader.Read(component.GetType().Assembly, file));
        }

        /// <summary>
        /// The device reports an exception from the app; true when a handler marked it handled.
        /// </summary>
        public bool RaiseUnhandledException(Exception exception)
        {
            // The args here carry no exception, unlike Silverlight's
            // ApplicationUnhandledExceptionEventArgs, whose ExceptionObject hands the exception to
            // the handler.
            ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs();
            if (UnhandledException != null)
            {
                UnhandledException(this, args);
            }
            return args.Handled;
        }
    }

    public class SilverlightHost
    {
        public SilverlightHost()
        {
            Settings = new Settings();
        }

        public Settings Settings { get; private set; }
    }

    public class Settings
    {
        /// <summary>
        /// Setting this shows nothing here, while on the phone it overlays the frame-rate counters
        /// on the screen.
        /// </summary>
        public bool EnableFrameRateCounter { get; set; }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class UIElement
    {
        public event EventHandler<MouseEventArgs> MouseEnter;
        public event EventHandler<MouseEventArgs> MouseLeave;
        public event EventHandler<GestureEventArgs> Tap;

        /// <summary>
        /// The device raises the element's event of that name.
        /// </summary>
        public virtual void Raise(string eventName)
        {
            if ((eventName == "MouseEnter") && (MouseEnter != null))
            {
                MouseEnter(this, new MouseEventArgs());
            }
            if ((eventName == "MouseLeave") && (MouseLeave != null))
            {
                MouseLeave(this, new MouseEventArgs());
            }
            if ((eventName == "Tap") && (Tap != null))
            {
                Tap(this, new GestureEventArgs());
            }
        }
    }

    public class FrameworkElement : UIElement
    {
        private readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public string Name { get; set; }

        public double ActualWidth { get; private set; }

        public double ActualHeight { get; private set; }

        public event EventHandler LayoutUpdated;

        /// <summary>
        /// The elements named by x:Name in this component's XAML.
        /// </summary>
        internal Dictionary<string, object> Names
        {
            get { return names; }
        }

        public object FindName(string name)
        {
            object element;
            names.TryGetValue(name, out element);
            return element;
        }

        internal void Arrange(double width, double height)
        {
            ActualWidth = width;
            ActualHeight = height;
            if (LayoutUpdated != null)
            {
                LayoutUpdated(this, EventArgs.Empty);
            }
        }
    }
}

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new List<UIElement>();
        }

        public IList<UIElement> Children { get; private set; }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class Button : FrameworkElement
    {
        public object Content { get; set; }

        public event EventHandler<RoutedEventArgs> Click;

        public override void Raise(string eventName)
        {
            base.Raise(eventName);
            if ((eventName == "Click") && (Click != null))
            {
                Click(this, new RoutedEventArgs());
            }
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }
}

namespace System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs
    {
    }

    public class GestureEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Media
{
    public class ImageSource
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A page's way to its frame.
    /// </summary>
    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            // Navigation here has finished when this returns, with OnNavigatedTo already run on
            // the new page, whereas the phone's NavigationService navigates asynchronously.
            return frame.Navigate(source);
        }

        public void GoBack()
        {
            frame.GoBack();
        }
    }
}
