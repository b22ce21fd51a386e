/*
 * Help screen with a menu image that swaps between two bitmaps as the pointer enters and leaves it
 * and returns to the previous page when tapped. Two buttons hand off to the phone's email composer
 * and to the store page. Both bitmaps are built once in the constructor, so each swap only
 * reassigns Source.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace Bubbles
{
    public partial class HelpPage : PhoneApplicationPage
    {
        private System.Windows.Media.Imaging.BitmapImage menuImage;
        private System.Windows.Media.Imaging.BitmapImage menuImageMouseOver;

        public HelpPage()
        {
            InitializeComponent();
            
            menuImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/menu.png", UriKind.Relative));
            menuImageMouseOver = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/menumouseover.png", UriKind.Relative));

            // Starts on the plain image; MouseLeave restores it after a hover.
            ImageMenu.Source = menuImage;
        }

        private void ImageMenu_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ImageMenu.Source = menuImageMouseOver;
        }

        private void ImageMenu_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ImageMenu.Source = menuImage;
        }

        private void ImageMenu_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            NavigationService.GoBack();
        }

        private void ButtonContactUs_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            EmailComposeTask emailComposeTask = new EmailComposeTask();

            emailComposeTask.To = "support@belberex.example";
            emailComposeTask.Subject = "Bubbles feedback";
            // The body starts empty, and the composer opens for the user to write and send.
            emailComposeTask.Body = "";

            emailComposeTask.Show();
        }

        private void ButtonContactRate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // With no content identifier set, the task opens the store page of this app itself.
            MarketplaceDetailTask marketplaceDetailTask = new MarketplaceDetailTask();
            marketplaceDetailTask.Show();
        }
    }
}
