/*
 * Feeds ten seconds of synthetic EEG, 10 Hz on channel 0 and 30 Hz on channel 1, and checks that
 * the Fourier series follow channel 1.
 */
using System;
using System.Linq;
using MuseUI.ObservableData;
using Xunit;

namespace MuseTests
{
    public class ChartDataTests
    {
        [Fact]
        public void FourierChartsFindTheDominantFrequencyOfTheChosenChannel()
        {
            var eeg = new EegObservableData { ChannelForFourier = 1 };
            for (var n = 0; n < 2200; n++)
            {
                Func<double, int> sine = hz => (int)Math.Round(512 + 100 * Math.Sin(2 * Math.PI * hz * n / 220));
                eeg.InsertData(DateTime.Now, new[] { sine(10), sine(30), 512, 512 });
            }

            var series = eeg.UpdateSeries();

            var peak = series[4].Points.OrderBy(p => p.YValues[0]).Last();
            // 220/256 Hz is the bin spacing 1/(count × timeDelta) for 256 samples 1/220 s apart,
            // so the peak may fall one bin either side.
            Assert.InRange(peak.XValue, 30 - 220.0 / 256, 30 + 220.0 / 256);
            Assert.Equal(1, peak.YValues[0]);
            Assert.InRange(series[5].Points.Last().YValues[0], 30 - 220.0 / 256, 30 + 220.0 / 256);
            Assert.Equal(0, series[5].Points[0].YValues[0]);
        }
    }
}
