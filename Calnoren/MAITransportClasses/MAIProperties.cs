/*
 * Holds a list of MAI device descriptions and moves it between processes as a binary file, an XML
 * file or an XML string. Save and Load use BinaryFormatter, and only Load attaches a binder.
 * SaveAsXML, LoadFromXML, ToXML and FromXML all share one lazily built XmlSerializer that also
 * knows the device type and the four channel types. Append, Contains, Clear and Remove edit the
 * list in place, matching devices by their SerialNumber, and Append skips serial numbers already
 * present.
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
     * Purpose: Provides Properties and Methods that are used to transfer hardware properties of the MAI-Device between different assemblys and executables.
     */

    [Serializable]
    [XmlRoot("MAIProperties", Namespace="",IsNullable=false)]
    public class MAIProperties
    {
        /// <summary>
        /// Written as an AvailableDevices element whose children are MAIPropertiesDevice elements.
        /// The field has no initializer, so it stays null until deserialization or Append assigns
        /// it; Clear and Remove return early on null.
        /// </summary>
        [XmlArray("AvailableDevices")]
        [XmlArrayItem("MAIPropertiesDevice", typeof(MAIPropertiesDevice))]
        public List<MAIPropertiesDevice> AvailableDevices;

        // Made once: a serializer with extra types is not cached by the framework.
        private static XmlSerializer s_XmlSerializer;

        /// <summary>
        /// Writes the whole object graph with BinaryFormatter, and FileMode.Create truncates any
        /// existing file. The stream is opened before the try, so a failing open leaves nothing to
        /// close, while a failing Serialize still closes the file, which may then hold partial
        /// data.
        /// </summary>
        public static void Save(string AIFilename, MAIProperties AISettingToSave)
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
        /// Reads a file written by Save. FileMode.Open throws when the file does not exist, and the
        /// cast throws InvalidCastException if the stored root object is not a MAIProperties.
        /// </summary>
        public static MAIProperties Load(string AIFilename)
        {
            FileStream MyFileStream = null;
            BinaryFormatter MyBinaryFormatter = null;
            MAIProperties TheObject;

            // Open binary file
            MyBinaryFormatter = new BinaryFormatter();
            // A SerializationBinder maps each stored type name to the type to create while
            // reading; Save attaches none, so only loading goes through it.
            MyBinaryFormatter.Binder = new MAIPropertiesDevice.PropertiesBinder();
            MyFileStream = new FileStream(AIFilename, FileMode.Open);

            // Load
            try
            {
                TheObject = (MAIProperties)MyBinaryFormatter.Deserialize(MyFileStream);
            }
            finally
            {
                MyFileStream.Close();
            }

            return TheObject;
        }

        /// <summary>
        /// The serializer is built on the first call to any of the four XML methods and reused
        /// afterwards, so the Mytypes array built here only matters when this is that first call.
        /// </summary>
        public static void SaveAsXML(string AIFilename, MAIProperties AISettingToSave)
        {
            FileStream MyFileStream = null;
            XmlSerializer MySerializer = null;
            Type[] Mytypes= new Type[] { typeof(MAIPropertiesDevice), typeof (MAIPropertiesChannelAD), typeof(MAIPropertiesChannelCT), typeof(MAIPropertiesChannelDA), typeof (MAIPropertiesChannelTTL) };

            // Create serializer and new XML file
            MySerializer = s_XmlSerializer ?? (s_XmlSerializer = new XmlSerializer(typeof(MAIProperties), Mytypes));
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
        /// Accepts XML produced by SaveAsXML or ToXML; per the XmlRoot attribute, the root element
        /// must be MAIProperties with an empty namespace.
        /// </summary>
        public static MAIProperties LoadFromXML(string AIFilename)
        {
            FileStream MyFileStream = null;
            XmlSerializer MySerializer = null;
            Type[] Mytypes = new Type[] { typeof(MAIPropertiesDevice), typeof (MAIPropertiesChannelAD), typeof(MAIPropertiesChannelCT), typeof(MAIPropertiesChannelDA), typeof (MAIPropertiesChannelTTL) };
            MAIProperties TheObject;

            // Create serializer and open XML file
            MySerializer = s_XmlSerializer ?? (s_XmlSerializer = new XmlSerializer(typeof(MAIProperties), Mytypes));
            MyFileStream = new FileStream(AIFilename, FileMode.Open);

            // Load
            try
            {
                TheObject = (MAIProperties)MySerializer.Deserialize(MyFileStream);
            }
            finally
            {
                MyFileStream.Close();
            }

            return TheObject;
        }

        /// <summary>
        /// Merges another collection into this one by serial number, returns with no change when
        /// the other list is null, and creates this list on demand. Because Contains checks the
        /// list as it grows, duplicates inside the argument are dropped too: with this holding [A]
        /// and the argument [A, B, B], the result is [A, B].
        /// </summary>
        public void Append(MAIProperties AIMoreDevices)
        {
            MAIPropertiesDevice SingleDevice = null;

            // Preparations
            if (AIMoreDevices.AvailableDevices == null)
            {
                return;
            }

            if (this.AvailableDevices == null)
            {
                this.AvailableDevices = new List<MAIPropertiesDevice>();
            }

            // Append Devices
            foreach (MAIPropertiesDevice SingleDevice_local_iterator in AIMoreDevices.AvailableDevices)
            {
                SingleDevice = SingleDevice_local_iterator;
                if (this.Contains(SingleDevice.SerialNumber) == false)
                {
                    this.AvailableDevices.Add(SingleDevice);
                }
            }
        }

        /// <summary>
        /// A linear search that compares each SerialNumber to the argument with Equals and returns
        /// true at the first match.
        /// </summary>
        public bool Contains(string AISerialnumber)
        {
            foreach (MAIPropertiesDevice SingleDevice in this.AvailableDevices)
            {
                if (SingleDevice.SerialNumber.Equals(AISerialnumber))
                {
                    return true;
                }
            }
            return false;
        }

        public void Clear()
        {
            // Keeps the existing list object and empties it; a null list stays null.
            if (this.AvailableDevices != null)
            {
                this.AvailableDevices.Clear();
            }
        }

        /// <summary>
        /// Scans the whole list and remembers the last device whose serial number matches, then
        /// removes it after the loop, because changing a List during foreach throws
        /// InvalidOperationException. One call removes at most one entry, so two devices with the
        /// same serial number need two calls.
        /// </summary>
        public bool Remove(string AISerialnumber)
        {
            if (this.AvailableDevices == null) return false;
            MAIPropertiesDevice DeviceToRemove = null;
            
            // Find Device to remove
            foreach (MAIPropertiesDevice SingleDevice in this.AvailableDevices)
            {
                if (SingleDevice.SerialNumber.Equals(AISerialnumber))
                {
                    DeviceToRemove = SingleDevice;
                }
            }

            // Remove it if found
            if (DeviceToRemove != null)
            {
                this.AvailableDevices.Remove(DeviceToRemove);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Serializes into memory and decodes the bytes as UTF-8. FromXML encodes the text back as
        /// UTF-8, so the two methods form a matching pair.
        /// </summary>
        public String ToXML()
        {
            MemoryStream MyMemoryStream = null;
            XmlSerializer MySerializer = null;
            Type[] Mytypes = new Type[] { typeof(MAIPropertiesDevice), typeof(MAIPropertiesChannelAD), typeof(MAIPropertiesChannelCT), typeof(MAIPropertiesChannelDA), typeof(MAIPropertiesChannelTTL) };
            string ReturnEncoded;

            MyMemoryStream = null;

            // Create serializer and memory stream
            MySerializer = s_XmlSerializer ?? (s_XmlSerializer = new XmlSerializer(typeof(MAIProperties), Mytypes));
            MyMemoryStream = new MemoryStream();

            // Save
            MySerializer.Serialize(MyMemoryStream, this);
            ReturnEncoded = System.Text.Encoding.UTF8.GetString(MyMemoryStream.ToArray());

            return ReturnEncoded;
        }

        public static MAIProperties FromXML(string AIXMLText)
        {
            MemoryStream MyMemoryStream = null;
            XmlSerializer MySerializer = null;
            Type[] Mytypes = new Type[] { typeof(MAIPropertiesDevice), typeof(MAIPropertiesChannelAD), typeof(MAIPropertiesChannelCT), typeof(MAIPropertiesChannelDA), typeof(MAIPropertiesChannelTTL) };

            MyMemoryStream = null;

            // Create serializer and memory stream
            MySerializer = s_XmlSerializer ?? (s_XmlSerializer = new XmlSerializer(typeof(MAIProperties), Mytypes));
            MyMemoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(AIXMLText));

            // Load
            try
            {
                return (MAIProperties)MySerializer.Deserialize(MyMemoryStream);
            }
            finally
            {
                MyMemoryStream.Close();
            }
        }
    }
}
