using System;
using System.Collections.Generic;
using System.Linq;

using Opc.Ua;
using Opc.Ua.Client;

namespace Calnoren.MAIExtensions.DAQ
{
    /// <summary>
    /// OPC server proxy instance This type supports Calnorens MAI framework
    /// and is not intended to be used outside of MAI.
    /// </summary>
    public class MAIDataSinkChannelMapOPCUA : MAIDataSinkChannelMapOPCBase
    {
        private Session m_Session;
        private NodeIdCollection m_nodesToWrite;
        private WriteValueCollection m_Values;

        private StatusCodeCollection m_WriteStatusCodes;
        private DiagnosticInfoCollection m_DiagnosticInfos;

        /// <summary>
        /// Returns the slot this tag will occupy in the write list; a null tag yields -1, which
        /// SetValue ignores, so a channel may leave its raw or scaled target unset.
        /// </summary>
        private int  GetIndex(NodeId AITag,System.Type AIDesiredType)
        {
            if (AITag == null) return -1;
            // The current count becomes the new index, so indices follow the order targets were
            // added and must match the order OpenConnection builds m_Values in.
            int index = m_nodesToWrite.Count;
            // Identifiers are compared as strings, so the same tag cannot be registered twice, not
            // even once as scaled and once as raw.
            for (int i = 0; i < index; i++)
                if (AITag.Identifier.ToString().Equals(m_nodesToWrite[i].Identifier.ToString()))
                    throw new Exception(AITag.Identifier.ToString() + " already in use.");
            m_nodesToWrite.Add(AITag);
            return index;
        }
        private Dictionary<string, System.Type> GetWriteableNodes()
        {
            Dictionary<string, System.Type> Dict = new Dictionary<string, System.Type>();

            return Dict;
        }

        /// <summary>
        /// Builds one WriteValue per registered node, in the same order as m_nodesToWrite. Targets
        /// added after this call get no slot until the connection is opened again.
        /// </summary>
        internal override void OpenConnection()
        {
            m_Values = new WriteValueCollection();
            for (int i = 0; i < m_nodesToWrite.Count; i++)
            {
                WriteValue W = new WriteValue();
                W.NodeId = m_nodesToWrite[i];
                W.AttributeId = Opc.Ua.Attributes.Value;
                W.Handle = ("Value");
                W.Value = new Opc.Ua.DataValue();
                m_Values.Add(W);
            }
        }

        internal override void CloseConnection()
        {
            if (m_Values != null) m_Values.Clear();
            m_Values = null;
        }


        internal override void UpdateServer()
        {
            // Writes every slot in one call, including slots never given a value, which still hold
            // the empty DataValue created in OpenConnection.
            m_Session.Write(null, m_Values, out m_WriteStatusCodes,
                        out m_DiagnosticInfos);


        }

        /// <summary>
        /// Out-of-range indices, including -1 for a tag left unset, are dropped silently. Calling
        /// this before OpenConnection or after CloseConnection fails because m_Values is null.
        /// </summary>
        internal override void SetValue(int AITag, object AIValue)
        {
            if (AITag >= 0 && AITag < m_Values.Count)
            {
                m_Values[AITag].Value.Value = AIValue;
            }
        }

        public MAIDataSinkChannelMapOPCUA(Session AIServerSession, uint AIUpdateRate)
            : base(AIUpdateRate)
        {

            bool result = false;
            try
            {

                if (AIServerSession == null) throw new System.ArgumentNullException("AIServerSession");
                m_Session = AIServerSession;

                m_nodesToWrite = new NodeIdCollection();
                Dictionary<string, System.Type> ServerNodes = new Dictionary<string, System.Type>();
                m_ServerTags = ServerNodes;



                result = true;
            }
            finally
            {
                // If anything above threw, the half-built instance is disposed before the
                // exception propagates.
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
        /// <param name="ScaledDataTag">node id of the tag</param>
        /// <param name="RawDataTag">node id of the tag</param>
        public void AddTargetForChannel(MAIMeasurementChannelCT MeasurementChannel, Opc.Ua.NodeId ScaledDataTag, Opc.Ua.NodeId RawDataTag)
        {
            // Both tags are registered here, scaled first and then raw, so the scaled tag always
            // gets the lower index.
            AddMeasurementChannelTarget(MeasurementChannel, (object)m_Session, GetIndex(ScaledDataTag, typeof(double)),GetIndex(RawDataTag, typeof(Int32)));
        }
        /// <summary>
        /// Configures the Channel to write the raw data to RawDataTag and the scaled data value to ScaledDataTag
        /// </summary>
        /// <param name="MeasurementChannel">The measurement channel from MAI</param>
        /// <param name="ScaledDataTag">node id of the tag</param>
        /// <param name="RawDataTag">node id of the tag</param>
        public void AddTargetForChannel(MAIMeasurementChannelAD MeasurementChannel, Opc.Ua.NodeId ScaledDataTag, Opc.Ua.NodeId RawDataTag)
        {
            AddMeasurementChannelTarget(MeasurementChannel, (object)m_Session, GetIndex(ScaledDataTag, typeof(double)),GetIndex(RawDataTag, typeof(Int32)));
        }

        public void SetTargetChannelForTTLData(Opc.Ua.NodeId DataTag)
        {
            SetTTLTarget(m_Session,GetIndex(DataTag,typeof(Int32)));
        }

    }
}
