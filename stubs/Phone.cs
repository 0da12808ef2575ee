// Stand-in for the phone's own libraries (Microsoft.Phone) and the phone toolkit's ToggleSwitch: only the
// members that RestartPhone and its XAML use. Tiles and the web browser are printed, not shown.
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : FrameworkElement
    {
        public object Content { get; private set; }
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        // Opens the page whose XAML the uri names, with the uri's query as its QueryString.
        public void Navigate(Uri source)
        {
            // The phone's Navigate returns a bool. This one returns nothing, and it has created
            // the page, shown it and raised its navigation events by the time it returns.
            string[] parts = source.OriginalString.Split('?');
            XElement xaml = XamlReader.Read(parts[0]);
            if (xaml == null)
            {
                var failed = new NavigationFailedEventArgs { Exception = new InvalidOperationException("No page was found at " + source + ".") };
                NavigationFailed?.Invoke(this, failed);
                if (!failed.Handled)
                    throw failed.Exception;
                return;
            }
            var page = (PhoneApplicationPage)Activator.CreateInstance(GetType().Assembly.GetType(xaml.Attribute(XamlReader.x + "Class").Value));
            page.NavigationContext.QueryString = (parts.Length > 1 ? parts[1] : "").Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair.Length > 1 ? pair[1] : "");
            Content = page;
            var args = new NavigationEventArgs();
            Navigated?.Invoke(this, args);
            page.NavigatedTo(args);
        }
    }

    public class PhoneApplicationPage : FrameworkElement
    {
        public object Content { get; set; }
        public ApplicationBar ApplicationBar { get; set; }
        public NavigationContext NavigationContext { get; } = new NavigationContext();
        public NavigationService NavigationService { get; } = new NavigationService();

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }
    }

    public class ToggleSwitch : FrameworkElement
    {
        private bool isChecked;

        public event EventHandler<RoutedEventArgs> Checked;
        public event EventHandler<RoutedEventArgs> Unchecked;

        // Only a change of value raises Checked or Unchecked.
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // The toolkit's IsChecked is a nullable bool with an indeterminate state. Here it
                // is a plain bool that starts false.
                if (value == isChecked)
                    return;
                isChecked = value;
                (value ? Checked : Unchecked)?.Invoke(this, new RoutedEventArgs());
            }
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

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

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        // Nothing here deactivates the application, so these two are never raised.
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;

        internal void Launch()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        internal void Close()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }

    public class ApplicationBar
    {
        public List<ApplicationBarIconButton> Buttons { get; } = new List<ApplicationBarIconButton>();
    }

    public class ApplicationBarIconButton
    {
        public string Text { get; set; }
        public event EventHandler Click;

        internal void OnClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class StandardTileData
    {
        public Uri BackgroundImage { get; set; }
        public string Title { get; set; }
    }

    // The pinned tiles live in the application's isolated store, so they stay pinned across launches.
    public class ShellTile
    {
        public Uri NavigationUri { get; private set; }

        public static IEnumerable<ShellTile> ActiveTiles
        {
            // On the phone, ActiveTiles always starts with the application's own tile, even when
            // nothing is pinned. Here the list holds only the uris written by Create, in the order
            // they were pinned.
            get { return IsolatedStorageSettings.ReadLines("tiles").Select(line => new ShellTile { NavigationUri = new Uri(line, UriKind.RelativeOrAbsolute) }); }
        }

        public static void Create(Uri navigationUri, StandardTileData initialData)
        {
            string[] pinned = IsolatedStorageSettings.ReadLines("tiles");
            if (pinned.Contains(navigationUri.OriginalString))
                throw new InvalidOperationException("A tile with this uri is already pinned.");
            IsolatedStorageSettings.WriteLines("tiles", pinned.Append(navigationUri.OriginalString));
            Console.WriteLine("Pinned tile \"" + initialData.Title + "\": " + navigationUri);
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public class WebBrowserTask
    {
        public Uri Uri { get; set; }

        public void Show()
        {
            Console.WriteLine("Opening " + Uri);
        }
    }
}
