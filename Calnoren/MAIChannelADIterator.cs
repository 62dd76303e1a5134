using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Calnoren
{
    /// <summary>
    /// Implementation of the IEnumerator interface for the iteration of all hardware channels belonging to a 
    /// MAIChannelControllerAD
    /// </summary>
    public class MAIChannelADIterator : System.Collections.Generic.IEnumerator<MAIChannelAD>
    {
        #region Fields

        private MAIChannelControllerAD m_Controller;
        private int m_Index = -1;

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="AIController"></param>
        internal MAIChannelADIterator(MAIChannelControllerAD AIController)
        {
            m_Controller = AIController;
            m_Index = -1;
        }

        /// <summary>
        /// destructor implementation of Idisposable interface
        /// </summary>
        /// <param name="AIDisposing"></param>
        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean AIDisposing)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// change internal state of enumerator to denote next position
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual Boolean MoveNext()
        {
            m_Index ++;
            return (m_Index < m_Controller.HardwareChannelCount) ? true : false;
        }

        /// <summary>
        /// set the internal state of the enumerator to reset
        /// </summary>
        public virtual void Reset()
        {
            m_Index = -1;
        }

        /// <summary>
        /// <see cref="IDisposable.Dispose"/>
        /// Releases all resources associated with this object.
        /// </summary>	
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Properties

        MAIChannelAD IEnumerator<MAIChannelAD>.Current
        {
            get
            {
                return (m_Controller.get_Item(m_Index));
            }
        }

        /// <summary>
        /// <see cref="IEnumerator.Current"/>.
        /// </summary>
        public object Current
        {
            get
            {
                return (((IEnumerator<MAIChannelAD>)this).Current);
            }
        }

        #endregion
    }
}
