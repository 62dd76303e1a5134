/*
 * Walks the hardware AD channels of one MAIChannelControllerAD in index order, so the controller
 * can be used in foreach. MoveNext advances an index that starts at -1 and checks it against the
 * controller's HardwareChannelCount. Current then fetches the channel at that index through the
 * controller's get_Item.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Calnoren.MAITransportClasses;

namespace Calnoren
{
    public class MAIChannelADIterator : System.Collections.Generic.IEnumerator<MAIChannelAD>
    {
        private MAIChannelControllerAD m_Controller;
        private int m_Index;

        // constructors
        internal MAIChannelADIterator(MAIChannelControllerAD AIController)
        {
            this.m_Controller = AIController;
            // -1 means the iterator sits before the first channel, so Current only has meaning
            // after MoveNext has returned true.
            this.m_Index = -1;
        }

        #region IEnumerator<MAIChannelAD> Members

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool MoveNext()
        {
            // The index grows on every call, even past the end. With 4 hardware channels, calls
            // return true for indices 0 to 3 and false from 4 on.
            m_Index += 1;
            if (m_Index < m_Controller.HardwareChannelCount)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        Calnoren.MAIChannelAD System.Collections.Generic.IEnumerator<Calnoren.MAIChannelAD>.Current
        {
            get
            {
                MAIChannelAD value = m_Controller.get_Item(m_Index);
                return value;
            }
        }
        #endregion

        #region IEnumerator Members

        public object Current
        {
            get
            {
                // Delegates to the generic Current, so both views return the same channel.
                object value = ((System.Collections.Generic.IEnumerator<Calnoren.MAIChannelAD>)this).Current;
                return value;
            }
        }

        public virtual void Reset()
        {
            // Returns to -1 so the next MoveNext starts again at channel 0.
            m_Index = -1;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool AIDisposing)
        {
            if (AIDisposing == true)
            {
                this.Dispose_ManagedObjects();
            }
            else
            {
                // finalizer code
                this.Dispose_UnmanagedObjects();
            }
        }
        private void Dispose_ManagedObjects()
        {
        }
        private void Dispose_UnmanagedObjects()
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
