/*
 * Fills the managed MAIDevice fields from the unmanaged device. Channel counts, rates, bit widths
 * and versions are copied straight from getter return values. Extensions, USB speed, the remote
 * connection data, measurement state, license and FIFO parser info are read through pointers to
 * locals, and each status code is checked with CheckErrorCode before the value is stored.
 */
using System;
using System.Runtime.InteropServices;

namespace Calnoren
{
    public partial class MAIDevice
    {
        #region PROTECTED_METHODS
        /// <summary>
        /// Reads the channel counts, bit widths, base rates, versions and extensions of the device into the device info.
        /// </summary>
        unsafe protected void GetInfoIntegers()
        {
            // These getters return their value directly, with no status code to check.
            m_DeviceInfo.m_ControllerVersion = m_UnmanagedDevice.GetControllerFirmwareVersion();
            m_DeviceInfo.m_FrontentID = m_UnmanagedDevice.GetFrontendID();
            m_DeviceInfo.m_DigitalExtensionID = m_UnmanagedDevice.GetDigitalExtensionID();
            m_DeviceInfo.m_MeasureProcessorVersion = m_UnmanagedDevice.GetMeasurementProcessorVersion();

            m_DeviceInfo.m_ADChannels = m_UnmanagedDevice.GetADChannels();
            m_DeviceInfo.m_DAChannels = m_UnmanagedDevice.GetDAChannels();
            m_DeviceInfo.m_CTChannels = m_UnmanagedDevice.GetCTChannels();
            m_DeviceInfo.m_TTLChannels = m_UnmanagedDevice.GetTTLChannels();
            m_DeviceInfo.m_PWMChannels = m_UnmanagedDevice.GetPWMChannels();

            m_DeviceInfo.m_ADSampleRate = m_UnmanagedDevice.GetADSpeed();
            m_DeviceInfo.m_DASampleRate = m_UnmanagedDevice.GetDASpeed();
            m_DeviceInfo.m_TTLSampleRate = m_UnmanagedDevice.GetTTLSpeed();
            m_DeviceInfo.m_CTSampleRate = m_UnmanagedDevice.GetCTSpeed();
            m_DeviceInfo.m_PWMSampleRate = m_UnmanagedDevice.GetPWMSpeed();

            m_DeviceInfo.m_ADSampleWidth = m_UnmanagedDevice.GetADBits();
            m_DeviceInfo.m_DASampleWidth = m_UnmanagedDevice.GetDABits();
            m_DeviceInfo.m_TTLSampleWidth = m_UnmanagedDevice.GetTTLBits();
            m_DeviceInfo.m_CTSampleWidth = m_UnmanagedDevice.GetCTBits();
            m_DeviceInfo.m_PWMSampleWidth = m_UnmanagedDevice.GetPWMBits();

            // The locals start at 0, so the stored value is 0 if the native call writes nothing.
            uint tmpExtension = 0;
            CheckErrorCode(m_UnmanagedDevice.GetHWExtention(&tmpExtension));
            m_DeviceInfo.m_HWExtension = tmpExtension;
            // The value is reset before the second read so that the hardware extension value
            // cannot carry over into the software extension.
            tmpExtension = 0;
            CheckErrorCode(m_UnmanagedDevice.GetSWExtention(&tmpExtension));
            m_DeviceInfo.m_SWExtension = tmpExtension;

            m_DeviceInfo.m_OnlineFNPossible = m_UnmanagedDevice.OnlineFunctionsPossible();
        }

        /// <summary>
        /// Reads the device type, number, USB speed and word sizes of the device.
        /// </summary>
        unsafe protected void GetProperties()
        {
            m_DeviceType = (MeasurementDeviceType)m_UnmanagedDevice.GetDeviceType();
            m_SystemID = m_UnmanagedDevice.GetDeviceNumber();

            // Any nonzero value counts as high speed. For example, both 1 and 2 give true.
            uint tmpIsHighSpeed = 0;
            CheckErrorCode(m_UnmanagedDevice.IsHighSpeed(&tmpIsHighSpeed));
            m_bISHighSpeedUSB = (tmpIsHighSpeed != 0);

            m_unADRawWordsize = m_UnmanagedDevice.AD_GetWordsize();
            // This is true only for exactly 32 counter bits. For example, 16 or 48 bits give
            // false.
            m_bCT_is32Bit = (m_UnmanagedDevice.GetCTBits() == 32);
        }

        /// <summary>
        /// Reads address and ports of a remote device (empty for a local one).
        /// </summary>
        unsafe protected void GetRemoteConnectionProperties()
        {
            // This uses a 64-byte stack buffer, and its size is passed along so the native side
            // can bound the string it writes.
            sbyte* tmpAddress = stackalloc sbyte[64];
            uint tmpTCPPort = 0;
            int tmpUDPPort = 0;

            // The first byte is zeroed so the string reads as empty if nothing is written, as for
            // a local device.
            tmpAddress[0] = 0;
            CheckErrorCode(m_UnmanagedDevice.GetRemoteDeviceConnectionProperties(tmpAddress, 64, &tmpTCPPort, &tmpUDPPort));
            m_DeviceInfo.m_RemoteTCPAddress = Marshal.PtrToStringAnsi((IntPtr)tmpAddress);
            // The TCP port arrives as a uint and is cast to int; the UDP port is already an int.
            m_DeviceInfo.m_RemoteTCPPort = (int)tmpTCPPort;
            m_DeviceInfo.m_RemoteUDPPort = tmpUDPPort;
        }
        #endregion PROTECTED_METHODS

        #region INTERNAL_METHODS
        public unsafe MAIDeviceMeasurementState GetMeasurementState()
        {
            uint tmpState = 0;
            CheckErrorCode(m_UnmanagedDevice.GetMeasureState(&tmpState));
            // The raw state value is cast to the enum without a range check.
            return (MAIDeviceMeasurementState)tmpState;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe bool GetHasDatasinkLicense()
        {
            bool tmpHasLicense = false;
            CheckErrorCode(m_UnmanagedDevice.GetHasDatasinkLicense(&tmpHasLicense));
            return tmpHasLicense;
        }

        internal unsafe void GetEP6FifoParserChannelInfo(uint AIChannel, ref uint AROffset, ref uint ARSize, ref uint ARType, ref uint ARSkipData)
        {
            // The ref parameters cannot be pointed to without pinning, so they are filled from
            // locals only after the status code has been checked.
            uint tmpOffset = 0, tmpSize = 0, tmpType = 0, tmpSkipData = 0;
            CheckErrorCode(m_UnmanagedDevice.GetEP6FifoParserChannelInfo(AIChannel, &tmpOffset, &tmpSize, &tmpType, &tmpSkipData));
            AROffset = tmpOffset;
            ARSize = tmpSize;
            ARType = tmpType;
            ARSkipData = tmpSkipData;
        }
        #endregion INTERNAL_METHODS
    }
}
