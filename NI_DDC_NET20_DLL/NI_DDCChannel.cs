/*
 * Wraps one channel reached through the pointer m_Handle. Each protected override passes its
 * arguments, with that handle, to the matching channel-level Module1 function and returns the
 * status code unchanged, so the shared property logic in NI_DDCProperties can work on channels.
 * The public data methods instead pass every status code to Helper.HandleError and move raw values
 * or timestamp parts through caller buffers. GetValues and GetDataType read m_MyType to pick an
 * element type. NI_DDCChannelGroup.AddChannel sets both fields after construction, so a channel
 * must come from there before any call.
 */
using System;

namespace NI_DDC_NET20_DLL
{
    public partial class NI_DDCChannel : NI_DDCProperties
    {
        /// <summary>
        /// Element type chosen when the channel was added. It picks the array type in GetValues and
        /// is cast by number to NI_DDCDatatype in GetDataType, so the two enums must keep matching
        /// numeric values for every type used.
        /// </summary>
        internal DDCDataType m_MyType;
        /// <summary>
        /// Handle passed first to every Module1 call in this class; as a pointer field it stays
        /// null until AddChannel assigns it.
        /// </summary>
        internal unsafe int* m_Handle;

        /// <summary>
        /// Internal and empty: code outside the assembly cannot build a channel, and both fields
        /// stay unset until the group fills them.
        /// </summary>
        internal NI_DDCChannel()
        {

        }
        /// <summary>
        /// The property hooks below share one shape. The base class passes a name it has pinned as
        /// an ANSI buffer, and the code returned by the channel function goes back unchanged, so
        /// the caller decides how to report it.
        /// </summary>
        protected override unsafe int DDCGetPropertyTimestampComponents(sbyte* property, uint* year, uint* month, uint* day, uint* hour, uint* minute, uint* second, double* milliSecond, uint* weekDay)
        {
            int retval = Module1.DDC_GetChannelPropertyTimestampComponents(m_Handle, property, year, month, day, hour, minute, second, milliSecond, weekDay);
            return retval;
        }
        protected override unsafe int DDCGetPropertyNameLengthFromIndex(uint index, uint* propertyNameLength)
        {
            int retval = Module1.DDC_GetChannelPropertyNameLengthFromIndex(m_Handle, index, propertyNameLength);
            return retval;
        }
        protected override unsafe int DDCGetPropertyNameFromIndex(uint index, sbyte* propertyName, uint propertyNameSize)
        {
            int retval = Module1.DDC_GetChannelPropertyNameFromIndex(m_Handle, index, propertyName, propertyNameSize);
            return retval;
        }
        protected override unsafe int DDCGetPropertyType(sbyte* property, DDCDataType* dataType)
        {
            int retval = Module1.DDC_GetChannelPropertyType(m_Handle, property, dataType);
            return retval;
        }
        protected override unsafe int DDCSetPropertyString(sbyte* property, sbyte* value)
        {
            int retval = Module1.DDC_SetChannelPropertyString(m_Handle, property, value);
            return retval;
        }
        protected override unsafe int DDCSetPropertyDouble(sbyte* property, double AIValue)
        {
            int retval = Module1.DDC_SetChannelPropertyDouble(m_Handle, property, AIValue);
            return retval;

        }
        protected override unsafe int DDCSetPropertyFloat(sbyte* property, float AIValue)
        {
            int retval = Module1.DDC_SetChannelPropertyFloat(m_Handle, property, AIValue);
            return retval;
        }

        protected override unsafe int DDCSetPropertyInt16(sbyte* property, Int16 AIValue)
        {
            int retval = Module1.DDC_SetChannelPropertyInt16(m_Handle, property, AIValue);
            return retval;
        }
        protected override unsafe int DDCSetPropertyInt32(sbyte* property, Int32 AIValue)
        {
            int retval = Module1.DDC_SetChannelPropertyInt32(m_Handle, property, AIValue);
            return retval;
        }
        protected override unsafe int DDCSetPropertyUInt8(sbyte* property, Byte AIValue)
        {
            int retval = Module1.DDC_SetChannelPropertyUInt8(m_Handle, property, AIValue);
            return retval;
        }
        protected override unsafe int DDCSetPropertyTimestampComponents(sbyte* property, uint year, uint month, uint day, uint hour, uint minute, uint second, double milliSecond)
        {
            int retval = Module1.DDC_SetChannelPropertyTimestampComponents(m_Handle, property, year, month, day, hour, minute, second, milliSecond);
            return retval;
        }

        protected override unsafe int DDCGetStringPropertyLength(sbyte* property, uint* length)
        {
            int retval = Module1.DDC_GetChannelStringPropertyLength(m_Handle, property, length);
            return retval;
        }

        protected override unsafe int DDCGetPropertyString(sbyte* property, sbyte* value, uint valueSize)
        {
            int retval = Module1.DDC_GetChannelPropertyString(m_Handle, property, value, valueSize);
            return retval;
        }

        protected override unsafe int DDCGetProperty(sbyte* property, void* value, uint valueSizeInBytes)
        {
            int retval = Module1.DDC_GetChannelProperty(m_Handle, property, value, valueSizeInBytes);
            return retval;
        }
        /// <summary>
        /// All create calls go through one function that takes a type tag followed by the value;
        /// strings are tagged DDC_DataType_Fixed_char and passed as the pinned ANSI buffer.
        /// </summary>
        protected override unsafe int DDCCreatePropertyString(sbyte* property, sbyte* value)
        {
            int retval = Module1.DDC_CreateChannelProperty(m_Handle, property, DDCDataType.DDC_DataType_Fixed_char, value);
            return retval;
        }
        protected override unsafe int DDCCreatePropertyDouble(sbyte* property, double AIValue)
        {
            int retval = Module1.DDC_CreateChannelProperty(m_Handle, property, DDCDataType.DDC_DataType_double, AIValue);
            return retval;
        }

        protected override unsafe int DDCCreatePropertyFloat(sbyte* property, float AIValue)
        {
            int retval = Module1.DDC_CreateChannelProperty(m_Handle, property, DDCDataType.DDC_DataType_float, AIValue);
            return retval;
        }

        protected override unsafe int DDCCreatePropertyInt16(sbyte* property, Int16 AIValue)
        {
            int retval = Module1.DDC_CreateChannelProperty(m_Handle, property, DDCDataType.DDC_DataType_int16, AIValue);
            return retval;
        }
        protected override unsafe int DDCCreatePropertyInt32(sbyte* property, Int32 AIValue)
        {
            int retval = Module1.DDC_CreateChannelProperty(m_Handle, property, DDCDataType.DDC_DataType_int32, AIValue);
            return retval;
        }
        /// <summary>
        /// The one-byte type is tagged DDC_DataType_int8 while the value is an unsigned Byte;
        /// values from 128 to 255 are handed on as given, with no sign conversion here.
        /// </summary>
        protected override unsafe int DDCCreatePropertyUInt8(sbyte* property, Byte AIValue)
        {
            int retval = Module1.DDC_CreateChannelProperty(m_Handle, property, DDCDataType.DDC_DataType_int8, AIValue);
            return retval;
        }
        /// <summary>
        /// The timestamp tag is followed by seven components, with milliseconds last as a double.
        /// </summary>
        protected override unsafe int DDCCreatePropertyTimestampComponents(sbyte* property, uint year, uint month, uint day, uint hour, uint minute, uint second, double milliSecond)
        {
            int retval = Module1.DDC_CreateChannelProperty(m_Handle, property, DDCDataType.DDC_DataType_Timestamp, year, month, day, hour, minute, second, milliSecond);
            return retval;
        }
        protected override unsafe int DDCGetNumProperties(uint* numProperties)
        {
            int retval = Module1.DDC_GetNumChannelProperties(m_Handle, numProperties);
            return retval;
        }

        /// <summary>
        /// Appends one element read from AINewValue; no type travels with the pointer, so the
        /// buffer must hold an element of the channel's own type.
        /// </summary>
        public unsafe void AppendValue(void* AINewValue)
        {
            Helper.HandleError(Module1.DDC_AppendDataValues(m_Handle, AINewValue, 1));
        }
        /// <summary>
        /// Same call with a count: AINewValue must point to AICount consecutive elements of the
        /// channel's type.
        /// </summary>
        public unsafe void AppendRange(void* AINewValue, uint AICount)
        {
            Helper.HandleError(Module1.DDC_AppendDataValues(m_Handle, AINewValue, AICount));
        }
        public unsafe void AppendTimestamp(uint* year, uint* month, uint* day, uint* hour, uint* minute, uint* second, double* milliSecond)
        {
            Helper.HandleError(Module1.DDC_AppendDataValuesTimestampComponents(m_Handle, year, month, day, hour, minute, second, milliSecond, 1));
        }
        public unsafe void AppendTimestampRange(uint* year, uint* month, uint* day, uint* hour, uint* minute, uint* second, double* milliSecond, uint AICount)
        {
            Helper.HandleError(Module1.DDC_AppendDataValuesTimestampComponents(m_Handle, year, month, day, hour, minute, second, milliSecond, AICount));
        }

        /// <summary>
        /// Without a start index DDC_SetDataValues is used. The indexed overload below uses
        /// DDC_ReplaceDataValues, which takes the start index before the buffer.
        /// </summary>
        public unsafe void SetValues(void* AINewValue, uint AICount)
        {
            Helper.HandleError(Module1.DDC_SetDataValues(m_Handle, AINewValue, AICount));
        }

        public unsafe void SetValues(void* AINewValue, uint AIStartIndex, uint AICount)
        {

            Helper.HandleError(Module1.DDC_ReplaceDataValues(m_Handle, AIStartIndex, AINewValue, AICount));
        }

        /// <summary>
        /// Replaces AICount timestamps starting at AIStartIndex; the seven component buffers are
        /// parallel, so entry k of each forms one timestamp.
        /// </summary>
        public unsafe void SetTimestamps(uint* year, uint* month, uint* day, uint* hour, uint* minute, uint* second, double* milliSecond, uint AIStartIndex, uint AICount)
        {
            Helper.HandleError(Module1.DDC_ReplaceDataValuesTimestampComponents(m_Handle, AIStartIndex, year, month, day, hour, minute, second, milliSecond, AICount));
        }

        public unsafe void SetTimestamps(uint* year, uint* month, uint* day, uint* hour, uint* minute, uint* second, double* milliSecond, uint AICount)
        {

            Helper.HandleError(Module1.DDC_SetDataValuesTimestampComponents(m_Handle, year, month, day, hour, minute, second, milliSecond, AICount));
        }
        /// <summary>
        /// Allocates an array of AICount elements whose type follows m_MyType, then has the
        /// four-argument GetValues fill it from file index AIStartIndex into slot 0 onward. For
        /// example, an int32 channel with AIStartIndex 10 and AICount 3 returns an Int32[3] holding
        /// entries 10, 11 and 12. A type without a case here leaves the array null, and null is
        /// returned without any read.
        /// </summary>
        public Array GetValues(uint AIStartIndex, uint AICount)
        {
            Array valueArray = null;
            valueArray = null;
            switch (m_MyType)
            {
                case DDCDataType.DDC_DataType_int16:
                    valueArray = new Int16[AICount];
                    break;
                case DDCDataType.DDC_DataType_int32:
                    valueArray = new Int32[AICount];
                    break;
                case DDCDataType.DDC_DataType_int8:
                    valueArray = new Byte[AICount];
                    break;
                case DDCDataType.DDC_DataType_float:
                    valueArray = new float[AICount];
                    break;
                case DDCDataType.DDC_DataType_double:
                    valueArray = new double[AICount];
                    break;
                case DDCDataType.DDC_DataType_Timestamp:
                    valueArray = new DateTime[AICount];
                    break;
            }
            if (valueArray != null)
            {
                // The overload takes its target by ref as Object, hence the local; the array
                // returned is the one allocated above.
                Object tempVar = valueArray;
                GetValues(ref tempVar, AIStartIndex, 0, AICount);
            }
            return valueArray;
        }

        /// <summary>
        /// Raw read: ARValues must have room for AICount elements of the channel's type. Unlike the
        /// SetValues calls, the start index and count come before the buffer here.
        /// </summary>
        public unsafe void GetValues(void* ARValues, uint AIStartIndex, uint AICount)
        {
            Helper.HandleError(Module1.DDC_GetDataValues(m_Handle, AIStartIndex, AICount, ARValues));
        }

        /// <summary>
        /// Reads one timestamp per pass through GetTimestamp, so file entry AIFileStartIndex + i
        /// lands in ARReturnValue[AIDestArrayStartIndex + i]. With AIFileStartIndex 10,
        /// AIDestArrayStartIndex 2 and AICount 3, entries 10 to 12 fill slots 2 to 4. The array
        /// must already hold AIDestArrayStartIndex + AICount elements, or indexing throws
        /// IndexOutOfRangeException; an AICount of 0 touches nothing.
        /// </summary>
        public void GetTimestamps(ref DateTime[] ARReturnValue, uint AIFileStartIndex, uint AIDestArrayStartIndex, uint AICount)
        {
            int i = 0;
            for (; i < AICount; i++)
            {
                GetTimestamp(ref ARReturnValue[i + (int)AIDestArrayStartIndex], AIFileStartIndex + ((uint)i));
            }
        }
        /// <summary>
        /// Component form of the read: every buffer, weekDay included, is filled by position for
        /// AICount entries.
        /// </summary>
        public unsafe void GetTimestamps(uint* year, uint* month, uint* day, uint* hour, uint* minute, uint* second, double* milliSecond, uint* weekDay, uint AIStartIndex, uint AICount)
        {
            Helper.HandleError(Module1.DDC_GetDataValuesTimestampComponents(m_Handle, AIStartIndex, AICount, year, month, day, hour, minute, second, milliSecond, weekDay));
        }

        /// <summary>
        /// Delegates to the ref overload and returns what that overload stored, or null if it
        /// stored nothing.
        /// </summary>
        public Object GetValue(uint AIIndex)
        {
            Object retval;
            Object retVal = null;
            GetValue(ref retVal, AIIndex);
            retval = retVal;
            return retval;
        }
        public NI_DDCDatatype GetDataType()
        {
            NI_DDCDatatype retval;
            retval = (NI_DDCDatatype)m_MyType;
            return retval;
        }
    }
}
