// Stand-in for the phone host: the runtime's part of loading XAML (Application.LoadComponent).
// It reads the XAML embedded in the app's assembly and builds the element tree under the component:
// elements become stand-in instances, x:Name fills the name scope, event attributes are attached
// to the component's methods, plain values and {Binding} set the element's properties.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone
{
    internal static class XamlLoader
    {
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string[] PresentationNamespaces = { "System.Windows.Controls", "System.Windows", "System.Windows.Media" };
        private const string Component = ";component/";

        internal static void LoadComponent(object component, Uri resourceLocator)
        {
            string location = resourceLocator.OriginalString;
            int split = location.IndexOf(Component, StringComparison.Ordinal);
            string assemblyName = location.Substring(1, split - 1);
            Assembly assembly = component.GetType().Assembly;
            if (assembly.GetName().Name != assemblyName)
            {
                assembly = Assembly.Load(assemblyName);
            }

            XElement root = Read(assembly, location.Substring(split + Component.Length));
            if (root == null)
            {
                throw new IOException("No XAML resource at " + location);
            }

            Dictionary<string, object> scope = new Dictionary<string, object>();
            FrameworkElement element = component as FrameworkElement;
            if (element != null)
            {
                element.NameScope = scope;
            }

            Apply(component, root, component, scope);
            foreach (XElement child in root.Elements())
            {
                AddChild(component, child, component, scope);
            }

            element?.RefreshBindings();
        }

        /// <summary>Creates the page whose XAML is at the path, or returns null when there is none.</summary>
        internal static object CreatePage(string path)
        {
            Assembly assembly = Application.Current.GetType().Assembly;
            XElement root = Read(assembly, path.TrimStart('/'));
            if (root == null)
            {
                return null;
            }

            try
            {
                return Activator.CreateInstance(assembly.GetType((string)root.Attribute(X + "Class"), true));
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        private static XElement Read(Assembly assembly, string path)
        {
            using (Stream stream = assembly.GetManifestResourceStream(path))
            {
                return stream == null ? null : XElement.Load(stream);
            }
        }

        internal static object Create(XElement element, object component, Dictionary<string, object> scope)
        {
            Type type = Resolve(element.Name);
            // An element whose type the stubs lack gives null here, and its whole subtree is
            // skipped. Silverlight's parser throws a XamlParseException for an unknown type
            // instead.
            if (type == null)
            {
                return null;
            }

            object created = Activator.CreateInstance(type);
            Apply(created, element, component, scope);
            foreach (XElement child in element.Elements())
            {
                AddChild(created, child, component, scope);
            }

            return created;
        }

        private static Type Resolve(XName name)
        {
            Assembly stubs = typeof(XamlLoader).Assembly;
            string ns = name.NamespaceName;
            IEnumerable<string> candidates = ns.StartsWith("clr-namespace:", StringComparison.Ordinal)
                ? new[] { ns.Substring(14).Split(';')[0] }
                : ns == Presentation ? PresentationNamespaces : new string[0];
            return candidates.Select(c => stubs.GetType(c + "." + name.LocalName))
                             .FirstOrDefault(t => t != null && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
        }

        private static void Apply(object target, XElement element, object component, Dictionary<string, object> scope)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                string value = attribute.Value;
                if (attribute.IsNamespaceDeclaration || (attribute.Name.Namespace == X && name != "Name"))
                {
                    continue;
                }

                if (name == "Name")
                {
                    scope[value] = target;
                    if (target is FrameworkElement named)
                    {
                        named.Name = value;
                    }

                    continue;
                }

                if (attribute.Name.Namespace != XNamespace.None || name.Contains('.'))
                {
                    continue; // attached properties are layout only
                }

                EventInfo evt = target.GetType().GetEvent(name);
                if (evt != null)
                {
                    MethodInfo handler = component.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (handler == null)
                    {
                        throw new MissingMethodException(component.GetType().FullName, value);
                    }

                    evt.AddEventHandler(target, Delegate.CreateDelegate(evt.EventHandlerType, component, handler));
                    continue;
                }

                PropertyInfo property = target.GetType().GetProperty(name);
                if (property == null || !property.CanWrite)
                {
                    continue;
                }

                // Only the path and Mode=TwoWay are read from a binding, so settings such as
                // Converter are dropped. Any other markup extension, such as StaticResource,
                // leaves the property unset, whereas Silverlight resolves it.
                if (value.StartsWith("{Binding", StringComparison.Ordinal) && target is FrameworkElement bound)
                {
                    string[] parts = value.Trim('{', '}').Substring(7).Split(',').Select(p => p.Trim()).ToArray();
                    string path = parts.Where(p => !p.Contains('=') || p.StartsWith("Path=")).Select(p => p.Replace("Path=", "")).FirstOrDefault() ?? "";
                    bound.Bindings.Add(new BindingExpression(bound, property, path, parts.Contains("Mode=TwoWay")));
                }
                else if (!value.StartsWith("{", StringComparison.Ordinal))
                {
                    object converted = Convert(value, property.PropertyType);
                    // A value that does not convert is skipped silently, whereas Silverlight fails
                    // the load with a XamlParseException.
                    if (converted != null)
                    {
                        property.SetValue(target, converted);
                    }
                }
            }
        }

        private static object Convert(string value, Type type)
        {
            if (type == typeof(string) || type == typeof(object))
            {
                return value;
            }

            if (type.IsEnum)
            {
                return Enum.TryParse(type, value, true, out object result) ? result : null;
            }

            if (type == typeof(Uri))
            {
                return new Uri(value, UriKind.RelativeOrAbsolute);
            }

            try
            {
                return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static void AddChild(object parent, XElement element, object component, Dictionary<string, object> scope)
        {
            string name = element.Name.LocalName;
            int dot = name.IndexOf('.');
            if (dot >= 0)
            {
                AddPropertyElement(parent, name.Substring(dot + 1), element, component, scope);
                return;
            }

            object child = Create(element, component, scope);
            FrameworkElement childElement = child as FrameworkElement;
            switch (parent)
            {
                case Panel panel when childElement != null:
                    panel.Items.Add(childElement);
                    childElement.ParentElement = panel;
                    break;
                case Pivot pivot when child is PivotItem item:
                    pivot.Items.Add(item);
                    item.ParentElement = pivot;
                    break;
                case ContentControl content when child != null:
                    content.Content = child;
                    break;
                case ApplicationBar bar when child is ApplicationBarIconButton button:
                    bar.Buttons.Add(button);
                    break;
                case ApplicationBar bar when child is ApplicationBarMenuItem menuItem:
                    bar.MenuItems.Add(menuItem);
                    break;
            }
        }

        private static void AddPropertyElement(object parent, string property, XElement element, object component, Dictionary<string, object> scope)
        {
            switch (property)
            {
                case "Resources":
                    ResourceDictionary resources = ((FrameworkElement)parent).Resources;
                    foreach (XElement entry in element.Elements())
                    {
                        Type type = Resolve(entry.Name);
                        if (type != null)
                        {
                            // Resource entries are created bare: their attributes and child
                            // elements are not applied, unlike Silverlight.
                            resources[(string)entry.Attribute(X + "Key")] = Activator.CreateInstance(type);
                        }
                    }

                    break;
                case "ItemTemplate":
                    ((ListBox)parent).ItemTemplate = new DataTemplate(element.Elements().First().Elements().First(), component);
                    break;
                case "ApplicationBar":
                    ((PhoneApplicationPage)parent).ApplicationBar = (IApplicationBar)Create(element.Elements().First(), component, scope);
                    break;
                case "MenuItems":
                    foreach (XElement item in element.Elements())
                    {
                        ((IApplicationBar)parent).MenuItems.Add(Create(item, component, scope));
                    }

                    break;
                default:
                    // Lifetime objects and other property elements: created and named, nothing more.
                    foreach (XElement item in element.Elements())
                    {
                        Create(item, component, scope);
                    }

                    break;
            }
        }
    }
}
