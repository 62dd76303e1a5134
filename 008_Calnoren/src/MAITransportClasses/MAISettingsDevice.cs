/*
 * Holds one device's chosen configuration: per-kind channel lists, serial number and remote
 * endpoint, global run and trigger settings, sample rates and SSI and audio options. Create
 * derives a default from a MAIPropertiesDevice, with one inactive channel per reported channel,
 * numbered from zero. The object persists in binary form through BinaryFormatter or as XML through
 * a fresh XmlSerializer given the five channel settings types plus the realtime function type.
 * Load needs a file from Save and LoadFromXML one from SaveAsXML; the two formats are not
 * interchangeable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Calnoren.MAITransportClasses
{   
    /// <summary>
    /// [Serializable] makes BinaryFormatter write every field and nested channel object, which is
    /// why each channel settings class carries the attribute too.
    /// </summary>
    [Serializable()]
    public class MAISettingsDevice
    {
        /// <summary>
        /// The XML array and item names below fix the file layout; renaming any of them stops
        /// stored files from filling that list.
        /// </summary>
        [XmlArray("ADChannels")]
        [XmlArrayItem("MAISettingsChannelAD", typeof(MAISettingsChannelAD))]
        public List<MAISettingsChannelAD> AD_ChannelList;
        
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

        // Informationen zu dieser Einstellung
        public String SerialNumber;
        public String RemoteTCPAdress;
        public int RemoteTCPPort;
        public int RemoteUDPPort;
        public bool Anonymous = false;
        public bool Included = false;

        // Globale Einstellungen
        public int RunningMode;
        /// <summary>
        /// Create leaves this and every setting below at its initializer or type default, apart
        /// from DA_ValueRange, which it sets to 1.
        /// </summary>
        public bool StreamingMode = false;
        public int ExternTrigger;
        public int ExtTrigSigEdge;
        public bool ExtTrigDiffMode = false;
        
        // Parameter gehen direkt in die XML Datei
        public bool AD_SetSampleRate = false;
        public double AD_SampleRate = 0.0;

        public bool AD_SetTriggerValues = false;
        public UInt32 AD_PreTriggerValues = 0;
        public UInt32 AD_PostTriggerValues = 0;
        public bool AD_WaitForStartTrigger = false;
        public bool AD_SoftAD = false;

        public bool CT_SetSampleRate = false;
        public double CT_SampleRate = 0.0;
        
        public bool TTL_SetSampleRate = false;
        public double TTL_SampleRate = 0.0;

        public bool DA_SetSampleRate = false;
        public double DA_SampleRate = 0.0;
        public int DA_ValueRange;

        public bool SSI_Configure = false;

        public bool SSI_ConfigReset = false;
        public int SSI_ConfigResetEdge;
        public int SSI_ConfigSSIMode;
        public double SSI_ConfigFrequency;
        public int SSI_ConfigSignalEdge;
        public UInt32 SSI_ConfigBitWidth = 0;

        // ganze alte Audio Karten Geschichte;-(
        public int Audio_ADC0_DFResponse;
        public int Audio_ADC1_DFResponse;
        public int Audio_ADC2_DFResponse;
        public int Audio_ADC3_DFResponse;
        public bool Audio_DAC0_Monaural = false;
        public bool Audio_DAC1_Monaural = false;
        public bool Audio_DAC2_Monaural = false;
        public bool Audio_DAC3_Monaural = false;
                
         /// <summary>
         /// Builds a default configuration from a device description and returns null for null
         /// input. Each channel list gets one entry per element of the matching property list (PWM
         /// excepted), inactive and numbered by list position, so three AD entries yield AD
         /// channels 0, 1 and 2. A null property list gives an empty list rather than null, and the
         /// new channels' RealtimeFunctions and Parameters stay null.
         /// </summary>
         public static MAISettingsDevice Create(MAIPropertiesDevice AIProperties)
        {
            if (AIProperties == null) return null;

            MAISettingsDevice lMAISettingsDevice = new MAISettingsDevice();
            lMAISettingsDevice.SerialNumber = AIProperties.SerialNumber;
            lMAISettingsDevice.RemoteTCPAdress = AIProperties.RemoteTCPAdress;
            lMAISettingsDevice.RemoteTCPPort = AIProperties.RemoteTCPPort;
            lMAISettingsDevice.RemoteUDPPort = AIProperties.RemoteUDPPort;
            // Only here is Included set to true; Anonymous keeps its false default.
            lMAISettingsDevice.Included = true;

            lMAISettingsDevice.AD_ChannelList = new List<MAISettingsChannelAD>();
            if (AIProperties.ADChannels != null)
            {
                for (int i = 0; i < AIProperties.ADChannels.Count; i++)
                {
                    MAISettingsChannelAD lADChannel = new MAISettingsChannelAD();
                    lADChannel.Active = false;
                    // Hardware numbers come from list order, not from any field of the property
                    // entry, so the order of ADChannels decides the mapping.
                    lADChannel.HardwareChannelNumber = i;
                    lMAISettingsDevice.AD_ChannelList.Add(lADChannel);
                }
            }

            lMAISettingsDevice.DA_ChannelList = new List<MAISettingsChannelDA>();
            // Set whatever the DA channel count, so a device without DA channels still gets this
            // value.
            lMAISettingsDevice.DA_ValueRange = 1;
            if (AIProperties.DAChannels != null)
            {
                for (int i = 0; i < AIProperties.DAChannels.Count; i++)
                {
                    MAISettingsChannelDA lDAChannel = new MAISettingsChannelDA();
                    lDAChannel.Active = false;
                    lDAChannel.HardwareChannelNumber = i;
                    lMAISettingsDevice.DA_ChannelList.Add(lDAChannel);
                }
            }

            lMAISettingsDevice.TTL_ChannelList = new List<MAISettingsChannelTTL>();
            if (AIProperties.TTLChannels != null)
            {
                for (int i = 0; i < AIProperties.TTLChannels.Count; i++)
                {
                    MAISettingsChannelTTL lTTLChannel = new MAISettingsChannelTTL();
                    lTTLChannel.Active = false;
                    lTTLChannel.HardwareChannelNumber = i;
                    lMAISettingsDevice.TTL_ChannelList.Add(lTTLChannel);
                }
            }

            lMAISettingsDevice.CT_ChannelList=new List<MAISettingsChannelCT>();
            if (AIProperties.CTChannels != null)
            {
                for (int i = 0; i < AIProperties.CTChannels.Count; i++)
                {
                    MAISettingsChannelCT lCTChannel = new MAISettingsChannelCT();
                    lCTChannel.Active = false;
                    lCTChannel.HardwareChannelNumber = i;
                    // Takes the lowest set bit of CounterType as the counter mode: for 6 (binary
                    // 110), bit 0 fails and bit 1 matches, giving (CounterMode)2. With no bit set
                    // the loop ends without a match and Countermode keeps its default of zero.
                    for (UInt32 typeEnum = 0; typeEnum < 32; typeEnum++)
                    {
                        // The loop covers all 32 bit positions of a UInt32, so bit 31 is reached;
                        // typeEnum is cast to int because C# shift counts are int.
                        UInt32 lFlag = ((UInt32)1) << ((int)typeEnum);
                        if ((lFlag & AIProperties.CTChannels[i].CounterType) == lFlag)
                        {
                            lCTChannel.Countermode = (CounterMode)lFlag;
                            break;
                        }
                    }
                    lMAISettingsDevice.CT_ChannelList.Add(lCTChannel);
                }
            }
            lMAISettingsDevice.PWM_ChannelList = new List<MAISettingsChannelPWM>();
            // PWM channels are sized from the NumberOfPWMChannels count because
            // MAIPropertiesDevice keeps no PWM list; a count of 0 leaves the list empty.
            if (AIProperties.NumberOfPWMChannels > 0)
            {
                // Comparing the int i with the uint count promotes both to long, so the test stays
                // correct for any count.
                for (int i = 0; i < AIProperties.NumberOfPWMChannels; i++)
                {
                    MAISettingsChannelPWM lPWMChannel = new MAISettingsChannelPWM();
                    lPWMChannel.Active = false;
                    lPWMChannel.HardwareChannelNumber = i;
                    lMAISettingsDevice.PWM_ChannelList.Add(lPWMChannel);
                }
            }
            return lMAISettingsDevice;
        }


        /// <summary>
        /// Binary write of the whole configuration, nested channels included; FileMode.Create
        /// replaces an existing file and the finally closes it even when Serialize throws.
        /// </summary>
        public static void Save(String AIFilename,
                                MAISettingsDevice AISettingToSave)
        {
            BinaryFormatter binaryformatter = new BinaryFormatter();

            FileStream fileStream = new FileStream(AIFilename,
                     FileMode.Create);

            try
            {
                binaryformatter.Serialize(fileStream, AISettingToSave);
                fileStream.Flush();
            }
            finally
            {
                fileStream.Close();
            }
            
        }

        public static void SaveAsXML(String AIFilename,
                                     MAISettingsDevice AISettingToSave)
        {
            // Six types: the five channel settings classes and the realtime function class nested
            // inside AD channels.
            Type[] lKnownTypes = new Type[6];
            lKnownTypes[0] = typeof(MAISettingsChannelAD);
            lKnownTypes[1] = typeof(MAISettingsChannelCT);
            lKnownTypes[2] = typeof(MAISettingsChannelDA);
            lKnownTypes[3] = typeof(MAISettingsChannelPWM);            
            lKnownTypes[4] = typeof(MAISettingsChannelTTL);
            lKnownTypes[5] = typeof(MAISettingsChannelADRealtimeFunction);

            // A new serializer on every call, not shared as in MAIProperties.
            XmlSerializer lSerializer = new XmlSerializer(typeof(MAISettingsDevice), 
                                                          lKnownTypes);

            FileStream lFileStream = new FileStream(AIFilename,
                     FileMode.Create);

            try
            {
                lSerializer.Serialize(lFileStream, AISettingToSave);
                lFileStream.Flush();
            }
            finally
            {
                lFileStream.Close();
            }          
        }
        /// <summary>
        /// Reads a file written by Save, with the binder mapping stored type names to types;
        /// FileMode.Open throws when the file is missing, and another root type fails at the cast.
        /// </summary>
        public static MAISettingsDevice Load(String AIFilename)
        {
            BinaryFormatter binaryformatter = new BinaryFormatter();
            binaryformatter.Binder = new MAISettings.SettingsBinder();

            FileStream fileStream = new FileStream(AIFilename,
                     FileMode.Open);

            MAISettingsDevice lNewInfoObject;
            try
            {
                lNewInfoObject = (MAISettingsDevice)binaryformatter.Deserialize(fileStream);
            }
            finally
            {
                fileStream.Close();
            }

            return lNewInfoObject;
        }
        
        /// <summary>
        /// Reads a file written by SaveAsXML with the same six known types; the root element must
        /// be MAISettingsDevice or Deserialize throws InvalidOperationException, after which the
        /// finally still closes the stream.
        /// </summary>
        public static MAISettingsDevice LoadFromXML(String AIFilename)
        {
            Type[] lKnownTypes = new Type[6];
            lKnownTypes[0] = typeof(MAISettingsChannelAD);
            lKnownTypes[1] = typeof(MAISettingsChannelCT);
            lKnownTypes[2] = typeof(MAISettingsChannelDA);
            lKnownTypes[3] = typeof(MAISettingsChannelPWM);            
            lKnownTypes[4] = typeof(MAISettingsChannelTTL);
            lKnownTypes[5] = typeof(MAISettingsChannelADRealtimeFunction);

            XmlSerializer lSerializer = new XmlSerializer(typeof(MAISettingsDevice), 
                                                          lKnownTypes);

            FileStream lFileStream = new FileStream(AIFilename,
                     FileMode.Open);

            MAISettingsDevice lNewInfoObject;
            try
            {
                lNewInfoObject = (MAISettingsDevice)lSerializer.Deserialize(lFileStream);
            }
            finally
            {
                lFileStream.Close();
            }

            return lNewInfoObject;

        }

        /// <summary>
        /// Serializes into memory and returns the text; GetBuffer exposes the whole internal array,
        /// so only Length bytes are decoded: 1500 bytes written into a 2048-byte buffer give text
        /// from those 1500 bytes.
        /// </summary>
        public String ToXML()
        {
            Type[] lKnownTypes = new Type[6];
            lKnownTypes[0] = typeof(MAISettingsChannelAD);
            lKnownTypes[1] = typeof(MAISettingsChannelCT);
            lKnownTypes[2] = typeof(MAISettingsChannelDA);
            lKnownTypes[3] = typeof(MAISettingsChannelPWM);            
            lKnownTypes[4] = typeof(MAISettingsChannelTTL);
            lKnownTypes[5] = typeof(MAISettingsChannelADRealtimeFunction);

            XmlSerializer lSerializer = new XmlSerializer(typeof(MAISettingsDevice), lKnownTypes);
            MemoryStream lStream = new MemoryStream();
            lSerializer.Serialize(lStream, this);
            String lResult = Encoding.UTF8.GetString(lStream.GetBuffer(), 0, (int)lStream.Length);
            return lResult;
        }
        /// <summary>
        /// Turns ToXML output back into an object by encoding the string as UTF-8 and deserializing
        /// it; the result's channel objects are new instances, not shared with the object that
        /// produced the text.
        /// </summary>
        public static MAISettingsDevice FromXML(String AIXMLText)
        {
            Type[] lKnownTypes = new Type[6];
            lKnownTypes[0] = typeof(MAISettingsChannelAD);
            lKnownTypes[1] = typeof(MAISettingsChannelCT);
            lKnownTypes[2] = typeof(MAISettingsChannelDA);
            lKnownTypes[3] = typeof(MAISettingsChannelPWM);            
            lKnownTypes[4] = typeof(MAISettingsChannelTTL);
            lKnownTypes[5] = typeof(MAISettingsChannelADRealtimeFunction);

            XmlSerializer lSerializer = new XmlSerializer(typeof(MAISettingsDevice), lKnownTypes);

            UTF8Encoding encoding=new System.Text.UTF8Encoding();
            MemoryStream lStream = new MemoryStream(encoding.GetBytes(AIXMLText));
            MAISettingsDevice lNewInfoObject;
            try
            {
                lNewInfoObject = (MAISettingsDevice)lSerializer.Deserialize(lStream);
            }
            finally
            {
                lStream.Close();
            }

            return lNewInfoObject;
        }
    }
}
