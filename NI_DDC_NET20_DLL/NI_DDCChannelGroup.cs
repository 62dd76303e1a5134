/*
 * Wraps one channel group reached through m_Handle, and creates and tracks its channels. As in
 * NI_DDCChannel, the property overrides pass each call, with the handle, to the group-level
 * Module1 function and return the status code unchanged for NI_DDCProperties to handle. AddChannel
 * is where a channel gets its handle and element type; each new channel is appended to m_Channels,
 * which Channels exposes. SetNIWaveFormProperty is a thin call to the inherited AddProperty with a
 * fixed property name.
 */
using System;
using System.Collections.Generic;

namespace NI_DDC_NET20_DLL
{
    public class NI_DDCChannelGroup : NI_DDCProperties
    {
        /// <summary>
        /// Channels added through AddChannel, in the order they were added; the constructor creates
        /// the list empty.
        /// </summary>
        internal List<NI_DDCChannel> m_Channels;
        /// <summary>
        /// Handle passed first to every Module1 call here, and also as the parent handle when
        /// adding channels. It is internal and is not assigned anywhere in this class.
        /// </summary>
        internal unsafe int* m_Handle;

        internal NI_DDCChannelGroup()
        {
            m_Channels = new List<NI_DDCChannel>();
        }
        /// <summary>
        /// These hooks differ from the NI_DDCChannel ones only in calling the ChannelGroup variant
        /// of each Module1 function.
        /// </summary>
        protected override unsafe int DDCGetPropertyTimestampComponents(sbyte* property, uint* year, uint* month, uint* day, uint* hour, uint* minute, uint* second, double* milliSecond, uint* weekDay)
        {
            int retval = Module1.DDC_GetChannelGroupPropertyTimestampComponents(m_Handle, property, year, month, day, hour, minute, second, milliSecond, weekDay);
            return retval;
        }
        protected override unsafe int DDCGetPropertyNameLengthFromIndex(uint index, uint* propertyNameLength)
        {
            int retval = Module1.DDC_GetChannelGroupPropertyNameLengthFromIndex(m_Handle, index, propertyNameLength);
            return retval;
        }
        protected override unsafe int DDCGetPropertyNameFromIndex(uint index, sbyte* propertyName, uint propertyNameSize)
        {
            int retval = Module1.DDC_GetChannelGroupPropertyNameFromIndex(m_Handle, index, propertyName, propertyNameSize);
            return retval;
        }
        protected override unsafe int DDCGetPropertyType(sbyte* property, DDCDataType* dataType)
        {
            int retval = Module1.DDC_GetChannelGroupPropertyType(m_Handle, property, dataType);
            return retval;
        }
        protected override unsafe int DDCSetPropertyString(sbyte* property, sbyte* value)
        {
            int retval = Module1.DDC_SetChannelGroupPropertyString(m_Handle, property, value);
            return retval;
        }
        protected override unsafe int DDCSetPropertyDouble(sbyte* property, double AIValue)
        {
            int retval = Module1.DDC_SetChannelGroupPropertyDouble(m_Handle, property, AIValue);
            return retval;

        }
        protected override unsafe int DDCSetPropertyFloat(sbyte* property, float AIValue)
        {
            int retval = Module1.DDC_SetChannelGroupPropertyFloat(m_Handle, property, AIValue);
            return retval;
        }

        protected override unsafe int DDCSetPropertyInt16(sbyte* property, Int16 AIValue)
        {
            int retval = Module1.DDC_SetChannelGroupPropertyInt16(m_Handle, property, AIValue);
            return retval;
        }
        protected override unsafe int DDCSetPropertyInt32(sbyte* property, Int32 AIValue)
        {
            int retval = Module1.DDC_SetChannelGroupPropertyInt32(m_Handle, property, AIValue);
            return retval;
        }
        protected override unsafe int DDCSetPropertyUInt8(sbyte* property, Byte AIValue)
        {
            int retval = Module1.DDC_SetChannelGroupPropertyUInt8(m_Handle, property, AIValue);
            return retval;
        }
        protected override unsafe int DDCSetPropertyTimestampComponents(sbyte* property, uint year, uint month, uint day, uint hour, uint minute, uint second, double milliSecond)
        {
            int retval = Module1.DDC_SetChannelGroupPropertyTimestampComponents(m_Handle, property, year, month, day, hour, minute, second, milliSecond);
            return retval;
        }

        protected override unsafe int DDCGetStringPropertyLength(sbyte* property, uint* length)
        {
            int retval = Module1.DDC_GetChannelGroupStringPropertyLength(m_Handle, property, length);
            return retval;
        }

        protected override unsafe int DDCGetPropertyString(sbyte* property, sbyte* value, uint valueSize)
        {
            int retval = Module1.DDC_GetChannelGroupPropertyString(m_Handle, property, value, valueSize);
            return retval;
        }

        protected override unsafe int DDCGetProperty(sbyte* property, void* value, uint valueSizeInBytes)
        {
            int retval = Module1.DDC_GetChannelGroupProperty(m_Handle, property, value, valueSizeInBytes);
            return retval;
        }
        /// <summary>
        /// Creation uses the same tags as the channel: DDC_DataType_Fixed_char for strings and
        /// DDC_DataType_int8 for the one-byte Byte value.
        /// </summary>
        protected override unsafe int DDCCreatePropertyString(sbyte* property, sbyte* value)
        {
            int retval = Module1.DDC_CreateChannelGroupProperty(m_Handle, property, DDCDataType.DDC_DataType_Fixed_char, value);
            return retval;
        }
        protected override unsafe int DDCCreatePropertyDouble(sbyte* property, double AIValue)
        {
            int retval = Module1.DDC_CreateChannelGroupProperty(m_Handle, property, DDCDataType.DDC_DataType_double, AIValue);
            return retval;
        }

        protected override unsafe int DDCCreatePropertyFloat(sbyte* property, float AIValue)
        {
            int retval = Module1.DDC_CreateChannelGroupProperty(m_Handle, property, DDCDataType.DDC_DataType_float, AIValue);
            return retval;
        }

        protected override unsafe int DDCCreatePropertyInt16(sbyte* property, Int16 AIValue)
        {
            int retval = Module1.DDC_CreateChannelGroupProperty(m_Handle, property, DDCDataType.DDC_DataType_int16, AIValue);
            return retval;
        }
        protected override unsafe int DDCCreatePropertyInt32(sbyte* property, Int32 AIValue)
        {
            int retval = Module1.DDC_CreateChannelGroupProperty(m_Handle, property, DDCDataType.DDC_DataType_int32, AIValue);
            return retval;
        }
        protected override unsafe int DDCCreatePropertyUInt8(sbyte* property, Byte AIValue)
        {
            int retval = Module1.DDC_CreateChannelGroupProperty(m_Handle, property, DDCDataType.DDC_DataType_int8, AIValue);
            return retval;
        }
        protected override unsafe int DDCCreatePropertyTimestampComponents(sbyte* property, uint year, uint month, uint day, uint hour, uint minute, uint second, double milliSecond)
        {
            int retval = Module1.DDC_CreateChannelGroupProperty(m_Handle, property, DDCDataType.DDC_DataType_Timestamp, year, month, day, hour, minute, second, milliSecond);
            return retval;
        }
        protected override unsafe int DDCGetNumProperties(uint* numProperties)
        {
            int retval = Module1.DDC_GetNumChannelGroupProperties(m_Handle, numProperties);
            return retval;
        }
        /// <summary>
        /// Adds a channel holding values of AIType, with name, description and unit.
        /// </summary>
        public unsafe NI_DDCChannel AddChannel(NI_DDCDatatype AIType, String AIName, String AIDescription, String AIUnit)
        {
            // The channel object exists before the add call, but its handle and type are filled in
            // only after that call returns.
            NI_DDCChannel channel = new NI_DDCChannel();
            int* handle;
            // The three strings are converted to ANSI byte buffers that stay pinned only for the
            // length of the call; the new channel's handle is written back through &handle.
            fixed (sbyte* name = Helper.ToAnsi(AIName), description = Helper.ToAnsi(AIDescription), unit = Helper.ToAnsi(AIUnit))
            {
                Helper.HandleError(Module1.DDC_AddChannel(m_Handle, (DDCDataType)AIType, name, description, unit, &handle));
            }
            // Setting both fields before the Add means a channel reached through Channels already
            // carries its handle and type.
            channel.m_Handle = handle;
            // The public type is cast by number to DDCDataType, the reverse of
            // NI_DDCChannel.GetDataType, so both enums must keep matching values.
            channel.m_MyType = (DDCDataType)AIType;
            m_Channels.Add(channel);
            return channel;
        }

        /// <summary>
        /// Which channels of the group are the x (time) columns of its waveforms, e.g. "None".
        /// </summary>
        public void SetNIWaveFormProperty(String AIXColumns)
        {
            // AddProperty formats the value with Convert.ToString, so a null AIXColumns is stored
            // as an empty string rather than failing.
            AddProperty("wf_xcolumns", NI_DDCDatatype.String, AIXColumns);
        }

        /// <summary>
        /// Returns the live list, not a copy. Adding or removing entries through it changes the
        /// group's own record but makes no call on the group's handle.
        /// </summary>
        public List<NI_DDCChannel> Channels
        {
            get
            {
                List<NI_DDCChannel> retval;
                retval = m_Channels;
                return retval;
            }
        }

    }
}
