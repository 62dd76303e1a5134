/*
 * Parses a TDMS file segment by segment. It tracks which channels carry raw data and in what
 * order, collects properties per object path, and appends each channel's raw bytes to its own
 * MemoryStream. Object paths are recorded in first-seen order; Groups and Channels filter that
 * list by slash count and prefix. Values<T> turns the collected bytes into an array using the
 * channel's last recorded type code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
/// A TDMS file read back from its bytes after NI's public description of the format (segments of
/// lead-in "TDSm", metadata and non-interleaved little-endian raw data): the objects in the order
/// they first appear ("/", "/'group'", "/'group'/'channel'"), their properties and the values of
/// each channel over all segments.
/// </summary>
internal class TdmsFile
{
    /// <summary>
    /// Raw data index that marks an object without a new raw data description in the segment.
    /// </summary>
    private const uint NoRawData = 0xFFFFFFFF;
    private readonly List<string> m_Paths = new List<string>();
    /// <summary>
    /// Properties of objects seen again are merged: a later value under the same name overwrites
    /// the earlier one.
    /// </summary>
    private readonly Dictionary<string, Dictionary<string, object>> m_Properties = new Dictionary<string, Dictionary<string, object>>();
    private readonly Dictionary<string, MemoryStream> m_Values = new Dictionary<string, MemoryStream>();
    private readonly Dictionary<string, uint> m_Types = new Dictionary<string, uint>();

    public TdmsFile(string AIPath)
    {
        using (BinaryReader r = new BinaryReader(File.OpenRead(AIPath), Encoding.UTF8))
        {
            // channels with raw data in the segment, in order, with their values per chunk
            List<KeyValuePair<string, ulong>> active = new List<KeyValuePair<string, ulong>>();
            // Each pass reads one segment: lead-in, optional metadata, optional raw data, then a
            // jump to the next segment.
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                if (Encoding.ASCII.GetString(r.ReadBytes(4)) != "TDSm") throw new InvalidDataException("no TDMS segment");
                // Table-of-contents flags decide which parts the segment holds.
                uint toc = r.ReadUInt32();
                // Skips the version field.
                r.ReadUInt32();
                // Bytes from the end of the lead-in to the next segment.
                ulong next = r.ReadUInt64();
                // Length of the metadata, i.e. where raw data starts after the lead-in.
                ulong rawOffset = r.ReadUInt64();
                long start = r.BaseStream.Position;
                // New-object-list flag: the active channel list of earlier segments no longer
                // applies.
                if ((toc & 0x4) != 0) active.Clear();
                if ((toc & 0x2) != 0)
                {
                    uint objects = r.ReadUInt32();
                    for (uint i = 0; i < objects; i++)
                    {
                        string path = ReadString(r);
                        if (!m_Properties.ContainsKey(path))
                        {
                            m_Paths.Add(path);
                            m_Properties.Add(path, new Dictionary<string, object>());
                        }
                        uint index = r.ReadUInt32();
                        // Only a full raw data index changes the list. A channel's entry is
                        // replaced and moved to the end, since raw data follows list order.
                        if (index != NoRawData && index != 0)
                        {
                            m_Types[path] = r.ReadUInt32();
                            // Skips the array dimension.
                            r.ReadUInt32();
                            active.RemoveAll(c => c.Key == path);
                            active.Add(new KeyValuePair<string, ulong>(path, r.ReadUInt64()));
                        }
                        uint properties = r.ReadUInt32();
                        for (uint k = 0; k < properties; k++)
                        {
                            string name = ReadString(r);
                            m_Properties[path][name] = ReadValue(r, r.ReadUInt32());
                        }
                    }
                }
                if ((toc & 0x8) != 0)
                {
                    r.BaseStream.Position = start + (long)rawOffset;
                    // Bytes of one chunk. Example: 100 doubles and 100 int32 give 100×8 + 100×4 =
                    // 1200 bytes, and 2400 raw bytes make 2 chunks.
                    long chunk = active.Sum(c => (long)c.Value * Size(m_Types[c.Key]));
                    // A zero chunk size skips the loop, so a segment whose active channels carry
                    // no values adds nothing.
                    for (long c = 0; chunk > 0 && c < ((long)next - (long)rawOffset) / chunk; c++)
                    {
                        foreach (KeyValuePair<string, ulong> channel in active)
                        {
                            if (!m_Values.ContainsKey(channel.Key)) m_Values.Add(channel.Key, new MemoryStream());
                            byte[] data = r.ReadBytes((int)channel.Value * Size(m_Types[channel.Key]));
                            m_Values[channel.Key].Write(data, 0, data.Length);
                        }
                    }
                }
                // Moving from start by next also skips padding or unread bytes before the next
                // segment.
                r.BaseStream.Position = start + (long)next;
            }
        }
    }

    /// <summary>
    /// Group paths have exactly one slash, as in "/'group'"; the root "/" is excluded.
    /// </summary>
    public IEnumerable<string> Groups { get { return m_Paths.Where(p => p.Count(c => c == '/') == 1 && p != "/"); } }

    public IEnumerable<string> Channels(string AIGroup)
    {
        // Matches channel paths "/'group'/'channel'" under the given group path.
        return m_Paths.Where(p => p.StartsWith(AIGroup + "/"));
    }

    public object Property(string AIPath, string AIName)
    {
        return m_Properties[AIPath][AIName];
    }

    /// <summary>The TDMS data type code of a channel's values (3 int32, 10 double, ...).</summary>
    public uint DataType(string AIChannel)
    {
        return m_Types[AIChannel];
    }

    public T[] Values<T>(string AIChannel) where T : struct
    {
        // A channel without collected data gives an empty array; m_Types must still know the
        // channel, or the lookup below throws.
        byte[] data = m_Values.ContainsKey(AIChannel) ? m_Values[AIChannel].ToArray() : new byte[0];
        T[] values = new T[data.Length / Size(m_Types[AIChannel])];
        // BlockCopy copies raw bytes, so T must have the size of the stored type, as int for code
        // 3 or double for code 10.
        Buffer.BlockCopy(data, 0, values, 0, data.Length);
        return values;
    }

    private static string ReadString(BinaryReader r)
    {
        // Strings are a UInt32 byte length followed by UTF-8 bytes.
        return Encoding.UTF8.GetString(r.ReadBytes((int)r.ReadUInt32()));
    }

    private static int Size(uint AIType)
    {
        switch (AIType)
        {
            case 5: return 1;
            case 2: return 2;
            case 3: case 9: return 4;
            case 10: return 8;
            case 0x44: return 16;
        }
        throw new InvalidDataException("TDMS data type " + AIType);
    }

    private static object ReadValue(BinaryReader r, uint AIType)
    {
        switch (AIType)
        {
            case 0x20: return ReadString(r);
            case 5: return r.ReadByte();
            case 2: return r.ReadInt16();
            case 3: return r.ReadInt32();
            case 9: return r.ReadSingle();
            case 10: return r.ReadDouble();
            case 0x44:
                // 2^-64 fractions of a second, then seconds since 1904-01-01
                ulong fraction = r.ReadUInt64();
                long seconds = r.ReadInt64();
                // Example: a fraction of 2^63 is half a second, adding 5,000,000 ticks to the
                // seconds.
                return new DateTime(1904, 1, 1).AddSeconds(seconds).AddTicks((long)Math.Round(fraction / Math.Pow(2, 64) * TimeSpan.TicksPerSecond));
        }
        throw new InvalidDataException("TDMS data type " + AIType);
    }
}
