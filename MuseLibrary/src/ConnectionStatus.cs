/*
 * Names the states that connection status events report.
 */
namespace MuseLibrary
{
    public enum ConnectionStatus
    {
        Connected,
        ConnectionFailed,
        Disconnected,
        Connecting
    }
}
