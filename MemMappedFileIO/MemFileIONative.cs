/*
 * The writer's native half, written in managed code: MMFWriter's constructor and Open, the
 * MemMapFileIO state the wrapper points to, and the NativeMethods it calls. Data goes through a
 * FileStream that grows in steps of the increment and is cut back to the bytes written on close.
 * Split mode numbers the files (path.ext0, path.ext1, ...) and begins the next one when a file
 * reaches the maximum size; otherwise a single file path.ext is written and an append that would
 * pass the maximum is refused with a block error.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace MemMappedFileIO
{
	public partial class MMFWriter
	{
		public unsafe MMFWriter(long AIMaximumFileSize, long AIFileSizeIncrease)
		{
			m_NativePart = NativeMethods.allocate(AIMaximumFileSize, AIFileSizeIncrease);
		}

		~MMFWriter()
		{
			this.Dispose(false);
		}

		public unsafe void Open(string AIPath, string AIExtension, bool AISplit)
		{
			if (m_NativePart == null)
			{
				throw new Exception("Unexpected internal Error");
			}
			NativeMethods.GEN_3_MSB_OPEN_MEM_MAPPED_FILE_III(m_NativePart, AIPath + "." + AIExtension, AISplit);
		}
	}
}

/// <summary>
/// State of one writer. Managed objects (the open file and the base name) are held through
/// GCHandles so the struct can live in unmanaged memory.
/// </summary>
internal struct MemMapFileIO
{
	public long MaxSize;
	public long Increment;
	public long Written;
	public long Capacity;
	public int Chunk;
	public bool Split;
	public IntPtr File;
	public IntPtr BaseName;
}

internal static unsafe class NativeMethods
{
	public static MemMapFileIO* allocate(long maxSize, long increment)
	{
		MemMapFileIO* self = (MemMapFileIO*)Marshal.AllocHGlobal(sizeof(MemMapFileIO));
		*self = new MemMapFileIO();
		self->MaxSize = maxSize;
		self->Increment = increment;
		return self;
	}

	/// <summary>
	/// Closes what is still open; bit 0 of flags also frees the state itself.
	/// </summary>
	public static void* deallocate(MemMapFileIO* self, uint flags)
	{
		GEN_3_MSB_CLOSE_MEM_MAPPED_FILE_I(self);
		if (self->BaseName != IntPtr.Zero)
		{
			GCHandle.FromIntPtr(self->BaseName).Free();
			self->BaseName = IntPtr.Zero;
		}
		if ((flags & 1u) != 0)
		{
			Marshal.FreeHGlobal((IntPtr)self);
		}
		return self;
	}

	public static void GEN_3_MSB_OPEN_MEM_MAPPED_FILE_III(MemMapFileIO* self, string baseName, bool split)
	{
		GEN_3_MSB_CLOSE_MEM_MAPPED_FILE_I(self);
		if (self->BaseName != IntPtr.Zero)
		{
			GCHandle.FromIntPtr(self->BaseName).Free();
		}
		self->BaseName = GCHandle.ToIntPtr(GCHandle.Alloc(baseName));
		self->Split = split;
		self->Chunk = 0;
		OpenChunk(self);
	}

	private static void OpenChunk(MemMapFileIO* self)
	{
		string name = (string)GCHandle.FromIntPtr(self->BaseName).Target;
		if (self->Split)
		{
			name += self->Chunk.ToString();
		}
		FileStream file = new FileStream(name, FileMode.Create, FileAccess.Write, FileShare.Read);
		self->File = GCHandle.ToIntPtr(GCHandle.Alloc(file));
		self->Written = 0L;
		self->Capacity = 0L;
	}

	/// <summary>
	/// Cuts the open file back to the bytes written and closes it; does nothing when no file is open.
	/// </summary>
	public static void GEN_3_MSB_CLOSE_MEM_MAPPED_FILE_I(MemMapFileIO* self)
	{
		if (self->File == IntPtr.Zero)
		{
			return;
		}
		GCHandle handle = GCHandle.FromIntPtr(self->File);
		self->File = IntPtr.Zero;
		FileStream file = (FileStream)handle.Target;
		handle.Free();
		try
		{
			file.SetLength(self->Written);
		}
		finally
		{
			file.Dispose();
		}
	}

	/// <summary>
	/// 0 on success, 1 (block error) without an open file or when a single file would pass the
	/// maximum size, -1 (allocation error) when the file cannot be grown or written.
	/// </summary>
	public static long GEN_3_MSB_APPEND_DATA_MEM_MAPPED_FILE_II(MemMapFileIO* self, void* data, long count)
	{
		if (self->File == IntPtr.Zero)
		{
			return 1L;
		}
		if (!self->Split && self->Written + count > self->MaxSize)
		{
			return 1L;
		}
		byte* source = (byte*)data;
		try
		{
			while (count > 0L)
			{
				if (self->Written == self->MaxSize)
				{
					GEN_3_MSB_CLOSE_MEM_MAPPED_FILE_I(self);
					self->Chunk++;
					OpenChunk(self);
				}
				long part = Math.Min(count, self->MaxSize - self->Written);
				FileStream file = (FileStream)GCHandle.FromIntPtr(self->File).Target;
				if (self->Written + part > self->Capacity)
				{
					long needed = self->Written + part;
					self->Capacity = Math.Min(self->MaxSize, (needed + self->Increment - 1L) / self->Increment * self->Increment);
					file.SetLength(self->Capacity);
				}
				using (UnmanagedMemoryStream block = new UnmanagedMemoryStream(source, part))
				{
					block.CopyTo(file);
				}
				self->Written += part;
				source += part;
				count -= part;
			}
		}
		catch (IOException)
		{
			return -1L;
		}
		return 0L;
	}

	/// <summary>
	/// Appends the same block count times; stops at the first status that is not 0.
	/// </summary>
	public static long GEN_3_MSB_TEST_APPENDS_MEM_MAPPED_FILE_III(MemMapFileIO* self, void* data, long size, int count)
	{
		for (int i = 0; i < count; i++)
		{
			long status = GEN_3_MSB_APPEND_DATA_MEM_MAPPED_FILE_II(self, data, size);
			if (status != 0L)
			{
				return status;
			}
		}
		return 0L;
	}

	public static long GEN_3_MSB_GET_SYSTEM_ALLOCATION_GRANULARITY_I()
	{
		return Environment.SystemPageSize;
	}

	public static void CopyFrom(NativeCopyOps* destination, NativeCopyOps* source)
	{
		*destination = *source;
	}
}
