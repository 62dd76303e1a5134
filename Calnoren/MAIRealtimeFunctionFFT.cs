using System;
using System.Diagnostics.CodeAnalysis;

namespace Calnoren
{
   /// <summary>Repräsentiert eine Echtzeitfunktion FFT</summary>
   /// <remarks>Sämtliche Klassenelemente haben nichts mit ihrer jeweiligen Bedeutung innerhalt der MAIDevice-DLL zu tun. 
   /// Hier sind sie rein als Wrapper anzusehen, der es ermöglicht diese in einer typsicheren Klasse anzulegen, die der einer unmanaged 
   /// Struktur zu gehörigen Anweisung entspricht. 
   /// Weitere Informationen siehe Hilfe der MAIDevice.</remarks>
   public partial class MAIRealtimeFunctionFFT
      :MAIRealtimeFunctionBase
   {

      /// <summary>The m_ setup.</summary>
      internal  RealtimeSetupFFT  m_Setup;


      /// <summary>Der Eintrag des Netwerkdatenverbundes führt auf einem AI-Kanal eine FFT (Realteil, Imaginärteil, Amplitude, Phasenwinkel) durch. Hereby, MAIMeasurementChannelAD  must be set to the ampmeasrtAverage mode.</summary>
      /// <param name="AIDevice">The AI device.</param>
      /// <param name="AICHannel">The AI C hannel.</param>
      /// <param name="AIAnzahlFFTPunkte">The AI anzahl FFT punkte.</param>
      /// <param name="AIErgebnisSpektrum">The AI ergebnis spektrum.</param>
      /// <param name="AIGain">The AI gain.</param>
      /// <param name="AIFIRFensterFunktion">The AIFIR fenster funktion.</param>
      /// <param name="AIKaiserWindowParameterBeta">The AI kaiser window parameter beta.</param>
      internal    MAIRealtimeFunctionFFT(MAIDevice         AIDevice, 
                                                MAIMeasurementChannelAD  AICHannel, 
                                                FFTPoints           AIAnzahlFFTPunkte, 
                                                FFTSpektrum         AIErgebnisSpektrum, 
                                                Double              AIGain, 
                                                FIRWindow           AIFIRFensterFunktion, 
                                                Double              AIKaiserWindowParameterBeta) 
                                                : base(AIDevice,AICHannel)
        {
          if ( AIDevice == null )       throw new ArgumentNullException("AIDevice");
          if ( AICHannel == null )      throw new ArgumentNullException("AIChannel");
          if ( !AICHannel.IsValid )     MAIDeviceOperationFailedException.Throw( "Managed_MeasurechannelNotAvailable" );

         m_Setup.AnzahlPunkte    = AIAnzahlFFTPunkte;
         m_Setup.Spektrum        = AIErgebnisSpektrum;
         m_Setup.Gain            = AIGain;
         m_Setup.FensterFunktion = AIFIRFensterFunktion;
         m_Setup.KaiserWindowParameterBeta = AIKaiserWindowParameterBeta;
         Apply();
      }

      /// <summary>Übergibt die FFT-Parameter als Echtzeitlisteneintrag des Kanals an das MAIDevice</summary>
      internal unsafe void Apply()
      {
         UInt32 entry = 0;
         m_Device.CheckErrorCode( m_Device.m_UnmanagedDevice.Realtime_PrepareFFTEntry( (UInt32)m_Channel.m_ChannelListNumber, (UInt32)m_Setup.AnzahlPunkte, (UInt32)m_Setup.Spektrum, m_Setup.Gain, (UInt32)m_Setup.FensterFunktion, m_Setup.KaiserWindowParameterBeta, &entry ) );
         m_UnmanagedRealtimeListEntry = entry;
      }
   }
}
