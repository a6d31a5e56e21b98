// Stand-in for the Silverlight plug-in and the framework types that this project uses: only
// the members it calls, plus the calls with which a host raises the application's events.
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;

namespace System.Windows {
    public class Application {
        public Application() {
            Current = this;
        }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public void RaiseStartup() {
            Startup?.Invoke(this, new StartupEventArgs());
        }

        public void RaiseExit() {
            Exit?.Invoke(this, EventArgs.Empty);
        }

        // Answers whether a handler marked the exception handled.
        public bool RaiseUnhandledException(Exception exception) {
            var e = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
            UnhandledException?.Invoke(this, e);
            return e.Handled;
        }
    }

    public class StartupEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs {
        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class Deployment {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public class Dispatcher {
        // Runs the action at once.
        public void BeginInvoke(Action action) {
            action();
        }
    }

    public enum Visibility { Visible, Collapsed }

    public class UIElement {
        public Visibility Visibility { get; set; }
        public Transform RenderTransform { get; set; }
    }

    public class RoutedEventArgs : EventArgs { }
}

namespace System.Windows.Controls {
    public class UserControl : UIElement {
        public UIElement Content { get; set; }
    }

    public class Grid : UIElement {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class TextBlock : UIElement { }

    public class Button : UIElement {
        public object Content { get; set; }
        public event EventHandler<RoutedEventArgs> Click;

        // As the plug-in does, an exception that escapes Click goes to the application, and
        // on when no handler marked it handled.
        public void OnClick() {
            try {
                Click?.Invoke(this, new RoutedEventArgs());
            } catch (Exception exception) {
                if (!Application.Current.RaiseUnhandledException(exception))
                    throw;
            }
        }
    }

    public class OpenFileDialog {
        public FileInfo File { get; private set; }

        // Reads the path from a line of standard input; an empty line or its end cancels.
        public bool? ShowDialog() {
            string path = Console.ReadLine();
            if (string.IsNullOrEmpty(path))
                return false;
            File = new FileInfo(path);
            return true;
        }
    }
}

namespace System.Windows.Media {
    public class Transform { }

    public class ScaleTransform : Transform {
        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }

    public readonly record struct Color(byte A, byte R, byte G, byte B);

    public static class Colors {
        public static Color Red { get; } = new Color(255, 255, 0, 0);
        public static Color Blue { get; } = new Color(255, 0, 0, 255);
    }

    public class Brush { }

    public class SolidColorBrush : Brush {
        public SolidColorBrush(Color color) {
            Color = color;
        }

        public Color Color { get; }
    }
}

namespace System.Windows.Browser {
    // There is no browser here: the script goes to standard error, where a browser's console
    // would show the error that it throws.
    public static class HtmlPage {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public class HtmlWindow {
        public object Eval(string code) {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}

namespace System.Windows.Documents { }
namespace System.Windows.Ink { }
namespace System.Windows.Media.Animation { }
