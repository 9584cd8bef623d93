/*
 * Holds the scan options, which are a scan switch, a name filter, an RSSI threshold and two more
 * on/off options, as properties that a view can bind to. Every setter stores the value and then
 * raises PropertyChanged with the property's own name, so listeners see each change.
 */
using System;
using System.ComponentModel;

namespace GATTBrowser
{
    public class ViewModelScan : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The setters notify on every assignment, even when the new value equals the old one.
        /// </summary>
        bool _togglebutton_scan_ischecked; public bool togglebutton_scan_ischecked { set { _togglebutton_scan_ischecked = value; NotifyPropertyChanged("togglebutton_scan_ischecked"); } get { return _togglebutton_scan_ischecked; } }
        bool _togglebutton_name_ischecked; public bool togglebutton_name_ischecked { set { _togglebutton_name_ischecked = value; NotifyPropertyChanged("togglebutton_name_ischecked"); } get { return _togglebutton_name_ischecked; } }
        // The watcher's name filter is handed this text, so it starts empty rather than null.
        string _textbox_name_text = ""; public string textbox_name_text { set { _textbox_name_text = value; NotifyPropertyChanged("textbox_name_text"); } get { return _textbox_name_text; } }
        bool _togglebutton_rssi_ischecked; public bool togglebutton_rssi_ischecked { set { _togglebutton_rssi_ischecked = value; NotifyPropertyChanged("togglebutton_rssi_ischecked"); } get { return _togglebutton_rssi_ischecked; } }
        /// <summary>
        /// Nothing in this class keeps the slider value and textbox_rssi in step; each one changes
        /// only through its own setter.
        /// </summary>
        double _slider_rssi_value; public double slider_rssi_value { set { _slider_rssi_value = value; NotifyPropertyChanged("slider_rssi_value"); } get { return _slider_rssi_value; } }
        /// <summary>
        /// Unlike the name text, this starts as null.
        /// </summary>
        string _textbox_rssi; public string textbox_rssi { set { _textbox_rssi = value; NotifyPropertyChanged("textbox_rssi"); } get { return _textbox_rssi; } }
        bool _togglebutton_nonconn_ischecked; public bool togglebutton_nonconn_ischecked { set { _togglebutton_nonconn_ischecked = value; NotifyPropertyChanged("togglebutton_nonconn_ischecked"); } get { return _togglebutton_nonconn_ischecked; } }
        bool _togglebutton_noname_ischecked; public bool togglebutton_noname_ischecked { set { _togglebutton_noname_ischecked = value; NotifyPropertyChanged("togglebutton_noname_ischecked"); } get { return _togglebutton_noname_ischecked; } }

        private void NotifyPropertyChanged(String propName)
        {
            // The event fires only when a handler is attached, and the name passed in must match
            // the property name exactly for bindings to refresh.
            if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }
}
