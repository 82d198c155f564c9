/*
 * Decodes a 9-byte status packet in which four big-endian 16-bit values follow the header byte.
 * They are stored as the battery percentage, two millivolt readings and a temperature.
 */
namespace MuseLibrary.Packets
{
    public class BatteryPacket : Packet
    {
        private int _percentageBatteryRemaining;
        private int _batteryMillivoltsFuelGauge;
        private int _batteryMillivoltsADC;
        private int _temperatureCelsius;

        internal BatteryPacket()
            : base()
        { }

        protected override void DoInitialisation()
        {
            // Offsets 1, 3, 5 and 7 each take two bytes, so the header plus four pairs fills
            // exactly the nine bytes of Length. The header's flag nibble does not change that
            // length.
            _percentageBatteryRemaining = _rawData.To16BitInteger(1);
            _batteryMillivoltsFuelGauge = _rawData.To16BitInteger(3);
            _batteryMillivoltsADC = _rawData.To16BitInteger(5);
            _temperatureCelsius = _rawData.To16BitInteger(7);
        }

        public int PercentageBatteryRemaining { get { return _percentageBatteryRemaining; } }
        public int BatteryMillivoltsFuelGauge { get { return _batteryMillivoltsFuelGauge; } }
        public int BatteryMillivoltsADC { get { return _batteryMillivoltsADC; } }

        public int TemperatureCelsius { get { return _temperatureCelsius; } }

        public override PacketType Type { get { return PacketType.Battery; } }
        public override int Length { get { return 9; } }
    }
}
