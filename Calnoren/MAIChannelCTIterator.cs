/*
 * Enumerates a counter controller's hardware channels by position, fetching each channel from the
 * controller only when Current is read. The index starts at -1, so the first MoveNext moves to
 * channel zero.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Collections.Generic;
using System.Collections;

namespace Calnoren
{
	/// <summary>
	/// Iterator over the counter channels of a controller.
	/// </summary>
	public class MAIChannelCTIterator : IEnumerator<MAIChannelCT>
	{
		private MAIChannelControllerCT m_Controller;
		private int m_Index;

		internal MAIChannelCTIterator(MAIChannelControllerCT AIController)
		{
			m_Controller = AIController;
			m_Index = -1;
		}

		#region IEnumerator Implementation

		[SecuritySafeCritical]
		public virtual bool MoveNext()
		{
			// The index is raised before the bound check: with a HardwareChannelCount of 3, the
			// first three calls return true for indices 0, 1 and 2, and the fourth returns false.
			m_Index++;
			int ResultMoveNext;
			if (m_Index < m_Controller.HardwareChannelCount)
				ResultMoveNext = 1;
			else
				ResultMoveNext = 0;
			return ResultMoveNext != 0;
		}

		MAIChannelCT IEnumerator<MAIChannelCT>.Current => m_Controller.get_Item(m_Index);
		public object Current => ((IEnumerator<MAIChannelCT>)this).Current;

		public virtual void Reset()
		{
			m_Index = -1;
		}

		#endregion

		#region IDisposable Implementation

		/// <summary>
		/// Finalizes an instance of the <see cref="MAIChannelCTIterator"/> class.
		/// </summary>
		~MAIChannelCTIterator()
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
			// Dispose(bool) has an empty body, so disposing only takes the instance off the
			// finalization queue.
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
