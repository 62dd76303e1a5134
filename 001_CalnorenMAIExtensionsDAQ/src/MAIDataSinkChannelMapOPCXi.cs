/*
 * Maps measurement-channel and TTL targets onto tags of an Xi data list and writes buffered values
 * to the server. Each registration call goes through GetIndex, which adds one data object per tag,
 * commits it and returns its position in m_DataObjects as the channel's index. OpenConnection must
 * run after all registration: it sizes m_Values to the registered objects and attaches the list to
 * the write endpoint. SetValue fills slots by index, UpdateServer pushes every slot in one commit,
 * and CloseConnection detaches the list and drops the buffer.
 */
namespace Calnoren.MAIExtensions.DAQ
{
    using System;
    using System.Collections.Generic;
    using Xi.Client.Base.API;
    using Xi.Contracts;
    using Xi.Contracts.Constants;
    using Xi.Contracts.Data;

    public class MAIDataSinkChannelMapOPCXi : MAIDataSinkChannelMapOPCBase
    {
        private IXiContext m_Context;
        private IXiDataList m_List;
        private List<XiDataValue>      m_Values;
        private List<IXiDataObject> m_DataObjects;


        /// <summary>
        /// Returns the count taken before adding as the new tag's index, so with three stored
        /// objects a new tag gets 3. Returns -1 for a null tag or when the commit result is null.
        /// </summary>
        private int GetIndex(InstanceId AITagName, Type AIDesiredType)
        {
            int n;                      // Loop counter.
            int rCount;                 // Loop test value.
            IXiDataObject tDO = null;   // New data object.
            string tID = null;          // Tag being tested.
            string v = null;            // Element ID of the new tag.

            if (AITagName == null)
            {
                return -1;
            }

            // Check for existing objects.
            rCount = m_DataObjects.Count;
            for (n = 0; n < rCount; n++)
            {
                v = AITagName.ElementId;
                tID = m_DataObjects[n].InstanceId.ElementId;
                // Compares the new tag's element ID against each stored object's element
                // ID.
                if (v.Equals(tID))
                {
                    // A duplicate element ID aborts registration before anything is added to the
                    // list.
                    throw new Exception(
                        string.Concat(AITagName.FullyQualifiedId, " already in use.")
                    );
                }
            }

            tDO = m_List.AddNewDataObjectToList(
                AITagName, true, default(ListElementOptions)
            );
            // The object is stored only on a non-null commit result, which keeps returned indexes
            // in step with m_DataObjects.
            if (m_List.CommitAddedElementsToServerList() != null)
            {
                m_DataObjects.Add(tDO);
                return rCount;      // New index.
            }
            else
            {
                return -1;  // Fault with value of -1.
            }
        }


        /// <summary>
        /// Builds and returns an empty map.
        /// </summary>
        private Dictionary<string, Type> GetWriteableNodes()
        {
            Dictionary<string, Type> t = null;   // Local return variable.

            t = new Dictionary<string, Type>();

            // Clean up and return.

            return t;
        }


        internal override void OpenConnection()
        {
            int n;                  // Loop counter.
            XiDataValue tValue = null;

            // One value slot per registered object, in the same order, so slot n feeds object n in
            // UpdateServer. Tags registered after this call get no slot.
            m_Values = new List<XiDataValue>();

            for (n = 0; n < m_DataObjects.Count; n++)
            {
                tValue = new XiDataValue();
                m_Values.Add(tValue);
            }

            m_List.AddListToEndpoint(m_Context.WriteEndpoint);
            m_List.EnableListElementUpdating(true, null);
            m_List.EnableListUpdating(true);
        }


        internal override void CloseConnection()
        {
            m_List.RemoveListFromEndpoint(m_Context.WriteEndpoint);
            if (m_Values != null)
            {
                m_Values.Clear();
            }
            m_Values = null;
        }


        /// <summary>
        /// Needs OpenConnection first, since m_Values is created there. Every slot is written on
        /// each call, changed or not.
        /// </summary>
        internal override void UpdateServer()
        {
            int n;                      // Loop counter.

            for (n = 0; n < m_DataObjects.Count; n++)
            {
                m_DataObjects[n].PrepWriteValue(m_Values[n]);
            }
            m_List.CommitDataObjectWrites();
        }


        internal override void SetValue(int AITag, object AIValue)
        {
            // Out-of-range indexes, including the -1 from a failed GetIndex, are ignored without
            // error.
            if ((AITag < 0) || (AITag >= m_Values.Count))
            {
                return;
            }
            m_Values[AITag].Value = AIValue;
        }


        public MAIDataSinkChannelMapOPCXi(IXiContext Context, uint AIUpdateRate)
        :   base(AIUpdateRate)
        {
            Boolean t = false;  // Cleanup flag.

            // If creating the list throws, t stays false and Dispose(true) runs before the
            // exception leaves the constructor.
            try
            {
                m_Context = Context;
                m_List = m_Context.NewDataList(AIUpdateRate, 0u, null);
                m_DataObjects = new List<IXiDataObject>();

                t = true;   // Good to go.
            }
            finally
            {
                if (!t)
                {
                    Dispose(true);
                }
            }
        }


        public void AddTargetForChannel(
            MAIMeasurementChannelCT MeasurementChannel,
            InstanceId ScaledDataTag, InstanceId RawDataTag)
        {
            // The scaled tag is registered before the raw tag, so it gets the lower index. A
            // duplicate raw tag throws after the scaled tag has already been added.
            AddMeasurementChannelTarget(MeasurementChannel,
                m_List,
                GetIndex(ScaledDataTag, typeof(Double)),
                GetIndex(RawDataTag, typeof(Int32))
            );
        }


        public void AddTargetForChannel(
            MAIMeasurementChannelAD MeasurementChannel,
            InstanceId ScaledDataTag, InstanceId RawDataTag)
        {
            AddMeasurementChannelTarget(MeasurementChannel,
                m_List,
                GetIndex(ScaledDataTag, typeof(Double)),
                GetIndex(RawDataTag, typeof(Int32))
            );
        }


        public void SetTargetChannelForTTLData(InstanceId DataTag)
        {
            // The TTL tag is read as Int32 and gets the next free index, or -1 if its commit
            // fails.
            SetTTLTarget(m_List, GetIndex(DataTag, typeof(Int32)));
        }

        
    }
}
