/*
 * Declares eight wrapper classes. Four implement IDevicePool and four implement
 * IMeasurementDevice, each in a 32-bit and a 64-bit form, with and without the _Moni suffix. Every
 * wrapper is built from an opaque native pointer, which it keeps in _self. Callers choose the
 * variant that matches the native object and then use the wrapper through its interface.
 */
using System;
using Microsoft.VisualC;

namespace Calnoren
{
    internal partial class DevicePoolWrapper32 : global::Calnoren.IDevicePool
    {
        /// <summary>
        /// Holds the native device pool object this wrapper stands for. The constructor stores it
        /// exactly as passed, with no check for IntPtr.Zero.
        /// </summary>
        IntPtr _self;

        public DevicePoolWrapper32(IntPtr self)
        {
            this._self = self;
        }
    }
    internal partial class DevicePoolWrapper64 : global::Calnoren.IDevicePool
    {
        IntPtr _self;

        public DevicePoolWrapper64(IntPtr self)
        {
            this._self = self;
        }
    }
    internal partial class DevicePoolWrapper32_Moni : global::Calnoren.IDevicePool
    {
        IntPtr _self;

        public DevicePoolWrapper32_Moni(IntPtr self)
        {
            this._self = self;
        }
    }
    internal partial class DevicePoolWrapper64_Moni : global::Calnoren.IDevicePool
    {
        IntPtr _self;

        public DevicePoolWrapper64_Moni(IntPtr self)
        {
            this._self = self;
        }
    }
    internal partial class MaiComponentMeasureDeviceV7_32 : global::Calnoren.IMeasurementDevice
    {
        /// <summary>
        /// Holds the native measurement device object. As with the pool wrappers, it is stored
        /// exactly as passed, without validation.
        /// </summary>
        IntPtr _self;

        public MaiComponentMeasureDeviceV7_32(IntPtr self)
        {
            this._self = self;
        }
    }
    internal partial class MaiComponentMeasureDeviceV7_64 : global::Calnoren.IMeasurementDevice
    {
        IntPtr _self;

        public MaiComponentMeasureDeviceV7_64(IntPtr self)
        {
            this._self = self;
        }
    }
    internal partial class MaiComponentMeasureDeviceV7_32_Moni : global::Calnoren.IMeasurementDevice
    {
        IntPtr _self;

        public MaiComponentMeasureDeviceV7_32_Moni(IntPtr self)
        {
            this._self = self;
        }
    }
    internal partial class MaiComponentMeasureDeviceV7_64_Moni : global::Calnoren.IMeasurementDevice
    {
        IntPtr _self;

        /// <summary>
        /// Same pattern as the other seven wrappers: the given pointer is assigned to _self and
        /// nothing else happens.
        /// </summary>
        public MaiComponentMeasureDeviceV7_64_Moni(IntPtr self)
        {
            this._self = self;
        }
    }
}
