// Stand-in for the 32feet.NET Bluetooth library (not served, and these machines have no radio):
// the "radio" is loopback TCP, set by BLUETOOTH_STANDIN_DEVICES (see Radio.cs).
using System;
using System.Globalization;

namespace InTheHand.Net
{
    /// <summary>
    /// A 48-bit device address; ToString gives the colon form, which Parse reads back.
    /// </summary>
    public class BluetoothAddress
    {
        private readonly long _address;

        private BluetoothAddress(long address)
        {
            _address = address;
        }

        /// <summary>
        /// Takes 12 hex digits, with or without colons.
        /// </summary>
        public static BluetoothAddress Parse(string address)
        {
            var hex = address.Trim().Replace(":", "");
            if (hex.Length != 12)
                throw new FormatException("A Bluetooth address has 12 hex digits: " + address);

            return new BluetoothAddress(long.Parse(hex, NumberStyles.AllowHexSpecifier));
        }

        public override string ToString()
        {
            var hex = _address.ToString("X12");
            var pairs = new string[6];
            for (var i = 0; i < 6; i++)
                pairs[i] = hex.Substring(i * 2, 2);

            return String.Join(":", pairs);
        }
    }
}
