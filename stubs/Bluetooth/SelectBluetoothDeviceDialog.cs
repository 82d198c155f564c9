// Stand-in for the 32feet.NET Bluetooth library: a small modal dialog listing the devices that
// BLUETOOTH_STANDIN_DEVICES puts in range.
using System.Drawing;
using System.Windows.Forms;
using InTheHand.Net.Sockets;

namespace InTheHand.Windows.Forms
{
    public class SelectBluetoothDeviceDialog
    {
        private BluetoothDeviceInfo _selectedDevice;

        public DialogResult ShowDialog()
        {
            using (var form = new Form())
            {
                var devices = new ListBox { Location = new Point(12, 12), Size = new Size(260, 120) };
                foreach (var address in InTheHand.Net.Radio.DevicesInRange().Keys)
                    devices.Items.Add(address);

                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(116, 140), Enabled = false };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(197, 140) };
                // OK only once a device is chosen.
                devices.SelectedIndexChanged += (s, e) => ok.Enabled = devices.SelectedItem != null;

                form.Text = "Select Bluetooth Device";
                form.ClientSize = new Size(284, 175);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.Controls.AddRange(new Control[] { devices, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;

                var result = form.ShowDialog();
                if (result == DialogResult.OK)
                    _selectedDevice = new BluetoothDeviceInfo(InTheHand.Net.BluetoothAddress.Parse((string)devices.SelectedItem));

                return result;
            }
        }

        public BluetoothDeviceInfo SelectedDevice { get { return _selectedDevice; } }
    }
}
