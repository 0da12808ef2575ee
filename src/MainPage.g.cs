using System;
using System.Windows;
using Microsoft.Phone.Controls;

namespace RestartPhone
{
    // The half of MainPage that the phone's build generates from MainPage.xaml.
    public partial class MainPage
    {
        internal ToggleSwitch toggleSwitchAsk;
        private bool contentLoaded;

        public void InitializeComponent()
        {
            if (contentLoaded)
                return;
            contentLoaded = true;
            Application.LoadComponent(this, new Uri("/RestartPhone;component/MainPage.xaml", UriKind.Relative));
            toggleSwitchAsk = (ToggleSwitch)FindName("toggleSwitchAsk");
        }
    }
}
