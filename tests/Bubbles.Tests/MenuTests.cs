/*
 * Checks the main menu and the pages it leads to through the show output, which lists the current
 * page and then one line per element with its name and image source or text. Each test starts with
 * no saved game, so it begins on the menu with the sound on.
 */
using System;
using System.Linq;
using System.Windows;
using Microsoft.Phone.Controls;
using Phone;
using Xunit;

namespace Bubbles.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartShowsTheMainMenu()
        {
            Device device = User.Start();

            Assert.Same(device.App, Application.Current);
            Assert.IsType<MainPage>(device.App.RootFrame.Content);
            Assert.Same(device.App.RootFrame, device.App.RootVisual);
            // The settings image shows the sound state, soundon while sound plays.
            Assert.Equal("page /MainPage.xaml\nImage ImageNew Images/new.png\nImage ImageResume Images/resume.png\n" +
                "Image ImageHelp Images/help.png\nImage ImageSettings Images/soundon.png\n", User.Run(device, "show"));
        }

        [Fact]
        public void MenuImagesSwapToTheirMouseOverImageAndBack()
        {
            Device device = User.Start();

            foreach (string name in new[] { "New", "Resume", "Help", "Settings" })
            {
                // Settings has no image of its own name; its image and mouse-over image follow the
                // sound state.
                string image = (name == "Settings") ? "soundon" : name.ToLower();
                Assert.Contains("Image Image" + name + " Images/" + image + "mouseover.png\n", User.Run(device, "enter Image" + name, "show"));
                Assert.Contains("Image Image" + name + " Images/" + image + ".png\n", User.Run(device, "leave Image" + name, "show"));
            }
        }

        [Fact]
        public void NewGameStartsAFreshBoard()
        {
            Device device = User.Start();
            BubbleCollection bubbles = device.App.Bubbles;
            bubbles.Score.Record = 12;
            bubbles.TimeSpan = TimeSpan.FromSeconds(40);
            // The board is changed beforehand so that the assertions show New reset the score, the
            // time and the cleared cells.
            bubbles.Array[2, 3].Removed = true;

            User.Run(device, "tap ImageNew");

            // New opens the game page with the query New; the resume test expects the page line
            // without it.
            Assert.Equal("/GamePage.xaml?New", device.App.RootFrame.CurrentSource.OriginalString);
            Assert.IsType<GamePage>(device.App.RootFrame.Content);
            Assert.Equal(0, bubbles.Score.Record);
            Assert.Equal(TimeSpan.Zero, bubbles.TimeSpan);
            Assert.All(bubbles.Array.Cast<Bubble>(), bubble => Assert.False(bubble.Removed));
        }

        [Fact]
        public void ResumeShowsTheBoardAsItWasAndBackReturnsThenCloses()
        {
            Device device = User.Start();
            device.App.Bubbles.Array[3, 2].Removed = true;
            device.App.Bubbles.Score.Record = 9;

            string shown = User.Run(device, "tap ImageResume", "wait 1", "show");

            Assert.StartsWith("page /GamePage.xaml\n", shown);
            // Cell (3, 2) was cleared, so background is drawn at 3 * 60 = 180 and 90 + 2 * 60 =
            // 210.
            Assert.Contains("sprite Images/background 180,210\n", shown);
            Assert.Contains("text \"Score: 9\"", shown);
            Assert.Contains("page /MainPage.xaml\n", User.Run(device, "back", "show"));
            User.Run(device, "back");
            // A back from the menu closes the app, so the device stops running.
            Assert.False(device.Running);
        }

        [Fact]
        public void SoundSwitchFlipsTheIconAndSilencesTheGame()
        {
            Device device = User.Start();

            Assert.Contains("Image ImageSettings Images/soundoff.png\n", User.Run(device, "tap ImageSettings", "show"));
            Assert.False(device.App.Bubbles.PlaySound);
            // With sound off the mouse-over image is soundoffmouseover.
            Assert.Contains("Images/soundoffmouseover.png", User.Run(device, "enter ImageSettings", "show"));
            User.Run(device, "tap ImageNew", "wait 1");
            User.Lay(device.App.Bubbles, "RBY");
            // With sound off the clear prints no sound line but still scores 3.
            Assert.DoesNotContain("sound", User.Drag(device, 0, 0, 2, 0));
            Assert.Equal(3, device.App.Bubbles.Score.Record);
            // Back leaves the game for the menu, where a second tap turns the sound on again.
            Assert.Contains("Images/soundon.png", User.Run(device, "back", "tap ImageSettings", "show"));
            Assert.True(device.App.Bubbles.PlaySound);
        }

        [Fact]
        public void HelpShowsTheRulesContactAndRateAndGoesBack()
        {
            Device device = User.Start();

            string shown = User.Run(device, "tap ImageHelp", "show");

            Assert.StartsWith("page /HelpPage.xaml\nTextBlock ", shown);
            Assert.Contains("red, blue and yellow", shown);
            Assert.EndsWith("Button ButtonContactUs contact us\nButton ButtonContactRate rate\nImage ImageMenu Images/menu.png\n", shown);
            // Contact us prints the mail the device opens, with its subject; rate prints a
            // marketplace request.
            Assert.Equal("email support@belberex.example \"Bubbles feedback\"\n", User.Run(device, "click ButtonContactUs"));
            Assert.Equal("marketplace\n", User.Run(device, "click ButtonContactRate"));
            Assert.Contains("Image ImageMenu Images/menumouseover.png", User.Run(device, "enter ImageMenu", "show"));
            Assert.Contains("Image ImageMenu Images/menu.png", User.Run(device, "leave ImageMenu", "show"));
            Assert.Contains("page /MainPage.xaml\n", User.Run(device, "tap ImageMenu", "show"));
        }
    }
}
