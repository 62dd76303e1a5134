/*
 * Checks MMFWriter's file output. In chunked mode, data past the maximum goes on in numbered
 * files. In single-file mode, the file gets no number and an append past the maximum throws. A
 * disposed writer throws on append.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using MemMappedFileIO;
using Xunit;

public class MMFWriterTests : IDisposable
{
	private readonly string m_Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

	public void Dispose()
	{
		Directory.Delete(m_Dir, true);
	}

	/// <summary>
	/// Pins the array so the address passed to the pointer-based Append stays valid until it
	/// returns.
	/// </summary>
	private static void Append(MMFWriter writer, byte[] data)
	{
		GCHandle pin = GCHandle.Alloc(data, GCHandleType.Pinned);
		try { writer.Append(pin.AddrOfPinnedObject(), data.Length); }
		finally { pin.Free(); }
	}

	// Chunked append as the RAW target uses it; bytes past the maximum go on in the next chunk.
	[Fact]
	public void SplitAppendBeginsNextChunkAtMaximum()
	{
		string path = Path.Combine(m_Dir, "x");
		// 250 bytes with values 0..249 make each chunk's content easy to check.
		byte[] data = Enumerable.Range(0, 250).Select(i => (byte)i).ToArray();
		using (MMFWriter writer = new MMFWriter(100, 32))
		{
			writer.Open(path, "MAI", true);
			Append(writer, data.Take(70).ToArray());
			// The 180-byte append fills the last 30 bytes of chunk 0, all 100 of chunk 1 and 50 of
			// chunk 2.
			Append(writer, data.Skip(70).ToArray());
			writer.Close();
		}
		Assert.Equal(data.Take(100), File.ReadAllBytes(path + ".MAI0"));
		Assert.Equal(data.Skip(100).Take(100), File.ReadAllBytes(path + ".MAI1"));
		Assert.Equal(data.Skip(200), File.ReadAllBytes(path + ".MAI2"));
		Assert.False(File.Exists(path + ".MAI3"));
	}

	// The TAFF/Mat target's single file: no number, and an append past the maximum is refused.
	[Fact]
	public void SingleFileRefusesAppendPastMaximum()
	{
		string path = Path.Combine(m_Dir, "x");
		using (MMFWriter writer = new MMFWriter(100, 64))
		{
			writer.Open(path, "DAT", false);
			Append(writer, new byte[] { 1, 2, 3 });
			// 3 + 98 = 101 exceeds the 100-byte maximum, so the whole append is refused.
			Exception error = Assert.Throws<Exception>(() => Append(writer, new byte[98]));
			Assert.Equal("Internal memory Block Error !!! ", error.Message);
			writer.Close();
		}
		// The refused append leaves the earlier 3 bytes as the file's only content.
		Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(path + ".DAT"));
		Assert.False(File.Exists(path + ".DAT0"));
	}

	[Fact]
	public void DisposedWriterThrows()
	{
		MMFWriter writer = new MMFWriter(100, 64);
		writer.Dispose();
		// The writer was never opened; disposing alone makes Append fail.
		Exception error = Assert.Throws<Exception>(() => Append(writer, new byte[1]));
		Assert.Equal("Unexpected internal Error", error.Message);
	}
}
