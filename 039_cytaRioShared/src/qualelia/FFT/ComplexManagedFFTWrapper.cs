using System;

namespace qualelia.FFT.ThreadSafeNative
{
    /// <summary>Whether the spectrum is scaled so that a sine of amplitude A shows A at its line.</summary>
    public enum NormFFT
    {
        NoNormalizeFFT,
        NormalizeFFT
    }

    /// <summary>Transform used for the spectrum lines (only the plain FFT is used).</summary>
    public enum ExpFFT
    {
        CExpFFT
    }

    /// <summary>Transform used for zoomed spectra (only the plain FFT is used).</summary>
    public enum ExpChirpZ
    {
        CExpFFT
    }

    /// <summary>
    /// Windowed FFT of a block of real samples giving the first N/2 lines (real, imaginary and
    /// magnitude). Windows: 0 rectangle, 1 Bartlett, 2 Blackman, 3 Hamming, 4 Hanning,
    /// 5 Blackman-Harris, 6 flat top. Power-of-two sizes use radix-2, others a direct DFT.
    /// Each instance keeps its own buffers, so instances can run on different threads.
    /// </summary>
    public class ComplexManagedFFTWrapper
    {
        private NormFFT norm;
        private int windowType;
        private int numberOfSamples;
        private double[] window;
        private double windowSum;

        public ComplexManagedFFTWrapper(NormFFT norm, int windowType, ExpFFT expFFT, ExpChirpZ expChirpZ, int numberOfSamples)
        {
            ChangeSettings(norm, windowType, expFFT, expChirpZ, numberOfSamples);
        }

        public void ChangeSettings(NormFFT norm, int windowType, ExpFFT expFFT, ExpChirpZ expChirpZ, int numberOfSamples)
        {
            this.norm = norm;
            this.windowType = windowType;
            this.numberOfSamples = numberOfSamples;
            window = new double[numberOfSamples];
            windowSum = 0;
            for (int i = 0; i < numberOfSamples; i++)
            {
                window[i] = WindowValue(windowType, i, numberOfSamples);
                windowSum += window[i];
            }
        }

        public void Free()
        {
            window = null;
        }

        /// <summary>
        /// rin/iin receive the windowed input of the first lines, rout/iout/fftArray the lines.
        /// normalizationDivider is the squared factor that turns the magnitudes into amplitudes:
        /// 1 when the output is normalized.
        /// </summary>
        public void CalculateFFT(float[] input, double[] rin, double[] iin, double[] rout, double[] iout, double[] fftArray, ref double normalizationDivider)
        {
            if (window == null)
                throw new ObjectDisposedException("ComplexManagedFFTWrapper");
            int n = numberOfSamples;
            double[] re = new double[n];
            double[] im = new double[n];
            for (int i = 0; i < n && i < input.Length; i++)
                re[i] = input[i] * window[i];
            for (int i = 0; i < rin.Length && i < n; i++)
            {
                rin[i] = re[i];
                iin[i] = 0;
            }

            if ((n & (n - 1)) == 0)
                Radix2(re, im);
            else
                Dft(ref re, ref im);

            double amplitudeScale = windowSum != 0 ? 2.0 / windowSum : 0;
            double scale = norm == NormFFT.NormalizeFFT ? amplitudeScale : 1.0;
            normalizationDivider = norm == NormFFT.NormalizeFFT ? 1.0 : amplitudeScale * amplitudeScale;
            int lines = Math.Min(n / 2, Math.Min(rout.Length, Math.Min(iout.Length, fftArray.Length)));
            for (int k = 0; k < lines; k++)
            {
                double r = re[k] * scale;
                double m = im[k] * scale;
                if (k == 0)
                {
                    // the DC line is not doubled
                    r /= 2;
                    m /= 2;
                }
                rout[k] = r;
                iout[k] = m;
                fftArray[k] = Math.Sqrt(r * r + m * m);
            }
        }

        private static double WindowValue(int type, int i, int n)
        {
            if (n <= 1) return 1;
            double x = 2 * Math.PI * i / (n - 1);
            switch (type)
            {
                case 1: return 1 - Math.Abs((i - (n - 1) / 2.0) / ((n - 1) / 2.0));
                case 2: return 0.42 - 0.5 * Math.Cos(x) + 0.08 * Math.Cos(2 * x);
                case 3: return 0.54 - 0.46 * Math.Cos(x);
                case 4: return 0.5 - 0.5 * Math.Cos(x);
                case 5: return 0.35875 - 0.48829 * Math.Cos(x) + 0.14128 * Math.Cos(2 * x) - 0.01168 * Math.Cos(3 * x);
                case 6: return 0.21557895 - 0.41663158 * Math.Cos(x) + 0.277263158 * Math.Cos(2 * x) - 0.083578947 * Math.Cos(3 * x) + 0.006947368 * Math.Cos(4 * x);
                default: return 1;
            }
        }

        private static void Radix2(double[] re, double[] im)
        {
            int n = re.Length;
            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1) j ^= bit;
                j ^= bit;
                if (i < j)
                {
                    double t = re[i]; re[i] = re[j]; re[j] = t;
                    t = im[i]; im[i] = im[j]; im[j] = t;
                }
            }
            for (int len = 2; len <= n; len <<= 1)
            {
                double ang = -2 * Math.PI / len;
                double wr = Math.Cos(ang), wi = Math.Sin(ang);
                for (int i = 0; i < n; i += len)
                {
                    double cr = 1, ci = 0;
                    for (int k = 0; k < len / 2; k++)
                    {
                        int a = i + k, b = a + len / 2;
                        double tr = re[b] * cr - im[b] * ci;
                        double ti = re[b] * ci + im[b] * cr;
                        re[b] = re[a] - tr; im[b] = im[a] - ti;
                        re[a] += tr; im[a] += ti;
                        double ncr = cr * wr - ci * wi;
                        ci = cr * wi + ci * wr;
                        cr = ncr;
                    }
                }
            }
        }

        private static void Dft(ref double[] re, ref double[] im)
        {
            int n = re.Length;
            double[] outRe = new double[n];
            double[] outIm = new double[n];
            for (int k = 0; k < n / 2 + 1 && k < n; k++)
            {
                double sr = 0, si = 0;
                for (int t = 0; t < n; t++)
                {
                    double a = -2 * Math.PI * k * t / n;
                    sr += re[t] * Math.Cos(a);
                    si += re[t] * Math.Sin(a);
                }
                outRe[k] = sr;
                outIm[k] = si;
            }
            re = outRe;
            im = outIm;
        }
    }
}
