using System;
using System.Collections;
using System.Collections.Generic;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Calnoren
{
    /// <summary>
    /// Handler for changes of the device list
    /// </summary>
    public delegate void DeviceListChangedEventHandler(object obj, EventArgs args);

    /// <summary>
    /// Iterator for MAIDevicelist
    /// </summary>
    public class MAIDeviceIterator : IEnumerator<MAIDevice>
    {
        private MAIDeviceList m_List;    // C# Referenz zum ListObjekt
        private int m_Index;             // Tag-Variable

        // Konstruktor  
        internal MAIDeviceIterator(MAIDeviceList AIDevlist)
        {
            m_List = AIDevlist;
            m_Index = -1;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {

            }
            else
            {
                //Nothing to clean up
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool MoveNext()
        {
            m_Index++;
            if (m_Index >= m_List.Count)
            {
                return false;
            }
            return true;
        }

        MAIDevice IEnumerator<MAIDevice>.Current
        {
            get { return m_List[m_Index]; }
        }

        public object Current
        {
            get { return ((IEnumerator<MAIDevice>)this).Current; }
        }

        public virtual void Reset()
        {
            m_Index = -1;
        }
    }

    /// <summary>
    /// List of all connected Devices. An Instance of this List can be acessed with "MAI.DeviceList", only created one time and synchronized with the device pool.
    /// </summary>
    public partial class MAIDeviceList : IEnumerable<MAIDevice>, IDisposable
    {
        /// <summary>
        /// Internal List of Devices. (Do not modify directly! use the "MAI.DeviceList" instance)
        /// </summary>
        internal static List<MAIDevice> m_InternalDevicelist = null;
        private static readonly object m_ListLock = new object();
        /// <summary>
        /// Object to watch USB events (Insertion, Removal). Can be automatically activated by calling MAI.AttachUSBWatcher() and disabled by MAI.DetachUSBWatcher()
        /// </summary>
        internal ManagementEventWatcher m_mewWatcher = null;

        /// <summary>
        /// Instance that receives the USB events and raises the Changed event.
        /// </summary>
        internal static MAIDeviceList m_Singleton;

        /// <summary>
        /// Event to be fired when the device list is built or changed.
        /// </summary>
        public event DeviceListChangedEventHandler Changed;

        private WqlEventQuery m_weqQuery = null;
        private EventArrivedEventHandler m_eaeHandler = null;
        private Boolean m_Destroyed = false;

        /// <summary>
        /// DevicePool instance. Used internalized. THE DEVICE POOL IS THE SOURCE OF MAIDEVICE!
        /// </summary>
        internal IDevicePool m_devPool = null;

        /// <summary>
        /// Integrates a given List to the main class list ( m_InternalDevicelist )
        /// </summary>
        /// <see cref="m_InternalDevicelist"/>
        /// <param name="AINewList">List to be integrated to the main class list ( m_InternalDevicelist )</param>
        /// <returns>true if the list has been changed, else if no updates are done</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        private static bool IntegrateLists(List<MAIDevice> AINewList)
        {
            MAIDevice inneritemalt, newitem, itemToRem;
            List<MAIDevice> toBeRemoved = null;

            inneritemalt = newitem = itemToRem = null;
            lock (m_ListLock)
            { /* locals */
                Boolean found, listCHNG;
                
                listCHNG = false;
                toBeRemoved = new List<MAIDevice>();
                /* mark removed devices */
                {
                    MAIDevice item1, item2 = null;
                    List<MAIDevice>.Enumerator tmpEnvis = MAIDeviceList.m_InternalDevicelist.GetEnumerator();
                    while (tmpEnvis.MoveNext()) {
                        item1 = tmpEnvis.Current;
                        found = false;
                        itemToRem = null;
                        {
                            List<MAIDevice>.Enumerator tmpEnvis2 = AINewList.GetEnumerator();
                            while (tmpEnvis2.MoveNext()) {
                                item2 = tmpEnvis2.Current;
                                {
                                    if (item1.Info.SerialNumber == item2.Info.SerialNumber)
                                    {
                                        found = true;
                                        item1.m_nUnmanagedDevicePoolInstanceHandle = item2.m_nUnmanagedDevicePoolInstanceHandle;
                                        itemToRem = item2;
                                        break;
                                    }
                                }
                            }
                        }
                        if (!found)
                        {
                            toBeRemoved.Add(item1);
                        } else {
                            AINewList.Remove(itemToRem);
                        }
                    }
                }

                {
                    List<MAIDevice>.Enumerator tmpEnvis = toBeRemoved.GetEnumerator();
                    while (tmpEnvis.MoveNext()) {
                        inneritemalt = tmpEnvis.Current;
                        MAIDeviceList.m_InternalDevicelist.Remove(inneritemalt);
                        listCHNG = true;
                    }
                }

                {
                    List<MAIDevice>.Enumerator tmpEnvis = AINewList.GetEnumerator();
                    while (tmpEnvis.MoveNext()) {
                        newitem = tmpEnvis.Current;
                        MAIDeviceList.m_InternalDevicelist.Add(newitem);
                        listCHNG = true;
                    }
                }

                return listCHNG;
            }
        }

        private void DestroyIfStillAlive()
        {
            if (m_Destroyed)
            {
                return;
            }

            /* first of all, remove all event handlers */
            DetachUSBWatcher();

            /* cleanup the list, but only if needed */
            try
            {
                /* first of all, cleanup the device pool */
                {
                    IDevicePool tmpPool = MAI.getDevicePool(true);
                    tmpPool.Term();
                }
            }
            catch (Exception tmp_e) { }
            try
            {
                MAIDeviceList.m_InternalDevicelist.Clear();
            }
            catch (Exception tmp_e) { }

            m_Destroyed = true;
        }

        /// <summary>
        /// Gets the Singleton instance of the List, which never changes during the live span of the DLL. Created automatically whenever evouked.
        /// </summary>
        /// <returns>Device list instance containing all data gathered from the Device Pool and the managed representation of the device.</returns>
        internal static List<MAIDevice> GetDevices()
        {
            List<MAIDevice> tmpFetchedDeviceList = null;

            tmpFetchedDeviceList = GetUnmanagedDevices();
            if (MAIDeviceList.m_InternalDevicelist == null)
            {
                MAIDeviceList.m_InternalDevicelist = tmpFetchedDeviceList;
            }
            else
            {
                IntegrateLists(tmpFetchedDeviceList);
            }

            return MAIDeviceList.m_InternalDevicelist;
        }

        /// <summary>
        /// Event Handler that is evouked whenever a USB event occurs from outside of the application.
        /// This should refetch all devices in time (with an occurrence of an USB event) that have been
        /// inserted or removed applied to the application.
        /// For performance reasons, this event is not fired if an actual reinitialization has been called
        /// from the application itself (maybe update this in the future).
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">unused</param>
        internal static void OnUSBEventArrived(object sender, EventArrivedEventArgs e)
        {
            List<MAIDevice> tmpFetchedDeviceList = null;

            {
                IDevicePool tmpPool = MAI.getDevicePool(true);
                tmpPool.Init();
                {
                    tmpFetchedDeviceList = GetUnmanagedDevices();
                    {
                        Boolean gotDifferences = IntegrateLists(tmpFetchedDeviceList);
                        if (gotDifferences == false)
                        {
                            /* no USB event has been posted to this application created from differently instantiated apps with own pools. */
                            return;
                        }
                        else
                        {
                            MAIDeviceList.m_Singleton.raise_Changed(sender, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        internal MAIDeviceList()
        {
            this.m_mewWatcher = null;

            /* fetch device list */

            GetDevices();
            m_Destroyed = false;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DestroyIfStillAlive();
            }
            else
            {
                DestroyIfStillAlive();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Attaches to device insert and remove events (Universal Serial Bus, USB)
        /// </summary>
        public void AttachUSBWatcher()
        {
            if (m_mewWatcher != null) return;
            
            m_weqQuery = new WqlEventQuery("__InstanceOperationEvent", "TargetInstance ISA 'Win32_USBControllerDevice'");

            TimeSpan ts = new TimeSpan(0, 0, 3);
            m_weqQuery.WithinInterval = ts;

            ManagementScope msScope = new ManagementScope(@"root\CIMV2");
            msScope.Options.EnablePrivileges = true;

            m_mewWatcher = new ManagementEventWatcher(msScope, m_weqQuery);
            
            m_eaeHandler = OnUSBEventArrived;
            m_mewWatcher.EventArrived += m_eaeHandler;

            /* start watching immediatly */
            m_mewWatcher.Start();

            m_Singleton = this;
        }

        /// <summary>
        /// Detaches from device insert and remove events (Universal Serial Bus, USB)
        /// </summary>
        public void DetachUSBWatcher()
        {
            if (m_mewWatcher == null) return;

            try
            {
                m_mewWatcher.Stop();
                m_mewWatcher.EventArrived -= m_eaeHandler;
            }
            catch (Exception tmp_e) { }

            try
            {
                IDisposable disposableFoo;
                disposableFoo = m_mewWatcher;
                if
                 (
                  disposableFoo != null
                 )
                {
                    disposableFoo.Dispose();
                }
            }
            catch (Exception tmp_e) { }

            try
            {
                IDisposable disposableFoo;
                disposableFoo = (object)m_weqQuery as IDisposable;
                if
                 (
                  disposableFoo != null
                 )
                {
                    disposableFoo.Dispose();
                }
            }
            catch (Exception tmp_e) { }

            m_mewWatcher = null;
        }

        /// <summary>
        /// Connects Remote devices (if there are any in the network). Multicasts a discover package via UDP that all reachable (remote CPU powered) 
        /// MAI units will answer with a reply, typically containing some header information. A call to ConnectRemoteDevices() will automatically connect to any replying MAI device.
        /// </summary>
        /// <returns>Number of reachable Remote Devices</returns>
        public UInt32 ConnectRemoteDevices()
        {
            UInt32 numCount;

            /* create a "push button" for a connection to any remote device */
            numCount = (UInt32)MAI.getDevicePool(true).RemoteDevicesSearchAndConnectAll(100, 42000, 42000, -1);
            if (numCount > 0)
            {
                /* when we got some devices, the "device list" has to be updated */
                GetDevices();
            }
            return numCount;
        }

        /// <summary>
        /// Gets the number of devices in the device pool filtered by List/MeasurementDeviceType
        /// </summary>
        /// <param name="t">Type of device to be counted</param>
        /// <returns>the number of devices filtered by type in the device pool</returns>
        [SpecialName]
        public int get_Count(MeasurementDeviceType t)
        {
            int num1;
            MAIDevice mai = null;

            if (m_InternalDevicelist == null)
            {
                return 0;
            }

            num1 = 0;
            {
                List<MAIDevice>.Enumerator tmpEnvis = m_InternalDevicelist.GetEnumerator();
                while (tmpEnvis.MoveNext()) {
                    mai = tmpEnvis.Current;
                    if (mai.DeviceType == t)
                    {
                        num1++;
                    }
                }
            }

            return num1;
        }

        public int Count
        {
            get
            {
                if (m_InternalDevicelist == null)
                {
                    return 0;
                }
                return m_InternalDevicelist.Count;
            }
        }

        [SpecialName]
        protected void raise_Changed(object value0, EventArgs value1)
        {
            DeviceListChangedEventHandler objA = null;
            objA = Changed;
            if (!object.Equals(objA, null))
            {
                objA.Invoke(value0, value1);
            }
        }
        
        IEnumerator<MAIDevice> IEnumerable<MAIDevice>.GetEnumerator()
        {
            return GetEnumerator_Generic();
        }

        public IEnumerator GetEnumerator()
        {
            return GetEnumerator_Generic();
        }

        public virtual IEnumerator<MAIDevice> GetEnumerator_Generic()
        {
            IEnumerator<MAIDevice> ienum;

            ienum = new MAIDeviceIterator(this);

            return ienum;
        }

        /// <summary>
        /// Gets the instance of MAIDevice by a specific device instance number along with filtered by device type
        /// </summary>
        /// <param name="type">filtered by device type</param>
        /// <param name="n">device instance number to fetch from the poll</param>
        /// <returns>the instance of MAIDevice</returns>
        /// <exception cref="ArgumentOutOfRangeException">thrown when the requested instance of the device cannot be found in the list</exception>
        public MAIDevice this[MeasurementDeviceType type, int n]
        {
            get
            {
                int m = 0;
                MAIDevice mai = null;

                if (type == MeasurementDeviceType.MULTICHOICE_ANY)
                {
                    return this[n];
                }

                {
                    List<MAIDevice>.Enumerator tmpEnvis = m_InternalDevicelist.GetEnumerator();
                    while (tmpEnvis.MoveNext()) {
                        mai = tmpEnvis.Current;

                        if (mai.DeviceType == type)
                        {
                            if (m == n)
                            {
                                return mai;
                            }
                            else
                            {
                                m++;
                            }
                        }
                    }
                }

                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Gets a MAIDevice Instance by serial number, if present in the device list/device pool
        /// </summary>
        /// <param name="serial">serial number of the device</param>
        /// <returns>Instance of the MAIDevice</returns>
        public MAIDevice this[string serial]
        {
            get
            {
                MAIDevice d;

                {
                    List<MAIDevice>.Enumerator tmpEnvis = m_InternalDevicelist.GetEnumerator();
                    while (tmpEnvis.MoveNext()) {
                        d = tmpEnvis.Current;
                        if (d.Info.SerialNumber.Equals(serial, StringComparison.OrdinalIgnoreCase))
                        {
                            return d;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets a MAIDevice Instance by instance number
        /// </summary>
        /// <param name="n">device instance number to fetch from the poll</param>
        /// <returns>Instance of the MAIDevice</returns>
        public MAIDevice this[int n]
        {
            get
            {
                return MAIDeviceList.m_InternalDevicelist[n];
            }
        }
    }
}
