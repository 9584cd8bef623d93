/*
 * Connects to one Bluetooth LE device picked from a scan, lists its GATT services, characteristics
 * and descriptors in a list view grouped by service, and opens a Characteristic window for a
 * chosen row. Connect, RefreshService and Disconnect share the device field, the flat row list and
 * three flags. The flags tell the close handler, the Disconnect button and the two device events
 * whether a service walk is still running. The window also drops its maximize button and adds a
 * system-menu item that shows the hidden scan window again, sends closing and disconnect state
 * back to it, and closes it once no device window is left.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Runtime.InteropServices;

using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.Advertisement;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace GATTBrowser
{
    /// <summary>
    /// Services.xaml の相互作用ロジック
    /// </summary>
    public partial class Services : Window
    {
        /// <summary>
        /// Connect sets a local of this type to the stage that failed. Any value other than Success
        /// makes it clear the advertising list and disconnect.
        /// </summary>
        public enum ConnectionProcessStatus : int
        {
            Success,
            PreprocessingError,     // Error: FromBluetoothAddressAsync or add BluetoothLEDevice event
            ServiceError,           // Error: GetGattServicesAsync
            CharacteristicError,    // Error: GetCharacteristicsAsync
            CCCDError               // Error: GetDescriptorsAsync
        }

        /// <summary>
        /// Also the window's DataContext. Its button_refresh_service_isenabled flag is what
        /// ButtonRefreshService_Click checks before refreshing.
        /// </summary>
        private ViewModelService viewModel;
        
        /// <summary>
        /// Used to show the scan window again, to update its connected-device list and to close it.
        /// Connect reads it only after its first await, so it can be assigned after the constructor
        /// returns.
        /// </summary>
        public MainWindow mainWindow { get; set; }
        
        
        /// <summary>
        /// Serves as the connection state. It is non-null from a successful
        /// FromBluetoothAddressAsync until Disconnect disposes it and sets it back to null. Several
        /// handlers branch on it.
        /// </summary>
        BluetoothLEDevice bluetoothLeConnectedDevice = null;
        GattDeviceService gattPrimaryService = null; 
        GattCharacteristic gattPrimaryCharacteristic = null;

        /// <summary>
        /// The scan entry given to the constructor. The Connect button reuses it to reconnect,
        /// RefreshService copies its name and address into rows, and its bda identifies this window
        /// in the main window's connected list.
        /// </summary>
        ListViewScanItem connectionDevice;

        // CollectionView to manage grouping attribute
        System.Windows.Data.CollectionView view = null;
        /// <summary>
        /// Flat source of the list view. Each service row is followed by its characteristic rows,
        /// and each characteristic row is followed by its descriptor rows. All rows carry the
        /// service's name for grouping.
        /// </summary>
        List<ServiceListItem> serviceList = new List<ServiceListItem>();
        /// <summary>
        /// One entry per Characteristic window opened from this window, with the row index it was
        /// opened for. Button_Open_Click looks entries up here, and CharacteristicWindow_Closing
        /// closes and forgets all of them.
        /// </summary>
        List<CharacteristicOpenedWindow> characteristicOpenedWindow = new List<CharacteristicOpenedWindow>();
        /// <summary>
        /// Turns GATT UUIDs into display names. The "Service Changed" check in Connect and
        /// RefreshService depends on its output.
        /// </summary>
        Utility util = new Utility();

        // GATT Device Services Characteristic
        public Characteristic characteristicWindow;

        #region "Intialize function"
        #region Native method declarations
        /// <summary>
        /// Win32 user32 calls used to edit the window style and to add an item to the window's
        /// system menu.
        /// </summary>
        [DllImport("user32.dll")]
        private extern static int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private extern static int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        private extern static IntPtr GetSystemMenu(IntPtr hWnd, int bRevert);

        [DllImport("user32.dll")]
        private extern static int AppendMenu(IntPtr hMenu, int Flagsw, int IDNewItem, string lpNewItem);
        #endregion

        // GetWindowLong function
        private const int GWL_STYLE = -16;

        // Window Styles
        private const int WS_SYSMENU = 0x00080000;   // Title bar, create with a system menu box in the title bar
        private const int WS_MAXIMIZEBOX = 0x00010000;   // Create with a maximize button
        private const int WS_MINIMIZEBOX = 0x00020000;   // Create with a minimize button box

        /// <summary>
        /// Kept from OnSourceInitialized. Its message hook receives the command of the added
        /// system-menu item.
        /// </summary>
        private System.Windows.Interop.HwndSource hwndSource;

        // SystemCommands
        private const int WM_SYSCOMMAND = 0x112;

        /// <summary>
        /// Passed to AppendMenu to put a divider line before the added item.
        /// </summary>
        private const int MF_SEPARATOR = 0x00000800;

        /// <summary>
        /// Command ID given to the added system-menu item. The hook compares WM_SYSCOMMAND's wParam
        /// with it.
        /// </summary>
        private const int TEST_MENU = 100;


        /// <summary>
        /// Runs once the Win32 handle exists, which GetWindowLong and SetWindowLong need. Only the
        /// maximize bit is cleared, so the other style bits read back are written unchanged. After
        /// that, the message hook is registered.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // ウィンドウのハンドルを取得
            IntPtr hWnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            // GetWindowLongを使ってウィンドウのスタイルを取得
            int style = GetWindowLong(hWnd, GWL_STYLE);
            // 最大化ボタン
            style &= ~WS_MAXIMIZEBOX;
            // SetWindowLongを使ってスタイルを設定することで、最大化ボタンを消す
            SetWindowLong(hWnd, GWL_STYLE, style);

            // Gets the HwndSource only for a window that has a Win32 handle. The null check skips
            // the hook otherwise.
            hwndSource = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
            if (hwndSource != null)
            {
                hwndSource.AddHook(hwndSourceHook);
            }
        }

        /// <summary>
        /// With bRevert 0, GetSystemMenu returns the window's own menu for changes. A separator and
        /// one item with ID TEST_MENU are appended to it.
        /// </summary>
        private void Window1_Loaded(object sender, RoutedEventArgs e)
        {
            IntPtr hMenu = GetSystemMenu(new System.Windows.Interop.WindowInteropHelper(this).Handle, 0);

            AppendMenu(hMenu, MF_SEPARATOR, 0, null);
            AppendMenu(hMenu, 0x00000000, TEST_MENU, "Show scan window.");
        }

        /// <summary>
        /// Reacts only to WM_SYSCOMMAND carrying TEST_MENU. It never sets handled and always
        /// returns zero, so every message, including that one, still reaches default processing.
        /// </summary>
        private IntPtr hwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_SYSCOMMAND)
            {
                if (wParam.ToInt32() == TEST_MENU)
                {
                    // Only a hidden scan window is shown. A minimized or already visible one is
                    // left as it is.
                    if (System.Windows.Visibility.Hidden == mainWindow.Visibility)
                    {
                        mainWindow.Show();
                    }
                }
            }

            return IntPtr.Zero;
        }
        #endregion
        /// <summary>
        /// Fills the header from the scan entry and binds the list, then starts Connect without
        /// awaiting it. The window therefore appears while the connection is still being made, with
        /// the Disconnect button off until Connect turns it on.
        /// </summary>
        public Services(ListViewScanItem advDevice)
        {
            InitializeComponent();

            //  Register window event
            this.Loaded += Window1_Loaded;

            viewModel = new ViewModelService();
            DataContext = viewModel;

            ButtonDisconnect.IsEnabled = false;

            TextBlockLocalName.Text = advDevice.name;

            ListViewServices.ItemsSource = serviceList;

            // Appends the device name to the title that is already set.
            ServicesWindow.Title += " [" + advDevice.name + "]";

            TextBlockBDAddress.Text = advDevice.bda;

            connectionDevice = advDevice;

            Connect(connectionDevice);
            
        }
        


        #region "Window event"
        /// <summary>
        /// Refuses to close while a device object exists and its services are still being walked.
        /// Otherwise it closes the Characteristic windows and leaves the main window's connected
        /// list. It then disconnects, and it closes a hidden main window when no connected device
        /// remains.
        /// </summary>
        protected virtual void ServicesWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // GATT device is searching for services
            if (isSearchedServices == false && bluetoothLeConnectedDevice != null)
            {
                e.Cancel = true;
                return;
            }

            // Close characteristics windows
            CharacteristicWindow_Closing();

            // Removal must come before the count check below, or this device would still be
            // counted.
            mainWindow.ConnectedDeviceItemList_Remove(connectionDevice.bda);

            Disconnect();

            if (System.Windows.Visibility.Hidden == mainWindow.Visibility)
            {
                if (mainWindow.ConnectedDeviceItemList_Count() == 0)
                {
                    mainWindow.Close();
                }
            }
        }

        /// <summary>
        /// Close characteristics windows
        /// </summary>
        private void CharacteristicWindow_Closing()
        {
            // Dispatcher.Invoke runs the body on the UI thread. When called from the UI thread, as
            // from the Bluetooth event handler's own Invoke, it runs at once.
            this.Dispatcher.Invoke(() =>
            {
                foreach(CharacteristicOpenedWindow item in characteristicOpenedWindow)
                {
                    // The flag is set before each Close call, so it is already true while that
                    // window is closing.
                    item.instance.isClosedfromServicesWindow = true;
                    item.instance.Close();
                }
                // Emptied so that row indexes from an older list can no longer match.
                characteristicOpenedWindow.Clear();
            });
        }
        #endregion

        #region "Button event"
        /// <summary>
        /// Each row's button has that row's ServiceListItem as DataContext. An existing window for
        /// the row is shown again if hidden and left alone if visible. Otherwise a new
        /// Characteristic window is opened for the row and recorded.
        /// </summary>
        private void Button_Open_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            if (b != null)
            {
                // Proceeds while a device object exists, or while the Disconnect button is off, as
                // it is during Connect.
                if (bluetoothLeConnectedDevice != null || ButtonDisconnect.IsEnabled==false)
                {
                    bool isFoundHitChar = false;
                    foreach (CharacteristicOpenedWindow item in characteristicOpenedWindow)
                    {
                        // Open detail windows are matched by their position in serviceList, not by
                        // the item itself. A refresh or a disconnect closes them before the list
                        // changes, so a stored index always refers to its own row.
                        if (item.index == serviceList.IndexOf((ServiceListItem)b.DataContext))
                        {
                            isFoundHitChar = true;

                            if (System.Windows.Visibility.Hidden != item.instance.Visibility)
                            {
                                break;
                            }
                            else
                            {
                                item.instance.Show();
                                break;
                            }
                        }
                    }

                    if (isFoundHitChar == false)
                    {
                        // Open Characteristic window
                        this.characteristicWindow = new Characteristic(serviceList[serviceList.IndexOf((ServiceListItem)b.DataContext)]);
                        characteristicWindow.Top = this.Top;
                        // Keeps the bottom edge inside the work area. For example, with a work
                        // area height of 1040, a window height of 400 and this window's Top at
                        // 800, the limit is 640, so Top becomes 640.
                        if (characteristicWindow.Top >= SystemParameters.WorkArea.Height - characteristicWindow.Height)
                        {
                            characteristicWindow.Top = SystemParameters.WorkArea.Height - characteristicWindow.Height;
                        }

                        // Places the new window 10 units before this window's right edge,
                        // overlapping it slightly. With Left 100 and Width 500 it starts at 590.
                        // With a work area width of 1920 and a window width of 600, anything from
                        // 1320 on is pulled back to 1320.
                        characteristicWindow.Left = this.Left + this.Width - 10;
                        if (characteristicWindow.Left >= SystemParameters.WorkArea.Width - characteristicWindow.Width)
                        {
                            characteristicWindow.Left = SystemParameters.WorkArea.Width - characteristicWindow.Width;
                        }

                        characteristicWindow.Show();

                        CharacteristicOpenedWindow wnd = new CharacteristicOpenedWindow();
                        wnd.index = serviceList.IndexOf((ServiceListItem)b.DataContext);
                        wnd.instance = characteristicWindow;

                       
                        characteristicOpenedWindow.Add(wnd);
                    }
                }
            }
        }


        /// <summary>
        /// The same button is Disconnect or Connect, depending on its Content. It is turned off
        /// first so repeated clicks do nothing. With a device it disconnects, unless services are
        /// still being walked, in which case it turns itself back on and returns. Without a device
        /// it reconnects using the stored scan entry.
        /// </summary>
        private void ButtonDisconnect_Click(object sender, RoutedEventArgs e)
        {
            ButtonDisconnect.IsEnabled = false;
            if (bluetoothLeConnectedDevice != null)
            {
                // GATT device is searching for services
                if (isSearchedServices == false)
                {
                    ButtonDisconnect.IsEnabled = true;
                    return;
                }

                viewModel.button_refresh_service_isenabled = false;
                this.Dispatcher.Invoke(() =>
                {
                    this.ButtonRefreshService.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                });

                this.TextBlockStatus.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                this.TextBlockStatus.Text = "Disconnecting...";

                Disconnect();

                return;
            }
            if (view!=null)
            {
                view.GroupDescriptions.Clear();
            }

            Connect(connectionDevice);
        }
        #endregion




        #region "Application procedure"
        /// <summary>
        /// Runs as async void, so callers continue at its first await. It resets the flags and
        /// list, gets the device from its address, then walks services, characteristics and
        /// descriptors in order, all uncached. Each call is awaited, so rows are added in tree
        /// order. The device events are subscribed only once the service query succeeds.
        /// </summary>
        public async void Connect(ListViewScanItem advDevice)
        {
            // Preprocessing
            ConnectionProcessStatus ret = ConnectionProcessStatus.Success;

            isConnectProcessing = true;     // 接続後に、デバイスの検索を確実に1回だけ実行するためのフラグ
            isSearchedServices = false;
            serviceList.Clear();
            if (view != null)
            {
                view.GroupDescriptions.Clear();
            }
            this.TextBlockStatus.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            // Connecting
            this.TextBlockStatus.Text = "Connecting...";
            ButtonDisconnect.IsEnabled = false;
            viewModel.button_refresh_service_isenabled = false;
            this.ButtonRefreshService.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);

            // Returns null when no device can be opened for the address, which leads to the early
            // return below.
            bluetoothLeConnectedDevice = await BluetoothLEDevice.FromBluetoothAddressAsync(advDevice.ul_bda);

            // Disconnect does nothing here because the device field is null. This branch therefore
            // sets the disconnected status and button state itself, and sets the flags so the
            // window can close.
            if (bluetoothLeConnectedDevice == null)
            {
                ret = ConnectionProcessStatus.PreprocessingError;

                isSearchedServices = true;
                isConnectProcessing = false;
                // Clear list
                mainWindow.AdvertisingDevices_Clear();
                Disconnect();

                this.TextBlockStatus.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                this.TextBlockStatus.Text = "Disconnected.";
                ButtonDisconnect.Content = "Connect";
                ButtonDisconnect.IsEnabled = true;
                ButtonDisconnect.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
               
                return;
            }


            // Reset only once a device object exists, so that the next Disconnect carries out its
            // teardown.
            isDisconnectProcessed = false;

            try
            {
                // Once Serivce information get, Bluetooth device will be accessed by the system.
                // BluetoothCacheMode.Cached might causes Unreachable error.
                // Use BluetoothCacheMode.Uncached instead.
                GattDeviceServicesResult result = await bluetoothLeConnectedDevice.GetGattServicesAsync(BluetoothCacheMode.Uncached);
                if (result.Status == GattCommunicationStatus.Success)
                {
                    mainWindow.AdvertisingDevices_Clear();

                    // You can register Bluetooth device event, after BluetoothLEDevice instance gotton 
                    bluetoothLeConnectedDevice.ConnectionStatusChanged += ConnectionStatusChanged;
                    bluetoothLeConnectedDevice.GattServicesChanged += GattServicesChanged;

                    var services = result.Services;
                    foreach (var serv in services)
                    {
                        ServiceListItem item = new ServiceListItem();
                        // Characteristic and descriptor rows copy this name, so grouping places
                        // them under their service.
                        item.ServiceGroupName = util.GATT_UUID2String(serv.Uuid);
                        item.Name = item.ServiceGroupName;
                        item.Uuid = serv.Uuid;
                        item.AttributeHandle = serv.AttributeHandle;
                        item.service = serv;
                        item.type = ServiceListItemType.Service;
                        serviceList.Add(item);

                        var result2 = await serv.GetCharacteristicsAsync(BluetoothCacheMode.Uncached);
                        if (result2.Status == GattCommunicationStatus.Success)
                        {
                            var characteristics = result2.Characteristics;
                            foreach (var chara in characteristics)
                            {
                                ServiceListItem item2 = new ServiceListItem();
                                item2.ServiceGroupName = item.ServiceGroupName;
                                item2.Name = util.GATT_UUID2String(chara.Uuid);
                                item2.Uuid = chara.Uuid;
                                item2.Properties = chara.CharacteristicProperties;
                                item2.str_Property = GATT_Property2String(chara.CharacteristicProperties);
                                item2.AttributeHandle = chara.AttributeHandle;
                                item2.characteristic = chara;
                                item2.type = ServiceListItemType.Characteristic;
                                if ("Service Changed" == item2.Name)
                                {
                                    item2.type = ServiceListItemType.ServiceChanged;
                                }
                                item2.LocalName = advDevice.name;
                                item2.Bda = advDevice.bda;
                                serviceList.Add(item2);

                                // Only the descriptor's name, UUID and handle are kept in its row;
                                // the descriptor object is not stored.
                                var result3 = await chara.GetDescriptorsAsync(BluetoothCacheMode.Uncached);
                                if (result3.Status == GattCommunicationStatus.Success)
                                {
                                    var descriptors = result3.Descriptors;
                                    foreach (var desc in descriptors)
                                    {
                                        ServiceListItem item3 = new ServiceListItem();
                                        item3.ServiceGroupName = item.ServiceGroupName;
                                        item3.Name = util.GATT_UUID2String(desc.Uuid);
                                        item3.Uuid = desc.Uuid;
                                        item3.str_Property = "-";
                                        item3.AttributeHandle = desc.AttributeHandle;
                                        item3.type = ServiceListItemType.Descriptor;
                                        serviceList.Add(item3);
                                    }
                                }
                                else
                                {
                                    // Leaves only the characteristic loop. The rest of this
                                    // service's characteristics are skipped, but the remaining
                                    // services are still walked, and ret keeps CCCDError.
                                    ret = ConnectionProcessStatus.CCCDError;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Leaves the service loop, so no further services are added.
                            ret = ConnectionProcessStatus.CharacteristicError;
                            break;
                        }
                    }

                    // Chracteristics and Descriptorは、Services毎にまとめて表示
                    view = (CollectionView)CollectionViewSource.GetDefaultView(ListViewServices.ItemsSource);
                    // Adding the grouping to the default view of the filled list is what shows the
                    // rows grouped by service.
                    PropertyGroupDescription groupDescription = new PropertyGroupDescription("ServiceGroupName");
                    view.GroupDescriptions.Add(groupDescription);

                    this.TextBlockStatus.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue);
                    this.TextBlockStatus.Text = "Connected.";
                    ButtonDisconnect.Content = "Disconnect";
                    ButtonDisconnect.IsEnabled = true;
                    ButtonDisconnect.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(147, 253, 253));
                }
                else
                {
                    ret = ConnectionProcessStatus.ServiceError;
                }

                // Characteristic and descriptor failures still go through the grouping and the
                // "Connected." status above before Disconnect ends them "Disconnected.".
                if (ret != ConnectionProcessStatus.Success)
                {
                    mainWindow.AdvertisingDevices_Clear();
                    Disconnect();
                }
            }
            catch (Exception ex)
            {
                mainWindow.AdvertisingDevices_Clear();
                Disconnect();
                MessageBox.Show(ex.Message.ToString(), "Error. (0x" + ex.HResult.ToString("X") + ")");
            }
            finally
            {
                // Enable flag for refresh button.
                isSearchedServices = true;
                isConnectProcessing = false;
            }

        }

        /// <summary>
        /// False while Connect or RefreshService is walking services. The close handler and
        /// Disconnect button wait while it is false, and GattServicesChanged ignores events.
        /// </summary>
        private bool isSearchedServices = false;
        /// <summary>
        /// True only during Connect. Both device event handlers ignore events while it is set.
        /// </summary>
        private bool isConnectProcessing = false;
        /// <summary>
        /// Makes Disconnect's teardown run once per connection. Connect clears it after getting a
        /// device.
        /// </summary>
        private bool isDisconnectProcessed = false;


        /// <summary>
        /// 切断処理
        /// </summary>
        private void Disconnect()
        {
            // Does nothing without a device or once teardown has run. The rows stay in the list
            // after teardown, and the next Connect clears them.
            if (bluetoothLeConnectedDevice != null)
            {
                if (isDisconnectProcessed == false)
                {
                    // Characteristic windows close before the services they use are released.
                    CharacteristicWindow_Closing();

                    foreach (ServiceListItem item in serviceList)
                    {
                        // Only service rows hold a GattDeviceService object. Characteristic rows
                        // are not disposed separately.
                        if (item.type == ServiceListItemType.Service)
                        {
                            item.service.Dispose();
                        }
                    }

                    isDisconnectProcessed = true;

                    bluetoothLeConnectedDevice.Dispose();
                    // Every way a connection ends, from the Disconnect button, an error while
                    // connecting or the device going away, leaves the window disconnected.
                    bluetoothLeConnectedDevice = null;
                    this.TextBlockStatus.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                    this.TextBlockStatus.Text = "Disconnected.";
                    ButtonDisconnect.Content = "Connect";
                    ButtonDisconnect.IsEnabled = true;
                    ButtonDisconnect.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                }
            }
        }

        #endregion

        #region "Bluetooth device event procedure"
        /// <summary>
        /// This runs on a Bluetooth event thread. When the device of the current connection goes
        /// away, the window ends disconnected. A drop while the services are being walked is left
        /// to Connect, whose failing GATT calls end it the same way.
        /// </summary>
        private void ConnectionStatusChanged(BluetoothLEDevice sender, Object e)
        {
            this.Dispatcher.Invoke(() =>
            {
                // Checked inside Invoke, so the device field and flags are read on the UI thread.
                // Events from a device object other than the current one, events during Connect,
                // and any status other than Disconnected are ignored.
                if (sender != bluetoothLeConnectedDevice || isConnectProcessing == true ||
                    sender.ConnectionStatus != BluetoothConnectionStatus.Disconnected)
                {
                    return;
                }

                Disconnect();

                // No device remains to refresh, so the refresh button is turned off as well.
                viewModel.button_refresh_service_isenabled = false;
                this.ButtonRefreshService.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            });
        }

        /// <summary>
        /// Lights the refresh button when the device reports changed services while connected and
        /// idle. The flags are read and the view-model property is set on the event thread; only
        /// the brush change goes through the dispatcher.
        /// </summary>
        private void GattServicesChanged(BluetoothLEDevice sender, Object e)
        {
            if (sender.ConnectionStatus == BluetoothConnectionStatus.Disconnected)
            {
                return;
            }

            // Scan後に表示した時に、接続後に実施されている時があるので、それを無視する
            if (isSearchedServices == false)
            {
                return;
            }
            else
            {
                // During Connect the services are being read anyway, so no refresh is offered.
                if (isConnectProcessing == true)
                {
                    return;
                }
            }

            viewModel.button_refresh_service_isenabled = true;
            this.Dispatcher.Invoke(() =>
            {
                this.ButtonRefreshService.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(147, 253, 253));
            });
        }
        #endregion

        #region "ListView procedure"
        private void ListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // No procedure
        }
        #endregion

        #region "Utility function"
        /// <summary>
        /// Builds a comma-separated list of flag names for the lowest ten bits, in ascending bit
        /// order, using the names of GattCharacteristicProperties.
        /// </summary>
        private string GATT_Property2String(GattCharacteristicProperties prop)
        {
            string s = "";

            // GattCharacteristicProperties is Uint32, but interger is 16 bit long
            ushort uprop = (ushort)prop;

            // Compares the full value, before any bit is tested.
            if (prop == GattCharacteristicProperties.None)
            {
                return "None";
            }
            else
            {

                //Reference: https://msdn.microsoft.com/library/windows/apps/windows.devices.bluetooth.genericattributeprofile.gattcharacteristicproperties.aspx
                if ((uprop & 0x01) != 0)
                {
                    s += "Broadcast, ";
                }
                if ((uprop & 0x02) != 0)
                {
                    s += "Read, ";
                }
                if ((uprop & 0x04) != 0)
                {
                    s += "WriteWithoutResponse, ";
                }
                if ((uprop & 0x08) != 0)
                {
                    s += "Write, ";
                }
                if ((uprop & 0x10) != 0)
                {
                    s += "Notify, ";
                }
                if ((uprop & 0x20) != 0)
                {
                    s += "Indicate, ";
                }
                if ((uprop & 0x40) != 0)
                {
                    s += "AuthenticatedSignedWrites, ";
                }
                if ((uprop & 0x80) != 0)
                {
                    s += "ExtendedProperties, ";
                }
                if ((uprop & 0x100) != 0)
                {
                    s += "ReliableWrites, ";
                }
                if ((uprop & 0x200) != 0)
                {
                    s += "WritableAuxiliaries, ";
                }
            }


            // Drops the trailing ", " after the last flag name. "None" has returned above, and
            // every other value adds at least one flag name.
            // For example, Read plus Notify (0x12) builds "Read, Notify, " and returns "Read,
            // Notify".
            return s.Substring(0, s.Length - 2);
        }
        #endregion


        // GATT Services Refresh. Connection will be cutted off once.
        private void ButtonRefreshService_Click(object sender, RoutedEventArgs e)
        {
            if (viewModel.button_refresh_service_isenabled == false)
            {
                return;
            }

            viewModel.button_refresh_service_isenabled = false;
            RefreshService();
            
            this.Dispatcher.Invoke(() =>
            {
                this.ButtonRefreshService.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            });
        }

        /// <summary>
        /// Unlike Connect, it does not set isConnectProcessing. It does not resubscribe the device
        /// events, which stay on the same device object. It does not change the status text, and on
        /// a failed status it just stops. Characteristics and descriptors are read with the default
        /// cache mode.
        /// </summary>
        private async void RefreshService()
        {
            // RefreshService reuses the current device without reconnecting. The list is cleared
            // only if a grouped view already exists, otherwise new items would be added after the
            // old ones. Characteristic windows are closed first, as their rows go away, and the old
            // services are released before the new ones are fetched.
            isSearchedServices = false;
            CharacteristicWindow_Closing();
            if (view != null)
            {
                foreach (ServiceListItem item in serviceList)
                {
                    if (item.type == ServiceListItemType.Service)
                    {
                        item.service.Dispose();
                    }
                }
                serviceList.Clear();
                view.GroupDescriptions.Clear();
            }

            try
            {
                // Once Serivce information get, Bluetooth device will be accessed by the system.
                // BluetoothCacheMode.Cached might causes Unreachable error.
                GattDeviceServicesResult result = await bluetoothLeConnectedDevice.GetGattServicesAsync(BluetoothCacheMode.Uncached);
                if (result.Status == GattCommunicationStatus.Success)
                {
                    var services = result.Services;
                    foreach (var serv in services)
                    {
                        ServiceListItem item = new ServiceListItem();
                        item.ServiceGroupName = util.GATT_UUID2String(serv.Uuid);
                        item.Name = item.ServiceGroupName;
                        item.Uuid = serv.Uuid;
                        item.AttributeHandle = serv.AttributeHandle;
                        item.service = serv;
                        item.type = ServiceListItemType.Service;
                        serviceList.Add(item);

                        var result2 = await serv.GetCharacteristicsAsync();
                        if (result2.Status == GattCommunicationStatus.Success)
                        {
                            var characteristics = result2.Characteristics;
                            foreach (var chara in characteristics)
                            {
                                ServiceListItem item2 = new ServiceListItem();
                                item2.ServiceGroupName = item.ServiceGroupName;
                                item2.Name = util.GATT_UUID2String(chara.Uuid);
                                item2.Uuid = chara.Uuid;
                                item2.Properties = chara.CharacteristicProperties;
                                item2.str_Property = GATT_Property2String(chara.CharacteristicProperties);
                                item2.AttributeHandle = chara.AttributeHandle;
                                item2.characteristic = chara;
                                item2.type = ServiceListItemType.Characteristic;
                                if ("Service Changed" == item2.Name)
                                {
                                    item2.type = ServiceListItemType.ServiceChanged;
                                }
                                item2.LocalName = connectionDevice.name;
                                item2.Bda = connectionDevice.bda;
                                serviceList.Add(item2);

                                var result3 = await chara.GetDescriptorsAsync();
                                if (result3.Status == GattCommunicationStatus.Success)
                                {
                                    var descriptors = result3.Descriptors;
                                    foreach (var desc in descriptors)
                                    {
                                        ServiceListItem item3 = new ServiceListItem();
                                        item3.ServiceGroupName = item.ServiceGroupName;
                                        item3.Name = util.GATT_UUID2String(desc.Uuid);
                                        item3.Uuid = desc.Uuid;
                                        item3.str_Property = "-";
                                        item3.AttributeHandle = desc.AttributeHandle;
                                        item3.type = ServiceListItemType.Descriptor;
                                        serviceList.Add(item3);
                                    }
                                }
                                else
                                {
                                    // Leaves only this service's characteristic loop. The
                                    // remaining services are still walked.
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Stops the service walk. The rows added so far are kept and grouped
                            // below.
                            break;
                        }
                    }

                    // Chracteristics and Descriptorは、Services毎にまとめて表示
                    view = (CollectionView)CollectionViewSource.GetDefaultView(ListViewServices.ItemsSource);
                    PropertyGroupDescription groupDescription = new PropertyGroupDescription("ServiceGroupName");
                    view.GroupDescriptions.Add(groupDescription);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Error. (0x" + ex.HResult.ToString("X") + ")");
            }
            finally
            {
                // Unblocks closing and the Disconnect button. The refresh button stays off until
                // the next services-changed event.
                isSearchedServices = true;
            }

        }
    }
}
