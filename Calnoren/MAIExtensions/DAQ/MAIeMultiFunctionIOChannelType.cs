namespace Calnoren.MAIExtensions.DAQ
{
    /// <summary>
    /// Channel types of a multi function IO stream segment, as DataSinkChannelInfo.Type carries them.
    /// </summary>
    internal enum MAIeMultiFunctionIOChannelType
    {
        dMAI_MFIO_TYPE_TTL = (int)MAIGlobalConstants.STREAM_SEGMENT_TYPE_TTL,
        dMAI_MFIO_TYPE_CT = (int)MAIGlobalConstants.STREAM_SEGMENT_TYPE_CT,
        dMAI_MFIO_TYPE_AD = (int)MAIGlobalConstants.STREAM_SEGMENT_TYPE_AD,
        dMAI_MFIO_TYPE_CT64 = (int)MAIGlobalConstants.STREAM_SEGMENT_TYPE_DINPUT_32BIT_COUNTER
    }
}
