/*
 * Keeps a rolling window of recent measurement rows for preview. AddDataColumn defines the
 * columns, and AddRow or AddRowAsBlob append a timestamp plus one value per column under
 * m_oLockme. Update then copies the lists into snapshot arrays, which the min/max, average, RMS,
 * indexer and property readers use. Running sums and sums of squares change as each sample enters
 * and leaves the window, so Update gets average and RMS without rescanning the buffer. Readers
 * therefore see the state of the last Update, not rows added since. The tick frequency is held by
 * the parent sink and only forwarded.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace Calnoren
{
    /// <summary>
    /// Class for preview of measurement data
    /// </summary>
    public class MAIDataSinkPreview : IDisposable
    {

        #region PrivatVars
        bool m_bEnabled;
        bool m_bUIUpdate;
        /// <summary>
        /// Window length in rows for every column and for the timestamp list. It starts at 0, so
        /// until MaxTickCount is set, each added sample is removed again at once.
        /// </summary>
        UInt32 m_uiMaxLength;
        /// <summary>
        /// Guards the lists, the column count and the running sums between the thread adding rows
        /// and callers of Update, Clear, AddDataColumn and MaxTickCount.
        /// </summary>
        internal object m_oLockme;
        internal List<string> m_ColumnNames;
        internal List<Type> m_ColumnTypes;
        /// <summary>
        /// Holds one List&lt;double&gt; or List&lt;UInt32&gt; per column, in the same order as
        /// m_ColumnNames and m_ColumnTypes. AddRowAsBlob and Update tell the two kinds apart with
        /// 'as' casts.
        /// </summary>
        internal List<object> m_Columns;
        internal List<DateTime> m_Timestamps;
        /// <summary>
        /// Snapshot arrays (double[] or UInt32[]) made by Update. All readers use these, not the
        /// live lists.
        /// </summary>
        internal object[] m_ColumnArray;
        internal DateTime[] m_TimestArray;
        internal int m_ColumnCount;
        /// <summary>
        /// Per-column results of the last Update, indexed like m_Columns.
        /// </summary>
        internal double[] m_RMSArray;
        internal double[] m_AvgArray;
        /// <summary>
        /// Running sum of the values currently in each column's window. It is added to on each new
        /// sample and reduced when the oldest sample is dropped.
        /// </summary>
        internal double[] m_SumArray;
        /// <summary>
        /// Same bookkeeping as m_SumArray, but for squared values, so RMS needs no rescan.
        /// </summary>
        internal double[] m_SumOfSquaresArray;
        internal MAIDataSink m_Parent;

        #endregion

        #region CommonMethods

        /// <summary>
        /// Forwards the frequency to the parent sink while holding this preview's lock.
        /// </summary>
        void SetPreviewTickFrequency(double AINewFrequency)
        {
            System.Threading.Monitor.Enter(m_oLockme);
            m_Parent.SetPreviewTickFrequency(AINewFrequency);
            System.Threading.Monitor.Exit(m_oLockme);
        }

        double GetPreviewTickFrequency()
        {
            double dRet = m_Parent.GetPreviewTickFrequency();

            return dRet;
        }

        /// <summary>
        /// Starts with no columns. The snapshot and statistics arrays stay null until the first
        /// AddDataColumn creates them.
        /// </summary>
        internal MAIDataSinkPreview(MAIDataSink AIParent)
        {
            m_Parent = AIParent;
            m_uiMaxLength = 0;
            m_ColumnCount = 0;
            m_oLockme = new object();
            m_ColumnNames = new List<string>();
            m_ColumnTypes = new List<Type>();
            m_Columns = new List<object>();
            m_Timestamps = new List<DateTime>();
        }


        #endregion

        #region InternalMethods

        /// <summary>
        /// Linear search by exact name. It returns -1 for an unknown name, and indexing an array
        /// with -1 throws IndexOutOfRangeException in the callers.
        /// </summary>
        internal int GetColIndex(string AIName)
        {
            int iIndex = m_ColumnNames.IndexOf(AIName);
            return iIndex;
        }

        /// <summary>
        /// Same as AddRowAsBlob, with the values passed as a params list.
        /// </summary>
        internal void AddRow(DateTime AITimestamp, params object[] AIValues)
        {
            AddRowAsBlob(AITimestamp, AIValues);
        }

        /// <summary>
        /// Appends one row and trims every list to m_uiMaxLength, keeping the running sums in step.
        /// Values beyond the column count are ignored, and fewer values than columns throws before
        /// the lock is taken.
        /// </summary>
        internal void AddRowAsBlob(DateTime AITimestamp, object[] AIValues)
        {
            if (m_Columns.Count > AIValues.Length)
                throw new ArgumentOutOfRangeException("AIValues");

            System.Threading.Monitor.Enter(m_oLockme);
            try
            {

            m_Timestamps.Add(AITimestamp);
            // A while rather than an if, so that after MaxTickCount is lowered the whole surplus
            // is trimmed in one call.
            while (m_Timestamps.Count > m_uiMaxLength)
                m_Timestamps.RemoveAt(0);

            for (int i = 0; i < m_ColumnCount; i++)
            {
                List<double> dbllist = m_Columns[i] as List<double>;
                List<UInt32> uintlist = m_Columns[i] as List<UInt32>;
                double wert;
                double val = Convert.ToDouble(AIValues[i]);
                // Example with a window of 3 and values 1, 2, 3: sum 6 and squares 14. Adding 4
                // gives 10 and 30, and dropping 1 leaves 9 and 29, so Update yields average 3 and
                // RMS sqrt(29/3) ≈ 3.11.
                m_SumOfSquaresArray[i] += val * val;
                m_SumArray[i] += val;
                if (dbllist != null)
                {
                    dbllist.Add((double)AIValues[i]);
                    while (dbllist.Count > m_uiMaxLength)
                    {
                        // The dropped oldest value leaves both sums, so they always cover exactly
                        // the samples still in the list.
                        wert = dbllist[0];
                        m_SumOfSquaresArray[i] -= wert * wert;
                        m_SumArray[i] -= wert;
                        dbllist.RemoveAt(0);
                    }
                }
                else if (uintlist != null)
                {
                    uintlist.Add((UInt32)AIValues[i]);
                    while (uintlist.Count > m_uiMaxLength)
                    {
                        // The UInt32 is widened to double before squaring, so large values do not
                        // overflow the product.
                        wert = uintlist[0];
                        m_SumOfSquaresArray[i] -= wert * wert;
                        m_SumArray[i] -= wert;
                        uintlist.RemoveAt(0);
                    }
                }
            }

            }
            finally
            {
                System.Threading.Monitor.Exit(m_oLockme);
            }
        }

        /// <summary>
        /// Takes a snapshot under the lock. Timestamps and each column are copied to arrays, and
        /// average and RMS are derived from the running sums divided by the current row count. It
        /// must run before readers can see newly added rows.
        /// </summary>
        public void Update()
        {
            System.Threading.Monitor.Enter(m_oLockme);

            m_TimestArray = m_Timestamps.ToArray();

            for (int i = 0; i < m_ColumnCount; i++)
            {
                Array list;
                List<double> dbllist = m_Columns[i] as List<double>;
                List<UInt32> uintlist = m_Columns[i] as List<UInt32>;
                if (dbllist != null)
                    list = dbllist.ToArray();
                else
                    list = uintlist.ToArray();
                m_ColumnArray[i] = list;
                // For an empty column both divisions are 0/0, giving NaN for RMS and average.
                m_RMSArray[i] = Math.Sqrt(m_SumOfSquaresArray[i] / list.Length);
                m_AvgArray[i] = m_SumArray[i] / list.Length;
            }


            System.Threading.Monitor.Exit(m_oLockme);
        }
        #endregion

        #region PublicMethods

        /// <summary>
        /// Removes all column definitions and buffered rows. After this, AddRow records only
        /// timestamps until columns are added again.
        /// </summary>
        public void Clear()
        {
            System.Threading.Monitor.Enter(m_oLockme);
            m_ColumnNames.Clear();
            m_ColumnTypes.Clear();
            m_Columns.Clear();
            m_Timestamps.Clear();

            m_ColumnCount = 0;
            System.Threading.Monitor.Exit(m_oLockme);
        }

        /// <summary>
        /// Adds a data column to be plotted
        /// </summary>
        /// <param name="AIName">Name of the column</param>
        /// <param name="AIType">.NET-data type of the column's content</param>
        public void AddDataColumn(string AIName, Type AIType)
        {
            // Duplicate names are rejected. Adding a column rebuilds all lists and arrays for the
            // new count and clears the timestamps, so every buffered row and running sum is
            // discarded; columns should be defined before data arrives.
            if (m_ColumnNames.Contains(AIName))
                throw new ArgumentException("AIName");

            System.Threading.Monitor.Enter(m_oLockme);
            m_ColumnNames.Add(AIName);
            m_ColumnTypes.Add(AIType);
            m_ColumnCount++;
            m_Columns.Clear();

            m_TimestArray = new DateTime[0];
            m_ColumnArray = new object[m_ColumnCount];
            m_RMSArray = new double[m_ColumnCount];
            m_AvgArray = new double[m_ColumnCount];
            m_SumArray = new double[m_ColumnCount];
            m_SumOfSquaresArray = new double[m_ColumnCount];

            for (int i = 0; i < m_ColumnNames.Count; i++)
            {
                // Only typeof(double) gets a double list. Every other type, not just UInt32, is
                // buffered as UInt32, so its values must arrive as boxed UInt32 in AddRow.
                if (m_ColumnTypes[i] == typeof(double))
                {
                    m_ColumnArray[i] = new double[0];
                    m_Columns.Add(new List<double>());
                }
                else
                {
                    m_ColumnArray[i] = new UInt32[0];
                    m_Columns.Add(new List<UInt32>());
                }
            }

            m_Timestamps.Clear();
            System.Threading.Monitor.Exit(m_oLockme);
        }


        /// <summary>
        /// Returns the smallest value in the column's snapshot from the last Update, or 0 when that
        /// snapshot is empty.
        /// </summary>
        public double GetBufferMin(string AIColumnname)
        {
            double wertMin;

            int col = GetColIndex(AIColumnname);
            wertMin = GetBufferMin(col);

            return wertMin;
        }
        public double GetBufferMin(int AIColumnIndex)
        {
            double wertMin;

            Array list = (Array)this.m_ColumnArray[AIColumnIndex];
            if (list == null)
                wertMin=0;
            else if (list.Length == 0)
                wertMin=0;
            else
            {
                wertMin = Convert.ToDouble(list.GetValue(0));
                for (int n = 1; n < list.Length; n++)
                {
                    double wert = Convert.ToDouble(list.GetValue(n));
                    if (wertMin > wert)
                        wertMin = wert;
                }
            }

            return wertMin;
        }


        public double GetBufferMax(string AIColumnname)
        {
            double wertMax;

            int col = GetColIndex(AIColumnname);
            wertMax = GetBufferMax(col);

            return wertMax;
        }

        public double GetBufferMax(int AIColumnIndex)
        {
            double wertMax;

            // Mirror of GetBufferMin. For example, a snapshot {3, 7, 5} gives 7, and an empty one
            // gives 0.
            Array list = (Array)this.m_ColumnArray[AIColumnIndex];
            if (list == null)
                wertMax = 0;
            else if (list.Length == 0)
                wertMax = 0;
            else
            {
                wertMax = Convert.ToDouble(list.GetValue(0));
                for (int n = 1; n < list.Length; n++)
                {
                    double wert = Convert.ToDouble(list.GetValue(n));
                    if (wertMax < wert)
                        wertMax = wert;
                }
            }

            return wertMax;
        }

        public void GetBufferMaxMin(string AIColumnname, out double AOMaximum, out double AOMinimum)
        {
            int col = GetColIndex(AIColumnname);
            GetBufferMaxMin(col, out AOMaximum, out AOMinimum);
        }

        /// <summary>
        /// Finds both extremes in one pass. Both outputs stay 0 for a null or empty snapshot; {3,
        /// 7, 5} gives maximum 7 and minimum 3.
        /// </summary>
        public void GetBufferMaxMin(int AIColumnIndex, out double AOMaximum, out double AOMinimum)
        {
            AOMaximum = 0;
            AOMinimum = 0;
            Array list = (Array)this.m_ColumnArray[AIColumnIndex];
            if (list == null)
                return;
            if (list.Length == 0)
                return;
            {
                AOMaximum = Convert.ToDouble(list.GetValue(0));
                AOMinimum = AOMaximum;
                for (int n = 1; n < list.Length; n++)
                {
                    double wert = Convert.ToDouble(list.GetValue(n));
                    if (AOMinimum > wert)
                        AOMinimum = wert;
                    if (AOMaximum < wert)
                        AOMaximum = wert;
                }
            }
        }

        /// <summary>
        /// Returns the overall average value of a particular data column
        /// </summary>
        public double GetAverage(string AIColumnName)
        {
            double ret;

            // Reads the value computed by the last Update, not the live window.
            int index = GetColIndex(AIColumnName);
            ret = m_AvgArray[index];

            return ret;
        }

        /// <summary>
        /// Returns the overall average value of a particular data column
        /// </summary>
        public double GetAverage(int AIColumnIndex)
        {
            double ret = m_AvgArray[AIColumnIndex];

            return ret;
        }

        /// <summary>
        /// Returns the root mean square of values for a particular column
        /// </summary>
        public double GetRootMeanSquare(string AIColumnName)
        {
            double ret;

            int index = GetColIndex(AIColumnName);
            // Like GetAverage, the result comes from the last Update, and an unknown name yields
            // index -1, which throws.
            ret = m_RMSArray[index];

            return ret;
        }

        /// <summary>
        /// Returns the root mean square of values for a particular column
        /// </summary>
        public double GetRootMeanSquare(int AIColumnIndex)
        {
            double ret = m_RMSArray[AIColumnIndex];

            return ret;
        }
        #endregion

        #region PublicProperties
        /// <summary>
        /// Gets Or Sets the state of this preview
        /// </summary>
        public bool Enabled
        {
            get
            {
                bool bRet = m_bEnabled;
                return bRet;
            }
            set
            {
                m_bEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the frequency of the preview ticks
        /// </summary>
        public double TickFrequency
        {
            get
            {
                // The value lives in the parent sink; this preview keeps no copy of it.
                double dRet = GetPreviewTickFrequency();
                return dRet;
            }
            set
            {
                SetPreviewTickFrequency(value);
            }
        }

        /// <summary>
        /// Gets or Sets the maximum number of ticks to be buffered for preview
        /// </summary>
        public UInt32 MaxTickCount
        {
            get
            {
                UInt32 uiRet = m_uiMaxLength;
                return uiRet;
            }
            set
            {
                // Taken under the lock so that AddRowAsBlob sees one consistent limit during its
                // trim loops. A smaller value only takes effect on the next added row.
                System.Threading.Monitor.Enter(m_oLockme);
                m_uiMaxLength = value;
                System.Threading.Monitor.Exit(m_oLockme);
            }
        }

        /// <summary>
        /// Returns the number of added data columns (disregarding the time column)
        /// </summary>
        public int DataColumnCount
        {
            get
            {
                // Equals m_ColumnCount, since AddDataColumn rebuilds m_Columns with one list per
                // name.
                int iRet = m_Columns.Count;
                return iRet;
            }
        }

        /// <summary>
        /// Returns a list of data column names
        /// </summary>
        public string[] DataColumnNames
        {
            get
            {
                // Builds a new array on each call, so changing it does not affect the columns.
                string[] sRet = m_ColumnNames.ToArray();
                return sRet;
            }
        }

        /// <summary>
        /// Returns an array of the data colum types
        /// </summary>
        public Type[] DataColumnTypes
        {
            get
            {
                Type[] tRet = m_ColumnTypes.ToArray();
                return tRet;
            }
        }

        /// <summary>
        /// Returns an array of the timestamps
        /// </summary>
        public DateTime[] Timestamps
        {
            get
            {
                // Returns the array made by the last Update itself, not a copy.
                DateTime[] dRet = m_TimestArray;
                return dRet;
            }
        }

        /// <summary>
        /// Returns an array of the average buffer values for each channel
        /// </summary>
        public double[] Averages
        {
            get
            {
                // This is the same array instance that Update writes into, so its contents change
                // on the next Update. AddDataColumn replaces it with a new instance.
                double[] dRet = m_AvgArray;
                return dRet;
            }
        }

        /// <summary>
        /// Returns an array of the root mean squares of values for each channel
        /// </summary>
        public double[] RootMeanSquares
        {
            get
            {
                double[] dRet = m_RMSArray;
                return dRet;
            }
        }

        /// <summary>
        /// Indexer for accessing the columns by their name
        /// </summary>
        /// <param name="AIColumnname">Name of the data column</param>
        /// <returns>Array of column values</returns>
        public IEnumerable this[string AIColumnname]
        {
            get
            {
                IEnumerable ret;
                int n = GetColIndex(AIColumnname);
                // Returns the column's snapshot (double[] or UInt32[]) from the last Update.
                ret = (IEnumerable)m_ColumnArray[n];
                return ret;
            }
        }

        /// <summary>
        /// Indexer for accessing the columns by their index
        /// </summary>
        /// <param name="n">Number of the data column</param>
        /// <returns>Array of column values</returns>
        public IEnumerable this[int n]
        {
            get
            {
                IEnumerable ret = (IEnumerable)m_ColumnArray[n];
                return ret;
            }
        }

        #endregion

        #region Destructors
        protected virtual void Dispose(bool Disposing)
        {
        }
        public void Dispose()
        {
            // Calls the overridable Dispose(bool) with true, then suppresses finalization.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
