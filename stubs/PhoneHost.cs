// Stand-in for the phone itself: it starts the application, opens a page and turns each line of standard
// input into a tap on the element with that x:Name or the application bar button with that text.
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using RestartPhone;

public static class PhoneHost
{
    // The argument is the uri to open, as when the phone opens a pinned tile.
    public static int Main(string[] args)
    {
        var app = new App();
        if (!Run(app, () =>
        {
            PhoneApplicationService.Current.Launch();
            app.RootFrame.Navigate(new Uri(args.Length > 0 ? args[0] : "/MainPage.xaml", UriKind.RelativeOrAbsolute));
        }))
            return 1;
        string line;
        while ((line = Console.ReadLine()) != null && line != "back")
        {
            var page = (PhoneApplicationPage)app.RootFrame.Content;
            object element = page.FindName(line) ?? page.ApplicationBar?.Buttons.FirstOrDefault(button => button.Text == line);
            if (!Run(app, () =>
            {
                if (element is ToggleSwitch toggle)
                    toggle.IsChecked = !toggle.IsChecked;
                (element as ButtonBase)?.OnClick();
                (element as ApplicationBarIconButton)?.OnClick();
            }))
                return 1;
        }
        PhoneApplicationService.Current.Close();
        IsolatedStorageSettings.ApplicationSettings.Save();
        return 0;
    }

    // An exception the application does not handle ends it, as on the phone.
    private static bool Run(App app, Action action)
    {
        try
        {
            action();
            return true;
        }
        catch (Exception exception) when (!app.OnUnhandledException(exception))
        {
            Console.WriteLine(exception.Message);
            return false;
        }
    }
}
