/*
 * Holds the typed property logic shared by channels and channel groups. The public AddProperty and
 * GetPropertyValue pin the property name as an ANSI buffer, choose an abstract DDC hook by type,
 * and pass the resulting status codes to Helper.HandleError. Subclasses supply the hooks, each
 * bound to its own handle, so the same logic serves both. The two protected timestamp helpers
 * split a DateTime into parts, check them with Helper.CheckTimestampValues and call the component
 * hooks. GetPropertyValue also writes the parts of any timestamp it reads into static Module1
 * fields, which every object shares.
 */
using System;

namespace NI_DDC_NET20_DLL
{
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
        /// Splits AITimestamp into whole components. Millisecond is an integer from 0 to 999, so
        /// ticks below a millisecond are dropped; for example, a time of 12:34:56.7891 sends 12,
        /// 34, 56 and 789.0. The DateTime's Kind is never looked at.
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
            Helper.CheckTimestampValues(year, month, day, hour, minute, second, milliSecond);
            int retval = DDCSetPropertyTimestampComponents(property, year, month, day, hour, minute, second, milliSecond);
            return retval;
        }
        /// <summary>
        /// Creates the property and, only when creation returns 0, sets the same components on it.
        /// A nonzero create code is returned without the set being tried; otherwise the set's code
        /// is returned.
        /// </summary>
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

        /// <summary>
        /// Gives the object the property AIName of type AIType with AIValue, converted to that type
        /// (a DateTime for timestamps); a property of that name and type is overwritten.
        /// </summary>
        public unsafe void AddProperty(String AIName, NI_DDCDatatype AIType, Object AIValue)
        {
            int retval;
            // The name stays pinned for the whole switch, and the status code is handled after the
            // block, once pinning has ended.
            fixed (sbyte* property = Helper.ToAnsi(AIName))
            {
                switch (AIType)
                {
                    case NI_DDCDatatype.String:
                        fixed (sbyte* value = Helper.ToAnsi(Convert.ToString(AIValue)))
                        {
                            retval = DDCCreatePropertyString(property, value);
                        }
                        break;
                    case NI_DDCDatatype.Double:
                        // Convert.To* accepts other numeric types and numeric strings, so an Int32
                        // 7 or the string "7" both give 7, and null gives 0. A value that does not
                        // fit throws, as 300 does for the Byte case.
                        retval = DDCCreatePropertyDouble(property, Convert.ToDouble(AIValue));
                        break;
                    case NI_DDCDatatype.Float:
                        retval = DDCCreatePropertyFloat(property, Convert.ToSingle(AIValue));
                        break;
                    case NI_DDCDatatype.Int16:
                        retval = DDCCreatePropertyInt16(property, Convert.ToInt16(AIValue));
                        break;
                    case NI_DDCDatatype.Int32:
                        retval = DDCCreatePropertyInt32(property, Convert.ToInt32(AIValue));
                        break;
                    case NI_DDCDatatype.UInt8:
                        retval = DDCCreatePropertyUInt8(property, Convert.ToByte(AIValue));
                        break;
                    case NI_DDCDatatype.Timestamp:
                        // Timestamps must arrive as a boxed DateTime: any other type throws
                        // InvalidCastException and null throws NullReferenceException, both before
                        // any hook is called.
                        retval = DDCCreatePropertyTimestampComponentsFromDatetime(property, (DateTime)AIValue);
                        break;
                    default:
                        // An unlisted type produces DDCERR_BAD_DATA_TYPE, which goes through the
                        // same HandleError path as a failed hook.
                        retval = (int)DDCError_E.DDCERR_BAD_DATA_TYPE;
                        break;
                }
            }
            Helper.HandleError(retval);
        }

        /// <summary>
        /// The value of the property AIName as String, Double, Single, Int16, Int32, Byte or
        /// DateTime; a timestamp's parts are also kept for NI_DDC.GetLast*. A property the object
        /// does not have throws the wrapper's error for DDCERR_PROPERTY_NOT_FOUND.
        /// </summary>
        public unsafe Object GetPropertyValue(String AIName)
        {
            fixed (sbyte* property = Helper.ToAnsi(AIName))
            {
                DDCDataType type;
                // The stored type is read first; it decides how the value is fetched and which
                // .NET type is returned.
                Helper.HandleError(DDCGetPropertyType(property, &type));
                switch (type)
                {
                    case DDCDataType.DDC_String:
                        uint length;
                        Helper.HandleError(DDCGetStringPropertyLength(property, &length));
                        // One extra byte for the terminator: a length of 5 allocates 6 bytes and
                        // asks for 6, and FromAnsi is given the 5 text bytes.
                        sbyte* text = stackalloc sbyte[(int)length + 1];
                        Helper.HandleError(DDCGetPropertyString(property, text, length + 1));
                        return Helper.FromAnsi(text, length);
                    case DDCDataType.DDC_Timestamp:
                        uint year, month, day, hour, minute, second, weekDay;
                        double milliSecond;
                        Helper.HandleError(DDCGetPropertyTimestampComponents(property, &year, &month, &day, &hour, &minute, &second, &milliSecond, &weekDay));
                        // The statics keep the raw parts, including fractional milliseconds; each
                        // timestamp read overwrites them.
                        Module1.LastYear = year;
                        Module1.LastMonth = month;
                        Module1.LastDay = day;
                        Module1.LastHour = hour;
                        Module1.LastMinute = minute;
                        Module1.LastSecond = second;
                        Module1.LastMilliSecond = milliSecond;
                        // Built from whole seconds with the milliseconds added afterwards. Parts
                        // the DateTime constructor rejects make it throw
                        // ArgumentOutOfRangeException, after the statics above have already been
                        // updated.
                        return new DateTime((int)year, (int)month, (int)day, (int)hour, (int)minute, (int)second).AddMilliseconds(milliSecond);
                    default:
                        // Eight bytes is the size of a double, the widest numeric type AddProperty
                        // creates, so this one buffer serves all of them; Module1.GetTypeSize sets
                        // how many bytes are requested.
                        byte* value = stackalloc byte[8];
                        Helper.HandleError(DDCGetProperty(property, value, (uint)Module1.GetTypeSize(type)));
                        return Module1.GetPropertyValue(type, value);
                }
            }
        }
    }
}
