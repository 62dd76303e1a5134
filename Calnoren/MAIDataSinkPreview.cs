using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Collections;


namespace Calnoren
{
    /// <summary>
    /// Preview Object for Recorded data
    /// </summary>
    public class MAIDataSinkPreview : IDisposable
    {
        /// <summary>
        /// is the preview enabled
        /// </summary>
        private bool m_bEnabled;
        /// <summary>
        /// Update the Preview of the data recorded
        /// </summary>
        private bool m_bUIUpdate;
        /// <summary>
        /// Maximum length of data.
        /// If the max length is reachedtheerliest data are deleted
        /// </summary>
        private uint m_uiMaxLength;
        /// <summary>
        /// lockme object for writing thread saftey
        /// </summary>
        internal object m_oLockme=null;
        /// <summary>
        /// List of column names
        /// </summary>
        internal System.Collections.Generic.List<String> m_ColumnNames;
        /// <summary>
        /// List of column types
        /// </summary>
        internal System.Collections.Generic.List<System.Type> m_ColumnTypes;
        /// <summary>
        /// List of column values
        /// </summary>
        internal System.Collections.Generic.List<object> m_Columns;
        /// <summary>
        /// List of timestamps
        /// </summary>
        internal System.Collections.Generic.List<DateTime> m_Timestamps;
        /// <summary>
        /// Array of column values
        /// </summary>
        internal object[] m_ColumnArray;
        /// <summary>
        /// Array of timestamps
        /// </summary>
        internal DateTime[] m_TimestArray;
        /// <summary>
        /// Number of columns
        /// </summary>
        internal int m_ColumnCount;
        /// <summary>
        /// root mean square buffer
        /// </summary>
        internal double[] m_RMSArray;
        /// <summary>
        /// Average buffer
        /// </summary>
        internal double[] m_AvgArray;
        /// <summary>
        /// intermediary buffer
        /// </summary>
        internal double[] m_SumArray;
        /// <summary>
        /// another intermediary buffer
        /// </summary>
        internal double[] m_SumOfSquaresArray;
        /// <summary>
        /// The parent object
        /// </summary>
        internal MAIDataSink m_Parent;

        /// <summary>
        /// Sets the Preview tick frequency
        /// </summary>
        /// <param name="AINewFrequency">The Frequency of the Preview update event</param>
        /// <remarks>
        /// If the frequency change is successfull its applied immediatly.
        /// </remarks>
        private void SetPreviewTickFrequency(double AINewFrequency)
        {
            System.Threading.Monitor.Enter(m_oLockme);
            m_Parent.SetPreviewTickFrequency(AINewFrequency);
            System.Threading.Monitor.Exit(m_oLockme);
        }
        /// <summary>
        /// read back the current Preview Tick frequency.
        /// </summary>
        /// <returns>The Freqeuncy of the Preview Update event.</returns>
        private double GetPreviewTickFrequency()
        {
            double retval;
            retval = m_Parent.GetPreviewTickFrequency();
            return retval;
        }
        /// <summary>
        /// Initializes a new Preview instance.
        /// </summary>
        /// <param name="AIParent">The parent object</param>
        internal MAIDataSinkPreview(Calnoren.MAIDataSink AIParent)
        {
            m_Parent = AIParent;
            m_uiMaxLength = 0;
            m_ColumnCount = 0;
            m_oLockme = new object();
            m_ColumnNames = new List<String>();
            m_ColumnTypes = new List<Type>();
            m_Columns = new List<object>();
            m_Timestamps = new List<DateTime>();
        }
        /// <summary>
        /// Releases the managed resources. There are none to release.
        /// </summary>
        private void ReleaseManagedResources()
        {
        }
        /// <summary>
        /// Releases the unmanaged resources. There are none to release.
        /// </summary>
        private void ReleaseUnmanagedResources()
        {
        }

        #region Methods

        /// <summary>
        /// Gets the zero-based column index from a header column name.
        /// </summary>
        /// <param name="AIName">Title of the header</param>
        /// <returns>zero-based column index. Starts with 0.</returns>
        internal int GetColIndex(string AIName)
        {
            int retval = m_ColumnNames.IndexOf(AIName);
            return retval;
        }
        /// <summary>
        /// Add one row with one or more values to the preview table.
        /// </summary>
        /// <param name="AITimestamp">Timestamp of the row.</param>
        /// <param name="AIValues">Values of the row. One value per column.</param>
        internal void AddRow(DateTime AITimestamp,params object[] AIValues)
        {
            AddRowAsBlob(AITimestamp, AIValues);
        }
        /// <summary>
        /// Add one row with one or more values to the preview table.
        /// </summary>
        /// <param name="AITimestamp">Timestamp of the row.</param>
        /// <param name="AIValues">Values of the row. One value per column.</param>
        internal void AddRowAsBlob(DateTime AITimestamp, object[] AIValues)
        {
            int columnIndex;
            List<uint> colUint = null;
            List<double> colDouble = null;
            colUint = null;
            if (m_Columns.Count > AIValues.Length)
            {
                throw new ArgumentOutOfRangeException("AIValues");
            }

            System.Threading.Monitor.Enter(m_oLockme);
            try
            {
            m_Timestamps.Add(AITimestamp);
            while (m_Timestamps.Count > m_uiMaxLength)
            {
                m_Timestamps.RemoveAt(0);
            }
            for (columnIndex = 0; columnIndex < m_ColumnCount; columnIndex++)
            {
                colDouble = m_Columns[columnIndex] as List<Double>;
                colUint = m_Columns[columnIndex] as List<uint>;
                double val;
                double tmpVal = Convert.ToDouble(AIValues[columnIndex]);
                m_SumOfSquaresArray[columnIndex] += tmpVal * tmpVal;
                m_SumArray[columnIndex] += tmpVal;
                if (colDouble != null)
                {
                    colDouble.Add(tmpVal);
                    while (colDouble.Count > m_uiMaxLength)
                    {
                        val = colDouble[0];
                        m_SumOfSquaresArray[columnIndex] -= val * val;
                        m_SumArray[columnIndex] -= val;
                        colDouble.RemoveAt(0);
                    }
                }
                else if (colUint != null)
                {
                    colUint.Add(Convert.ToUInt32(AIValues[columnIndex]));
                    while (colUint.Count > m_uiMaxLength)
                    {
                        val = colUint[0];
                        m_SumOfSquaresArray[columnIndex] -= val * val;
                        m_SumArray[columnIndex] -= val;
                        colUint.RemoveAt(0);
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
        /// Update the data visible in the preview
        /// </summary>
        public void Update()
        {
            int columnIndex;
            Array valueArray;
            List<uint> colUint = null;
            List<double> colDouble = null;
            colUint = null;
            valueArray = null;

            System.Threading.Monitor.Enter(m_oLockme);
            m_TimestArray = m_Timestamps.ToArray();
            for (columnIndex = 0; columnIndex < m_ColumnCount; columnIndex++)
            {
                colDouble = m_Columns[columnIndex] as List<Double>;
                colUint = m_Columns[columnIndex] as List<uint>;
                if (colDouble != null)
                {//calculate the values
                    valueArray = colDouble.ToArray();
                }
                else if (colUint != null)
                {//calculate the values
                    valueArray = colUint.ToArray();
                }
                m_ColumnArray[columnIndex] = valueArray;
                m_RMSArray[columnIndex] =  Math.Sqrt(m_SumOfSquaresArray[columnIndex] /  valueArray.Length);
                m_AvgArray[columnIndex] = m_SumArray[columnIndex] / valueArray.Length;
            }
            System.Threading.Monitor.Exit(m_oLockme);
        }
        /// <summary>
        /// Clears all data inclusind the columns
        /// </summary>
        public void Clear()
        {
            lock (m_oLockme)
            {
            m_ColumnNames.Clear();
            m_ColumnTypes.Clear();
            m_Columns.Clear();
            m_Timestamps.Clear();
            m_ColumnCount=0;
            }
        }

        /// <summary>
        /// Adds a data column.
        /// </summary>
        /// <param name="AIName">Name of the column.</param>
        /// <param name="AIType">Value type of the data in the collumn. Currently supported: Double, all other types are stored as UInt32</param>
        public void AddDataColumn(string AIName, Type AIType)
        {
            lock (m_oLockme)
            {
            if (m_ColumnNames.Contains(AIName))
            {
                throw new ArgumentException("AIName");
            }
            m_ColumnNames.Add(AIName);
            m_ColumnTypes.Add(AIType);
            m_ColumnCount++;

            m_Columns.Clear();
            m_TimestArray = new DateTime[0];
            m_ColumnArray = new object[m_ColumnCount];
            m_RMSArray = new double[m_ColumnCount];
            m_AvgArray=new double[m_ColumnCount];
            m_SumArray=new double[m_ColumnCount];
            m_SumOfSquaresArray=new double[m_ColumnCount];
            for(int cnt=0; cnt<m_ColumnNames.Count; cnt++)
            {
                if (m_ColumnTypes[cnt] == typeof(Double))
                {
                    m_ColumnArray[cnt] = new Double[0];
                    m_Columns.Add(new System.Collections.Generic.List<Double>());
                }
                else
                {
                    m_ColumnArray[cnt] = new UInt32[0];
                    m_Columns.Add(new System.Collections.Generic.List<uint>());
                }

            }

            m_Timestamps.Clear();
            }
        }


        /// <summary>
        /// Gets the buffer data of a column.
        /// </summary>
        /// <param name="AIColumnname">Name of the column.</param>
        /// <returns>Minimum of the data inside the column.</returns>
        public double GetBufferMin(string AIColumnname)
        {
            double retval;
            int ind = GetColIndex(AIColumnname);
            retval=GetBufferMin(ind);
            return retval;
        }
        /// <summary>
        /// Gets the buffer data of a column.
        /// </summary>
        /// <param name="AIColumnIndex">Column index.</param>
        /// <returns>Minimum of the data inside the column.</returns>
        public double GetBufferMin(int AIColumnIndex)
        {
            Array dataArray = null;
            dataArray = (Array)m_ColumnArray[AIColumnIndex];
            int cnt;
            double minval, cmpval;
            if (dataArray == null)
            {
                return 0;
            }
            else if (dataArray.Length == 0)
            {
                return 0;
            }
            minval = Convert.ToDouble(dataArray.GetValue(0));
            for (cnt = 1; cnt < dataArray.Length; cnt++)
            {
                cmpval = Convert.ToDouble(dataArray.GetValue(cnt));
                if (minval > cmpval)
                {
                    minval = cmpval;
                }
            }
            return minval;
        }
        /// <summary>
        /// Gets the buffer data of a column.
        /// </summary>
        /// <param name="AIColumnname">Name of the column.</param>
        /// <returns>Maximum of the data inside the column.</returns>
        public double GetBufferMax(string AIColumnname)
        {
            double retval;
            int ind = GetColIndex(AIColumnname);
            retval=GetBufferMax(ind);
            return retval;
        }
        /// <summary>
        /// Gets the buffer data of a column.
        /// </summary>
        /// <param name="AIColumnIndex">Column index.</param>
        /// <returns>Maximum of the data inside the column.</returns>
        public double GetBufferMax(int AIColumnIndex)
        {
            Array dataArray = null;
            dataArray = (Array)m_ColumnArray[AIColumnIndex];
            int cnt;
            double maxval, cmpval;
            if (dataArray == null)
            {
                return 0;
            }
            else if (dataArray.Length == 0)
            {
                return 0;
            }
            maxval = Convert.ToDouble(dataArray.GetValue(0));
            for (cnt = 1; cnt < dataArray.Length; cnt++)
            {
                cmpval = Convert.ToDouble(dataArray.GetValue(cnt));
                if (maxval < cmpval)
                {
                    maxval = cmpval;
                }
            }
            return maxval;
        }
        /// <summary>
        /// Gets the buffer data of a column.
        /// </summary>
        /// <param name="AIColumnname">Name of the column.</param>
        /// <param name="AOMaximum">Maximum of the data inside the column.</param>
        /// <param name="AOMinimum">Minimum of the data inside the column.</param>
        public void GetBufferMaxMin(string AIColumnname, out double AOMaximum, out double AOMinimum)
        {
            int ind = GetColIndex(AIColumnname);
            GetBufferMaxMin(ind, out AOMaximum, out AOMinimum);
        }
        /// <summary>
        /// Gets the buffer data of a column.
        /// </summary>
        /// <param name="AIColumnIndex">Column index.</param>
        /// <param name="AOMaximum">Maximum of the data inside the column.</param>
        /// <param name="AOMinimum">Minimum of the data inside the column.</param>
        public void GetBufferMaxMin(int AIColumnIndex, out double AOMaximum, out double AOMinimum)
        {
            Array dataArray = null;
            dataArray = (Array)m_ColumnArray[AIColumnIndex];
            int cnt;
            double cmpval;
            AOMaximum = 0;
            AOMinimum = 0;
            if (dataArray == null)
            {
                return;
            }
            else if (dataArray.Length == 0)
            {
                return;
            }
            AOMaximum = Convert.ToDouble(dataArray.GetValue(0));
            AOMinimum = AOMaximum;
            for (cnt = 1; cnt < dataArray.Length; cnt++)
            {
                cmpval = Convert.ToDouble(dataArray.GetValue(cnt));
                if (AOMinimum > cmpval)
                {
                    AOMinimum = cmpval;
                }
                if (AOMaximum < cmpval)
                {
                    AOMaximum = cmpval;
                }
            }
        }
        /// <summary>
        /// Gets the Average value of all samples in the buffer of a specific column.
        /// </summary>
        /// <param name="AIColumnName">Name of the Data column.</param>
        /// <returns>The Average from the data in the current buffer</returns>
        public double GetAverage(string AIColumnName)
        {
            double retval;
            int AIColumnIndex = GetColIndex(AIColumnName);
            retval = m_AvgArray[AIColumnIndex];
            return retval;
        }
        /// <summary>
        /// Gets the Average value of all samples in the buffer of a specific column.
        /// </summary>
        /// <param name="AIColumnIndex">Index of the Values in the data table.</param>
        /// <returns>The Average from the data in the current buffer</returns>
        public double GetAverage(int AIColumnIndex)
        {
            double retval = m_AvgArray[AIColumnIndex];
            return retval;
        }
        /// <summary>
        /// Gets the Root mean square (RMS) value of all samples in the buffer of a specific column.
        /// </summary>
        /// <param name="AIColumnName">Name of the Data column.</param>
        /// <returns>The RMS from the data in the current buffer</returns>
        public double GetRootMeanSquare(string AIColumnName)
        {
            double retval;
            int AIColumnIndex = GetColIndex(AIColumnName);
            retval = m_RMSArray[AIColumnIndex];
            return retval;
        }
        /// <summary>
        /// Gets the Root mean square (RMS) value of all samples in the buffer of a specific column.
        /// </summary>
        /// <param name="AIColumnIndex">Index of Values in the data table.</param>
        /// <returns>The RMS from the data in the current buffer</returns>
        public double GetRootMeanSquare(int AIColumnIndex)
        {
            double retval=m_RMSArray[AIColumnIndex];
            return retval;
        }
        #endregion

        #region Properties
        /// <summary>
        /// is the preview enabled 
        /// </summary>
        public bool Enabled
        {
            [return:MarshalAs(UnmanagedType.I1)]
            get
            {
                bool retval = m_bEnabled;
                return retval;
            }
            [param:MarshalAs(UnmanagedType.I1)]
            set
            {
                m_bEnabled = value;
            }
        }
        /// <summary>
        /// Gets or sets the preview tick frequency.
        /// </summary>
        /// <value>The tick frequency.</value>
        public double TickFrequency
        {
            get
            {
                double retval=GetPreviewTickFrequency();
                return retval;
            }
            set
            {
                SetPreviewTickFrequency(value);
            }
        }
        /// <summary>
        /// Gets or sets the maximum number of data objects in the data preview.
        /// </summary>
        /// <value>The maximum tick count.</value>
        /// <remarks>
        /// If the Number of data objects in the preview is larger than this number the earlest objects are discarded
        /// </remarks>
        public uint MaxTickCount
        {
            get
            {
                uint retval = m_uiMaxLength;
                return retval;
            }
            set
            {
                System.Threading.Monitor.Enter(m_oLockme);
                m_uiMaxLength = value;
                System.Threading.Monitor.Exit(m_oLockme);
            }
        }

        /// <summary>
        /// read the count of data columns defined
        /// </summary>
        public int DataColumnCount
        {
            get
            {
                int retval =m_Columns.Count;
                return retval;
            }
        }
        /// <summary>
        /// Read the name of all available columns
        /// </summary>
        public String[] DataColumnNames
        {
            get
            {
                String[] retval =m_ColumnNames.ToArray();
                return retval;
            }
        }
        /// <summary>
        /// Read the type of all available columns
        /// </summary>
        public Type[] DataColumnTypes
        {
            get
            {
                Type[] retval = m_ColumnTypes.ToArray();
                return retval;
            }
        }
        /// <summary>
        /// Gets the timestamps.
        /// </summary>
        /// <value>The timestamps.</value>
        public DateTime[] Timestamps
        {
            get
            {
                DateTime[] retval = m_TimestArray;
                return retval;
            }
        }
        /// <summary>
        /// Gets the Averages from all buffered column data
        /// </summary>
        public double[] Averages
        {
            get
            {
                double[] retval = m_AvgArray;
                return retval;
            }
        }
        /// <summary>
        /// Gets the RMS values of all buffered columns
        /// </summary>
        public double[] RootMeanSquares
        {
            get
            {
                double[] retval = m_RMSArray;
                return retval;
            }
        }
        /// <summary>
        /// read the data array of a specific data column.
        /// </summary>
        /// <param name="AIColumnname">Name of the data column.</param>
        /// <returns>Array of all buffered data inside the column</returns>
        public System.Collections.IEnumerable this[string AIColumnname]
        {
            get
            {
                System.Collections.IEnumerable retval;
                int ind = GetColIndex(AIColumnname);
                retval = (System.Collections.IEnumerable)m_ColumnArray[ind];
                return retval;
            }
        }
        /// <summary>
        /// Gets the columndata.
        /// </summary>
        /// <param name="n">Index of the requested column.</param>
        /// <returns>Array of all buffered data inside the column</returns>
        public System.Collections.IEnumerable this[int n]
        {
            get
            {
                System.Collections.IEnumerable retval =
                    (System.Collections.IEnumerable)m_ColumnArray[n];
                return retval;
            }
        }
        #endregion
        #region dispose

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            if (disposing)
            {
                // get rid of managed resources
                ReleaseManagedResources();
            }
            else
            {
                // get rid of unmanaged resources
                ReleaseUnmanagedResources();
            }
        }
        /// <summary>
        /// Releases all resources used by this <see cref="MAIDataSinkPreview"/>.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
