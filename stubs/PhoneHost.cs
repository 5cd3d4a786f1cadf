// Stand-in for the phone host: the phone's side of running the app. It starts the app from its
// manifest, raises the lifetime events and delivers what a user's finger would (taps, text, keys,
// the back key, list and picker choices, message box answers, the camera's photo). Each input runs
// as the phone runs an event handler: an exception that escapes goes to
// Application.UnhandledException, and navigations asked for run after the handler returns.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Phone.Controls;

namespace Microsoft.Phone
{
    public static class PhoneHost
    {
        internal static PhoneApplicationFrame Frame;
        internal static PickerBoxDialog Picker;
        internal static readonly Queue<MessageBoxResult> Answers = new Queue<MessageBoxResult>();
        private static readonly List<Action> deferred = new List<Action>();
        private static Stream photo;

        /// <summary>What message boxes showed and launchers opened, in order.</summary>
        public static List<string> Log { get; } = new List<string>();

        /// <summary>True once the app has ended (closed, or an exception it did not handle).</summary>
        public static bool Ended { get; private set; }

        public static PhoneApplicationPage Page
        {
            get { return Frame?.CurrentPage; }
        }

        /// <summary>
        /// Raises Launching and shows the start page that the manifest names, or the page given (as
        /// a tile or toast that opens the app at a page would).
        /// </summary>
        public static void Start(string navigationPage = null)
        {
            Ended = false;
            Log.Clear();
            Answers.Clear();
            deferred.Clear();
            photo = null;
            Picker = null;
            FocusManager.Focus(null);
            string manifest = Path.Combine(AppContext.BaseDirectory, "Properties", "WMAppManifest.xml");
            string startPage = navigationPage ?? XElement.Load(manifest).Descendants("DefaultTask").First().Attribute("NavigationPage").Value;
            Run(() => PhoneApplicationService.Current.RaiseLaunching());
            Run(() => Frame.Navigate(new Uri("/" + startPage, UriKind.Relative)));
        }

        public static void Deactivate()
        {
            Run(() => PhoneApplicationService.Current.RaiseDeactivated());
        }

        public static void Activate()
        {
            Run(() => PhoneApplicationService.Current.RaiseActivated());
        }

        public static void Close()
        {
            Run(() => PhoneApplicationService.Current.RaiseClosing());
            Ended = true;
        }

        /// <summary>Queues the answer for the next message box that offers a choice.</summary>
        public static void Answer(MessageBoxResult answer)
        {
            Answers.Enqueue(answer);
        }

        /// <summary>The photo that the next camera or photo chooser returns.</summary>
        public static void SupplyPhoto(Stream jpeg)
        {
            photo = jpeg;
        }

        public static object Element(string name)
        {
            return Page.FindName(name);
        }

        /// <summary>
        /// Taps a page button (by name or content) or an application bar button or menu item (by
        /// text); false when there is none that can be tapped.
        /// </summary>
        public static bool Tap(string nameOrText)
        {
            Button button = Element(nameOrText) as Button ?? Descendants(Page, false).OfType<Button>().FirstOrDefault(b => Equals(b.Content, nameOrText));
            if (button != null)
            {
                return TapButton(button);
            }

            IApplicationBar bar = Page.ApplicationBar;
            ApplicationBarMenuItem item = bar == null || !bar.IsVisible ? null
                : bar.Buttons.Cast<ApplicationBarMenuItem>().Concat(bar.MenuItems.Cast<ApplicationBarMenuItem>())
                     .FirstOrDefault(i => string.Equals(i.Text, nameOrText, StringComparison.OrdinalIgnoreCase));
            if (item == null || !item.IsEnabled)
            {
                return false;
            }

            Run(item.RaiseClick);
            return true;
        }

        /// <summary>Taps the button with this content inside row <paramref name="row"/> of a list.</summary>
        public static bool TapInRow(string listName, int row, string content)
        {
            ListBox list = (ListBox)Element(listName);
            return TapButton(Descendants(list.ItemTrees[row]).OfType<Button>().First(b => Equals(b.Content, content)));
        }

        /// <summary>Selects row <paramref name="index"/> of a list, or swipes a pivot to that item.</summary>
        public static void Select(string name, int index)
        {
            object element = Element(name);
            Run(() =>
            {
                if (element is Pivot pivot)
                {
                    pivot.SelectedIndex = index;
                }
                else
                {
                    ((ListBox)element).SelectedIndex = index;
                }
            });
        }

        /// <summary>Focuses a text box and leaves the text in it, as the phone's keyboard does.</summary>
        public static void Type(string name, string text)
        {
            TextBox box = (TextBox)Element(name);
            Run(() =>
            {
                FocusManager.Focus(box);
                box.Text = text;
            });
        }

        /// <summary>Presses a key in a text box; true when the page let it through.</summary>
        public static bool Key(string name, int platformKeyCode)
        {
            TextBox box = (TextBox)Element(name);
            bool through = false;
            Run(() =>
            {
                FocusManager.Focus(box);
                through = box.RaiseKeyDown(new KeyEventArgs(platformKeyCode));
            });
            return through;
        }

        /// <summary>Picks row <paramref name="index"/> of the open picker, or dismisses it with -1.</summary>
        public static void Pick(int index)
        {
            PickerBoxDialog picker = Picker;
            Run(() => picker.Close(index));
        }

        /// <summary>
        /// The hardware back key: the keyboard closes (the text box loses focus), then the page
        /// goes back, or, with none behind, the app closes.
        /// </summary>
        public static void Back()
        {
            bool close = false;
            Run(() =>
            {
                FocusManager.Focus(null);
                CancelEventArgs e = new CancelEventArgs();
                Page.RaiseBackKeyPress(e);
                if (!e.Cancel && Frame.CanGoBack)
                {
                    Frame.GoBack();
                }
                else
                {
                    close = !e.Cancel;
                }
            });
            if (close && !Ended)
            {
                Close();
            }
        }

        /// <summary>The current page as text: its texts, boxes, buttons, list rows and an open picker.</summary>
        public static string Screen()
        {
            StringBuilder screen = new StringBuilder("== " + Page.GetType().Name + " ==" + Environment.NewLine);
            Write(Page.Content as FrameworkElement, screen);
            if (Picker != null)
            {
                screen.AppendLine("-- " + Picker.Title + " --");
                foreach (object item in Picker.ItemSource ?? new object[0])
                {
                    screen.AppendLine("  " + (item.GetType().GetProperty("Name")?.GetValue(item) ?? item));
                }
            }

            return screen.ToString();
        }

        internal static void Record(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }

        internal static void Defer(Action action)
        {
            deferred.Add(action);
        }

        internal static Stream TakePhoto()
        {
            Stream taken = photo;
            photo = null;
            return taken;
        }

        private static bool TapButton(Button button)
        {
            if (!button.IsEnabled || !button.IsShown)
            {
                return false;
            }

            Run(() =>
            {
                FocusManager.Focus(button);
                button.RaiseClick();
            });
            return true;
        }

        private static void Run(Action action)
        {
            if (Ended)
            {
                throw new InvalidOperationException("The app has ended.");
            }

            Guard(action);
            while (!Ended && (deferred.Count > 0 || Frame.HasPending))
            {
                if (deferred.Count > 0)
                {
                    Action next = deferred[0];
                    deferred.RemoveAt(0);
                    Guard(next);
                }
                else
                {
                    Guard(Frame.RunPending);
                }
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs(ex, false);
                Application.Current.RaiseUnhandledException(e);
                if (!e.Handled)
                {
                    Ended = true;
                    Record("The app ended: " + ex.GetType().Name);
                }
            }
        }

        private static IEnumerable<FrameworkElement> Descendants(FrameworkElement root, bool intoLists = true)
        {
            yield return root;
            if (intoLists || !(root is ListBox))
            {
                foreach (FrameworkElement child in root.Children)
                {
                    foreach (FrameworkElement element in Descendants(child, intoLists))
                    {
                        yield return element;
                    }
                }
            }
        }

        private static void Write(FrameworkElement element, StringBuilder screen)
        {
            if (element == null || element.Visibility == Visibility.Collapsed)
            {
                return;
            }

            switch (element)
            {
                case TextBlock text when text.Text.Length > 0:
                    screen.AppendLine(text.Text);
                    break;
                case TextBox box:
                    screen.AppendLine("[" + box.Text + "]");
                    break;
                case Button button:
                    screen.AppendLine("<" + button.Content + ">");
                    break;
                case Pivot pivot:
                    PivotItem shown = pivot.Items[pivot.SelectedIndex];
                    screen.AppendLine("# " + shown.Header);
                    Write(shown.Content as FrameworkElement, screen);
                    break;
                case ListBox list:
                    for (int row = 0; row < list.Items.Count; row++)
                    {
                        string texts = list.ItemTrees.Count == 0 ? list.Items[row].ToString()
                            : string.Join(" | ", Descendants(list.ItemTrees[row]).Select(Text).Where(t => t.Length > 0));
                        screen.AppendLine("  " + row + ": " + texts);
                    }

                    break;
                default:
                    foreach (FrameworkElement child in element.Children)
                    {
                        Write(child, screen);
                    }

                    break;
            }
        }

        private static string Text(FrameworkElement element)
        {
            switch (element)
            {
                case TextBlock text:
                    return text.Text;
                case Button button:
                    return "<" + button.Content + ">";
                default:
                    return "";
            }
        }
    }
}
