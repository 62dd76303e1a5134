using System;
using System.Diagnostics.CodeAnalysis;

namespace Calnoren
{
   /// <summary>Repräsentiert eine Echtzeitfunktion Trigger-Element</summary>
   /// <remarks>Sämtliche Klassenelemente haben nichts mit ihrer jeweiligen Bedeutung innerhalt der MAIDevice-DLL zu tun. 
   /// Hier sind sie rein als Wrapper anzusehen, der es ermöglicht diese in einer typsicheren Klasse anzulegen, die der einer unmanaged 
   /// Struktur zu gehörigen Anweisung entspricht. 
   /// Weitere Informationen siehe Hilfe der MAIDevice.</remarks>
   public partial class MAIRealtimeFunctionTrigger
      :MAIRealtimeFunctionBase
   {

      /// <summary>The m_ start setup.</summary>
      internal   RealtimeSetupTrigger         m_StartSetup;

      /// <summary>The m_ stop setup.</summary>
      internal   RealtimeSetupTrigger         m_StopSetup;

      /// <summary>The m_ b re trigger.</summary>
      internal   Boolean                      m_bReTrigger;


      /// <summary>Triggernde Bedingung für den Start der Messung im SW-Modus. In der Funktion muss anschließend MAIFunctionTrigger_UnmanagedRealtimeListEntry aus dem Kanal geschrieben werden.
      /// MAIDevice pausiert mit MAIFunctionTrigger_Arm.
      /// Anschließend wird bei Rising- und Falling-Edge solange gezählt und gemittelt, bis die Triggerbedingung aufkommt, nachdem sie wieder von T anf F fällt.</summary>
      /// <param name="AIDevice">The AI device.</param>
      /// <param name="AIChannel">The AI channel.</param>
      /// <param name="AIStartTriggerSetup">The AI start trigger setup.</param>
      /// <param name="AIStopTriggerSetup">The AI stop trigger setup.</param>
      /// <param name="AIReTrigger">if set to <c>true</c> [AI re trigger].</param>
      internal            MAIRealtimeFunctionTrigger(   MAIDevice         AIDevice, 
                                                MAIMeasurementChannelAD  AIChannel, 
                                                RealtimeSetupTrigger AIStartTriggerSetup, 
                                                RealtimeSetupTrigger AIStopTriggerSetup, 
                                                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] 
                                                   Boolean              AIReTrigger) 
                                                   : base(AIDevice, AIChannel)
      {
         if ( AIDevice == null )       throw new ArgumentNullException("AIDevice");
         if ( AIChannel == null )      throw new ArgumentNullException("AIChannel");
         if ( !AIChannel.IsValid )     MAIDeviceOperationFailedException.Throw( "Managed_MeasurechannelNotAvailable" );

         m_StartSetup = AIStartTriggerSetup;
         m_StopSetup  = AIStopTriggerSetup;
         m_bReTrigger = AIReTrigger;

         Apply();
      }

      /// <summary>Übergibt Start- und Stopptrigger als Echtzeitlisteneintrag des Kanals an das MAIDevice (TTL-Flanke: Zustand nach dem Triggerereignis, High = steigend)</summary>
      internal unsafe void Apply()
      {
         UInt32 entry = 0;
         m_Device.CheckErrorCode( m_Device.m_UnmanagedDevice.Realtime_PrepareTriggerEntry( (UInt32)m_Channel.m_ChannelListNumber,
            Convert.ToUInt32( m_StartSetup.Aktiv ), m_StartSetup.Schwellwert1, m_StartSetup.Schwellwert2, (UInt32)m_StartSetup.Typ, Convert.ToUInt32( m_StartSetup.EnabledAtStart ), Convert.ToUInt32( m_StartSetup.TriggerStartetMessung ),
            Convert.ToUInt32( m_StartSetup.TriggerSetztTTL ), m_StartSetup.TTLKlemme, (UInt32)m_StartSetup.TTLStartZustand, (UInt32)m_StartSetup.TTLTriggeredZustand,
            Convert.ToUInt32( m_StopSetup.Aktiv ), m_StopSetup.Schwellwert1, m_StopSetup.Schwellwert2, (UInt32)m_StopSetup.Typ, Convert.ToUInt32( m_StopSetup.EnabledAtStart ), Convert.ToUInt32( m_StopSetup.TriggerStartetMessung ),
            Convert.ToUInt32( m_StopSetup.TriggerSetztTTL ), m_StopSetup.TTLKlemme, (UInt32)m_StopSetup.TTLStartZustand, (UInt32)m_StopSetup.TTLTriggeredZustand,
            Convert.ToUInt32( m_bReTrigger ), &entry ) );
         m_UnmanagedRealtimeListEntry = entry;
      }
   }
}
