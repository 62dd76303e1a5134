/*
 * Names each channel value type with a fixed, non-consecutive integer code, so casting an
 * arbitrary int can yield an unnamed value.
 */
using System;

namespace NI_DDC_NET_DLL
{
    /// <summary>
    /// data type enumeration, defines the type of each channel defined as part of a group
    /// </summary>
    public enum NI_DDCDatatype
        {
            /// <summary>
            /// Explicit codes keep reordering members from changing values.
            /// </summary>
            Int16 = 2,             /*!< Int16 signed short */
            Int32 = 3,             /*!< Int32 long */
            UInt8 = 5,             /*!< Unsigned Int8*/
            Float = 9,             /*!< Float  32 bit floating point*/
            Double = 10,           /*!< Double 64 bit floating point*/
            String = 23,           /*!< String*/
            Timestamp = 30         /*!< Timestamp*/
        };
    
}
