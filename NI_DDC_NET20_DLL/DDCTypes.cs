/*
 * The native library's type and error codes. The values are the library's own (DDCDataType's match
 * NI_DDCDatatype, which GetDataType casts to); DDC_DataType_* name the same codes under the names
 * the channel and group classes use.
 */
namespace NI_DDC_NET20_DLL
{
    public enum DDCDataType
    {
        DDC_UInt8 = 5,
        DDC_Int16 = 2,
        DDC_Int32 = 3,
        DDC_Float = 9,
        DDC_Double = 10,
        DDC_String = 23,
        DDC_Timestamp = 30,
        DDC_DataType_int8 = DDC_UInt8,
        DDC_DataType_int16 = DDC_Int16,
        DDC_DataType_int32 = DDC_Int32,
        DDC_DataType_float = DDC_Float,
        DDC_DataType_double = DDC_Double,
        DDC_DataType_Fixed_char = DDC_String,
        DDC_DataType_Timestamp = DDC_Timestamp
    }

    public enum DDCError
    {
        DDC_NoError = 0
    }

    /// <summary>
    /// Error codes returned by the native calls; 0 (DDCError.DDC_NoError) is success.
    /// </summary>
    public enum DDCError_E
    {
        DDCERR_ALLOCATION = -1,
        DDCERR_ARGUMENT = -2,
        DDCERR_BAD_DATA_TYPE = -3,
        DDCERR_INTERNAL = -4,
        DDCERR_LOADING_USI_ENGINE = -5,
        DDCERR_INVALID_FILE_HANDLE = -6,
        DDCERR_INVALID_CHANNEL_GROUP_HANDLE = -7,
        DDCERR_INVALID_CHANNEL_HANDLE = -8,
        DDCERR_FILE_NOT_EXIST = -9,
        DDCERR_FILE_READ_ONLY = -10,
        DDCERR_OPEN_STORAGE = -11,
        DDCERR_FILE_ALREADY_EXISTS = -12,
        DDCERR_PROPERTY_NOT_FOUND = -13,
        DDCERR_NOPROPERTYVALUE = -14,
        DDCERR_VECTORPROPERTY = -15,
        DDCERR_OBJ_TYPE_NOT_FOUND = -16,
        DDCERR_NOT_SUPPORTED = -17,
        DDCERR_SAVE_FILE = -18,
        DDCERR_TOO_MANY_POINTS = -19,
        DDCERR_INVALID_CHANNEL_NAME = -20,
        DDCERR_DUPLICATE_CHANNEL = -21,
        DDCERR_UNSUPPORTED_DATA_TYPE = -22,
        DDCERR_PERMISSION_DENIED = -23,
        DDCERR_INVALID_TIME = -24,
        DDCERR_TDMS_REPLACEMENT_NOT_SUPPORTED = -25,
        DDCERR_PROPERTY_DATA_TYPE_MISMATCH = -26,
        DDCERR_CHANNEL_DATA_TYPE_MISMATCH = -27
    }
}
