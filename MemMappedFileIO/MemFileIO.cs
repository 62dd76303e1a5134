/*
 * Wraps a pointer to a native writer object and forwards append, test-append and close calls to
 * native functions, turning nonzero status codes into exceptions. Every instance call first checks
 * that the native pointer is set and throws if it is null. Disposing frees the native object and
 * clears the pointer, so later calls throw instead of touching freed memory.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;
using Microsoft.VisualC;

namespace MemMappedFileIO
{
	public partial class MMFWriter : IDisposable
	{
		/// <summary>
		/// Owned native writer; null means released, and every instance method checks it before
		/// use.
		/// </summary>
		private unsafe MemMapFileIO* m_NativePart;

		private unsafe void ReleaseNativePart()
		{
			if (m_NativePart != null)
			{
				MemMapFileIO* nativePart = m_NativePart;
				void* reference;
				if (nativePart != null)
				{
					reference = NativeMethods.deallocate(nativePart, 1u);
				}
				else
				{
					reference = null;
				}
				// Clearing the pointer makes a second dispose do nothing.
				m_NativePart = null;
			}
		}

		private unsafe void FinalizeNativePart()
		{
			if (m_NativePart != null)
			{
				MemMapFileIO* nativePart = m_NativePart;
				void* reference;
				if (nativePart != null)
				{
					reference = NativeMethods.deallocate(nativePart, 1u);
				}
				else
				{
					reference = null;
				}
				m_NativePart = null;
			}
		}

		public unsafe void Close()
		{
			if (m_NativePart == null)
			{
				throw new Exception("Unexpected internal Error");
			}
			// Close leaves the pointer set, so Dispose still frees the native object afterwards.
			NativeMethods.GEN_3_MSB_CLOSE_MEM_MAPPED_FILE_I(m_NativePart);
		}

		public unsafe void Append(IntPtr AIData, long AINumberOfBytesToAppend)
		{
			if (m_NativePart == null)
			{
				throw new Exception("Unexpected internal Error");
			}
			long num = NativeMethods.GEN_3_MSB_APPEND_DATA_MEM_MAPPED_FILE_II(m_NativePart, AIData.ToPointer(), AINumberOfBytesToAppend);
			// Zero means success; a positive status is reported as a block error, a negative one
			// as an allocation error.
			if (num > 0L)
			{
				throw new Exception("Internal memory Block Error !!! ");
			}
			if (num < 0L)
			{
				throw new Exception("Internal memory Allocation Error !!! ");
			}
		}

		public unsafe void TestAppend(IntPtr AIData, long AINumberOfBytesToAppend, int AICount)
		{
			if (m_NativePart == null)
			{
				throw new Exception("Unexpected internal Error");
			}
			// Same status rules as Append; AICount is passed to the native call unchanged.
			long num = NativeMethods.GEN_3_MSB_TEST_APPENDS_MEM_MAPPED_FILE_III(m_NativePart, AIData.ToPointer(), AINumberOfBytesToAppend, AICount);
			if (num > 0L)
			{
				throw new Exception("Internal memory Block Error !!! ");
			}
			if (num < 0L)
			{
				throw new Exception("Internal memory Allocation Error !!! ");
			}
		}

		public static long GetSystemAllocationGranularity()
		{
			return NativeMethods.GEN_3_MSB_GET_SYSTEM_ALLOCATION_GRANULARITY_I();
		}

		/// <summary>
		/// Both branches free the native object and clear the pointer.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.ReleaseNativePart();
			}
			else
			{
				this.FinalizeNativePart();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}

[Microsoft.VisualC.DebugInfoInPDB, MiscellaneousBits(64), NativeCppClass]
internal struct NativeCopyOps
{
	[SpecialName]
	public unsafe static void CopyFrom(NativeCopyOps* destination, NativeCopyOps* source)
	{
		// Delegates the copy to the native routine with the same two pointers.
		NativeMethods.CopyFrom(destination, source);
	}
}
