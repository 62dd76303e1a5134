/*
 * Writes a measurement as a pair of files: interlaced signed 32-bit raw words of the non-virtual
 * AD channels, appended to a DAT file through a memory-mapped writer, and a text header named
 * path.hdr describing them. Init deletes an old path.DAT, reads the channel word size and opens
 * the writer. Each AppendData call walks the chunk burst by burst and appends one block of words.
 * Deinit closes the writer and then writes the header, which lists one series per column with its
 * slope and offset in volts, the start date and time, the integer rate and the sample count.
 */
#region Using directives

using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using MemMappedFileIO;

#endregion

namespace Calnoren.MAIExtensions.DAQ
{
    /// <summary>
    /// TAFF compatible file writer class
    /// </summary>
    internal class MAIDataSinkTargetTAFFMat : IDataSinkTarget, IDisposable
    {
        /// <summary>
        /// Base path for both files: the header goes to m_Path + ".hdr", and ClearPrevious looks
        /// for the file name + ".DAT" in the same directory.
        /// </summary>
        string          m_Path;
       
        MMFWriter       m_mmfWriter;
        /// <summary>
        /// Passed to MMFWriter as its maximum raw file size; the one-argument constructor uses
        /// 4000000000.
        /// </summary>
        Int64           m_MaxRawFileSize;
        /// <summary>
        /// Passed to MMFWriter as the growth step; defaults to the system allocation granularity.
        /// </summary>
        Int64           m_RawFileSizeInc;

        MAIDataSink     m_myDataSink;
        UInt32          m_BurstSize;
        double          m_dSampleRate;
        UInt32          m_WordSize;
        DateTime        m_StartTime;
        UInt32          m_uiNumberOfTTLWordsToMerge;
        bool            m_bIsDSPCard;
        int             m_iADCScalingType;



        #region private member functions

        /// <summary>
        /// Series are made only for non-virtual AD channels and named CH_0, CH_1 and so on, in
        /// ChannelInfos order. Each slope is the channel's value for raw word 1 minus its value for
        /// raw word 0, and each offset is the value for raw word 0, so value = offset + slope ×
        /// raw. For example, 0 V at raw 0 and 0.0003 V at raw 1 give slope 3e-4 and offset 0e0.
        /// </summary>
        void     WriteMetaData(ulong AIBurstsRecorded)
        {
            TextWriter m_timHeaderFile;

            System.Globalization.CultureInfo l_ci = new System.Globalization.CultureInfo("en-US");

            // StreamWriter replaces any existing header file of the same name.
            m_timHeaderFile = new StreamWriter(m_Path + ".hdr");
            m_timHeaderFile.WriteLine("DATASET " + Path.GetFileNameWithoutExtension(m_Path));
            m_timHeaderFile.WriteLine("VERSION 1");

            m_timHeaderFile.Write("SERIES ");
            int l_iNumberOfSeries = 0;
            String m_sVertUnit = "", m_sYOffSet = "", m_sSlope = "";
            for (int i = 0; i < m_myDataSink.ChannelInfos.Length; i++)
            {
                DataSinkChannelInfo l_DSTChannelInfo = m_myDataSink.ChannelInfos[i];
                if (l_DSTChannelInfo.VirtualChannel == 0)
                {
                    MAIMeasurementChannelAD l_Channel = l_DSTChannelInfo.m_Channel as MAIMeasurementChannelAD;

                    if (l_Channel != null)
                    {

                        // Each list gets a comma before every series after the first, and each
                        // value a leading space. For example, two series give VERT_UNITS V,V and
                        // SLOPE followed by " 3e-4, 3e-4".
                        if (l_iNumberOfSeries != 0)
                        {
                            m_timHeaderFile.Write(",");
                            m_sVertUnit = m_sVertUnit + ",";
                            m_sYOffSet = m_sYOffSet + ",";
                            m_sSlope = m_sSlope + ",";
                        }

                        m_timHeaderFile.Write("CH_" + l_iNumberOfSeries);
                        l_iNumberOfSeries++;

                        m_sVertUnit = m_sVertUnit + "V";

                        // The two 4-byte buffers differ only in their first byte, so the
                        // difference of their values is the size of one raw step.
                        Byte[] l_RawSource1 = new Byte[4];
                        l_RawSource1[0] = 1;

                        Byte[] l_RawZero1 = new Byte[4];

                        double l_RawZeroAsDouble = l_Channel.RawToDouble(l_RawZero1, 0);
                        double l_Span1 = (l_Channel.RawToDouble(l_RawSource1, 0) - l_RawZeroAsDouble);
                        m_sSlope = m_sSlope + " " + (l_Span1).ToString("0.##################e0", l_ci);


                        double l_RawOffSetAsDouble1 = l_RawZeroAsDouble;
                        m_sYOffSet = m_sYOffSet + " " + (l_RawOffSetAsDouble1).ToString("0.##################e0", l_ci);
                    }
                }
            }
            m_timHeaderFile.WriteLine("");

            
            
            // No culture is passed, so the ':' in the time format is the current culture's time
            // separator.
            m_timHeaderFile.WriteLine("DATE " + m_StartTime.ToString("MM-dd-yyyy"));
            m_timHeaderFile.WriteLine("TIME " + m_StartTime.ToString("HH:mm:ss.fff"));
            
            m_timHeaderFile.WriteLine("FILE_TYPE LONG");
            // The rate is truncated to an integer, so 2500.7 is written as 2500.
            m_timHeaderFile.WriteLine("RATE " + ((Int32)m_dSampleRate).ToString());
            
            m_timHeaderFile.WriteLine("STORAGE_MODE INTERLACED");
            m_timHeaderFile.WriteLine("COMMENT <MAI_TAFFMat>");
            

            m_timHeaderFile.WriteLine("HORZ_UNITS Sec");
            m_timHeaderFile.WriteLine("NUM_SERIES " + (l_iNumberOfSeries).ToString());
            m_timHeaderFile.WriteLine("HORZ_UNITS Sec");
            
            m_timHeaderFile.WriteLine("VERT_UNITS " + m_sVertUnit);
            // The sample count is the burst count given to Deinit, one sample per series per
            // burst.
            m_timHeaderFile.WriteLine("NUM_SAMPS " + AIBurstsRecorded.ToString());
            m_timHeaderFile.WriteLine("X_OFFSET 0");
            m_timHeaderFile.WriteLine("Y_OFFSET " + m_sYOffSet);
            
            m_timHeaderFile.WriteLine("SLOPE " + m_sSlope);
            m_timHeaderFile.WriteLine("DATA ");
            
            
            m_timHeaderFile.Close();
        }

        /// <summary>
        /// The managed and unmanaged paths do the same thing. Setting the field to null makes a
        /// second call, or one after Deinit, do nothing.
        /// </summary>
        void     ReleaseManagedResources()
        {
            if (m_mmfWriter != null)
            {
                m_mmfWriter.Close();
                m_mmfWriter.Dispose();
                m_mmfWriter = null;
            }
        }

        void     ReleaseUnmanagedResources()
        {
            if (m_mmfWriter != null)
            {
                m_mmfWriter.Close();
                m_mmfWriter.Dispose();
                m_mmfWriter = null;
            }
        }
        #endregion priavte member functions

        /// <summary>
        /// Deletes path.DAT from an earlier run, so it cannot be mistaken for new data.
        /// </summary>
        internal void ClearPrevious()
        {
            // A path with no directory part is searched for in the current working directory.
            string l_sDir1 = ".";
            if (!String.IsNullOrEmpty(System.IO.Path.GetDirectoryName(m_Path)))
            {
                l_sDir1 = System.IO.Path.GetDirectoryName(m_Path);
            }

            string[] l_sFiles1 = System.IO.Directory.GetFiles(l_sDir1, System.IO.Path.GetFileName(m_Path) + ".DAT");

            if (l_sFiles1 != null)
            {
                int l_iLength1 = l_sFiles1.Length;
                if (l_iLength1 != 0)
                {
                    for (int i = 0; i < l_sFiles1.Length; i++)
                    {
                        // Substring(1) drops the dot of the extension, so ".DAT" gives "DAT".
                        string l_sExt1 = System.IO.Path.GetExtension(l_sFiles1[i]).Substring(1);

                        uint l_iEnd = 0;
                        // The Equals test is case-sensitive; a numeric extension is also accepted
                        // for deletion.
                        if (l_sExt1.Equals("DAT") || UInt32.TryParse(l_sExt1, out l_iEnd))
                        {
                            System.IO.File.Delete(l_sFiles1[i]);
                        }
                    }
                }
            }
        }
        #region construction / destruction

        /// <summary>
        /// Both the size limit and the growth step are passed through to MMFWriter unchanged.
        /// </summary>
        public MAIDataSinkTargetTAFFMat(string AIFIlename, Int64 AIMaximumFilesize, Int64 AIFilesizeIncrease)
        {
            m_Path = AIFIlename;
            m_mmfWriter = null;
            m_MaxRawFileSize = AIMaximumFilesize;
            m_RawFileSizeInc = AIFilesizeIncrease;
        }

        
        public MAIDataSinkTargetTAFFMat(string AIFIlename, Int64 AIMaximumFilesize)
        {
            m_Path = AIFIlename;
            m_mmfWriter = null;
            m_MaxRawFileSize = AIMaximumFilesize;
            m_RawFileSizeInc = MMFWriter.GetSystemAllocationGranularity();
        }


        /// <summary>
        /// With no limit given, the DAT file is capped at 4000000000 bytes.
        /// </summary>
        public MAIDataSinkTargetTAFFMat(string AIFIlename)
        {
            m_Path = AIFIlename;
            m_mmfWriter = null;
            m_MaxRawFileSize = 4000000000;
            m_RawFileSizeInc = MMFWriter.GetSystemAllocationGranularity();
        }

         /// <summary>
         /// The finalizer closes and disposes the writer if Dispose was never called.
         /// </summary>
         ~MAIDataSinkTargetTAFFMat()
        {
            Dispose(false);
        }

        
        #endregion construction / destruction

        #region IDataSinkTarget members

        public override void ConfigMeasure(MAIDataSink AIDataSink)
        {
            m_myDataSink = AIDataSink;
        }

        /// <summary>
        /// ChannelInfos must already be filled. m_WordSize ends up as the word size of the last
        /// non-virtual channel. The old DAT file is deleted before the new writer opens.
        /// </summary>
        public override void Init(DateTime AIStarttime, double AISamplerate, UInt32 AINumberOfTTLChannelsTOMerge, [MarshalAs(UnmanagedType.U1)] bool AIIsDSPCard, Int32 AIADCScalingType)
        {
            m_dSampleRate = AISamplerate;
            m_StartTime = AIStarttime;
            m_uiNumberOfTTLWordsToMerge = AINumberOfTTLChannelsTOMerge;
            m_bIsDSPCard = AIIsDSPCard;
            m_iADCScalingType = AIADCScalingType;

            m_BurstSize = m_myDataSink.GetRAWBurstSize();
            m_WordSize = 1;

            ClearPrevious();

            for (int i = 0; i < m_myDataSink.ChannelInfos.Length; i++)
			{
                DataSinkChannelInfo l_DSTChannelInfo = m_myDataSink.ChannelInfos[i];
                if (l_DSTChannelInfo.VirtualChannel == 0)
                {
                    m_WordSize = l_DSTChannelInfo.WordSizeInBytes;
                }
            }

            m_mmfWriter = new MMFWriter(m_MaxRawFileSize, m_RawFileSizeInc);
            m_mmfWriter.Open(m_Path, "DAT", false);

        }
        /// <summary>
        /// Writes the raw words of the real AD channels of every burst, interlaced, as 32 bit values
        /// in the order of the series in the header.
        /// </summary>
        public override unsafe void AppendData(byte* AIData, int AILength)
        {
            // Before Init, or after Deinit or Dispose, there is no writer and the data is dropped
            // without being counted.
            if (m_mmfWriter == null)
            {
                return;
            }
            UInt32 l_uiPos = 0;
            bool l_bNewChunk = true;
            // Words for the whole call collect in memory and go out in one Append at the end.
            MemoryStream l_Block = new MemoryStream();
            BinaryWriter l_Writer = new BinaryWriter(l_Block);
            while (l_uiPos < (UInt32)AILength)
            {
                // SetChannelPointers advances l_uiPos by ref. Only the first burst of the call is
                // flagged as a new chunk.
                m_myDataSink.SetChannelPointers(AIData, (UInt32)AILength, ref l_uiPos, l_bNewChunk);
                // One burst is counted per loop pass.
                m_myDataSink.IncreaseNumberOfProcessedBursts(1);
                l_bNewChunk = false;
                // Same filter and order as the header's series, so column i of every burst row
                // belongs to CH_i.
                foreach (DataSinkChannelInfo l_Info in m_myDataSink.ChannelInfos)
                {
                    if (l_Info.VirtualChannel == 0 && l_Info.m_Channel is MAIMeasurementChannelAD)
                    {
                        // AD words are signed (the header's slope and offset are made so): a 2 byte word keeps its sign in the LONG
                        UInt32 l_uiRaw = MAIDataSink.ConvertToRAW(l_Info, m_uiNumberOfTTLWordsToMerge);
                        // For example, a 2-byte raw value of 0xFFFF is written as -1. A 4-byte
                        // value is reinterpreted as Int32 as it is.
                        l_Writer.Write(l_Info.WordSizeInBytes == 2 ? (Int32)(Int16)l_uiRaw : (Int32)l_uiRaw);
                    }
                }
            }
            // BinaryWriter writes each Int32 as 4 little-endian bytes. For example, 3 series over
            // 100 bursts give 1200 bytes.
            byte[] l_Bytes = l_Block.ToArray();
            // Pinning keeps the array from moving while the writer copies from its address.
            fixed (byte* l_pBytes = l_Bytes)
            {
                m_mmfWriter.Append(new IntPtr(l_pBytes), l_Bytes.Length);
            }
        }

        public override void Deinit(UInt64 AIBurstsRecorded)
        {

            // The header is written in the finally block, so it is produced even if closing the
            // writer throws.
            try 
            {
		
                if (m_mmfWriter != null)
                {
                    m_mmfWriter.Close();
                    m_mmfWriter.Dispose();
                    m_mmfWriter = null;
                }
			}

	        finally
	        {
                 WriteMetaData(AIBurstsRecorded);
	        }

        }
        #region IDisposable Member

        [HandleProcessCorruptedStateExceptions] 
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]  bool disposing)
        {
            if (disposing)
            {
                ReleaseManagedResources();
            }
            else
            {
                ReleaseUnmanagedResources();
            }
        } // Dispose()
        
        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion IDataSinkTarget members

    }
}
