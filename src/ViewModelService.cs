/*
 * Exposes one bindable flag that the constructor sets to false; each assignment raises
 * PropertyChanged with the property's name, so bound views re-read it.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace GATTBrowser
{
    public class ViewModelService : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public ViewModelService()
        {
            this.button_refresh_service_isenabled = false;
        }

        /// <summary>
        /// Raises the event on every set, even when the value is unchanged.
        /// </summary>
        bool _button_refresh_service_isenabled; public bool button_refresh_service_isenabled { set { _button_refresh_service_isenabled = value; NotifyPropertyChanged("button_refresh_service_isenabled"); } get { return _button_refresh_service_isenabled; } }

        private void NotifyPropertyChanged(String propName)
        {
            // Does nothing when no handler is subscribed.
            if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }
}
