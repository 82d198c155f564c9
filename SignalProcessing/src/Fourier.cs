using System;
using System.Collections.Generic;

namespace SignalProcessing
{
    /// <summary>
    /// Amplitude spectra by a plain DFT, averaged over the last calls so the display stays steady.
    /// </summary>
    public class Fourier
    {
        private readonly Queue<double[]> _spectra = new Queue<double[]>();

        /// <summary>
        /// The amplitude spectrum of data (samples timeDelta seconds apart) keyed by frequency in
        /// Hz, from 0 to half the sample rate, averaged with the spectra of the last n - 1 calls.
        /// predominantFrequency and maxAmplitude get the largest averaged amplitude and its
        /// frequency. Null when there is nothing to transform.
        /// </summary>
        public Dictionary<double, double> FourierTransformAveraged(double[] data, double timeDelta, int n, ref double predominantFrequency, ref double maxAmplitude)
        {
            if (data == null || data.Length == 0)
                return null;

            var count = data.Length;
            var bins = count / 2 + 1;

            // The mean is taken off so the samples' offset doesn't swamp the spectrum.
            var mean = 0.0;
            foreach (var value in data)
                mean += value;
            mean /= count;

            var spectrum = new double[bins];
            for (var k = 0; k < bins; k++)
            {
                double re = 0, im = 0;
                for (var t = 0; t < count; t++)
                {
                    var angle = 2 * Math.PI * k * t / count;
                    re += (data[t] - mean) * Math.Cos(angle);
                    im -= (data[t] - mean) * Math.Sin(angle);
                }
                spectrum[k] = 2 * Math.Sqrt(re * re + im * im) / count;
            }

            // A spectrum of another length can't be averaged with the ones kept.
            if (_spectra.Count > 0 && _spectra.Peek().Length != bins)
                _spectra.Clear();
            _spectra.Enqueue(spectrum);
            while (_spectra.Count > n)
                _spectra.Dequeue();

            var result = new Dictionary<double, double>();
            maxAmplitude = 0;
            for (var k = 0; k < bins; k++)
            {
                var average = 0.0;
                foreach (var kept in _spectra)
                    average += kept[k];
                average /= _spectra.Count;

                var frequency = k / (count * timeDelta);
                result.Add(frequency, average);
                if (average > maxAmplitude)
                {
                    maxAmplitude = average;
                    predominantFrequency = frequency;
                }
            }

            return result;
        }
    }
}
