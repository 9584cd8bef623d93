using System;
using Xunit;

namespace GATTBrowser.Tests
{
    public class UtilityTests
    {
        Utility util = new Utility();

        [Theory]
        // A standard 16-bit UUID in the Bluetooth base UUID.
        [InlineData("00002A19-0000-1000-8000-00805F9B34FB", "Battery Level")]
        // Services marks a row ServiceListItemType.ServiceChanged by this name.
        [InlineData("00002A05-0000-1000-8000-00805F9B34FB", "Service Changed")]
        // No 16-bit case: the custom table by the full GUID.
        [InlineData("D68C0003-A21B-11E5-8CB8-0002A5D5C51B", "Write Characteristic")]
        // In neither table.
        [InlineData("12345678-9ABC-DEF0-1234-56789ABCDEF0", "(Unknown service)")]
        public void GATT_UUID2String_names_the_rows_of_the_services_window(string uuid, string name)
        {
            Assert.Equal(name, util.GATT_UUID2String(new Guid(uuid)));
        }

        [Theory]
        // Little-endian: C1 03 is 0x03C1.
        [InlineData(new byte[] { 0xC1, 0x03 }, "Keyboard")]
        [InlineData(new byte[] { 0x03, 0xC1 }, "Unknown")]
        public void GATT_Appearance2String_names_the_appearance_of_the_advertising_data(byte[] bytes, string name)
        {
            Assert.Equal(name, util.GATT_Appearance2String(bytes));
        }
    }
}
