/*
 * Lists two chart kinds: accelerometer and EEG.
 */
namespace MuseLibrary
{
    public enum MuseChartType
    {
        Accelerometer,
        Eeg
    }
}
