/*
 * Routes raw acquisition data, burst by burst, into three kinds of sink targets: a TDMS file, one
 * mono 32-bit PCM WAV file per AD channel, and a set of OPC channel maps. Each target receives the
 * shared MAIDataSink through ConfigMeasure before any data arrives. In each target, AppendData
 * calls SetChannelPointers repeatedly to step through the buffer one burst at a time. It then
 * walks the sink's non-virtual ChannelInfos and converts each value with ConvertToRAW or
 * ConvertToDouble. Channel type 1 is handled as TTL, type 3 as AD, and types 2 and 5 as CT. The
 * TDMS and OPC targets look each channel up in a map's dictionaries, keyed by
 * MeasurementChannelListNumber.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Calnoren.MAIExtensions.DAQ
{
	/// <summary>
	/// Can be built two ways: from a base file name plus metadata, with AutoGenerateTDMSFile later
	/// building both the file and the channel map, or from a ready-made channel map. Either way,
	/// ConfigMeasure must run before AppendData.
	/// </summary>
	internal class MAIDataSinkTargetTDMS : IDataSinkTarget, System.IDisposable
	{
		/// <summary>
		/// Passed unchanged into every ConvertToRAW call made by AppendData.
		/// </summary>
		internal UInt32 m_uiNumberOfTTLChannelsTOMerge;
		/// <summary>
		/// Passed together with m_bIsAudioCard into every ConvertToDouble call.
		/// </summary>
		internal Boolean m_bIsDSPCard;
		internal Boolean m_bIsAudioCard;
		internal MAIDataSink m_DataSink;
		internal MAIDataSinkChannelMapTDMS m_ChannelMap;
		/// <summary>
		/// Set only by AutoGenerateTDMSFile; the map constructor leaves it null.
		/// </summary>
		internal NI_DDC_NET20_DLL.NI_DDCFile m_FileForAutoGenerate;
		internal String m_FileName;
		internal String m_MeasurementName;
		internal String m_Decsription;
		internal String m_Title;
		internal String m_Author;
		/// <summary>
		/// True only after AutoGenerateTDMSFile has created the file itself, so it shows whether
		/// this instance owns the file.
		/// </summary>
		internal Boolean m_bCloseFile;

		/// <summary>
		/// The file name is a base name without extension, because ".tdms" and any numeric suffix
		/// are appended later. Both null and empty names are rejected. The channel map stays null
		/// until AutoGenerateTDMSFile builds it.
		/// </summary>
		public MAIDataSinkTargetTDMS(String AIFilename, String AIMeasurementName, String AIDecsription, String AITitle, String AIAuthor)
		{
			if (String.IsNullOrEmpty(AIFilename) == true)
			{
				throw new ArgumentNullException("AIFilename");
			}

			m_ChannelMap = null;
			m_FileName = AIFilename;
			m_MeasurementName = AIMeasurementName;
			m_Decsription = AIDecsription;
			m_Title = AITitle;
			m_Author = AIAuthor;
		}

		/// <summary>
		/// Uses a channel map whose file targets were prepared elsewhere. All file and metadata
		/// fields are left null and m_bCloseFile is false.
		/// </summary>
		public MAIDataSinkTargetTDMS(MAIDataSinkChannelMapTDMS AIChannelMap)
		{
			m_ChannelMap = AIChannelMap;
			m_FileForAutoGenerate = null;
			m_FileName = null;
			m_MeasurementName = null;
			m_Decsription = null;
			m_Title = null;
			m_Author = null;
			m_bCloseFile = false;
		}

		/// <summary>
		/// Reads m_DataSink.ChannelInfos, so ConfigMeasure must run first. It creates a file under
		/// an unused name, replaces m_ChannelMap with a fresh map, and adds up to three groups: AD,
		/// CT and TTL. Each group is added only if at least one channel of its kind exists.
		/// </summary>
		public void AutoGenerateTDMSFile(Double AISamplerate)
		{
			String l_FilesupportAdder;
			UInt32 l_DateiSuffixerdiener;

			NI_DDC_NET20_DLL.NI_DDCChannelGroup l_ADChannelGroup = null;
			NI_DDC_NET20_DLL.NI_DDCChannelGroup l_CTChannelGroup = null;

			NI_DDC_NET20_DLL.NI_DDCChannel l_ADChannel = null;
			NI_DDC_NET20_DLL.NI_DDCChannel l_CTChannel = null;
			NI_DDC_NET20_DLL.NI_DDCChannel l_TTLChannel = null;

			NI_DDC_NET20_DLL.NI_DDCChannelGroup l_TTLChannelGroup = null;
			l_TTLChannel = null;
			l_TTLChannelGroup = null;
			l_CTChannel = null;
			l_FilesupportAdder = "";
			// The plain name is tried first, then numbered suffixes. For example, if "run.tdms"
			// exists, "run00001.tdms" is tried next, then "run00002.tdms", and so on. The counter
			// starts at 1 and is padded to five digits.
			l_DateiSuffixerdiener = 1;
			while (File.Exists(m_FileName + l_FilesupportAdder + ".tdms") == true)
			{
				l_FilesupportAdder = String.Format("{0:00000}", l_DateiSuffixerdiener);
				l_DateiSuffixerdiener = l_DateiSuffixerdiener + 1;
			}

			m_FileForAutoGenerate = NI_DDC_NET20_DLL.NI_DDC.CreateNIDDCFile(m_FileName + l_FilesupportAdder + ".tdms", true, m_MeasurementName, m_Decsription, m_Title, m_Author);
			// Marks the file as created and owned by this instance.
			m_bCloseFile = true;

			// A single timestamp is shared by every channel's properties, the waveform start times
			// and the file-level Starttime property, so all of them match exactly.
			DateTime l_Starttime = DateTime.Now;
			m_ChannelMap = new MAIDataSinkChannelMapTDMS();
			Boolean l_bFoundAnyADChannel = false;
			Boolean l_bFoundAnyCTChannel = false;
			Boolean l_bFoundAnyTTLChannel = false;
			// This first pass only records which channel kinds exist. The later passes then create
			// only non-empty groups.
			for (int i = 0; i < m_DataSink.ChannelInfos.Length; i++)
			{
				DataSinkChannelInfo l_CurrentInfo = m_DataSink.ChannelInfos[i];
				if (l_CurrentInfo.Type == 3)
				{
					l_bFoundAnyADChannel = true;
				}
				if (l_CurrentInfo.Type == 2 || l_CurrentInfo.Type == 5)
				{
					l_bFoundAnyCTChannel = true;
				}
				if (l_CurrentInfo.Type == 1)
				{
					l_bFoundAnyTTLChannel = true;
				}
			}

			if (l_bFoundAnyADChannel == true)
			{
				l_ADChannelGroup = m_FileForAutoGenerate.AddChannelGroup("AD Channels", "Scaled");
				Int32 l_ADChannelIndex = 0;
				for (int i = 0; i < m_DataSink.ChannelInfos.Length; i++)
				{
					DataSinkChannelInfo l_CurrentInfo = m_DataSink.ChannelInfos[i];
					if (l_CurrentInfo.Type != 3)
					{
						continue;
					}

					// The index counts AD channels only, not positions in ChannelInfos. For
					// example, infos [TTL, AD, CT, AD] yield channels named AD0 and AD1.
					l_ADChannel = l_ADChannelGroup.AddChannel(NI_DDC_NET20_DLL.NI_DDCDatatype.Double, "AD" + l_ADChannelIndex.ToString(), l_CurrentInfo.Name, l_CurrentInfo.Unit);
					l_ADChannel.SetNIProperties("ADChannel" + l_ADChannelIndex.ToString(), 1, l_Starttime, l_Starttime, "t");
					// The waveform increment is the sample period. At 1000 Hz it is 0.001 s.
					l_ADChannel.SetNIWaveFormProperties(1d / AISamplerate, 0, 0d, l_Starttime, "relative", l_CurrentInfo.Name, l_CurrentInfo.Unit);

					// The cast relies on every type-3 entry holding an AD measurement channel. Any
					// other object there would throw InvalidCastException.
					m_ChannelMap.AddTargetForChannel((MAIMeasurementChannelAD)(l_CurrentInfo.m_Channel), m_FileForAutoGenerate, l_ADChannel, null);
					l_ADChannelIndex = l_ADChannelIndex + 1;
				}

				l_ADChannelGroup.SetNIWaveFormProperty("None");
			}

			if (l_bFoundAnyCTChannel == true)
			{
				// CT channels are stored as raw Int32 rather than scaled Double. Types 2 and 5
				// both land in this group.
				l_CTChannelGroup = m_FileForAutoGenerate.AddChannelGroup("CT Channels", "Raw");
				Int32 l_CTChannelIndex = 0;
				for (int i = 0; i < m_DataSink.ChannelInfos.Length; i++)
				{
					DataSinkChannelInfo l_CurrentInfo = m_DataSink.ChannelInfos[i];
					if (l_CurrentInfo.Type != 2 && l_CurrentInfo.Type != 5)
					{
						continue;
					}

					l_CTChannel = l_CTChannelGroup.AddChannel(NI_DDC_NET20_DLL.NI_DDCDatatype.Int32, "CT" + l_CTChannelIndex.ToString(), l_CurrentInfo.Name, l_CurrentInfo.Unit);
					l_CTChannel.SetNIProperties("CTChannel" + l_CTChannelIndex.ToString(), 1, l_Starttime, l_Starttime, "t");
					l_CTChannel.SetNIWaveFormProperties(1d / AISamplerate, 0, 0d, l_Starttime, "relative", l_CurrentInfo.Name, l_CurrentInfo.Unit);

					// Same pattern as the AD loop, but the new channel goes in the last argument
					// and the AD slot is null.
					m_ChannelMap.AddTargetForChannel((MAIMeasurementChannelCT)(l_CurrentInfo.m_Channel), m_FileForAutoGenerate, null, l_CTChannel);
					l_CTChannelIndex = l_CTChannelIndex + 1;
				}

				l_CTChannelGroup.SetNIWaveFormProperty("None");
			}

			if (l_bFoundAnyTTLChannel == true)
			{
				// Unlike AD and CT, all TTL entries share one channel, named "TTL". The merged
				// value is produced by ConvertToRAW with m_uiNumberOfTTLChannelsTOMerge.
				l_TTLChannelGroup = m_FileForAutoGenerate.AddChannelGroup("TTL", "Raw");

				l_TTLChannel = l_TTLChannelGroup.AddChannel(NI_DDC_NET20_DLL.NI_DDCDatatype.Int32, "TTL", "", "");
				l_TTLChannel.SetNIProperties("TTL Burst", 1, l_Starttime, l_Starttime, "t");
				l_TTLChannel.SetNIWaveFormProperties(1d / AISamplerate, 0, 0d, l_Starttime, "relative", "TTL", "");

				m_ChannelMap.SetTTLTarget(m_FileForAutoGenerate, l_TTLChannel);
			}

			((NI_DDC_NET20_DLL.NI_DDCProperties)m_FileForAutoGenerate).AddProperty("Starttime", NI_DDC_NET20_DLL.NI_DDCDatatype.TimeStamp, l_Starttime);
			// Tells the map which file property holds the start time.
			m_ChannelMap.SetTargetParameterForStartTime(m_FileForAutoGenerate, "Starttime");

			// The file is written once with its groups and properties before any samples are
			// appended.
			m_FileForAutoGenerate.Write();
		}

		/// <summary>
		/// Must run before AutoGenerateTDMSFile and AppendData, since both read m_DataSink.
		/// </summary>
		public override void ConfigMeasure(MAIDataSink AIDataSink)
		{
			m_DataSink = AIDataSink;
		}

		/// <summary>
		/// SetChannelPointers advances l_BurstCount by reference, and the loop ends once it reaches
		/// AILength. The increment flag is true only on the first call for each buffer. Every
		/// container file in the map is written after every burst, not once per buffer.
		/// </summary>
		public override unsafe void AppendData(Byte* AIData, Int32 AILength)
		{
			DataSinkChannelInfo l_TMPInfo = new DataSinkChannelInfo();

			UInt32 l_BurstCount = 0;
			Boolean l_bIncrement = true;

			while (l_BurstCount < (UInt32)AILength)
			{
				m_DataSink.SetChannelPointers(AIData, (UInt32)AILength, ref l_BurstCount, l_bIncrement);
				m_DataSink.IncreaseNumberOfProcessedBursts(1);
				l_bIncrement = false;
				for (int i = 0; i < m_DataSink.ChannelInfos.Length; i++)
				{
					l_TMPInfo = m_DataSink.ChannelInfos[i];
					// Virtual channels are never stored.
					if (l_TMPInfo.VirtualChannel > 0)
					{
						continue;
					}

					// TTL values go to the single TTL target. The continue skips the AD and CT
					// checks.
					if (l_TMPInfo.Type == 1)
					{
						Int32 param = (Int32)MAIDataSink.ConvertToRAW(l_TMPInfo, m_uiNumberOfTTLChannelsTOMerge);
						m_ChannelMap.m_TTLChannelTarget.AppendValue(ref param);
						continue;
					}

					// An AD channel can feed a raw target, a scaled target, both, or neither. It
					// feeds neither when its list number is in neither dictionary.
					if (l_TMPInfo.Type == 3)
					{
						if (m_ChannelMap.m_AD_Raw.ContainsKey(l_TMPInfo.MeasurementChannelListNumber) == true)
						{
							Int32 param = (Int32)MAIDataSink.ConvertToRAW(l_TMPInfo, m_uiNumberOfTTLChannelsTOMerge);
							m_ChannelMap.m_AD_Raw[l_TMPInfo.MeasurementChannelListNumber].AppendValue(ref param);
						}

						if (m_ChannelMap.m_AD_Scaled.ContainsKey(l_TMPInfo.MeasurementChannelListNumber) == true)
						{
							Boolean l_bClipped = false;
							Double param = MAIDataSink.ConvertToDouble(l_TMPInfo, m_bIsDSPCard, m_bIsAudioCard, ref l_bClipped);
							m_ChannelMap.m_AD_Scaled[l_TMPInfo.MeasurementChannelListNumber].AppendValue(ref param);
						}
					}

					if (l_TMPInfo.Type == 2 || l_TMPInfo.Type == 5)
					{
						if (m_ChannelMap.m_CT_Raw.ContainsKey(l_TMPInfo.MeasurementChannelListNumber) == true)
						{
							Int32 param = (Int32)MAIDataSink.ConvertToRAW(l_TMPInfo, m_uiNumberOfTTLChannelsTOMerge);
							m_ChannelMap.m_CT_Raw[l_TMPInfo.MeasurementChannelListNumber].AppendValue(ref param);
						}

						if (m_ChannelMap.m_CT_Scaled.ContainsKey(l_TMPInfo.MeasurementChannelListNumber) == true)
						{
							Boolean l_bClipped = false;
							Double param = MAIDataSink.ConvertToDouble(l_TMPInfo, m_bIsDSPCard, m_bIsAudioCard, ref l_bClipped);
							m_ChannelMap.m_CT_Scaled[l_TMPInfo.MeasurementChannelListNumber].AppendValue(ref param);
						}
					}
				}

				// Flushes the burst just appended to each file registered in the map.
				foreach (NI_DDC_NET20_DLL.NI_DDCFile l_Current in m_ChannelMap.m_InsertDataTargetsContainerList)
				{
					l_Current.Write();
				}
			}
		}

		protected virtual void Dispose(Boolean disposing)
		{
		}

		/// <summary>
		/// Calls Dispose(true) and suppresses finalization.
		/// </summary>
		public sealed override void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	internal partial class MAIDataSinkTargetWAV : IDataSinkTarget, System.IDisposable
	{
		/// <summary>
		/// Holds one writer per non-virtual AD channel, in the order those channels appear in
		/// ChannelInfos. AppendData relies on that order.
		/// </summary>
		private System.IO.BinaryWriter[] m_Files;
		private String m_FileNamePrefix;
		/// <summary>
		/// When non-null, file names come from this map, keyed by MeasurementChannelListNumber, and
		/// size-based rollover is disabled. The constructor sets it to null.
		/// </summary>
		private System.Collections.Generic.Dictionary<UInt32, String> m_fileNameMap;
		/// <summary>
		/// Size threshold in bytes that triggers a new set of files in prefix mode.
		/// </summary>
		private UInt64 m_MaxFilesize;
		/// <summary>
		/// Sequence number used in prefix-mode file names. It is incremented before each set is
		/// created, so the first set is _1.
		/// </summary>
		private UInt32 m_NumberOfFilesPerChannel;
		/// <summary>
		/// Set in Init by truncating the double rate, for example 44100.7 becomes 44100. Every
		/// header written by CreateNewWaveFile uses it.
		/// </summary>
		private UInt32 m_Samplerate;
		private MAIDataSink m_DataSink;
		internal UInt32 m_uiNumberOfTTLChannelsTOMerge;
		internal Boolean m_bIsDSPCard;
		internal Boolean m_bIsAudioCard;

		/// <summary>
		/// Example: 5.0 gives 1073741824 (0x40000000). -5.0 gives Int32 -1073741824, stored as
		/// 3221225472.
		/// </summary>
		internal UInt32 DoubleToPCM32(Double AIValue)
		{
			// Scales by 2^31 / 10, so an input of 10.0 lands at the top of the signed 32-bit
			// range; larger inputs are held there and inputs below about minus 10 overflow the
			// cast. The result is stored as raw bits, so negative doubles end up as two's-complement patterns.
			UInt32 l_Output = (UInt32)(Int32)Math.Min(AIValue * 214748364.8d, (Double)Int32.MaxValue);

			return l_Output;
		}

		/// <summary>
		/// Creates or overwrites the file and writes a 44-byte header: 12 bytes of RIFF, 24 of fmt
		/// and 8 of data chunk header. The header describes mono, 32-bit, integer PCM. Both size
		/// fields are written as 0 and patched by CloseWaveFile. m_Samplerate must already be set.
		/// </summary>
		internal System.IO.BinaryWriter CreateNewWaveFile(String AICompletePath)
		{
			System.IO.BinaryWriter l_TMPFile = null;

			l_TMPFile = new System.IO.BinaryWriter(File.Create(AICompletePath));

			//write RIFF chunk (12 bytes)
			l_TMPFile.Write((Byte)0x52); // R
			l_TMPFile.Write((Byte)0x49); // I
			l_TMPFile.Write((Byte)0x46); // F
			l_TMPFile.Write((Byte)0x46); // F
			l_TMPFile.Write((UInt32)0x0000); // filesize-8

			l_TMPFile.Write((Byte)0x57); // W
			l_TMPFile.Write((Byte)0x41); // A
			l_TMPFile.Write((Byte)0x56); // V
			l_TMPFile.Write((Byte)0x45); // E
	
			//write fmt chunk (24 bytes)
			l_TMPFile.Write((Byte)0x66);	// f
			l_TMPFile.Write((Byte)0x6D);	// m
			l_TMPFile.Write((Byte)0x74);	// t
			l_TMPFile.Write((Byte)0x20);	// <space>

			l_TMPFile.Write((UInt32)16);	// chunksize - 8 Byte

			l_TMPFile.Write((UInt16)1);		// AudioFormat, 1 for PCM

			l_TMPFile.Write((UInt16)1);	// NumChannels, 1 is mono

			l_TMPFile.Write((UInt32)m_Samplerate);		// SampleRate

			// Four bytes per frame, so 48000 Hz gives 192000 bytes per second.
			l_TMPFile.Write((UInt32)(m_Samplerate * 4));	// Byte rate = SampleRate * NumChannels * BitsPreSample/8

			l_TMPFile.Write((UInt16)4);	// blockadjust = NumChannels * BitsPreSample/8

			l_TMPFile.Write((UInt16)32);	// BitsPreSample

			// Write data chunk header
			l_TMPFile.Write((Byte)0x64);	// d
			l_TMPFile.Write((Byte)0x61);	// a
			l_TMPFile.Write((Byte)0x74);	// t
			l_TMPFile.Write((Byte)0x61);	// a

			l_TMPFile.Write((UInt32)0x0000);	// data length

			l_TMPFile.Flush();

			return l_TMPFile;
		}

		internal void CloseWaveFile(System.IO.BinaryWriter AIFileToFinalize)
		{
			// Assumes the writer sits at the end of the file, so Position is the total file length
			// in bytes, not a sample count.
			UInt32 l_SamplesPreChannel = (UInt32)(AIFileToFinalize.BaseStream.Position);
	
			AIFileToFinalize.BaseStream.Position = 4;
			// Example: 1000 samples make a file of 44 + 4000 = 4044 bytes, so the RIFF size stored
			// at offset 4 is 4036.
			AIFileToFinalize.Write(l_SamplesPreChannel - 8);

			AIFileToFinalize.BaseStream.Position = 40;
			// Offset 40 is the data-chunk length field. In the same example it receives 4000.
			AIFileToFinalize.Write(l_SamplesPreChannel - 44);

			AIFileToFinalize.Flush();
			AIFileToFinalize.Close();
		}

		/// <summary>
		/// Finalizes and closes any open files, then opens a fresh set with one file per
		/// non-virtual AD channel. In prefix mode, names follow prefix + AD index + "_" + sequence
		/// + ".WAV". For example, prefix "ch", second AD channel, first set gives "ch1_1.WAV".
		/// </summary>
		internal void NewFilesForAll()
		{
			if (m_Files != null)
			{
				for (int i = 0; i < m_Files.Length; i++)
				{
					if (m_Files[i] != null)
					{
						CloseWaveFile(m_Files[i]);
					}
				}
			}

			List<System.IO.BinaryWriter> l_TmpList = new List<BinaryWriter>();

			System.IO.BinaryWriter l_tmpFile = null;
			String l_tmpFileName = null;
			if (m_fileNameMap == null)
			{
				m_NumberOfFilesPerChannel = m_NumberOfFilesPerChannel + 1;
				
				UInt32 l_CurrentChannelToAdd = 0;
				for (int i = 0; i < m_DataSink.ChannelInfos.Length; i++)
				{
					DataSinkChannelInfo l_CurrentInfo = m_DataSink.ChannelInfos[i];
					if (l_CurrentInfo.VirtualChannel > 0)
					{
						continue;
					}

					if (l_CurrentInfo.Type != 3)	// we pack only ADdata
					{
						continue;
					}

					l_tmpFile = CreateNewWaveFile(m_FileNamePrefix + l_CurrentChannelToAdd.ToString() + "_" + m_NumberOfFilesPerChannel.ToString() + ".WAV");
					l_TmpList.Add(l_tmpFile);
					// Counts AD channels only, so gaps left by other channel types never appear in
					// file names.
					l_CurrentChannelToAdd = l_CurrentChannelToAdd + 1;
				}
			}
			else
			{
				for (int i = 0; i < m_DataSink.ChannelInfos.Length; i++)
				{
					DataSinkChannelInfo l_CurrentInfo = m_DataSink.ChannelInfos[i];
					if (l_CurrentInfo.VirtualChannel > 0)
					{
						continue;
					}

					if (l_CurrentInfo.Type != 3)	// we pack only ADdata
					{
						continue;
					}

					l_tmpFileName = "";
					// Map mode looks names up by MeasurementChannelListNumber, and the sequence
					// number is not used.
					if (m_fileNameMap.ContainsKey((UInt32)(l_CurrentInfo.MeasurementChannelListNumber)) == true)
					{
						l_tmpFileName = m_fileNameMap[(UInt32)(l_CurrentInfo.MeasurementChannelListNumber)];
					}

					l_tmpFile = CreateNewWaveFile(l_tmpFileName);
					l_TmpList.Add(l_tmpFile);
				}
			}

			// Replaces the whole array. The new files are in the same channel order that
			// AppendData's l_FileIndex walks.
			m_Files = l_TmpList.ToArray();
		}

		/// <summary>
		/// Map mode never rolls over. In prefix mode the result is true once any file reaches
		/// m_MaxFilesize - 32 bytes; for example, a limit of 1000000 trips at 999968. Because
		/// AppendData writes only after a whole pack, a file can pass this point by up to one pack
		/// before the next check.
		/// </summary>
		internal Boolean NeedNewFiles()
		{
			Boolean l_Ret;

			if (m_fileNameMap != null)
			{
				l_Ret = false;
			}
			else
			{
				l_Ret = false;
				if (m_Files != null)
				{
					for (int i = 0; i < m_Files.Length; i++)
					{
						if (m_Files[i] != null && m_Files[i].BaseStream.Position >= (Int64)(m_MaxFilesize - 32))
						{
							l_Ret = true;
							break;
						}
					}
				}
			}

			return l_Ret;
		}

		/// <summary>
		/// Files are not opened here. Init opens the first set, so AppendData does nothing until
		/// Init has run.
		/// </summary>
		public MAIDataSinkTargetWAV(String AIFilenamesPrefix, UInt64 AIMaxFilesize)
		{
			m_FileNamePrefix = AIFilenamesPrefix;
			m_Files = null;
			m_fileNameMap = null;
			m_MaxFilesize = AIMaxFilesize;
		}

		public override void ConfigMeasure(MAIDataSink AIDataSink)
		{
			m_DataSink = AIDataSink;
		}

		/// <summary>
		/// Returns early if Init has not opened files. Each call gathers one pack of bursts into a
		/// channel-major buffer, then writes each AD channel's block with a single Write.
		/// </summary>
		public override unsafe void AppendData(Byte* AIData, Int32 AILength)
		{
			if (m_Files == null)
			{
				return;
			}

			Byte[] l_FloatBuffer = null;
			UInt32[] l_FloatBufferHelpBuffer = null;
			DataSinkChannelInfo l_CurrentInfo;

			UInt32 l_BurstCount = 0;
			Boolean l_bIncrement = true;

			// Integer division, so any partial burst at the end of the buffer is not counted.
			Int32 l_bburstsInOnePack = (Int32)((UInt32)AILength / m_DataSink.GetRAWBurstSize());
			// The buffer holds AILength * 2 bytes. The offsets below stay inside it only while
			// ChannelInfos.Length * bursts * 4 fits.
			Int32 l_NumberOfSamples = AILength * 2;
			l_FloatBuffer = new Byte[l_NumberOfSamples];
			l_FloatBufferHelpBuffer = new UInt32[1];

			Int32 l_Burstcounter = 0;
			try
			{
				while (l_Burstcounter < l_bburstsInOnePack)
				{
					m_DataSink.SetChannelPointers(AIData, (UInt32)AILength, ref l_BurstCount, l_bIncrement);
					m_DataSink.IncreaseNumberOfProcessedBursts(1);
					l_bIncrement = false;

					// Checked on every burst, but files grow only after the loop, so a rollover
					// can happen only on the first burst of a pack.
					if (NeedNewFiles() == true)
					{
						NewFilesForAll();
					}

					for (int i = 0; i < m_DataSink.ChannelInfos.Length; i++)
					{
						l_CurrentInfo = m_DataSink.ChannelInfos[i];
						if (l_CurrentInfo.VirtualChannel > 0)
						{
							continue;
						}

						if (l_CurrentInfo.Type != 3)	// we pack only ADdata
						{
							continue;
						}

						Boolean l_bClipped = false;
						// Scaled value converted to a 32-bit sample through the one-element array,
						// so BlockCopy can move its bytes.
						l_FloatBufferHelpBuffer[0] = DoubleToPCM32(MAIDataSink.ConvertToDouble(l_CurrentInfo, m_bIsDSPCard, m_bIsAudioCard, ref l_bClipped));
						try
						{
							// Offsets use i, the position in ChannelInfos including skipped
							// entries. With 100 bursts per pack, channel i = 2 at burst 7 lands at
							// byte (2*100 + 7) * 4 = 828.
							System.Buffer.BlockCopy(l_FloatBufferHelpBuffer, 0, l_FloatBuffer, ((Int32)(i * l_bburstsInOnePack) + l_Burstcounter) * 4, 4);
						}
						catch (Exception ex)
						{
							throw ex;
						}
					}
					l_Burstcounter = l_Burstcounter + 1;
				}

				UInt32 l_FileIndex = 0;
				// l_FileIndex counts AD channels only. This maps each AD channel's position in
				// ChannelInfos to its writer in m_Files.
				for (int i = 0; i < m_DataSink.ChannelInfos.Length; i++)
				{
					l_CurrentInfo = m_DataSink.ChannelInfos[i];
					if (l_CurrentInfo.VirtualChannel > 0)
					{
						continue;
					}
					if (l_CurrentInfo.Type != 3)	// we save only ADdata
					{
						continue;
					}

					if (m_Files[l_FileIndex] != null)
					{
						// Writes this channel's contiguous block of l_bburstsInOnePack samples, 4
						// bytes each.
						m_Files[l_FileIndex].Write(l_FloatBuffer, i * l_bburstsInOnePack * 4, l_bburstsInOnePack * 4);
					}

					l_FileIndex = l_FileIndex + 1;
				}

			}
			finally
			{

			}
		}

		/// <summary>
		/// Stores the conversion settings and the sample rate, then opens the first set of files.
		/// The rate must be set before NewFilesForAll, because the headers use it. ConfigMeasure
		/// must come earlier, since NewFilesForAll reads the sink's ChannelInfos.
		/// </summary>
		public override void Init(DateTime AIStarttime, Double AISamplerate, UInt32 AINumberOfTTLChannelsTOMerge, Boolean AIIsDSPCard, Boolean AIIsAudioCard)
		{
			m_uiNumberOfTTLChannelsTOMerge = AINumberOfTTLChannelsTOMerge;
			m_bIsDSPCard = AIIsDSPCard;
			m_bIsAudioCard = AIIsAudioCard;

		    m_Samplerate = (UInt32)AISamplerate;
			NewFilesForAll();
		}

		/// <summary>
		/// Calls DisposeManaged for an explicit dispose and DisposeUnmanaged otherwise.
		/// </summary>
		protected virtual void Dispose(Boolean disposing)
		{
			if (disposing == true)
			{
				DisposeManaged();
			}
			else
			{
				DisposeUnmanaged();
			}
		}

		public sealed override void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

    /// <summary>
    /// The MAIDataSinkChannelMapOPCBase defines the base member for OPC measurement datasink
    /// </summary>
    public abstract partial class MAIDataSinkChannelMapOPCBase : MAIDataSinkChannelMap<object, int, object, int>, System.IDisposable {
        
        /// <summary>
        /// Left null by the constructor.
        /// </summary>
        internal System.Threading.Thread m_ServerUpdateThread;
        
        internal uint m_ServerUpdateRate;
        
        /// <summary>
        /// Maps writable tag names to their value types. The two GetWritableNode methods expose its
        /// keys and values.
        /// </summary>
        internal System.Collections.Generic.Dictionary<string, System.Type> m_ServerTags;
        
        /// <summary>
        /// Called by MAIDataSinkTargetOPC's constructor, one map after another.
        /// </summary>
        internal abstract void OpenConnection();
        
        internal abstract void CloseConnection();
        
        /// <summary>
        /// Declared for subclasses; no caller appears here.
        /// </summary>
        internal abstract void UpdateServer();
        
        /// <summary>
        /// Receives the int key stored in the map's TTL, AD or CT entries, along with a boxed int
        /// or double value.
        /// </summary>
        internal abstract void SetValue(int AITag, object AIValue);
        
        internal MAIDataSinkChannelMapOPCBase(uint AIUpdateRate) {
            this.m_ServerUpdateRate = AIUpdateRate;
            this.m_ServerUpdateThread = null;
        }
        
        /// <summary>
        /// Dictionary keys and values enumerate in matching order, so index i of this array and of
        /// GetWritableNodeTypes describe the same tag.
        /// </summary>
        public string[] GetWritableNodeNames() {
            string[] l_Names = null;
            l_Names = new string[this.m_ServerTags.Count];
            this.m_ServerTags.Keys.CopyTo(l_Names, 0);
            return l_Names;
        }
        
        public System.Type[] GetWritableNodeTypes() {
            System.Type[] l_Types = null;
            l_Types = new System.Type[this.m_ServerTags.Count];
            this.m_ServerTags.Values.CopyTo(l_Types, 0);
            return l_Types;
        }
        
        /// <summary>
        /// Only an explicit dispose does any work, through DisposeManaged.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if ((disposing == true)) {
                this.DisposeManaged();
            }
        }
        
        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// The MAIDataSinkTargetOPC defines the underlying datasink for OPC interface
    /// and will be used internally
    /// </summary>
    internal class MAIDataSinkTargetOPC : IDataSinkTarget, System.IDisposable {
        
        internal uint m_uiNumberOfTTLChannelsTOMerge;
        
        internal bool m_bIsDSPCard;
        
        internal bool m_bIsAudioCard;
        
        internal MAIDataSink m_DataSink;
        
        /// <summary>
        /// Every map receives every converted value in AppendData.
        /// </summary>
        internal MAIDataSinkChannelMapOPCBase[] m_ChannelMaps;
        
        /// <summary>
        /// Connections are opened in the constructor; if one fails, the ones already opened are
        /// closed again.
        /// </summary>
        public MAIDataSinkTargetOPC(MAIDataSinkChannelMapOPCBase[] AIChannelMaps) {
            // The counter is declared outside the try so the catch knows how many maps opened. The
            // map whose OpenConnection threw is not closed. The plain throw rethrows the original
            // exception.
            MAIDataSinkChannelMapOPCBase[] l_TMPMaps = null;
            this.m_ChannelMaps = AIChannelMaps;
            l_TMPMaps = this.m_ChannelMaps;
            int l_TMPMapsCounter = 0;
            try {
            for (
            ; (l_TMPMapsCounter < l_TMPMaps.Length); 
            l_TMPMapsCounter = (l_TMPMapsCounter + 1)) {
                MAIDataSinkChannelMapOPCBase l_CurrentMap = l_TMPMaps[l_TMPMapsCounter];
                l_CurrentMap.OpenConnection();
            }
            }
            catch {
                for (int i = 0; i < l_TMPMapsCounter; i++) {
                    l_TMPMaps[i].CloseConnection();
                }
                throw;
            }
        }
        
        /// <summary>
        /// Closes every map in array order and is used by Dispose(true).
        /// </summary>
        private void CloseConnections() {
            MAIDataSinkChannelMapOPCBase[] l_TMPMaps = null;
            l_TMPMaps = this.m_ChannelMaps;
            int l_TMPMapsCounter = 0;
            for (
            ; (l_TMPMapsCounter < l_TMPMaps.Length); 
            l_TMPMapsCounter = (l_TMPMapsCounter + 1)) {
                MAIDataSinkChannelMapOPCBase l_CurrentMap = l_TMPMaps[l_TMPMapsCounter];
                l_CurrentMap.CloseConnection();
            }
        }
        
        public override void ConfigMeasure(MAIDataSink AIDataSink) {
            this.m_DataSink = AIDataSink;
        }
        
        /// <summary>
        /// Like the TDMS target, this steps burst by burst until SetChannelPointers moves
        /// l_BurstCount to AILength. Each value is pushed to each map at once through SetValue,
        /// with no batching.
        /// </summary>
        public override unsafe void AppendData(byte* AIData, int AILength) {
            DataSinkChannelInfo l_TMPInfo;
            MAIDataSinkChannelMapOPCBase l_CurrentMap = null;
            uint l_BurstCount = 0;
            bool l_bIncrement = true;
            for (
            ; (l_BurstCount < ((uint)(AILength))); 
            ) {
                this.m_DataSink.SetChannelPointers(AIData, ((uint)(AILength)), ref l_BurstCount, l_bIncrement);
                this.m_DataSink.IncreaseNumberOfProcessedBursts(1);
                l_bIncrement = false;
                int l_TMPInfoCounter = 0;
                for (
                ; (l_TMPInfoCounter < this.m_DataSink.ChannelInfos.Length); 
                l_TMPInfoCounter = (l_TMPInfoCounter + 1)) {
                    l_TMPInfo = this.m_DataSink.ChannelInfos[l_TMPInfoCounter];
                    if ((l_TMPInfo.VirtualChannel > 0)) {
                        continue;
                    }
                    MAIDataSinkChannelMapOPCBase[] l_TMPMaps = null;
                    l_TMPMaps = this.m_ChannelMaps;
                    int l_TMPMapsCounter = 0;
                    for (
                    ; (l_TMPMapsCounter < l_TMPMaps.Length); 
                    l_TMPMapsCounter = (l_TMPMapsCounter + 1)) {
                        MAIDataSinkChannelMapOPCBase l_CurrentMapInForEach = l_TMPMaps[l_TMPMapsCounter];
                        // Inside this loop, continue moves to the next map, not the next channel,
                        // so TTL values reach every map.
                        l_CurrentMap = l_CurrentMapInForEach;
                        if ((l_TMPInfo.Type == 1)) {
                            int param = ((int)(MAIDataSink.ConvertToRAW(l_TMPInfo, this.m_uiNumberOfTTLChannelsTOMerge)));
                            l_CurrentMap.SetValue(l_CurrentMap.m_TTLChannelTarget, param);
                            continue;
                        }
                        if ((l_TMPInfo.Type == 3)) {
                            // Values go only to maps that list this channel. A channel can update
                            // a raw tag, a scaled tag, both, or neither.
                            if (l_CurrentMap.m_AD_Raw.ContainsKey(l_TMPInfo.MeasurementChannelListNumber)) {
                                int param = ((int)(MAIDataSink.ConvertToRAW(l_TMPInfo, this.m_uiNumberOfTTLChannelsTOMerge)));
                                l_CurrentMap.SetValue(l_CurrentMap.m_AD_Raw[l_TMPInfo.MeasurementChannelListNumber], param);
                            }
                            if (l_CurrentMap.m_AD_Scaled.ContainsKey(l_TMPInfo.MeasurementChannelListNumber)) {
                                bool l_bClipped = false;
                                double param = MAIDataSink.ConvertToDouble(l_TMPInfo, this.m_bIsDSPCard, this.m_bIsAudioCard, ref l_bClipped);
                                l_CurrentMap.SetValue(l_CurrentMap.m_AD_Scaled[l_TMPInfo.MeasurementChannelListNumber], param);
                            }
                        }
                        if (((l_TMPInfo.Type == 2)
                                    || (l_TMPInfo.Type == 5))) {
                            if (l_CurrentMap.m_CT_Raw.ContainsKey(l_TMPInfo.MeasurementChannelListNumber)) {
                                int param = ((int)(MAIDataSink.ConvertToRAW(l_TMPInfo, this.m_uiNumberOfTTLChannelsTOMerge)));
                                l_CurrentMap.SetValue(l_CurrentMap.m_CT_Raw[l_TMPInfo.MeasurementChannelListNumber], param);
                            }
                            if (l_CurrentMap.m_CT_Scaled.ContainsKey(l_TMPInfo.MeasurementChannelListNumber)) {
                                bool l_bClipped = false;
                                double param = MAIDataSink.ConvertToDouble(l_TMPInfo, this.m_bIsDSPCard, this.m_bIsAudioCard, ref l_bClipped);
                                l_CurrentMap.SetValue(l_CurrentMap.m_CT_Scaled[l_TMPInfo.MeasurementChannelListNumber], param);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Stores the conversion settings used by AppendData, then calls Attach on each map in
        /// order.
        /// </summary>
        public override void Init(System.DateTime AIStarttime, double AISamplerate, uint AINumberOfTTLChannelsTOMerge, bool AIIsDSPCard, bool AIIsAudioCard) {
            this.m_uiNumberOfTTLChannelsTOMerge = AINumberOfTTLChannelsTOMerge;
            this.m_bIsDSPCard = AIIsDSPCard;
            this.m_bIsAudioCard = AIIsAudioCard;
            MAIDataSinkChannelMapOPCBase[] l_TMPMaps = null;
            l_TMPMaps = this.m_ChannelMaps;
            int l_TMPMapsCounter = 0;
            for (
            ; (l_TMPMapsCounter < l_TMPMaps.Length); 
            l_TMPMapsCounter = (l_TMPMapsCounter + 1)) {
                MAIDataSinkChannelMapOPCBase l_CurrentMap = l_TMPMaps[l_TMPMapsCounter];
                l_CurrentMap.Attach();
            }
        }
        
        /// <summary>
        /// Calls Detach on each map in order. Connections stay open until Dispose.
        /// </summary>
        public override void Deinit(ulong AIBurstsRecorded) {
            MAIDataSinkChannelMapOPCBase[] l_TMPMaps = null;
            l_TMPMaps = this.m_ChannelMaps;
            int l_TMPMapsCounter = 0;
            for (
            ; (l_TMPMapsCounter < l_TMPMaps.Length); 
            l_TMPMapsCounter = (l_TMPMapsCounter + 1)) {
                MAIDataSinkChannelMapOPCBase l_CurrentMap = l_TMPMaps[l_TMPMapsCounter];
                l_CurrentMap.Detach();
            }
        }
        
        /// <summary>
        /// Only the explicit dispose path closes the connections.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if ((disposing == true)) {
                this.CloseConnections();
            }
        }
        
        public sealed override void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
