/*
 * The value types that cross the native boundary in IMeasurementDevice / IDevicePool: the native
 * device type, the AD input mode, the ICP (IEPE) type, and the native properties and settings
 * blocks, which the managed code only passes on as pointers.
 */
using System;

namespace Calnoren
{
    /// <summary>
    /// native device type, same numbers as MeasurementDeviceType
    /// </summary>
    internal enum eMEASUREMENT_DEVICE_TYPE
    {
        MULTICHOICE_ANY = -1,
        MULTICHOICE_USB_BASIC = 0,
        MULTICHOICE_PCI = 1,
        MULTICHOICE_USB = 2,
        MULTICHOICE_ETH = 3
    }

    /// <summary>
    /// AD input mode of ConfigCard
    /// </summary>
    internal enum eMeasureMode
    {
        SingleEnded = 0,
        Differential = 1
    }

    /// <summary>
    /// ICP (IEPE) type of an AD channel, same numbers as IEPEMode
    /// </summary>
    internal enum tICP_TYPE
    {
        DC_SE_ICP_OFF = 0,
        DC_DIFF_ICP_OFF = 1,
        AC_SE_ICP_OFF = 2,
        AC_SE_ICP_ON = 3
    }
}

namespace measurement
{
    /// <summary>
    /// native properties block of a device (only passed on by pointer)
    /// </summary>
    internal struct MeasurementDeviceProperties
    {
    }
}

namespace settings
{
    /// <summary>
    /// native settings block of a device (only passed on by pointer)
    /// </summary>
    internal struct cSettings
    {
    }
}
