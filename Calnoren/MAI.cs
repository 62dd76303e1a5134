/*
 * Static entry point to the measurement devices. A static constructor loads the native library. A
 * device list that is created on demand backs the lookups by serial number or index, the serial
 * number listings, Devices, NumberOfDevices and the settings and properties passes. Other static
 * properties read and set the device pool's creation switches. Those lookups create the
 * MAIDeviceList and call MAIDeviceList.GetDevices on first use, so callers need no setup call.
 * Failures show up as exceptions or as null or -1 returns, and some paths also set a shared last
 * error number and text that GetLastError and GetErrorDescription read back.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.IO;
namespace Calnoren
{
    public partial class MAI : IDisposable
    {
        /// <summary>
        /// Shared device list, created on demand and null until the first accessor that needs it.
        /// While it is still null, GetDeviceCreationErrorMessages returns an empty list.
        /// </summary>
        private static MAIDeviceList m_Devicelist = null;
        private static IDevicePool m_ThePool;
        /// <summary>
        /// Set by the first getDevicePool(true) call, so later calls with true skip the pool's
        /// Init.
        /// </summary>
        private static bool m_bPoolBool;
        internal static bool m_bCreatePCIAsMemoryMapped = true;
        /// <summary>
        /// Last error number and text, shared by all callers. Failing lookups write them, and
        /// GetLastError and GetErrorDescription read them back.
        /// </summary>
        internal static int s_LastErrorNumber;
        internal static string s_LastErrorString = "unknown error";
        /// <summary>
        /// Defaults to the directory that holds this assembly. ResourceSearchPath can replace it.
        /// </summary>
        internal static string s_GPCISearchPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// Runs before the first use of any static member, so the native library is loaded before
        /// any device-pool or device-list access.
        /// </summary>
        static MAI()
        {
            loadMAILIB();
        }
        /// <summary>
        /// GC.KeepAlive keeps the native library object reachable up to this call, so it cannot be
        /// collected while Dispose is still running.
        /// </summary>
        private void KeepNativeLibraryAlive()
        {
            if (MAINative.g_mailibber != null)
            {
                GC.KeepAlive(MAINative.g_mailibber);
            }
        }
        /// <summary>
        /// Returns the shared pool, calling its Init only on the first request made with Init true.
        /// The creation-switch properties below pass false, so reading or setting a switch does not
        /// start initialization.
        /// </summary>
        internal static IDevicePool getDevicePool([MarshalAs(UnmanagedType.U1)] bool Init)
        {
            IDevicePool _Device_pool;
            if (Init && !m_bPoolBool)
            {
                m_bPoolBool = true;
                m_ThePool.Init();
            }
            _Device_pool = m_ThePool;
            return _Device_pool;
        }
        internal unsafe void* hDevPool;
        internal static string GetErrorDescription()
        {
            return s_LastErrorString;
        }
        public static int GetLastError()
        {
            return s_LastErrorNumber;
        }
        /// <summary>
        /// Reads the version of the assembly that contains this code. MAILibVersion returns the
        /// same value.
        /// </summary>
        public static string GetAssemblyVersion()
        {
            Assembly _assembly = null;
            string _version;
            _assembly = Assembly.GetExecutingAssembly();
            _version = _assembly.GetName().Version.ToString();
            return _version;
        }
        /// <summary>
        /// Version of the native library; it is packed in this assembly (MAINative) and comes with its version.
        /// </summary>
        public static string MAILibVersion
        {
            get
            {
                return GetAssemblyVersion();
            }
        }
        /// <summary>
        /// Returns the result of MAIDeviceList.GetDevices directly and does not create
        /// m_Devicelist.
        /// </summary>
        public static List<MAIDevice> GetDeviceList()
        {
            List<MAIDevice> _device_list;
            _device_list = MAIDeviceList.GetDevices();
            return _device_list;
        }
        public static List<string> GetDeviceCreationErrorMessages()
        {
            if (m_Devicelist == null)
            {
                return new List<string>();
            }
            else
            {
                List<string> _retvalue;
                _retvalue = MAIDeviceList.GetDeviceCreationErrorMessages();
                return _retvalue;
            }
        }
        /// <summary>
        /// Linear, case-sensitive search with string.Equals. A null or empty serial sets the error
        /// state and throws. An exception during the search, such as a device without Info, is
        /// caught, sets the error state and yields null. No match returns null without touching the
        /// error state.
        /// </summary>
        public static MAIDevice GetDeviceBySerialNumber(string AISerialNumber)
        {
            if (string.IsNullOrEmpty(AISerialNumber))
            {
                // The error state is set before throwing, so GetLastError still reports the
                // failure after the caller catches the exception.
                s_LastErrorNumber = unchecked((int)0xFFFFFC18);
                s_LastErrorString = MCErrorStrings.ToLocalizedString(s_LastErrorNumber);
                throw new System.ArgumentNullException("AISerialNumber");
            }
            if (m_Devicelist == null)
            {
                // On first use the list object is created and then the static GetDevices is
                // called. The same two steps recur in each accessor that creates the list on
                // demand.
                m_Devicelist = new MAIDeviceList();
                MAIDeviceList.GetDevices();
            }
            int i;
            try
            {
                for (i = 0; i < m_Devicelist.Count; i++)
                {
                    if (m_Devicelist[i].Info.SerialNumber.Equals(AISerialNumber))
                    {
                        return m_Devicelist[i];
                    }
                }
            }
            catch (Exception)
            {
                s_LastErrorNumber = unchecked((int)0xFFFFFC18);
                s_LastErrorString = MCErrorStrings.ToLocalizedString(s_LastErrorNumber);
                return null;
            }
            return null;
        }
        /// <summary>
        /// A negative index returns null without setting the error state. Any other value goes on,
        /// as uint, to the bounds-checked overload.
        /// </summary>
        public static MAIDevice GetDeviceByIndex(int AIDeviceIndex)
        {
            if (AIDeviceIndex < 0)
            {
                return null;
            }
            {
                return GetDeviceByIndex(unchecked((uint)AIDeviceIndex));
            }
        }
        public static MAIDevice GetDeviceByIndex(uint AIDeviceIndex)
        {
            if (m_Devicelist == null)
            {
                m_Devicelist = new MAIDeviceList();
                MAIDeviceList.GetDevices();
            }
            // Example: with 3 devices, index 3 fails here and sets the error state, while indexes
            // 0 to 2 pass.
            if (AIDeviceIndex >= unchecked((uint)m_Devicelist.Count))
            {
                s_LastErrorNumber = unchecked((int)0xFFFFFC18);
                s_LastErrorString = MCErrorStrings.ToLocalizedString(s_LastErrorNumber);
                return null;
            }
            return m_Devicelist[unchecked((int)AIDeviceIndex)];
        }
        public static List<string> GetSerialNumbersOfAllInstalledDevices()
        {
            int i;
            List<string> _list = null;
            _list = new List<string>();
            if (m_Devicelist == null)
            {
                m_Devicelist = new MAIDeviceList();
                MAIDeviceList.GetDevices();
            }
            // A device whose serial cannot be read is skipped, so the result can be shorter than
            // the device count.
            for (i = 0; i < m_Devicelist.Count; i++)
            {
                try
                {
                    _list.Add(m_Devicelist[i].Info.SerialNumber);
                }
                catch (Exception)
                {
                }
            }
            return _list;
        }
        public static List<string> GetSerialNumbersOfInstalledDevicesofType(MeasurementDeviceType AIType)
        {
            int i;
            List<string> _list = null;
            // MULTICHOICE_ANY matches every type, so it goes to the unfiltered listing.
            if (AIType == MeasurementDeviceType.MULTICHOICE_ANY)
            {
                return GetSerialNumbersOfAllInstalledDevices();
            }
            _list = new List<string>();
            if (m_Devicelist == null)
            {
                m_Devicelist = new MAIDeviceList();
                MAIDeviceList.GetDevices();
            }
            for (i = 0; i < m_Devicelist.Count; i++)
            {
                try
                {
                    if (m_Devicelist[i].DeviceType == AIType)
                    {
                        _list.Add(m_Devicelist[i].Info.SerialNumber);
                    }
                }
                catch (Exception)
                {
                }
            }
            return _list;
        }
        /// <summary>
        /// Works like GetDeviceBySerialNumber but returns the list position. It returns -1 both for
        /// no match and for an exception during the search, and its empty-serial check throws
        /// without setting the error state.
        /// </summary>
        public static int GetIndexOfDevice(string AISerialNumber)
        {
            if (string.IsNullOrEmpty(AISerialNumber))
            {
                throw new System.ArgumentNullException("AISerialNumber");
            }
            if (m_Devicelist == null)
            {
                m_Devicelist = new MAIDeviceList();
                MAIDeviceList.GetDevices();
            }
            int i;
            try
            {
                for (i = 0; i < m_Devicelist.Count; i++)
                {
                    if (m_Devicelist[i].Info.SerialNumber.Equals(AISerialNumber))
                    {
                        return i;
                    }
                }
            }
            catch (Exception)
            {
                return -1;
            }
            return -1;
        }
        /// <summary>
        /// Null entries and entries whose serial matches no device are skipped. An entry with a
        /// null or empty serial makes GetDeviceBySerialNumber throw, which ends the loop with the
        /// remaining entries unapplied.
        /// </summary>
        public static void ApplySetting(MAITransportClasses.MAISettings AISettings)
        {
            MAITransportClasses.MAISettingsDevice _device_setting = null;
            MAIDevice _mai_device = null;
            if (AISettings == null)
            {
                return;
            }
            foreach (MAITransportClasses.MAISettingsDevice tempLoopVar__device_setting in AISettings.Devices)
            {
                _device_setting = tempLoopVar__device_setting;
                if (_device_setting == null)
                {
                continue;
                    
                }
                _mai_device = GetDeviceBySerialNumber(_device_setting.SerialNumber);
                if (_mai_device != null)
                {
                    _mai_device.ApplySetting(_device_setting);
                }
            }
        }
        public static IOBitState IOBitState([MarshalAs(UnmanagedType.U1)] bool AIBoolState)
        {
            if (AIBoolState == true)
            {
                return Calnoren.IOBitState.High;
            }
            else
            {
                return Calnoren.IOBitState.Low;
            }
        }
        /// <summary>
        /// Creates the list on first read, like the lookups. After that, each read returns the
        /// stored m_Devicelist.
        /// </summary>
        public static MAIDeviceList Devices
        {
            get
            {
                if (m_Devicelist == null)
                {
                    m_Devicelist = new MAIDeviceList();
                    MAIDeviceList.GetDevices();
                }
                return m_Devicelist;
            }
        }
        public static uint NumberOfDevices
        {
            get
            {
                if (m_Devicelist == null)
                {
                    m_Devicelist = new MAIDeviceList();
                    MAIDeviceList.GetDevices();
                }
                // The count is cast to uint and is zero when no devices are listed.
                return unchecked((uint)m_Devicelist.Count);
            }
        }
        /// <summary>
        /// Builds a new properties object on every read, adding each device's Properties in list
        /// order.
        /// </summary>
        public static MAITransportClasses.MAIProperties Properties
        {
            get
            {
                int i;
                MAITransportClasses.MAIProperties _retValue = null;
                _retValue = new MAITransportClasses.MAIProperties();
                _retValue.AvailableDevices = new List<MAITransportClasses.MAIPropertiesDevice>();
                for (i = 0; i < Devices.Count; i++)
                {
                    _retValue.AvailableDevices.Add(Devices[i].Properties);
                }
                return _retValue;
            }
        }
        /// <summary>
        /// Setting this changes the shared path for all later readers. The value is stored without
        /// validation.
        /// </summary>
        public static string ResourceSearchPath
        {
            get
            {
                return s_GPCISearchPath;
            }
            set
            {
                s_GPCISearchPath = value;
            }
        }
        public static bool CreatePCIAsMemoryMapped
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bCreatePCIAsMemoryMapped;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_bCreatePCIAsMemoryMapped = value;
            }
        }
        public static bool CreateDevicesOfTypePCI
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // The pool reports each switch as an integer, and any nonzero value reads as true.
                // The same mapping holds for the other creation switches below.
                return (getDevicePool(false).GetCreatePCIDevices() == 0) ? (false) : (true);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                getDevicePool(false).SetCreatePCIDevices(value);
            }
        }
        public static bool CreateDevicesOfTypeUSBMC4
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (getDevicePool(false).GetCreateUSBDSPDevices() == 0) ? (false) : (true);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                getDevicePool(false).SetCreateUSBDSPDevices(value);
            }
        }
        public static bool CreateDevicesOfTypeUSBBasic
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (getDevicePool(false).GetCreateUSBBASICDevices() == 0) ? (false) : (true);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                getDevicePool(false).SetCreateUSBBASICDevices(value);
            }
        }
        public static bool CreateDevicesOfTypeETH
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (getDevicePool(false).GetCreateETHDevices() == 0) ? (false) : (true);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                getDevicePool(false).SetCreateETHDevices(value);
            }
        }
        public static bool ShowMessageBoxOnDeviceCreationError
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return (getDevicePool(false).GetShowMsgBoxOnCreateError() == 0) ? (false) : (true);
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                getDevicePool(false).SetShowMsgBoxOnCreateError(value);
            }
        }
        public MAI()
        {
        }
        /// <summary>
        /// Only the managed path does work here. A call with disposing false does nothing.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.KeepNativeLibraryAlive();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
