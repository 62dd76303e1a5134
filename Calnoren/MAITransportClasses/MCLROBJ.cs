using System;
using System.Collections.Generic;

namespace Calnoren.MAITransportClasses
{

    /// <summary>
    /// Class for MAIPropertiesChannelAD settings.
    /// </summary>
    /// 
    [Serializable()]
    public class MAIPropertiesChannelAD
    {
        #region Public Statements
        public int ChannelNumber;			// Hardware channelnumber
        public bool OnlineFunctionsPossible;// false, -- Online Functions are not possible for this channel -- for local devices only.
        public bool BipolarOnly;            // This channel can only be set differental bipolar (e.g. Current)
        public int IEPEMode;                //This channel IEPEMode -- for local devices EMUG and some CT-Cards only.
        #endregion Public Statements
    }

    /// <summary>
    /// Class for additional parameters for an CT channel.
    /// </summary>
    /// 
    [Serializable()]
    public class MAIPropertiesChannelCTParameter
    {
        #region Public Statements
        public uint TypeID;
        public uint MinValue;
        public uint MaxValue;
        #endregion Public Statements
    }

    /// <summary>
    /// Class for MAIPropertiesChannelCT settings.
    /// </summary>
    /// 
    [Serializable()]
    public class MAIPropertiesChannelCT
    {
        #region Public Statements
        public int ChannelNumber;			// Hardware channelnumber & used index for the array CTParameterLimits
        public uint CounterType;    // Parameter for possible counter types obtained with maich_RealTimeFunctionsPossible
        public uint[] CTTypesParameters; // Parameter for possible additional parameters obtained with maich_RealTimeFunctionsPossible

        [System.Xml.Serialization.XmlArrayItem("MAIPropertiesChannelCTParameter",
               typeof(MAIPropertiesChannelCTParameter))]
        [System.Xml.Serialization.XmlArray("CTParameterBoundaries")]
        public List<MAIPropertiesChannelCTParameter> CTParameterBoundaries;// List with minimum and maximum values for all CTTypesParameters 
        #endregion Public Statements
    }

    /// <summary>
    /// Class for MAIPropertiesChannelDA settings.
    /// </summary>
    /// 
    [Serializable()]
    public class MAIPropertiesChannelDA
    {
        #region Public Statements
        public int ChannelNumber;			// Hardware channelnumber & used index for the array CTParameterLimits
        #endregion Public Statements
    }

    /// <summary>
    /// Class for MAIPropertiesChannelTTL settings.
    /// </summary>
    /// 
    [Serializable()]
    public class MAIPropertiesChannelTTL
    {
        #region Public Statements
        public int ChannelNumber;			// Hardware channelnumber & used index for the array CTParameterLimits
        public int BitWidth;				// BitWidth for the TTL channels -obtained with maittl_GetChannelBitWith    /// Bit Width should be changeable with maittl_SetChannelBitWith
        #endregion Public Statements
    }

    /// <summary>
    /// Main class for MAIProperties device configuration settings.
    /// </summary>
    /// 
    [Serializable()]
    public class MAIPropertiesDevice
    {
        #region Public Statements

        //ADChannels
        //number of channels in this list  MAIPropertiesDevice.NumberOfADChannels
        [System.Xml.Serialization.XmlArray("ADChannels")]
        [System.Xml.Serialization.XmlArrayItem("MAIPropertiesChannelAD", typeof(MAIPropertiesChannelAD))]
        public List<MAIPropertiesChannelAD> ADChannels; // List with all available AD channels.

        //CountChannels
        //number of channels in this list  MAIPropertiesDevice.NumberOfCTChannels
        //index for the CTParameterLimits list array is the same as the index for this array
        [System.Xml.Serialization.XmlArrayItem("MAIPropertiesChannelCT",
               typeof(MAIPropertiesChannelCT))]
        [System.Xml.Serialization.XmlArray("CTChannels")]
        public List<MAIPropertiesChannelCT> CTChannels; // List with all available CT channels including the maximum/minimum boundaries depending on the counter type.

        //DAChannels
        //number of channels in this list  MAIPropertiesDevice.NumberOfDAChannels
        [System.Xml.Serialization.XmlArray("DAChannels")]
        [System.Xml.Serialization.XmlArrayItem("MAIPropertiesChannelDA", typeof(MAIPropertiesChannelDA))]
        public List<MAIPropertiesChannelDA> DAChannels; // List with all available DA channels.

        //TTLChannels
        //number of channels in this list  MAIPropertiesDevice.NumberOfTTLChannels
        [System.Xml.Serialization.XmlArray("TTLChannels")]
        [System.Xml.Serialization.XmlArrayItem("MAIPropertiesChannelTTL", typeof(MAIPropertiesChannelTTL))]
        public List<MAIPropertiesChannelTTL> TTLChannels; // List with all available TTL channels.

        public string SerialNumber;
        public string RemoteTCPAdress;
        public int RemoteTCPPort;
        public int RemoteUDPPort;

        #endregion Public Statements

        #region Public Statements

        public bool SerialNumberIsFixed;			//set this to true to prevent Multi-Device-Status save changed the SN. The multi device settings must own the same SN as the multi device.

        public string DeviceType;					//Device type (only device type must be setting)

        public uint NumberOfADChannels;	//Channel can always be configured
        public uint NumberOfCTChannels;	//Channel can always be configured
        public uint NumberOfDAChannels;	//Only if DA hardware is installed - otherwise the attribute will be ignored
        public uint NumberOfPWMChannels;	//Only if PWM hardware is installed - otherwise the attribute will be ignored
        public uint NumberOfTTLChannels;	//Only if TTL hardware is installed - otherwise the attribute will be ignored

        public bool HasSSIController;				// = set device hardware parameter I2CTimeoutOther to true
        public bool HasSWXFilter;					// = also = set device software parameter EnableTimeFunctionsExternal to true
        public bool HasSWXPIDController;			// = also = set device software parameter EnableTimeFunctionsExternal to true
        public bool HasSWXFFTAnalyzer;				// = also = set device software parameter EnableTimeFunctionsExternal to true
        public bool HasOnlineTrigger;				// = set device hardware parameter EnableOnlineTrigger to true (not currently implemented)
        public bool HasOtherTrigger;				// = set device hardware parameter EnableTrigger to true (not currently implemented)
        public bool HasCTScanlist;
        public bool HasStandardBasicCardCounters;	// = set always to true !!!

        public double AD_SampleRateMin;
        public double AD_SampleRateMax;
        public double DA_SampleRateMin;
        public double DA_SampleRateMax;
        public double CT_SampleRateMin;
        public double CT_SampleRateMax;
        public double TTL_SampleRateMin;
        public double TTL_SampleRateMax;
        #endregion Public Statements

        #region Private classes

        /// <summary>
        /// Restricts binary loading to the types of the device properties.
        /// </summary>
        internal sealed class PropertiesBinder : System.Runtime.Serialization.SerializationBinder
        {
            private static readonly string[] AllowedTypeNames = new string[]
            {
                typeof(MAIProperties).FullName,
                typeof(MAIPropertiesDevice).FullName,
                typeof(MAIPropertiesChannelAD).FullName,
                typeof(MAIPropertiesChannelCT).FullName,
                typeof(MAIPropertiesChannelCTParameter).FullName,
                typeof(MAIPropertiesChannelDA).FullName,
                typeof(MAIPropertiesChannelTTL).FullName,
                typeof(uint).FullName,
                typeof(string).FullName
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                string name = typeName ?? "";
                string listPrefix = "System.Collections.Generic.List`1[[";

                if (name.StartsWith(listPrefix, StringComparison.Ordinal))
                {
                    name = name.Substring(listPrefix.Length);
                    int comma = name.IndexOf(',');
                    if (comma >= 0)
                        name = name.Substring(0, comma);
                }

                if (name.EndsWith("[]", StringComparison.Ordinal))
                    name = name.Substring(0, name.Length - 2);

                if (Array.IndexOf(AllowedTypeNames, name) < 0)
                    throw (new System.Runtime.Serialization.SerializationException("Type not allowed: " + typeName));

                return (null);
            }
        }

        #endregion Private classes

        #region Public classfunctions (static)

        public static void Save(string AIFilename, MAIPropertiesDevice AISettingToSave)
        {
            System.IO.FileStream fw = null;

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myBF
                = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            fw = new System.IO.FileStream(AIFilename, System.IO.FileMode.Create);

            try
            {
                myBF.Serialize(fw, AISettingToSave);
                fw.Flush();
            }

            finally
            {
                fw.Close();

            }
        }

        public static MAIPropertiesDevice Load(string AIFilename)
        {

            System.IO.FileStream fr = null;

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter myBF
                = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            myBF.Binder = new PropertiesBinder();

            fr = new System.IO.FileStream(AIFilename, System.IO.FileMode.Open);

            MAIPropertiesDevice myDeviceSettings;

            try
            {
                myDeviceSettings = (MAIPropertiesDevice)myBF.Deserialize(fr);

            }
            finally
            {
                fr.Close();
            }
            return (myDeviceSettings);
        }


        //XML Variants
        public static void SaveAsXML(string AIFilename, MAIPropertiesDevice AISettingToSave)
        {
            System.IO.FileStream fw = null;

            System.Type[] extraTypes = new System.Type[4]{
                                                          typeof(MAIPropertiesChannelAD),
                                                          typeof(MAIPropertiesChannelCT),
                                                          typeof(MAIPropertiesChannelDA),
                                                          typeof(MAIPropertiesChannelTTL)
                                                          };

            System.Xml.Serialization.XmlSerializer MyXmlSerializer =
                new System.Xml.Serialization.XmlSerializer(typeof(MAIPropertiesDevice), extraTypes);

            fw = new System.IO.FileStream(AIFilename, System.IO.FileMode.Create);

            try
            {
                MyXmlSerializer.Serialize(fw, AISettingToSave);
                fw.Flush();
            }
            finally
            {
                fw.Close();
            }
        }



        public static MAIPropertiesDevice LoadFromXML(string AIFilename)
        {

            System.Type[] extraTypes = new System.Type[4]{
                                                          typeof(MAIPropertiesChannelAD),
                                                          typeof(MAIPropertiesChannelCT),
                                                          typeof(MAIPropertiesChannelDA),
                                                          typeof(MAIPropertiesChannelTTL)
                                                          };

            System.Xml.Serialization.XmlSerializer MyXmlSerializer =
                new System.Xml.Serialization.XmlSerializer(typeof(MAIPropertiesDevice), extraTypes);

            System.IO.FileStream fr = new System.IO.FileStream(AIFilename, System.IO.FileMode.Open);

            MAIPropertiesDevice myDeviceSettings;

            try
            {
                myDeviceSettings = (MAIPropertiesDevice)MyXmlSerializer.Deserialize(fr);
            }
            finally
            {
                fr.Close();
            }
            return (myDeviceSettings);
        }

        public string ToXML()
        {
            System.Type[] extraTypes = new System.Type[4]{
                                                          typeof(MAIPropertiesChannelAD),
                                                          typeof(MAIPropertiesChannelCT),
                                                          typeof(MAIPropertiesChannelDA),
                                                          typeof(MAIPropertiesChannelTTL)
                                                          };

            System.Xml.Serialization.XmlSerializer MyXmlSerializer =
                new System.Xml.Serialization.XmlSerializer(typeof(MAIPropertiesDevice), extraTypes);

            System.IO.MemoryStream fr = new System.IO.MemoryStream();

            MyXmlSerializer.Serialize(fr, this);

            string retVal = System.Text.Encoding.UTF8.GetString(fr.GetBuffer(), 0, (int)fr.Length);

            return (retVal);

        }

        public static MAIPropertiesDevice FromXML(string AIXMLText)
        {

            System.Type[] extraTypes = new System.Type[4]{
                                                          typeof(MAIPropertiesChannelAD),
                                                          typeof(MAIPropertiesChannelCT),
                                                          typeof(MAIPropertiesChannelDA),
                                                          typeof(MAIPropertiesChannelTTL)
                                                          };

            System.Xml.Serialization.XmlSerializer MyXmlSerializer =
                new System.Xml.Serialization.XmlSerializer(typeof(MAIPropertiesDevice), extraTypes);

            System.IO.MemoryStream fr = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(AIXMLText));

            MAIPropertiesDevice myDeviceSettings;

            try
            {
                myDeviceSettings = (MAIPropertiesDevice)MyXmlSerializer.Deserialize(fr);
            }
            finally
            {
                fr.Close();
            }
            return (myDeviceSettings);
        }

        #endregion Public classfunctions (static)

        public MAIPropertiesDevice()
        {
			SerialNumberIsFixed = true;
			RemoteTCPAdress = "";
			RemoteTCPPort = -1;
            RemoteUDPPort = -1;
        }
    }

    /// <summary>
    /// Class for additional parameters for an CT channel.
    /// </summary>
    /// 
    [Serializable()]
    public class MAISettingsChannelCTParameter
    {
        #region Public Statements
        public uint TypeID;
        public uint Value;
        #endregion Public Statements
    }

    /// <summary>
    /// Class for MAISettingsChannelCT settings.
    /// </summary>
    /// 
    [Serializable()]
    public class MAISettingsChannelCT
    {
        #region Public Statements
        public bool Active;			// true, if the data from this channel will be recorded - for devices whis CT scan list support only.
        public CounterMode Countermode;		//Current status of this channel, it must be one of the types returned by MAICounterChannel.
                                                //maich_RealTimeFunctionsPossible..
        public bool SyncToADChannels;		// Will only be used for multimode devices with AD channels (e.g. Emug DSPv2)
        public int HardwareChannelNumber;

        public string Name;
        public string Unit;

        [System.Xml.Serialization.XmlArrayItem("MAISettingsChannelCTParameter",
           typeof(MAISettingsChannelCTParameter))]
        [System.Xml.Serialization.XmlArray("RealtimeFunctions")]
        public List<MAISettingsChannelCTParameter> Parameters;  // List of Counter type parameter settings	

        // MinValue and MaxValue are read-only and cannot be stored.
        // Direction and Multiplication is automaticaly set by maich_RealTimeFunctionsAnalyze
        public int UserScalingMode;			//Reserved, must be 0 always
        public double UserScalingFactorA;	//Reserved, must be 0 always
        public double UserScalingFactorB;	//Reserved, must be 0 always.

        #endregion Public Statements

        #region Public Methods

        public MAISettingsChannelCT()
        {
            InitializeInstanceFields();
        }

        private void InitializeInstanceFields()
        {
            Name = "";
            Unit = "";
            SyncToADChannels = true;
            UserScalingFactorA = 0.0;
            UserScalingFactorB = 1.0;
            UserScalingMode = 0;
        }
        #endregion Public Methods
    }

    /// <summary>
    /// Class for MAISettingsChannelPWM settings.
    /// </summary>
    /// 
    [Serializable()]
    public class MAISettingsChannelPWM
    {
        #region Public Statements
        public bool Active;							//  Running Status is Active
        public int HardwareChannelNumber;

        public uint StartFrequency;
        public uint StartRatio;
        public bool IsPWM;

        public string Name;							// Channel Name
        public string Unit;							// Unit Name
        #endregion Public Statements

        #region Public Methods

        public MAISettingsChannelPWM()
        {
            InitializeInstanceFields();
        }

        private void InitializeInstanceFields()
        {
            Name = "";
            Unit = "";
        }
        #endregion Public Methods
    }
}
