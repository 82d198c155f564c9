// Stand-in for the 32feet.NET Bluetooth library: a device the dialog found.
using InTheHand.Net;

namespace InTheHand.Net.Sockets
{
    public class BluetoothDeviceInfo
    {
        private readonly BluetoothAddress _deviceAddress;

        public BluetoothDeviceInfo(BluetoothAddress deviceAddress)
        {
            _deviceAddress = deviceAddress;
        }

        public BluetoothAddress DeviceAddress { get { return _deviceAddress; } }
    }
}
