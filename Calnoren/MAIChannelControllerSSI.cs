/*
 * Wraps the SSI setup calls of the owning MAIDevice's unmanaged layer, passing each call's return
 * code to the device's CheckErrorCode. The device reference from the internal constructor is the
 * only state it holds.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Calnoren
{
    #region Documentation for SSI channel controller class
    /// <summary>
    /// MAIChannelControllerSSI provides access to all SSI devices of a MAI device.
    /// </summary>
    #endregion

    public class MAIChannelControllerSSI
    {
        #region Constructor+Destructor
        protected MAIDevice m_Device;
        internal MAIChannelControllerSSI(MAIDevice AIDevice)
        {
            m_Device = AIDevice;
        }
        #endregion

        #region Management Methods
        public void SetBitWidth(UInt32 AIBitWidth)
        {
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.SSI_SetBitWidth(AIBitWidth));
        }

        public void Configure([MarshalAs(UnmanagedType.U1)] bool AIReset, SignalEdge AIResetEdge, SSIMode AIActivePassiveMode, UInt32 AIClockFrequency, SignalEdge AIEdge)
        {
            // The bool reset flag and the enum arguments are passed as unsigned integers; true
            // becomes 1 and false becomes 0.
            m_Device.CheckErrorCode(m_Device.m_UnmanagedDevice.SSI_ConfigSSI((UInt32)(AIReset ? 1 : 0), (UInt32)AIResetEdge, (UInt32)AIActivePassiveMode, AIClockFrequency, (UInt32)AIEdge));
        }
        #endregion
    }
}
