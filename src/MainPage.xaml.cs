/*
 * Keeps a stored "messageBox" flag that the toggle switch mirrors and that rebootPhone reads to
 * decide whether to ask before passing EWX.RESTARTPHONE to Phone.OS.Shutdown. A restart can start
 * from the restart button or from a pinned tile, whose URI carries a "parameter" query that
 * OnNavigatedTo detects. The app bar button creates that tile only when no active tile's URI
 * contains "parameter=tile".
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using CSharp___DllImport;

namespace RestartPhone
{
    public partial class MainPage : PhoneApplicationPage
    {

        /// <summary>
        /// Application-wide settings store; the "messageBox" key is shared by the constructor, the
        /// toggle handlers and rebootPhone.
        /// </summary>
        public IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;

        // Constructor
        public MainPage()
        {
            InitializeComponent();
            // Seeds the key on first run so the indexer reads below always find it; the default is
            // to ask before restarting.
            if (!settings.Contains("messageBox"))
            {
                settings.Add("messageBox", true);
            }
            toggleSwitchAsk.IsChecked = Convert.ToBoolean(settings["messageBox"]);
        }

        private void ApplicationBarIconButton_Click(Object sender, EventArgs e)
        {
            // Matches on a substring of the tile URI, so any active tile whose link contains
            // "parameter=tile" counts as already pinned.
            ShellTile tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Contains("parameter=tile"));
            if (tile == null)
            {
                StandardTileData NewTileData = new StandardTileData
                {
                    BackgroundImage = new Uri("/Background.png", UriKind.Relative),
                    Title = "Restart Phone",
                };
                
                ShellTile.Create(new Uri("/MainPage.xaml?parameter=tile", UriKind.Relative), NewTileData);
            }
            else
            {
                MessageBox.Show("You already pinned the restart tile.");
            }   
        }

        private void hyperlinkButton_Click(object sender, RoutedEventArgs e)
        {
            WebBrowserTask webBrowserTask = new WebBrowserTask();
            webBrowserTask.Uri = new Uri("http://forum.xda-developers.com/showthread.php?t=1006331");
            webBrowserTask.Show();
        }

        private void buttonRestart_Click(object sender, RoutedEventArgs e)
        {
            rebootPhone();
        }

        private void toggleSwitchAsk_Checked(object sender, RoutedEventArgs e)
        {
            settings["messageBox"] = true;
        }

        private void toggleSwitchAsk_Unchecked(object sender, RoutedEventArgs e)
        {
            settings["messageBox"] = false;
        }

        // When the page is opened from the pinned tile, restart right away
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            string ID;
            // Any value of "parameter" triggers the restart, since only its presence is checked.
            if (NavigationContext.QueryString.TryGetValue("parameter", out ID))
            {
                rebootPhone();
                // Reached when the restart does not happen, for example a declined confirmation;
                // the page is then left, or stays open when it is the first, as after a tile launch.
                if (NavigationService.CanGoBack)
                    NavigationService.GoBack();
            }
        }


        public void rebootPhone()
        {
            bool confirm;
            // With the flag false the confirmation dialog is skipped and the restart call runs at
            // once.
            if (Convert.ToBoolean(settings["messageBox"]))
            {
                MessageBoxResult result = MessageBox.Show("Do you really want to restart your phone?", "Restart Phone", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK) { confirm = true; }
                else { confirm = false; }
            }
            else
            {
                confirm = true;
            }
            // Reached with confirm true only when OK was pressed or asking is turned off.
            if (confirm == true) { Phone.OS.Shutdown(EWX.RESTARTPHONE); }
        }
    }
}
