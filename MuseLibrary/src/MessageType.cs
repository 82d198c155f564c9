/*
 * Names the commands that the connection maps to text messages for the headset.
 */
namespace MuseLibrary
{
    public enum MessageType
    {
        StartStreaming,
        KillStreaming,
        VersionInformation,
        KeepAlive,
        Preset10,
        Preset14,
        NotchFrequency50Hz,
        NotchFrequency60Hz
    }
}
