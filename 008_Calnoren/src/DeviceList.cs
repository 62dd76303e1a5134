using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;


using System.Management;

using System.Collections;


namespace Calnoren
{
    /// <summary>
    /// Handler for the changed event of the device list.
    /// </summary>
    public delegate void DeviceListChangedEventHandler(object obj, EventArgs args);

    /// <summary>
    /// Iterator over all devices of a MAIDeviceList.
    /// </summary>
    public class MAIDeviceIterator : IEnumerator<MAIDevice>
    {
        private MAIDeviceList m_List;
        private int m_Index;

        internal MAIDeviceIterator(MAIDeviceList AIDevlist)
        {
            m_List = AIDevlist;
            m_Index = -1;
        }

        public virtual bool MoveNext()
        {
            m_Index = m_Index + 1;
            return m_Index < m_List.Count;
        }

        MAIDevice IEnumerator<MAIDevice>.Current
        {
            get
            {
                return m_List[m_Index];
            }
        }

        public object Current
        {
            get
            {
                return ((IEnumerator<MAIDevice>)this).Current;
            }
        }

        public virtual void Reset()
        {
            m_Index = -1;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Is a list of listable devices.
    /// Automatically updates after a change on the system has been done,
    /// thanks to the events associated
    /// </summary>
	public partial class MAIDeviceList : IEnumerable<MAIDevice>, IDisposable
	{
        const int DefaultUIDPort = 42000; //!< constant
        const int DefaultTCPPort = 42000; //!< constant
       
        // when program closes:  
        // MAIDevicePool.Term() und alle frei geben
        internal ManagementEventWatcher m_mewWatcher = null;
        private WqlEventQuery m_weqQuery;

        private bool m_Destroyed = false;

        internal IDevicePool m_devPool = null;     //!< underlying device pool


        // ------------------------------------
        //
        // ------------------------------------
        internal static void OnUSBEventArrived( object sender, EventArrivedEventArgs e)
        {

            MAI.getDevicePool(true).Init();

            bool bHaveChanged;

            List<MAIDevice> NewList = GetUnmanagedDevices();
            bHaveChanged = IntegrateLists( NewList );
            if (bHaveChanged)
            {
                m_Singleton.raise_Changed(sender, EventArgs.Empty);
            }
        }

        // ------------------------------------
        //
        // ------------------------------------
        internal static MAIDeviceList m_Singleton = null; 

        private EventArrivedEventHandler m_eaeHandler;



		/// <summary>
		/// Constructor. Create instance of MAIDevicelist and initialize 
		/// internal MAI device list.
		/// </summary>
		internal MAIDeviceList()
        {
            m_mewWatcher = null;
            m_InternalDevicelist = MAIDeviceList.GetUnmanagedDevices();
            m_Destroyed = false;
        }



        // ----------------------------------
        // Intergrate an new list of deivices into our List and take
        // all the addresses of the drivers from that I have got before
        // ==> This is to integrate a list, where count oroder and addresses
        // are all different
        // ----------------------------------
        private static bool IntegrateLists(List<MAIDevice> AINewList )
        {
            bool bListHasChanged = false;
            MAIDevice xold;
            MAIDevice xnew;
            MAIDevice xneuTemp;

            bool bAlreadyInList;
                // first remove all deivces that are not in the connected list anymore
            List<MAIDevice> toBeRemoved = new List<MAIDevice>();
            foreach (MAIDevice dx_old in m_InternalDevicelist)
            {
                bAlreadyInList = false;
                xold = dx_old;
                xneuTemp = null;

                foreach (MAIDevice dx_new in AINewList)
                {
                    xnew = dx_new;
                    if (xold.Info.SerialNumber == xnew.Info.SerialNumber)
                    {
                        bAlreadyInList = true; // die is in der Liste muss aber den KOntruktor-Pointer updaten
                        xold.m_nUnmanagedDevicePoolInstanceHandle = xnew.m_nUnmanagedDevicePoolInstanceHandle; // update ctor-handle
                        xneuTemp = xnew;
                        break;
                    }
                } // foreach xnew

                if (!bAlreadyInList)
                {
                    toBeRemoved.Add(xold); // this online is disconnected
                }
                else
                {
                    AINewList.Remove(xneuTemp); // remove it, it is already in list
                }
            } // foreach xold

            // ---------------------------------------
            // Remove all devices that are not in AINewlist
            // ---------------------------------------
            foreach ( MAIDevice dx_readyToRemove in toBeRemoved)
            {
                m_InternalDevicelist.Remove(dx_readyToRemove);
                bListHasChanged = true;
            }

            // ---------------------------------------
            // Append new Devices
            // ---------------------------------------
            foreach (MAIDevice dx in AINewList)
            {
                m_InternalDevicelist.Add(dx); //neue Devices hinzufügen
                bListHasChanged = true;
            }
            return bListHasChanged;
        }
       

        // ----------------------------------------------
        // destroy measurment channel
        // ----------------------------------------------
        private void DestroyIfStillAlive()
        {
            if (m_Destroyed) return;
            DetachUSBWatcher();

            try
            {
                MAI.getDevicePool(true).Term();
            }
            catch (Exception e) { }
            try
            {
                m_InternalDevicelist.Clear();
            }
            catch (Exception e) { }           
            m_Destroyed = true;           
        }

        // ----------------------------------------------
        // destroy always on destroy
        // ----------------------------------------------
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // ----------------------------------------------
        // destroy on dispose and on finalize
        // ----------------------------------------------
        protected virtual void Dispose(bool disposing)
        {
            DestroyIfStillAlive();
        }

        // ----------------------------------------------
        // destroy always on finalze
        // ----------------------------------------------
        ~MAIDeviceList()
        {
            Dispose(false);
        }


        // ------------------------------------
        // Combine changed event
        // ------------------------------------
        public event DeviceListChangedEventHandler Changed;

		// ------------------------------------
		// Raise changed event
		// ------------------------------------
		protected void raise_Changed(object value0, EventArgs value1)
		{
			Changed?.Invoke(value0, value1);
		}



		/// <summary>
		/// Attach the USB watcher to the device list. After this,
		/// the Changed event will be raised in case the USB connections 
		/// change or devices are moved or added.
		/// </summary>
		public void AttachUSBWatcher()
        {
            if (m_mewWatcher != null) return;

            // USB Watcher for devices
            m_weqQuery = new WqlEventQuery("__InstanceOperationEvent", "TargetInstance ISA 'Win32_USBControllerDevice'");
            var tsWaitTime = new TimeSpan(0, 0, 3);
            m_weqQuery.WithinInterval = tsWaitTime;
            var msScope = new ManagementScope("root\\CIMV2"); //!< Namespace is CiMV2
            msScope.Options.EnablePrivileges = true;
            m_mewWatcher = new ManagementEventWatcher( msScope, m_weqQuery);

            m_eaeHandler = new EventArrivedEventHandler(MAIDeviceList.OnUSBEventArrived);
            m_mewWatcher.EventArrived += m_eaeHandler;
            m_mewWatcher.Start();
            m_Singleton = this;
        }

		/// <summary>
		/// Detaches and removes the USB device watcher.
		/// </summary>
		public void DetachUSBWatcher()
        {
            // Watcher stoppen
            if (m_mewWatcher == null) return;
            try
            {
                m_mewWatcher.Stop();
                m_mewWatcher.EventArrived -= m_eaeHandler;
            }
            catch (System.Exception ex) { }
            // --------------------------------------------

            try
            {

                var xx = m_mewWatcher;
                if (xx != null)
                {
                    xx.Dispose();
                }
            }
            catch (System.Exception ex) { }

            try
            {

                var xx = m_weqQuery as IDisposable;
                if (xx != null)
                {
                    xx.Dispose();
                }
            }
            catch (System.Exception ex) { }

            m_mewWatcher = null;

        }
		
		/// <summary>
		/// Search for all Device Servers on the network and connect them.
		/// </summary>
		/// <returns>
		/// Number of devices found and connected via LAN.
		/// </returns>
		public uint ConnectRemoteDevices()
        {
            uint foundDevices = (uint) MAI.getDevicePool(true).RemoteDevicesSearchAndConnectAll(100, DefaultUIDPort, DefaultTCPPort, -1);
            
            if (foundDevices > 0)
                GetDevices(); //put those devices in the device list
            
            return foundDevices;
        }

        #region IEnumerable Members

        /// <summary>
        /// Support for the IEnumerable interface
        /// </summary>
        /// <returns>An enumerator object.</returns>
        public IEnumerator GetEnumerator()
        {
            return GetEnumerator_Generic();
        }

		/// <summary>
		/// Support for the IEnumerable interface.
		/// </summary>
		/// <returns>An enumerator object.</returns>
		public virtual IEnumerator<MAIDevice> GetEnumerator_Generic()
        {
            return new MAIDeviceIterator(this);
        }


        #endregion

		#region IEnumerable<MAIDevice> Members

		IEnumerator<MAIDevice> IEnumerable<MAIDevice>.GetEnumerator()
        {
            return this.GetEnumerator_Generic();
        }

        #endregion



		/// <summary>
		/// Get a list of all MAIDevice found in the system. Use this method
		/// to init the device list
		/// </summary>
		/// <returns>MAIDevice-list</returns>
		internal static List<MAIDevice> GetDevices()
        {
            List<MAIDevice> ret = GetUnmanagedDevices(); 

            if (m_InternalDevicelist == null)
            {
                m_InternalDevicelist = ret;
            }
            else
            {
                MAIDeviceList.IntegrateLists(ret);
            }

            return m_InternalDevicelist; //return static list
        }

		/// <summary>
		/// internal member where all devices are stored
		/// </summary>
		internal static List<MAIDevice> m_InternalDevicelist = null;

		/// <summary>
		/// Number of devices of the given type.
		/// </summary>
		/// <param name="t"></param>
		/// <returns>number of devices</returns>
		public int get_Count(MeasurementDeviceType t)
		{
			if (m_InternalDevicelist == null)
				return 0;

			int counter;
			counter = 0;
			foreach (var x in m_InternalDevicelist)
			{
				if (x.DeviceType == t)
					counter++;
			}
			return counter;
		}

		/// <summary>
		/// Number of devices in the list.
		/// </summary>
		public int Count {
            get {
                if (m_InternalDevicelist == null)
                    return 0;
                else
                    return m_InternalDevicelist.Count;
            }
        }


		/// <summary>
		/// Used to access the devices via the serial number.
		/// </summary>
		/// <param name="serial">serial number of device.</param>
		/// <returns>MAIDevice of particular device.</returns>
		public MAIDevice this[string serial] {
            get{
				foreach (var x in m_InternalDevicelist)
				{
					if (x.Info.SerialNumber.Equals(serial, StringComparison.OrdinalIgnoreCase))
                        return x;
                }
                return null;                
            }
        }

		/// <summary>
		/// Used to access the device When ANY is defined. In this case the number of the device
		/// is counted from zero till the number of overall devices.
		/// </summary>
		/// <param name="t">Measurement device type.</param>
		/// <param name="n">Device index (0,...,n-1)</param>
		/// <returns>MAIDevice</returns>
		/// <exception cref="ArgumentOutOfRangeException">Index out of range.</exception>
		public MAIDevice this[MeasurementDeviceType t, int n] {
            get {
                if (t == MeasurementDeviceType.MULTICHOICE_ANY)
                {
                    return m_InternalDevicelist[n];
                }
                else
                {
                    int cc = 0;
                   
					foreach (var x in m_InternalDevicelist)
					{ 
                        if (x.DeviceType == t)
                        {
                            if (cc == n)
                            {
                                return x;
                            }
                            cc++;
                        }                        
                    }

                    throw new ArgumentOutOfRangeException();
                }
            }
        }

		/// <summary>
		/// Provide device list by using property. Is the same as using the [] operator.
		/// Devices are counted from 0 to n-1.
		/// </summary>
		/// <param name="n">device_number.</param>
		/// <returns>MAIDevice.</returns>
		public MAIDevice this[int n] {
            get {
                return m_InternalDevicelist[n];
            }
        }



    } // clas MAIDrviceList







} // namespace
