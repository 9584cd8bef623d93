/*
 * Holds the data for one service-list entry: names, UUID, handle, properties, device name and
 * address, and its GATT service or characteristic, with a type telling which kind it is.
 */
using System;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace GATTBrowser
{
    public class ServiceListItem
    {
        public string ServiceGroupName { get; set; }

        public string Name { get; set; }
        public Guid Uuid { get; set; }
        public ushort AttributeHandle { get; set; }
        public GattCharacteristicProperties Properties { get; set; }
        public string str_Property { get; set; }

        public String LocalName { set; get; }
        public String Bda { set; get; }

        public GattDeviceService service { set; get; }
        public GattCharacteristic characteristic { set; get; }
        public ServiceListItemType type { set; get; }

        /// <summary>
        /// True for every entry whose type is anything but Characteristic.
        /// </summary>
        public bool property_notopen { get { return type != ServiceListItemType.Characteristic; } }
    }
}
