/*
 * Game screen that draws Silverlight and XNA content on one graphics device. Navigating to the
 * page turns on sharing mode, creates the sprite batch, hands the page to the app-wide
 * BubbleCollection and loads content. A timer then drives update and draw until the page is left.
 * Each frame draws the wallpaper, logo and game, then lays the page's Silverlight elements,
 * rendered to a texture, over the top.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
 
namespace Bubbles
{
    public partial class GamePage : PhoneApplicationPage
    {
        #region Declaration Section
 
 
        private UIElementRenderer elementRenderer;
        private GameTimer timer;
        private Texture2D wallpaper;
        private Texture2D logo;    
 
 
        #endregion
 
        #region Property Section
 
 
        public ContentManager ContentManager { get; private set; }
        public SpriteBatch SpriteBatch { get; private set; }
        /// <summary>
        /// Game state is held by the App rather than the page, so it survives going back to the
        /// menu and returning.
        /// </summary>
        public BubbleCollection Bubbles
        {
            get
            {
                return ((App)Application.Current).Bubbles;
            }
        } 
 
 
        #endregion
 
        #region Constructor Method Section
 
 
        public GamePage()
        {
            InitializeComponent();
            ContentManager = ((App)Application.Current).Content;
            timer = new GameTimer();
            // 333333 ticks of 100 ns is about 33.3 ms, roughly 30 updates a second.
            timer.UpdateInterval = TimeSpan.FromTicks(333333);
            timer.Update += OnUpdate;
            timer.Draw += OnDraw;
            LayoutUpdated += new EventHandler(GamePage_LayoutUpdated);
        }
 
 
        #endregion
 
        #region Event Handler Method Section
 
 
        private void GamePage_LayoutUpdated(object sender, EventArgs e)
        {
            // The renderer needs the page's real size, which is known only after layout, and it is
            // built only once.
            if ((ActualWidth > 0) && (ActualHeight > 0) && (elementRenderer == null))
            {
                elementRenderer = new UIElementRenderer(this, (int)ActualWidth, (int)ActualHeight);
            }
        }
 
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(true);
            SpriteBatch = new SpriteBatch(SharedGraphicsDeviceManager.Current.GraphicsDevice);
            // Set before LoadContent, since BubbleCollection loads through
            // GamePage.ContentManager.
            Bubbles.GamePage = this;
            LoadContent();
            timer.Start();
            base.OnNavigatedTo(e);
        }

        /// <summary>
        /// The timer stops before sharing mode is turned off, so no update or draw runs after the
        /// device returns to Silverlight. The batch is released then, as OnNavigatedTo makes a new
        /// one.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            timer.Stop();
            SpriteBatch.Dispose();
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(false);
            base.OnNavigatedFrom(e);
        }
 
 
        #endregion
 
        #region Load Content Method Section
 
 
        private void LoadContent()
        {
            wallpaper = ContentManager.Load<Texture2D>("Images/wallpaper");
            logo = ContentManager.Load<Texture2D>("Images/smalllogo");
            Bubbles.LoadContent();
        } 
 
 
        #endregion
 
        #region Update And Draw Method Section
 
 
        private void OnUpdate(object sender, GameTimerEventArgs e)
        {
            // Touch state is read once per tick and passed down, so the grid and the buttons all
            // see the same snapshot.
            TouchCollection touchCollection = TouchPanel.GetState();
            Bubbles.Update(e.ElapsedTime, e.TotalTime, touchCollection);
        }
 
        private void OnDraw(object sender, GameTimerEventArgs e)
        {
            SharedGraphicsDeviceManager.Current.GraphicsDevice.Clear(Color.Black);
            // The Silverlight elements are rendered to a texture first. That texture is drawn last
            // inside the batch, so it sits on top of the game.
            elementRenderer.Render();
            SpriteBatch.Begin();
            SpriteBatch.Draw(wallpaper, new Vector2(0, 0), Color.White);
            SpriteBatch.Draw(logo, new Vector2(10, 20), Color.White);
            Bubbles.Draw(e.ElapsedTime, e.TotalTime);
            SpriteBatch.Draw(elementRenderer.Texture, Vector2.Zero, Color.White);
            SpriteBatch.End();
        }
 
 
        #endregion
    }
}
