using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NI_DDC_NET20_DLL
{
    /// <summary>
    /// The half of NI_DDCChannel that reads values back, the buffered appends the DAQ
    /// targets use, and the NI channel and waveform properties.
    /// </summary>
    public partial class NI_DDCChannel
    {
        /// <summary>
        /// Values given to BufferValue and not yet appended; AppendBufferedValues hands them to the
        /// library converted to the channel's type.
        /// </summary>
        internal List<double> m_Buffer = new List<double>();

        /// <summary>
        /// Fills ARValues, an array of the channel's element type (DateTime[] for timestamps), from
        /// AIDestArrayStartIndex on with AICount values read from AIFileStartIndex on.
        /// </summary>
        public unsafe void GetValues(ref Object ARValues, uint AIFileStartIndex, uint AIDestArrayStartIndex, uint AICount)
        {
            if (m_MyType == DDCDataType.DDC_Timestamp)
            {
                DateTime[] stamps = (DateTime[])ARValues;
                GetTimestamps(ref stamps, AIFileStartIndex, AIDestArrayStartIndex, AICount);
                return;
            }
            GCHandle pin = GCHandle.Alloc(ARValues, GCHandleType.Pinned);
            try
            {
                byte* dest = (byte*)pin.AddrOfPinnedObject() + AIDestArrayStartIndex * Module1.GetTypeSize(m_MyType);
                GetValues(dest, AIFileStartIndex, AICount);
            }
            finally
            {
                pin.Free();
            }
        }

        public unsafe void GetValue(ref Object ARValue, uint AIIndex)
        {
            if (m_MyType == DDCDataType.DDC_Timestamp)
            {
                DateTime stamp = DateTime.MinValue;
                GetTimestamp(ref stamp, AIIndex);
                ARValue = stamp;
                return;
            }
            byte* value = stackalloc byte[8];
            GetValues(value, AIIndex, 1);
            ARValue = Module1.GetPropertyValue(m_MyType, value);
        }

        public unsafe void GetTimestamp(ref DateTime ARValue, uint AIIndex)
        {
            uint year, month, day, hour, minute, second, weekDay;
            double milliSecond;
            GetTimestamps(&year, &month, &day, &hour, &minute, &second, &milliSecond, &weekDay, AIIndex, 1);
            ARValue = new DateTime((int)year, (int)month, (int)day, (int)hour, (int)minute, (int)second).AddMilliseconds(milliSecond);
        }

        /// <summary>
        /// Keeps the value until AppendBufferedValues; nothing reaches the library here.
        /// </summary>
        public void BufferValue(ref Int32 AIValue)
        {
            m_Buffer.Add(AIValue);
        }

        public void BufferValue(ref Double AIValue)
        {
            m_Buffer.Add(AIValue);
        }

        public int GetBufferlevel()
        {
            return m_Buffer.Count;
        }

        /// <summary>
        /// Appends the buffered values to the channel in one call and empties the buffer.
        /// </summary>
        public unsafe void AppendBufferedValues()
        {
            if (m_Buffer.Count == 0)
            {
                return;
            }
            Array values = Array.CreateInstance(ElementType(), m_Buffer.Count);
            for (int i = 0; i < m_Buffer.Count; i++)
            {
                values.SetValue(Convert.ChangeType(m_Buffer[i], ElementType()), i);
            }
            GCHandle pin = GCHandle.Alloc(values, GCHandleType.Pinned);
            try
            {
                AppendRange((void*)pin.AddrOfPinnedObject(), (uint)m_Buffer.Count);
            }
            finally
            {
                pin.Free();
            }
            m_Buffer.Clear();
        }

        /// <summary>
        /// The NI channel properties: the channel's NI name, whether its time axis is relative (1)
        /// or absolute (0), its start and time stamps and the name of its x dimension.
        /// </summary>
        public void SetNIProperties(String AIName, Int32 AIIsRelativeTime, DateTime AIStartTimeStamp, DateTime AITimeStamp, String AIXDimension)
        {
            AddProperty("NI_Name", NI_DDCDatatype.String, AIName);
            AddProperty("NI_ExpIsRelativeTime", NI_DDCDatatype.Int32, AIIsRelativeTime);
            AddProperty("NI_ExpStartTimeStamp", NI_DDCDatatype.Timestamp, AIStartTimeStamp);
            AddProperty("NI_ExpTimeStamp", NI_DDCDatatype.Timestamp, AITimeStamp);
            AddProperty("NI_ExpXDimension", NI_DDCDatatype.String, AIXDimension);
        }

        /// <summary>
        /// The waveform properties: time between samples, number of samples, start offset and
        /// time, whether the time is "relative" or "absolute", and the name (the legend of a graph)
        /// and unit of the channel's values.
        /// </summary>
        public void SetNIWaveFormProperties(Double AIIncrement, Int32 AISamples, Double AIStartOffset, DateTime AIStartTime, String AITimePreference, String AIChannelName, String AIUnit)
        {
            AddProperty("wf_increment", NI_DDCDatatype.Double, AIIncrement);
            AddProperty("wf_samples", NI_DDCDatatype.Int32, AISamples);
            AddProperty("wf_start_offset", NI_DDCDatatype.Double, AIStartOffset);
            AddProperty("wf_start_time", NI_DDCDatatype.Timestamp, AIStartTime);
            AddProperty("wf_time_pref", NI_DDCDatatype.String, AITimePreference);
            AddProperty("NI_ChannelName", NI_DDCDatatype.String, AIChannelName);
            AddProperty("unit_string", NI_DDCDatatype.String, AIUnit);
        }

        private Type ElementType()
        {
            switch (m_MyType)
            {
                case DDCDataType.DDC_UInt8: return typeof(Byte);
                case DDCDataType.DDC_Int16: return typeof(Int16);
                case DDCDataType.DDC_Int32: return typeof(Int32);
                case DDCDataType.DDC_Float: return typeof(float);
                default: return typeof(double);
            }
        }
    }
}
