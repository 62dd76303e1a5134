using System;
using Microsoft.VisualC;

namespace Calnoren
{
    internal partial class DevicePoolWrapperA : global::Calnoren.IDevicePool
    {
        IntPtr _self;

        public DevicePoolWrapperA(IntPtr self)
        {
            this._self = self;
        }
    }
    internal partial class DevicePoolWrapperB : global::Calnoren.IDevicePool
    {
        IntPtr _self;

        public DevicePoolWrapperB(IntPtr self)
        {
            this._self = self;
        }
    }
    internal partial class DevicePoolWrapperC : global::Calnoren.IDevicePool
    {
        IntPtr _self;

        public DevicePoolWrapperC(IntPtr self)
        {
            this._self = self;
        }
    }
    internal partial class DevicePoolWrapperD : global::Calnoren.IDevicePool
    {
        IntPtr _self;

        public DevicePoolWrapperD(IntPtr self)
        {
            this._self = self;
        }
    }
    internal partial class MaiComponentMeasureDeviceV7_32 : global::Calnoren.IMeasurementDevice
    {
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

        public MaiComponentMeasureDeviceV7_64_Moni(IntPtr self)
        {
            this._self = self;
        }
    }
}
