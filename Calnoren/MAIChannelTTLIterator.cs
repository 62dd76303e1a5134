using System;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Collections.Generic;
using System.Collections;

namespace Calnoren
{
	/// <summary>
	/// Iterator over all hardware TTL channels of a controller.
	/// </summary>
	public class MAIChannelTTLIterator : IEnumerator<MAIChannelTTL>
	{
		private MAIChannelControllerTTL m_Controller;
		private int m_Index;

		/// <summary>
		/// Standard constructor, passing the parent controller.
		/// </summary>
		/// <param name="AIController"></param>
		internal MAIChannelTTLIterator(MAIChannelControllerTTL AIController)
		{
			m_Controller = AIController;
			m_Index = -1;
		}

		#region IEnumerator Implementation

		[SecuritySafeCritical]
		public virtual bool MoveNext()
		{
			m_Index++;
			bool ResultMoveNext;
			if (m_Index < m_Controller.HardwareChannelCount)
				ResultMoveNext = true;
			else
				ResultMoveNext = false;
			return ResultMoveNext;
		}

		MAIChannelTTL IEnumerator<MAIChannelTTL>.Current => m_Controller.get_Item(m_Index);

		public object Current => ((IEnumerator<MAIChannelTTL>)this).Current;

		public virtual void Reset()
		{
			m_Index = -1;
		}
		#endregion

		#region IDisposable Implementation

		/// <summary>
		/// Finalizes an instance of the <see cref="MAIChannelTTLIterator"/> class.
		/// </summary>
		~MAIChannelTTLIterator()
		{
			Dispose(false);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
		{	
		}


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}

}
