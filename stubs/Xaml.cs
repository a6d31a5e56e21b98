// Stand-in for the code that Silverlight's build generates from App.xaml and MainPage.xaml.
using System.Windows.Controls;
using Microsoft.Maps.MapControl;

namespace iPhoneTracker4Win {
    public partial class App {
        // App.xaml declares only empty resources.
        public void InitializeComponent() {
        }
    }

    public partial class MainPage {
        internal Grid LayoutRoot;
        internal Map map;
        internal Button button1;
        internal TextBlock textBlock1;

        public void InitializeComponent() {
            LayoutRoot = new Grid();
            map = new Map();
            button1 = new Button { Content = "Open" };
            button1.Click += button1_Click;
            textBlock1 = new TextBlock();
            LayoutRoot.Children.Add(map);
            LayoutRoot.Children.Add(button1);
            LayoutRoot.Children.Add(textBlock1);
            Content = LayoutRoot;
        }
    }
}
