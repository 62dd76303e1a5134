using System;
using System.Runtime.InteropServices;

namespace Calnoren
{
    /// <summary>
    /// This class wraps the MAI device information. 
    /// </summary>
    public class DeviceInfo
    {
        #region Public Statements

        /// <summary>
        /// Basic function call for recieving the device information as a string.
        /// </summary>
        /// <returns>All aviable device information</returns>
        public string GetCompleteDescriptionString()
        {
            string value = "";

            value += "Serial Number \t: " + m_SerialNumber + "\r\n";
            value += "CardName \t: " + m_CardName + "\r\n";
            value += "ManufactureName \t: " + m_ManufactureName + "\r\n";
            value += "CardProducer \t: " + m_CardProducer + "\r\n";
            value += "CardSeller : " + m_CardSeller + "\r\n";
            value += "CustomerName : " + m_CustomerName + "\r\n";
            value += "CustomerNumber : " + m_CustomerNumber + "\r\n";
            value += "DateOfPurchase : " + m_DateOfPurchase + "\r\n";

            return (value);
        }

        #endregion Public Statements

        #region Internal Statements

        /// <summary>
        /// Private constructor only.
        /// </summary>
        internal DeviceInfo()
        {
        }

        internal string m_SerialNumber;             // Serial number of the device

        internal string m_ManufactureName;          // manufacture name (Reserved)
        internal string m_CardName;                 // Card Name (Reserved)
        internal string m_CardProducer;             // card producer name
        internal string m_CardSeller;
        internal string m_CustomerName;             // Info about the customer
        internal string m_CustomerNumber;           // Info about the customer Number
        internal string m_DateOfPurchase;

        internal int m_ControllerVersion;           // controller revision number
        // (MAPXXX Cards)
        internal int m_FrontentID;                 // frontend ID
                                                   // (MAPXXX Cards)
        internal int m_DigitalExtensionID;          // digital extension ID
                                                    // (MAPXXX Cards)
        internal int m_MeasureProcessorVersion;     // measureprocessor version
        // (MAPXXX Cards + FPGA Based Cards)

        internal int m_ADChannels;                  // Number of analog channels
        internal int m_DAChannels;                  // Number of digital out channels
        internal int m_CTChannels;                  // Number of counter channels
        internal int m_TTLChannels;                 // Number of digital in/out channels
        internal int m_PWMChannels;                 // Number of PWM channels

        internal int m_ADSampleRate;              // base sample rate (Hz) of the analog channels
        internal int m_DASampleRate;              // base sample rate (Hz) of the digital out channels
        internal int m_ADSampleWidth;             // bit width of the analog channels (reserved)
        internal int m_DASampleWidth;             // bit width of the digital out channels (not implememted)
        internal int m_TTLSampleRate;             // base sample rate (Hz) of the TTL channels
        internal int m_CTSampleRate;              // base sample rate (Hz) of the counter channels
        internal int m_TTLSampleWidth;            // bit width of the TTL channels (not implemented)
        internal int m_CTSampleWidth;             // bit width of the counter channels
        internal int m_PWMSampleWidth;            // bit width of the PWM channels
        internal int m_PWMSampleRate;             // base sample rate (Hz) of the PWM channels (reserved)

        internal uint m_HWExtension;               // Hardware extensions installed
        internal uint m_SWExtension;               // Hardware extensions possible

        internal bool m_OnlineFNPossible;        // true if device is a remote device (all online functions possible)
        internal string m_RemoteTCPAddress;         // TCP address of the device
        internal int m_RemoteTCPPort;              // TCP port of the device
        internal int m_RemoteUDPPort;              // UDP port of the device
        #endregion Internal Statements

        #region Public Properties

        /// <summary>Serial number of the opened MAI device. Please see also the note about the correct serial number of an MAI device in an term section.</summary>
        public string SerialNumber
        {
            get
            {
                return (this.m_SerialNumber);
            }
        }

        /// <summary>
        /// Customer number for upd update control to remote devices.
        /// </summary>
        public string CustomerNumber
        {
            get
            {
                return (this.m_CustomerNumber);
            }
        }

        /// <summary>
        /// Date of purchase for upd update control to remote devices.
        /// </summary>
        public string DateOfPurchase
        {
            get
            {
                return (this.m_DateOfPurchase);
            }
        }

        /// <summary>
        /// Customer for upd update control to remote devices.
        /// </summary>
        public string CustomerName
        {
            get
            {
                return (this.m_CustomerName);
            }
        }

        /// <summary>
        /// Manufacturere of the MAI reaimware for upd update control to remote devices.
        /// </summary>
        public string ManufactureName
        {
            get
            {
                return (this.m_ManufactureName);
            }
        }

        /// <summary>
        /// Producer of the MAI card.
        /// </summary>
        public string CardProducer
        {
            get
            {
                return (this.m_CardProducer);
            }
        }

        /// <summary>
        /// Distributot or seller of the MAI card.
        /// </summary>
        public string CardSeller
        {
            get
            {
                return (this.m_CardSeller);
            }
        }

        /// <summary>
        /// MAI Card name for upd update control for local devices (e.g. MAP352, EMUG_DSPv2....).
        /// </summary>
        public string CardName
        {
            get
            {
                return (this.m_CardName);
            }
        }

        /// <summary>
        /// Firmware/Controller version for upd update control.
        /// </summary>
        public int ControllerVersion
        {
            get
            {
                return (this.m_ControllerVersion);
            }
        }

        /// <summary>
        /// Frontend version for upd update control.
        /// </summary>
        public int BasicFrontendID
        {
            get
            {
                return (this.m_FrontentID);
            }
        }

        /// <summary>
        /// (MAP-Cards) Basic digital extensions version for upd update control.
        /// </summary>
        public int BasicDigitalExtensionID
        {
            get
            {
                return (this.m_DigitalExtensionID);
            }
        }

        /// <summary>
        /// (MAP-Cards) Internal digital signal processor version version for upd update control.
        /// </summary>
        public int MeasureProcessorVersion
        {
            get
            {
                return (this.m_MeasureProcessorVersion);
            }
        }

        /// <summary>
        /// Amount of AD channels.
        /// LabMaster - Card       : 4 Channels in multi-channel mode, 1 Channels in single-channel mode
        /// LabMaster - TwinCard   : 8 Channels in multi-channel mode, 2 Channels in single-channel mode
        /// LabMaster - QuadCard   : 16 Channels in multi-channel mode, 4 Channels in single-channel mode
        /// LabMaster - 16 channel : 4 Channels in multi-channel mode, 1 Channels in single-channel mode
        /// </summary>
        public int ADChannels
        {
            get
            {
                return (this.m_ADChannels);
            }
        }

        /// <summary>
        /// Amount of DA channels.
        /// Devices without DA channels, return 0. (NOT IMPLEMENTED FOR 153 AND 352 - CARD !!!)
        /// </summary>
        public int DAChannels
        {
            get
            {
                return (this.m_DAChannels);
            }
        }

        /// <summary>
        /// Amount of CT/Counter channels.
        /// </summary>
        public int CTChannels
        {
            get
            {
                return (this.m_CTChannels);
            }
        }

        /// <summary>
        /// Amount of TTL/In out channels. (NOT IMPLEMENTED FOR 153 AND 352 - CARD !!!)
        /// </summary>
        public int TTLChannels
        {
            get
            {
                return (this.m_TTLChannels);
            }
        }

        /// <summary>
        /// Amount of PWM channels. (PRELIMINARY - NOT IMPLEMENTED in release 001)
        /// </summary>
        public int PWMChannels
        {
            get
            {
                return (this.m_PWMChannels);
            }
        }

        /// <summary>
        /// Basic sample rate in Hz for the analog channels.
        /// </summary>
        public int ADSampleRate
        {
            get
            {
                return (this.m_ADSampleRate);
            }
        }

        /// <summary>
        /// Basic sample rate in Hz for the analog out channels.
        /// (NOT IMPLEMENTED FOR 153 AND 352 - CARD !!!)
        /// </summary>
        public int DASampleRate
        {
            get
            {
                return (this.m_DASampleRate);
            }
        }

        /// <summary>
        /// Basic sample rate in Hz for the counter channels.
        /// </summary>
        public int CTSampleRate
        {
            get
            {
                return (this.m_CTSampleRate);
            }
        }

        /// <summary>
        /// Basic sample rate in Hz for the TTL channels.
        /// (NOT IMPLEMENTED FOR 153 AND 352 - CARD !!!)
        /// </summary>
        public int TTLSampleRate
        {
            get
            {
                return (this.m_TTLSampleRate);
            }
        }

        /// <summary>
        /// Basic sample rate in Hz for the PWM channels.
        /// (PRELIMINARY - NOT IMPLEMENTED in release 001)
        /// </summary>
        public int PWMSampleRate
        {
            get
            {
                return (this.m_PWMSampleRate);
            }
        }

        /// <summary>
        /// Sample width in Bits for the analog channels.
        /// (NOT IMPLEMENTED FOR 153 AND 352 - CARD !!!)
        /// </summary>
        public int ADSampleWidth
        {
            get
            {
                return (this.m_ADSampleWidth);
            }
        }

        /// <summary>
        /// Sample width in Bits for the analog out channels.
        /// (NOT IMPLEMENTED FOR 153 AND 352 - CARD !!!)
        /// </summary>
        public int DASampleWidth
        {
            get
            {
                return (this.m_DASampleWidth);
            }
        }

        /// <summary>
        /// Sample width in Bits for the counter channels.
        /// </summary>
        public int CTSampleWidth
        {
            get
            {
                return (this.m_CTSampleWidth);
            }
        }

        /// <summary>
        /// Sample width in Bits for the TTL channels.
        /// (NOT IMPLEMENTED FOR 153 AND 352 - CARD !!!)
        /// </summary>
        public int TTLSampleWidth
        {
            get
            {
                return (this.m_TTLSampleWidth);
            }
        }

        /// <summary>
        /// Sample width in Bits for the PWM channels.
        /// (PRELIMINARY - NOT IMPLEMENTED in release 001)
        /// </summary>
        public int PWMSampleWidth
        {
            get
            {
                return (this.m_PWMSampleWidth);
            }
        }

        /// <summary>
        /// Bit Coded property for the available hardware extensions.
        /// (PRELIMINARY - NOT IMPLEMENTED for 153 and 352 CARDS)
        /// </summary>
        public int HardwareExtension
        {
            get
            {
                return ((int)this.m_HWExtension);
            }
        }

        /// <summary>
        /// Bit Coded property for the available software extensions.
        /// (PRELIMINARY - NOT IMPLEMENTED for 153 and 352 CARDS)
        /// </summary>
        public int SoftwareExtension
        {
            get
            {
                return ((int)this.m_SWExtension);
            }
        }

        /// <summary>
        /// .True, if this device can be use for online functions (all remote devices) .
        /// </summary>
        public bool OnlineFunctionsPossible
        {
            get
            {
                return (this.m_OnlineFNPossible);
            }
        }

        /// <summary>
        /// TCP Address of the Measurement Device
        /// </summary>
        public string RemoteTCPAddress
        {
            get
            {
                return (this.m_RemoteTCPAddress);
            }
        }

        /// <summary>
        /// TCP Port of the Measurement Device
        /// </summary>
        public int RemoteTCPPort
        {
            get
            {
                return (this.m_RemoteTCPPort);
            }
        }

        /// <summary>
        /// UDP Port of the Measurement Device
        /// </summary>
        public int RemoteUDPPort
        {
            get
            {
                return (this.m_RemoteUDPPort);
            }
        }

        #endregion Public Properties
    }

    /// <summary>
    /// This exception will be thrown if a device operation fails.
    /// </summary>
    public class MAIDeviceOperationFailedException : Exception
    {
        #region Internal Statements

        internal MAIDeviceOperationFailedException(string AIMessage, Exception AIInnerEx)
            : base(AIMessage, AIInnerEx)
        {
        }

        internal MAIDeviceOperationFailedException(string AIMessage)
            : base(AIMessage)
        {

        }

        internal MAIDeviceOperationFailedException() : base()
        {

        }


        internal static void Throw(string AIErrorDescCode)
        {

            MAI.s_LastErrorNumber = -666;
            MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(AIErrorDescCode);

            throw (new MAIDeviceOperationFailedException(MCErrorStrings.ToLocalizedString(AIErrorDescCode)));
        }

        internal static void Throw(int AIErrorCode)
        {
            MAI.s_LastErrorNumber = AIErrorCode;
            MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(AIErrorCode);

            throw (new MAIDeviceOperationFailedException(MCErrorStrings.ToLocalizedString(AIErrorCode)));
        }
        #endregion Internal Statements
    }

    internal class MCErrorStrings
    {
        #region Internal static methods
        internal static string ToLocalizedString(string AIErrorString)
        {
            System.Resources.ResourceManager ErrorResourceManager = null;
            string RetVal = null;

            System.Reflection.Assembly myAssembly = null;

            try
            {
                myAssembly = System.Reflection.Assembly.GetExecutingAssembly();

                if (System.Windows.Forms.Application.CurrentCulture.Name.StartsWith("de"))
                    ErrorResourceManager = new System.Resources.ResourceManager("ErrorStringsDeutsch", myAssembly);
                else
                    ErrorResourceManager = new System.Resources.ResourceManager("ErrorStrings", myAssembly);
            }
            catch
            {
            }
            finally
            {

                try
                {
                    myAssembly = null;
                }
                catch
                {
                }
            }


            RetVal = "Unknown Error Code";
            try
            {
                if (ErrorResourceManager != null)
                {
                    string sError = ErrorResourceManager.GetString("");
                    RetVal = ErrorResourceManager.GetString(AIErrorString) ?? RetVal;
                }
            }
            catch
            {
            }

            return (RetVal);
        }

        internal static string ToLocalizedString(int AIErrorcode)
        {
            string ErrorCode = null;

            Int32 shortcut = AIErrorcode;

            ErrorCode = shortcut.ToString();

            string retVal = ToLocalizedString(ErrorCode);

            return (retVal);
        }
        #endregion Internal Methods
    }

    /// <summary>
    /// Exception wich will be threw, if the search of the MAI device fails.
    /// </summary>
	public class MAIDeviceNotFoundException : Exception
    {
        #region Internal Statements
        internal MAIDeviceNotFoundException(Exception AIInnerException)
            : base(MCErrorStrings.ToLocalizedString(-1000), AIInnerException)
        {
            MAI.s_LastErrorNumber = -1000;
            MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(MAI.s_LastErrorNumber);
        }

        internal MAIDeviceNotFoundException(string AIMessage)
            : base("[" + AIMessage + "]: " + MCErrorStrings.ToLocalizedString(-1000))
        {
            MAI.s_LastErrorNumber = -1000;
            MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(MAI.s_LastErrorNumber);
        }

        internal MAIDeviceNotFoundException()
            : base(MCErrorStrings.ToLocalizedString(-1000))
        {

            MAI.s_LastErrorNumber = -1000;
            MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(MAI.s_LastErrorNumber);
        }
        #endregion Internals Statements
    }

    /// <summary>
    /// Base class for all MAI channel classes.
    /// </summary>
    public class MAIChannelBase : IDisposable
    {
        #region Internal Statements
        #region Fields 
        internal MAIDevice m_Device;

        internal int m_ChannelNumber;

        internal unsafe uint* uip1 = null;
        internal unsafe uint* uip2 = null;
        internal unsafe uint* uip3 = null;
        internal unsafe uint* uip4 = null;
        internal unsafe uint* uip5 = null;
        internal unsafe uint* uip6 = null;

        internal unsafe double* doubleP1 = null;
        internal unsafe double* doubleP2 = null;
        internal unsafe double* doubleP3 = null;

        internal bool m_bIsDSPCard = false;

        #endregion Fields
        #region Constructors
        internal unsafe MAIChannelBase(MAIDevice AIDevice, int AIChannelnumber)
        {
            m_Device = AIDevice;
            m_ChannelNumber = AIChannelnumber;

            if (m_Device.DeviceType != 0)
                m_bIsDSPCard = true;
            else
                m_bIsDSPCard = false;

            IntPtr ptr1Data = Marshal.AllocHGlobal(sizeof(uint));
            uip1 = (uint*)ptr1Data.ToPointer();

            IntPtr ptr2Data = Marshal.AllocHGlobal(sizeof(uint));
            uip2 = (uint*)ptr2Data.ToPointer();

            IntPtr ptr3Data = Marshal.AllocHGlobal(sizeof(uint));
            uip3 = (uint*)ptr3Data.ToPointer();

            IntPtr ptr4Data = Marshal.AllocHGlobal(sizeof(uint));
            uip4 = (uint*)ptr4Data.ToPointer();

            IntPtr ptr5Data = Marshal.AllocHGlobal(sizeof(uint));
            uip5 = (uint*)ptr5Data.ToPointer();

            IntPtr ptr6Data = Marshal.AllocHGlobal(sizeof(uint));
            uip6 = (uint*)ptr6Data.ToPointer();

            IntPtr ptrAData = Marshal.AllocHGlobal(sizeof(double));
            doubleP1 = (double*)ptrAData.ToPointer();

            IntPtr ptrBData = Marshal.AllocHGlobal(sizeof(double));
            doubleP2 = (double*)ptrBData.ToPointer();

            IntPtr ptrCData = Marshal.AllocHGlobal(sizeof(double));
            doubleP3 = (double*)ptrCData.ToPointer();

        }
        #endregion Constructors
        #region Methods
        private unsafe void FreeNativeBuffers()
        {
            IntPtr ptr1Data = new IntPtr(uip1);
            Marshal.FreeHGlobal(ptr1Data);

            IntPtr ptr2Data = new IntPtr(uip2);
            Marshal.FreeHGlobal(ptr2Data);
            IntPtr ptr3Data = new IntPtr(uip3);
            Marshal.FreeHGlobal(ptr3Data);

            IntPtr ptr4Data = new IntPtr(uip4);
            Marshal.FreeHGlobal(ptr4Data);

            IntPtr ptr5Data = new IntPtr(uip5);
            Marshal.FreeHGlobal(ptr5Data);

            IntPtr ptr6Data = new IntPtr(uip6);
            Marshal.FreeHGlobal(ptr6Data);

            IntPtr ptrAData = new IntPtr(doubleP1);
            Marshal.FreeHGlobal(ptrAData);

            IntPtr ptrBData = new IntPtr(doubleP2);
            Marshal.FreeHGlobal(ptrBData);

            IntPtr ptrCData = new IntPtr(doubleP3);
            Marshal.FreeHGlobal(ptrCData);

            uip1 = uip2 = uip3 = uip4 = uip5 = uip6 = null;
            doubleP1 = doubleP2 = doubleP3 = null;
        }
        #endregion Methods

        #endregion Internal Statements

        #region Public Statements

        /// <summary>
        /// Device this channel belongs to.
        /// </summary>
        public MAIDevice MyDevice
        {
            get
            {
                return (this.m_Device);
            }
        }

        /// <summary>
        /// Hardware number of this channel.
        /// </summary>
        public uint HardwareChannelNumber
        {
            get
            {
                return ((uint)this.m_ChannelNumber);
            }
        }

        protected virtual void Dispose(bool AIDisposing)
        {
            if (AIDisposing)
            {
                FreeNativeBuffers();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion Public Statements
    }
}
