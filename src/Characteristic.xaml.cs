/*
 * Lets the user read, write and subscribe to one GATT characteristic, enabling each control only
 * when the characteristic's property flags allow it. Read results and notified values both pass
 * through Value2String, so the format selected at that moment decides how the bytes appear.
 * Results go to the status line, or to a message box when an exception is thrown.
 */
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;
using System.Windows;

using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Storage.Streams;

namespace GATTBrowser
{
    /// <summary>
    /// Characteristic.xaml の相互作用ロジック
    /// </summary>
    public partial class Characteristic : Window
    {
        /// <summary>
        /// Set once in the constructor and never replaced, so every handler acts on the same
        /// characteristic.
        /// </summary>
        ServiceListItem characteristicItem;

        // Set by the Services window before it closes this window for good; otherwise closing
        // only hides it, and Open shows it again.
        public bool isClosedfromServicesWindow { get; set; }

        public Characteristic(ServiceListItem item)
        {
            InitializeComponent();

            characteristicItem = item;
            DataContext = item;

            CharacteristicWindow.Title += " " + item.Name + " [" + item.LocalName + " : " + item.Bda + "]";

            ComboBoxFormat.ItemsSource = Enum.GetValues(typeof(ComboBoxDataFormat));
            // Index 0 selects the enum's first declared value, so reading and writing both start
            // in that format.
            ComboBoxFormat.SelectedIndex = 0;

            StackPanelRead.IsEnabled = item.Properties.HasFlag(GattCharacteristicProperties.Read);
            StackPanelWrite.IsEnabled = item.Properties.HasFlag(GattCharacteristicProperties.Write) ||
                                        item.Properties.HasFlag(GattCharacteristicProperties.WriteWithoutResponse);
            ToggleButtonNotify.IsEnabled = item.Properties.HasFlag(GattCharacteristicProperties.Notify) ||
                                           item.Properties.HasFlag(GattCharacteristicProperties.Indicate);
        }

        #region "Window event"
        protected virtual void CharacteristicWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (isClosedfromServicesWindow == false)
            {
                // Cancelling keeps the window and its ValueChanged subscription alive, so notified
                // values keep being added to the list while it is hidden.
                e.Cancel = true;
                this.Hide();
                return;
            }

            // Removing the handler stops the characteristic calling into the closed window.
            // Removing one that was never added has no effect.
            characteristicItem.characteristic.ValueChanged -= Characteristic_ValueChanged;
        }
        #endregion

        #region "Button event"
        private async void ButtonRead_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uncached sends the read to the device instead of using a cached value. On a
                // failed status the text box keeps its earlier value and only the status line
                // changes.
                GattReadResult result = await characteristicItem.characteristic.ReadValueAsync(BluetoothCacheMode.Uncached);
                if (result.Status == GattCommunicationStatus.Success)
                {
                    TextBoxReadValue.Text = Value2String(result.Value);
                }
                TextBlockStatus.Text = "Read: " + result.Status.ToString();
            }
            catch (Exception ex)
            {
                // ToString("X") prints a negative HResult in two's complement, so -1 shows as
                // 0xFFFFFFFF.
                MessageBox.Show(ex.Message.ToString(), "Error. (0x" + ex.HResult.ToString("X") + ")");
            }
        }

        private async void ButtonWrite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A HEX text that is not hex throws here, before anything is written.
                byte[] data = (ComboBoxDataFormat.HEX == (ComboBoxDataFormat)ComboBoxFormat.SelectedItem) ?
                    AdvertisingData.StringToBytes(TextBoxWriteValue.Text) : Encoding.UTF8.GetBytes(TextBoxWriteValue.Text);

                // Write wins when both write flags are set, so the write then waits for the
                // device's response.
                GattWriteOption option = characteristicItem.Properties.HasFlag(GattCharacteristicProperties.Write) ?
                    GattWriteOption.WriteWithResponse : GattWriteOption.WriteWithoutResponse;
                GattCommunicationStatus status = await characteristicItem.characteristic.WriteValueAsync(data.AsBuffer(), option);
                TextBlockStatus.Text = "Write: " + status.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Error. (0x" + ex.HResult.ToString("X") + ")");
            }
        }

        private async void ToggleButtonNotify_Click(object sender, RoutedEventArgs e)
        {
            GattClientCharacteristicConfigurationDescriptorValue cccd = GattClientCharacteristicConfigurationDescriptorValue.None;
            // Detaching first keeps the handler attached at most once, however often the toggle is
            // clicked. Unchecking leaves it detached.
            characteristicItem.characteristic.ValueChanged -= Characteristic_ValueChanged;
            if (ToggleButtonNotify.IsChecked == true)
            {
                // Notify is chosen when both flags are set. An unchecked toggle writes the None
                // value set above.
                cccd = characteristicItem.Properties.HasFlag(GattCharacteristicProperties.Notify) ?
                    GattClientCharacteristicConfigurationDescriptorValue.Notify : GattClientCharacteristicConfigurationDescriptorValue.Indicate;
                characteristicItem.characteristic.ValueChanged += Characteristic_ValueChanged;
            }

            try
            {
                // The handler is already attached when this write runs, so it is in place before
                // the device starts sending.
                GattCommunicationStatus status = await characteristicItem.characteristic.WriteClientCharacteristicConfigurationDescriptorAsync(cccd);
                TextBlockStatus.Text = cccd.ToString() + ": " + status.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Error. (0x" + ex.HResult.ToString("X") + ")");
            }
        }
        #endregion

        #region "Bluetooth device event procedure"
        /// <summary>
        /// Notified and indicated values arrive on a Bluetooth thread.
        /// </summary>
        private void Characteristic_ValueChanged(GattCharacteristic sender, GattValueChangedEventArgs args)
        {
            this.Dispatcher.Invoke(() =>
            {
                // Invoke blocks the Bluetooth thread until the item is added, because the list may
                // only be changed on the UI thread.
                ListBoxNotifyValue.Items.Add(Value2String(args.CharacteristicValue));
            });
        }
        #endregion

        #region "Utility function"
        private string Value2String(IBuffer value)
        {
            byte[] data = value.ToArray();
            // The combo box is read at conversion time, so a format change affects only later
            // values. Entries already in the list keep their text.
            return (ComboBoxDataFormat.HEX == (ComboBoxDataFormat)ComboBoxFormat.SelectedItem) ?
                AdvertisingData.BytesToString(data) : Encoding.UTF8.GetString(data);
        }
        #endregion
    }
}
