using System;
using System.Diagnostics.CodeAnalysis;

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
   }
}
