// Stand-in for the 32feet.NET Bluetooth library: only the serial port service is used.
using System;

namespace InTheHand.Net.Bluetooth
{
    public static class BluetoothService
    {
        /// <summary>
        /// The Serial Port Profile's UUID, 0x1101 on the Bluetooth base UUID.
        /// </summary>
        public static readonly Guid SerialPort = new Guid("00001101-0000-1000-8000-00805F9B34FB");
    }
}
