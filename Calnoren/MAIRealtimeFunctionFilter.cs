using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;

namespace Calnoren
{
   /// <summary>Repräsentiert eine Echtzeitfunktion Filter</summary>
   /// <remarks>Sämtliche Klassenelemente haben nichts mit ihrer jeweiligen Bedeutung innerhalt der MAIDevice-DLL zu tun. 
   /// Hier sind sie rein als Wrapper anzusehen, der es ermöglicht diese in einer typsicheren Klasse anzulegen, die der einer unmanaged 
   /// Struktur zu gehörigen Anweisung entspricht. 
   /// Weitere Informationen siehe Hilfe der MAIDevice.</remarks>
   public partial class MAIRealtimeFunctionFilter
     : MAIRealtimeFunctionBase
   {

      /// <summary>Filtertyp: IIR oder FIR</summary>
      internal FilterMode                    m_FilterType;



      /// <summary>FIR: Anzahl der Filtereingänge, IIR: n Parameter in m_a_dCoefficients, m_a_dOutCoefficients ist m_uiOrder-1</summary>
      internal UInt32                        m_uiOrder;


      /// <summary>Array mit den Filterkoeffizienten. IIR: Zählerkoeffizienten</summary>
      public Double[]                           m_a_dCoefficents;

      /// <summary>Der Wert des Netzwerkdatenverbundes wird nach der Schichtung der Filterdaten mit diesem Wert multipliziert, bevor er auf den analogen Ausgang geht. </summary>
      public Double                          m_dOutputGainFactor;



      /// <summary>IIR-Konstruktor (Filterauslegung mit <see cref="T:IIRFilter" /> Klasse)</summary>
      /// <param name="AIDevice">The AI device.</param>
      /// <param name="AIChannel">The AI channel.</param>
      /// <param name="AIFilterTyp">Tiefpass, Hochpass oder Bandpass</param>
      /// <param name="AISampleRate">Digitale Abtastrate in Hz des eingehenden Signals (Wichtig: Nicht das des MAIDevices)</param>
      /// <param name="AICutoffFreqLow">Untere Grenzfrequenz (LP: Waagerechte Grenzfrequenz, HP, BP: Untere Grenzfrequenz) in Hz</param>
      /// <param name="AICutoffFreqHigh">Obere Grenzfrequenz (BP: Obere Grenzfrequenz) in Hz</param>
      /// <param name="AINormalizedFrequencies">true: Grenzfrequenzen sind auf die Nyquistfrequenz (AISampleRate/2) in Hz normiert</param>
      /// <param name="AIPassabsorbtion">Absorbtion im Durchlassbereich der Filter in dB (normalerweise 0.5 oder 1 etc.)</param>
      /// <param name="AIStopbandattenuation">Dämpfung im Sperrband des Filters</param>
      /// <param name="AIDesignMethod">false: IIR Chebyshev 1-Filter, true: IIRButterworth-Filter</param>
      /// <param name="AIOrder">Determines the order of the filter, corresponding to the number of input filter elements. This relationship especially applies for the FIR circuitry. For IIR filters, however, the number of  filter elements is twice the value of order. 
      /// The following relationship applies: Order*2 = number of filter elements = size of arrays m_a_dCoefficents and FilterOutputCoefficients 
      /// Order is only limited by the memory resources of the device driver. However, the maximum size of the arrays, Order*2, must not exceed eight, as the channel used may not support more coefficients. 
      /// The specified order must not be changed after inserting into the channel.</param>
      public MAIRealtimeFunctionFilter( MAIDevice         AIDevice,
                                        MAIMeasurementChannelAD  AIChannel,
                                        FilterType        AIFilterTyp, 
                                        Double            AISampleRate, 
                                        Double            AICutoffFreqLow, 
                                        Double            AICutoffFreqHigh,
                                        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
                                        Boolean            AINormalizedFrequencies,
                                        Double            AIPassabsorbtion,
                                        Double            AIStopbandattenuation,
                                        IIRFilterDesign   AIDesignMethod,
                                        UInt32            AIOrder )
        :base(AIDevice, AIChannel)
      {
         m_FilterType   = FilterMode.IIR;

         DesignIIR( AIFilterTyp, AISampleRate, AICutoffFreqLow, AICutoffFreqHigh, AINormalizedFrequencies, AIPassabsorbtion, AIStopbandattenuation, AIDesignMethod, AIOrder );
      }

      /// <summary>FIR-Konstruktor (Filterauslegung mit <see cref="T:FIRFilter" /> Klasse)</summary>
      /// <param name="AIDevice">The AI device.</param>
      /// <param name="AIChannel">The AI channel.</param>
      /// <param name="AIFilterTyp">Tiefpass, Hochpass oder Bandpass</param>
      /// <param name="AISampleRate">Digitale Abtastrate in Hz des eingehenden Signals (Wichtig: Nicht das des MAIDevices)</param>
      /// <param name="AICutoffFreqLow">Untere Grenzfrequenz (LP: Waagerechte Grenzfrequenz, HP, BP: Untere Grenzfrequenz) in Hz</param>
      /// <param name="AICutoffFreqHigh">Obere Grenzfrequenz (BP: Obere Grenzfrequenz) in Hz</param>
      /// <param name="AINormalizedFrequencies">true: Grenzfrequenzen sind auf die Nyquistfrequenz (AISampleRate/2) in Hz normiert</param>
      /// <param name="AIOrder">(Siehe auch zugehörigen IIR-Konstruktor auf dem alle anderen Parameter beruhen)
      /// <para id="interface">Determines the order of the filter, corresponding to the number of input filter elements. This relationship especially applies for the FIR circuitry. For IIR filters, however, the number of  filter elements is twice the value of order. 
      ///  The following relationship applies: Order*2 = number of filter elements = size of arrays m_a_dCoefficents and FilterOutputCoefficients 
      ///  Order is only limited by the memory resources of the device driver. However, the maximum size of the arrays, Order*2, must not exceed eight, as the channel used may not support more coefficients. 
      ///  The specified order must not be changed after inserting into the channel.</para></param>
      /// <param name="AIFilterWindow">FIR-Fensterfunktion (siehe auch FIRFilter-Klasse)</param> 
      /// <param name="AIWindowParameter">Beta-Parameter einer FIR Kaiser-Fensterfunktion</param>
      /// <param name="AIScalePassband">Muss meistens (normalerweise) auf true gesetzt werden. False lässt die Filterkoeffizienten wie sie von der DLL berechnet wurden</param>
      public MAIRealtimeFunctionFilter( MAIDevice         AIDevice,
                                        MAIMeasurementChannelAD  AIChannel,
                                        FilterType        AIFilterTyp,
                                        Double            AISampleRate,
                                        Double            AICutoffFreqLow,
                                        Double            AICutoffFreqHigh,
                                        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
                                        Boolean            AINormalizedFrequencies,
                                        UInt32            AIOrder,
                                        FIRWindow         AIFilterWindow,
                                        Double            AIWindowParameter,
                                        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
                                        Boolean            AIScalePassband)
        : base(AIDevice, AIChannel)
      {
         m_FilterType = FilterMode.FIR;

         DesignFIR( AIFilterTyp, AISampleRate, AICutoffFreqLow, AICutoffFreqHigh, AINormalizedFrequencies, AIOrder, AIFilterWindow, AIWindowParameter, AIScalePassband);
      }



      /// <summary>Setzt die Filterkoeffizienten manuell (bei IIR-Filterkoeffizienten muss das 1. Koeffizient der Nennerkoeffizienten 1 sein m_a_dOutCoefficent[0] muss 1 sein)</summary>
      /// <param name="AIDevice">The AI device.</param>
      /// <param name="AIChannel">The AI channel.</param>
      /// <param name="AIFilterMode">The filters.</param>
      /// <param name="AICoefficents">The coefficients.</param>
      /// <param name="AIOutputGainFactor">The output gain factor.</param>
      /// <param name="AIOrder">The order.</param>
      public MAIRealtimeFunctionFilter( MAIDevice         AIDevice,
                                        MAIMeasurementChannelAD  AIChannel,
                                        FilterMode            AIFilterMode,
                                        Double[]                         AICoefficents,
                                        Double            AIOutputGainFactor,
                                        UInt32                          AIOrder )
         : base(AIDevice, AIChannel)
      {

         if ( AIDevice == null )       throw new ArgumentNullException("AIDevice");
         if ( AIChannel == null )      throw new ArgumentNullException("AIChannel");
         if ( !AIChannel.IsValid )     MAIDeviceOperationFailedException.Throw( "Managed_MeasurechannelNotAvailable" );
         if ( AICoefficents == null)   throw new ArgumentNullException("AICoefficients");

         m_a_dCoefficents            = AICoefficents; 
         m_uiOrder                   = AIOrder;
         m_FilterType                = AIFilterMode;

         m_dOutputGainFactor        = AIOutputGainFactor;
      }


      /// <summary>Übergibt Filtertyp, Ordnung, Koeffizienten und Ausgangsverstärkung als Echtzeitlisteneintrag des Kanals an das MAIDevice</summary>
      public unsafe void Apply()
      {
         UInt32 entry = 0;
         fixed ( Double* coefficients = m_a_dCoefficents )
            m_Device.CheckErrorCode( m_Device.m_UnmanagedDevice.Realtime_PrepareFilterEntry( (UInt32)m_Channel.m_ChannelListNumber, (UInt32)m_FilterType, m_uiOrder, coefficients, m_dOutputGainFactor, &entry ) );
         m_UnmanagedRealtimeListEntry = entry;
      }

      /// <summary>FIR-Auslegung nach der Fenstermethode: ideale (verschobene) Sinc-Impulsantwort mit AIOrder Filtereingängen, gewichtet mit der Fensterfunktion</summary>
      private void DesignFIR( FilterType AIFilterTyp, Double AISampleRate, Double AICutoffFreqLow, Double AICutoffFreqHigh, Boolean AINormalizedFrequencies, UInt32 AIOrder, FIRWindow AIFilterWindow, Double AIWindowParameter, Boolean AIScalePassband )
      {
         Double   wLow     = CutoffToRadian( AICutoffFreqLow, AISampleRate, AINormalizedFrequencies );
         Double   wHigh    = CutoffToRadian( AICutoffFreqHigh, AISampleRate, AINormalizedFrequencies );
         // Durchlassbänder (Paare von Kreisfrequenzen 0..PI) und die Frequenz, auf der die Verstärkung 1 sein soll
         Double[] bands    = AIFilterTyp == FilterType.LOWPASS ? new Double[] { 0, wLow } : AIFilterTyp == FilterType.HIGHPASS ? new Double[] { wLow, Math.PI }
                           : AIFilterTyp == FilterType.BANDPASS ? new Double[] { wLow, wHigh } : new Double[] { 0, wLow, wHigh, Math.PI };
         Double   wRef     = AIFilterTyp == FilterType.HIGHPASS ? Math.PI : AIFilterTyp == FilterType.BANDPASS ? ( wLow + wHigh ) / 2 : 0;
         Double[] window   = Window( AIFilterWindow, (int)AIOrder, AIWindowParameter );
         Complex  gain     = 0;

         m_uiOrder            = AIOrder;
         m_dOutputGainFactor  = 1.0;
         m_a_dCoefficents     = new Double[AIOrder];
         for ( int n = 0; n < AIOrder; n++ )
         {
            Double t = n - ( AIOrder - 1 ) / 2.0;
            for ( int b = 0; b < bands.Length; b += 2 )
               m_a_dCoefficents[n] += ( t == 0 ) ? ( bands[b + 1] - bands[b] ) / Math.PI : ( Math.Sin( bands[b + 1] * t ) - Math.Sin( bands[b] * t ) ) / ( Math.PI * t );
            m_a_dCoefficents[n] *= window[n];
            gain += m_a_dCoefficents[n] * Complex.Exp( new Complex( 0, -wRef * n ) );
         }
         if ( AIScalePassband && gain.Magnitude > 0 )
            for ( int n = 0; n < AIOrder; n++ ) m_a_dCoefficents[n] /= gain.Magnitude;
      }

      /// <summary>IIR-Auslegung: analoger Tiefpass-Prototyp (Butterworth, Chebyshev 1/2, elliptisch, Bessel), Frequenztransformation und bilineare Transformation mit Vorverzerrung.
      /// Koeffizienten: AIOrder Zählerkoeffizienten b[0..AIOrder-1], danach AIOrder Nennerkoeffizienten a[0..AIOrder-1] mit a[0] = 1 (Filtergrad AIOrder-1)</summary>
      private void DesignIIR( FilterType AIFilterTyp, Double AISampleRate, Double AICutoffFreqLow, Double AICutoffFreqHigh, Boolean AINormalizedFrequencies, Double AIPassabsorbtion, Double AIStopbandattenuation, IIRFilterDesign AIDesignMethod, UInt32 AIOrder )
      {
         Boolean        band     = AIFilterTyp == FilterType.BANDPASS || AIFilterTyp == FilterType.BANDSTOP;
         int            order    = AIOrder > 1 ? (int)( AIOrder - 1 ) / ( band ? 2 : 1 ) : 0;
         Double         eps      = AIDesignMethod == IIRFilterDesign.CHEBYSHEV_T2 ? 1 / Math.Sqrt( Math.Pow( 10, AIStopbandattenuation / 10 ) - 1 ) : Math.Sqrt( Math.Pow( 10, AIPassabsorbtion / 10 ) - 1 );
         Double         mu       = Math.Log( 1 / eps + Math.Sqrt( 1 / ( eps * eps ) + 1 ) ) / order;
         List<Complex>  poles    = new List<Complex>(), zeros = new List<Complex>();

         // Prototyp mit Grenzfrequenz 1 rad/s (Chebyshev 2: Sperrbandgrenze)
         for ( int k = 0; k < order; k++ )
         {
            Double theta = Math.PI * ( 2 * k + 1 ) / ( 2 * order );
            if ( AIDesignMethod == IIRFilterDesign.BUTTERWORTH )  poles.Add( new Complex( -Math.Sin( theta ), Math.Cos( theta ) ) );
            if ( AIDesignMethod == IIRFilterDesign.CHEBYSHEV_T1 ) poles.Add( new Complex( -Math.Sinh( mu ) * Math.Sin( theta ), Math.Cosh( mu ) * Math.Cos( theta ) ) );
            if ( AIDesignMethod == IIRFilterDesign.CHEBYSHEV_T2 ) poles.Add( 1 / new Complex( -Math.Sinh( mu ) * Math.Sin( theta ), Math.Cosh( mu ) * Math.Cos( theta ) ) );
            if ( AIDesignMethod == IIRFilterDesign.CHEBYSHEV_T2 && 2 * k + 1 != order ) zeros.Add( new Complex( 0, 1 / Math.Cos( theta ) ) );
         }
         if ( AIDesignMethod == IIRFilterDesign.BESSEL ) poles = BesselPoles( order );
         if ( AIDesignMethod == IIRFilterDesign.ELLIPTIC ) EllipticPrototype( order, eps, AIStopbandattenuation, poles, zeros );

         // Frequenztransformation des Prototyps auf die vorverzerrten Grenzfrequenzen (bilineare Transformation mit T = 1: s = 2 (z-1)/(z+1))
         Double   w1       = 2 * Math.Tan( CutoffToRadian( AICutoffFreqLow, AISampleRate, AINormalizedFrequencies ) / 2 );
         Double   w2       = 2 * Math.Tan( CutoffToRadian( AICutoffFreqHigh, AISampleRate, AINormalizedFrequencies ) / 2 );
         Double   w0       = Math.Sqrt( w1 * w2 ), halfBW = ( w2 - w1 ) / 2;
         int      extra    = poles.Count - zeros.Count;
         Func<List<Complex>, List<Complex>> transform = roots =>
         {
            List<Complex> result = new List<Complex>();
            foreach ( Complex r in roots )
            {
               if ( AIFilterTyp == FilterType.LOWPASS )  result.Add( r * w1 );
               if ( AIFilterTyp == FilterType.HIGHPASS ) result.Add( w1 / r );
               Complex c = AIFilterTyp == FilterType.BANDPASS ? r * halfBW : halfBW / r;
               if ( band ) { result.Add( c + Complex.Sqrt( c * c - w0 * w0 ) ); result.Add( c - Complex.Sqrt( c * c - w0 * w0 ) ); }
            }
            return result;
         };
         poles = transform( poles );
         zeros = transform( zeros );
         for ( int k = 0; k < extra; k++ )
         {
            if ( AIFilterTyp == FilterType.HIGHPASS || AIFilterTyp == FilterType.BANDPASS ) zeros.Add( 0 );
            if ( AIFilterTyp == FilterType.BANDSTOP ) { zeros.Add( new Complex( 0, w0 ) ); zeros.Add( new Complex( 0, -w0 ) ); }
         }

         // Bilineare Transformation, die übrigen Nullstellen (im Unendlichen) gehen nach z = -1
         zeros = zeros.ConvertAll( s => ( 2 + s ) / ( 2 - s ) );
         while ( zeros.Count < poles.Count ) zeros.Add( -1 );
         Complex[] b = Polynomial( zeros );
         Complex[] a = Polynomial( poles.ConvertAll( s => ( 2 + s ) / ( 2 - s ) ) );

         // Verstärkung wie beim Prototyp bei s = 0 (TP, BS: z = 1, HP: z = -1, BP: Mittenfrequenz)
         Double   wRef     = AIFilterTyp == FilterType.HIGHPASS ? Math.PI : AIFilterTyp == FilterType.BANDPASS ? 2 * Math.Atan( w0 / 2 ) : 0;
         Double   gain     = ( ( AIDesignMethod == IIRFilterDesign.CHEBYSHEV_T1 || AIDesignMethod == IIRFilterDesign.ELLIPTIC ) && order % 2 == 0 ) ? 1 / Math.Sqrt( 1 + eps * eps ) : 1;
         Complex  bRef     = 0, aRef = 0;
         for ( int k = 0; k < a.Length; k++ )
         {
            bRef += b[k] * Complex.Exp( new Complex( 0, -wRef * k ) );
            aRef += a[k] * Complex.Exp( new Complex( 0, -wRef * k ) );
         }
         gain /= ( bRef / aRef ).Magnitude;

         m_uiOrder            = AIOrder;
         m_dOutputGainFactor  = 1.0;
         m_a_dCoefficents     = new Double[2 * AIOrder];
         for ( int k = 0; k < a.Length && k < AIOrder; k++ )
         {
            m_a_dCoefficents[k]           = b[k].Real * gain;
            m_a_dCoefficents[AIOrder + k] = a[k].Real;
         }
      }

      /// <summary>Normierte Kreisfrequenz (0..PI) einer Grenzfrequenz</summary>
      private static Double CutoffToRadian( Double AIFrequency, Double AISampleRate, Boolean AINormalizedFrequencies )
      {
         return Math.PI * ( AINormalizedFrequencies ? AIFrequency : AIFrequency / ( AISampleRate / 2 ) );
      }

      /// <summary>Koeffizienten von (1 - r[0] z^-1)(1 - r[1] z^-1)...</summary>
      private static Complex[] Polynomial( List<Complex> AIRoots )
      {
         Complex[] c = new Complex[AIRoots.Count + 1];
         c[0] = 1;
         for ( int i = 0; i < AIRoots.Count; i++ )
            for ( int k = i + 1; k > 0; k-- ) c[k] -= AIRoots[i] * c[k - 1];
         return c;
      }

      /// <summary>Pole des Bessel-Tiefpasses (Nullstellen des inversen Bessel-Polynoms, Durand-Kerner), phasennormiert</summary>
      private static List<Complex> BesselPoles( int AIOrder )
      {
         Double[]  coefficients = new Double[AIOrder + 1];          // a[k] = (2n-k)! / (2^(n-k) k! (n-k)!), a[n] = 1
         coefficients[AIOrder] = 1;
         for ( int k = AIOrder - 1; k >= 0; k-- ) coefficients[k] = coefficients[k + 1] * ( 2 * AIOrder - k ) * ( k + 1 ) / ( 2.0 * ( AIOrder - k ) );
         Complex[] roots = new Complex[AIOrder];
         for ( int i = 0; i < AIOrder; i++ ) roots[i] = Complex.Pow( new Complex( 0.4, 0.9 ), i );
         for ( int iteration = 0; iteration < 500; iteration++ )
            for ( int i = 0; i < AIOrder; i++ )
            {
               Complex value = 0, denominator = 1;
               for ( int k = AIOrder; k >= 0; k-- ) value = value * roots[i] + coefficients[k];
               for ( int j = 0; j < AIOrder; j++ ) if ( j != i ) denominator *= roots[i] - roots[j];
               roots[i] -= value / denominator;
            }
         List<Complex> poles = new List<Complex>();
         foreach ( Complex r in roots ) poles.Add( r / Math.Pow( coefficients[0], 1.0 / AIOrder ) );
         return poles;
      }

      /// <summary>Pole und Nullstellen des elliptischen Tiefpasses (Durchlassgrenze 1 rad/s, Welligkeit AIEpsilon, Sperrdämpfung in dB), Modul aus der Gradgleichung</summary>
      private static void EllipticPrototype( int AIOrder, Double AIEpsilon, Double AIStopbandattenuation, List<Complex> AOPoles, List<Complex> AOZeros )
      {
         Double   k1       = AIEpsilon / Math.Sqrt( Math.Pow( 10, AIStopbandattenuation / 10 ) - 1 );
         Double   kp       = Math.Pow( Math.Sqrt( 1 - k1 * k1 ), AIOrder );
         for ( int i = 1; i <= AIOrder / 2; i++ ) kp *= Math.Pow( Jacobi( ( 2.0 * i - 1 ) / AIOrder, Math.Sqrt( 1 - k1 * k1 ), false ).Real, 4 );
         Double   k        = Math.Sqrt( 1 - kp * kp );
         Complex  v0       = -Complex.ImaginaryOne * InverseSn( Complex.ImaginaryOne / AIEpsilon, k1 ) / AIOrder;
         for ( int i = 1; i <= AIOrder / 2; i++ )
         {
            Complex zero = Complex.ImaginaryOne / ( k * Jacobi( ( 2.0 * i - 1 ) / AIOrder, k, true ) );
            Complex pole = Complex.ImaginaryOne * Jacobi( ( 2.0 * i - 1 ) / AIOrder - Complex.ImaginaryOne * v0, k, true );
            AOZeros.Add( zero ); AOZeros.Add( Complex.Conjugate( zero ) );
            AOPoles.Add( pole ); AOPoles.Add( Complex.Conjugate( pole ) );
         }
         if ( AIOrder % 2 == 1 ) AOPoles.Add( Complex.ImaginaryOne * Jacobi( Complex.ImaginaryOne * v0, k, false ) );
      }

      /// <summary>Jacobi-Funktion cd(u K, k) bzw. sn(u K, k) über die absteigende Landen-Transformation</summary>
      private static Complex Jacobi( Complex u, Double k, Boolean AICd )
      {
         List<Double> v = Landen( k );
         Complex w = AICd ? Complex.Cos( u * Math.PI / 2 ) : Complex.Sin( u * Math.PI / 2 );
         for ( int n = v.Count - 1; n >= 0; n-- ) w = ( 1 + v[n] ) * w / ( 1 + v[n] * w * w );
         return w;
      }

      /// <summary>Umkehrung von sn(u K, k): liefert u</summary>
      private static Complex InverseSn( Complex w, Double k )
      {
         List<Double> v = Landen( k );
         for ( int n = 0; n < v.Count; n++ ) w = w / ( 1 + Complex.Sqrt( 1 - w * w * Math.Pow( n == 0 ? k : v[n - 1], 2 ) ) ) * 2 / ( 1 + v[n] );
         return 2 / Math.PI * Complex.Asin( w );
      }

      /// <summary>Moduln der absteigenden Landen-Transformation</summary>
      private static List<Double> Landen( Double k )
      {
         List<Double> v = new List<Double>();
         while ( k > 1e-15 && v.Count < 50 ) v.Add( k = Math.Pow( k / ( 1 + Math.Sqrt( 1 - k * k ) ), 2 ) );
         return v;
      }

      /// <summary>Symmetrische Fensterfunktion mit AILength Punkten (AIParameter: Beta beim Kaiser-Fenster, Nebenzipfeldämpfung in dB beim Dolph-Tschebyschow-Fenster)</summary>
      private static Double[] Window( FIRWindow AIWindow, int AILength, Double AIParameter )
      {
         Double[] w = new Double[AILength];
         int      m = AILength - 1;
         Double   x0 = Math.Cosh( Math.Log( Math.Pow( 10, AIParameter / 20 ) + Math.Sqrt( Math.Pow( 10, AIParameter / 10 ) - 1 ) ) / m );
         for ( int n = 0; n < AILength; n++ )
         {
            Double x = ( m == 0 ) ? Math.PI : 2 * Math.PI * n / m;
            switch ( AIWindow )
            {
               case FIRWindow.Hanning:             w[n] = 0.5 - 0.5 * Math.Cos( x ); break;
               case FIRWindow.Hamming:             w[n] = 0.54 - 0.46 * Math.Cos( x ); break;
               case FIRWindow.Blackman:            w[n] = 0.42 - 0.5 * Math.Cos( x ) + 0.08 * Math.Cos( 2 * x ); break;
               case FIRWindow.Blackman_Harris:     w[n] = 0.35875 - 0.48829 * Math.Cos( x ) + 0.14128 * Math.Cos( 2 * x ) - 0.01168 * Math.Cos( 3 * x ); break;
               case FIRWindow.Blackman_Nuttall:    w[n] = 0.3635819 - 0.4891775 * Math.Cos( x ) + 0.1365995 * Math.Cos( 2 * x ) - 0.0106411 * Math.Cos( 3 * x ); break;
               case FIRWindow.Flat_Top:            w[n] = 0.21557895 - 0.41663158 * Math.Cos( x ) + 0.277263158 * Math.Cos( 2 * x ) - 0.083578947 * Math.Cos( 3 * x ) + 0.006947368 * Math.Cos( 4 * x ); break;
               case FIRWindow.Bartlett:            w[n] = ( m == 0 ) ? 1 : 1 - Math.Abs( 2.0 * n / m - 1 ); break;
               case FIRWindow.Triangular:          w[n] = 1 - Math.Abs( 2.0 * n - m ) / ( m + 2 ); break;
               case FIRWindow.Kaiser:              w[n] = BesselI0( AIParameter * Math.Sqrt( ( m == 0 ) ? 1 : 1 - Math.Pow( 2.0 * n / m - 1, 2 ) ) ) / BesselI0( AIParameter ); break;
               case FIRWindow.Dolph_Tschebytschow:
                  // inverse DFT der Tschebyschow-Polynome T_m(x0 cos(PI k / N)), auf das Maximum normiert
                  w[n] = ( m == 0 ) ? 1 : 0;
                  for ( int k = 0; k < AILength && m > 0; k++ )
                  {
                     Double c = x0 * Math.Cos( Math.PI * k / AILength );
                     Double t = Math.Abs( c ) <= 1 ? Math.Cos( m * Math.Acos( c ) ) : Math.Pow( Math.Sign( c ), m ) * Math.Cosh( m * Math.Log( Math.Abs( c ) + Math.Sqrt( c * c - 1 ) ) );
                     w[n] += t * Math.Cos( 2 * Math.PI * k * ( n - m / 2.0 ) / AILength );
                  }
                  break;
               default:                            w[n] = 1; break;
            }
         }
         if ( AIWindow == FIRWindow.Dolph_Tschebytschow && m > 0 )
         {
            Double max = 0;
            foreach ( Double v in w ) max = Math.Max( max, Math.Abs( v ) );
            for ( int n = 0; n < AILength; n++ ) w[n] /= max;
         }
         return w;
      }

      /// <summary>Modifizierte Besselfunktion erster Art, Ordnung 0 (Reihenentwicklung)</summary>
      private static Double BesselI0( Double x )
      {
         Double sum = 1, term = 1;
         for ( int k = 1; term > 1e-12 * sum; k++ )
         {
            term *= ( x / ( 2 * k ) ) * ( x / ( 2 * k ) );
            sum += term;
         }
         return sum;
      }
   }
}
