using System;
using System.Diagnostics.CodeAnalysis;

namespace Calnoren
{
   /// <summary>See also MAIMeasurementChannelAD.RealtimeFunctions</summary>
   public class MAIRealtimeFunctionBase
   {
      /// <summary>See also RealtimeFunction_Base</summary>
      internal MAIDevice                               m_Device;

      /// <summary>See also RealtimeFunction_Base</summary>
      internal MAIMeasurementChannelAD                 m_Channel;

      /// <summary>Handle des internen Listeneintrages</summary>
      /// <remarks>Da eine Funktion nur auf einem Kanal arbeiten kann, müssen alle Listeneinträge auf demselben Kanal liegen</remarks>
      internal UInt32                               m_UnmanagedRealtimeListEntry;


      internal MAIRealtimeFunctionBase(MAIDevice AIDevice, MAIMeasurementChannelAD AIChannel)
      {
         m_Device    = AIDevice;
         m_Channel   = AIChannel;
      }
   }
}
