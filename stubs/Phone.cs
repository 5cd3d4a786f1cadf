// Stand-in for the phone host: the Microsoft.Phone assemblies' pages, pivot, browser, application
// bar, application service, launchers, choosers and licence check that the app calls. Launchers
// record and print what the phone would open; choosers answer with what the host supplied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
        public IApplicationBar ApplicationBar { get; set; }

        public event EventHandler<CancelEventArgs> BackKeyPress;

        protected virtual void OnBackKeyPress(CancelEventArgs e)
        {
            BackKeyPress?.Invoke(this, e);
        }

        internal void RaiseBackKeyPress(CancelEventArgs e)
        {
            OnBackKeyPress(e);
        }
    }

    public class PivotItemEventArgs : EventArgs
    {
        public PivotItemEventArgs(PivotItem item)
        {
            Item = item;
        }

        public PivotItem Item { get; private set; }
    }

    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }

    public class Pivot : Control
    {
        private int selectedIndex;
        internal readonly List<PivotItem> Items = new List<PivotItem>();

        public event EventHandler<PivotItemEventArgs> LoadingPivotItem;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value != selectedIndex && value >= 0 && value < Items.Count)
                {
                    selectedIndex = value;
                    RaiseLoadingPivotItem();
                }
            }
        }

        internal override IEnumerable<FrameworkElement> Children
        {
            get { return Items; }
        }

        internal void RaiseLoadingPivotItem()
        {
            LoadingPivotItem?.Invoke(this, new PivotItemEventArgs(Items[selectedIndex]));
        }
    }

    public class WebBrowser : Control
    {
        /// <summary>
        /// Loads nothing and raises none of the browser's Navigating, Navigated or LoadCompleted
        /// events, which the phone's WebBrowser raises; the address is only logged.
        /// </summary>
        public void Navigate(Uri uri)
        {
            PhoneHost.Record("WebBrowser: " + uri.OriginalString);
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public interface IApplicationBar
    {
        IList Buttons { get; }

        IList MenuItems { get; }

        bool IsVisible { get; set; }

        bool IsMenuEnabled { get; set; }

        double Opacity { get; set; }
    }

    public class ApplicationBar : IApplicationBar
    {
        public IList Buttons { get; } = new List<object>();

        public IList MenuItems { get; } = new List<object>();

        public bool IsVisible { get; set; } = true;

        public bool IsMenuEnabled { get; set; } = true;

        public double Opacity { get; set; } = 1.0;
    }

    public class ApplicationBarMenuItem
    {
        public ApplicationBarMenuItem()
        {
        }

        public ApplicationBarMenuItem(string text)
        {
            Text = text;
        }

        public string Text { get; set; }

        public bool IsEnabled { get; set; } = true;

        public event EventHandler Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        public ApplicationBarIconButton()
        {
        }

        /// <summary>
        /// The icon address is dropped, and there is no IconUri property. The phone's button keeps
        /// that address and draws the icon.
        /// </summary>
        public ApplicationBarIconButton(Uri iconUri)
        {
        }
    }

    public sealed class LaunchingEventArgs : EventArgs
    {
    }

    public sealed class ActivatedEventArgs : EventArgs
    {
    }

    public sealed class DeactivatedEventArgs : EventArgs
    {
    }

    public sealed class ClosingEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService
    {
        /// <summary>
        /// Nothing here ever empties this dictionary, so a second Start in the same process sees
        /// the values the first run stored. On the phone, a fresh launch begins with an empty
        /// State.
        /// </summary>
        private static readonly Dictionary<string, object> state = new Dictionary<string, object>();

        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        /// <summary>Lives as long as the process, as the phone keeps it while the app is tombstoned.</summary>
        public IDictionary<string, object> State
        {
            get { return state; }
        }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public event EventHandler<ClosingEventArgs> Closing;

        internal void RaiseLaunching()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        internal void RaiseActivated()
        {
            Activated?.Invoke(this, new ActivatedEventArgs());
        }

        internal void RaiseDeactivated()
        {
            Deactivated?.Invoke(this, new DeactivatedEventArgs());
        }

        internal void RaiseClosing()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public enum TaskResult { None, OK, Cancel }

    public class TaskEventArgs : EventArgs
    {
        public TaskResult TaskResult { get; set; }
    }

    public class PhotoResult : TaskEventArgs
    {
        public Stream ChosenPhoto { get; internal set; }
    }

    public abstract class ChooserBase<TTaskEventArgs> where TTaskEventArgs : TaskEventArgs
    {
        public event EventHandler<TTaskEventArgs> Completed;

        public virtual void Show()
        {
            // Completed arrives only after the calling handler returns. The app is not deactivated
            // and reactivated around the chooser as it is on the phone, so Deactivated, Activated
            // and the page's OnNavigatedFrom and OnNavigatedTo do not run for a chooser here.
            PhoneHost.Defer(() => Completed?.Invoke(this, Result()));
        }

        internal abstract TTaskEventArgs Result();
    }

    /// <summary>Answers with the photo the host supplied, or Cancel when there is none.</summary>
    public sealed class CameraCaptureTask : ChooserBase<PhotoResult>
    {
        internal override PhotoResult Result()
        {
            Stream photo = PhoneHost.TakePhoto();
            return new PhotoResult { TaskResult = photo == null ? TaskResult.Cancel : TaskResult.OK, ChosenPhoto = photo };
        }
    }

    public sealed class PhotoChooserTask : ChooserBase<PhotoResult>
    {
        internal override PhotoResult Result()
        {
            Stream photo = PhoneHost.TakePhoto();
            return new PhotoResult { TaskResult = photo == null ? TaskResult.Cancel : TaskResult.OK, ChosenPhoto = photo };
        }
    }

    public sealed class PhoneCallTask
    {
        public string DisplayName { get; set; }

        public string PhoneNumber { get; set; }

        public void Show()
        {
            PhoneHost.Record("PhoneCall: " + DisplayName + " " + PhoneNumber);
        }
    }

    public sealed class EmailComposeTask
    {
        public string Body { get; set; }

        public string Subject { get; set; }

        public string To { get; set; }

        public void Show()
        {
            PhoneHost.Record("Email to " + To + ": " + Subject + Environment.NewLine + Body);
        }
    }

    public sealed class MarketplaceDetailTask
    {
        public void Show()
        {
            PhoneHost.Record("Marketplace: detail page of this app");
        }
    }
}

namespace Microsoft.Phone.Marketplace
{
    /// <summary>The store's answer: always unpaid, unless a test's own call says otherwise.</summary>
    public sealed class LicenseInformation
    {
        internal static bool PaidForTests;

        public bool IsTrial()
        {
            return !PaidForTests;
        }
    }
}
