// Stand-in for the phone's Microsoft.Phone assembly: the page and frame (navigation by the XAML
// file a URI names), the lifetime service whose events the device raises, and the launchers, which
// print what the phone's mail and store apps would open.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        public UIElement Content { get; set; }

        public NavigationService NavigationService { get; internal set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        private readonly Stack<KeyValuePair<Uri, PhoneApplicationPage>> backStack = new Stack<KeyValuePair<Uri, PhoneApplicationPage>>();
        private readonly NavigationService navigationService;

        public PhoneApplicationFrame()
        {
            navigationService = new NavigationService(this);
        }

        public PhoneApplicationPage Content { get; private set; }

        public Uri CurrentSource { get; private set; }

        public bool CanGoBack
        {
            get { return backStack.Count > 0; }
        }

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>
        /// Creates the page of the XAML file that the path names; the query string is ignored. The
        /// page shown before is kept for GoBack.
        /// </summary>
        public bool Navigate(Uri source)
        {
            Assembly assembly = Application.Current.GetType().Assembly;
            XElement root = XamlReader.Read(assembly, source.OriginalString.Split('?')[0].TrimStart('/'));
            if (root == null)
            {
                if (NavigationFailed != null)
                {
                    NavigationFailed(this, new NavigationFailedEventArgs());
                }
                return false;
            }
            PhoneApplicationPage page = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType(root.Attribute(XamlReader.X + "Class").Value));
            if (Content != null)
            {
                backStack.Push(new KeyValuePair<Uri, PhoneApplicationPage>(CurrentSource, Content));
            }
            Show(source, page);
            return true;
        }

        public void GoBack()
        {
            if (backStack.Count == 0)
            {
                throw new InvalidOperationException("Cannot go back when CanGoBack is false.");
            }
            KeyValuePair<Uri, PhoneApplicationPage> entry = backStack.Pop();
            Show(entry.Key, entry.Value);
        }

        /// <summary>
        /// The device sends the app to the background: the page is left as for another app.
        /// </summary>
        public void Deactivate()
        {
            Content.OnNavigatedFrom(new NavigationEventArgs());
        }

        /// <summary>
        /// The device brings the app back to its page.
        /// </summary>
        public void Activate()
        {
            Content.OnNavigatedTo(new NavigationEventArgs());
        }

        private void Show(Uri source, PhoneApplicationPage page)
        {
            NavigationEventArgs args = new NavigationEventArgs();
            if (Content != null)
            {
                Content.OnNavigatedFrom(args);
            }
            Content = page;
            CurrentSource = source;
            page.NavigationService = navigationService;
            // The phone's portrait screen.
            page.Arrange(480, 800);
            if (Navigated != null)
            {
                Navigated(this, args);
            }
            page.OnNavigatedTo(args);
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        /// <summary>
        /// The device raises the lifetime event of that name.
        /// </summary>
        public void Raise(string eventName)
        {
            if ((eventName == "Launching") && (Launching != null))
            {
                Launching(this, new LaunchingEventArgs());
            }
            if ((eventName == "Activated") && (Activated != null))
            {
                Activated(this, new ActivatedEventArgs());
            }
            if ((eventName == "Deactivated") && (Deactivated != null))
            {
                Deactivated(this, new DeactivatedEventArgs());
            }
            if ((eventName == "Closing") && (Closing != null))
            {
                Closing(this, new ClosingEventArgs());
            }
        }
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }
}

namespace Microsoft.Phone.Tasks
{
    public class EmailComposeTask
    {
        public string To { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public void Show()
        {
            Console.WriteLine("email {0} \"{1}\"", To, Subject);
        }
    }

    public class MarketplaceDetailTask
    {
        public void Show()
        {
            Console.WriteLine("marketplace");
        }
    }
}
