// Stand-in for the two outside controls that the app uses: the third-party picker dialog
// (Phone.Controls.PickerBoxDialog) and the tilt effect helper (Microsoft.Unsupported.TiltEffect).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Phone.Controls
{
    /// <summary>Opens over the page; the host picks a row or dismisses it, and Closed is raised.</summary>
    public class PickerBoxDialog : Control
    {
        public string Title { get; set; }

        public IEnumerable ItemSource { get; set; }

        public int SelectedIndex { get; set; } = -1;

        public event EventHandler Closed;

        public void Show()
        {
            Microsoft.Phone.PhoneHost.Picker = this;
        }

        internal void Close(int selectedIndex)
        {
            SelectedIndex = selectedIndex;
            Microsoft.Phone.PhoneHost.Picker = null;
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Microsoft.Unsupported
{
    /// <summary>The flag is recorded; nothing is drawn.</summary>
    public static class TiltEffect
    {
        internal static readonly Dictionary<DependencyObject, bool> Enabled = new Dictionary<DependencyObject, bool>();

        public static void SetIsTiltEnabled(DependencyObject source, bool value)
        {
            Enabled[source] = value;
        }
    }
}
