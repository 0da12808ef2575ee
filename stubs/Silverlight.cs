// Stand-in for the phone's Silverlight runtime: only the members that RestartPhone and its XAML use.
// There is no renderer, so nothing here lays out or draws anything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Markup;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public SilverlightHost Host { get; } = new SilverlightHost();
        public UIElement RootVisual { get; set; }
        public List<object> ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            // Silverlight loads the resource from the assembly that the uri names. This stub
            // ignores that name and reads its own embedded XAML, named by the path after
            // "component/".
            XamlReader.Load(component, XamlReader.Read(resourceLocator.OriginalString.Split("component/")[1]));
        }

        // The host hands an exception the application did not catch to its handlers; true when one handled it.
        internal bool OnUnhandledException(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }
    }

    public class SilverlightHost
    {
        public HostSettings Settings { get; } = new HostSettings();
    }

    public class HostSettings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public class UIElement
    {
    }

    public class FrameworkElement : UIElement
    {
        // The x:Name entries of the XAML loaded into this element.
        internal readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public object FindName(string name)
        {
            return names.GetValueOrDefault(name);
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None, OK, Cancel }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        // Prints the box; an OKCancel box is answered by the next line of standard input.
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine((caption == "" ? "" : "[" + caption + "] ") + messageBoxText + (button == MessageBoxButton.OK ? "" : " (ok/cancel)"));
            if (button == MessageBoxButton.OK || Console.ReadLine()?.Trim() == "ok")
                return MessageBoxResult.OK;
            return MessageBoxResult.Cancel;
        }
    }
}

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class TextBlock : FrameworkElement
    {
    }

    public class ButtonBase : FrameworkElement
    {
        public event EventHandler<RoutedEventArgs> Click;

        internal void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class Button : ButtonBase
    {
    }

    public class HyperlinkButton : ButtonBase
    {
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public Exception Exception { get; set; }
        public bool Handled { get; set; }
    }

    public class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; internal set; }
    }

    public class NavigationService
    {
        // The phone starts this one-page application afresh at each launch, so there is never a page to go back to.
        public bool CanGoBack => false;

        public void GoBack()
        {
            throw new InvalidOperationException("There is no page to go back to.");
        }
    }
}

namespace System.Windows.Markup
{
    public static class XamlReader
    {
        internal static readonly XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";

        // The XAML file embedded under this name, or null when there is none.
        internal static XElement Read(string name)
        {
            using Stream stream = typeof(XamlReader).Assembly.GetManifestResourceStream(name.TrimStart('/'));
            return stream == null ? null : XElement.Load(stream);
        }

        // Fills root from its XAML; layout, styles, resources and attached properties are skipped.
        internal static void Load(object root, XElement element)
        {
            Fill(root, element, root);
        }

        private static void Fill(object target, XElement element, object root)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (attribute.Name == x + "Name")
                    ((FrameworkElement)root).names[attribute.Value] = target;
                if (attribute.IsNamespaceDeclaration || attribute.Name.Namespace != XNamespace.None || name.Contains('.'))
                    continue;
                EventInfo handler = type.GetEvent(name);
                PropertyInfo property = type.GetProperty(name);
                // Braced values, which XAML reads as markup extensions such as bindings, stay
                // unset here. Other values go through Convert.ChangeType rather than XAML's type
                // converters.
                if (handler != null)
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root, attribute.Value));
                else if (property != null && !attribute.Value.StartsWith("{"))
                    property.SetValue(target, Convert.ChangeType(attribute.Value, property.PropertyType));
            }
            foreach (XElement child in element.Elements())
            {
                // A property element (Owner.Property) holds the property's values; other children are content.
                bool isPropertyElement = child.Name.LocalName.Contains('.');
                // Content goes to the first of Children, Buttons and Content that exists, not to
                // the type's ContentProperty. When there is none of these, the child is dropped.
                PropertyInfo property = isPropertyElement
                    ? type.GetProperty(child.Name.LocalName.Split('.')[1])
                    : type.GetProperty("Children") ?? type.GetProperty("Buttons") ?? type.GetProperty("Content");
                if (property == null)
                    continue;
                foreach (XElement item in isPropertyElement ? child.Elements() : new[] { child })
                {
                    string space = item.Name.NamespaceName;
                    // The assembly part of a clr-namespace is ignored, and unprefixed tags are
                    // looked up only in System.Windows.Controls. An unknown element is skipped
                    // along with its subtree, where XAML would fail to load.
                    Type itemType = type.Assembly.GetType((space.StartsWith("clr-namespace:") ? space.Substring(14).Split(';')[0] : "System.Windows.Controls") + "." + item.Name.LocalName);
                    if (itemType == null)
                        continue;
                    object value = Activator.CreateInstance(itemType);
                    Fill(value, item, root);
                    if (property.GetValue(target) is IList list)
                        list.Add(value);
                    else
                        property.SetValue(target, value);
                }
            }
        }
    }
}
