/*
 * Holds settings objects that are passed between assemblies and written to disk, organised as a
 * tree: MAISettings keeps a list of MAISettingsDevice entries, each device keeps one list per
 * channel kind (AD, CT, DA, TTL, PWM) plus device-wide fields, and each AD channel keeps a list of
 * MAISettingsChannelADRealtimeFunction entries. The two Create methods build a default tree from
 * property objects, with one device entry per available device and one inactive channel per
 * reported channel, numbered by its position. MAISettings and MAISettingsDevice can each be saved
 * and loaded as binary files, as XML files or as XML strings. The XML methods of each class share
 * one lazily built serializer. Binary loading sends every type name through SettingsBinder, which
 * limits which types may be created.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Calnoren.MAITransportClasses
{
    /*
    * Purpose: Provides Properties and Methods that are used to transfer software settings between different assemblys and executables.
    */

    [Serializable]
    public class MAISettingsChannelADRealtimeFunction
    {
        /// <summary>
        /// One real-time function attached to an AD channel. The class has no constructor, so
        /// numeric fields start at zero, Retrigger at false, and Coefficients and both triggers at
        /// null until a caller sets them.
        /// </summary>
        public RTFunctionType Type;

        // Common elements
        public double Gain;

        // FIR Parameters
        public int FIRFensterFunktion;
        public int AnzahlFFTPunkte;
        public int ErgebnisSpektrum;
        public double KaiserWindowParameterBeta;

        public int Order;
        /// <summary>
        /// Stays null unless it is assigned; when the XML serializer writes a null array it leaves
        /// the element out.
        /// </summary>
        public double[] Coefficients;

        // PID Parameters
        public double PAnteil;
        public double IAnteil;
        public double DAnteil;
        public double Sollwert;
        public double MinValue;
        public double MaxValue;
        public uint DAKanalNummer;
        public double SampleFreq;
        public int ReglerArt;

        // Trigger Parameter
        public TriggerSettings StartTrigger;
        public TriggerSettings StopTrigger;
        public bool Retrigger;
    }

    /// <summary>
    /// Settings for one AD channel. When the XML serializer reads an object, it first calls the
    /// parameterless constructor and then overwrites only the fields present in the XML, so older
    /// files without newer fields keep the constructor's defaults.
    /// </summary>
    [Serializable]
    public class MAISettingsChannelAD
    {
        /// <summary>
        /// In MAISettingsDevice.Create this is set to the channel's index in AD_ChannelList,
        /// counting from 0.
        /// </summary>
        public int HardwareChannelNumber;

        // General Parameters
        public int OversamplingMode;
        public int GainFactor;
        public bool Bipolar;
        public int DSP_IEPEMode;
        public bool Audio_IEPEOn;
        public bool Audio_DCOn;
        public bool Audio_SingleEnded;
        public bool Audio_HighpassFilterEnabled;
        public bool IEPE_Gain;
        public bool Active;
        public int UserScalingMode;
        public double UserScalingFactorA;
        public double UserScalingFactorB;
        public string Name;
        public string Unit;

        // Realtime Functions
        [XmlArray("RealtimeFunctions")]
        [XmlArrayItem("MAISettingsChannelADRealtimeFunction", typeof(MAISettingsChannelADRealtimeFunction))]
        public List<MAISettingsChannelADRealtimeFunction> RealtimeFunctions;

        /// <summary>
        /// Sets the non-zero defaults: DSP_IEPEMode -1, the high-pass filter enabled, Bipolar true,
        /// and empty strings for Name and Unit, so those two are never null after construction.
        /// UserScalingFactorB is assigned twice and ends at 1 because the later assignment wins;
        /// the other scaling and gain fields end at 0.
        /// </summary>
        public MAISettingsChannelAD()
        {
            this.DSP_IEPEMode = -1;
            this.Name = "";
            this.Unit = "";
            this.Audio_HighpassFilterEnabled = true;

            // TurningPoint of V2.2 / Version 2.1
            this.OversamplingMode = 0;
            this.GainFactor = 0;
            this.UserScalingFactorB = 0;

            // New with V2.2
            this.UserScalingFactorB = 1;
            this.UserScalingMode = 0;
            this.Bipolar = true;
        }
    }

    /// <summary>
    /// Settings for one DA channel. Create sets Active to false and HardwareChannelNumber to the
    /// channel's index in DA_ChannelList.
    /// </summary>
    [Serializable]
    public class MAISettingsChannelDA
    {
        public bool Active;
        public int HardwareChannelNumber;
        public string Name;
        public string Unit;

        /// <summary>
        /// Only Name and Unit get defaults (empty strings); every other field keeps its zero or
        /// false default.
        /// </summary>
        public MAISettingsChannelDA()
        {
            this.Name = "";
            this.Unit = "";
        }
    }

    /// <summary>
    /// Settings for one TTL channel. Create fills in only Active and HardwareChannelNumber, so
    /// Width, SetDirection and Direction stay at 0 or false until set elsewhere.
    /// </summary>
    [Serializable]
    public class MAISettingsChannelTTL
    {
        public int HardwareChannelNumber;
        public bool Active;
        public int Width;
        public bool SetDirection; 
        public int Direction;
        public string Name;
        public string Unit;
        
        public MAISettingsChannelTTL()
        {
            this.Name = "";
            this.Unit = "";
        }
    }

    /// <summary>
    /// Settings for one device: a separate channel list for each channel kind, the device's address
    /// data, and device-wide parameters grouped by channel kind. Each XmlArray attribute names the
    /// wrapper element, and each XmlArrayItem attribute names the element of a single entry.
    /// </summary>
    [Serializable]
    public class MAISettingsDevice
    {
        // Channels
        [XmlArray("ADChannels")]
        [XmlArrayItem("MAISettingsChannelAD", typeof(MAISettingsChannelAD))]
        public List<MAISettingsChannelAD> AD_ChannelList;

        /// <summary>
        /// The CT entries also carry Countermode, which Create derives from the device's reported
        /// counter-type bits.
        /// </summary>
        [XmlArray("CTChannels")]
        [XmlArrayItem("MAISettingsChannelCT", typeof(MAISettingsChannelCT))]
        public List<MAISettingsChannelCT> CT_ChannelList;

        [XmlArray("DAChannels")]
        [XmlArrayItem("MAISettingsChannelDA", typeof(MAISettingsChannelDA))]
        public List<MAISettingsChannelDA> DA_ChannelList;

        [XmlArray("TTLChannels")]
        [XmlArrayItem("MAISettingsChannelTTL", typeof(MAISettingsChannelTTL))]
        public List<MAISettingsChannelTTL> TTL_ChannelList;

        [XmlArray("PWMChannels")]
        [XmlArrayItem("MAISettingsChannelPWM", typeof(MAISettingsChannelPWM))]
        public List<MAISettingsChannelPWM> PWM_ChannelList;
        
        // General Information
        public string SerialNumber;
        /// <summary>
        /// Create copies this field, SerialNumber and both ports directly from the matching
        /// property object.
        /// </summary>
        public string RemoteTCPAdress;
        public int RemoteTCPPort;
        public int RemoteUDPPort;
        public bool Anonymous;
        /// <summary>
        /// Create sets this to true for every device it builds.
        /// </summary>
        public bool Included;
        
        public int RunningMode;
        public bool StreamingMode;

        // AD Parameters
        public int ExternTrigger;               // Enumeration GoExternalTrigger
        public int ExtTrigSigEdge;              // GO_ADC_TRIG_RISING/GO_ADC_TRIG_FALLING
        public bool ExtTrigDiffMode;            // true = Differential Input Mode enabled
        /// <summary>
        /// The *_SetSampleRate flags sit next to their rate values; Create does not set any of
        /// them, so new settings start with every flag false and every rate at 0.
        /// </summary>
        public bool AD_SetSampleRate;
        public double AD_SampleRate;
        public bool AD_SetTriggerValues;
        public uint AD_PreTriggerValues;
        public uint AD_PostTriggerValues;
        public bool AD_WaitForStartTrigger;
        public bool AD_SoftAD;

        // CT Parameters
        public bool CT_SetSampleRate;
        public double CT_SampleRate;
        
        // TTL Parameters
        public bool TTL_SetSampleRate;
        public double TTL_SampleRate;

        // DA Parameters
        public bool DA_SetSampleRate;
        public double DA_SampleRate;
        public int DA_ValueRange;

        // SSI Parameters                        
        public bool SSI_Configure;                // true to enable SSI Mode
        public bool SSI_ConfigReset;              // true to enable SSI Reset 
        public int SSI_ConfigResetEdge;           // 0 == rising, 1 == falling  
        public int SSI_ConfigSSIMode;             // see MaiSoftwareType
        public double SSI_ConfigFrequency;        // SSI Transfer Frequency (Absolute Encoder)
        public int SSI_ConfigSignalEdge;          // 0 == SSI latched on rising edge
        public uint SSI_ConfigBitWidth;           // SSI Data Length (Absolute Encoder)

        // Audio Parameters
        public int Audio_ADC0_DFResponse;
        public int Audio_ADC1_DFResponse;
        public int Audio_ADC2_DFResponse;
        public int Audio_ADC3_DFResponse;

        public bool Audio_DAC0_Monaural;
        public bool Audio_DAC1_Monaural;
        public bool Audio_DAC2_Monaural;
        public bool Audio_DAC3_Monaural;

        /// <summary>
        /// Returns null for a null argument. Otherwise it builds a device entry whose channel lists
        /// are never null: when a channel list in the properties is null, or NumberOfPWMChannels is
        /// 0, the matching list is simply left empty. For each reported channel it adds one entry
        /// with Active false and HardwareChannelNumber equal to its index, so a device that reports
        /// 3 AD channels gets AD entries numbered 0, 1 and 2. Only the number of AD, DA and TTL
        /// channels is read, not their contents.
        /// </summary>
        public static MAISettingsDevice Create(MAIPropertiesDevice AIProperties)
        {
            int ChannelCounter;
            MAISettingsChannelCT SingleNewCTChannelSetting=null;
            uint CTCounter;
            int TTLChannelCounter;
            int DAChannelCounter;
            int PWMChannelCounter;
            MAISettingsChannelPWM SingleNewPWMChannelSetting;
            MAISettingsChannelTTL SingleNewTTLChannelSetting=null;
            MAISettingsChannelDA SingleNewChannelDASetting=null;
            MAISettingsChannelAD SingleNewADChannelSetting=null;
            MAISettingsDevice Item;

            // Preparations
            if (AIProperties == null)
            {
                return null;
            }

            // Create item
            Item = new MAISettingsDevice();
            Item.SerialNumber = AIProperties.SerialNumber;
            Item.RemoteTCPAdress = AIProperties.RemoteTCPAdress;
            Item.RemoteTCPPort = AIProperties.RemoteTCPPort;
            Item.RemoteUDPPort = AIProperties.RemoteUDPPort;
            Item.Included = true;

            // Create AD Channels
            Item.AD_ChannelList = new List<MAISettingsChannelAD>();
            if (AIProperties.ADChannels != null)
            {
                for (ChannelCounter = 0; ChannelCounter < AIProperties.ADChannels.Count; ChannelCounter++)
                {
                    SingleNewADChannelSetting = new MAISettingsChannelAD();
                    SingleNewADChannelSetting.Active = false;
                    SingleNewADChannelSetting.HardwareChannelNumber = ChannelCounter;
                    Item.AD_ChannelList.Add(SingleNewADChannelSetting);
                }
            }

            // Create DA Channels
            Item.DA_ChannelList = new List<MAISettingsChannelDA>();

            // Define DA Range of device
            Item.DA_ValueRange = 1;

            if (AIProperties.DAChannels != null)
            {
                for (DAChannelCounter = 0; DAChannelCounter < AIProperties.DAChannels.Count; DAChannelCounter++)
                {
                    SingleNewChannelDASetting = new MAISettingsChannelDA();
                    SingleNewChannelDASetting.Active = false;
                    SingleNewChannelDASetting.HardwareChannelNumber = DAChannelCounter;
                    Item.DA_ChannelList.Add(SingleNewChannelDASetting);
                }
            }

            // Create TTL Channels
            Item.TTL_ChannelList = new List<MAISettingsChannelTTL>();
            if (AIProperties.TTLChannels != null)
            {
                for (TTLChannelCounter = 0; TTLChannelCounter < AIProperties.TTLChannels.Count; TTLChannelCounter++)
                {
                    SingleNewTTLChannelSetting = new MAISettingsChannelTTL();
                    SingleNewTTLChannelSetting.Active = false;
                    SingleNewTTLChannelSetting.HardwareChannelNumber = TTLChannelCounter;
                    Item.TTL_ChannelList.Add(SingleNewTTLChannelSetting);
                }
            }

            // Create CT Channels
            Item.CT_ChannelList = new List<MAISettingsChannelCT>();
            if (AIProperties.CTChannels != null)
            {
                for (ChannelCounter = 0; ChannelCounter < AIProperties.CTChannels.Count; ChannelCounter++)
                {
                    SingleNewCTChannelSetting = new MAISettingsChannelCT();
                    SingleNewCTChannelSetting.Active = false;
                    SingleNewCTChannelSetting.HardwareChannelNumber = ChannelCounter;

                    // Scans bits 0 to 31 of the channel's CounterType and stops at the first set
                    // bit. For example, CounterType 12 (binary 1100) has bit 2 as its lowest set
                    // bit, so Countermode becomes (CounterMode)4. If no bit is set, the loop ends
                    // without assigning, and Countermode keeps whatever value the new object
                    // already has.
                    for (CTCounter = 0; CTCounter < 32; CTCounter++)
                    {
                        // Masks a single bit and compares it with that bit, which is true exactly
                        // when the bit is set in CounterType.
                        if ((((uint)1 << (int)CTCounter) & AIProperties.CTChannels[ChannelCounter].CounterType) == ((uint)1 << (int)CTCounter))
                        {
                            SingleNewCTChannelSetting.Countermode = (CounterMode)(int)((uint)1 << (int)CTCounter);
                            break;
                        }
                    }

                    Item.CT_ChannelList.Add(SingleNewCTChannelSetting);
                }
            }

            // Create PWM Channels
            Item.PWM_ChannelList = new List<MAISettingsChannelPWM>();
            // NumberOfPWMChannels is a count, not a list, so PWM entries are built from the number
            // alone and cast to int for the loop bound.
            if (AIProperties.NumberOfPWMChannels != 0)
            {
                for (PWMChannelCounter = 0; PWMChannelCounter < (int)AIProperties.NumberOfPWMChannels; PWMChannelCounter++)
                {
                    SingleNewPWMChannelSetting = new MAISettingsChannelPWM();
                    SingleNewPWMChannelSetting.Active = false;
                    SingleNewPWMChannelSetting.HardwareChannelNumber = PWMChannelCounter;
                    Item.PWM_ChannelList.Add(SingleNewPWMChannelSetting);
                }
            }

            return Item;
        }

        // Made once: a serializer with extra types is not cached by the framework.
        private static XmlSerializer s_XmlSerializer;

        /// <summary>
        /// Writes the whole object graph with BinaryFormatter. FileMode.Create replaces any
        /// existing file. The stream is opened before the try block, so if opening fails there is
        /// nothing to close, and once it is open the finally block closes it even when
        /// serialization throws.
        /// </summary>
        public static void Save(string AIFilename, MAISettingsDevice AISettingToSave)
        {
            FileStream MyFileStream = null;
            BinaryFormatter MyBinaryFormatter = null;

            // Create new binary file
            MyBinaryFormatter = new BinaryFormatter();
            MyFileStream = new FileStream(AIFilename, FileMode.Create);

            // Save
            try
            {
                MyBinaryFormatter.Serialize(MyFileStream, AISettingToSave);
                MyFileStream.Flush();
            }
            finally
            {
                MyFileStream.Close();
            }
        }

        /// <summary>
        /// The first call to any of this class's four XML methods builds s_XmlSerializer, and later
        /// calls reuse it. All four pass the same extra types, so it does not matter which one runs
        /// first.
        /// </summary>
        public static void SaveAsXML(string AIFilename, MAISettingsDevice AISettingToSave)
        {
            FileStream MyFileStream = null;
            XmlSerializer MySerializer = null;
            // Lists the channel and real-time function types as extra types known to the
            // serializer, together with the root type MAISettingsDevice.
            Type[] Mytypes = new Type[] { typeof(MAISettingsChannelAD), typeof(MAISettingsChannelCT), typeof(MAISettingsChannelDA), typeof(MAISettingsChannelPWM), typeof (MAISettingsChannelTTL), typeof (MAISettingsChannelADRealtimeFunction) };

            // Create serializer and new XML file
            MySerializer = s_XmlSerializer ?? (s_XmlSerializer = new XmlSerializer(typeof(MAISettingsDevice), Mytypes));
            MyFileStream = new FileStream(AIFilename, FileMode.Create);

            // Save
            try
            {
                MySerializer.Serialize(MyFileStream, AISettingToSave);
                MyFileStream.Flush();
            }
            finally
            {
                MyFileStream.Close();
            }
        }

        /// <summary>
        /// Reads back a file written by Save. The binder from MAISettings is attached before
        /// Deserialize runs, so every type named in the stream is checked first, and a type the
        /// binder refuses ends the load with a SerializationException. After the finally block has
        /// closed the file, the result is cast to MAISettingsDevice, and the cast throws if the
        /// root object is of another type.
        /// </summary>
        public static MAISettingsDevice Load(string AIFilename)
        {
            FileStream MyFileStream = null;
            BinaryFormatter MyBinaryFormatter = null;
            MAISettingsDevice TheObject;

            // Open binary file
            MyBinaryFormatter = new BinaryFormatter();
            MyBinaryFormatter.Binder = new MAISettings.SettingsBinder();
            MyFileStream = new FileStream(AIFilename, FileMode.Open);

            // Load
            try
            {
                TheObject = (MAISettingsDevice)MyBinaryFormatter.Deserialize(MyFileStream);
            }
            finally
            {
                MyFileStream.Close();
            }

            return TheObject;
        }

        /// <summary>
        /// Reads a file written by SaveAsXML through the shared serializer. The root element must
        /// match the one MAISettingsDevice serializes to, or Deserialize throws.
        /// </summary>
        public static MAISettingsDevice LoadFromXML(string AIFilename)
        {
            FileStream MyFileStream = null;
            XmlSerializer MySerializer = null;
            Type[] Mytypes = new Type[] { typeof(MAISettingsChannelAD), typeof(MAISettingsChannelCT), typeof(MAISettingsChannelDA), typeof(MAISettingsChannelPWM), typeof (MAISettingsChannelTTL), typeof (MAISettingsChannelADRealtimeFunction) };
            MAISettingsDevice TheObject;

            // Create serializer and open XML file
            MySerializer = s_XmlSerializer ?? (s_XmlSerializer = new XmlSerializer(typeof(MAISettingsDevice), Mytypes));
            MyFileStream = new FileStream(AIFilename, FileMode.Open);

            // Load
            try
            {
                TheObject = (MAISettingsDevice)MySerializer.Deserialize(MyFileStream);
            }
            finally
            {
                MyFileStream.Close();
            }

            return TheObject;
        }

        /// <summary>
        /// Serializes into memory and decodes the written bytes as UTF-8, because UTF-8 is the
        /// encoding the serializer uses when it writes to a stream. The result can be passed back
        /// to FromXML.
        /// </summary>
        public String ToXML()
        {
            MemoryStream MyMemoryStream = null;
            XmlSerializer MySerializer = null;
            Type[] Mytypes = new Type[] { typeof(MAISettingsChannelAD), typeof(MAISettingsChannelCT), typeof(MAISettingsChannelDA), typeof(MAISettingsChannelPWM), typeof (MAISettingsChannelTTL), typeof (MAISettingsChannelADRealtimeFunction) };
            string ReturnEncoded;

            // Create serializer and memory stream
            MySerializer = s_XmlSerializer ?? (s_XmlSerializer = new XmlSerializer(typeof(MAISettingsDevice), Mytypes));
            MyMemoryStream = new MemoryStream();

            // Save
            MySerializer.Serialize(MyMemoryStream, this);
            ReturnEncoded = System.Text.Encoding.UTF8.GetString(MyMemoryStream.ToArray());

            return ReturnEncoded;
        }

        /// <summary>
        /// Reverses ToXML by encoding the text as UTF-8 bytes and deserializing them from a memory
        /// stream. Malformed XML makes Deserialize throw, and the finally block still closes the
        /// stream.
        /// </summary>
        public static MAISettingsDevice FromXML(string AIXMLText)
        {
            MemoryStream MyMemoryStream = null;
            XmlSerializer MySerializer = null;
            Type[] Mytypes = new Type[] { typeof(MAISettingsChannelAD), typeof(MAISettingsChannelCT), typeof(MAISettingsChannelDA), typeof(MAISettingsChannelPWM), typeof (MAISettingsChannelTTL),  typeof (MAISettingsChannelADRealtimeFunction) };

            // Serializer
            MySerializer = s_XmlSerializer ?? (s_XmlSerializer = new XmlSerializer(typeof(MAISettingsDevice), Mytypes));
            MyMemoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(AIXMLText));

            // Load
            try
            {
                return (MAISettingsDevice)MySerializer.Deserialize(MyMemoryStream);
            }
            finally
            {
                MyMemoryStream.Close();
            }
        }

    }

    /// <summary>
    /// Root of the settings tree, written as the XML element MAISetting with no namespace;
    /// IsNullable false means no nil marker is written for this root type. Its static methods
    /// mirror those of MAISettingsDevice but serialize the whole device list.
    /// </summary>
    [Serializable]
    [XmlRoot("MAISetting", Namespace = "", IsNullable = false)]
    public class MAISettings
    {
        [XmlArray("Devices")]
        [XmlArrayItem("MAISettingsDevice", typeof(MAISettingsDevice))]
        public List<MAISettingsDevice> Devices;

        // lets the binary load create settings types only
        internal sealed class SettingsBinder : System.Runtime.Serialization.SerializationBinder
        {
            /// <summary>
            /// BinaryFormatter calls this for every type name in the stream. Type.GetType with
            /// false returns null instead of throwing when the name cannot be resolved, so a
            /// missing type and a refused type both end in the same SerializationException.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type RequestedType = Type.GetType(typeName + ", " + assemblyName, false);
                if (RequestedType == null || !IsAllowed(RequestedType))
                    throw new System.Runtime.Serialization.SerializationException("type not allowed: " + typeName);
                return RequestedType;
            }

            /// <summary>
            /// Checks recursively: an array is allowed when its element type is allowed, and
            /// List&lt;T&gt; when T is allowed. For example, List&lt;MAISettingsDevice&gt; passes
            /// because MAISettingsDevice comes from this assembly, and double[] passes because
            /// double is primitive.
            /// </summary>
            private static bool IsAllowed(Type AIType)
            {
                if (AIType.IsArray) return IsAllowed(AIType.GetElementType());
                // Admits primitives, enums, string and four common value types (decimal, DateTime,
                // TimeSpan, Guid) from any assembly.
                if (AIType.IsPrimitive || AIType.IsEnum || AIType == typeof(string) || AIType == typeof(decimal)
                    || AIType == typeof(DateTime) || AIType == typeof(TimeSpan) || AIType == typeof(Guid)) return true;
                // Only the List<> generic is let through this branch; any other generic type is
                // judged by its assembly on the last line.
                if (AIType.IsGenericType && AIType.GetGenericTypeDefinition() == typeof(List<>))
                    return IsAllowed(AIType.GetGenericArguments()[0]);
                // Any other type passes only if it is declared in the same assembly as
                // MAISettings.
                return AIType.Assembly == typeof(MAISettings).Assembly;
            }
        }

        // Made once: a serializer with extra types is not cached by the framework.
        private static XmlSerializer s_XmlSerializer;

        /// <summary>
        /// Works the same way as MAISettingsDevice.Save, but writes the root object with all its
        /// devices.
        /// </summary>
        public static void Save(string AIFilename, MAISettings AISettingToSave)
        {
            FileStream MyFileStream = null;
            BinaryFormatter MyBinaryFormatter = null;

            // Create new binary file
            MyBinaryFormatter = new BinaryFormatter();
            MyFileStream = new FileStream(AIFilename, FileMode.Create);

            // Save
            try
            {
                MyBinaryFormatter.Serialize(MyFileStream, AISettingToSave);
                MyFileStream.Flush();
            }
            finally
            {
                MyFileStream.Close();
            }
        }

        /// <summary>
        /// Shares the lazily built s_XmlSerializer of this class with the other three XML methods.
        /// This serializer is separate from the one in MAISettingsDevice because its root type is
        /// MAISettings.
        /// </summary>
        public static void SaveAsXML(string AIFilename, MAISettings AISettingToSave)
        {
            FileStream MyFileStream = null;
            XmlSerializer MySerializer = null;
            Type[] Mytypes = new Type[] { typeof(MAISettingsDevice), typeof(MAISettingsChannelAD), typeof(MAISettingsChannelCT), typeof(MAISettingsChannelDA), typeof(MAISettingsChannelPWM), typeof(MAISettingsChannelTTL), typeof (MAISettingsChannelADRealtimeFunction) };

            // Create serializer and new XML file
            MySerializer = s_XmlSerializer ?? (s_XmlSerializer = new XmlSerializer(typeof(MAISettings), Mytypes));
            MyFileStream = new FileStream(AIFilename, FileMode.Create);

            // Save
            try
            {
                MySerializer.Serialize(MyFileStream, AISettingToSave);
                MyFileStream.Flush();
            }
            finally
            {
                MyFileStream.Close();
            }
        }

        /// <summary>
        /// Attaches SettingsBinder before deserializing, so a file that names a type outside the
        /// allowed set fails with a SerializationException instead of producing an object.
        /// </summary>
        public static MAISettings Load(string AIFilename)
        {
            FileStream MyFileStream = null;
            BinaryFormatter MyBinaryFormatter = null;
            MAISettings TheObject;

            // Open binary file
            MyBinaryFormatter = new BinaryFormatter();
            MyBinaryFormatter.Binder = new SettingsBinder();
            MyFileStream = new FileStream(AIFilename, FileMode.Open);

            // Load
            try
            {
                TheObject = (MAISettings)MyBinaryFormatter.Deserialize(MyFileStream);
            }
            finally
            {
                MyFileStream.Close();
            }

            return TheObject;
        }

        /// <summary>
        /// Reads a file written by SaveAsXML.
        /// </summary>
        public static MAISettings LoadFromXML(string AIFilename)
        {
            FileStream MyFileStream = null;
            XmlSerializer MySerializer = null;
            Type[] Mytypes = new Type[] { typeof(MAISettingsDevice), typeof(MAISettingsChannelAD), typeof(MAISettingsChannelCT), typeof(MAISettingsChannelDA), typeof(MAISettingsChannelPWM), typeof(MAISettingsChannelTTL), typeof (MAISettingsChannelADRealtimeFunction) };
            MAISettings TheObject;

            // Create serializer and open XML file
            MySerializer = s_XmlSerializer ?? (s_XmlSerializer = new XmlSerializer(typeof(MAISettings), Mytypes));
            MyFileStream = new FileStream(AIFilename, FileMode.Open);

            // Load
            try
            {
                // The XmlTextReader refuses any DTD in the input and has no resolver, so a
                // document that contains a DTD throws instead of loading, and external resources
                // are never fetched.
                TheObject = (MAISettings)MySerializer.Deserialize(new System.Xml.XmlTextReader(MyFileStream) { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null });
            }
            finally
            {
                MyFileStream.Close();
            }

            return TheObject;
        }

        /// <summary>
        /// Produces the same XML as SaveAsXML, but returns it as a string decoded from UTF-8
        /// instead of writing a file.
        /// </summary>
        public String ToXML()
        {
            MemoryStream MyMemoryStream = null;
            XmlSerializer MySerializer = null;
            Type[] Mytypes = new Type[] { typeof(MAISettingsDevice), typeof(MAISettingsChannelAD), typeof(MAISettingsChannelCT), typeof(MAISettingsChannelDA), typeof(MAISettingsChannelPWM), typeof(MAISettingsChannelTTL), typeof (MAISettingsChannelADRealtimeFunction) };
            string ReturnEncoded;

            // Create serializer and memory stream
            MySerializer = s_XmlSerializer ?? (s_XmlSerializer = new XmlSerializer(typeof(MAISettings), Mytypes));
            MyMemoryStream = new MemoryStream();

            // Save
            MySerializer.Serialize(MyMemoryStream, this);
            ReturnEncoded = System.Text.Encoding.UTF8.GetString(MyMemoryStream.ToArray());

            return ReturnEncoded;
        }

        /// <summary>
        /// Accepts text produced by ToXML. The text is encoded to UTF-8 bytes before parsing.
        /// </summary>
        public static MAISettings FromXML(string AIXMLText)
        {
            MemoryStream MyMemoryStream = null;
            XmlSerializer MySerializer = null;
            Type[] Mytypes = new Type[] { typeof(MAISettingsDevice), typeof(MAISettingsChannelAD), typeof(MAISettingsChannelCT), typeof(MAISettingsChannelDA), typeof(MAISettingsChannelPWM), typeof(MAISettingsChannelTTL), typeof (MAISettingsChannelADRealtimeFunction) };

            // Serializer
            MySerializer = s_XmlSerializer ?? (s_XmlSerializer = new XmlSerializer(typeof(MAISettings), Mytypes));
            MyMemoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(AIXMLText));

            // Load
            try
            {
                // Uses the same reader settings as LoadFromXML, so a DTD in the text throws.
                return (MAISettings)MySerializer.Deserialize(new System.Xml.XmlTextReader(MyMemoryStream) { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null });
            }
            finally
            {
                MyMemoryStream.Close();
            }

        }

        /// <summary>
        /// Returns null for a null argument. Otherwise Devices is always a list, empty when
        /// AvailableDevices is null, and holds one entry per available device in the order they are
        /// listed.
        /// </summary>
        public static MAISettings Create(MAIProperties AIProperties)
        {
            // Variables
            MAISettings NewSettings;
            MAIPropertiesDevice Device;

            // Preparations
            if (AIProperties == null)
            {
                return null;
            }

            NewSettings = new MAISettings();

            NewSettings.Devices = new List<MAISettingsDevice>();
            if (AIProperties.AvailableDevices != null)
            {
                // Convert to settings
                foreach (MAIPropertiesDevice Device_local_iterator in AIProperties.AvailableDevices)
                {
                    Device = Device_local_iterator;
                    // MAISettingsDevice.Create returns null for a null device, so a null element
                    // in AvailableDevices adds a null entry here.
                    NewSettings.Devices.Add(MAISettingsDevice.Create(Device));
                }
            }
            return NewSettings;
        }
    }
}
