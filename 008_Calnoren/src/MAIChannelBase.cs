/*
 * Base for one channel of a device. It remembers the owning device and the hardware channel
 * number. At construction it allocates nine small unmanaged buffers: six 4-byte unsigned ints and
 * three 8-byte doubles. Derived channel code can pass their pointers to native calls as places to
 * receive values. Dispose frees all nine through FreeHGlobal and nulls the pointers, but
 * Dispose(bool) releases them only when its argument is true.
 */
using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace Calnoren
{
    public class MAIChannelBase : IDisposable
    {
        /// <summary>
        /// Das Gerät
        /// </summary>
        internal MAIDevice m_Device;        // owner device
        /// <summary>
        /// Der Kanal
        /// </summary>
        internal int m_ChannelNumber;

        // this channel methods uses allocated memory !
        internal unsafe UInt32* uip1;
        internal unsafe UInt32* uip2;
        internal unsafe UInt32* uip3;
        internal unsafe UInt32* uip4;
        internal unsafe UInt32* uip5;
        internal unsafe UInt32* uip6;
        internal unsafe double* doubleP1;
        internal unsafe double* doubleP2;
        internal unsafe double* doubleP3;


        internal bool m_bIsDSPCard;

     

        /// <summary>
        /// Reads m_Device.DeviceType at once, so a null device throws NullReferenceException before
        /// any memory is allocated.
        /// </summary>
        internal unsafe MAIChannelBase(MAIDevice AIDevice, int AIChannelnumber)
        {
            this.m_Device = AIDevice;
            this.m_ChannelNumber = AIChannelnumber;
            // Evaluated once here; true only for EnumDeviceType.DSP.
            this.m_bIsDSPCard = this.m_Device.DeviceType == EnumDeviceType.DSP ? true : false;


            // AllocHGlobal returns uninitialized memory, so each buffer holds garbage until
            // written; 4 bytes fits one UInt32.
            IntPtr valptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(4);
            this.uip1 = (uint*)valptr.ToPointer();
            valptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(4);
            this.uip2 = (uint*)valptr.ToPointer();
            valptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(4);
            this.uip3 = (uint*)valptr.ToPointer();
            valptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(4);
            this.uip4 = (uint*)valptr.ToPointer();
            valptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(4);
            this.uip5 = (uint*)valptr.ToPointer();
            valptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(4);
            this.uip6 = (uint*)valptr.ToPointer();

            // 8 bytes fits one double.
            valptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(8);
            this.doubleP1 = (double*)valptr.ToPointer();
            valptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(8);
            this.doubleP2 = (double*)valptr.ToPointer();
            valptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(8);
            this.doubleP3 = (double*)valptr.ToPointer();
        }
       

        /// <summary>
        /// Frees all nine buffers, then sets every pointer to null so no field still points at
        /// released memory.
        /// </summary>
        private unsafe void DisposeHandleArrays()
        {
            IntPtr valptr;
            valptr = new IntPtr(this.uip1);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(valptr);
            valptr = new IntPtr(this.uip2);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(valptr);
            valptr = new IntPtr(this.uip3);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(valptr);
            valptr = new IntPtr(this.uip4);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(valptr);
            valptr = new IntPtr(this.uip5);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(valptr);
            valptr = new IntPtr(this.uip6);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(valptr);
            valptr = new IntPtr(this.doubleP1);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(valptr);
            valptr = new IntPtr(this.doubleP2);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(valptr);
            valptr = new IntPtr(this.doubleP3);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(valptr);
            this.uip1 = null; this.uip2 = null; this.uip3 = null;
            this.uip4 = null; this.uip5 = null; this.uip6 = null;
            this.doubleP1 = null; this.doubleP2 = null; this.doubleP3 = null;

        }
      
        

        /// <summary>
        /// Get-Only property of the owner device
        /// </summary>
        public MAIDevice MyDevice
        {
            get
            {
                return (this.m_Device);
            }
        }
        /// <summary>
        /// Get-Only property of the hardware channel number
        /// </summary>
        public UInt32 HardwareChannelNumber
        {
            get
            {
                // Casts the signed channel number to UInt32; in an unchecked context -1 would
                // become 4294967295.
                return ((UInt32)(this.m_ChannelNumber));
            }
        }
        
       

        #region IDisposable Members

        /// <summary>
        /// Only the true path releases memory; called with false, this method frees nothing.
        /// </summary>
        protected virtual void Dispose(bool AIfDisposing)
        {
            if (AIfDisposing)
            {
              this.DisposeHandleArrays();
            }
        }

        /// <summary>
        /// Die Dispose Methode gibt den allokierten Speicher des Kanals frei !
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }


        #endregion
    }
}
