using System;



namespace Calnoren
{
    public enum FilterType
    {
        LOWPASS = 0, //!< Low-Pass filter
        HIGHPASS = 1, //!< High-Pass filter
        BANDPASS = 2, //!< Band-Pass filter
        BANDSTOP = 3 //!< Band-Stop filter
    }

    public enum IIRFilterDesign
    {
        BUTTERWORTH = 0, //!< Butterworth design
        CHEBYSHEV_T1 = 1, //!< Chebyshev type I
        CHEBYSHEV_T2 = 2, //!< Chebyshev type II
        ELLIPTIC = 3, //!< Elliptic filter
        BESSEL = 4 //!< Bessel filter
        };

    public enum FIRFilterDesign
    {
        WINDOW = 0, //!< Windowing design
        EQUIRIPPLE = 1 //!< Equiripple filter design
    };

    public enum FIRWindow
    {
        Rectangular = 0,
        Hanning = 1,
        Hamming = 2,
        Blackman = 3,
        Kaiser = 4,
        Bartlett = 5,
        Dolph_Tschebytschow = 6,
        Triangular = 7,
        Blackman_Harris = 8,
        Blackman_Nuttall = 9,
        Flat_Top = 10
    }

    public enum FilterMode
    {
        FIR = 0, //!< Finite impulse response filter
        IIR = 1 //!< Infinite impulse response filter
    }

    public enum DFFilterResponse
    {
        Classic = 0,
        LowGroupDelay = 1
    }
}

namespace Calnoren.DSP
{
    /// <summary>
    /// This class encapsulates the filter data structure.
        /// </summary>
    public class MAIDigitalFilter
    {
		/// <summary>
        /// Gain factor to adjust signal gain
        /// </summary>
        public double Gain; //!< The gain factor.

        /// <summary>
        /// Filter order. Higher order means better filtering, but
        /// also longer calculation time.
        /// </summary>
        public uint Order;

        /// <summary>
        /// Filter coefficients.
        /// </summary>
        public double[] Coefficients;

        /// <summary>
        /// Filter mode (FIR or IIR).
        /// </summary>
        public FilterMode Type; 

        private MAIDigitalFilter() { }
    }
}
