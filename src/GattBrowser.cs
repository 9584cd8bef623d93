/*
 * Plain data types for a Bluetooth LE browser: rows of the scan list, links between scanned
 * devices and their Services or AdvertisingData instances, rows of parsed AD structures, and
 * entries of a custom GUID-to-name table. Two enums pick how data is shown and what kind of item a
 * service list row holds. None of the types hold logic except one derived flag on scan rows.
 */
using System;
using Windows.Foundation;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.Advertisement;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Storage.Streams;
using System.Runtime.CompilerServices;
namespace GATTBrowser
{
    public class ListViewScanItem
    {
        public ulong ul_bda { get; set; }
        public String name { get; set; }
        public String bda { get; set; }
        public String adv_data { get; set; }
        public String scr_data { get; set; }
        public String rssi { get; set; }

        public BluetoothLEAdvertisementType adv_type { get; set; }
        /// <summary>
        /// Computed on each read, so it follows adv_type; only NonConnectableUndirected gives true,
        /// and ScannableUndirected, though not connectable, gives false.
        /// </summary>
        public bool adv_type_noncon { get { return adv_type == BluetoothLEAdvertisementType.NonConnectableUndirected; } }
    }
    public class ConnectedDeviceItem
    {
        /// <summary>
        /// Pairs one Services instance with the scan row it belongs to.
        /// </summary>
        public Services servicesWindowInstance { get; set; }
        public ListViewScanItem connectedDevice { get; set; }
    }



    public class AdvertisingDataOpenedWindow
    {
        /// <summary>
        /// Address string that ties this AdvertisingData instance to a device.
        /// </summary>
        public string bda { get; set; }
        public AdvertisingData instance { get; set; }
    }
    /// <summary>
    /// One AD structure row of the advertising data window.
    /// </summary>
    public class ListBoxAdvDataItem
    {
        public string length_rawdata { get; set; }
        public string ad_type_rawdata { get; set; }
        public string ad_type { get; set; }
        public string ad_data_rawdata { get; set; }
        public string ad_data { get; set; }
    }
    /// <summary>
    /// One entry of the custom service and characteristic name table in Utility.
    /// </summary>
    public class GATT_CustomService
    {
        public Guid guid { get; set; }
        public string name { get; set; }
    }
    public enum ComboBoxDataFormat { HEX, TEXT };
    public enum ServiceListItemType
    {
        Service,
        Characteristic,
        Descriptor,
        ServiceChanged		// Special case for Service Changed Characteristic.
    };
}
