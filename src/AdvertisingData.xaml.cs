/*
 * Builds a window that lists the advertising and scan response data of one scanned Bluetooth LE
 * device, one row per data structure. The constructor takes a hex string for each payload from the
 * scan item, turns it into bytes, splits it into length/type/value structures and fills
 * advDataList, which is bound to the list view. AdvDataType_Analysis names each type byte, and
 * AdvData_Analysis sends the value bytes to a decoder for that type or shows "-" when there is
 * none. Each window also adds an item to its system menu that closes every window in
 * advDataOpenedWindowList. A per-window flag stops those windows from removing their own entries
 * from that list while it is being walked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Interop;

namespace GATTBrowser
{
    /// <summary>
    ///AdvertisingData.xaml の相互作用ロジック
    /// </summary>
    public partial class AdvertisingData : Window
    {
        /// <summary>
        /// Set to true by whichever window handles the "close all" menu command, just before it
        /// closes this window, so that AdvertisingDataWindow_Closing leaves the shared list alone.
        /// </summary>
        bool isAdvDataWinClosing = false;
        /// <summary>
        /// Device address copied from the scan item. The Closing handler compares it with each list
        /// entry's bda to find this window's entry.
        /// </summary>
        string advDataWinBDA = "";
        /// <summary>
        /// Kept from OnSourceInitialized. The message hook is attached through it.
        /// </summary>
        HwndSource hwndSource;

        /// <summary>
        /// Win32 message sent when a system menu item is chosen. The item's ID arrives in wParam.
        /// </summary>
        const int WM_SYSCOMMAND = 0x112;
        /// <summary>
        /// AppendMenu flag that adds a separator line instead of a text item.
        /// </summary>
        const int MF_SEPARATOR = 0x800;
        /// <summary>
        /// Command ID given to the added system menu item. hwndSourceHook compares wParam with it.
        /// </summary>
        const int TEST_MENU = 100;
        
        /// <summary>
        /// With bRevert set to 0, GetSystemMenu returns the window's own copy of the system menu,
        /// which can be changed.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, int bRevert);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int AppendMenu(
        IntPtr hMenu, int Flagsw, int IDNewItem, string lpNewItem);

        /// <summary>
        /// Assigned from outside the window. Entries are read for their bda and instance when
        /// windows are closed.
        /// </summary>
        public List<AdvertisingDataOpenedWindow> advDataOpenedWindowList { get; set; }
        /// <summary>
        /// When true, closing this window does not remove its entry from advDataOpenedWindowList.
        /// The code that sets it is responsible for the list.
        /// </summary>
        public bool isAdvDataWinClosing_fromMainWindow { get; set; } = false;

        /// <summary>
        /// Filled by AdvertisingDataAnalysis in payload order, advertising data first and then scan
        /// response data. It becomes the list view's ItemsSource.
        /// </summary>
        public ObservableCollection<ListBoxAdvDataItem> advDataList = new ObservableCollection<ListBoxAdvDataItem>();
        /// <summary>
        /// The array index is the bit position in the Flags byte: index 0 is bit 0.
        /// AdvData_Flags_Analysis reads only these five bits.
        /// </summary>
        string[] AdvFlags = { "LE Limited Discoverable Mode",
                               "LE General Discoverable Mode",
                               "BR/EDR Not Supported",
                               "Simultaneous LE and BR/EDR to Same Device Capable (Controller)",
                               "Previously Used" };

        /// <summary>
        /// ウィンドウがロード時に実行
        /// </summary>
        private void Window1_Loaded(object sender, RoutedEventArgs e)
        {
            // The window handle exists by the time Loaded fires, so the menu can be changed here
            // and not in the constructor.
            IntPtr sysMenuHandle = GetSystemMenu(new WindowInteropHelper(this).Handle, 0);
            // Flags are MF_SEPARATOR, so the ID and text arguments are ignored.
            AppendMenu(sysMenuHandle, MF_SEPARATOR, 0, null);
            // Flags 0 makes a plain text item. Choosing it sends WM_SYSCOMMAND with wParam equal
            // to TEST_MENU.
            AppendMenu(sysMenuHandle, 0, TEST_MENU, "Close all advertising data windows.");
        }

        /// <summary>
        /// HwndSource 初期化時に実行
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // The base call raises SourceInitialized. After that, PresentationSource can return
            // the HwndSource for this window.
            base.OnSourceInitialized(e);
            hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            if (hwndSource != null)
            {
                // From here on, every Win32 message sent to this window passes through
                // hwndSourceHook.
                hwndSource.AddHook(new HwndSourceHook(this.hwndSourceHook));
            }
        }

        /// <summary>
        /// HwndSourceのイベントハンドラに登録する
        /// 右クリックしてシステムメニューが出た時に実行される
        /// </summary>
        private IntPtr hwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only system menu commands matter. Every other message goes past the hook unchanged.
            if (msg == WM_SYSCOMMAND)
            {
                // Matches the item added in Window1_Loaded. Built-in commands such as move or
                // close have other IDs and are ignored.
                if (wParam.ToInt32() == TEST_MENU)
                {
                    // Closes every window in the list, including the one whose menu was used if it
                    // is in the list.
                    foreach (var eachWindow in advDataOpenedWindowList)
                    {
                        // Setting the flag before Close makes that window's Closing handler skip
                        // removing its entry. Removing it would change the list while this foreach
                        // is still walking it, and the enumerator would throw.
                        eachWindow.instance.isAdvDataWinClosing = true;
                        eachWindow.instance.Close();
                    }
                    // The entries are cleared in one step here, in place of each window removing
                    // its own.
                    advDataOpenedWindowList.Clear();
                }
            }
            // handled is never set, so default processing still runs for every message, including
            // WM_SYSCOMMAND.
            return IntPtr.Zero;
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AdvertisingData(ListViewScanItem item)
        {
            // InitializeComponent must run first, because it creates AdvertisingDataWindow and
            // ListViewAdvData, which the next lines use.
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(this.Window1_Loaded);

            // Adds the device name and address to the title already set in the window markup. For
            // example, " [Sensor : 001122334455]" is added to that title.
            AdvertisingDataWindow.Title += " [" + item.name + " : " + item.bda + "]";
            // The device address is the key used to find this window's entry in
            // advDataOpenedWindowList when the window closes.
            this.advDataWinBDA = item.bda;
            // All parsing runs once, here in the constructor. The list does not refresh if the
            // scan item changes later.
            AdvertisingDataAnalysis(item);
        }

        /// <summary>
        /// ウィンドウが閉じる際に実行
        /// </summary>
        protected virtual void AdvertisingDataWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Removal runs only when the window is closed alone. When the "close all" command or
            // the main window closes it, those callers take care of the list.
            if (!isAdvDataWinClosing && (!isAdvDataWinClosing_fromMainWindow))
            {
                for (int i = 0; i < advDataOpenedWindowList.Count; i++)
                {
                    if (advDataOpenedWindowList[i].bda == this.advDataWinBDA)
                    {
                        advDataOpenedWindowList.Remove(advDataOpenedWindowList[i]);
                    }
                }
            }
        }

        /// <summary>
        /// アドバタイズデータを解析して、画面に表示
        /// </summary>
        private void AdvertisingDataAnalysis(ListViewScanItem item)
        {
            //Advertising Dataを解析
            if(item.adv_data != null)
            { 
                // Turns the hex text into bytes, two characters per byte. A null payload skips
                // this whole block, so a device with only scan response data still gets rows.
                byte[] data = StringToBytes(item.adv_data);

                // Each structure is [length][type][length-1 value bytes], and the length byte
                // counts the type byte plus the value. For example, 02 01 06 05 09 41 42 43 44
                // gives a Flags row with value 06 and a Complete Local Name row with value
                // 41424344.
                for (int i = 0; i < data.Length; i++)
                {
                    ListBoxAdvDataItem line = new ListBoxAdvDataItem();

                    int length = data[i];
                    // A zero length marks the end of meaningful data. i + length must also be a
                    // valid index, because the structure's last byte is data[i + length]. Either
                    // test stops parsing, so any structures after the first short one are not
                    // shown.
                    if (length == 0 || i + length >= data.Length)
                    {
                        break;
                    }
                    line.length_rawdata = data[i].ToString("X2");
                    line.ad_type = AdvDataType_Analysis(data[i + 1]);
                    line.ad_type_rawdata = data[i + 1].ToString("X2");
                    // The value holds length - 1 bytes, taken from just after the type byte at i +
                    // 1.
                    byte[] part = new byte[length - 1];
                    Array.Copy(data, i + 2, part, 0, (length - 1));
                    line.ad_data_rawdata = BitConverter.ToString(part).Replace("-", String.Empty);
                    // The value length is passed on separately from part. Some decoders use that
                    // length to decide how many entries to read.
                    line.ad_data = AdvData_Analysis(data[i + 1], part, (length - 1));

                    // Together with the loop's i++, this moves i to the next length byte. In the
                    // example above, i goes 0 → 2 → 3.
                    i += length;

                    advDataList.Add(line);
                }
            }
            
            //ScanResponseDataを解析
            if(item.scr_data != null)
            { 
                // Scan response data has the same structure layout and is parsed the same way. Its
                // rows are added after the advertising rows, with nothing marking where one part
                // ends and the other begins.
                byte[] scr_data = StringToBytes(item.scr_data);
                for (int i = 0; i < scr_data.Length; i++)
                {
                    ListBoxAdvDataItem line = new ListBoxAdvDataItem();

                    int length = scr_data[i];
                    if (length == 0 || i + length >= scr_data.Length)
                    {
                        break;
                    }
                    line.length_rawdata = scr_data[i].ToString("X2");
                    line.ad_type = AdvDataType_Analysis(scr_data[i + 1]);
                    line.ad_type_rawdata = scr_data[i + 1].ToString("X2");
                    byte[] part = new byte[length - 1];
                    Array.Copy(scr_data, i + 2, part, 0, (length - 1));
                    line.ad_data_rawdata = BitConverter.ToString(part).Replace("-", String.Empty);
                    line.ad_data = AdvData_Analysis(scr_data[i + 1], part, (length - 1));

                    i += length;

                    advDataList.Add(line);
                }
            }
            // The binding is set after both payloads are parsed. Because advDataList is
            // observable, rows added later would still appear.
            ListViewAdvData.ItemsSource = advDataList;
        }


        /// <summary>
        /// Reads str as two-character hex pairs. For example, "0A1b" gives { 0x0A, 0x1B }. An odd
        /// last character is dropped by the integer division, and a pair that is not hex makes
        /// Convert.ToByte throw a FormatException.
        /// </summary>
        public static byte[] StringToBytes(string str)
        {
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < str.Length / 2; i++)
            {
                // Base 16 accepts both upper- and lower-case digits.
                bytes.Add(Convert.ToByte(str.Substring(i * 2, 2), 16));
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// Reverses StringToBytes, giving upper-case pairs with no separators. For example, { 0x0A,
        /// 0x1B } gives "0A1B".
        /// </summary>
        public static string BytesToString(byte[] bs)
        {
            return BitConverter.ToString(bs).Replace("-", String.Empty);
        }

        /// <summary>
        /// Gives the display name for an AD type byte. The cases cover the types listed here, and
        /// any other value gives "Unknown type".
        /// </summary>
        private string AdvDataType_Analysis(byte type)
        {
            string ret;
            switch (type)
            {
                case 0x01:
                    ret = "«Flags»";
                    break;
                case 0x02:
                    ret = "«Incomplete List of 16-bit Service Class UUIDs»";
                    break;
                case 0x03:
                    ret = "«Complete List of 16-bit Service Class UUIDs»";
                    break;
                case 0x04:
                    ret = "«Incomplete List of 32-bit Service Class UUIDs»";
                    break;
                case 0x05:
                    ret = "«Complete List of 32-bit Service Class UUIDs»";
                    break;
                case 0x06:
                    ret = "«Incomplete List of 128-bit Service Class UUIDs»";
                    break;
                case 0x07:
                    ret = "«Complete List of 128-bit Service Class UUIDs»";
                    break;
                case 0x08:
                    ret = "«Shortened Local Name»";
                    break;
                case 0x09:
                    ret = "«Complete Local Name»";
                    break;
                case 0x0a:
                    ret = "«Tx Power Level»";
                    break;
                case 0x0d:
                    ret = "«Class of Device»";
                    break;
                case 0x0e:
                    ret = "«Simple Pairing Hash C»";
                    break;
                case 0x0f:
                    ret = "«Simple Pairing Randomizer R»";
                    break;
                case 0x10:
                    ret = "«Device ID»";
                    break;
                case 0x11:
                    ret = "«Security Manager Out of Band Flags»";
                    break;
                case 0x12:
                    ret = "«Peripheral Connection Interval Range»";
                    break;
                case 0x14:
                    ret = "«List of 16-bit Service Solicitation UUIDs»";
                    break;
                case 0x15:
                    ret = "«List of 128-bit Service Solicitation UUIDs»";
                    break;
                case 0x16:
                    ret = "«Service Data»";
                    break;
                case 0x17:
                    ret = "«Public Target Address»";
                    break;
                case 0x18:
                    ret = "«Random Target Address»";
                    break;
                case 0x19:
                    ret = "«Appearance»";
                    break;
                case 0x1a:
                    ret = "«Advertising Interval»";
                    break;
                case 0x1b:
                    ret = "«LE Bluetooth Device Address»";
                    break;
                case 0x1c:
                    ret = "«LE Role»";
                    break;
                case 0x1d:
                    ret = "«Simple Pairing Hash C-256»";
                    break;
                case 0x1e:
                    ret = "«Simple Pairing Randomizer R-256»";
                    break;
                case 0x1f:
                    ret = "«List of 32-bit Service Solicitation UUIDs»";
                    break;
                case 0x20:
                    ret = "«Service Data - 32-bit UUID»";
                    break;
                case 0x21:
                    ret = "«Service Data - 128-bit UUID»";
                    break;
                case 0x22:
                    ret = "«LE Secure Connections Confirmation Value»";
                    break;
                case 0x23:
                    ret = "«LE Secure Connections Random Value»";
                    break;
                case 0x24:
                    ret = "«URI»";
                    break;
                case 0x25:
                    ret = "«Indoor Positioning»";
                    break;
                case 0x26:
                    ret = "«Transport Discovery Data»";
                    break;
                case 0x27:
                    ret = "«LE Supported Features»";
                    break;
                case 0x28:
                    ret = "«Channel Map Update Indication»";
                    break;
                case 0x29:
                    ret = "«PB-ADV»";
                    break;
                case 0x2a:
                    ret = "«Mesh Message»";
                    break;
                case 0x2b:
                    ret = "«Mesh Beacon»";
                    break;
                case 0x2c:
                    ret = "«BIGInfo»";
                    break;
                case 0x2d:
                    ret = "«Broadcast_Code»";
                    break;
                case 0x2e:
                    ret = "«Resolvable Set Identifier»";
                    break;
                case 0x2f:
                    ret = "«Advertising Interval - long»";
                    break;
                case 0x3D:
                    ret = "«3D Information Data»";
                    break;
                case 0xff:
                    ret = "«Manufacturer Specific Data»";
                    break;

                // Type bytes with no case, such as 0x0B, 0x0C, 0x13 and 0x30–0x3C, end up here.
                default:
                    ret = "Unknown type";
                    break;
            }
            return ret;
        }

        /// <summary>
        /// data is the value without its length and type bytes, and length is its size as computed
        /// by the caller. The returned text goes into the row's ad_data column, and "-" means the
        /// type is shown as raw hex only.
        /// </summary>
        private string AdvData_Analysis(byte type, byte[] data, int length)
        {
            string ret = "";
            switch (type)
            {
                case 0x01:      //«Flags»
                    ret = AdvData_Flags_Analysis(data);
                    break;
                case 0x02:      //«Incomplete List of 16-bit Service Class UUIDs»
                    ret = AdvData_UUID_Analysis(data, length, 16);
                    break;
                case 0x03:      //«Complete List of 16-bit Service Class UUIDs»
                    ret = AdvData_UUID_Analysis(data, length, 16);
                    break;
                case 0x04:      //«Incomplete List of 32-bit Service Class UUIDs»
                    ret = "-";
                    break;
                case 0x05:      //«Complete List of 32-bit Service Class UUIDs»
                    ret = "-";
                    break;
                case 0x06:      //«Incomplete List of 128-bit Service Class UUIDs»
                    ret = AdvData_UUID_Analysis(data, length, 128);
                    break;
                case 0x07:      //«Complete List of 128-bit Service Class UUIDs»
                    ret = AdvData_UUID_Analysis(data, length, 128);
                    break;
                case 0x08:      //«Shortened Local Name»
                    ret = "\"" + Encoding.UTF8.GetString(data) + "\"";
                    break;
                case 0x09:      //«Complete Local Name»
                    ret = "\"" + Encoding.UTF8.GetString(data) + "\"";
                    break;
                case 0x0A:      //«Tx Power Level»
                    // Tx power is a signed byte. For example, 0xF4 is shown as "-12 dBm" and 0x04
                    // as "4 dBm". An empty value shows "-".
                    ret = (data.Length > 0) ? "\"" + ((sbyte)data[0]).ToString("D") + " dBm\"" : "-";
                    break;
                case 0x0D:      //«Class of Device»
                    ret = "-";
                    break;
                case 0x0E:      //«Simple Pairing Hash C»
                    ret = "-";
                    break;
                case 0x0F:      //«Simple Pairing Randomizer R»
                    ret = "-";
                    break;
                case 0x10:      //«Device ID»
                    ret = "-";
                    break;
                case 0x11:      //«Security Manager Out of Band Flags»
                    ret = "-";
                    break;
                case 0x12:      //«Slave Connection Interval Range»
                    ret = AdvData_PeripheralConnectionIntervalRange_Analysis(data);
                    break;
                case 0x14:      //«List of 16-bit Service Solicitation UUIDs»
                    ret = AdvData_UUID_Analysis(data, length, 16);
                    break;
                case 0x15:      //«List of 128-bit Service Solicitation UUIDs»
                    ret = AdvData_UUID_Analysis(data, length, 128);
                    break;
                case 0x16:      //«Service Data - 16-bit UUID»
                    // Service data starts with a 16-bit UUID. Passing 2 as the length decodes only
                    // that UUID, and the bytes after it are left for the raw hex column.
                    ret = AdvData_UUID_Analysis(data, 2, 16);
                    break;
                case 0x17:      //«Public Target Address»
                    ret = AdvData_BluetoothDeviceAddress_Analysis(data);
                    break;
                case 0x18:      //«Random Target Address»
                    ret = AdvData_BluetoothDeviceAddress_Analysis(data);
                    break;
                case 0x19:      //«Appearance»
                    ret = AdvData_Appearance_Analysis(data, length);
                    break;
                case 0x1a:      //«Advertising Interval»
                    ret = AdvData_AdvertisingInterval_Analysis(data, length);
                    break;
                case 0x1B:      //«LE Bluetooth Device Address»
                    ret = "-";
                    break;
                case 0x1C:      //«LE Role»
                    ret = "-";
                    break;

                case 0x1d:      //«Simple Pairing Hash C-256»
                    ret = "-";
                    break;
                case 0x1e:      //«Simple Pairing Randomizer R-256»
                    ret = "-";
                    break;
                case 0x1f:      //«List of 32-bit Service Solicitation UUIDs»
                    ret = "-";
                    break;
                case 0x20:      //«Service Data - 32-bit UUID»
                    ret = "-";
                    break;
                case 0x21:      //«Service Data - 128-bit UUID»
                    ret = "-";
                    break;
                case 0x22:      //«LE Secure Connections Confirmation Value»
                    ret = "-";
                    break;
                case 0x23:      //«LE Secure Connections Rondom Value»
                    ret = "-";
                    break;
                case 0x24:      //«URI»
                    ret = "-";
                    break;
                case 0x25:      //«Indoor Positioning»
                    ret = "-";
                    break;
                case 0x26:      //«Transport Discovery Data»
                    ret = "-";
                    break;
                case 0x27:      //«LE Supported Features»
                    ret = "-";
                    break;
                case 0x28:      //«Channel Map Update Indication»
                    ret = "-";
                    break;
                case 0x29:      //«PB-ADV»
                    ret = "-";
                    break;
                case 0x2A:      //«Mesh Message»
                    ret = "-";
                    break;
                case 0x2B:      //«Mesh Beacon»
                    ret = "-";
                    break;
                case 0x2C:      //«BIGInfo»
                    ret = "-";
                    break;
                case 0x2D:      //«Broadcast_Code»
                    ret = "-";
                    break;
                case 0x2E:      //«Resolvable Set Identifier»
                    ret = "-";
                    break;
                case 0x2F:      //«Advertising Interval - long»
                    ret = "-";
                    break;
                case 0x3D:      //«3D Information Data»
                    ret = "-";
                    break;
                case 0xff:      //«Manufacturer Specific Data»
                    ret = AdvData_Manufacturer_Analysis(data);
                    break;
                // Any type not matched above is shown as "-" here, the same as the listed types
                // that have no decoder.
                default:
                    ret = "-";
                    break;
            }
            return ret;
        }


        /// <summary>
        /// UUID解析
        /// </summary>
        private string AdvData_UUID_Analysis(byte[] data, int length, int uuid_type)
        {
            // uuid_type selects 2-byte or 16-byte entries. Any other value gives an empty string.
            string ret = "";

            if (16 == uuid_type)
            {
                // Both bounds are checked, so a length larger than the array cannot cause a read
                // past the end. A final partial entry, such as the odd byte of a 3-byte value, is
                // skipped.
                for (int i = 0; i + 2 <= length && i + 2 <= data.Length; i += 2)
                {
                    byte[] uuid = new byte[2];
                    Array.Copy(data, i, uuid, 0, 2);
                    ret += GuidToString(ByteArrayToGuid(uuid)) + ", ";
                }
                //後ろにくっ付いたスペースを削除
                if (ret.Length >= 2)
                {
                    // Removes the ", " after the last entry. For example, with 0F 18 0A 18 two
                    // quoted UUID strings are joined by one ", ".
                    ret = ret.Substring(0, ret.Length - 2);
                }
            }
            if (128 == uuid_type)
            {
                // Each 128-bit entry is 16 bytes. With 32 value bytes, two UUIDs are decoded.
                for (int i = 0; i + 16 <= length && i + 16 <= data.Length; i += 16)
                {
                    byte[] uuid = new byte[16];
                    Array.Copy(data, i, uuid, 0, 16);
                    ret += GuidToString(ByteArrayToGuid128(uuid)) + ", ";
                }
                //後ろにくっ付いたスペースを削除
                if (ret.Length >= 2)
                {
                    ret = ret.Substring(0, ret.Length - 2);
                }
            }
            // Empty data, or data shorter than one entry, returns an empty string and not "-".
            return (ret);
        }

        /// <summary>
        /// 2バイトバイト配列をGUIDに変換 (Bluetooth base UUID)
        /// </summary>
        private Guid ByteArrayToGuid(byte[] data)
        {
            // Starts from the Bluetooth base UUID. ToByteArray stores the first group
            // little-endian, so indexes 0 and 1 are its lowest two bytes.
            byte[] GuidData = new Guid("00000000-0000-1000-8000-00805F9B34FB").ToByteArray();
            // Copying the on-air little-endian bytes straight across puts the 16-bit value into
            // the first group. For example, 0F 18 becomes 0000180f-0000-1000-8000-00805f9b34fb.
            GuidData[0] = data[0];
            GuidData[1] = data[1];
            return (new Guid(GuidData));
        }


        /// <summary>
        /// GUIDの表示をBluetooth機器の表示のように書き換える
        /// </summary>
        public string GuidToString(Guid guid)
        {
            // GATT_UUID2String turns the Guid into text. Only its parentheses are changed here.
            Utility ut = new Utility();
            string str = ut.GATT_UUID2String(guid);

            // Parentheses are removed and the text is put in double quotes, to match the quoted
            // form used by the other decoders.
            str = str.Replace("(", string.Empty);
            str = str.Replace(")", string.Empty);
            str = "\"" + str + "\"";
            return str;
        }

        /// <summary>
        /// 16バイトバイト配列をGUIDに変換
        /// ByteArrayToGuidとは並びが違う
        /// </summary>
        private Guid ByteArrayToGuid128(byte[] data)
        {
            // The 16 bytes arrive least significant first. The Guid constructor reads the first
            // three groups little-endian and the last eight bytes in order, so the bytes are
            // rearranged to make the resulting string read the UUID from its most significant
            // byte.
            byte[] GuidData = new byte[16];
            GuidData[0] = data[12];
            GuidData[1] = data[13];
            GuidData[2] = data[14];
            GuidData[3] = data[15];
            GuidData[4] = data[10];
            GuidData[5] = data[11];
            GuidData[6] = data[8];
            GuidData[7] = data[9];
            GuidData[8] = data[7];
            GuidData[9] = data[6];
            GuidData[10] = data[5];
            GuidData[11] = data[4];
            GuidData[12] = data[3];
            GuidData[13] = data[2];
            GuidData[14] = data[1];
            GuidData[15] = data[0];

            // For example, if data[15] is 0x12 and data[0] is 0xEF, the string starts with "12"
            // and ends with "ef".
            return (new Guid(GuidData));
        }

        /// <summary>
        /// 128ビットUUID解析
        /// </summary>
        private string AdvData_UUID128_Analysis(byte[] data, int length, int uuid_type)
        {
            string ret = "";

            return (ret);
        }

        /// <summary>
        /// フラグ解析
        /// </summary>
        private string AdvData_Flags_Analysis(byte[] data)
        {
            string ret = "";
            // Flags with no value byte show "-" and not an empty string.
            if (data.Length == 0)
            {
                return "-";
            }
            for (int i = 0; i < AdvFlags.Length; i++)
            {
                // Checks bit i of the first value byte, and any later value bytes are ignored. For
                // example, 0x06 sets bits 1 and 2, which gives "LE General Discoverable Mode",
                // "BR/EDR Not Supported".
                if (0 < (data[0] & (1 << i)))
                {
                    ret += "\"" + AdvFlags[i] + "\", ";
                }
            }
            //後ろにくっ付いたスペースを削除
            if (ret.Length >= 2)
            {
                ret = ret.Substring(0, ret.Length - 2);
            }

            return (ret);
        }

        /// <summary>
        /// 接続間隔範囲解析
        /// </summary>
        private string AdvData_PeripheralConnectionIntervalRange_Analysis(byte[] data)
        {
            // Both the minimum and the maximum need two bytes each. Any bytes after the fourth are
            // ignored.
            if (data.Length < 4)
            {
                return "-";
            }
            // Two little-endian values in units of 1.25 ms: the minimum, then the maximum.
            // 0xFFFF means no specific value. Example: 06 00 18 00 gives 7.5 ms and 30 ms.
            string ret = "";
            string[] labels = { "Min: ", "Max: " };
            for (int i = 0; i < 2; i++)
            {
                int value = data[i * 2] + (data[i * 2 + 1] << 8);
                ret += "\"" + labels[i] + ((value == 0xFFFF) ? "No specific value" : (value * 1.25).ToString() + " ms") + "\", ";
            }
            //後ろにくっ付いたスペースを削除
            return ret.Substring(0, ret.Length - 2);
        }

        /// <summary>
        /// デバイスアドレス解析
        /// </summary>
        private string AdvData_BluetoothDeviceAddress_Analysis(byte[] data)
        {
            string ret = "";
            // Each address is 6 bytes, least significant byte first. It is shown most significant
            // byte first, as the scan list shows it.
            for (int i = 0; i + 6 <= data.Length; i += 6)
            {
                ret += "\"" + String.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                    data[i + 5], data[i + 4], data[i + 3], data[i + 2], data[i + 1], data[i]) + "\", ";
            }
            // No whole 6-byte address was found, so there is no trailing ", " to remove and "-" is
            // shown.
            if (ret.Length < 2)
            {
                return "-";
            }
            //後ろにくっ付いたスペースを削除
            return ret.Substring(0, ret.Length - 2);
        }

        /// <summary>
        /// 外観解析
        /// </summary>
        private string AdvData_Appearance_Analysis(byte[] data, int length)
        {
            // Appearance is a 2-byte value. A shorter value is not passed to the converter.
            if (length < 2)
            {
                return "-";
            }
            // The whole value array goes to GATT_Appearance2String, and the text it returns is put
            // in double quotes.
            Utility ut = new Utility();
            return "\"" + ut.GATT_Appearance2String(data) + "\"";
        }

        /// <summary>
        /// アドバタイズ間隔解析
        /// </summary>
        private string AdvData_AdvertisingInterval_Analysis(byte[] data, int length)
        {
            // Both bytes of the 16-bit interval must be present before data[1] is read.
            if (length < 2)
            {
                return "-";
            }
            // A little-endian value in units of 0.625 ms. Example: A0 00 gives 100 ms.
            return "\"" + ((data[0] + (data[1] << 8)) * 0.625).ToString() + " ms\"";
        }
    }
}
