using System;

namespace Calnoren
{
   /// <summary>Repräsentiert ein Echtzeitfunktion PID-Element</summary>
   /// <remarks>Sämtliche Klassenelemente haben nichts mit ihrer jeweiligen Bedeutung innerhalt der MAIDevice-DLL zu tun. 
   /// Hier sind sie rein als Wrapper anzusehen, der es ermöglicht diese in einer typsicheren Klasse anzulegen, die der einer unmanaged 
   /// Struktur zu gehörigen Anweisung entspricht. 
   /// Weitere Informationen siehe Hilfe der MAIDevice.</remarks>
   public partial class MAIRealtimeFunctionPID
        : MAIRealtimeFunctionBase
   {

      /// <summary>The m_ setup.</summary>
      internal   RealtimeSetupPID     m_Setup;

      /// <summary>The output channel number.</summary>
      internal   UInt32 m_OutputchannelNumber;

      /// <summary>Konstruktor vom NWDV-Item PIDRegler</summary>
      /// <param name="AIDevice">The AI device.</param>
      /// <param name="AICHannel">The AI C hannel.</param>
      /// <param name="AIPAnteil">The AI P anteil.</param>
      /// <param name="AIIAnteil">The AI I anteil.</param>
      /// <param name="AIDAnteil">The AI D anteil.</param>
      /// <param name="AIReglerArt">The AI regler art.</param>
      /// <param name="AIGain">The AI gain.</param>
      /// <param name="AISollwert">The AI sollwert.</param>
      /// <param name="AIMinValue">The AI min value.</param>
      /// <param name="AIMaxValue">The AI max value.</param>
      /// <param name="AIDAKanalNummer">The AIDA kanal nummer.</param>
      /// <param name="AISampleFreq">The AI sample freq.</param>
      internal MAIRealtimeFunctionPID(MAIDevice                        AIDevice, 
                                      MAIMeasurementChannelAD          AICHannel, 
                                      Double                           AIPAnteil, 
                                      Double                           AIIAnteil, 
                                      Double                           AIDAnteil, 
                                      PIDControllerType                AIReglerArt, 
                                      Double                           AIGain, 
                                      Double                           AISollwert, 
                                      Double                           AIMinValue, 
                                      Double                           AIMaxValue, 
                                      UInt32                           AIDAKanalNummer, 
                                      Double                           AISampleFreq) 
                                      : base(AIDevice,AICHannel)
        {
          if ( AIDevice == null )       throw new ArgumentNullException("AIDevice");
          if ( AICHannel == null )      throw new ArgumentNullException("AIChannel");
          if ( !AICHannel.IsValid )     MAIDeviceOperationFailedException.Throw( "Managed_MeasurechannelNotAvailable" );

         m_Setup.PAnteil            = AIPAnteil;
         m_Setup.IAnteil            = AIIAnteil;
         m_Setup.DAnteil            = AIDAnteil;
         m_Setup.ReglerArt          = AIReglerArt;
         m_Setup.Gain               = AIGain;
         m_Setup.Sollwert           = AISollwert;
         m_Setup.MinValue           = AIMinValue;
         m_Setup.MaxValue           = AIMaxValue;
         m_OutputchannelNumber      = AIDAKanalNummer;
         m_Setup.SampleFrequenz     = AISampleFreq;

         Apply();
      }

      /// <summary>Übergibt die Reglerparameter als Echtzeitlisteneintrag des Kanals an das MAIDevice</summary>
      internal unsafe void Apply()
      {
         UInt32 entry = 0;
         m_Device.CheckErrorCode( m_Device.m_UnmanagedDevice.Realtime_PreparePIDEntry( (UInt32)m_Channel.m_ChannelListNumber, m_Setup.PAnteil, m_Setup.IAnteil, m_Setup.DAnteil, (UInt32)m_Setup.ReglerArt, m_Setup.Gain, m_Setup.Sollwert, m_Setup.MinValue, m_Setup.MaxValue, m_OutputchannelNumber, m_Setup.SampleFrequenz, &entry ) );
         m_UnmanagedRealtimeListEntry = entry;
      }

      /// <summary>Wechselt den Sollwert im PID-Eintrag währende der laufenden Messung (Die Sollwertänderung wirkt nur während der Messung)</summary>
      /// <param name="AINewSollwert">Neuer Sollwert des PID-Reglers</param>
      public void ChangeNominalValue( Double AINewSollwert )
      {
         m_Device.CheckErrorCode( m_Device.m_UnmanagedDevice.Realtime_ChangePIDEntry_NominalValue( (UInt32)m_Channel.m_ChannelListNumber , m_UnmanagedRealtimeListEntry , AINewSollwert ) );
      }

      /// <summary>Wechselt die P-, I- und D-Anteile im PID-Eintrag während der laufenden Messung</summary>
      /// <param name="AIPAnteil">Neuer P-Anteil</param>
      /// <param name="AIIAnteil">Neuer I-Anteil</param>
      /// <param name="AIDAnteil">Neuer D-Anteil</param>
      public void ChangePIDParameter( Double AIPAnteil, Double AIIAnteil, Double AIDAnteil )
      {
         m_Device.CheckErrorCode( m_Device.m_UnmanagedDevice.Realtime_ChangePIDEntry_PID( (UInt32)m_Channel.m_ChannelListNumber , m_UnmanagedRealtimeListEntry , AIPAnteil , AIIAnteil , AIDAnteil ) );
      }
   }
}
