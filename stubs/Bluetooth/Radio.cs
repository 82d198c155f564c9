// Stand-in for the 32feet.NET Bluetooth library: the loopback "radio" that the client and the
// device dialog share.
using System;
using System.Collections.Generic;

namespace InTheHand.Net
{
    /// <summary>
    /// The devices in range come from BLUETOOTH_STANDIN_DEVICES, entries ADDRESS=PORT separated
    /// by ';': each device is whatever listens on that port of 127.0.0.1.
    /// </summary>
    internal static class Radio
    {
        public static Dictionary<string, int> DevicesInRange()
        {
            var devices = new Dictionary<string, int>();
            var setting = Environment.GetEnvironmentVariable("BLUETOOTH_STANDIN_DEVICES") ?? "";
            foreach (var entry in setting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = entry.Split('=');
                devices[BluetoothAddress.Parse(parts[0]).ToString()] = int.Parse(parts[1]);
            }

            return devices;
        }
    }
}
