using System;

namespace NI_DDC_NET20_DLL
{
    /// <summary>
    /// Shared property logic for groups and channels. Subclasses supply only the native calls bound
    /// to their own handle, and every abstract member returns the raw native status code.
    /// </summary>
    public abstract class NI_DDCProperties
    {
        protected abstract unsafe int DDCGetPropertyTimestampComponents(sbyte* property, uint* year, uint* month, uint* day, uint* hour, uint* minute, uint* second, double* milliSecond, uint* weekDay);
        protected abstract unsafe int DDCGetPropertyNameLengthFromIndex(uint index, uint* propertyNameLength);
        protected abstract unsafe int DDCGetPropertyNameFromIndex(uint index, sbyte* propertyName, uint propertyNameSize);
        protected abstract unsafe int DDCGetPropertyType(sbyte* property, DDCDataType* dataType);
        protected abstract unsafe int DDCSetPropertyString(sbyte* property, sbyte* value);
        protected abstract unsafe int DDCSetPropertyDouble(sbyte* property, double AIValue);
        protected abstract unsafe int DDCSetPropertyFloat(sbyte* property, float AIValue);
        protected abstract unsafe int DDCSetPropertyInt16(sbyte* property, Int16 AIValue);
        protected abstract unsafe int DDCSetPropertyInt32(sbyte* property, Int32 AIValue);
        protected abstract unsafe int DDCSetPropertyUInt8(sbyte* property, Byte AIValue);
        protected abstract unsafe int DDCSetPropertyTimestampComponents(sbyte* property, uint year, uint month, uint day, uint hour, uint minute, uint second, double milliSecond);
        protected abstract unsafe int DDCGetStringPropertyLength(sbyte* property, uint* length);
        protected abstract unsafe int DDCGetPropertyString(sbyte* property, sbyte* value, uint valueSize);
        protected abstract unsafe int DDCGetProperty(sbyte* property, void* value, uint valueSizeInBytes);
        protected abstract unsafe int DDCCreatePropertyString(sbyte* property, sbyte* value);
        protected abstract unsafe int DDCCreatePropertyDouble(sbyte* property, double AIValue);
        protected abstract unsafe int DDCCreatePropertyFloat(sbyte* property, float AIValue);
        protected abstract unsafe int DDCCreatePropertyInt16(sbyte* property, Int16 AIValue);
        protected abstract unsafe int DDCCreatePropertyInt32(sbyte* property, Int32 AIValue);
        protected abstract unsafe int DDCCreatePropertyUInt8(sbyte* property, Byte AIValue);
        protected abstract unsafe int DDCCreatePropertyTimestampComponents(sbyte* property, uint year, uint month, uint day, uint hour, uint minute, uint second, double milliSecond);
        protected abstract unsafe int DDCGetNumProperties(uint* numProperties);
        /// <summary>
        /// DateTime splits into calendar parts; only whole milliseconds are passed, so
        /// sub-millisecond ticks are dropped. For example, 12:00:00.0007 goes out as second 0,
        /// millisecond 0.
        /// </summary>
        protected unsafe int DDCSetPropertyTimestamp(sbyte* property, DateTime AITimestamp)
        {
            uint year = (uint)AITimestamp.Year;
            uint month = (uint)AITimestamp.Month;
            uint day = (uint)AITimestamp.Day;
            uint hour = (uint)AITimestamp.Hour;
            uint minute = (uint)AITimestamp.Minute;
            uint second = (uint)AITimestamp.Second;
            double milliSecond = AITimestamp.Millisecond;
            // Runs before the native call, so out-of-range parts are caught on the managed side.
            Helper.CheckTimestampValues(year, month, day, hour, minute, second, milliSecond);
            int retval = DDCSetPropertyTimestampComponents(property, year, month, day, hour, minute, second, milliSecond);
            return retval;
        }
        protected unsafe int DDCCreatePropertyTimestampComponentsFromDatetime(sbyte* property, DateTime AITimestamp)
        {
            uint year = (uint)AITimestamp.Year;
            uint month = (uint)AITimestamp.Month;
            uint day = (uint)AITimestamp.Day;
            uint hour = (uint)AITimestamp.Hour;
            uint minute = (uint)AITimestamp.Minute;
            uint second = (uint)AITimestamp.Second;
            double milliSecond = AITimestamp.Millisecond;
            Helper.CheckTimestampValues(year, month, day, hour, minute, second, milliSecond);
            int retval;
            // Creates the property and then sets it again with the same components. A nonzero
            // create status is returned at once and the set is skipped; otherwise the set's status
            // is what the caller sees.
            int ret = DDCCreatePropertyTimestampComponents(property, year, month, day, hour, minute, second, milliSecond);
            if (ret != 0)
            {
                retval = ret;
            }
            else
            {
                retval = DDCSetPropertyTimestampComponents(property, year, month, day, hour, minute, second, milliSecond);
            }
            return retval;
        }
    }
}
