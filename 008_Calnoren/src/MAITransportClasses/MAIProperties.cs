/*
 * Holds a list of device property records and moves it to and from files or strings, either in
 * binary form through BinaryFormatter or as XML through XmlSerializer. All XML paths obtain one
 * static serializer from GetXmlSerializer, so the known types passed on the first call decide what
 * it can handle, and every later call reuses it. Append, Contains, Remove and Clear edit the list
 * in place, keyed on each device's SerialNumber, and Append uses Contains to skip serial numbers
 * already present.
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
    /// [Serializable] lets BinaryFormatter write every field; XmlRoot fixes the root element name
    /// and an empty namespace, so stored XML loads only while these stay unchanged.
    /// </summary>
    [Serializable()]
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "MAIProperties")]
    public class MAIProperties
    {
        /// <summary>
        /// Written as an AvailableDevices element with one MAIPropertiesDevice element per entry;
        /// may be null, which Append and Remove allow for.
        /// </summary>
        [XmlArray("AvailableDevices")]
        [XmlArrayItem("MAIPropertiesDevice", typeof(MAIPropertiesDevice))]
        public List<MAIPropertiesDevice> AvailableDevices;

        private static XmlSerializer sXmlSerializer;

        /// <summary>
        /// Builds the serializer only when none exists, so the known-types array matters on the
        /// first call alone; later callers get the cached instance whatever array they pass, and
        /// all four callers pass the same five types.
        /// </summary>
        private static XmlSerializer GetXmlSerializer(Type[] AIKnownTypes)
        {
            if (sXmlSerializer == null)
            {
                sXmlSerializer = new XmlSerializer(typeof(MAIProperties), AIKnownTypes);
            }
            return sXmlSerializer;
        }

        /// <summary>
        /// Binary write of the whole object graph; FileMode.Create replaces any existing file, and
        /// the finally closes the stream even when Serialize throws, with the exception still
        /// reaching the caller.
        /// </summary>
        public static void Save(String AIFilename, MAIProperties AISettingToSave)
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
        /// Reads a file written by Save; FileMode.Open throws if the file is missing, and a stream
        /// holding another root type fails at the cast.
        /// </summary>
        public static MAIProperties Load(String AIFilename)
        {
            BinaryFormatter binaryformatter = new BinaryFormatter();
            // The binder decides which type each stored type name is mapped to before objects are
            // built.
            binaryformatter.Binder = new MAISettings.SettingsBinder();

            FileStream fileStream = new FileStream(AIFilename,
                     FileMode.Open);

            MAIProperties lNewInfoObject;
            try
            {
                lNewInfoObject = (MAIProperties)binaryformatter.Deserialize(fileStream);
            }
            finally
            {
                fileStream.Close();
            }

            return lNewInfoObject;

        }

        public static void SaveAsXML(String AIFilename,
                                     MAIProperties AISettingToSave)
        {
            Type[] lKnownTypes = new Type[5];
            lKnownTypes[0] = typeof(MAIPropertiesDevice);
            lKnownTypes[1] = typeof(MAIPropertiesChannelAD);
            lKnownTypes[2] = typeof(MAIPropertiesChannelCT);
            lKnownTypes[3] = typeof(MAIPropertiesChannelDA);
            lKnownTypes[4] = typeof(MAIPropertiesChannelTTL);

            XmlSerializer lSerializer = GetXmlSerializer(lKnownTypes);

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
        public static MAIProperties LoadFromXML(String AIFilename)
        {
            Type[] lKnownTypes = new Type[5];
            lKnownTypes[0] = typeof(MAIPropertiesDevice);
            lKnownTypes[1] = typeof(MAIPropertiesChannelAD);
            lKnownTypes[2] = typeof(MAIPropertiesChannelCT);
            lKnownTypes[3] = typeof(MAIPropertiesChannelDA);
            lKnownTypes[4] = typeof(MAIPropertiesChannelTTL);

            XmlSerializer lSerializer = GetXmlSerializer(lKnownTypes);

            FileStream lFileStream = new FileStream(AIFilename,
                     FileMode.Open);

            MAIProperties lNewInfoObject;
            try
            {
                lNewInfoObject = (MAIProperties)lSerializer.Deserialize(lFileStream);
            }
            finally
            {
                lFileStream.Close();
            }

            return lNewInfoObject;
        }

        /// <summary>
        /// Adds the other object's devices, skipping any whose SerialNumber is already present;
        /// since each one is checked against the growing list, duplicates inside the incoming list
        /// drop out too: serials A, B, A onto an empty list give A, B. The device objects are
        /// shared, not copied.
        /// </summary>
        public void Append(MAIProperties AIMoreDevices)
        {
            if (AIMoreDevices.AvailableDevices == null) return;

            if (AvailableDevices == null)
            {
                AvailableDevices = new List<MAIPropertiesDevice>();
            }
            foreach (MAIPropertiesDevice lDevice in AIMoreDevices.AvailableDevices)
            {
                // doppelte Einträge vermeiden
                if (!Contains(lDevice.SerialNumber))
                {
                    AvailableDevices.Add(lDevice);
                }
            }
        }

        /// <summary>
        /// Linear scan with ordinal, case-sensitive String.Equals, returning true at the first
        /// matching SerialNumber.
        /// </summary>
        public bool Contains(String AISerialnumber)
        {
            foreach (MAIPropertiesDevice lDevice in AvailableDevices)
            {
                if (lDevice.SerialNumber.Equals(AISerialnumber)) return true;
            }
            return false;
        }

        public void Clear()
        {
            if (AvailableDevices != null)
            {
                AvailableDevices.Clear();
            }
        }

        /// <summary>
        /// The loop does not stop at a match, so when several devices share the serial number the
        /// last one found is removed, and only that one; the result tells whether anything was
        /// removed.
        /// </summary>
        public bool Remove(String AISerialnumber)
        {
            if (AvailableDevices == null) return false;
            MAIPropertiesDevice lItemToDelete = null;
            foreach (MAIPropertiesDevice lDevice in AvailableDevices)
            {
                if (lDevice.SerialNumber.Equals(AISerialnumber))
                {
                    lItemToDelete = lDevice;
                }
            }

            if (lItemToDelete != null)
            {
                AvailableDevices.Remove(lItemToDelete);
                return true;
            }
            else
            {
                return false;
            }
        }

        public String ToXML()
        {
            Type[] lKnownTypes = new Type[5];
            lKnownTypes[0] = typeof(MAIPropertiesDevice);
            lKnownTypes[1] = typeof(MAIPropertiesChannelAD);
            lKnownTypes[2] = typeof(MAIPropertiesChannelCT);
            lKnownTypes[3] = typeof(MAIPropertiesChannelDA);
            lKnownTypes[4] = typeof(MAIPropertiesChannelTTL);

            XmlSerializer lSerializer = GetXmlSerializer(lKnownTypes);
            MemoryStream lStream = new MemoryStream();
            lSerializer.Serialize(lStream, this);
            // GetBuffer returns the whole internal array, usually longer than the data, so only
            // the first Length bytes are decoded: 600 bytes written into a 1024-byte buffer yield
            // text from those 600 bytes.
            String lResult = Encoding.UTF8.GetString(lStream.GetBuffer(), 0, (int)lStream.Length);
            return lResult;
        }
        /// <summary>
        /// Inverse of ToXML: the string is encoded back to UTF-8 bytes and read through the shared
        /// serializer.
        /// </summary>
        public static MAIProperties FromXML(String AIXMLText)
        {
            Type[] lKnownTypes = new Type[5];
            lKnownTypes[0] = typeof(MAIPropertiesDevice);
            lKnownTypes[1] = typeof(MAIPropertiesChannelAD);
            lKnownTypes[2] = typeof(MAIPropertiesChannelCT);
            lKnownTypes[3] = typeof(MAIPropertiesChannelDA);
            lKnownTypes[4] = typeof(MAIPropertiesChannelTTL);

            XmlSerializer lSerializer = GetXmlSerializer(lKnownTypes);

            UTF8Encoding encoding = new System.Text.UTF8Encoding();
            MemoryStream lStream = new MemoryStream(encoding.GetBytes(AIXMLText));
            MAIProperties lNewInfoObject;
            try
            {
                lNewInfoObject = (MAIProperties)lSerializer.Deserialize(lStream);
            }
            finally
            {
                lStream.Close();
            }

            return lNewInfoObject;
        }
    }
}
