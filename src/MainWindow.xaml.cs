/*
 * Implements the main window of a Bluetooth LE scanner: a BluetoothLEAdvertisementWatcher feeds
 * advertisements into the observable advDevices list shown in ListViewScan, and the toolbar
 * settings (name, RSSI, non-connectable and no-name filters) decide what is shown. Every filter
 * handler clears the list and calls Stop while scanning; the Stopped callback then reapplies the
 * filters and restarts the watcher, so filter changes take effect through that stop/restart cycle.
 * Clicking Connect opens a Services window and records it in conDevices, and double-clicking a row
 * opens an AdvertisingData window tracked in advDataOpenedWindow. A system-menu hook adds an About
 * entry.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Windows.Devices.Bluetooth.Advertisement;
using System.Collections.Generic;
using System.Linq;
using Windows.Devices.Bluetooth;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Threading;
using System.Windows.Interop;
using System.Runtime.InteropServices;




namespace GATTBrowser
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>

    // Main window class
    public partial class MainWindow : Window
    {
        // Advertising devices list
        public ObservableCollection<ListViewScanItem> advDevices =
            new ObservableCollection<ListViewScanItem>();

        // Connected devices list
        public List<ConnectedDeviceItem> conDevices =
            new List<ConnectedDeviceItem>();

		// BluetoothLEAdvertisementWatcher object
		private static object syncobj = new object();
        /// <summary>
        /// Created once in the constructor and reused across every stop/restart cycle; its filters
        /// are rewritten by advertisementWatcher_set_filters before each Start.
        /// </summary>
        private BluetoothLEAdvertisementWatcher advertisementWatcher;

        // ツリーに対するデータバインドに使われるコンテキスト
        private ViewModelScan viewModel;

        // RSSI Threshold Range
        private bool toggleButtonRSSI_state_prev = false;
        /// <summary>
        /// Slider range for the RSSI threshold in dBm; TextBoxRSSI_KeyDown clamps typed values to
        /// this same range.
        /// </summary>
        private const int DEF_RSSI_THRESHOLD_MAX = 0;
        private const int DEF_RSSI_THRESHOLD_MIN = -100;
        /// <summary>
        /// A received signal strength exactly equal to this value makes
        /// AdvertisementWatcher_Received drop the device from advDevices instead of updating it.
        /// </summary>
        private const int DEF_RSSI_REMOVE_DEVICE_MIN = -127;
        /// <summary>
        /// Milliseconds passed to the watcher's OutOfRangeTimeout, whether the RSSI filter is on or
        /// off.
        /// </summary>
        private const int DEF_RSSI_OUTOFRANGE_TIMEOUT = 30000;

        /// <summary>
        /// Disposed and set to null inside ConnectedDeviceRemoveTimer_Callback.
        /// </summary>
        private Timer timer = null;

        /// <summary>
        /// Index into advDevices stored by Button_Connect_Click and read by
        /// ConnectedDeviceRemoveTimer_Callback to remove that row.
        /// </summary>
        private int removeItemNum = 0;

        /// <summary>
        /// Set only when the window really closes, so AdvertisementWatcher_Stopped does not restart
        /// the watcher after the final Stop.
        /// </summary>
        private bool mainWindowClosing = false;

        /// <summary>
        /// Shared by reference with each AdvertisingData window through advDataOpenedWindowList, so
        /// a sub-window and this class see the same list.
        /// </summary>
        private List<AdvertisingDataOpenedWindow> advDataOpenedWindow =
            new List<AdvertisingDataOpenedWindow>();

        // Window style
        private const int GWL_STYLE = -16;
        /// <summary>
        /// Window style bits used with GWL_STYLE through GetWindowLong and SetWindowLong.
        /// </summary>
        private const int WS_SYSMENU = 0x00080000;
        private const int WS_MAXIMIZEBOX = 0x00010000;
        private const int WS_MINIMIZEBOX = 0x00020000;

        /// <summary>
        /// Win32 calls to read and write a window's style value.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// C# planeのHwndSourceを保持するフィールド
        private HwndSource hwndSource;

        // System menu
        private const int WM_SYSCOMMAND = 0x0112;
        /// <summary>
        /// Flag for AppendMenu that adds a separator; TEST_MENU is the command id of the About item
        /// and is matched against wParam in hwndSourceHook.
        /// </summary>
        private const int MF_SEPARATOR = 0x0800;
        private const int TEST_MENU = 100;

        private bool scanwindow_showed;

        // Services window
        private Services windowServices;

        /// SystemMenuを取得するためのWINAPIをインポートする
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, int bRevert);

        /// SystemMenuを編集するためのWINAPIをインポートする
        [DllImport("user32.dll")]
        private static extern int AppendMenu(
            IntPtr hMenu, int Flagsw, int IDNewItem, string lpNewItem);




        /// SourceInitializedイベントを拡張してHwndSourceのインスタンスを保持しておく

        protected override void OnSourceInitialized(EventArgs e)
        {
            // The window handle exists only after the source is initialized, so the message hook
            // must be attached here rather than in the constructor.
            base.OnSourceInitialized(e);

            this.hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            if (this.hwndSource != null)
            {
                // From now on every window message passes through hwndSourceHook before normal
                // processing.
                this.hwndSource.AddHook(this.hwndSourceHook);
            }
        }

        /// 自分のウインドウのレイアウトが終わったときのイベントハンドラ
        /// (継承で新たに登録する必要がないので
        ///  コンストラクタで登録しておいた方がよい)

        private void Window1_Loaded(object sender, RoutedEventArgs e)
        {
            // ウインドウ自身のハンドルからSystemMenuのハンドルを取得する
            IntPtr systemMenuHandle = GetSystemMenu(
                new System.Windows.Interop.WindowInteropHelper(this).Handle, 0);

            // AppendMenuを使って区切り線付きのメニューを追加する
            AppendMenu(systemMenuHandle, MF_SEPARATOR, 0, null);
            // The item carries command id TEST_MENU; choosing it sends WM_SYSCOMMAND with that id
            // in wParam.
            AppendMenu(systemMenuHandle, 0, TEST_MENU, "About GATTBrowser...");
        }


        /// システムメニューのメッセージ処理

        private IntPtr hwndSourceHook(
            IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // システムメニューがクリックされた
            if (msg == WM_SYSCOMMAND && wParam.ToInt32() == TEST_MENU)
            {
                // AboutWindowの表示
                AboutWindow about_window = new AboutWindow();
                // Owned by this window and modal, so the main window is blocked until the About
                // window closes.
                about_window.Owner = this;
                about_window.ShowDialog();
            }

            // Returning zero without setting handled lets every message, including the About
            // command, continue to default processing.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Sets up the view model, the watcher and the RSSI slider; the watcher is not started
        /// here, only when the Scan toggle is checked.
        /// </summary>
        public MainWindow()
        {
            // InitializeComponent内からコードビハインドのメソッドを呼んでいるので
            // InitializeComponentを後に呼ぶ
            InitializeComponent();
			// Loaded is subscribed after InitializeComponent; the system menu is extended in
			// Window1_Loaded once the window handle exists.
			this.Loaded += new RoutedEventHandler(this.Window1_Loaded);

            viewModel = new ViewModelScan();
            // Bindings on the XAML controls read the toggle, slider and text values from this view
            // model, which the watcher callbacks read back.
            this.DataContext = viewModel;
            advDevices.Clear();

            // Create AdvertisementWatcher
            advertisementWatcher = new BluetoothLEAdvertisementWatcher();
            // Active scanning makes the watcher request scan responses, which
            // AdvertisementWatcher_Received handles in its ScanResponse branch.
            advertisementWatcher.ScanningMode = BluetoothLEScanningMode.Active;
            advertisementWatcher.Received += AdvertisementWatcher_Received;
            // Stopped is central to filter changes: it restarts the watcher with fresh filters
            // whenever scanning is still wanted.
            advertisementWatcher.Stopped += AdvertisementWatcher_Stopped;

            // Slider limits match DEF_RSSI_THRESHOLD_MIN..MAX, e.g. the default -100 means nothing
            // is filtered by strength.
            SliderRSSI.Value = DEF_RSSI_THRESHOLD_MIN;
            SliderRSSI.Maximum = DEF_RSSI_THRESHOLD_MAX;
            SliderRSSI.Minimum = DEF_RSSI_THRESHOLD_MIN;
            SliderRSSI.SmallChange = 1;
            SliderRSSI.TickFrequency = 1;
        }

        /* +*****************************************************************
         
        Method Name     : MainWindow_Closing
 
        Description     : Close the sub windows and stop scanning
 
        Input           : $local sender -
        Input           : $local e -
 
        Output          : none
   
        Returns         : -

        Note            : none
 
        +*****************************************************************/
        protected virtual void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // advDataOpenedWindow is shared with each sub-window through advDataOpenedWindowList.
            // Closing a window must not take it out of this list during the foreach, or
            // enumeration fails, so the list is emptied after the loop.
            foreach(var subwindow in advDataOpenedWindow)
            {
                // Marks the sub-window as closed by the main window before Close, so it can tell
                // this case from a user close.
                subwindow.instance.isAdvDataWinClosing_fromMainWindow = true;
                subwindow.instance.Close();
            }
            // Sub-windows are forgotten only after the loop has finished closing them.
            advDataOpenedWindow.Clear();

            // While any device is still connected, closing only hides this window so the Services
            // windows keep running.
            if (conDevices.Count != 0)
            {
                // Hide this window
                e.Cancel = true;

                this.Hide();

            }
            else
            {
                // Must be set before Stop so the Stopped callback sees it and skips its restart.
                mainWindowClosing = true;

                // Stop advertisement
                advertisementWatcher.Stop();
            }
        }

        /* +*****************************************************************
         
        Method Name     : AdvertisementWatcher_Received
 
        Description     : Advertise receive callback
 
        Input           : $local watcher -
        Input           : $local eventArgs -
 
        Output          : none
   
        Returns         : -

        Note            : none
 
        +*****************************************************************/
        public void AdvertisementWatcher_Received(BluetoothLEAdvertisementWatcher watcher,
            BluetoothLEAdvertisementReceivedEventArgs eventArgs)

        {
            // Received is raised off the UI thread; the exception handler reports any failure from
            // the marshalled work in a message box with the HResult in hex.
            try
            {
                // advDevices is bound to the ListView, so every change to it is made on the UI
                // thread through the dispatcher.
                this.Dispatcher.Invoke(
                    () =>
                {
                    ListViewScanItem advDevice = new ListViewScanItem();

                    // Ordinary advertisements build a fresh row and replace the old one; scan
                    // responses only update an existing row, in the else branch.
                    if (BluetoothLEAdvertisementType.ScanResponse != eventArgs.AdvertisementType)
                    {
                        // A device already in conDevices is shown as NonConnectableUndirected
                        // while it is connected.
                        advDevice.adv_type = eventArgs.AdvertisementType;
                        foreach(var conDevice in conDevices)
                        {
                            if (conDevice.connectedDevice.ul_bda == eventArgs.BluetoothAddress)
                            {
                                advDevice.adv_type = BluetoothLEAdvertisementType.NonConnectableUndirected;
                                break;
                            }
                        }

                        // The test uses the received advertisement type, not the overridden
                        // adv_type, so a connected device still passes this filter; return here
                        // leaves only the lambda.
                        if ((viewModel.togglebutton_nonconn_ischecked == true) &&
                            (BluetoothLEAdvertisementType.NonConnectableUndirected == eventArgs.AdvertisementType))
                        {
                            return;
                        }

                        // bda is the low 48 bits of the address as colon-separated hex, most
                        // significant byte first; e.g. 0xA1B2C3D4E5F6 gives "A1:B2:C3:D4:E5:F6".
                        advDevice.ul_bda = eventArgs.BluetoothAddress;
                        advDevice.bda = String.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                                            (byte)(eventArgs.BluetoothAddress >> (5 * 8)),
                                            (byte)(eventArgs.BluetoothAddress >> (4 * 8)),
                                            (byte)(eventArgs.BluetoothAddress >> (3 * 8)),
                                            (byte)(eventArgs.BluetoothAddress >> (2 * 8)),
                                            (byte)(eventArgs.BluetoothAddress >> (1 * 8)),
                                            (byte)(eventArgs.BluetoothAddress >> (0 * 8)));
                        advDevice.name = eventArgs.Advertisement.LocalName;
                        advDevice.rssi = eventArgs.RawSignalStrengthInDBm.ToString();

                        // Construct advertise data
                        advDevice.adv_data = AdvertisingDataConstruction(eventArgs.Advertisement.DataSections);

                        // Rows are matched by the numeric address ul_bda; a match is replaced in
                        // place so its list position stays the same.
                        bool device_item_find = false;
                        for (int item_cnt = 0; item_cnt < advDevices.Count; item_cnt++)
                        {
                            if (advDevices[item_cnt].ul_bda == eventArgs.BluetoothAddress)
                            {
                                device_item_find = true;
                                if ("" == advDevice.name)
                                {
                                    /* Take over the device name acquired in the past
                                     * if the name is not included this time */
                                    advDevice.name = advDevices[item_cnt].name;
                                }
                                // Scan response data arrives separately, so the previous row's
                                // scr_data is carried over to the new row.
                                advDevice.scr_data = advDevices[item_cnt].scr_data;
                                // An RSSI of -127 removes the row rather than updating it.
                                if (DEF_RSSI_REMOVE_DEVICE_MIN == eventArgs.RawSignalStrengthInDBm)
                                {
                                    advDevices.Remove(advDevices[item_cnt]);
                                }
                                else
                                {
                                    advDevices[item_cnt] = advDevice;
                                }
                            }
                        }
                        // New devices without a local name are listed as "No name" and are skipped
                        // when the no-name filter is on.
                        if (device_item_find == false)
                        {
                            if ("" == advDevice.name)
                            {
                                advDevice.name = "No name";
                            }
                            if ((viewModel.togglebutton_noname_ischecked) &&
                                 ("No name" == advDevice.name))
                            {
                                /* Nothing */
                            }
                            else
                            {
                                advDevices.Add(advDevice);
                            }
                        }
                    }
                    else
                    {
                        // Scan response branch: the response data and a non-empty, changed local
                        // name are copied onto the existing row.
                        bool device_item_find = false;
                        for (int item_cnt = 0; item_cnt < advDevices.Count; item_cnt++)
                        {
                            if (advDevices[item_cnt].ul_bda == eventArgs.BluetoothAddress)
                            {
                                device_item_find = true;
                                advDevices[item_cnt].scr_data = AdvertisingDataConstruction(eventArgs.Advertisement.DataSections);
                                if ((eventArgs.Advertisement.LocalName != "") &&
                                     (eventArgs.Advertisement.LocalName != advDevices[item_cnt].name))
                                {
                                    advDevices[item_cnt].name = eventArgs.Advertisement.LocalName;
                                }
                            }
                        }
                        // With the no-name filter on, a device whose advertisement was skipped for
                        // lacking a name is added here once its scan response carries one.
                        if ((device_item_find == false) &&
                            (viewModel.togglebutton_noname_ischecked == true) &&
                            (eventArgs.Advertisement.LocalName != ""))
                        {
                            advDevice.ul_bda = eventArgs.BluetoothAddress;
                            advDevice.bda = String.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                                                (byte)(eventArgs.BluetoothAddress >> (5 * 8)),
                                                (byte)(eventArgs.BluetoothAddress >> (4 * 8)),
                                                (byte)(eventArgs.BluetoothAddress >> (3 * 8)),
                                                (byte)(eventArgs.BluetoothAddress >> (2 * 8)),
                                                (byte)(eventArgs.BluetoothAddress >> (1 * 8)),
                                                (byte)(eventArgs.BluetoothAddress >> (0 * 8)));
                            advDevice.name = eventArgs.Advertisement.LocalName;
                            advDevice.rssi = eventArgs.RawSignalStrengthInDBm.ToString();
                            advDevice.scr_data = AdvertisingDataConstruction(eventArgs.Advertisement.DataSections);
                            advDevices.Add(advDevice);
                        }
                    }
                    // Reassigns the same collection each time; rows then follow advDevices through
                    // its change notifications.
                    ListViewScan.ItemsSource = advDevices;

                    
                });

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Error. (0x" + ex.HResult.ToString("X") + ")");
            }
        }

        /* +*****************************************************************
         
        Method Name     : AdvertisementWatcher_Stopped
 
        Description     : Advertise scan stop callback
 
        Input           : $local watcher -
        Input           : $local eventArgs -
 
        Output          : none
   
        Returns         : -

        Note            : none
 
        +*****************************************************************/
        private void AdvertisementWatcher_Stopped(BluetoothLEAdvertisementWatcher watcher,
            BluetoothLEAdvertisementWatcherStoppedEventArgs eventArgs)
        {
            // Stopped may be raised on a background thread; the lock keeps two callbacks from
            // setting filters and starting the watcher at the same time.
            lock (syncobj)
            {
                // Restarts only while the Scan toggle is on and the window is not closing, so
                // ToggleButtonScan_Unchecked and MainWindow_Closing end scanning, while filter
                // handlers only cause a restart.
                if ((viewModel.togglebutton_scan_ischecked) &&
                    (!mainWindowClosing))
                {
                    // Filters are rewritten from the current view model before Start, which is how
                    // name and RSSI changes take effect.
                    advertisementWatcher_set_filters();
                    advertisementWatcher.Start();
                }
            }
        }

        /* +*****************************************************************
         
        Method Name     : advertisementWatcher_set_filters
 
        Description     : Set the advertise scan filter
 
        Input           : $local -

        Output          : none
   
        Returns         : -

        Note            : none
 
        +*****************************************************************/
        private void advertisementWatcher_set_filters()
        {
            // Set device name filter
            if (viewModel.togglebutton_name_ischecked == true)
            {
                // The name filter uses textbox_name_text from the view model; TextBoxName_KeyDown
                // pushes the typed text there first.
                advertisementWatcher.AdvertisementFilter.Advertisement.LocalName = viewModel.textbox_name_text;
            }
            else
            {
                // An empty LocalName is set when the name toggle is off.
                advertisementWatcher.AdvertisementFilter.Advertisement.LocalName = "";
            }

            // Set RSSI range filter
            if (viewModel.togglebutton_rssi_ischecked == true)
            {
                // In-range threshold is the slider value and out-of-range is 5 dB lower, e.g.
                // slider -70 gives -70 in range and -75 out of range.
                advertisementWatcher.SignalStrengthFilter.InRangeThresholdInDBm = (short)(viewModel.slider_rssi_value);
                advertisementWatcher.SignalStrengthFilter.OutOfRangeThresholdInDBm = (short)(viewModel.slider_rssi_value - 5);
                // A device that stays below the out-of-range threshold for this long (30 s) is
                // reported as out of range by the watcher.
                advertisementWatcher.SignalStrengthFilter.OutOfRangeTimeout = TimeSpan.FromMilliseconds(DEF_RSSI_OUTOFRANGE_TIMEOUT);
            }
            else
            {
                // With the RSSI toggle off the thresholds fall to -100 and -105 dBm, the bottom of
                // the slider range.
                advertisementWatcher.SignalStrengthFilter.InRangeThresholdInDBm = DEF_RSSI_THRESHOLD_MIN;
                advertisementWatcher.SignalStrengthFilter.OutOfRangeThresholdInDBm = (short)(DEF_RSSI_THRESHOLD_MIN - 5);
                advertisementWatcher.SignalStrengthFilter.OutOfRangeTimeout = TimeSpan.FromMilliseconds(DEF_RSSI_OUTOFRANGE_TIMEOUT);
            }
        }


        /* +*****************************************************************
         
        Method Name     : AdvertisingDataConstruction
 
        Description     : Construction of advertising data
 
        Input           : $local dataSections -
 
        Output          : none
   
        Returns         : advertisingData - Advertising data

        Note            : none
 
        +*****************************************************************/
        private string AdvertisingDataConstruction(IList<BluetoothLEAdvertisementDataSection> dataSections)
        {
            // Builds one hex string from all sections in order; an empty section list gives "".
            string advertisingData = "";

            foreach (var bleAdvertisementDataSection in dataSections)
            {
                // Each section is written as length, type, data; the length counts the type byte,
                // so 3 data bytes of type 0x09 give "04" "09" then six hex digits.
                advertisingData += String.Format("{0:X2}", bleAdvertisementDataSection.Data.Length + 1);
                advertisingData += String.Format("{0:X2}", bleAdvertisementDataSection.DataType);

                // Use the DataReader to convert to raw bytes to hex string

                Windows.Storage.Streams.DataReader dataReader =
                    Windows.Storage.Streams.DataReader.FromBuffer(bleAdvertisementDataSection.Data);
                // The DataReader reads the section buffer one byte at a time, each appended as two
                // uppercase hex digits.
                for (int j = 0; j < (int)(bleAdvertisementDataSection.Data.Length); j++)
                {
                    advertisingData += String.Format("{0:X2}", dataReader.ReadByte());
                }
            }
            return advertisingData;
        }

        /* +*****************************************************************
         
        Method Name     : FindListViewItem
 
        Description     : Get ListViewScanItem
 
        Input           : $local eventArgs -

        Output          : none
   
        Returns         : ListViewScanItem - ListViewScanItem object

        Note            : none
 
        +*****************************************************************/
        private ListViewScanItem FindListViewItem(BluetoothLEAdvertisementReceivedEventArgs eventArgs)
        {
            // Linear search by the numeric address ul_bda; returns the first match or null.
            foreach (var listViewItem in advDevices)
            {
                if (listViewItem.ul_bda == eventArgs.BluetoothAddress)
                {
                    return listViewItem;
                }
            }
            /* Not found */
            return null;
        }


        /// <summary>
        /// async void so the settings page can be awaited after a failed Start; the Content text
        /// switches the button to a stop label.
        /// </summary>
        private async void ToggleButtonScan_Checked(object sender, RoutedEventArgs e)
        {
            ToggleButtonScan.Content = "   Stop\nScanning";

            // Set filter
            advertisementWatcher_set_filters();

            // advDevices clear
            advDevices.Clear();


            // Start can throw, for example when Bluetooth is unavailable; the error is shown, the
            // toggle is reset and the Bluetooth settings page is opened.
            try
            {
                // Start advertisement
                advertisementWatcher.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(),
                    "Error. (0x" + ex.HResult.ToString("X") + ")");

                // Change check state to off
                ToggleButtonScan.IsChecked = false;

                // Move to setting app
                await Windows.System.Launcher.LaunchUriAsync(new Uri("ms-settings:bluetooth"));
            }
        }

        /// <summary>
        /// Stop raises Stopped; no restart follows as long as togglebutton_scan_ischecked is false
        /// by then.
        /// </summary>
        private void ToggleButtonScan_Unchecked(object sender, RoutedEventArgs e)
        {
            ToggleButtonScan.Content = "Scan";

            // Stop advertisement
            advertisementWatcher.Stop();
        }

        /// <summary>
        /// Each filter handler below clears the list and stops a running scan;
        /// AdvertisementWatcher_Stopped then restarts it with the new filters.
        /// </summary>
        private void ToggleButtonRSSI_Checked(object sender, RoutedEventArgs e)
        {
            if (true == ToggleButtonScan.IsChecked)
            {
                // advDevices clear
                advDevices.Clear();

                // Stop advertisement
                advertisementWatcher.Stop();
            }
        }

        private void ToggleButtonRSSI_Unchecked(object sender, RoutedEventArgs e)
        {
            if (true == ToggleButtonScan.IsChecked)
            {
                // advDevices clear
                advDevices.Clear();

                // Stop advertisement
                advertisementWatcher.Stop();
            }
        }

        /// <summary>
        /// Click has no work of its own; Checked and Unchecked handle the change.
        /// </summary>
        private void ToggleButtonRSSI_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ToggleButtonName_Checked(object sender, RoutedEventArgs e)
        {
            if (true == ToggleButtonScan.IsChecked)
            {
                // advDevices clear
                advDevices.Clear();

                // Stop advertisement
                advertisementWatcher.Stop();
            }
        }

        private void ToggleButtonName_Unchecked(object sender, RoutedEventArgs e)
        {
            if (true == ToggleButtonScan.IsChecked)
            {
                // advDevices clear
                advDevices.Clear();

                // Stop advertisement
                advertisementWatcher.Stop();
            }
        }

        private void ToggleButtonRemoveUnconnectable_Checked(object sender, RoutedEventArgs e)
        {
            if (true == ToggleButtonScan.IsChecked)
            {
                // advDevices clear
                advDevices.Clear();

                // Stop advertisement
                advertisementWatcher.Stop();
            }
        }

        private void ToggleButtonRemoveUnconnectable_Unchecked(object sender, RoutedEventArgs e)
        {
            if (true == ToggleButtonScan.IsChecked)
            {
                // advDevices clear
                advDevices.Clear();

                // Stop advertisement
                advertisementWatcher.Stop();
            }
        }

        private void ToggleButtonRemoveNoname_Unchecked(object sender, RoutedEventArgs e)
        {
            if (true == ToggleButtonScan.IsChecked)
            {
                // advDevices clear
                advDevices.Clear();

                // Stop advertisement
                advertisementWatcher.Stop();
            }
        }

        private void ToggleButtonRemoveNoname_Checked(object sender, RoutedEventArgs e)
        {
            if (true == ToggleButtonScan.IsChecked)
            {
                // advDevices clear
                advDevices.Clear();

                // Stop advertisement
                advertisementWatcher.Stop();
            }
        }

        /// <summary>
        /// The text box mirrors the slider; every slider move while scanning clears the list and
        /// triggers a restart with the new threshold.
        /// </summary>
        private void SliderRSSI_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            /* Sync text box value */
            viewModel.textbox_rssi = e.NewValue.ToString();

            if (true == ToggleButtonScan.IsChecked)
            {
                // advDevices clear
                advDevices.Clear();

                // Stop advertisement
                advertisementWatcher.Stop();
            }
        }

        /// <summary>
        /// Enter applies a typed RSSI: non-numbers are ignored and values outside -100..0 are
        /// clamped, e.g. "-120" becomes "-100" and "5" becomes "0".
        /// </summary>
        private void TextBoxRSSI_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return) || (e.Key == Key.Enter))
            {
                /* Input value check */
                double setInput;
                if (double.TryParse(TextBoxRSSI.Text, out setInput))
                {
                    /* Normal value */
                    if (double.Parse(TextBoxRSSI.Text) > DEF_RSSI_THRESHOLD_MAX)
                    {
                        TextBoxRSSI.Text = "0";
                    }
                    else if (double.Parse(TextBoxRSSI.Text) < DEF_RSSI_THRESHOLD_MIN)
                    {
                        TextBoxRSSI.Text = "-100";
                    }

                    // Setting the slider also raises SliderRSSI_ValueChanged when the value
                    // changes, so the text box and the restart follow from that too.
                    SliderRSSI.Value = double.Parse(TextBoxRSSI.Text);
                    if (true == ToggleButtonScan.IsChecked)
                    {
                        // advDevices clear
                        advDevices.Clear();

                        // Stop advertisement
                        advertisementWatcher.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Enter commits the name filter and, while scanning, triggers a restart with it.
        /// </summary>
        private void TextBoxName_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return) || (e.Key == Key.Enter))
            {
                // Update binding value
                BindingOperations.GetBindingExpression(
                    TextBoxName, TextBox.TextProperty).UpdateSource();

                // The binding source must be updated first, because the Stopped callback reads the
                // name from the view model when it restarts.
                if (true == ToggleButtonScan.IsChecked)
                {
                    // advDevices clear
                    advDevices.Clear();

                    // Stop advertisement
                    advertisementWatcher.Stop();
                }
            }
        }

        /* +*****************************************************************
         
        Method Name     : Button_Connect_Click
 
        Description     : Processing at connection button click
 
        Input           : $local sender -
        Input           : $local e - 
 
        Output          : none
   
        Returns         : -

        Note            : none
 
        +*****************************************************************/
        private void Button_Connect_Click(object sender, RoutedEventArgs e)
        {
            (sender as Button).IsEnabled = false;

            // Clicked from button inside ListViewItem?
            Button button = sender as Button;
            // The button's DataContext is the row's ListViewScanItem, and IndexOf finds that row
            // in advDevices.
            if (button != null)
            {
                /* Check whether there is already a connection */
                bool dev_connect_flag = false;
                // Devices are compared by bda; an existing Services window reconnects instead of a
                // second window being opened.
                foreach (var conDevice in conDevices)
                {
                    if (conDevice.connectedDevice.bda == advDevices[advDevices.IndexOf((ListViewScanItem)button.DataContext)].bda)
                    {
                        conDevice.servicesWindowInstance.Connect(conDevice.connectedDevice);
                        dev_connect_flag = true;
                        break;
                    }
                }

                if (dev_connect_flag == false)
                {
                    // A new Services window is opened for the row, offset 50 down and 200 right
                    // from this window, and recorded in conDevices so the close logic knows a
                    // connection exists.
                    windowServices = new Services(
                        advDevices[advDevices.IndexOf((ListViewScanItem)button.DataContext)]);
                    windowServices.mainWindow = this;
                    windowServices.Top = this.Top + 50;
                    windowServices.Left = this.Left + 200;
                    windowServices.Show();

                    ConnectedDeviceItem tmpConDev = new ConnectedDeviceItem();
                    tmpConDev.servicesWindowInstance = windowServices;
                    tmpConDev.connectedDevice = advDevices[advDevices.IndexOf((ListViewScanItem)button.DataContext)];
                    conDevices.Add(tmpConDev);
                }

                // Remembers the clicked row's index for ConnectedDeviceRemoveTimer_Callback.
                removeItemNum = advDevices.IndexOf((ListViewScanItem)button.DataContext);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread: it stops and disposes the one-shot timer, then removes the
        /// remembered row on the UI thread.
        /// </summary>
        private void ConnectedDeviceRemoveTimer_Callback(Object state)
        {
            // Destroy the timer
            timer.Change(-1, -1);
            timer.Dispose();
            timer = null;

            this.Dispatcher.Invoke(
                () =>
                {
                    // Uses the index saved by Button_Connect_Click, so it removes whatever row
                    // sits at that position when the callback runs.
                    advDevices.Remove(advDevices[removeItemNum]);
                });
        }

        /* +*****************************************************************
         
        Method Name     : ConnectedDeviceItemList_Remove
 
        Description     : Delete device from list of connected devices
 
        Input           : $local string -
 
        Output          : none
   
        Returns         : -

        Note            : none
 
        +*****************************************************************/
        public void ConnectedDeviceItemList_Remove(string bda)
        {
            // Removes the first entry whose device bda matches; an unknown bda leaves the list
            // unchanged.
            foreach (var conDevice in conDevices)
            {
                if (conDevice.connectedDevice.bda == bda)
                {
                    // Returning straight after Remove ends the foreach before it would step over
                    // the changed list.
                    conDevices.Remove(conDevice);
                    return;
                }
            }
        }

        /* +*****************************************************************
         
        Method Name     : ConnectedDeviceItemList_Count
 
        Description     : Get number of connected devices
 
        Input           : none
 
        Output          : none
   
        Returns         : Number of devices connected

        Note            : none
 
        +*****************************************************************/
        public int ConnectedDeviceItemList_Count()
        {
            // LINQ Count over the list, equal to conDevices.Count.
            return conDevices.Count();
        }

        /* +*****************************************************************
         
        Method Name     : AdvertisingDevices_Clear
 
        Description     : Clear advertising devices list
 
        Input           : none
 
        Output          : none
   
        Returns         : -

        Note            : none
 
        +*****************************************************************/
        public void AdvertisingDevices_Clear()
        {
            // Clear the list
            advDevices.Clear();
        }

        /// <summary>
        /// Opens one advertising-data window per device; a second double-click on the same bda does
        /// nothing.
        /// </summary>
        private void ListViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // If any ListViewItem is selected
            if(0 <= this.ListViewScan.SelectedIndex)
            {
                // SelectedIndex maps straight to advDevices because the ListView shows that
                // collection in order.
                ListViewScanItem sel_dev = advDevices[this.ListViewScan.SelectedIndex];
                bool already_opened = false;
                foreach (var subWin in advDataOpenedWindow)
                {
                    if (sel_dev.bda == subWin.bda)
                    {
                        already_opened = true;
                    }
                }

                if(already_opened == false)
                {
                    AdvertisingData advWindow = new AdvertisingData(sel_dev);
                    // Placed just below this window and pulled back so it stays inside the work
                    // area, e.g. a work area 1040 high and a 300 high window cap Top at 740.
                    advWindow.Top = this.Top + this.Height;
                    if (advWindow.Top >= SystemParameters.WorkArea.Height - advWindow.Height)
                    {
                        advWindow.Top = SystemParameters.WorkArea.Height - advWindow.Height;
                    }
                    advWindow.Left = this.Left;
                    if (advWindow.Left >= SystemParameters.WorkArea.Width - advWindow.Width)
                    {
                        advWindow.Left = SystemParameters.WorkArea.Width - advWindow.Width;
                    }
                    advWindow.Show();

                    AdvertisingDataOpenedWindow newWindow = new AdvertisingDataOpenedWindow();
                    newWindow.bda = sel_dev.bda;
                    newWindow.instance = advWindow;
                    advDataOpenedWindow.Add(newWindow);

                    // The window gets the shared list so it can manage its own entry in it.
                    advWindow.advDataOpenedWindowList = advDataOpenedWindow;
                }
            }
        }

        private void LabelName_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Toggling from the label raises the same Checked/Unchecked handlers as clicking the
            // toggle itself.
            ToggleButtonName.IsChecked = !(bool)ToggleButtonName.IsChecked;
        }

        private void LabelRSSI_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ToggleButtonRSSI.IsChecked = !(bool)ToggleButtonRSSI.IsChecked;
        }

        private void LabelRemoveNoname_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ToggleButtonRemoveNoname.IsChecked = !(bool)ToggleButtonRemoveNoname.IsChecked;
        }

        private void LabelRemoveNonconnectable_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ToggleButtonRemoveUnconnectable.IsChecked = !(bool)ToggleButtonRemoveUnconnectable.IsChecked;
        }
    }
}
