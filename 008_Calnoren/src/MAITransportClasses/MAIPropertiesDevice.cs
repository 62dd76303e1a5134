/*
 * Describes one device's capabilities: its channel property lists, serial number and remote
 * endpoint, channel counts, feature flags and minimum and maximum sample rates per channel kind.
 * It saves and loads itself in binary or XML form like MAIProperties, but each XML method builds a
 * fresh XmlSerializer with the four channel property types instead of sharing a cached one.
 * MAISettingsDevice.Create reads the serial number, endpoint, the four channel lists and
 * NumberOfPWMChannels from it to build a default configuration.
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
    /// [Serializable] makes BinaryFormatter write all fields, channel lists included, so every
    /// channel property type reached through them must be serializable as well for Save to succeed.
    /// </summary>
    [Serializable()]
    public class MAIPropertiesDevice
    {
        /// <summary>
        /// The XmlArray and XmlArrayItem names fix the element names in files; renaming them stops
        /// stored XML from filling these lists.
        /// </summary>
        [XmlArray("ADChannels")]
        [XmlArrayItem("MAIPropertiesChannelAD", typeof(MAIPropertiesChannelAD))]
        public List<MAIPropertiesChannelAD> ADChannels;

        [XmlArrayItem("MAIPropertiesChannelCT", typeof(MAIPropertiesChannelCT))]
        [XmlArray("CTChannels")]
        public List<MAIPropertiesChannelCT> CTChannels;

        [XmlArrayItem("MAIPropertiesChannelDA", typeof(MAIPropertiesChannelDA))]
        [XmlArray("DAChannels")]
        public List<MAIPropertiesChannelDA> DAChannels;

        [XmlArrayItem("MAIPropertiesChannelTTL", typeof(MAIPropertiesChannelTTL))]
        [XmlArray("TTLChannels")]
        public List<MAIPropertiesChannelTTL> TTLChannels;

        // Informationen zu dieser Einstellung
        public string SerialNumber;
        /// <summary>
        /// These defaults carry into MAISettingsDevice.Create, which copies the address and both
        /// ports unchanged.
        /// </summary>
        public string RemoteTCPAdress = "";
        public int RemoteTCPPort = -1;
        public int RemoteUDPPort = -1;
        public bool SerialNumberIsFixed = true;

        public string DeviceType;
        /// <summary>
        /// Of these counts, only NumberOfPWMChannels is read by MAISettingsDevice.Create, because
        /// PWM has no channel list here; the other kinds are sized from their lists.
        /// </summary>
        public uint NumberOfADChannels;
        public uint NumberOfCTChannels;
        public uint NumberOfDAChannels;
        public uint NumberOfPWMChannels;
        public uint NumberOfTTLChannels;
        public bool HasSSIController;
        public bool HasSWXFilter;
        public bool HasSWXPIDController;
        public bool HasSWXFFTAnalyzer;
        public bool HasOnlineTrigger;
        public bool HasOtherTrigger;
        public bool HasCTScanlist;
        public bool HasStandardBasicCardCounters;

        public double AD_SampleRateMin;
        public double AD_SampleRateMax;
        public double DA_SampleRateMin;
        public double DA_SampleRateMax;
        public double CT_SampleRateMin;
        public double CT_SampleRateMax;
        public double TTL_SampleRateMin;
        public double TTL_SampleRateMax;
        
        /// <summary>
        /// Binary write; FileMode.Create replaces an existing file, and the finally closes the
        /// stream even if Serialize throws.
        /// </summary>
        public static void Save(String AIFilename, MAIPropertiesDevice AISettingToSave)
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
        /// <summary>
        /// Binary read through the binder, which resolves each stored type name; throws if the file
        /// is missing or its root is not a MAIPropertiesDevice.
        /// </summary>
        public static MAIPropertiesDevice Load(String AIFilename)
        {
            BinaryFormatter binaryformatter = new BinaryFormatter();
            binaryformatter.Binder = new MAISettings.SettingsBinder();

            FileStream fileStream = new FileStream(AIFilename,
                     FileMode.Open);

            MAIPropertiesDevice lNewInfoObject;
            try
            {
                lNewInfoObject = (MAIPropertiesDevice)binaryformatter.Deserialize(fileStream);
            }
            finally
            {
                fileStream.Close();
            }

            return lNewInfoObject;

        }

        /// <summary>
        /// Constructs a new serializer on every call; the four channel property types let it handle
        /// the channel lists.
        /// </summary>
        public static void SaveAsXML(String AIFilename,
                                     MAIPropertiesDevice AISettingToSave)
        {
            Type[] lKnownTypes = new Type[4];
            lKnownTypes[0] = typeof(MAIPropertiesChannelAD);
            lKnownTypes[1] = typeof(MAIPropertiesChannelCT);
            lKnownTypes[2] = typeof(MAIPropertiesChannelDA);
            lKnownTypes[3] = typeof(MAIPropertiesChannelTTL);

            XmlSerializer lSerializer = new XmlSerializer(typeof(MAIPropertiesDevice), 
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
        /// Reads what SaveAsXML wrote; the root element must be MAIPropertiesDevice or Deserialize
        /// throws InvalidOperationException, after which the finally still closes the stream.
        /// </summary>
        public static MAIPropertiesDevice LoadFromXML(String AIFilename)
        {
            Type[] lKnownTypes = new Type[4];
            lKnownTypes[0] = typeof(MAIPropertiesChannelAD);
            lKnownTypes[1] = typeof(MAIPropertiesChannelCT);
            lKnownTypes[2] = typeof(MAIPropertiesChannelDA);
            lKnownTypes[3] = typeof(MAIPropertiesChannelTTL);

            XmlSerializer lSerializer = new XmlSerializer(typeof(MAIPropertiesDevice),
                                                          lKnownTypes);

            FileStream lFileStream = new FileStream(AIFilename,
                     FileMode.Open);

            MAIPropertiesDevice lNewInfoObject;
            try
            {
                lNewInfoObject = (MAIPropertiesDevice)lSerializer.Deserialize(lFileStream);
            }
            finally
            {
                lFileStream.Close();
            }

            return lNewInfoObject;

        }

        /// <summary>
        /// Returns the XML as a string; only Length bytes of the GetBuffer array are decoded,
        /// because the rest is unused capacity.
        /// </summary>
        public String ToXML()
        {
            Type[] lKnownTypes = new Type[4];
            lKnownTypes[0] = typeof(MAIPropertiesChannelAD);
            lKnownTypes[1] = typeof(MAIPropertiesChannelCT);
            lKnownTypes[2] = typeof(MAIPropertiesChannelDA);
            lKnownTypes[3] = typeof(MAIPropertiesChannelTTL);

            XmlSerializer lSerializer = new XmlSerializer(typeof(MAIPropertiesDevice), lKnownTypes);
            MemoryStream lStream = new MemoryStream();
            lSerializer.Serialize(lStream, this);
            String lResult = Encoding.UTF8.GetString(lStream.GetBuffer(), 0, (int)lStream.Length);
            return lResult;
        }
        /// <summary>
        /// Encodes the text as UTF-8 and deserializes it, so ToXML output round-trips into a new
        /// device object with new channel lists.
        /// </summary>
        public static MAIPropertiesDevice FromXML(String AIXMLText)
        {
            Type[] lKnownTypes = new Type[4];
            lKnownTypes[0] = typeof(MAIPropertiesChannelAD);
            lKnownTypes[1] = typeof(MAIPropertiesChannelCT);
            lKnownTypes[2] = typeof(MAIPropertiesChannelDA);
            lKnownTypes[3] = typeof(MAIPropertiesChannelTTL);

            XmlSerializer lSerializer = new XmlSerializer(typeof(MAIPropertiesDevice), lKnownTypes);

            UTF8Encoding encoding=new System.Text.UTF8Encoding();
            MemoryStream lStream = new MemoryStream(encoding.GetBytes(AIXMLText));
            MAIPropertiesDevice lNewInfoObject;
            try
            {
                lNewInfoObject = (MAIPropertiesDevice)lSerializer.Deserialize(lStream);
            }
            finally
            {
                lStream.Close();
            }

            return lNewInfoObject;
        }
    }
}
