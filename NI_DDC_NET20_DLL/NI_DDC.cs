/*
 * Defines the public data-type enum and static helpers shared by the wrapper. ErrorCodeToString
 * maps each native DDCError value to a fixed English sentence and sends anything it does not know
 * to a catch-all. The GetLast* getters expose seven static values held in Module1 under
 * year-to-millisecond names. None of these members keep per-instance state, so every caller in the
 * process sees the same results.
 */
using System;

namespace NI_DDC_NET20_DLL
{
    /// <summary>
    /// The values are explicit and not contiguous, so they are fixed by assignment, not by member
    /// order: reordering the members keeps every value, but editing a number changes what code
    /// using this enum sees.
    /// </summary>
    public enum NI_DDCDatatype
    {
        String = 23,
        Double = 10,
        Int32 = 3,
        Int16 = 2,
        Timestamp = 30,
        Float = 9,
        UInt8 = 5,
        DoubleFloat = Double,
        INT_32 = Int32,
        TimeStamp = Timestamp
    }

    /// <summary>
    /// Only static members are declared, so no instance is ever needed.
    /// </summary>
    public class NI_DDC
    {
        /// <summary>
        /// Converts a native error code to a message with a plain switch; every branch only assigns
        /// a string literal, so the method has no side effects and never throws, whatever value it
        /// gets.
        /// </summary>
        internal static String ErrorCodeToString(DDCError AICode)
        {
            String text;
            switch (AICode)
            {
                // The literal 0 needs no cast because zero converts implicitly to any enum type;
                // this is the code that yields No error.
                case 0:
                    {
                        text = "No error";
                        // Every braced block ends in break because C# does not allow control to
                        // fall through from one case into the next.
                        break;
                    }
                // The other labels are DDCError_E members cast to DDCError, so the match is on
                // numeric value across the two enums; if two members shared a value, the duplicate
                // label would stop compilation.
                case (DDCError)DDCError_E.DDCERR_ALLOCATION:
                    {
                        text = "The library could not allocate memory.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_ARGUMENT:
                    {
                        text = "An invalid argument was passed to the library.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_BAD_DATA_TYPE:
                    {
                        text = "An invalid data type was passed to the library.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_INTERNAL:
                    {
                        text = "An unexpected error occurred in the library.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_LOADING_USI_ENGINE:
                    {
                        text = "The USI engine could not be loaded.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_INVALID_FILE_HANDLE:
                    {
                        text = " An invalid file handle was passed to the library.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_INVALID_CHANNEL_GROUP_HANDLE:
                    {
                        text = "An invalid channel group handle was passed to the library.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_INVALID_CHANNEL_HANDLE:
                    {
                        text = "An invalid channel handle was passed to the library.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_FILE_NOT_EXIST:
                    {
                        text = "The file passed to the library does not exist.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_FILE_READ_ONLY:
                    {
                        text = " The file passed to the library is read only and cannot be modified.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_OPEN_STORAGE:
                    {
                        text = " The storage could not be opened.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_FILE_ALREADY_EXISTS:
                    {
                        text = " The file passed to the library already exists and cannot be created.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_PROPERTY_NOT_FOUND:
                    {
                        text = " The property passed to the library does not exist.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_NOPROPERTYVALUE:
                    {
                        text = "The property passed to the library does not have a value.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_VECTORPROPERTY:
                    {
                        text = " The value of the property passed to the library is an array and not a scalar.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_OBJ_TYPE_NOT_FOUND:
                    {
                        text = " The object type passed to the library does not exist.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_NOT_SUPPORTED:
                    {
                        text = " The current implementation does not support this operation.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_SAVE_FILE:
                    {
                        text = " The file could not be saved.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_TOO_MANY_POINTS:
                    {
                        text = " The request would exceed the maximum number of data values for a channel.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_INVALID_CHANNEL_NAME:
                    {
                        text = " An invalid channel name was passed to the library.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_DUPLICATE_CHANNEL:
                    {
                        text = " The channel group already contains a channel with this name.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_UNSUPPORTED_DATA_TYPE:
                    {
                        text = " The current implementation does not support this data type.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_PERMISSION_DENIED:
                    {
                        text = "File access denied.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_INVALID_TIME:
                    {
                        text = " The specified time value is invalid.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_TDMS_REPLACEMENT_NOT_SUPPORTED:
                    {
                        text = " The replace operation is not supported on data that has already been saved to a TDM Streaming file.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_PROPERTY_DATA_TYPE_MISMATCH:
                    {
                        text = " The data type of the property does not match the expected data type.";
                        break;
                    }
                case (DDCError)DDCError_E.DDCERR_CHANNEL_DATA_TYPE_MISMATCH:
                    {
                        text = "The data type of the channel does not match the expected data type.";
                        break;
                    }
                // Every code not listed, including values outside DDCError_E, lands here; a new
                // native code therefore reads as unknown error until a case for it is added above.
                default:
                    {
                        text = "unknown error";
                        break;
                    }
            }
            // Exactly one branch assigns text on every path, which is why the local can be
            // returned without an initial value.
            return text;
        }


        /// <summary>
        /// Creates a new file at AIFilePath as TDMS (AITDMS true; the stand-in library writes no
        /// other type) with the file properties name, description, title and author.
        /// </summary>
        public static unsafe NI_DDCFile CreateNIDDCFile(String AIFilePath, Boolean AITDMS, String AIName, String AIDescription, String AITitle, String AIAuthor)
        {
            NI_DDCFile file = new NI_DDCFile();
            int* handle;
            fixed (sbyte* path = Helper.ToAnsi(AIFilePath), type = Helper.ToAnsi(AITDMS ? "TDMS" : "TDM"), name = Helper.ToAnsi(AIName),
                   description = Helper.ToAnsi(AIDescription), title = Helper.ToAnsi(AITitle), author = Helper.ToAnsi(AIAuthor))
            {
                Helper.HandleError(Module1.DDC_CreateFile(path, type, name, description, title, author, &handle));
            }
            file.m_Handle = handle;
            file.m_bOpen = true;
            return file;
        }

        /// <summary>
        /// Each getter returns a static field of Module1 as it stands at call time. Because the
        /// field is static, any code that changes it between calls changes what every caller reads,
        /// and two calls can return values from different moments.
        /// </summary>
        public static UInt32 GetLastYear()
        {
            return Module1.LastYear;
        }
        public static UInt32 GetLastMonth()
        {
            return Module1.LastMonth;
        }
        public static UInt32 GetLastDay()
        {
            return Module1.LastDay;
        }
        public static UInt32 GetLastHour()
        {
            return Module1.LastHour;
        }
        public static UInt32 GetLastMinute()
        {
            return Module1.LastMinute;
        }
        public static UInt32 GetLastSecond()
        {
            return Module1.LastSecond;
        }
        /// <summary>
        /// Unlike the other getters, this one returns a double, so a value with a fractional part
        /// comes back unrounded; for example, 250.5 stays 250.5 instead of being cut to a whole
        /// number.
        /// </summary>
        public static double GetLastMilliSecond()
        {
            return Module1.LastMilliSecond;
        }

    }
}
