/*
 * Records a measurement as raw files written through an MMFWriter plus a text header. Init needs
 * the sink from ConfigMeasure. It stores the run settings, deletes leftover raw files with the
 * same base name, picks a word size and opens the writer. Deinit closes the writer and then, in a
 * finally block, writes the .hdr file. That file lists one series per non-virtual AD channel with
 * its slope and offset, and gives the burst count as the sample count.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using MemMappedFileIO;

namespace Calnoren.MAIExtensions.DAQ
{
#pragma warning disable API001
    internal class MAIDataSinkTargetTAFFMat : IDataSinkTarget, IDisposable
#pragma warning restore API001
    {
        /// <summary>
        /// Base path used for the raw files, for the .hdr header and for the file search in
        /// ClearPrevious.
        /// </summary>
        private string m_Path;

        private MMFWriter m_mmfWriter;

        /// <summary>
        /// Both values are passed to the MMFWriter constructor in Init. The increment defaults to
        /// MMFWriter.GetSystemAllocationGranularity().
        /// </summary>
        private long m_MaxRawFileSize;
        private long m_RawFileSizeInc;

        private MAIDataSink m_myDataSink;
        private UInt32 m_BurstSize;
        private double m_dSampleRate;
        private uint m_WordSize;
        private DateTime m_StartTime;
        private uint m_uiNumberOfTTLWordsToMerge;
        private UInt32 m_bIsDspCard;
        private UInt32 m_bIsAudioCard;

        private void WriteMetaData(UInt64 AIBurstsRecorded)
        {
            TextWriter _textWrite;
            int i;
            string _sSeries;
            string _sSlopes;
            string _sOffsets;
            int iNumberOfSeries = 0;
            MAIMeasurementChannelAD _ChannelAD;
            int iNumberOfVirtualDAQs = 0;
            byte[] _b1 = null;
            CultureInfo _ciUS = null;

            _ciUS = new CultureInfo("en-US");

            // This creates or overwrites the .hdr file, so a repeated Deinit replaces the header.
            _textWrite = new StreamWriter(m_Path + ".hdr");

            _textWrite.WriteLine("DATASET " + Path.GetFileNameWithoutExtension(m_Path));
            _textWrite.WriteLine("VERSION 1");
            _textWrite.Write("SERIES ");

            iNumberOfSeries = 0;
            int iNumberOfChannels = 0;

            _sSeries = "";
            _sSlopes = "";
            _sOffsets = "";

            /* Summarize Data */

            for (i = 0; i < m_myDataSink.ChannelInfos.Length; i++)
            {
                // Only non-virtual AD channels become series, and virtual channels and other
                // channel types are skipped. Series names CH_0, CH_1 and so on count the kept
                // channels, not the channel index.
                if (m_myDataSink.ChannelInfos[i].VirtualChannel != 0)
                { continue; }

                _ChannelAD = m_myDataSink.ChannelInfos[i].m_Channel as MAIMeasurementChannelAD;
                if (_ChannelAD == null)
                { continue; }

                if (iNumberOfSeries != 0)
                {
                    _textWrite.Write(",");
                    _sSeries += ",";
                    _sSlopes += ",";
                    _sOffsets += ",";
                }

                _textWrite.Write("CH_" + iNumberOfSeries);
                iNumberOfChannels = (int)m_myDataSink.ChannelInfos[i].WordSizeInBytes;

                iNumberOfVirtualDAQs++;

                _sSeries += "V";

                // The offset is the value of an all-zero raw word. The slope is the value of a
                // word whose first byte is 1, minus that offset. If RawToDouble gives -10 for the
                // zero word and -9.9995 for the other, the offset is -10 and the slope is 0.0005.
                _b1 = new byte[4];
                _b1[0] = 1;
                byte[] _b2 = new byte[4];


                double _dMinimalVoltage = _ChannelAD.RawToDouble(_b2, 0);
                double _dMaximalVoltage = _ChannelAD.RawToDouble(_b1, 0) - _dMinimalVoltage;

                // en-US with this exponent format gives a point decimal and up to 18 fraction
                // digits, so 0.0005 becomes 5e-4 and -10 becomes -1e1.
                _sSlopes += " " + _dMaximalVoltage.ToString("0.##################e0", _ciUS);
                _sOffsets += " " + _dMinimalVoltage.ToString("0.##################e0", _ciUS);

                iNumberOfSeries++;
            }

            _textWrite.WriteLine("");

            // DATE and TIME are formatted with the current culture, so ':' becomes its time
            // separator.
            _textWrite.WriteLine("DATE " + m_StartTime.ToString("MM-dd-yyyy"));
            _textWrite.WriteLine("TIME " + m_StartTime.ToString("HH:mm:ss.fff"));
            _textWrite.WriteLine("FILE_TYPE LONG");
            // The rate is truncated to an int, so 2500.7 is written as 2500.
            _textWrite.WriteLine("RATE " + (int)m_dSampleRate);
            _textWrite.WriteLine("STORAGE_MODE INTERLACED");
            _textWrite.WriteLine("COMMENT <MAI_TAFFMat>");
            _textWrite.WriteLine("HORZ_UNITS Sec");
            _textWrite.WriteLine("NUM_SERIES " + iNumberOfVirtualDAQs);
            _textWrite.WriteLine("HORZ_UNITS Sec");
            _textWrite.WriteLine("VERT_UNITS " + _sSeries);
            // NUM_SAMPS is the burst count passed to Deinit.
            _textWrite.WriteLine("NUM_SAMPS " + AIBurstsRecorded);
            _textWrite.WriteLine("X_OFFSET 0");
            _textWrite.WriteLine("Y_OFFSET " + _sOffsets);
            _textWrite.WriteLine("SLOPE " + _sSlopes);
            _textWrite.WriteLine("DATA ");

            _textWrite.Close();
        }

        internal void ClearPrevious()
        {
            string[] _sFiles;
            int i;
            string _ext;
            UInt32 _uiDummy = 0;
            string _sPath = ".";

            // When the path has no directory part, the search runs in the current directory.
            if (!string.IsNullOrEmpty(Path.GetDirectoryName(m_Path)))
            {
                _sPath = Path.GetDirectoryName(m_Path);
            }

            _sFiles = Directory.GetFiles(_sPath, Path.GetFileName(m_Path) + ".*");

            if (_sFiles == null)
            { return; }

            if (_sFiles.Length == 0)
            { return; }

            for (i = 0; i < _sFiles.Length; i++)
            {
                // TrimStart drops the dot of the extension; a file without an extension gives an
                // empty string and is kept.
                _ext = Path.GetExtension(_sFiles[i]).TrimStart('.');
                _uiDummy = 0;
                // Only files whose extension is exactly DAT (ordinal and case-sensitive) or an
                // unsigned number are deleted. For example, run.DAT and run.001 go, while run.hdr
                // stays until the next header overwrites it.
                if (_ext.Equals("DAT") || UInt32.TryParse(_ext, out _uiDummy))
                {
                    File.Delete(_sFiles[i]);
                }
            }
        }

#pragma warning disable API001
        /// <summary>
        /// The three constructors differ only in their size defaults, and none opens a file; that
        /// happens in Init.
        /// </summary>
        public MAIDataSinkTargetTAFFMat(string AIFIlename, long AIMaximumFilesize, long AIFilesizeIncrease)
#pragma warning restore API001
        {
            m_Path = AIFIlename;
            m_mmfWriter = null;
            m_MaxRawFileSize = AIMaximumFilesize;
            m_RawFileSizeInc = AIFilesizeIncrease;
        }

        public MAIDataSinkTargetTAFFMat(string AIFIlename, long AIMaximumFilesize)
        {
            m_Path = AIFIlename;
            m_mmfWriter = null;
            m_MaxRawFileSize = AIMaximumFilesize;
            m_RawFileSizeInc = MMFWriter.GetSystemAllocationGranularity();
        }

        public MAIDataSinkTargetTAFFMat(string AIFIlename)
        {
            m_Path = AIFIlename;
            m_mmfWriter = null;
            m_MaxRawFileSize = 4000000000; // 4 Byte (= 2147483647) is too small
            m_RawFileSizeInc = MMFWriter.GetSystemAllocationGranularity();
        }

        private void Dispose_Internal()
        {
            // The field is set to null after Close and Dispose, so Deinit, Dispose and the
            // finalizer together release the writer at most once.
            if (m_mmfWriter != null)
            {
                m_mmfWriter.Close();
                ((IDisposable)(m_mmfWriter)).Dispose();
                m_mmfWriter = null;
            }
        }

        private void Finalize_Internal()
        {
            if (m_mmfWriter != null)
            {
                m_mmfWriter.Close();
                ((IDisposable)(m_mmfWriter)).Dispose();
                m_mmfWriter = null;
            }
        }

        /// <summary>
        /// megagood tuning: supressing CA1063 code analysis error
        /// Reason: Implementation of Dispose complies with the dispose pattern!
        /// </summary>
#pragma warning disable CA1063 // Die Implementation von "IDisposable" muss den Richtlinien des Wegwerfprinzips entsprechen.
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
#pragma warning disable API001
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool t)
#pragma warning restore API001
        {
            if (t)
            {
                // get rid of managed resources
                this.Dispose_Internal();
            }
            else
            {
                // get rid of unmanaged resources
                this.Finalize_Internal();
            }
        }

        /// <summary>
        /// Finalizer of the file target
        /// </summary>
        ~MAIDataSinkTargetTAFFMat()
        {
            Dispose(false);
        }

        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
#pragma warning restore CA1063 // Die Implementation von "IDisposable" muss den Richtlinien des Wegwerfprinzips entsprechen.

        public override void ConfigMeasure(MAIDataSink AIDataSink)
        {
            m_myDataSink = AIDataSink;
        }

        public override void Init(DateTime AIStarttime, double AISamplerate, uint AINumberOfTTLChannelsTOMerge, [MarshalAs(UnmanagedType.U1)]bool AIIsDSPCard, [MarshalAs(UnmanagedType.U1)]bool AIIsAudioCard)
        {
            m_dSampleRate = AISamplerate;
            m_StartTime = AIStarttime;
            m_uiNumberOfTTLWordsToMerge = AINumberOfTTLChannelsTOMerge;
            m_bIsDspCard = (uint)(AIIsDSPCard ? 1 : 0);
            m_bIsAudioCard = (uint)(AIIsAudioCard ? 1 : 0);

            // The burst size comes from the sink, so ConfigMeasure must have run.
            m_BurstSize = m_myDataSink.GetRAWBurstSize();

            m_WordSize = 1;

            /* Clear previous */
            ClearPrevious();

            int i;
            // m_WordSize ends as the word size of the last non-virtual channel, or 1 if every
            // channel is virtual.
            for (i = 0; i < m_myDataSink.ChannelInfos.Length; i++)
            {
                if (m_myDataSink.ChannelInfos[i].VirtualChannel == 0)
                {
                    m_WordSize = m_myDataSink.ChannelInfos[i].WordSizeInBytes;
                }
            }

            // The writer is created only after ClearPrevious, so the new recording's files are not
            // deleted.
            m_mmfWriter = new MMFWriter(m_MaxRawFileSize, m_RawFileSizeInc);
            m_mmfWriter.Open(m_Path, "DAT", false);
        }

        public override void Deinit(UInt64 AIBurstsRecorded)
        {
            string _sTest = null;
            try
            {
                if (m_mmfWriter != null)
                {
                    m_mmfWriter.Close();
                    ((IDisposable)(m_mmfWriter)).Dispose();
                    m_mmfWriter = null;
                }
            }
            finally
            {
                _sTest = Convert.ToString(AIBurstsRecorded);

                // The header is written in finally, so it appears even if closing the writer
                // throws. That exception then propagates after the header is written.
                WriteMetaData(AIBurstsRecorded);

            }
        }
    }
}
