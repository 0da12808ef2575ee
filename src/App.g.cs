using System;
using System.Windows;

namespace RestartPhone
{
    // The half of App that the phone's build generates from App.xaml.
    public partial class App
    {
        private bool contentLoaded;

        public void InitializeComponent()
        {
            if (contentLoaded)
                return;
            contentLoaded = true;
            Application.LoadComponent(this, new Uri("/RestartPhone;component/App.xaml", UriKind.Relative));
        }
    }
}
