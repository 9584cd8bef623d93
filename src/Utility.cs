/*
 * Turns Bluetooth Low Energy identifiers and Appearance values into display text. For a GUID,
 * GATT_UUID2String takes the low 16 bits of the first field and checks that every other bit equals
 * the Bluetooth base UUID. It then resolves the number through a switch of assigned numbers. A
 * GUID outside the base UUID, or a number with no case, is passed whole to
 * GATT_CustomServiceName_GetString, which scans GATT_CustomServiceList. GATT_Appearance2String
 * reads two little-endian bytes and resolves them through a second switch whose only fallback is
 * fixed text. The methods read the list but never change it, so they can be called in any order on
 * one instance.
 */
using System;
using System.Collections.Generic;

namespace GATTBrowser
{
    /// <summary>
    /// Maps Bluetooth Low Energy identifiers and appearance codes to display names. It keeps no
    /// state beyond its fixed custom-name table, so repeated calls with the same input give the
    /// same text.
    /// </summary>
    class Utility
    {
        /// <summary>
        /// Returns a name for a service, characteristic or descriptor GUID. The standard table is
        /// tried first for a GUID in the Bluetooth base UUID. The custom list is consulted for any
        /// other GUID, and when no 16-bit case matches. Any GUID gets some string, at worst
        /// "(Unknown service)", so callers never see null from this path.
        /// </summary>
        public string GATT_UUID2String(Guid guid)
        {
            // Every case and the default assign strName before break, so it is definitely assigned
            // at the single return below. A new case that skipped the assignment would fail to
            // compile at that return.
            string strName;
            // Computed before the base check, so it also gets a value for vendor GUIDs, where it
            // is then ignored. Example: 9CEF3D10-7FAB-49DC-AB89-762C9079FE96 stores 0x10, 0x3D in
            // bytes 0 and 1, giving 0x3D10. The method returns through the custom path before the
            // switch ever sees that number.
            ushort usUUID16;

            // Guid.ToByteArray stores the first 4-byte field little-endian. Bytes 0 and 1 are
            // therefore the low 16 bits of that field, which is where a 16-bit assigned number
            // sits in a Bluetooth base UUID.
            byte[] bytes = guid.ToByteArray();

            // Example: 00002A19-0000-1000-8000-00805F9B34FB gives bytes[0] = 0x19 and
            // bytes[1] = 0x2A, so the value is 0x19 + (0x2A << 8) = 0x2A19, "Battery Level".
            usUUID16 = (ushort)(bytes[0] + (bytes[1] << 8));
            // A 16-bit value stands only in the base UUID 0000xxxx-0000-1000-8000-00805F9B34FB.
            // Any other GUID, such as a vendor GUID starting with xxxx180F, goes to the custom list.
            bytes[0] = bytes[1] = 0;
            // ToByteArray returns a new array, so zeroing it leaves guid itself unchanged, and new
            // Guid(bytes) reads the first field back in the same byte order. Example:
            // 0000180F-0000-1000-8000-00805F9B34FB rebuilds as
            // 00000000-0000-1000-8000-00805F9B34FB. That matches, so the switch runs with 0x180F
            // and returns "Battery".
            if (new Guid(bytes) != new Guid("00000000-0000-1000-8000-00805F9B34FB"))
            {
                // The custom lookup gets the original guid, not the zeroed copy. Example:
                // 12342A19-0000-1000-8000-00805F9B34FB has 0x34 and 0x12 in bytes 2 and 3, so it
                // rebuilds as 12340000-0000-1000-8000-00805F9B34FB and fails the comparison. It is
                // therefore never named "Battery Level", even though its low 16 bits are 0x2A19.
                // Likewise 01010000-0000-0000-0000-000000000080 already has zero in bytes 0 and 1,
                // but its other bytes differ from the base, so only the custom list decides its
                // name.
                return GATT_CustomServiceName_GetString(guid);
            }
            // The cases are grouped by assigned-number range: 0x18xx services, 0x28xx attribute
            // types, 0x29xx descriptors, and 0x2Axx to 0x2Bxx characteristics. A new entry must
            // use a value not already present, because C# rejects duplicate case labels at compile
            // time.
            switch (usUUID16)
            {
                //UUID List
                case 0x1800: strName = "Generic Access"; break;
                // Matching does not depend on case order; the ascending order only makes gaps and
                // repeated names easy to find. Example: 00001801-0000-1000-8000-00805F9B34FB
                // stores 0x01, 0x18 in bytes 0 and 1, so usUUID16 = 0x01 + (0x18 << 8) = 0x1801,
                // "Generic Attribute".
                case 0x1801: strName = "Generic Attribute"; break;
                case 0x1802: strName = "Immediate Alert"; break;
                case 0x1803: strName = "Link Loss"; break;
                case 0x1804: strName = "Tx Power"; break;
                case 0x1805: strName = "Current Time"; break;
                case 0x1806: strName = "Reference Time Update"; break;
                case 0x1807: strName = "Next DST Change"; break;
                case 0x1808: strName = "Glucose"; break;
                case 0x1809: strName = "Health Thermometer"; break;
                case 0x180A: strName = "Device Information"; break;
                // No case exists for 0x180B or 0x180C. A base-UUID GUID carrying either value goes
                // through the default into the custom list. None of the entries in
                // GATT_CustomServiceList is in base-UUID form, so that lookup answers "(Unknown
                // service)".
                case 0x180D: strName = "Heart Rate"; break;
                case 0x180E: strName = "Phone Alert Status"; break;
                case 0x180F: strName = "Battery"; break;
                case 0x1810: strName = "Blood Pressure"; break;
                case 0x1811: strName = "Alert Notification"; break;
                case 0x1812: strName = "Human Interface Device"; break;
                case 0x1813: strName = "Scan Parameters"; break;
                case 0x1814: strName = "Running Speed and Cadence"; break;
                case 0x1815: strName = "Automation IO"; break;
                case 0x1816: strName = "Cycling Speed and Cadence"; break;
                // 0x1817 is skipped between 0x1816 and 0x1818, so it takes the default path like
                // any other unlisted value.
                case 0x1818: strName = "Cycling Power"; break;
                case 0x1819: strName = "Location and Navigation"; break;
                case 0x181A: strName = "Environmental Sensing"; break;
                case 0x181B: strName = "Body Composition"; break;
                case 0x181C: strName = "User Data"; break;
                case 0x181D: strName = "Weight Scale"; break;
                case 0x181E: strName = "Bond Management"; break;
                case 0x181F: strName = "Continuous Glucose Monitoring"; break;
                case 0x1820: strName = "Internet Protocol Support"; break;
                case 0x1821: strName = "Indoor Positioning"; break;
                case 0x1822: strName = "Pulse Oximeter"; break;
                case 0x1823: strName = "HTTP Proxy"; break;
                case 0x1824: strName = "Transport Discovery"; break;
                case 0x1825: strName = "Object Transfer"; break;
                case 0x1826: strName = "Fitness Machine"; break;
                case 0x1827: strName = "Mesh Provisioning"; break;
                case 0x1828: strName = "Mesh Proxy"; break;
                case 0x1829: strName = "Reconnection Configuration"; break;
                // Sixteen values, 0x182A through 0x1839, have no case. For example,
                // 0000182A-0000-1000-8000-00805F9B34FB passes the base check and yields 0x182A. It
                // then misses every case and is named by the default path.
                case 0x183A: strName = "Insulin Delivery"; break;
                case 0x183B: strName = "Binary Sensor"; break;
                case 0x183C: strName = "Emergency Configuration"; break;
                // 0x183D has no case, and neither do 0x183F to 0x1842 below, so each of these five
                // values reaches the default.
                case 0x183E: strName = "Physical Activity Monitor"; break;
                case 0x1843: strName = "Audio Input Control"; break;
                case 0x1844: strName = "Volume Control"; break;
                case 0x1845: strName = "Volume Offset Control"; break;
                // Some names in this range end in "Service" and others do not. Each string is
                // returned exactly as written, with nothing appended or removed.
                case 0x1846: strName = "Coordinated Set Identification Service"; break;
                case 0x1847: strName = "Device Time"; break;
                case 0x1848: strName = "Media Control Service"; break;
                case 0x1849: strName = "Generic Media Control Service"; break;
                case 0x184A: strName = "Constant Tone Extension"; break;
                case 0x184B: strName = "Telephone Bearer Service"; break;
                case 0x184C: strName = "Generic Telephone Bearer Service"; break;
                case 0x184D: strName = "Microphone Control"; break;
                case 0x184E: strName = "Audio Stream Control Service"; break;
                case 0x184F: strName = "Broadcast Audio Scan Service"; break;
                case 0x1850: strName = "Published Audio Capabilities Service"; break;
                case 0x1851: strName = "Basic Audio Announcement Service"; break;
                // This is the highest service value listed. Every number from 0x1853 up to 0x27FF
                // has no case and ends in the default path.
                case 0x1852: strName = "Broadcast Audio Announcement Service"; break;

                // These are GATT declaration types, not services. They share this lookup because
                // every identifier is resolved through the same switch.
                case 0x2800: strName = "Primary Service"; break;
                // Only 0x2800 to 0x2803 are listed in the 0x28xx range, so 0x2804 and every later
                // value in that range reach the default.
                case 0x2801: strName = "Secondary Service"; break;
                case 0x2802: strName = "Include"; break;
                // Example: 00002803-0000-1000-8000-00805F9B34FB stores 0x03, 0x28 in bytes 0 and
                // 1, so usUUID16 = 0x03 + (0x28 << 8) = 0x2803, "Characteristic".
                case 0x2803: strName = "Characteristic"; break;

                // Descriptor identifiers. 0x2902 is the descriptor a client writes to turn
                // notifications or indications on.
                case 0x2900: strName = "Characteristic Extended Properties"; break;
                // Example: the descriptor GUID 00002901-0000-1000-8000-00805F9B34FB gives 0x2901,
                // "Characteristic User Description". Descriptors, characteristics and services all
                // go through this one switch, and the GUID's role is never checked; only the
                // number decides the text.
                case 0x2901: strName = "Characteristic User Description"; break;
                case 0x2902: strName = "Client Characteristic Configuration"; break;
                case 0x2903: strName = "Server Characteristic Configuration"; break;
                case 0x2904: strName = "Characteristic Presentation Format"; break;
                case 0x2905: strName = "Characteristic Aggregate Format"; break;
                case 0x2906: strName = "Valid Range"; break;
                case 0x2907: strName = "External Report Reference"; break;
                case 0x2908: strName = "Report Reference"; break;
                case 0x2909: strName = "Number of Digitals"; break;
                case 0x290A: strName = "Value Trigger Setting"; break;
                case 0x290B: strName = "Environmental Sensing Configuration"; break;
                case 0x290C: strName = "Environmental Sensing Measurement"; break;
                case 0x290D: strName = "Environmental Sensing Trigger Setting"; break;
                case 0x290E: strName = "Time Trigger Setting"; break;
                // The descriptor cases 0x2900 to 0x290F form an unbroken run, so every one of
                // those sixteen values has a name.
                case 0x290F: strName = "Complete BR-EDR Transport Block Data"; break;


                // 0x2910 to 0x29FF have no case and go to the default. Example:
                // 00002A00-0000-1000-8000-00805F9B34FB stores 0x00, 0x2A in bytes 0 and 1, giving
                // 0x2A00, "Device Name".
                case 0x2A00: strName = "Device Name"; break;
                case 0x2A01: strName = "Appearance"; break;
                case 0x2A02: strName = "Peripheral Privacy Flag"; break;
                case 0x2A03: strName = "Reconnection Address"; break;
                case 0x2A04: strName = "Peripheral Preferred Connection Parameters"; break;
                case 0x2A05: strName = "Service Changed"; break;
                case 0x2A06: strName = "Alert Level"; break;
                case 0x2A07: strName = "Tx Power Level"; break;
                case 0x2A08: strName = "Date Time"; break;
                case 0x2A09: strName = "Day of Week"; break;
                case 0x2A0A: strName = "Day Date Time"; break;
                // 0x2A0B has no case between 0x2A0A and 0x2A0C, so it reaches the default.
                case 0x2A0C: strName = "Exact Time 256"; break;


                case 0x2A0D: strName = "DST Offset"; break;
                case 0x2A0E: strName = "Time Zone"; break;
                case 0x2A0F: strName = "Local Time Information"; break;
                // 0x2A10 is skipped between 0x2A0F and 0x2A11, so it reaches the default.
                case 0x2A11: strName = "Time with DST"; break;
                case 0x2A12: strName = "Time Accuracy"; break;
                case 0x2A13: strName = "Time Source"; break;
                case 0x2A14: strName = "Reference Time Information"; break;
                // 0x2A15 is skipped between 0x2A14 and 0x2A16, so it reaches the default.
                case 0x2A16: strName = "Time Update Control Point"; break;
                case 0x2A17: strName = "Time Update State"; break;
                case 0x2A18: strName = "Glucose Measurement"; break;
                case 0x2A19: strName = "Battery Level"; break;
                // 0x2A1A and 0x2A1B have no case, so of the values around them only 0x2A19 and
                // 0x2A1C are named.
                case 0x2A1C: strName = "Temperature Measurement"; break;
                case 0x2A1D: strName = "Temperature Type"; break;
                case 0x2A1E: strName = "Intermediate Temperature"; break;
                // 0x2A1F and 0x2A20 have no case and fall to the default.
                case 0x2A21: strName = "Measurement Interval"; break;
                case 0x2A22: strName = "Boot Keyboard Input Report"; break;
                case 0x2A23: strName = "System ID"; break;
                case 0x2A24: strName = "Model Number String"; break;
                case 0x2A25: strName = "Serial Number String"; break;
                case 0x2A26: strName = "Firmware Revision String"; break;
                case 0x2A27: strName = "Hardware Revision String"; break;
                case 0x2A28: strName = "Software Revision String"; break;
                case 0x2A29: strName = "Manufacturer Name String"; break;
                case 0x2A2A: strName = "IEEE 11073-20601 Regulatory Certification Data List"; break;
                // 0x2A2B is a characteristic and 0x1805 is a service, but both show as "Current
                // Time". The caller cannot tell them apart by this text alone.
                case 0x2A2B: strName = "Current Time"; break;
                // The five values 0x2A2C to 0x2A30 have no case, so the next name after 0x2A2B is
                // at 0x2A31.
                case 0x2A31: strName = "Scan Refresh"; break;
                case 0x2A32: strName = "Boot Keyboard Output Report"; break;
                case 0x2A33: strName = "Boot Mouse Input Report"; break;
                case 0x2A34: strName = "Glucose Measurement Context"; break;
                case 0x2A35: strName = "Blood Pressure Measurement"; break;
                case 0x2A36: strName = "Intermediate Cuff Pressure"; break;
                // Example: 00002A37-0000-1000-8000-00805F9B34FB stores 0x37, 0x2A, giving 0x2A37,
                // "Heart Rate Measurement". The same low byte with high byte 0x18 would give
                // 0x1837, which has no case, so the high byte alone separates the two ranges.
                case 0x2A37: strName = "Heart Rate Measurement"; break;
                case 0x2A38: strName = "Body Sensor Location"; break;
                case 0x2A39: strName = "Heart Rate Control Point"; break;
                // 0x2A3A to 0x2A3E, five values, have no case and reach the default.
                case 0x2A3F: strName = "Alert Status"; break;
                case 0x2A40: strName = "Ringer Control Point"; break;
                case 0x2A41: strName = "Ringer Setting"; break;
                case 0x2A42: strName = "Alert Category ID Bit Mask"; break;
                case 0x2A43: strName = "Alert Category ID"; break;
                case 0x2A44: strName = "Alert Notification Control Point"; break;
                case 0x2A45: strName = "Unread Alert Status"; break;
                case 0x2A46: strName = "New Alert"; break;
                case 0x2A47: strName = "Supported New Alert Category"; break;
                case 0x2A48: strName = "Supported Unread Alert Category"; break;
                case 0x2A49: strName = "Blood Pressure Feature"; break;
                case 0x2A4A: strName = "HID Information"; break;
                case 0x2A4B: strName = "Report Map"; break;
                case 0x2A4C: strName = "HID Control Point"; break;
                case 0x2A4D: strName = "Report"; break;
                case 0x2A4E: strName = "Protocol Mode"; break;
                case 0x2A4F: strName = "Scan Interval Window"; break;
                case 0x2A50: strName = "PnP ID"; break;
                case 0x2A51: strName = "Glucose Feature"; break;
                case 0x2A52: strName = "Record Access Control Point"; break;
                case 0x2A53: strName = "RSC Measurement"; break;
                case 0x2A54: strName = "RSC Feature"; break;
                case 0x2A55: strName = "SC Control Point"; break;
                // 0x2A56 to 0x2A59, four values, have no case and reach the default.
                case 0x2A5A: strName = "Aggregate"; break;
                case 0x2A5B: strName = "CSC Measurement"; break;
                case 0x2A5C: strName = "CSC Feature"; break;
                case 0x2A5D: strName = "Sensor Location"; break;
                case 0x2A5E: strName = "PLX Spot-Check Measurement"; break;
                case 0x2A5F: strName = "PLX Continuous Measurement"; break;
                case 0x2A60: strName = "PLX Features"; break;
                // 0x2A61 and 0x2A62 have no case between 0x2A60 and 0x2A63.
                case 0x2A63: strName = "Cycling Power Measurement"; break;
                case 0x2A64: strName = "Cycling Power Vector"; break;
                case 0x2A65: strName = "Cycling Power Feature"; break;
                case 0x2A66: strName = "Cycling Power Control Point"; break;
                case 0x2A67: strName = "Location and Speed"; break;
                case 0x2A68: strName = "Navigation"; break;
                case 0x2A69: strName = "Position Quality"; break;
                case 0x2A6A: strName = "LN Feature"; break;
                case 0x2A6B: strName = "LN Control Point"; break;
                case 0x2A6C: strName = "Elevation"; break;
                case 0x2A6D: strName = "Pressure"; break;
                case 0x2A6E: strName = "Temperature"; break;
                case 0x2A6F: strName = "Humidity"; break;
                case 0x2A70: strName = "True Wind Speed"; break;
                case 0x2A71: strName = "True Wind Direction"; break;
                case 0x2A72: strName = "Apparent Wind Speed"; break;
                case 0x2A73: strName = "Apparent Wind Direction"; break;
                case 0x2A74: strName = "Gust Factor"; break;
                case 0x2A75: strName = "Pollen Concentration"; break;
                case 0x2A76: strName = "UV Index"; break;
                case 0x2A77: strName = "Irradiance"; break;
                case 0x2A78: strName = "Rainfall"; break;
                case 0x2A79: strName = "Wind Chill"; break;
                case 0x2A7A: strName = "Heat Index"; break;
                case 0x2A7B: strName = "Dew Point"; break;
                // 0x2A7C has no case between 0x2A7B and 0x2A7D.
                case 0x2A7D: strName = "Descriptor Value Changed"; break;
                case 0x2A7E: strName = "Aerobic Heart Rate Lower Limit"; break;
                case 0x2A7F: strName = "Aerobic Threshold"; break;
                case 0x2A80: strName = "Age"; break;
                case 0x2A81: strName = "Anaerobic Heart Rate Lower Limit"; break;
                case 0x2A82: strName = "Anaerobic Heart Rate Upper Limit"; break;
                case 0x2A83: strName = "Anaerobic Threshold"; break;
                case 0x2A84: strName = "Aerobic Heart Rate Upper Limit"; break;
                case 0x2A85: strName = "Date of Birth"; break;
                case 0x2A86: strName = "Date of Threshold Assessment"; break;
                case 0x2A87: strName = "Email Address"; break;
                case 0x2A88: strName = "Fat Burn Heart Rate Lower Limit"; break;
                case 0x2A89: strName = "Fat Burn Heart Rate Upper Limit"; break;
                case 0x2A8A: strName = "First Name"; break;
                case 0x2A8B: strName = "Five Zone Heart Rate Limits"; break;
                case 0x2A8C: strName = "Gender"; break;
                case 0x2A8D: strName = "Heart Rate Max"; break;
                case 0x2A8E: strName = "Height"; break;
                case 0x2A8F: strName = "Hip Circumference"; break;
                case 0x2A90: strName = "Last Name"; break;
                case 0x2A91: strName = "Maximum Recommended Heart Rate"; break;
                case 0x2A92: strName = "Resting Heart Rate"; break;
                case 0x2A93: strName = "Sport Type for Aerobic and Anaerobic Thresholds"; break;
                case 0x2A94: strName = "Three Zone Heart Rate Limits"; break;
                case 0x2A95: strName = "Two Zone Heart Rate Limits"; break;
                case 0x2A96: strName = "VO2 Max"; break;
                case 0x2A97: strName = "Waist Circumference"; break;
                case 0x2A98: strName = "Weight"; break;
                case 0x2A99: strName = "Database Change Increment"; break;
                case 0x2A9A: strName = "User Index"; break;
                case 0x2A9B: strName = "Body Composition Feature"; break;
                case 0x2A9C: strName = "Body Composition Measurement"; break;
                case 0x2A9D: strName = "Weight Measurement"; break;
                case 0x2A9E: strName = "Weight Scale Feature"; break;
                case 0x2A9F: strName = "User Control Point"; break;
                // Names with spaces, hyphens and digits are plain literals. The text is returned
                // verbatim and nothing is derived from the number.
                case 0x2AA0: strName = "Magnetic Flux Density - 2D"; break;
                case 0x2AA1: strName = "Magnetic Flux Density - 3D"; break;
                case 0x2AA2: strName = "Language"; break;
                case 0x2AA3: strName = "Barometric Pressure Trend"; break;
                case 0x2AA4: strName = "Bond Management Control Point"; break;
                case 0x2AA5: strName = "Bond Management Feature"; break;
                case 0x2AA6: strName = "Central Address Resolution"; break;
                case 0x2AA7: strName = "CGM Measurement"; break;
                case 0x2AA8: strName = "CGM Feature"; break;
                case 0x2AA9: strName = "CGM Status"; break;
                case 0x2AAA: strName = "CGM Session Start Time"; break;
                case 0x2AAB: strName = "CGM Session Run Time"; break;
                case 0x2AAC: strName = "CGM Specific Ops Control Point"; break;
                case 0x2AAD: strName = "Indoor Positioning Configuration"; break;
                case 0x2AAE: strName = "Latitude"; break;
                case 0x2AAF: strName = "Longitude"; break;
                case 0x2AB0: strName = "Local North Coordinate"; break;
                case 0x2AB1: strName = "Local East Coordinate"; break;
                case 0x2AB2: strName = "Floor Number"; break;
                case 0x2AB3: strName = "Altitude"; break;
                case 0x2AB4: strName = "Uncertainty"; break;
                case 0x2AB5: strName = "Location Name"; break;
                case 0x2AB6: strName = "URI"; break;
                case 0x2AB7: strName = "HTTP Headers"; break;
                case 0x2AB8: strName = "HTTP Status Code"; break;
                case 0x2AB9: strName = "HTTP Entity Body"; break;
                case 0x2ABA: strName = "HTTP Control Point"; break;
                case 0x2ABB: strName = "HTTPS Security"; break;
                case 0x2ABC: strName = "TDS Control Point"; break;
                case 0x2ABD: strName = "OTS Feature"; break;
                // The strings from 0x2ABE to 0x2AC8 begin in lower case. They are returned
                // unchanged, so any display that compares or sorts names by case treats them apart
                // from the rest.
                case 0x2ABE: strName = "object name"; break;
                case 0x2ABF: strName = "object type"; break;
                case 0x2AC0: strName = "object size"; break;
                case 0x2AC1: strName = "object first created"; break;
                case 0x2AC2: strName = "object last modified"; break;
                case 0x2AC3: strName = "object ID"; break;
                case 0x2AC4: strName = "object properties"; break;
                case 0x2AC5: strName = "object actioncontrol point"; break;
                case 0x2AC6: strName = "object list control point"; break;
                case 0x2AC7: strName = "object list filter"; break;
                case 0x2AC8: strName = "object changed"; break;
                case 0x2AC9: strName = "Resolvable Private Address Only"; break;
                // 0x2ACA returns the literal "Unspecified", a name from this table, not a
                // fallback. A miss instead produces "(Unknown service)" through the default path.
                case 0x2ACA: strName = "Unspecified"; break;
                case 0x2ACB: strName = "Directory Listing"; break;
                case 0x2ACC: strName = "Fitness Machine Feature"; break;
                case 0x2ACD: strName = "Treadmill Data"; break;
                case 0x2ACE: strName = "Cross Trainer Data"; break;
                case 0x2ACF: strName = "Step Climber Data"; break;
                case 0x2AD0: strName = "Stair Climber Data"; break;
                case 0x2AD1: strName = "Rower Data"; break;
                case 0x2AD2: strName = "Indoor Bike Data"; break;
                case 0x2AD3: strName = "Training Status"; break;
                case 0x2AD4: strName = "Supported Speed Range"; break;
                case 0x2AD5: strName = "Supported Inclination Range"; break;
                case 0x2AD6: strName = "Supported Resistance Level Range"; break;
                case 0x2AD7: strName = "Supported Heart Rate Range"; break;
                case 0x2AD8: strName = "Supported Power Range"; break;
                case 0x2AD9: strName = "Fitness Machine Control Point"; break;
                case 0x2ADA: strName = "Fitness Machine Status"; break;
                case 0x2ADB: strName = "Mesh Provisioning Data In"; break;
                case 0x2ADC: strName = "Mesh Provisioning Data Out"; break;
                case 0x2ADD: strName = "Mesh Proxy Data In"; break;
                case 0x2ADE: strName = "Mesh Proxy Data Out"; break;


                // 0x2ADF is the only value missing between 0x2ADE and 0x2AE0, so it alone in that
                // stretch reaches the default.
                case 0x2AE0: strName = "Average Current"; break;
                case 0x2AE1: strName = "Average Voltage"; break;
                case 0x2AE2: strName = "Boolean"; break;
                case 0x2AE3: strName = "Chromatic Distance From Planckian"; break;
                case 0x2AE4: strName = "Chromaticity Coordinates"; break;
                case 0x2AE5: strName = "Chromaticity in CCT And Duv Values"; break;
                case 0x2AE6: strName = "Chromaticity Tolerance"; break;
                case 0x2AE7: strName = "CIE 13.3-1995 Color Rendering Index"; break;
                case 0x2AE8: strName = "Coefficient"; break;
                case 0x2AE9: strName = "Correlated Color Temperature"; break;
                // The digits in names such as "Count 16" are part of the literal text. Example:
                // 00002AEA-0000-1000-8000-00805F9B34FB gives 0x2AEA, and the switch returns the
                // string as written.
                case 0x2AEA: strName = "Count 16"; break;
                case 0x2AEB: strName = "Count 24"; break;
                case 0x2AEC: strName = "Country Code"; break;
                case 0x2AED: strName = "Date UTC"; break;
                case 0x2AEE: strName = "Electric Current"; break;
                case 0x2AEF: strName = "Electric Current Range"; break;
                case 0x2AF0: strName = "Electric Current Specification"; break;
                case 0x2AF1: strName = "Electric Current Statistics"; break;
                case 0x2AF2: strName = "Energy"; break;
                case 0x2AF3: strName = "Energy In A Period Of Day"; break;
                case 0x2AF4: strName = "Event Statistics"; break;
                case 0x2AF5: strName = "Fixed String 16"; break;
                case 0x2AF6: strName = "Fixed String 24"; break;
                case 0x2AF7: strName = "Fixed String 36"; break;
                case 0x2AF8: strName = "Fixed String 8"; break;
                case 0x2AF9: strName = "Generic Level"; break;
                case 0x2AFA: strName = "Global Trade Item Number"; break;
                case 0x2AFB: strName = "Illuminance"; break;
                case 0x2AFC: strName = "Luminous Efficacy"; break;
                case 0x2AFD: strName = "Luminous Energy"; break;
                case 0x2AFE: strName = "Luminous Exposure"; break;
                case 0x2AFF: strName = "Luminous Flux"; break;
                // The run continues across the change of high byte. 0x2AFF is stored as 0xFF, 0x2A
                // and 0x2B00 as 0x00, 0x2B, and both go through the same little-endian sum with no
                // special handling.
                case 0x2B00: strName = "Luminous Flux Range"; break;
                case 0x2B01: strName = "Luminous Intensity"; break;
                case 0x2B02: strName = "Mass Flow"; break;
                case 0x2B03: strName = "Perceived Lightness"; break;
                case 0x2B04: strName = "Percentage 8"; break;
                case 0x2B05: strName = "Power"; break;
                case 0x2B06: strName = "Power Specification"; break;
                case 0x2B07: strName = "Relative Runtime In A Current Range"; break;
                case 0x2B08: strName = "Relative Runtime In A Generic Level Range"; break;
                case 0x2B09: strName = "Relative Value In A Voltage Range"; break;
                case 0x2B0A: strName = "Relative Value In An Illuminance Range"; break;
                case 0x2B0B: strName = "Relative Value In A Period Of Day"; break;
                case 0x2B0C: strName = "Relative Value In A Temperature Range"; break;
                case 0x2B0D: strName = "Temperature 8"; break;
                case 0x2B0E: strName = "Temperature 8 In A Period Of Day"; break;
                case 0x2B0F: strName = "Temperature 8 Statistics"; break;
                case 0x2B10: strName = "Temperature Range"; break;
                case 0x2B11: strName = "Temperature Statistics"; break;
                case 0x2B12: strName = "Time Decihour 8"; break;
                case 0x2B13: strName = "Time Exponential 8"; break;
                case 0x2B14: strName = "Time Hour 24"; break;
                case 0x2B15: strName = "Time Millisecond 24"; break;
                case 0x2B16: strName = "Time Second 16"; break;
                case 0x2B17: strName = "Time Second 8"; break;
                case 0x2B18: strName = "Voltage"; break;
                case 0x2B19: strName = "Voltage Specification"; break;
                case 0x2B1A: strName = "Voltage Statistics"; break;
                case 0x2B1B: strName = "Volume Flow"; break;
                case 0x2B1C: strName = "Chromaticity Coordinate"; break;
                case 0x2B1D: strName = "RC Feature"; break;
                case 0x2B1E: strName = "RC Settings"; break;
                case 0x2B1F: strName = "Reconnection Configuration Control Point"; break;
                case 0x2B20: strName = "IDD Status Changed"; break;
                case 0x2B21: strName = "IDD Status"; break;
                case 0x2B22: strName = "IDD Annunciation Status"; break;
                case 0x2B23: strName = "IDD Features"; break;
                case 0x2B24: strName = "IDD Status Reader Control Point"; break;
                case 0x2B25: strName = "IDD Command Control Point"; break;
                case 0x2B26: strName = "IDD Command Data"; break;
                case 0x2B27: strName = "IDD Record Access Control Point"; break;
                case 0x2B28: strName = "IDD History Data"; break;
                case 0x2B29: strName = "Client Supported Features"; break;
                case 0x2B2A: strName = "Database Hash"; break;
                case 0x2B2B: strName = "BSS Control Point"; break;
                case 0x2B2C: strName = "BSS Response"; break;
                case 0x2B2D: strName = "Emergency ID"; break;
                case 0x2B2E: strName = "Emergency Text"; break;
                // 0x2B2F to 0x2B33, five values, have no case and reach the default.
                case 0x2B34: strName = "Enhanced Blood Pressure Measurement"; break;
                case 0x2B35: strName = "Enhanced Intermediate Cuff Pressure"; break;
                case 0x2B36: strName = "Blood Pressure Record"; break;
                // 0x2B37 has no case between 0x2B36 and 0x2B38.
                case 0x2B38: strName = "BR-EDR Handover Data"; break;
                case 0x2B39: strName = "Bluetooth SIG Data"; break;
                case 0x2B3A: strName = "Server Supported Features"; break;
                case 0x2B3B: strName = "Physical Activity Monitor Features"; break;
                case 0x2B3C: strName = "General Activity Instantaneous Data"; break;
                case 0x2B3D: strName = "General Activity Summary Data"; break;
                case 0x2B3E: strName = "CardioRespiratory Activity Instantaneous Data"; break;
                case 0x2B3F: strName = "CardioRespiratory Activity Summary Data"; break;
                case 0x2B40: strName = "Step Counter Activity Summary Data"; break;
                case 0x2B41: strName = "Sleep Activity Instantaneous Data"; break;
                case 0x2B42: strName = "Sleep Activity Summary Data"; break;
                case 0x2B43: strName = "Physical Activity Monitor Control Point"; break;
                case 0x2B44: strName = "Current Session"; break;
                case 0x2B45: strName = "Session"; break;
                case 0x2B46: strName = "Preferred Units"; break;
                case 0x2B47: strName = "High Resolution Height"; break;
                case 0x2B48: strName = "Middle Name"; break;
                case 0x2B49: strName = "Stride Length"; break;
                case 0x2B4A: strName = "Handedness"; break;
                case 0x2B4B: strName = "Device Wearing Position"; break;
                case 0x2B4C: strName = "Four Zone Heart Rate Limits"; break;
                case 0x2B4D: strName = "High Intensity Exercise Threshold"; break;
                case 0x2B4E: strName = "Activity Goal"; break;
                case 0x2B4F: strName = "Sedentary Interval Notification"; break;
                case 0x2B50: strName = "Caloric Intake"; break;
                // The 38 values 0x2B51 to 0x2B76 have no case, so each of them reaches the
                // default.
                case 0x2B77: strName = "Audio Input State"; break;
                case 0x2B78: strName = "Gain Settings Attribute"; break;
                case 0x2B79: strName = "Audio Input Type"; break;
                case 0x2B7A: strName = "Audio Input Status"; break;
                case 0x2B7B: strName = "Audio Input Control Point"; break;
                case 0x2B7C: strName = "Audio Input Description"; break;
                case 0x2B7D: strName = "Volume State"; break;
                case 0x2B7E: strName = "Volume Control Point"; break;
                case 0x2B7F: strName = "Volume Flags"; break;
                case 0x2B80: strName = "Offset State"; break;
                case 0x2B81: strName = "Audio Location"; break;
                case 0x2B82: strName = "Volume Offset Control Point"; break;
                case 0x2B83: strName = "Audio Output Description"; break;
                case 0x2B84: strName = "Set Identity Resolving Key Characteristic"; break;
                case 0x2B85: strName = "Size Characteristic"; break;
                case 0x2B86: strName = "Lock Characteristic"; break;
                case 0x2B87: strName = "Rank Characteristic"; break;
                // 0x2B88 to 0x2B8D, six values, have no case and reach the default.
                case 0x2B8E: strName = "Device Time Feature"; break;
                case 0x2B8F: strName = "Device Time Parameters"; break;
                // Same label as service 0x1847. Characteristic and service share the display name
                // "Device Time".
                case 0x2B90: strName = "Device Time"; break;
                case 0x2B91: strName = "Device Time Control Point"; break;
                case 0x2B92: strName = "Time Change Log Data"; break;
                case 0x2B93: strName = "Media Player Name"; break;
                case 0x2B94: strName = "Media Player Icon Object ID"; break;
                case 0x2B95: strName = "Media Player Icon URL"; break;
                case 0x2B96: strName = "Track Changed"; break;
                case 0x2B97: strName = "Track Title"; break;
                case 0x2B98: strName = "Track Duration"; break;
                case 0x2B99: strName = "Track Position"; break;
                case 0x2B9A: strName = "Playback Speed"; break;
                case 0x2B9B: strName = "Seeking Speed"; break;
                case 0x2B9C: strName = "Current Track Segments Object ID"; break;
                case 0x2B9D: strName = "Current Track Object ID"; break;
                case 0x2B9E: strName = "Next Track Object ID"; break;
                case 0x2B9F: strName = "Parent Group Object ID"; break;
                case 0x2BA0: strName = "Current Group Object ID"; break;
                case 0x2BA1: strName = "Playing Order"; break;
                case 0x2BA2: strName = "Playing Orders Supported"; break;
                case 0x2BA3: strName = "Media State"; break;
                case 0x2BA4: strName = "Media Control Point"; break;
                case 0x2BA5: strName = "Media Control Point Opcodes Supported"; break;
                case 0x2BA6: strName = "Search Results Object ID"; break;
                case 0x2BA7: strName = "Search Control Point"; break;
                // 0x2BA8 has no case between 0x2BA7 and 0x2BA9.
                case 0x2BA9: strName = "Media Player Icon Object Type"; break;
                case 0x2BAA: strName = "Track Segments Object Type"; break;
                case 0x2BAB: strName = "Track Object Type"; break;
                case 0x2BAC: strName = "Group Object Type"; break;
                case 0x2BAD: strName = "Constant Tone Extension Enable"; break;
                case 0x2BAE: strName = "Advertising Constant Tone Extension Minimum Length"; break;
                case 0x2BAF: strName = "Advertising Constant Tone Extension Minimum Transmit Count"; break;
                case 0x2BB0: strName = "Advertising Constant Tone Extension Transmit Duration"; break;
                case 0x2BB1: strName = "Advertising Constant Tone Extension Interval"; break;
                case 0x2BB2: strName = "Advertising Constant Tone Extension PHY"; break;
                case 0x2BB3: strName = "Bearer Provider Name"; break;
                case 0x2BB4: strName = "Bearer UCI"; break;
                case 0x2BB5: strName = "Bearer Technology"; break;
                case 0x2BB6: strName = "Bearer URI Schemes Supported List"; break;
                case 0x2BB7: strName = "Bearer Signal Strength"; break;
                case 0x2BB8: strName = "Bearer Signal Strength Reporting Interval"; break;
                case 0x2BB9: strName = "Bearer List Current Calls"; break;
                case 0x2BBA: strName = "Content Control ID"; break;
                case 0x2BBB: strName = "Status Flags"; break;
                case 0x2BBC: strName = "Incoming Call Target Bearer URI"; break;
                case 0x2BBD: strName = "Call State"; break;
                case 0x2BBE: strName = "Call Control Point"; break;
                case 0x2BBF: strName = "Call Control Point Optional Opcodes"; break;
                case 0x2BC0: strName = "Termination Reason"; break;
                case 0x2BC1: strName = "Incoming Call"; break;
                case 0x2BC2: strName = "Call Friendly Name"; break;
                case 0x2BC3: strName = "Mute"; break;
                case 0x2BC4: strName = "Sink ASE"; break;
                case 0x2BC5: strName = "Source ASE"; break;
                case 0x2BC6: strName = "ASE Control Point"; break;
                case 0x2BC7: strName = "Broadcast Audio Scan Control Point"; break;
                case 0x2BC8: strName = "Broadcast Receive State"; break;
                case 0x2BC9: strName = "Sink PAC"; break;
                case 0x2BCA: strName = "Sink Audio Locations"; break;
                case 0x2BCB: strName = "Source PAC"; break;
                case 0x2BCC: strName = "Source Audio Locations"; break;
                case 0x2BCD: strName = "Available Audio Contexts"; break;
                case 0x2BCE: strName = "Supported Audio Contexts"; break;
                case 0x2BCF: strName = "Ammonia Concentration"; break;
                case 0x2BD0: strName = "Carbon Monoxide Concentration"; break;
                case 0x2BD1: strName = "Methane Concentration"; break;
                case 0x2BD2: strName = "Nitrogen Dioxide Concentration"; break;
                case 0x2BD3: strName = "Non-Methane Volatile Organic Compounds Concentration"; break;
                case 0x2BD4: strName = "Ozone Concentration"; break;
                case 0x2BD5: strName = "Particulate Matter - PM1 Concentration"; break;
                case 0x2BD6: strName = "Particulate Matter - PM2.5 Concentration"; break;
                case 0x2BD7: strName = "Particulate Matter - PM10 Concentration"; break;
                case 0x2BD8: strName = "Sulfur Dioxide Concentration"; break;
                // This is the last case of the switch. Example:
                // 00002BDA-0000-1000-8000-00805F9B34FB passes the base check but has no case, so
                // the default path names it. The same holds for every value above it up to 0xFFFF.
                case 0x2BD9: strName = "Sulfur Hexafluoride Concentration"; break;

                // No standard case matched. The full 128-bit GUID is then compared against the
                // custom table.
                default:
                    // The full guid is passed, so only an entry stored in base-UUID form could
                    // match here. With the entries listed in GATT_CustomServiceList none is in
                    // that form, so every base-UUID GUID that reaches this point comes back as
                    // "(Unknown service)".
                    strName = GATT_CustomServiceName_GetString(guid);
                    break;
            }
            // strName holds either a case literal or the custom lookup's answer, because the
            // switch has no other exit.
            return strName;
        }
        /// <summary>
        /// Linear search over the custom table by full GUID equality. The first matching entry
        /// wins, so if a GUID were listed twice, the later name would never be shown. When nothing
        /// matches, the label says "service" even if the GUID belongs to a characteristic or
        /// descriptor.
        /// </summary>
        private string GATT_CustomServiceName_GetString(Guid guid)
        {
            // Example: D68C0003-A21B-11E5-8CB8-0002A5D5C51B is in the list and returns "Write
            // Characteristic". D68C0006-A21B-11E5-8CB8-0002A5D5C51B, with the same tail, is not in
            // the list and returns this default.
            string strName = "(Unknown service)";
            // An empty list simply yields the default label. The list is built in the field
            // initializer, so it is never null here unless reassigned.
            foreach (GATT_CustomService customService in this.GATT_CustomServiceList)
            {
                // Guid equality compares all 16 bytes. Letter case in the source strings does not
                // affect matching, because the strings were parsed into Guid values.
                if (guid == customService.guid)
                {
                    // Names are not unique. "Switch State Characteristic" is stored under two
                    // different GUIDs, so the returned text alone cannot tell which entry matched.
                    strName = customService.name;
                    // Stopping at the first hit means the cost grows with an entry's position in
                    // the list. A miss always compares against every entry.
                    break;
                }
            }

            return strName;
        }

        
        /// <summary>
        /// Decodes the 2-byte little-endian Appearance value. The array must hold at least two
        /// bytes, otherwise the indexing throws IndexOutOfRangeException; a null array throws
        /// NullReferenceException. Any bytes past index 1 are ignored.
        /// </summary>
        public string GATT_Appearance2String(byte[] bytes)
        {
            // Byte order matters. {0xC1, 0x03} gives 0x03C1, but the same bytes reversed, {0x03,
            // 0xC1}, give 0xC103, which has no case and returns "Unknown".
            string strName;
            // Example: {0xC1, 0x03} gives 0xC1 + (0x03 << 8) = 0x03C1, "Keyboard". Appearance
            // values pack a category in the upper 10 bits and a subcategory in the lower 6. 0x03C1
            // >> 6 = 0x0F is the category and 0x03C1 & 0x3F = 1 is the subcategory. Each "Generic"
            // entry is its category with subcategory 0.
            ushort value = (ushort)(bytes[0] + (bytes[1] << 8));
            // Only exact values are named. An unlisted subcategory of a known category falls to
            // "Unknown" rather than to its category's Generic name.
            switch (value)
            {
                // Generic Category
                case 0x0000: strName = "Generic Unknown"; break;
                // 0x0040 >> 6 = 1, so each later category starts 0x40 above the previous one:
                // 0x0080 is 2 and 0x00C0 is 3. Value 0x0000 returns "Generic Unknown", which is a
                // different string from the "Unknown" the default gives.
                case 0x0040: strName = "Generic Phone"; break;
                // Computer is category 2, and its subcategories 0x0081 to 0x008F are 1 to 15, all
                // listed. 0x0090 is subcategory 16 of the same category (0x90 >> 6 = 2, 0x90 &
                // 0x3F = 16); it has no case and returns "Unknown".
                case 0x0080: strName = "Generic Computer"; break;
                case 0x0081: strName = "Desktop Workstation"; break;
                case 0x0082: strName = "Serverclass Computer"; break;
                case 0x0083: strName = "Laptop "; break;
                case 0x0084: strName = "Handheld PC/PDA (clamshell)"; break;
                case 0x0085: strName = "Palmsize PC/PDA"; break;
                case 0x0086: strName = "Wearable computer (watch)"; break;
                case 0x0087: strName = "Tablet "; break;
                case 0x0088: strName = "Docking Station"; break;
                case 0x0089: strName = "All in One"; break;
                case 0x008A: strName = "Blade Server"; break;
                case 0x008B: strName = "Convertible "; break;
                case 0x008C: strName = "Detachable "; break;
                case 0x008D: strName = "IoT Gateway"; break;
                case 0x008E: strName = "Mini PC"; break;
                case 0x008F: strName = "Stick PC"; break;
                // 0x00C0 >> 6 = 3, and 0x00C2 & 0x3F = 2 is the last subcategory listed for it.
                case 0x00C0: strName = "Generic Watch"; break;
                case 0x00C1: strName = "Sports Watch"; break;
                case 0x00C2: strName = "Smartwatch "; break;
                // Categories 4 to 11, from 0x0100 to 0x02C0, list only subcategory 0. Example:
                // {0x01, 0x01} gives 0x0101, subcategory 1 of category 4, which returns "Unknown".
                case 0x0100: strName = "Generic Clock"; break;
                case 0x0140: strName = "Generic Display"; break;
                case 0x0180: strName = "Generic Remote Control"; break;
                case 0x01C0: strName = "Generic Eyeglasses"; break;
                case 0x0200: strName = "Generic Tag"; break;
                case 0x0240: strName = "Generic Keyring"; break;
                case 0x0280: strName = "Generic Media Player"; break;
                case 0x02C0: strName = "Generic Barcode Scanner"; break;
                // 0x0300 >> 6 = 12, and 0x0301 is subcategory 1 of it.
                case 0x0300: strName = "Generic Thermometer"; break;
                case 0x0301: strName = "Ear Thermometer"; break;
                // 0x0340 >> 6 = 13 and 0x0341 & 0x3F = 1, so the belt is subcategory 1 of category
                // 13.
                case 0x0340: strName = "Generic Heart Rate Sensor"; break;
                case 0x0341: strName = "Heart Rate Belt"; break;
                // 0x0380 >> 6 = 14, with subcategories 1 and 2 listed.
                case 0x0380: strName = "Generic Blood Pressure"; break;
                case 0x0381: strName = "Arm Blood Pressure"; break;
                case 0x0382: strName = "Wrist Blood Pressure"; break;
                case 0x03C0: strName = "Generic Human Interface Device"; break;
                case 0x03C1: strName = "Keyboard"; break;
                case 0x03C2: strName = "Mouse"; break;
                case 0x03C3: strName = "Joystick"; break;
                case 0x03C4: strName = "Gamepad"; break;
                case 0x03C5: strName = "Digitizer Tablet"; break;
                case 0x03C6: strName = "Card Reader"; break;
                case 0x03C7: strName = "Digital Pen"; break;
                case 0x03C8: strName = "Barcode Scanner"; break;
                // Example: {0x00, 0x04} gives 0x0400. Since 0x0400 >> 6 = 16, this category is
                // listed with no subcategories.
                case 0x0400: strName = "Generic Glucose Meter"; break;
                // 0x0440 >> 6 = 17, with subcategories 1 to 3 listed.
                case 0x0440: strName = "Generic Running Walking Sensor"; break;
                case 0x0441: strName = "InShoe Running Walking Sensor"; break;
                case 0x0442: strName = "OnShoe Running Walking Sensor"; break;
                case 0x0443: strName = "OnHip Running Walking Sensor"; break;
                // Example: {0x85, 0x04} gives 0x0485. Since 0x0485 >> 6 = 18 and 0x0485 & 0x3F =
                // 5, the result is "Speed and Cadence Sensor".
                case 0x0480: strName = "Generic Cycling"; break;
                case 0x0481: strName = "Cycling Computer"; break;
                case 0x0482: strName = "Speed Sensor"; break;
                case 0x0483: strName = "Cadence Sensor"; break;
                case 0x0484: strName = "Power Sensor"; break;
                case 0x0485: strName = "Speed and Cadence Sensor"; break;
                // 0x04C0 >> 6 = 19. Its subcategories run to 0x04CC & 0x3F = 12, and every one
                // from 1 to 12 is listed.
                case 0x04C0: strName = "Generic Control Device"; break;
                case 0x04C1: strName = "Switch"; break;
                case 0x04C2: strName = "Multiswitch"; break;
                case 0x04C3: strName = "Button"; break;
                case 0x04C4: strName = "Slider"; break;
                case 0x04C5: strName = "Rotary Switch"; break;
                case 0x04C6: strName = "Touch Panel"; break;
                case 0x04C7: strName = "Single Switch"; break;
                case 0x04C8: strName = "Double Switch"; break;
                case 0x04C9: strName = "Triple Switch"; break;
                case 0x04CA: strName = "Battery Switch"; break;
                case 0x04CB: strName = "Energy Harvesting Switch"; break;
                case 0x04CC: strName = "Push Button"; break;
                // 0x0500 >> 6 = 20, with subcategories 1 to 3 listed.
                case 0x0500: strName = "Generic Network Device"; break;
                case 0x0501: strName = "Access Point"; break;
                case 0x0502: strName = "Mesh Device"; break;
                case 0x0503: strName = "Mesh Network Proxy"; break;
                // 0x0540 >> 6 = 21. Its listed subcategories reach 0x0559 & 0x3F = 25, so 0x055A
                // returns "Unknown". 0x0552 and 0x0556 are different values whose names differ
                // only in letter case.
                case 0x0540: strName = "Generic Sensor"; break;
                case 0x0541: strName = "Motion Sensor"; break;
                case 0x0542: strName = "Air quality Sensor"; break;
                case 0x0543: strName = "Temperature Sensor "; break;
                case 0x0544: strName = "Humidity Sensor"; break;
                case 0x0545: strName = "Leak Sensor"; break;
                case 0x0546: strName = "Smoke Sensor"; break;
                case 0x0547: strName = "Occupancy Sensor"; break;
                case 0x0548: strName = "Contact Sensor"; break;
                case 0x0549: strName = "Carbon Monoxide Sensor"; break;
                case 0x054A: strName = "Carbon Dioxide Sensor"; break;
                case 0x054B: strName = "Ambient Light Sensor"; break;
                case 0x054C: strName = "Energy Sensor"; break;
                case 0x054D: strName = "Color Light Sensor"; break;
                case 0x054E: strName = "Rain Sensor"; break;
                case 0x054F: strName = "Fire Sensor"; break;
                case 0x0550: strName = "Wind Sensor"; break;
                case 0x0551: strName = "Proximity Sensor"; break;
                case 0x0552: strName = "MultiSensor"; break;
                case 0x0553: strName = "Flush mounted sensor"; break;
                case 0x0554: strName = "Ceiling mounted sensor"; break;
                case 0x0555: strName = "Wall mounted sensor"; break;
                case 0x0556: strName = "Multisensor"; break;
                case 0x0557: strName = "Energy Meter"; break;
                case 0x0558: strName = "Flame Detector"; break;
                case 0x0559: strName = "Vehicle Tire Pressure Sensor"; break;
                // 0x0580 >> 6 = 22, and subcategories 1 to 25 (0x0599 & 0x3F) are all listed.
                case 0x0580: strName = "Generic Light Fixtures"; break;
                case 0x0581: strName = "Wall Light"; break;
                case 0x0582: strName = "Ceiling Light"; break;
                case 0x0583: strName = "Floor Light"; break;
                case 0x0584: strName = "Cabinet Light"; break;
                case 0x0585: strName = "Desk Light"; break;
                case 0x0586: strName = "Troffer Light"; break;
                case 0x0587: strName = "Pendant Light"; break;
                case 0x0588: strName = "Inground Light"; break;
                case 0x0589: strName = "Flood Light"; break;
                case 0x058A: strName = "Underwater Light"; break;
                case 0x058B: strName = "Bollard with Light"; break;
                case 0x058C: strName = "Pathway Light"; break;
                case 0x058D: strName = "Garden Light"; break;
                case 0x058E: strName = "Poletop Light"; break;
                case 0x058F: strName = "Spotlight"; break;
                case 0x0590: strName = "Linear Light"; break;
                case 0x0591: strName = "Street Light"; break;
                case 0x0592: strName = "Shelves Light"; break;
                case 0x0593: strName = "Bay Light"; break;
                case 0x0594: strName = "Emergency Exit Light"; break;
                case 0x0595: strName = "Light controller"; break;
                case 0x0596: strName = "Light driver"; break;
                case 0x0597: strName = "Bulb"; break;
                case 0x0598: strName = "Lowbay Light"; break;
                case 0x0599: strName = "Highbay Light"; break;
                // 0x05C0 >> 6 = 23, with subcategories 1 to 6 listed.
                case 0x05C0: strName = "Generic Fan"; break;
                case 0x05C1: strName = "Ceiling Fan"; break;
                case 0x05C2: strName = "Axial Fan"; break;
                case 0x05C3: strName = "Exhaust Fan"; break;
                case 0x05C4: strName = "Pedestal Fan"; break;
                case 0x05C5: strName = "Desk Fan"; break;
                case 0x05C6: strName = "Wall Fan"; break;
                // 0x0600 >> 6 = 24, and 0x060B & 0x3F = 11 is its last listed subcategory.
                case 0x0600: strName = "Generic HVAC"; break;
                case 0x0601: strName = "Thermostat"; break;
                case 0x0602: strName = "Humidifier"; break;
                case 0x0603: strName = "Dehumidifier"; break;
                case 0x0604: strName = "Heater"; break;
                case 0x0605: strName = "Radiator"; break;
                case 0x0606: strName = "Boiler"; break;
                case 0x0607: strName = "Heat pump"; break;
                case 0x0608: strName = "Infrared heater"; break;
                case 0x0609: strName = "Radiant panel heater"; break;
                case 0x060A: strName = "Fan heater"; break;
                case 0x060B: strName = "Air curtain"; break;
                // 0x0640 and 0x0680 are categories 25 and 26, each listed with subcategory 0 only.
                case 0x0640: strName = "Generic Air Conditioning"; break;
                case 0x0680: strName = "Generic Humidifier"; break;
                // 0x06C0 >> 6 = 27. Its subcategories 0x06C1 to 0x06C7 are 1 to 7, while the same
                // names under 0x0605 to 0x060B are subcategories 5 to 11 of category 24.
                case 0x06C0: strName = "Generic Heating"; break;
                // 0x06C1 to 0x06C7 repeat the names of 0x0605 to 0x060B under a different category
                // value. Both ranges are kept, so either encoding a device reports gets a name.
                case 0x06C1: strName = "Radiator"; break;
                case 0x06C2: strName = "Boiler"; break;
                case 0x06C3: strName = "Heat Pump"; break;
                case 0x06C4: strName = "Infrared Heater"; break;
                case 0x06C5: strName = "Radiant Panel Heater"; break;
                case 0x06C6: strName = "Fan Heater"; break;
                case 0x06C7: strName = "Air Curtain"; break;
                // 0x0700 >> 6 = 28, with subcategories 1 to 9 listed.
                case 0x0700: strName = "Generic Access Control"; break;
                case 0x0701: strName = "Access Door"; break;
                case 0x0702: strName = "Garage Door"; break;
                case 0x0703: strName = "Emergency Exit Door"; break;
                case 0x0704: strName = "Access Lock"; break;
                case 0x0705: strName = "Elevator"; break;
                case 0x0706: strName = "Window"; break;
                case 0x0707: strName = "Entrance Gate"; break;
                case 0x0708: strName = "Door Lock"; break;
                case 0x0709: strName = "Locker"; break;
                // 0x0740 >> 6 = 29, with subcategories 1 to 5 listed.
                case 0x0740: strName = "Generic Motorized Device"; break;
                case 0x0741: strName = "Motorized Gate"; break;
                case 0x0742: strName = "Awning"; break;
                case 0x0743: strName = "Blinds or Shades"; break;
                case 0x0744: strName = "Curtains"; break;
                case 0x0745: strName = "Screen"; break;
                // 0x0780 >> 6 = 30, with subcategories 1 to 9 listed.
                case 0x0780: strName = "Generic Power Device"; break;
                case 0x0781: strName = "Power Outlet"; break;
                case 0x0782: strName = "Power Strip"; break;
                case 0x0783: strName = "Plug"; break;
                case 0x0784: strName = "Power Supply"; break;
                case 0x0785: strName = "LED Driver"; break;
                case 0x0786: strName = "Fluorescent Lamp Gear"; break;
                case 0x0787: strName = "HID Lamp Gear"; break;
                case 0x0788: strName = "Charge Case"; break;
                case 0x0789: strName = "Power Bank"; break;
                // 0x07C0 >> 6 = 31, with subcategories 1 to 6 listed.
                case 0x07C0: strName = "Generic Light Source"; break;
                case 0x07C1: strName = "Incandescent Light Bulb"; break;
                case 0x07C2: strName = "LED Lamp"; break;
                case 0x07C3: strName = "HID Lamp"; break;
                case 0x07C4: strName = "Fluorescent Lamp"; break;
                case 0x07C5: strName = "LED Array"; break;
                case 0x07C6: strName = "MultiColor LED Array"; break;
                // 0x0800 >> 6 = 32, with subcategories 1 to 6 listed.
                case 0x0800: strName = "Generic Window Covering"; break;
                case 0x0801: strName = "Window Shades"; break;
                case 0x0802: strName = "Window Blinds"; break;
                case 0x0803: strName = "Window Awning"; break;
                case 0x0804: strName = "Window Curtain"; break;
                case 0x0805: strName = "Exterior Shutter"; break;
                case 0x0806: strName = "Exterior Screen"; break;
                // 0x0840 >> 6 = 33, with subcategories 1 to 5 listed.
                case 0x0840: strName = "Generic Audio Sink"; break;
                case 0x0841: strName = "Standalone Speaker"; break;
                case 0x0842: strName = "Soundbar"; break;
                case 0x0843: strName = "Bookshelf Speaker"; break;
                case 0x0844: strName = "Standmounted Speaker"; break;
                case 0x0845: strName = "Speakerphone"; break;
                // 0x0880 >> 6 = 34, with subcategories 1 to 9 listed.
                case 0x0880: strName = "Generic Audio Source"; break;
                case 0x0881: strName = "Microphone"; break;
                case 0x0882: strName = "Alarm"; break;
                case 0x0883: strName = "Bell"; break;
                case 0x0884: strName = "Horn"; break;
                case 0x0885: strName = "Broadcasting Device"; break;
                case 0x0886: strName = "Service Desk"; break;
                case 0x0887: strName = "Kiosk"; break;
                case 0x0888: strName = "Broadcasting Room"; break;
                case 0x0889: strName = "Auditorium"; break;
                // 0x08C0 >> 6 = 35, and 0x08CF & 0x3F = 15, so every subcategory from 1 to 15 is
                // listed.
                case 0x08C0: strName = "Generic Motorized Vehicle"; break;
                case 0x08C1: strName = "Car"; break;
                case 0x08C2: strName = "Large Goods Vehicle"; break;
                case 0x08C3: strName = "2Wheeled Vehicle"; break;
                case 0x08C4: strName = "Motorbike"; break;
                case 0x08C5: strName = "Scooter"; break;
                case 0x08C6: strName = "Moped"; break;
                case 0x08C7: strName = "3Wheeled Vehicle"; break;
                case 0x08C8: strName = "Light Vehicle"; break;
                case 0x08C9: strName = "Quad Bike"; break;
                case 0x08CA: strName = "Minibus"; break;
                case 0x08CB: strName = "Bus"; break;
                case 0x08CC: strName = "Trolley"; break;
                case 0x08CD: strName = "Agricultural Vehicle"; break;
                case 0x08CE: strName = "Camper / Caravan"; break;
                case 0x08CF: strName = "Recreational Vehicle / Motor Home"; break;
                // 0x0900 >> 6 = 36, and 0x090F & 0x3F = 15 is its last listed subcategory.
                case 0x0900: strName = "Generic Domestic Appliance"; break;
                case 0x0901: strName = "Refrigerator"; break;
                case 0x0902: strName = "Freezer"; break;
                case 0x0903: strName = "Oven"; break;
                case 0x0904: strName = "Microwave"; break;
                case 0x0905: strName = "Toaster"; break;
                case 0x0906: strName = "Washing Machine"; break;
                case 0x0907: strName = "Dryer"; break;
                case 0x0908: strName = "Coffee maker"; break;
                case 0x0909: strName = "Clothes iron"; break;
                case 0x090A: strName = "Curling iron"; break;
                case 0x090B: strName = "Hair dryer"; break;
                case 0x090C: strName = "Vacuum cleaner"; break;
                case 0x090D: strName = "Robotic vacuum cleaner"; break;
                case 0x090E: strName = "Rice cooker"; break;
                case 0x090F: strName = "Clothes steamer"; break;
                // 0x0940 >> 6 = 37, with subcategories 1 to 4 listed.
                case 0x0940: strName = "Generic Wearable Audio Device"; break;
                case 0x0941: strName = "Earbud"; break;
                case 0x0942: strName = "Headset"; break;
                case 0x0943: strName = "Headphones"; break;
                case 0x0944: strName = "Neck Band"; break;
                // 0x0980 >> 6 = 38, with subcategories 1 to 4 listed.
                case 0x0980: strName = "Generic Aircraft"; break;
                case 0x0981: strName = "Light Aircraft"; break;
                case 0x0982: strName = "Microlight"; break;
                case 0x0983: strName = "Paraglider"; break;
                case 0x0984: strName = "Large Passenger Aircraft"; break;
                // 0x09C0 >> 6 = 39, with subcategories 1 to 10 listed.
                case 0x09C0: strName = "Generic AV Equipment"; break;
                case 0x09C1: strName = "Amplifier"; break;
                case 0x09C2: strName = "Receiver"; break;
                case 0x09C3: strName = "Radio"; break;
                case 0x09C4: strName = "Tuner"; break;
                case 0x09C5: strName = "Turntable"; break;
                case 0x09C6: strName = "CD Player"; break;
                case 0x09C7: strName = "DVD Player"; break;
                case 0x09C8: strName = "Bluray Player"; break;
                case 0x09C9: strName = "Optical Disc Player"; break;
                case 0x09CA: strName = "SetTop Box"; break;
                // 0x0A00 >> 6 = 40, with subcategories 1 to 3 listed.
                case 0x0A00: strName = "Generic Display Equipment"; break;
                case 0x0A01: strName = "Television"; break;
                case 0x0A02: strName = "Monitor"; break;
                case 0x0A03: strName = "Projector"; break;
                // 0x0A40 >> 6 = 41, and 0x0A43 & 0x3F = 3 is its last listed subcategory.
                case 0x0A40: strName = "Generic Hearing aid"; break;
                case 0x0A41: strName = "Inear hearing aid"; break;
                case 0x0A42: strName = "Behindear hearing aid"; break;
                case 0x0A43: strName = "Cochlear Implant"; break;
                // 0x0A80 >> 6 = 42, with subcategories 1 and 2 listed.
                case 0x0A80: strName = "Generic Gaming"; break;
                case 0x0A81: strName = "Home Video Game Console"; break;
                case 0x0A82: strName = "Portable handheld console"; break;
                // 0x0AC0 >> 6 = 43. Categories 0 to 43 each have at least their subcategory-0
                // entry.
                case 0x0AC0: strName = "Generic Signage"; break;
                case 0x0AC1: strName = "Digital Signage"; break;
                case 0x0AC2: strName = "Electronic Label"; break;
                // 0x0C40 >> 6 = 49. Categories 44 to 48, values 0x0B00 to 0x0C3F, have no case at
                // all, so for example {0x00, 0x0B} returns "Unknown".
                case 0x0C40: strName = "Generic Pulse Oximeter"; break;
                case 0x0C41: strName = "Fingertip Pulse Oximeter"; break;
                case 0x0C42: strName = "Wrist Worn Pulse Oximeter"; break;
                // 0x0C80 >> 6 = 50, listed without subcategories.
                case 0x0C80: strName = "Generic Weight Scale"; break;
                // 0x0CC0 >> 6 = 51, with subcategories 1 and 2 listed.
                case 0x0CC0: strName = "Generic Personal Mobility Device"; break;
                case 0x0CC1: strName = "Powered Wheelchair"; break;
                case 0x0CC2: strName = "Mobility Scooter"; break;
                // 0x0D00 >> 6 = 52, listed without subcategories.
                case 0x0D00: strName = "Generic Continuous Glucose Monitor"; break;
                // 0x0D40 >> 6 = 53. Only subcategories 1, 4 and 8 are listed (0x0D41, 0x0D44,
                // 0x0D48), so 0x0D42, 0x0D43 and 0x0D45 to 0x0D47 return "Unknown".
                case 0x0D40: strName = "Generic Insulin Pump"; break;
                case 0x0D41: strName = "Insulin Pump, durable pump"; break;
                case 0x0D44: strName = "Insulin Pump, patch pump"; break;
                case 0x0D48: strName = "Insulin Pen"; break;
                // 0x0D80 >> 6 = 54, listed without subcategories.
                case 0x0D80: strName = "Generic Medication Delivery"; break;
                // 0x1440 >> 6 = 81. Categories 55 to 80, values 0x0DC0 to 0x143F, have no case
                // between the previous entry and this one.
                case 0x1440: strName = "Generic Outdoor Sports Activity"; break;
                case 0x1441: strName = "Location Display"; break;
                case 0x1442: strName = "Location and Navigation Display"; break;
                case 0x1443: strName = "Location Pod"; break;
                // This is the highest value listed, so anything above 0x1444 returns "Unknown".
                // Example: {0xFF, 0xFF} gives 0xFFFF.
                case 0x1444: strName = "Location and Navigation Pod"; break;

                // Unlike the GUID lookup, there is no custom fallback here. Every unlisted value
                // maps to the same fixed text.
                default:
                    // Example: {0x7F, 0x00} gives 0x007F, subcategory 63 of category 1 (0x7F >> 6
                    // = 1, 0x7F & 0x3F = 63), which has no case and gets this text.
                    strName = "Unknown";
                    break;
            }
            // strName is never null here, because every case and the default assign a string
            // literal.
            return strName;
        }
        
        /// <summary>
        /// This is a per-instance table, built each time a Utility is constructed. Each Guid string
        /// is parsed at construction, so a malformed entry makes the constructor throw
        /// FormatException. The list is searched in order, and only the full 128-bit value is
        /// matched. The names cover services and their characteristics alike, because the same
        /// lookup serves both.
        /// </summary>
        List<GATT_CustomService> GATT_CustomServiceList = new List<GATT_CustomService>()
        {
            new GATT_CustomService(){ guid = new System.Guid("58831926-5F05-4267-AB01-B4968E8EFCE0"), name = "Elmerex LED Switch Service"},
            new GATT_CustomService(){ guid = new System.Guid("58837F57-5F05-4267-AB01-B4968E8EFCE0"), name = "Switch State Characteristic"},
            new GATT_CustomService(){ guid = new System.Guid("5883C32F-5F05-4267-AB01-B4968E8EFCE0"), name = "LED Blink Rate Characteristic"},


            new GATT_CustomService(){ guid = new System.Guid("9CEF3D10-7FAB-49DC-AB89-762C9079FE96"), name = "Elmerex Throughput Service"},
            new GATT_CustomService(){ guid = new System.Guid("9CEF3D11-7FAB-49DC-AB89-762C9079FE96"), name = "Throughput Data 1 Characteristic"},
            new GATT_CustomService(){ guid = new System.Guid("9CEF3D12-7FAB-49DC-AB89-762C9079FE96"), name = "Throughput Data 2 Characteristic"},


            new GATT_CustomService(){ guid = new System.Guid("D68C0001-A21B-11E5-8CB8-0002A5D5C51B"), name = "Elmerex Virtual UART Service"},
            new GATT_CustomService(){ guid = new System.Guid("D68C0002-A21B-11E5-8CB8-0002A5D5C51B"), name = "Indication Characteristic"},
            new GATT_CustomService(){ guid = new System.Guid("D68C0003-A21B-11E5-8CB8-0002A5D5C51B"), name = "Write Characteristic"},
            new GATT_CustomService(){ guid = new System.Guid("D68C0004-A21B-11E5-8CB8-0002A5D5C51B"), name = "Notification Characteristic"},
            new GATT_CustomService(){ guid = new System.Guid("D68C0005-A21B-11E5-8CB8-0002A5D5C51B"), name = "Write without response Characteristic"},

            new GATT_CustomService(){ guid = new System.Guid("01010000-0000-0000-0000-000000000080"), name = "Elmerex Firmware Update Service"},
            new GATT_CustomService(){ guid = new System.Guid("02010000-0000-0000-0000-000000000080"), name = "Firmware Update Control Data"},
            new GATT_CustomService(){ guid = new System.Guid("03010000-0000-0000-0000-000000000080"), name = "Firmware Update Data"},


            new GATT_CustomService(){ guid = new System.Guid("A7660001-4B1E-4D6E-91C4-997BA9B6FC07"), name = "Elmerex Beacon Updater Service"},
            new GATT_CustomService(){ guid = new System.Guid("A7660002-4B1E-4D6E-91C4-997BA9B6FC07"), name = "Advertising Information"},
            new GATT_CustomService(){ guid = new System.Guid("A7660003-4B1E-4D6E-91C4-997BA9B6FC07"), name = "Advertising Data"},
            new GATT_CustomService(){ guid = new System.Guid("A7660004-4B1E-4D6E-91C4-997BA9B6FC07"), name = "Code Flash Memory Updated Count"},
            new GATT_CustomService(){ guid = new System.Guid("A7660005-4B1E-4D6E-91C4-997BA9B6FC07"), name = "Data Flash Memory Updated Count"},


            new GATT_CustomService(){ guid = new System.Guid("5BC1B9F7-A1F1-40AF-9043-C43692C18D7A"), name = "Elmerex Sample Custom Service"},
            new GATT_CustomService(){ guid = new System.Guid("5BC18D80-A1F1-40AF-9043-C43692C18D7A"), name = "Switch State Characteristic"},
            new GATT_CustomService(){ guid = new System.Guid("5BC143EE-A1F1-40AF-9043-C43692C18D7A"), name = "LED Control Characteristic"},

            new GATT_CustomService(){ guid = new System.Guid("64800001-FAC7-4B08-AFA8-7D89FC4BBB41"), name = "Elmerex Data Exchange Sample Program Service(Tag)"},
            new GATT_CustomService(){ guid = new System.Guid("64800002-FAC7-4B08-AFA8-7D89FC4BBB41"), name = "Elmerex Data Exchange Sample Program Service(Reader)"},

            new GATT_CustomService(){ guid = new Guid("89D3502B-0F36-433A-8EF4-C502AD55F8DC"), name = "Apple Media Service" },
            new GATT_CustomService(){ guid = new Guid("9B3C81D8-57B1-4A8A-B8DF-0E56F7CA51C2"), name = "Remote Command" },
            new GATT_CustomService(){ guid = new Guid("2F7CABCE-808D-411F-9A0C-BB92BA96C102"), name = "Entity Update" },
            new GATT_CustomService(){ guid = new Guid("C6B2F38C-23AB-46D8-A6AB-A3A870BBD5D7"), name = "Entity Attribute" },

            new GATT_CustomService(){ guid = new System.Guid("7905F431-B5CE-4E99-A40F-4B1E122D00D0"), name = "Apple Notification Center Service"},
            new GATT_CustomService(){ guid = new System.Guid("9FBF120D-6301-42D9-8C58-25E699A21DBD"), name = "Notification Source"},
            new GATT_CustomService(){ guid = new System.Guid("69D1D8F3-45E1-49A8-9821-9BBDFDAAD9D9"), name = "Control Point"},
            new GATT_CustomService(){ guid = new System.Guid("22EAC6E9-24D6-4BB5-BE44-B36ACE7C7BFB"), name = "Data Source"}
        };
    }
}
