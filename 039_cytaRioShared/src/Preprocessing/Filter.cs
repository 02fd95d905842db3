/*
 * Designs a digital filter from a FilterConfiguration, then runs it one sample at a time.
 * Initialize must be called before Calculate. It picks IIR or FIR, computes aCoefs, bCoefs, gain
 * and order, and packs them into calcCoefs with a fresh, zeroed state array M that Calculate reads
 * and updates on every call. The IIR path builds a Butterworth, Chebyshev, inverse Chebyshev or
 * elliptic analog prototype as sections, maps it to the wanted band at prewarped edges, and
 * converts it with the bilinear transform into cascaded direct-form-II biquads. The FIR path
 * windows a centred ideal impulse response. When the configured order is zero, either path
 * estimates one and throws an Exception carrying FilterCannotBeRealizedString if the specification
 * can't be met.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;


#endregion


namespace cytaRio.Shared.Preprocessing
{
    /// <summary>
    /// Design results are public fields, so callers can read coefficients after Initialize; calling
    /// Initialize again recomputes everything and clears the sample history.
    /// </summary>
    public class Filter
    {
        /// <summary>
        /// Message of every Exception thrown for an unrealizable specification; as a public static
        /// field, changing it changes the message for all instances.
        /// </summary>
        public static string FilterCannotBeRealizedString = "Filter can't be realized";

        //*******************************************************************
        // Filter concept is based on Digital Signal Processing by McClellan and
        // bilinear transform method.
        //*******************************************************************

        private FilterConfiguration config;


        /// <summary>
        /// Overall scale factor. For IIR it collects each section's gain correction during design
        /// and multiplies the input once; for FIR it stays 1.0 and multiplies the output sum.
        /// </summary>
        public double gain;
        /// <summary>
        /// During IIR design, three numerator coefficients per section, first in descending powers
        /// of s, after the bilinear transform as 1, z^-1 and z^-2 terms; for FIR it ends as window
        /// times ideal response, one entry per tap.
        /// </summary>
        public double[] aCoefs;
        /// <summary>
        /// IIR denominator sections in the same layout as aCoefs; for FIR it keeps the unwindowed
        /// ideal impulse response.
        /// </summary>
        public double[] bCoefs;
        /// <summary>
        /// Set only by Initialize from config.Implementation; it decides which layout calcCoefs and
        /// M have.
        /// </summary>
        public bool bIIR; // used in Calculate
        /// <summary>
        /// Order in use: configured or estimated, then doubled by the band-pass and band-stop
        /// mappings, so for IIR it counts poles of the final digital filter and for FIR it counts
        /// taps.
        /// </summary>
        public int order;

        // iir structure
        private int numb_quads; // number of biquad sections
        /// <summary>
        /// IIR layout is gain, then b1, b2, a1, a2 per section; FIR layout is the taps in reverse
        /// order, then gain last.
        /// </summary>
        private double[] calcCoefs; // calc constants, four per biquad (one per order for FIR), plus one gain term
        /// <summary>
        /// For IIR the first numb_quads entries hold each section's one-step-delayed value and the
        /// next numb_quads its two-step-delayed value.
        /// </summary>
        private double[] M; // internal memory, two states per biquad (or order for FIR)

        private const double _2PI = 2 * Math.PI;

        /// <summary>
        /// Iteration cap and scratch-array size for the AGM, Jacobi, arcsc and Bessel series loops.
        /// </summary>
        private const int MAX_TERMS = 100;
        /// <summary>
        /// Convergence threshold for those loops; arcsc also uses it as a relative tolerance and to
        /// replace an exact zero with a tiny value.
        /// </summary>
        private const double ERR_SMALL = 1e-15;

        /// <summary>
        /// Only stores the configuration; no coefficients or state exist until Initialize runs.
        /// </summary>
        public Filter(FilterConfiguration config)
        {
            Configuration = config;
        }


        /// <summary>
        /// A new configuration has no effect until the next Initialize.
        /// </summary>
        public FilterConfiguration Configuration
        {
            get { return config; }
            set { config = value; }
        }

        /// <summary>
        /// False before Initialize, since order starts at 0.
        /// </summary>
        public bool ValidOrder
        {
            get { return order > 0; }
        }

        /// <summary>
        /// The sample rate is derived as 1.0E7 / timebase, so a timebase of 10000 gives
        /// samplingFreq 1000, which the design methods set against the configured edge frequencies.
        /// </summary>
        public void Initialize(long timebase)
        {
            // Any Implementation other than IIR takes the FIR path.
            bIIR = config.Implementation == FilterImplementation.IIR;
            if (bIIR)
            {
                // calculate filter coeffs
                ComputeCoefsIIR(timebase);

                // first set iir calc constants
                numb_quads = (order + 1) / 2;
                // Order 5 gives 3 sections and 13 entries; for band filters order has already been
                // doubled.
                calcCoefs = new double[numb_quads * 4 + 1]; // each biquad has four arguments + one gain term
                // New arrays start at zero, so each Initialize also clears the filter history.
                M = new double[numb_quads * 2]; // two states for each biquad

                int i = 0;
                // start with gain term for first (only for the first biquad only gain matters, all other should be 1)
                calcCoefs[i++] = gain;
                // Entry cc of every section is 1 after the bilinear transform, so only the two
                // delay coefficients of each polynomial are copied; an odd order's first section
                // has a zero second coefficient, making it first order.
                for (int j = 0; j < numb_quads; j++)
                {
                    int cc = j * 3; // index from matlab
                    calcCoefs[i++] = bCoefs[cc + 1];
                    calcCoefs[i++] = bCoefs[cc + 2];
                    calcCoefs[i++] = aCoefs[cc + 1];
                    calcCoefs[i++] = aCoefs[cc + 2];
                }
            }
            else
            {
                // calculate filter coeffs
                ComputeCoefsFIR(timebase);

                // first set fir calc constants
                calcCoefs = new double[order + 1]; // as many terms as there are orders + one gain term
                M = new double[order]; // as many states as there are orders

                int i = 0;
                // Taps are stored reversed so calcCoefs[i] multiplies M[i] in Calculate, where
                // M[order-1] holds the newest sample and aCoefs[0] therefore weights it.
                for (int j = order - 1; j >= 0; j--)
                    calcCoefs[i++] = aCoefs[j];
                // Gain sits after the order taps, where Calculate's final index j lands.
                calcCoefs[i++] = gain;
            }
        }

        /// <summary>
        /// Processes one input sample and returns one output; it depends on Initialize having sized
        /// calcCoefs and M, and keeps history in M between calls.
        /// </summary>
        public double Calculate(double input)
        {
            if (bIIR)
            {
                int j = 0; // coefficient counter
                int k = 0; // internal memory for first state
                int jn = numb_quads; // internal memory for second state
                double x = input * calcCoefs[j++]; // first term: gain

                // Each pass is one direct-form-II section: denominator feedback on the two delayed
                // states forms the new state xx, and the numerator, whose leading coefficient is
                // 1, adds the delayed states to give the section output that feeds the next
                // section.
                for (int i = 0; i < numb_quads; i++) // upper mem, lower mem, previous upper mem, previous lower mem
                {
                    double row1 = M[k];  // internal mem. first index
                    double row2 = M[jn]; // internal mem. second index
                    double xx = x - row1 * calcCoefs[j++]; // internal first mem. cancel from 2nd order l.r. theta-1
                    xx = xx - row2 * calcCoefs[j++];       // internal first mem. cancel from 2nd order l.r. theta-2
                    x = xx + row1 * calcCoefs[j++];        // one sample in- and output memory of 2nd order l.r. theta-1
                    x = x + row2 * calcCoefs[j++];         // one sample in- and output memory of 2nd order l.r. theta-2
                    // Order matters here: the old first state must move to the second slot before
                    // xx overwrites the first.
                    M[jn++] = row1;  // internal mem. second index
                    M[k++] = xx;     // internal mem. first index
                }
                return x;
            }
            else
            {
                // The newest sample enters the top slot; with order 1 the loop doesn't run and the
                // output is input times the single tap times gain.
                M[order - 1] = input;
                int j = 0;
                int k = 0;
                int z = 0;
                // Each step reads M[k] and copies it one slot down. With order 3 and inputs x0,
                // x1, x2, the third call sums x0*c0 + x1*c1 + x2*c2, and afterwards M[0..1] hold
                // x1, x2 while M[2] waits for the next input.
                var y = M[k++] * calcCoefs[j++]; // move on row
                for (int i = 1; i < order; i++)
                {
                    M[z++] = M[k]; // copy down the column
                    y += M[k++] * calcCoefs[j++]; // add to signal sum
                }
                // j equals order here, the gain slot.
                y *= calcCoefs[j];
                return y;
            }
        }

        /// <summary>
        /// The steps run in a fixed order: prewarp edges, fix the order, build the normalized
        /// prototype, map it to the wanted band, then bilinear-transform. Each step rewrites the
        /// arrays the previous one produced.
        /// </summary>
        private void ComputeCoefsIIR(long samplingTime)
        {
            gain = 1.0;
            double samplingFreq = 1.0E7 / samplingTime;

            FilterPoint pass1 = config.Pass1;
            FilterPoint stop1 = config.Stop1;
            FilterPoint pass2 = config.Pass2;
            FilterPoint stop2 = config.Stop2;

            // Edge frequencies become angular frequencies before prewarping.
            pass1.Freq *= _2PI;
            stop1.Freq *= _2PI;
            pass2.Freq *= _2PI;
            stop2.Freq *= _2PI;

            double Wp1, Ws1, Wp2, Ws2;
            // Prewarping 2*fs*tan(w/(2*fs)) moves each edge so the bilinear transform puts it back
            // at its configured frequency; an edge at a quarter of the sample rate, w = pi*fs/2,
            // becomes 2*fs*tan(pi/4) = 2*fs.
            Wp1 = 2.0 * samplingFreq * Math.Tan(pass1.Freq / 2.0 / samplingFreq);
            Ws1 = 2.0 * samplingFreq * Math.Tan(stop1.Freq / 2.0 / samplingFreq);
            Wp2 = 2.0 * samplingFreq * Math.Tan(pass2.Freq / 2.0 / samplingFreq);
            Ws2 = 2.0 * samplingFreq * Math.Tan(stop2.Freq / 2.0 / samplingFreq);

            order = config.Order;
            // A configured Order above zero is used as given; zero asks for an estimate.
            if (order == 0)
            {
                order = DetermineOrderIIR(pass1, stop1, Wp1, Ws1, Wp2, Ws2);
            }

            // Three coefficients per section with odd orders rounded up, so order 5 gives 9
            // entries and the first-order section uses indices 0..2.
            int num = ((order + 1) / 2) * 3;
            aCoefs = new double[num];
            bCoefs = new double[num];

            // Prototypes are normalized to a band edge of 1; the inverse Chebyshev works from the
            // stop-band gain because its normalized edge is the stop edge.
            switch (config.Approximation)
            {
                case FilterApproximation.Butterworth:
                    CalcButterworthCoef(pass1.Gain);
                    break;
                case FilterApproximation.Chebyshev:
                    CalcChebyshevCoef(pass1.Gain);
                    break;
                case FilterApproximation.InvChebyshev:
                    CalcInvChebyshevCoef(stop1.Gain);
                    break;
                case FilterApproximation.Elliptic:
                    CalcEllipticCoef(pass1.Gain, stop1.Gain, Wp1, Ws1, Wp2, Ws2);
                    break;
            }

            // W scales the low-pass and high-pass mappings; Wo, the geometric centre, and BW, the
            // width, drive the band mappings. All come from pass edges except for the inverse
            // Chebyshev, which uses stop edges.
            double W = 0.0, BW = 0.0, Wo = 0.0;
            switch (config.Approximation)
            {
                case FilterApproximation.Butterworth:
                case FilterApproximation.Chebyshev:
                case FilterApproximation.Elliptic:
                    W = Wp1;
                    Wo = Math.Sqrt(Wp1 * Wp2);
                    BW = Wp2 - Wp1;
                    break;
                case FilterApproximation.InvChebyshev:
                    W = Ws1;
                    Wo = Math.Sqrt(Ws1 * Ws2);
                    BW = Ws2 - Ws1;
                    break;
            }

            // Band-pass and band-stop double order and resize both arrays; Initialize then derives
            // numb_quads from the new order.
            switch (config.Selectivity)
            {
                case FilterSelectivity.LowPass:
                    UnNormalizeLowPassCoef(W);
                    break;
                case FilterSelectivity.HighPass:
                    UnNormalizeHighPassCoef(W);
                    break;
                case FilterSelectivity.BandPass:
                    UnNormalizeBandPassCoef(W, BW, Wo);
                    break;
                case FilterSelectivity.BandStop:
                    UnNormalizeBandStopCoef(W, BW, Wo);
                    break;
            }

            // Converts every section from s to z and folds the leading coefficients into gain.
            DoBilinearTransform(samplingFreq);
        }

        /// <summary>
        /// Estimates the smallest order that meets the dB levels at the prewarped edges. freqFactor
        /// measures transition sharpness and must exceed 1 for a realizable specification; the band
        /// cases first adjust one edge. The reassigned edges are locals and don't reach the caller.
        /// </summary>
        private int DetermineOrderIIR(FilterPoint pass1, FilterPoint stop1, double wp1, double ws1, double wp2,
            double ws2)
        {
            double freqFactor = 0.0;
            switch (config.Selectivity)
            {
                case FilterSelectivity.LowPass:
                    freqFactor = ws1 / wp1;
                    break;
                case FilterSelectivity.HighPass:
                    freqFactor = wp1 / ws1;
                    break;
                case FilterSelectivity.BandPass:
                    // Makes the stop edges geometrically symmetric about sqrt(wp1*wp2) by moving
                    // whichever one yields the narrower stop span, the stricter of the two cases.
                    if (ws1 > wp1 * wp2 / ws2)
                        ws2 = (wp1 * wp2) / ws1;
                    else
                        ws1 = (wp1 * wp2) / ws2;
                    freqFactor = (ws2 - ws1) / (wp2 - wp1);
                    break;
                case FilterSelectivity.BandStop:
                    // The same symmetry step for band-stop, applied to the pass edges: when wp1 >
                    // ws1*ws2/wp2, wp2 is pulled in to ws1*ws2/wp1, otherwise wp1 is moved,
                    // narrowing the pass span.
                    if (wp1 > ws1 * ws2 / wp2)
                        wp2 = (ws1 * ws2) / wp1;
                    else
                        wp1 = (ws1 * ws2) / wp2;
                    freqFactor = (wp2 - wp1) / (ws2 - ws1);
                    break;
            }

            // krit compares the stop and pass levels; with negative dB gains such as stop -40 and
            // pass -3 it is (10^4 - 1)/(10^0.3 - 1), about 10048.
            var krit = (Math.Pow(10.0, -0.1 * stop1.Gain) - 1.0) / (Math.Pow(10.0, -0.1 * pass1.Gain) - 1.0);
            var dOrder = 0.0;
            var temp = 0.0;
            var temp2 = 0.0;

            switch (config.Approximation)
            {
                case FilterApproximation.Butterworth:
                    // With krit about 10048 and freqFactor 2, log10(krit) is about 4.00, divided
                    // by 2*0.301 gives 6.65, later rounded up to 7. A freqFactor of exactly 1
                    // gives infinity and one below 1 a negative value, both rejected below.
                    dOrder = Math.Log10(krit) / (2.0 * Math.Log10(freqFactor));
                    break;
                case FilterApproximation.Chebyshev:
                case FilterApproximation.InvChebyshev:
                    // ACosh is NaN for arguments below 1, so a freqFactor under 1 is caught by the
                    // NaN check.
                    dOrder = ACosh(Math.Sqrt(krit)) / ACosh(freqFactor);
                    break;
                case FilterApproximation.Elliptic:
                    // ratio near 1 or freqfactor2 near 0 would drive one complete elliptic
                    // integral toward infinity, so such specifications are rejected first.
                    double ratio = 1.0 / freqFactor;
                    if (ratio > 0.9999)
                        throw new Exception(FilterCannotBeRealizedString);
                    double freqfactor2 = 1.0 / Math.Sqrt(krit);
                    if (freqfactor2 < 2.0E-08)
                        throw new Exception(FilterCannotBeRealizedString);
                    temp = Ellip_Integral(ratio);
                    temp2 = Ellip_Integral(Math.Sqrt(1.0 - ratio * ratio));
                    var temp3 = Ellip_Integral(freqfactor2);
                    var temp4 = Ellip_Integral(Math.Sqrt(1.0 - freqfactor2 * freqfactor2));
                    // Order is K(k)K'(k1)/(K'(k)K(k1)), with each K' computed as K of the
                    // complementary modulus sqrt(1 - m^2).
                    dOrder = (temp * temp4) / (temp2 * temp3);
                    break;
            }

            // NaN covers invalid logarithms, roots or ACosh; the 200 cap also catches an infinite
            // estimate.
            if (double.IsNaN(dOrder) || dOrder > 200.0 || dOrder < 0.0)
                throw new Exception(FilterCannotBeRealizedString);
            return (int) Math.Ceiling(dOrder);
        }

        /// <summary>
        /// Butterworth prototype with poles on a circle of radius w, chosen so the response at the
        /// unit edge equals pass1Gain. Each section is w^2/(s^2 - 2u s + w^2), and for odd order
        /// the first is w/(s + w), so DC gain is 1.
        /// </summary>
        private void CalcButterworthCoef(double pass1Gain)
        {
            // With pass1Gain -3, 10^0.3 - 1 is about 0.995 and its root about 0.998, so w is close
            // to 1.0 for any order.
            var w = Math.Pow(Math.Sqrt(Math.Pow(10.0, -0.1 * pass1Gain) - 1.0), -1.0 / order);
            gain = 1.0;
            int aIndex = 0;
            int bIndex = 0;

            if (order % 2 != 0)
            {
                aCoefs[aIndex++] = 0.0;
                aCoefs[aIndex++] = 0.0;
                aCoefs[aIndex++] = w;
                bCoefs[bIndex++] = 0.0;
                bCoefs[bIndex++] = 1.0;
                bCoefs[bIndex++] = w;
            }

            for (var i = 0; i < order / 2; i++)
            {
                // For order 2, phi = 3pi/4 gives u of about -0.707w, so the denominator is s^2 +
                // 1.414w s + w^2, a pole pair in the left half-plane.
                var phi = Math.PI * (2 * i + order + 1) / (2 * order);
                var u = w * Math.Cos(phi);
                var v = w * Math.Sin(phi);
                aCoefs[aIndex++] = 0.0;
                aCoefs[aIndex++] = 0.0;
                aCoefs[aIndex++] = u * u + v * v;
                bCoefs[bIndex++] = 1.0;
                bCoefs[bIndex++] = -2.0 * u;
                bCoefs[bIndex++] = u * u + v * v;
            }
        }

        private void CalcChebyshevCoef(double pass1Gain)
        {
            int i;
            int aIndex = 0;
            int bIndex = 0;

            var eps = Math.Sqrt(Math.Pow(10.0, -0.1 * pass1Gain) - 1.0);
            var width = ASinh(1.0 / eps) / order;

            if (order % 2 != 0)
            {
                gain = 1.0;
                aCoefs[aIndex++] = 0.0;
                aCoefs[aIndex++] = 0.0;
                aCoefs[aIndex++] = Math.Sinh(width);
                bCoefs[bIndex++] = 0.0;
                bCoefs[bIndex++] = 1.0;
                bCoefs[bIndex++] = Math.Sinh(width);
            }
            else
                gain = Math.Pow(10.0, 0.05 * pass1Gain);

            for (i = 0; i < order / 2; i++)
            {
                // phi = pi(2i+1)/(2*order) walks half of the poles; u is negative, which keeps
                // them in the left half-plane.
                var phi = Math.PI * (2 * i + 1) / (2 * order);
                var u = -1.0 * Math.Sinh(width) * Math.Sin(phi);
                var v = Math.Cosh(width) * Math.Cos(phi);
                aCoefs[aIndex++] = 0.0;
                aCoefs[aIndex++] = 0.0;
                aCoefs[aIndex++] = u * u + v * v;
                bCoefs[bIndex++] = 1.0;
                bCoefs[bIndex++] = -2.0 * u;
                bCoefs[bIndex++] = u * u + v * v;
            }
        }

        /// <summary>
        /// Inverse Chebyshev prototype: poles are reciprocals of Chebyshev poles built from the
        /// stop-band level, and each section adds a zero pair at plus and minus j/cos(phi), giving
        /// numerator s^2 + u^2. gain multiplies in denominator constant over numerator constant, so
        /// overall DC gain is 1.
        /// </summary>
        private void CalcInvChebyshevCoef(double stop1Gain)
        {
            int i;
            int aIndex = 0;
            int bIndex = 0;

            // eps here is the reciprocal of the stop-band term, so 1/eps in beta equals
            // sqrt(10^(-stop1Gain/10) - 1).
            var eps = 1.0 / Math.Sqrt(Math.Pow(10.0, -0.1 * stop1Gain) - 1.0);
            var beta = ASinh(1.0 / eps) / order;
            gain = 1.0;

            if (order % 2 != 0)
            {
                aCoefs[aIndex++] = 0.0;
                aCoefs[aIndex++] = 0.0;
                // 1/sinh(beta) is the reciprocal of the real Chebyshev pole.
                aCoefs[aIndex++] = 1.0 / Math.Sinh(beta);
                bCoefs[bIndex++] = 0.0;
                bCoefs[bIndex++] = 1.0;
                bCoefs[bIndex++] = 1.0 / Math.Sinh(beta);
            }

            for (i = 0; i < order / 2; i++)
            {
                var phi = Math.PI * (2 * i + 1) / (2 * order);
                var temp = -1.0 * Math.Sinh(beta) * Math.Sin(phi);
                var temp2 = Math.Cosh(beta) * Math.Cos(phi);
                var temp3 = temp2 * temp2 + temp * temp;
                // Inverts the pole temp + j*temp2: dividing by its squared magnitude temp3 and
                // negating the imaginary part leaves temp and temp2 as the real and imaginary
                // parts of the reciprocal, and temp3 is then recomputed as its squared magnitude.
                temp2 = -1.0 * temp2 / temp3;
                temp = temp / temp3;
                var u = 1.0 / Math.Cos(phi);
                temp3 = temp2 * temp2 + temp * temp;
                aCoefs[aIndex++] = 1.0;
                aCoefs[aIndex++] = 0.0;
                aCoefs[aIndex++] = u * u;
                bCoefs[bIndex++] = 1.0;
                bCoefs[bIndex++] = -2.0 * temp;
                bCoefs[bIndex++] = temp3;
                gain *= temp3 / (u * u);
            }
        }

        /// <summary>
        /// Elliptic prototype: zeros come from Jacobi functions of the selectivity modulus, and
        /// poles from the shift uNull found through arcsc. As with Chebyshev, even order starts
        /// gain at 10^(pass1Gain/20), and each section is normalized by its constant terms.
        /// </summary>
        private void CalcEllipticCoef(double pass1Gain, double stop1Gain,
            double wp1, double ws1, double wp2, double ws2)
        {
            double k;
            int aIndex = 0;
            int bIndex = 0;

            var eps = Math.Sqrt(Math.Pow(10.0, -0.1 * pass1Gain) - 1.0);
            k = 0.0;
            switch (config.Selectivity)
            {
                case FilterSelectivity.LowPass:
                    k = ws1 / wp1;
                    break;
                case FilterSelectivity.HighPass:
                    k = wp1 / ws1;
                    break;
                case FilterSelectivity.BandPass:
                    k = (ws2 - ws1) / (wp2 - wp1);
                    break;
                case FilterSelectivity.BandStop:
                    k = (wp2 - wp1) / (ws2 - ws1);
                    break;
            }

            var krit = (Math.Pow(10.0, -0.1 * stop1Gain) - 1.0) / (Math.Pow(10.0, -0.1 * pass1Gain) - 1.0);
            // k is inverted to the selectivity ratio below 1, the same ratio DetermineOrderIIR
            // checks against 0.9999.
            k = 1.0 / k;
            var freqFactor = 1.0 / Math.Sqrt(krit);
            var temp = Ellip_Integral(k);
            var temp2 = Ellip_Integral(freqFactor);
            // uNull = K(k)/(order*K(k1)) * arcsc(1/eps, k1) sets how far the poles sit off the
            // imaginary axis; temp keeps K(k) for the positions used below.
            var uNull = temp / (temp2 * order) * arcsc(1.0 / eps, freqFactor);

            // Jacobi functions at uNull with the complementary modulus sqrt(1 - k^2) give the sn,
            // cn, dn shared by every pole.
            Ellip_Funcs(uNull, Math.Sqrt(1.0 - k * k), out var sn, out var cn, out var dn);

            int i;
            double qNull;
            int num = order % 2;
            if (num != 0)
            {
                gain = 1.0;
                aCoefs[aIndex++] = 0.0;
                aCoefs[aIndex++] = 0.0;
                aCoefs[aIndex++] = sn * cn / (1.0 - sn * sn);
                bCoefs[bIndex++] = 0.0;
                bCoefs[bIndex++] = 1.0;
                bCoefs[bIndex++] = sn * cn / (1.0 - sn * sn);
            }
            else
                gain = Math.Pow(10.0, 0.05 * pass1Gain);

            for (i = 0; i < order / 2; i++)
            {
                // Positions step by 2K(k)/order; for odd order (num = 1) they become 2, 4, ...
                // multiples of K(k)/order instead of 1, 3, ....
                qNull = temp * (2 * i + 1 + num) / order;
                Ellip_Funcs(qNull, k, out var snQ, out var cnQ, out var dnQ);
                var realPart = -1.0 * cnQ * dnQ * sn * cn / (1.0 - dnQ * dnQ * sn * sn);
                var imagPart = snQ * dn / (1.0 - dnQ * dnQ * sn * sn);
                // qq = 1/(k*snQ) places the zero pair at plus and minus j*qq, giving numerator s^2
                // + qq^2.
                var qq = 1.0 / (k * snQ);
                aCoefs[aIndex++] = 1.0;
                aCoefs[aIndex++] = 0.0;
                aCoefs[aIndex++] = qq * qq;
                bCoefs[bIndex++] = 1.0;
                bCoefs[bIndex++] = -2.0 * realPart;
                bCoefs[bIndex++] = realPart * realPart + imagPart * imagPart;
                gain *= (realPart * realPart + imagPart * imagPart) / (qq * qq);
            }
        }

        /// <summary>
        /// Substitutes s/freq for s and multiplies through by freq^2, so c0 s^2 + c1 s + c2 becomes
        /// c0 s^2 + c1 freq s + c2 freq^2, and a first-order c1 s + c2 becomes c1 s + c2 freq; DC
        /// gain is unchanged.
        /// </summary>
        private void UnNormalizeLowPassCoef(double freq)
        {
            int num = order % 2;
            int i;
            if (num != 0)
            {
                aCoefs[2] *= freq;
                bCoefs[2] *= freq;
                i = 1;
            }
            else
                i = 0;

            int j;
            for (j = i; j < (order + 1) / 2; j++)
            {
                var index = 3 * j;
                aCoefs[index + 1] *= freq;
                aCoefs[index + 2] *= freq * freq;
                bCoefs[index + 1] *= freq;
                bCoefs[index + 2] *= freq * freq;
            }
        }

        /// <summary>
        /// Substitutes freq/s for s and divides by the constant term: c0 s^2 + c1 s + c2 becomes
        /// s^2 + (c1 freq/c2) s + c0 freq^2/c2, and the removed numerator and denominator constants
        /// move into gain as their ratio.
        /// </summary>
        private void UnNormalizeHighPassCoef(double freq)
        {
            int num = order % 2;
            int i;
            if (num != 0)
            {
                gain *= aCoefs[2] / bCoefs[2];
                aCoefs[2] = freq * aCoefs[1] / aCoefs[2];
                aCoefs[1] = 1.0;
                // bCoefs[1] is 1 in every prototype's first-order section, so freq/bCoefs[2]
                // equals freq*bCoefs[1]/bCoefs[2].
                bCoefs[2] = freq / bCoefs[2];
                i = 1;
            }
            else
                i = 0;

            int j;
            for (j = i; j < (order + 1) / 2; j++)
            {
                var index = 3 * j;
                // gain and aCoefs[index+1] must be updated before aCoefs[index+2] is overwritten,
                // since both read its old value.
                gain *= aCoefs[index + 2] / bCoefs[index + 2];
                aCoefs[index + 1] *= freq / aCoefs[index + 2];
                aCoefs[index + 2] = freq * freq * aCoefs[index] / aCoefs[index + 2];
                aCoefs[index] = 1.0;
                bCoefs[index + 1] *= freq / bCoefs[index + 2];
                bCoefs[index + 2] = freq * freq * bCoefs[index] / bCoefs[index + 2];
                bCoefs[index] = 1.0;
            }
        }

        /// <summary>
        /// Substitutes (s^2 + Wo^2)/(BW s) for s, which doubles the order: a first-order section
        /// becomes one biquad and each biquad becomes two. AA and BB keep the prototype because
        /// dstIndex runs ahead of srcIndex and writing in place would overwrite sections not yet
        /// read.
        /// </summary>
        private void UnNormalizeBandPassCoef(double freq, double BW, double Wo)
        {
            int origOrder = order;
            int numQuads = (origOrder + 1) / 2;
            order = origOrder * 2;
            var a = new ccomplex();
            var b = new ccomplex();
            var c = new ccomplex();
            var d = new ccomplex();
            var e = new ccomplex();

            var AA = new double[aCoefs.Length];
            aCoefs.CopyTo(AA, 0);
            var BB = new double[bCoefs.Length];
            bCoefs.CopyTo(BB, 0);
            // For origOrder 3 this gives 9 entries: the first-order section goes to 0..2 and the
            // biquad from source 3..5 goes to 3..8.
            var newLength = 3 * origOrder;
            Array.Resize(ref aCoefs, newLength);
            Array.Resize(ref bCoefs, newLength);

            int i;
            // First order c1 s + c2 times BW s gives c1 s^2 + c2 BW s + c1 Wo^2.
            if (origOrder % 2 != 0)
            {
                aCoefs[0] = AA[1];
                aCoefs[1] = BW * AA[2];
                aCoefs[2] = AA[1] * Wo * Wo;
                bCoefs[0] = BB[1];
                bCoefs[1] = BW * BB[2];
                bCoefs[2] = BB[1] * Wo * Wo;
                i = 1;
            }
            else
                i = 0;

            int j;
            for (j = i; j < numQuads; j++)
            {
                var srcIndex = j * 3;
                // dstIndex = 6j - 3i: with an odd prototype, j = 1 maps to 3 because the first
                // block took only three entries; with an even one, j maps to 6j.
                var dstIndex = j * 6 - i * 3;
                // A zero s^2 coefficient means a constant numerator c2, as in the all-pole
                // prototypes; after substitution it is c2 (BW s)^2, split as sqrt(c2) BW s into
                // each of the two new sections.
                if (AA[srcIndex] == 0.0)
                {
                    aCoefs[dstIndex] = 0.0;
                    aCoefs[dstIndex + 1] = Math.Sqrt(AA[srcIndex + 2]) * BW;
                    aCoefs[dstIndex + 2] = 0.0;
                    aCoefs[dstIndex + 3] = 0.0;
                    aCoefs[dstIndex + 4] = Math.Sqrt(AA[srcIndex + 2]) * BW;
                    aCoefs[dstIndex + 5] = 0.0;
                }
                else
                {
                    a.re = AA[srcIndex];
                    a.im = 0.0;
                    b.re = AA[srcIndex + 1];
                    b.im = 0.0;
                    c.re = AA[srcIndex + 2];
                    c.im = 0.0;
                    // Roots d and e of the prototype quadratic; only d is mapped, and a root p
                    // turns into the roots of s^2 - p BW s + Wo^2.
                    cQuadratic(a, b, c, out d, out e);
                    a.re = 1.0;
                    a.im = 0.0;
                    b.re = d.re;
                    b.im = d.im;
                    b = cneg(b);
                    b.re *= BW;
                    b.im *= BW;
                    c.re = Wo * Wo;
                    c.im = 0.0;
                    cQuadratic(a, b, c, out d, out e);
                    // Each new root r is combined with its conjugate into the real quadratic s^2 -
                    // 2 Re(r) s + |r|^2.
                    aCoefs[dstIndex] = 1.0;
                    aCoefs[dstIndex + 1] = -2.0 * d.re;
                    aCoefs[dstIndex + 2] = cmul(d, cconj(d)).re;
                    aCoefs[dstIndex + 3] = 1.0;
                    aCoefs[dstIndex + 4] = -2.0 * e.re;
                    aCoefs[dstIndex + 5] = cmul(e, cconj(e)).re;
                }

                // The denominator always takes the root path, because its s^2 coefficient is 1 in
                // every prototype biquad.
                a.re = BB[srcIndex];
                a.im = 0.0;
                b.re = BB[srcIndex + 1];
                b.im = 0.0;
                c.re = BB[srcIndex + 2];
                c.im = 0.0;
                cQuadratic(a, b, c, out d, out e);
                a.re = 1.0;
                a.im = 0.0;
                b.re = d.re;
                b.im = d.im;
                b = cneg(b);
                b.re *= BW;
                b.im *= BW;
                c.re = Wo * Wo;
                c.im = 0.0;
                cQuadratic(a, b, c, out d, out e);
                bCoefs[dstIndex] = 1.0;
                bCoefs[dstIndex + 1] = -2.0 * d.re;
                bCoefs[dstIndex + 2] = cmul(d, cconj(d)).re;
                bCoefs[dstIndex + 3] = 1.0;
                bCoefs[dstIndex + 4] = -2.0 * e.re;
                bCoefs[dstIndex + 5] = cmul(e, cconj(e)).re;
            }
        }

        /// <summary>
        /// Substitutes BW s/(s^2 + Wo^2) for s, doubling the order like the band-pass mapping. Each
        /// polynomial is divided by its constant term so the new sections are monic, and the
        /// numerator-to-denominator ratio of those constants goes into gain.
        /// </summary>
        private void UnNormalizeBandStopCoef(double freq, double BW, double Wo)
        {
            int origOrder = order;
            int numQuads = (origOrder + 1) / 2;
            order = origOrder * 2;
            var a = new ccomplex();
            var b = new ccomplex();
            var c = new ccomplex();
            var d = new ccomplex();
            var e = new ccomplex();
            var AA = new double[aCoefs.Length];
            aCoefs.CopyTo(AA, 0);
            var BB = new double[bCoefs.Length];
            bCoefs.CopyTo(BB, 0);
            var newLength = 3 * origOrder;
            Array.Resize(ref aCoefs, newLength);
            Array.Resize(ref bCoefs, newLength);

            int i;
            if (origOrder%2 != 0)
            {
                // c1 s + c2 times (s^2 + Wo^2)/c2 gives s^2 + (BW c1/c2) s + Wo^2.
                gain *= AA[2]/BB[2];
                aCoefs[0] = 1.0;
                aCoefs[1] = (BW*AA[1])/AA[2];
                aCoefs[2] = Wo*Wo;
                bCoefs[0] = 1.0;
                bCoefs[1] = (BW * BB[1]) / BB[2];
                bCoefs[2] = Wo * Wo;
                i = 1;
            }
            else
                i = 0;

            int j;
            for (j = i; j < numQuads; j++)
            {
                int srcIndex = j * 3;
                int dstIndex = j * 6 - i * 3;
                gain *= AA[srcIndex + 2] / BB[srcIndex + 2];
                // A constant numerator c2 becomes c2 (s^2 + Wo^2)^2; with c2 already in gain, both
                // sections are s^2 + Wo^2, with zeros at Wo.
                if (AA[srcIndex] == 0.0)
                {
                    aCoefs[dstIndex] = 1.0;
                    aCoefs[dstIndex + 1] = 0.0;
                    aCoefs[dstIndex + 2] = Wo * Wo;
                    aCoefs[dstIndex + 3] = 1.0;
                    aCoefs[dstIndex + 4] = 0.0;
                    aCoefs[dstIndex + 5] = Wo * Wo;
                }
                else
                {
                    a.re = AA[srcIndex];
                    a.im = 0.0;
                    b.re = AA[srcIndex + 1];
                    b.im = 0.0;
                    c.re = AA[srcIndex + 2];
                    c.im = 0.0;
                    cQuadratic(a, b, c, out d, out e);
                    a.re = 1.0;
                    a.im = 0.0;
                    b.re = 1.0;
                    b.im = 0.0;
                    // A root p maps to the roots of s^2 - (BW/p) s + Wo^2, hence 1/d scaled by BW
                    // and negated.
                    b = cdiv(b, d);
                    b = cneg(b);
                    b.re *= BW;
                    b.im *= BW;
                    c.re = Wo * Wo;
                    c.im = 0.0;
                    cQuadratic(a, b, c, out d, out e);
                    aCoefs[dstIndex] = 1.0;
                    aCoefs[dstIndex + 1] = -2.0 * d.re;
                    aCoefs[dstIndex + 2] = cmul(d, cconj(d)).re;
                    aCoefs[dstIndex + 3] = 1.0;
                    aCoefs[dstIndex + 4] = -2.0 * e.re;
                    aCoefs[dstIndex + 5] = cmul(e, cconj(e)).re;
                }

                a.re = BB[srcIndex];
                a.im = 0.0;
                b.re = BB[srcIndex + 1];
                b.im = 0.0;
                c.re = BB[srcIndex + 2];
                c.im = 0.0;
                cQuadratic(a, b, c, out d, out e);
                a.re = 1.0;
                a.im = 0.0;
                b.re = 1.0;
                b.im = 0.0;
                b = cdiv(b, d);
                b = cneg(b);
                b.re *= BW;
                b.im *= BW;
                c.re = Wo * Wo;
                c.im = 0.0;
                cQuadratic(a, b, c, out d, out e);
                bCoefs[dstIndex] = 1.0;
                bCoefs[dstIndex + 1] = -2.0 * d.re;
                bCoefs[dstIndex + 2] = cmul(d, cconj(d)).re;
                bCoefs[dstIndex + 3] = 1.0;
                bCoefs[dstIndex + 4] = -2.0 * e.re;
                bCoefs[dstIndex + 5] = cmul(e, cconj(e)).re;
            }
        }

        /// <summary>
        /// Replaces s with K(z-1)/(z+1), K = 2fs, and rewrites each section in powers of z^-1 with
        /// leading 1. For c0 s^2 + c1 s + c2 the coefficients are c0K^2 + c1K + c2, 2(c2 - c0K^2)
        /// and c0K^2 - c1K + c2, each divided by the first; the numerator-over-denominator ratio of
        /// the first terms goes into gain.
        /// </summary>
        private void DoBilinearTransform(double samplingFreq)
        {
            double[] a = aCoefs;
            double[] b = bCoefs;
            var twoFs = 2.0*samplingFreq;
            var twoFsSquared = twoFs*twoFs;
            var numQuads = (order + 1) / 2;
            int baseIndex;
            int startIndex;
            double aFirst;
            double aSecond;
            double aThird;
            double bFirst;
            double bSecond;
            double bThird;
            // Only low-pass and high-pass designs can be odd here, since the band mappings have
            // already doubled order.
            if (order % 2 != 0)
            {
                // First order c1 s + c2 becomes (c2 + c1K) + (c2 - c1K) z^-1; the last coefficient
                // is stored as 0 so the biquad code treats the section as first order.
                aFirst = a[2] + a[1] * twoFs;
                aSecond = a[2] - a[1] * twoFs;
                bFirst = b[2] + b[1] * twoFs;
                bSecond = b[2] - b[1] * twoFs;
                a[0] = 1.0;
                a[1] = aSecond / aFirst;
                a[2] = 0.0;
                b[0] = 1.0;
                b[1] = bSecond / bFirst;
                b[2] = 0.0;
                gain *= aFirst / bFirst;
                startIndex = 1;
            }
            else
                startIndex = 0;

            for (var quad = startIndex; quad < numQuads; ++quad)
            {
                baseIndex = 3 * quad;
                aFirst = a[baseIndex] * twoFsSquared + a[baseIndex + 1] * twoFs + a[baseIndex + 2];
                aSecond = 2.0 * (a[baseIndex + 2] - a[baseIndex] * twoFsSquared);
                aThird = a[baseIndex] * twoFsSquared - a[baseIndex + 1] * twoFs + a[baseIndex + 2];
                bFirst = b[baseIndex] * twoFsSquared + b[baseIndex + 1] * twoFs + b[baseIndex + 2];
                bSecond = 2.0 * (b[baseIndex + 2] - b[baseIndex] * twoFsSquared);
                bThird = b[baseIndex] * twoFsSquared - b[baseIndex + 1] * twoFs + b[baseIndex + 2];
                a[baseIndex] = 1.0;
                a[baseIndex + 1] = aSecond / aFirst;
                a[baseIndex + 2] = aThird / aFirst;
                b[baseIndex] = 1.0;
                b[baseIndex + 1] = bSecond / bFirst;
                b[baseIndex + 2] = bThird / bFirst;
                gain *= aFirst / bFirst;
            }
        }

        private ccomplex cmul(ccomplex a, ccomplex b)
        {
            ccomplex cc1;
            cc1.re = a.re*b.re - a.im*b.im;
            cc1.im = a.re*b.im + a.im*b.re;
            return cc1;
        }

        /// <summary>
        /// Principal square root from the polar form; halving an Atan2 angle keeps the real part
        /// non-negative.
        /// </summary>
        private ccomplex csqr(ccomplex a)
        {
            ccomplex carg;
            carg.re = Math.Sqrt(cmag(a))*Math.Cos(cang(a) / 2.0);
            carg.im = Math.Sqrt(cmag(a))*Math.Sin(cang(a) / 2.0);
            return carg;
        }

        private ccomplex csub(ccomplex a, ccomplex b)
        {
            ccomplex cc1;
            cc1.re = a.re - b.re;
            cc1.im = a.im - b.im;
            return cc1;
        }

        private double cmag(ccomplex a)
        {
            return Math.Sqrt(a.re*a.re + a.im*a.im);
        }

        private double cang(ccomplex a)
        {
            return Math.Atan2(a.im, a.re);
        }

        /// <summary>
        /// Multiplies by b's conjugate over |b|^2; a zero b gives NaN or infinite parts.
        /// </summary>
        private ccomplex cdiv(ccomplex a, ccomplex b)
        {
            ccomplex cc1;
            var num = b.re*b.re + b.im*b.im;
            cc1.re = (a.re * b.re + a.im * b.im) / num;
            cc1.im = (a.im * b.re - a.re * b.im) / num;
            return cc1;
        }

        private ccomplex cadd(ccomplex a, ccomplex b)
        {
            ccomplex cc1;
            cc1.re = a.re + b.re;
            cc1.im = a.im + b.im;
            return cc1;
        }

        private ccomplex cneg(ccomplex a)
        {
            ccomplex cc1;
            cc1.re = -a.re;
            cc1.im = -a.im;
            return cc1;
        }

        private ccomplex cconj(ccomplex a)
        {
            ccomplex cc1;
            cc1.re = a.re;
            cc1.im = -a.im;
            return cc1;
        }

        /// <summary>
        /// Both roots of a z^2 + b z + c = 0 by the quadratic formula in complex arithmetic, z1
        /// taking the plus and z2 the minus square root of the discriminant.
        /// </summary>
        private void cQuadratic(ccomplex a, ccomplex b, ccomplex c, out ccomplex z1, out ccomplex z2)
        {
            var a1 = cmul(a, new ccomplex(2, 0));
            var ac4 = cmul(cmul(a, c), new ccomplex(4, 0));
            var det = csqr(csub(cmul(b, b), ac4));
            z1 = cdiv(cadd(cneg(b), det), a1);
            z2 = cdiv(csub(cneg(b), det), a1);
        }

        /// <summary>
        /// Jacobi sn, cn and dn of u for modulus k by the AGM method: the forward loop builds the
        /// AGM sequences until c[n] falls below ERR_SMALL, then the angle is halved back down from
        /// 2^n a_n u using phi_{n-1} = (asin(c_n sin phi_n / a_n) + phi_n)/2, and sn = sin phi_0.
        /// </summary>
        private void Ellip_Funcs(double u, double k, out double sn, out double cn, out double dn)
        {
            //## First, set initial values for the a, b, c, phin[] arrays

            var a = new double[MAX_TERMS];
            var b = new double[MAX_TERMS];
            var c = new double[MAX_TERMS];
            var phin = new double[MAX_TERMS];

            // k becomes the parameter m = k^2, and b and c start at sqrt(1 - m) and sqrt(m).
            k *= k;
            a[0] = 1;
            b[0] = Math.Sqrt(1 - k);
            c[0] = Math.Sqrt(k);
            int n;
            for (n = 1; n < MAX_TERMS; n++)
            {
                a[n] = (a[n - 1] + b[n - 1]) / 2;
                b[n] = Math.Sqrt(a[n - 1] * b[n - 1]);
                c[n] = (a[n - 1] - b[n - 1]) / 2;
                if (c[n] < ERR_SMALL)
                    break;
            }

            //## Now, we work our way back up:

            int nMax;
            // If the loop ran to MAX_TERMS without converging, n is one past the arrays, so the
            // last filled index is used.
            if (n == MAX_TERMS)
                nMax = n - 1;
            else
                nMax = n;

            phin[nMax] = Math.Pow(2, nMax) * a[nMax] * u;

            for (n = nMax; n > 0; n--)
                phin[n - 1] = (Math.Asin(c[n] * Math.Sin(phin[n]) / a[n]) + phin[n]) / 2;

            sn = Math.Sin(phin[0]);
            cn = Math.Cos(phin[0]);
            // dn uses the squared modulus m set above.
            dn = Math.Sqrt(1 - k * sn * sn);
        }

        /// <summary>
        /// Complete elliptic integral of the first kind, K(k) = pi/(2 AGM(1, sqrt(1 - k^2))). For k
        /// = 0, b starts at 1, c[1] is 0, and the result is pi/2.
        /// </summary>
        private double Ellip_Integral(double k)
        {
            var a = new double[MAX_TERMS];
            var b = new double[MAX_TERMS];
            var c = new double[MAX_TERMS];

            k *= k;

            a[0] = 1.0;
            b[0] = Math.Sqrt(1.0 - k);
            c[0] = Math.Sqrt(k);

            int n;
            for (n = 1; n < MAX_TERMS; ++n)
            {
                a[n] = (a[n - 1] + b[n - 1]) / 2.0;
                b[n] = Math.Sqrt(a[n - 1]*b[n - 1]);
                c[n] = (a[n - 1] - b[n - 1]) / 2.0;
                if (c[n] < ERR_SMALL)
                    break;
            }

            return Math.PI/(2.0*a[n]);
        }

        /// <summary>
        /// Inverse of the Jacobi sc function of u with modulus k, by an AGM-like iteration in which
        /// a and b are not halved. count doubles each step and gains one when c is negative,
        /// tracking half-turns of the angle, and the result (atan(a/c) + pi*count)/a divides out
        /// the accumulated scaling.
        /// </summary>
        private double arcsc(double u, double k)
        {
            var a = 1.0;

            var b = k;
            var c = 1.0 / u;
            var count = 0;
            for (var index = 0; index < MAX_TERMS; ++index)
            {
                var product = a * b;
                a += b;
                b = 2.0 * Math.Sqrt(product);
                c -= product / c;
                // An exact zero would make the next product/c divide by zero, so it is replaced by
                // a tiny value of matching scale.
                if (c == 0.0)
                    c = Math.Sqrt(product) * ERR_SMALL;
                // Stops once a and b agree to a relative ERR_SMALL.
                if (Math.Abs(a - b) < a * ERR_SMALL)
                    break;
                else
                {
                    count *= 2;
                    if (c < 0.0)
                        ++count;
                }
            }

            if (c < 0.0)
                ++count;

            return (Math.Atan(a / c) + Math.PI * (double)count) / a;
        }

        /// <summary>
        /// Modified Bessel function of the first kind, order zero, as the series sum of
        /// ((x/2)^n/n!)^2, stopping when a term adds less than ERR_SMALL; it returns 0.0 if that
        /// doesn't happen within MAX_TERMS - 1 terms. Io(0) is 1 because the first added term is
        /// already 0.
        /// </summary>
        private double Io(double value)
        {
            var sum = 1.0;
            var term = 1.0;
            var half = value / 2.0;
            var converged = 0;
            double newSum = 0;

            for (var index = 1; index < MAX_TERMS; ++index)
            {
                term *= half / index;
                newSum = sum + term * term;
                if (newSum - sum < ERR_SMALL)
                {
                    converged = 1;
                    break;
                }
                sum = newSum;
            }

            return converged != 0 ? newSum : 0.0;
        }

        /// <summary>
        /// Window-method design: an ideal impulse response of order taps centred at (order-1)/2
        /// goes into bCoefs, a window into aCoefs, and their product becomes the final taps in
        /// aCoefs. Cutoffs sit midway between each pass edge and its stop edge, in radians per
        /// sample.
        /// </summary>
        private void ComputeCoefsFIR(long samplingTime)
        {
            double samplingFreq = 1.0E7 / samplingTime;

            gain = 1.0;

            FilterPoint pass1 = config.Pass1;
            FilterPoint stop1 = config.Stop1;
            FilterPoint pass2 = config.Pass2;
            FilterPoint stop2 = config.Stop2;

            pass1.Freq *= _2PI;
            stop1.Freq *= _2PI;
            pass2.Freq *= _2PI;
            stop2.Freq *= _2PI;

            order = config.Order;

            double beta = 0.0;
            if (order == 0)
            {
                // The transition width is the narrower of the two transitions for band filters,
                // converted to radians per sample by dividing by samplingFreq.
                var freqDelta = Math.Abs(stop1.Freq - pass1.Freq);
                if (config.Selectivity == FilterSelectivity.BandPass || 
                    config.Selectivity == FilterSelectivity.BandStop)
                    freqDelta = Math.Min(freqDelta, Math.Abs(stop2.Freq - pass2.Freq));
                freqDelta /= samplingFreq;

                order = DetermineOrderFIR(pass1, stop1, freqDelta, out beta);
            }

            aCoefs = new double[order];
            bCoefs = new double[order];

            // Edges at 100 and 150 with samplingFreq 1000 give wc1 = 2pi*125/1000, about 0.785;
            // wc2 only matters for band filters.
            var wc1 = (stop1.Freq + pass1.Freq) / (2.0 * samplingFreq);
            var wc2 = (stop2.Freq + pass2.Freq) / (2.0 * samplingFreq);

            switch (config.Selectivity)
            {
                case FilterSelectivity.LowPass:
                    for (var i = 0; i < order; ++i)
                    {
                        // An exact centre tap exists only for odd order; it takes the limit of
                        // sin(wc x)/(pi x) at x = 0, which is wc/pi.
                        if (i == (order - 1) / 2.0)
                            bCoefs[i] = wc1 / Math.PI;
                        else
                        {
                            var offset = i - (order - 1) / 2.0;
                            bCoefs[i] = Math.Sin(wc1 * offset) / (Math.PI * offset);
                        }
                    }

                    break;
                case FilterSelectivity.HighPass:
                    for (var i = 0; i < order; ++i)
                    {
                        if (i == (order - 1) / 2.0)
                            bCoefs[i] = (Math.PI - wc1) / Math.PI;
                        else
                        {
                            var offset = i - (order - 1) / 2.0;
                            // An all-pass term minus a low-pass: sin(pi*offset)/(pi*offset) is the
                            // all-pass part, and at the centre the tap is 1 - wc1/pi.
                            bCoefs[i] = (Math.Sin(Math.PI * offset) - Math.Sin(wc1*offset))/(Math.PI*offset);
                        }
                    }

                    break;
                case FilterSelectivity.BandPass:
                    for (var i = 0; i < order; ++i)
                    {
                        if (i == (order - 1) / 2.0)
                            bCoefs[i] = (wc2 - wc1) / Math.PI;
                        else
                        {
                            var offset = i - (order - 1) / 2.0;
                            bCoefs[i] = (Math.Sin(wc2*offset) - Math.Sin(wc1*offset))/(Math.PI*offset);
                        }
                    }

                    break;
                case FilterSelectivity.BandStop:
                    for (var i = 0; i < order; ++i)
                    {
                        if (i == (order - 1) / 2.0)
                            bCoefs[i] = (Math.PI + wc1 - wc2) / Math.PI;
                        else
                        {
                            var offset = i - (order - 1) / 2.0;
                            bCoefs[i] = (Math.Sin(Math.PI*offset) - Math.Sin(wc2*offset) + Math.Sin(wc1*offset))/(Math.PI*offset);
                        }
                    }

                    break;
            }

            // Windows are symmetric, so each loop writes index i and its mirror order-1-i; for odd
            // order the middle index is written once.
            switch (config.Window)
            {
                case FilterWindow.Rectangular:
                    for (var i = 0; i < order; ++i)
                        aCoefs[i] = 1.0;
                    break;
                case FilterWindow.Bartlett:
                    // Rises linearly from 0 at the ends to 1 at the centre; order 5 gives 0, 0.5,
                    // 1, 0.5, 0.
                    for (var i = 0; i < (order + 1) / 2; ++i)
                        aCoefs[i] = aCoefs[order - 1 - i] = 2.0 * i / (order - 1);
                    break;
                case FilterWindow.Blackman:
                    for (var i = 0; i < (order + 1) / 2; ++i)
                        aCoefs[i] = aCoefs[order - 1 - i] = 0.42 - 0.5 * Math.Cos(_2PI * i / (order - 1)) + 0.08 * Math.Cos(2 * _2PI * i / (order - 1));
                    break;
                case FilterWindow.Hamming:
                    for (var i = 0; i < (order + 1) / 2; ++i)
                        aCoefs[i] = aCoefs[order - 1 - i] = 0.54 - 0.46 * Math.Cos(_2PI * i / (order - 1));
                    break;
                case FilterWindow.Hanning:
                    for (var i = 0; i < (order + 1) / 2; ++i)
                        aCoefs[i] = aCoefs[order - 1 - i] = 0.5 - 0.5 * Math.Cos(_2PI * i / (order - 1));
                    break;
                // beta is only set when DetermineOrderFIR chose the order; with a configured Order
                // it stays 0, and Io(0)/Io(0) makes every window value 1.
                case FilterWindow.Kaiser:
                    // The Bessel argument is beta at the centre tap and 0 at the ends, so the
                    // window runs from 1/Io(beta) at the ends up to 1.
                    for (var i = 0; i < (order + 1) / 2; ++i)
                        aCoefs[i] = aCoefs[order - 1 - i] = Io(2.0 * beta * Math.Sqrt(1.0 * i * (order - i - 1)) / (order - 1)) / Io(beta);
                    break;
                case FilterWindow.BlackmanHarris:
                    for (var i = 0; i < (order + 1) / 2; ++i)
                        aCoefs[i] = aCoefs[order - 1 - i] = 0.35875 - 0.48829 * Math.Cos(_2PI * i / (order - 1)) + 0.14128 * Math.Cos(2 * _2PI * i / (order - 1)) - 0.01168 * Math.Cos(3 * _2PI * i / (order - 1));
                    break;
                case FilterWindow.Flattop:
                    for (var i = 0; i < (order + 1) / 2; ++i)
                        aCoefs[i] = aCoefs[order - 1 - i] = 0.21557895 - 0.41663158 * Math.Cos(_2PI * i / (order - 1)) + 0.277263158 * Math.Cos(2 * _2PI * i / (order - 1)) - 0.083578947 * Math.Cos(3 * _2PI * i / (order - 1)) + 0.006947368 * Math.Cos(4 * _2PI * i / (order - 1));
                    break;
            }

            // Final taps are window times ideal response, with gain left at 1.0.
            for (var i = 0; i < order; ++i)
                aCoefs[i] *= bCoefs[i];
        }

        /// <summary>
        /// Kaiser's estimates: the attenuation in dB from the tighter of the stop and pass ripples
        /// sets beta, and together with freqDelta in radians per sample it sets the tap count.
        /// </summary>
        private int DetermineOrderFIR(FilterPoint pass1, FilterPoint stop1, double freqDelta, out double beta)
        {
            // Stop gain -60 gives 0.001; pass gain -0.1 gives 1 - 0.9886, about 0.0114, so
            // attenuation is -20 log10(0.001) = 60.
            var stopDelta = Math.Pow(10.0, 0.05 * stop1.Gain);
            var passDelta = 1.0 - Math.Pow(10.0, 0.05 * pass1.Gain);
            beta = 0.0;
            var attenuation = -20.0*Math.Log10(Math.Min(stopDelta, passDelta));

            // For 60 dB, beta = 0.1102 * 51.3, about 5.65; at 21 dB or less beta stays 0.
            if (attenuation > 50.0)
                beta = 0.1102*(attenuation - 8.7);
            else if (attenuation > 21.0)
                beta = 0.5842*Math.Pow(attenuation - 21.0, 0.4) + 0.07886*(attenuation - 21.0);

            int roughOrder;
            // For 60 dB and freqDelta 0.1pi, about 0.314: 52.05/(2.285*0.314) is about 72.5, plus
            // 1 and rounded up gives 74, which the next step makes 75.
            if (attenuation > 21.0)
                roughOrder = (int) Math.Ceiling((attenuation - 7.95)/(2.285*freqDelta) + 1.0);
            else
                roughOrder = (int) Math.Ceiling(5.794/freqDelta + 1.0);
            // An odd tap count gives an integer centre, so the centre-tap branches in
            // ComputeCoefsFIR apply.
            if (roughOrder%2 == 0)
                ++roughOrder;

            // Tap counts outside 1..200 are rejected.
            if (roughOrder < 1 || roughOrder > 200)
                throw new Exception(FilterCannotBeRealizedString);

            return roughOrder;
        }

        private static double ASinh(double x)
        {
            return Math.Log(x + Math.Sqrt(x*x + 1.0));
        }

        /// <summary>
        /// Returns NaN for x below 1, since the square root is then of a negative number.
        /// </summary>
        private static double ACosh(double x)
        {
            return Math.Log(x + Math.Sqrt(x*x - 1.0));
        }

        /// <summary>
        /// A value type, so every helper receives copies and returns new values instead of changing
        /// its arguments.
        /// </summary>
        private struct ccomplex
        {
            public double re;
            public double im;

            public ccomplex(double r, double i)
            {
                re = r;
                im = i;
            }
        }
    }
}
