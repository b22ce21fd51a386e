/*
 * Main menu whose four image buttons switch to a highlight image while the pointer is over them
 * and switch back when it leaves. New resets the shared BubbleCollection and opens the game,
 * Resume opens it with the current game untouched, Help opens the help page, and the settings
 * image toggles sound. The sound button's images are chosen from the current PlaySound value each
 * time they are set, so the on and off images follow the toggle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
 
namespace Bubbles
{
    public partial class MainPage : PhoneApplicationPage
    {
        #region Declaration Section
 
 
        /// <summary>
        /// Each button has a normal bitmap and a highlight bitmap, loaded once here from relative
        /// paths and swapped on MouseEnter and MouseLeave.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage newImage;
        private System.Windows.Media.Imaging.BitmapImage newImageMouseOver;
        private System.Windows.Media.Imaging.BitmapImage resumeImage;
        private System.Windows.Media.Imaging.BitmapImage resumeImageMouseOver;
        private System.Windows.Media.Imaging.BitmapImage helpImage;
        private System.Windows.Media.Imaging.BitmapImage helpImageMouseOver;
        private System.Windows.Media.Imaging.BitmapImage soundonImage;
        private System.Windows.Media.Imaging.BitmapImage soundonImageMouseOver;
        private System.Windows.Media.Imaging.BitmapImage soundoffImage;
        private System.Windows.Media.Imaging.BitmapImage soundoffImageMouseOver;
 
 
        #endregion
 
        #region Constructor Method Section
 
 
        public MainPage()
        {
            InitializeComponent();
            newImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/new.png", UriKind.Relative));
            newImageMouseOver = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/newmouseover.png", UriKind.Relative));
            resumeImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/resume.png", UriKind.Relative));
            resumeImageMouseOver = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/resumemouseover.png", UriKind.Relative));
            helpImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/help.png", UriKind.Relative));
            helpImageMouseOver = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/helpmouseover.png", UriKind.Relative));
            soundonImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/soundon.png", UriKind.Relative));
            soundonImageMouseOver = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/soundonmouseover.png", UriKind.Relative));
            soundoffImage= new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/soundoff.png", UriKind.Relative));
            soundoffImageMouseOver = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/soundoffmouseover.png", UriKind.Relative));
            ImageNew.Source = newImage;
            ImageResume.Source = resumeImage;
            ImageHelp.Source = helpImage;
            // This reads PlaySound through soundImage, so the App's BubbleCollection must already
            // exist when the page is built.
            ImageSettings.Source = soundImage;
        }
 
 
        #endregion
 
        #region Event Handler Method Section
 
 
        private void ImageNew_MouseEnter(object sender, MouseEventArgs e)
        {
            ImageNew.Source = newImageMouseOver;
        }
 
        private void ImageNew_MouseLeave(object sender, MouseEventArgs e)
        {
            ImageNew.Source = newImage;
        }

        /// <summary>
        /// Refresh(true) runs before navigating, so the game page opens on a fresh, shuffled board
        /// with score and time at zero. The total and the records are kept.
        /// </summary>
        private void ImageNew_Tap(object sender, GestureEventArgs e)
        {
            ((App)Application.Current).Bubbles.Refresh(true);
            NavigationService.Navigate(new Uri("/GamePage.xaml?New", UriKind.Relative));
        }

        private void ImageResume_MouseEnter(object sender, MouseEventArgs e)
        {
            ImageResume.Source = resumeImageMouseOver;
        }
 
        private void ImageResume_MouseLeave(object sender, MouseEventArgs e)
        {
            ImageResume.Source = resumeImage;
        }

        private void ImageResume_Tap(object sender, GestureEventArgs e)
        {
            // There is no reset, so GamePage shows the board, score and time as they were left.
            NavigationService.Navigate(new Uri("/GamePage.xaml", UriKind.Relative));
        }

        private void ImageHelp_MouseEnter(object sender, MouseEventArgs e)
        {
            ImageHelp.Source = helpImageMouseOver;
        }
 
        private void ImageHelp_MouseLeave(object sender, MouseEventArgs e)
        {
            ImageHelp.Source = helpImage;
        }
 
        private void ImageHelp_Tap(object sender, GestureEventArgs e)
        {
            NavigationService.Navigate(new Uri("/HelpPage.xaml", UriKind.Relative));
        }

        private void ImageSettings_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering shows the highlight image that matches the current sound state.
            ImageSettings.Source = soundImageMouseOver;
        }
 
        private void ImageSettings_MouseLeave(object sender, MouseEventArgs e)
        {
            ImageSettings.Source = soundImage;
        }

        /// <summary>
        /// Toggles sound for the whole game, because BubbleCollection checks PlaySound before each
        /// effect.
        /// </summary>
        private void ImageSettings_Tap(object sender, GestureEventArgs e)
        {
            ((App)Application.Current).Bubbles.PlaySound = !((App)Application.Current).Bubbles.PlaySound;
            // The getter now returns the image for the new state. It is the normal image, not the
            // highlight, even while the pointer is still over it.
            ImageSettings.Source = soundImage;
        }

 
        #endregion
 
        #region Implementation Method Section
 
 
        /// <summary>
        /// These lower-case properties pick the on or off image from PlaySound on every read, so
        /// the handlers never store which image is showing.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage soundImage
        {
            get
            {
                 return (((App)Application.Current).Bubbles.PlaySound) ? soundonImage : soundoffImage;
            }
        }
        private System.Windows.Media.Imaging.BitmapImage soundImageMouseOver
        {
            get
            {
                return (((App)Application.Current).Bubbles.PlaySound) ? soundonImageMouseOver : soundoffImageMouseOver;
            }
        } 
 
 
        #endregion
    }
}
