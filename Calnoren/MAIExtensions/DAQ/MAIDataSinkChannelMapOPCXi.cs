using System;
using System.Collections.Generic;
using System.Linq;

using Xi.Client.Base.API;
using Xi.Contracts;
using Xi.Contracts.Constants;
using Xi.Contracts.Data;
using Xi.Contracts.Exception;



namespace Calnoren.MAIExtensions.DAQ
{
    /// <summary>
    /// OPC server proxy instance. This type supports Calnorens MAI framework
    /// and is not intended to be used outside of MAI.
    /// </summary>
    public class MAIDataSinkChannelMapOPCXi : MAIDataSinkChannelMapOPCBase
    {
        private IXiContext m_Context;
        private IXiDataList m_List;
        private List<XiDataValue> m_Values;
        private List<IXiDataObject> m_DataObjects;

        /// <summary>
        /// Returns -1 for a null tag or when the server commit returns null. In the latter case the
        /// object is not kept, so the next index stays unchanged.
        /// </summary>
        private  int GetIndex(InstanceId AITagName, System.Type AIDesiredType)
        {
            if (AITagName == null) return -1;
            int c = m_DataObjects.Count;
            for (int i = 0; i < c; i++)
                if (string.Equals(AITagName.FullyQualifiedId, m_DataObjects[i].InstanceId.FullyQualifiedId))
                    throw new System.Exception(AITagName.FullyQualifiedId + " already in use.");

            IXiDataObject DataObject = m_List.AddNewDataObjectToList(AITagName,true, ListElementOptions.None);
            if (m_List.CommitAddedElementsToServerList() != null)
            {
                m_DataObjects.Add(DataObject);
                // The count taken before the add becomes this object's index in both m_DataObjects
                // and m_Values.
                return c;
            }
            else
            {
                return -1;
            }
        }

        private Dictionary<string, System.Type> GetWriteableNodes()
        {
            Dictionary<string, System.Type> Dict = new Dictionary<string, System.Type>();

            return Dict;
        }


        /// <summary>
        /// One XiDataValue is created per data object, in the same order, before the list is
        /// attached to the write endpoint and updating is enabled.
        /// </summary>
        internal override void OpenConnection()
        {
            m_Values = new List<XiDataValue>();
            for (int i = 0; i < m_DataObjects.Count; i++)
            {
                XiDataValue V = new XiDataValue();                
                m_Values.Add(V);
            }

            m_List.AddListToEndpoint(m_Context.WriteEndpoint);
            m_List.EnableListElementUpdating(true, null);
            m_List.EnableListUpdating(true);
        }

        internal override void CloseConnection()
        {
            m_List.RemoveListFromEndpoint(m_Context.WriteEndpoint);
            if (m_Values != null) { m_Values.Clear(); }
            m_Values = null;
        }


        /// <summary>
        /// Every data object is given its matching value before one commit, so m_Values must be
        /// exactly as long as m_DataObjects. This holds only if no targets are added after
        /// OpenConnection.
        /// </summary>
        internal override void UpdateServer()
        {
            for (int i = 0; i < m_DataObjects.Count; i++)            
                m_DataObjects[i].PrepWriteValue(m_Values[i]);   
            
            m_List.CommitDataObjectWrites();
        }

        /// <summary>
        /// Indices outside the value list, including -1 for an unset tag, are ignored.
        /// </summary>
        internal override void SetValue(int AITag, object AIValue)
        {
            if (AITag >= 0 && AITag < m_Values.Count)
            {
                m_Values[AITag].Value = AIValue;
            }
        }

        public MAIDataSinkChannelMapOPCXi(IXiContext Context, uint AIUpdateRate)
            : base(AIUpdateRate)
        {

            bool result = false;
            try
            {

                m_Context = Context;
                // The update rate is passed both to the base class and to the server data list.
                m_List = Context.NewDataList(AIUpdateRate);

                m_DataObjects = new List<IXiDataObject>();

                result = true;
            }
            finally
            {
                if (!result)
                {
                    this.Dispose(true);
                }
            }




        }
        /// <summary>
        /// Configures the Channel to write the raw data to RawDataTag and the scaled data value to ScaledDataTag
        /// </summary>
        /// <param name="MeasurementChannel">The measurement channel from MAI</param>
        /// <param name="ScaledDataTag">instance id for the tag</param>
        /// <param name="RawDataTag">instance id for the tag</param>
        public void AddTargetForChannel(MAIMeasurementChannelCT MeasurementChannel, Xi.Contracts.Data.InstanceId ScaledDataTag, Xi.Contracts.Data.InstanceId RawDataTag)
        {
            AddMeasurementChannelTarget(MeasurementChannel, (object)m_List, GetIndex(ScaledDataTag, typeof(double)), GetIndex(RawDataTag, typeof(Int32)));
        }
        /// <summary>
        /// Configures the Channel to write the raw data to RawDataTag and the scaled data value to ScaledDataTag
        /// </summary>
        /// <param name="MeasurementChannel">The measurement channel from MAI</param>
        /// <param name="ScaledDataTag">instance id for the tag</param>
        /// <param name="RawDataTag">instance id for the tag</param>
        public void AddTargetForChannel(MAIMeasurementChannelAD MeasurementChannel, Xi.Contracts.Data.InstanceId ScaledDataTag, Xi.Contracts.Data.InstanceId RawDataTag)
        {
            AddMeasurementChannelTarget(MeasurementChannel, (object)m_List, GetIndex(ScaledDataTag, typeof(double)),GetIndex(RawDataTag, typeof(Int32)));
        }

        public void SetTargetChannelForTTLData(Xi.Contracts.Data.InstanceId DataTag)
        {
            SetTTLTarget(m_List, GetIndex(DataTag, typeof(Int32)));
        }

    }
}
