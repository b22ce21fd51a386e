using System;
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Bubbles
{
    public partial class App : Application
    {
        private bool phoneApplicationInitialized = false;

        public PhoneApplicationFrame RootFrame { get; private set; }

        public ContentManager Content { get; private set; }

        public GameTimer FrameworkDispatcherTimer { get; private set; }

        public AppServiceProvider Services { get; private set; }

        public BubbleCollection Bubbles { get; private set; }

        public App()
        {
            UnhandledException += Application_UnhandledException;
            InitializeComponent();
            InitializePhoneApplication();
            InitializeXnaApplication();

            if (Debugger.IsAttached)
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

            // The collection is created after the XNA setup but before any lifetime event, so
            // Launching and Activated always have a target to load into.
            Bubbles = new BubbleCollection();
        }

        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            // Launching and Activated both restore the last saved board, so a fresh start resumes
            // where the previous session left off.
            BubbleCollectionData.LoadData(Bubbles);
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            BubbleCollectionData.LoadData(Bubbles);
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            // Deactivated and Closing both save, so the state survives whether the app is
            // suspended or exited.
            BubbleCollectionData.SaveData(Bubbles);
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            BubbleCollectionData.SaveData(Bubbles);
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            // Guards against building a second frame if this is ever called again.
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new PhoneApplicationFrame();
            // RootVisual is assigned only after the first navigation completes, which keeps the
            // splash screen up until a page can render.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        /// <summary>
        /// Registers the graphics device service from the lifetime objects so the ContentManager
        /// can load textures and fonts through it.
        /// </summary>
        private void InitializeXnaApplication()
        {
            Services = new AppServiceProvider();
            // Only objects implementing IGraphicsDeviceService are registered; a second one would
            // make AddService throw on the duplicate key.
            foreach (object lifetimeObject in ApplicationLifetimeObjects)
            {
                if (lifetimeObject is IGraphicsDeviceService)
                    Services.AddService(typeof(IGraphicsDeviceService), lifetimeObject);
            }

            Content = new ContentManager(Services, "Content");

            // The timer pumps FrameworkDispatcher every frame; XNA audio and other framework
            // services rely on this regular update on Silverlight.
            FrameworkDispatcherTimer = new GameTimer();
            FrameworkDispatcherTimer.FrameAction += FrameworkDispatcherFrameAction;
            FrameworkDispatcherTimer.Start();
        }

        private void FrameworkDispatcherFrameAction(object sender, EventArgs e)
        {
            Microsoft.Xna.Framework.FrameworkDispatcher.Update();
        }
    }
}
