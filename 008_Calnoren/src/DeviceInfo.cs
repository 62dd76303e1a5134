/*
 * Holds a read-only snapshot of one measuring card: its identification strings, channel counts,
 * sample rates and widths, extension values and remote network endpoint. Only code inside this
 * assembly can create an instance, through the internal constructor, and that code writes the
 * internal m_ fields directly. The public properties hand those values out unchanged. The
 * exceptions are the two extension properties, which cast from uint. GetCompleteDescriptionString
 * joins the identification strings into one multi-line text.
 */
using System;

namespace Calnoren
{
    /// <summary>
    /// Diese Klasse kümmert sich um die Device Info Struktur für
    /// managed Bereiche. Sie mapped die Werte in die unmanaged PE-Strukturen
    /// der MAI Karten !
    /// </summary>
    public class DeviceInfo
    {
        /// <summary>
        /// get-only Methoden zum Abfragen
        /// der Hardware-Geräte-Informationen
        /// </summary>
        #region Get Methods

        #region Definitions
        internal String m_SerialNumber;
        internal String m_ManufactureName;
        internal String m_CardName;
        internal String m_CardProducer;
        internal String m_CardSeller;
        internal String m_CustomerName;
        internal String m_CustomerNumber;
        internal String m_DateOfPurchase;
        /// <summary>
        /// Nothing here checks the range or sign of the numeric fields. Any field left unfilled
        /// keeps its default of 0, false or null.
        /// </summary>
        internal int m_ControllerVersion;
        internal int m_FrontentID;
        internal int m_DigitalExtensionID;
        internal int m_MeasureProcessorVersion;
        internal int m_ADChannels;
        internal int m_DAChannels;
        internal int m_CTChannels;
        internal int m_TTLChannels;
        internal int m_PWMChannels;
        internal int m_ADSampleRate;
        internal int m_DASampleRate;
        internal int m_ADSampleWidth;
        internal int m_DASampleWidth;
        internal int m_TTLSampleRate;
        internal int m_CTSampleRate;
        internal int m_TTLSampleWidth;
        internal int m_CTSampleWidth;
        internal int m_PWMSampleWidth;
        internal int m_PWMSampleRate;
        internal uint m_HWExtension;
        internal uint m_SWExtension;
        internal bool m_OnlineFNPossible;
        internal string m_RemoteTCPAddress;
        internal int m_RemoteTCPPort;
        internal int m_RemoteUDPPort;

        #endregion

        /// <summary>
        /// Internal, so only code in this assembly can create and fill a DeviceInfo. Every field
        /// starts at null, 0 or false until then.
        /// </summary>
        internal DeviceInfo()
        {
        }

        /// <summary>
        /// Builds one line per identification string, each ending in CR LF, in a fixed order that
        /// puts CardName second. The first four labels are followed by a tab before the colon and
        /// the others by a space. A null field concatenates as empty text, so a null m_CardSeller
        /// yields "CardSeller : \r\n". Channel, rate, extension and network values are not
        /// included.
        /// </summary>
        public string GetCompleteDescriptionString()
        {
            String Ret = "Serial Number \t: " + this.m_SerialNumber + "\r\n";
            Ret += "CardName \t: " + this.m_CardName + "\r\n";
            Ret += "ManufactureName \t: " + this.m_ManufactureName +"\r\n";
            Ret += "CardProducer \t: " + this.m_CardProducer + "\r\n";
            Ret += "CardSeller : " + this.m_CardSeller + "\r\n";
            Ret += "CustomerName : " + this.m_CustomerName + "\r\n";
            Ret += "CustomerNumber : " +this.m_CustomerNumber + "\r\n";
            Ret += "DateOfPurchase : " +this.m_DateOfPurchase + "\r\n";

            // The result always has eight lines, the last one also ending in CR LF.
            return(Ret);
        }


        public string SerialNumber
        {
            get
            {
                return (this.m_SerialNumber);
            }
        }
        public string CustomerNumber
        {
            get
            {
                return (this.m_CustomerNumber);
            }
        }
        public string DateOfPurchase
        {
            get
            {
                return (this.m_DateOfPurchase);
            }
        }
        public string CustomerName
        {
            get
            {
                return (this.m_CustomerName);
            }
        }
        public string ManufactureName
        {
            get
            {
                return (this.m_ManufactureName);
            }
        }
        public string CardProducer
        {
            get
            {
                return (this.m_CardProducer);
            }
        }
        public string CardSeller
        {
            get
            {
                return (this.m_CardSeller);
            }
        }
        public string CardName
        {
            get
            {
                return (this.m_CardName);
            }
        }
        public int ControllerVersion
        {
            get
            {
                return (this.m_ControllerVersion);
            }
        }
        /// <summary>
        /// Reads m_FrontentID; the property name differs from the field name.
        /// </summary>
        public int BasicFrontendID
        {
            get
            {
                return (this.m_FrontentID);
            }
        }
        public int BasicDigitalExtensionID
        {
            get
            {
                return (this.m_DigitalExtensionID);
            }
        }
        public int MeasureProcessorVersion
        {
            get
            {
                return (this.m_MeasureProcessorVersion);
            }
        }
        /// <summary>
        /// Channel counts are returned exactly as stored, so 0 here is also what an unfilled
        /// instance reports.
        /// </summary>
        public int ADChannels
        {
            get
            {
                return (this.m_ADChannels);
            }
        }
        public int DAChannels
        {
            get
            {
                return (this.m_DAChannels);
            }
        }
        public int CTChannels
        {
            get
            {
                return (this.m_CTChannels);
            }
        }
        public int TTLChannels
        {
            get
            {
                return (this.m_TTLChannels);
            }
        }
        public int PWMChannels
        {
            get
            {
                return (this.m_PWMChannels);
            }
        }
        /// <summary>
        /// Rates and widths are returned in whatever unit the filling code stored; no conversion
        /// happens here.
        /// </summary>
        public int ADSampleRate
        {
            get
            {
                return (this.m_ADSampleRate);
            }
        }
        public int DASampleRate
        {
            get
            {
                return (this.m_DASampleRate);
            }
        }
        public int CTSampleRate
        {
            get
            {
                return (this.m_CTSampleRate);
            }
        }
        public int TTLSampleRate
        {
            get
            {
                return (this.m_TTLSampleRate);
            }
        }
        public int PWMSampleRate
        {
            get
            {
                return (this.m_PWMSampleRate);
            }
        }

        public int ADSampleWidth
        {
            get
            {
                return (this.m_ADSampleWidth);
            }
        }
        public int DASampleWidth
        {
            get
            {
                return (this.m_DASampleWidth);
            }
        }
        public int CTSampleWidth
        {
            get
            {
                return (this.m_CTSampleWidth);
            }
        }
        public int TTLSampleWidth
        {
            get
            {
                return (this.m_TTLSampleWidth);
            }
        }

        public int PWMSampleWidth
        {
            get
            {
                return (this.m_PWMSampleWidth);
            }
        }
        /// <summary>
        /// Casts the stored uint to int. In an unchecked context, values of 2147483648 and above
        /// come back negative: 0x80000000 reads as -2147483648. Test bits with a mask rather than
        /// comparing with zero.
        /// </summary>
        public int HardwareExtension
        {
            get
            {
                return ((int)this.m_HWExtension);
            }
        }
        /// <summary>
        /// The same uint-to-int cast as in HardwareExtension applies here.
        /// </summary>
        public int SoftwareExtension
        {
            get
            {
                return ((int)this.m_SWExtension);
            }
        }
        public bool OnlineFunctionsPossible
        {
            get
            {
                return (this.m_OnlineFNPossible);
            }
        }

        /// <summary>
        /// Returns the address text as stored, without parsing; it is null if never set.
        /// </summary>
        public string RemoteTCPAddress
        {
            get
            {
              return this.m_RemoteTCPAddress;
            }
        }

        /// <summary>
        /// Ports are plain ints with no range check, so a value outside 0 to 65535 passes through
        /// unchanged.
        /// </summary>
        public int RemoteTCPPort
        {
            get
            {
                return this.m_RemoteTCPPort;
            }
        }
        public int RemoteUDPPort
        {
            get
            {
                return this.m_RemoteUDPPort;
            }
        }
        #endregion
        
    }
}
