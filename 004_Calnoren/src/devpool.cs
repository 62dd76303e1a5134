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
    internal partial class MeasurementDeviceWrapperA : global::Calnoren.IMeasurementDevice
    {
        IntPtr _self;

        public MeasurementDeviceWrapperA(IntPtr self)
        {
            this._self = self;
        }
    }
    internal partial class MeasurementDeviceWrapperB : global::Calnoren.IMeasurementDevice
    {
        IntPtr _self;

        public MeasurementDeviceWrapperB(IntPtr self)
        {
            this._self = self;
        }
    }
    internal partial class MeasurementDeviceWrapperC : global::Calnoren.IMeasurementDevice
    {
        IntPtr _self;

        public MeasurementDeviceWrapperC(IntPtr self)
        {
            this._self = self;
        }
    }
    internal partial class MeasurementDeviceWrapperD : global::Calnoren.IMeasurementDevice
    {
        IntPtr _self;

        public MeasurementDeviceWrapperD(IntPtr self)
        {
            this._self = self;
        }
    }
}
