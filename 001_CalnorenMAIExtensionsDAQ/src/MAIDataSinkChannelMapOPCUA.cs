/*
 * Binds measurement-channel outputs to nodes on an existing OPC UA session and writes their values
 * with one Write call. Each AddTargetForChannel or SetTargetChannelForTTLData call registers nodes
 * in m_nodesToWrite, and a node's position there becomes its index. OpenConnection then builds one
 * WriteValue per registered node in that order, SetValue fills them by index and UpdateServer
 * sends them all. OpenConnection must therefore run after every node has been registered.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Data.SqlClient;
using Calnoren.MAIExtensions.DAQ;
using Opc;
using Opc.Da;
using Opc.Ua.Client;
using Opc.Ua;


namespace Calnoren.MAIExtensions.DAQ
{
    public class MAIDataSinkChannelMapOPCUA : MAIDataSinkChannelMapOPCBase
    {

        /// <summary>
        /// Session supplied by the caller; nothing in this class closes it.
        /// </summary>
        Session m_Session;
        /// <summary>
        /// Registration order here defines the indexes SetValue uses.
        /// </summary>
        NodeIdCollection m_nodesToWrite;
        WriteValueCollection m_Values;
        /// <summary>
        /// Results of the last Write are stored here and not inspected in this class.
        /// </summary>
        StatusCodeCollection m_WriteStatusCodes;
        DiagnosticInfoCollection m_DiagnosticInfos;


        /// <summary>
        /// Registers AITag and returns the number of nodes registered before it, so the third node
        /// gets 2. A null tag returns -1 without registering. Duplicates are detected by comparing
        /// the identifier text alone and cause an exception.
        /// </summary>
        private int GetIndex(NodeId AITag, Type AIDesiredType)
        {
            int foundIndex = 0;
            int nodesToWriteNums = 0;
       
            foundIndex = -1;

            if (AITag == null)
            {
                return foundIndex;
            }

            nodesToWriteNums = m_nodesToWrite.Count;

            for (int i = 0; i < nodesToWriteNums; i++)
            {
                if (AITag.Identifier.ToString().Equals(m_nodesToWrite[i].Identifier.ToString()))
                {
                    throw new Exception(AITag.Identifier.ToString() + " already in use.");
                }
            }

            m_nodesToWrite.Add(AITag);
            foundIndex = nodesToWriteNums;
            return foundIndex;
        }

        private Dictionary<string, Type> GetWriteableNodes()
        {

            Dictionary<string, Type> output = null;
            output = new Dictionary<string, Type>();

            return output;
        }

        /// <summary>
        /// Each entry targets the Value attribute of its node and starts with an empty DataValue
        /// whose Value SetValue later replaces.
        /// </summary>
        internal override void OpenConnection()
        {
            WriteValue valueToWrite = null;   

            m_Values = new WriteValueCollection();

            for (int i = 0; i < m_nodesToWrite.Count; i++)
            {
                valueToWrite = new WriteValue();
                valueToWrite.NodeId = m_nodesToWrite[i];               
                valueToWrite.AttributeId = Opc.Ua.Attributes.Value;
                valueToWrite.Handle = "Value";
                valueToWrite.Value = new DataValue();
                m_Values.Add(valueToWrite);
            }  
        }
        internal override void CloseConnection()
        {
            if (m_Values != null)
            {
                m_Values.Clear();
            }
            // OpenConnection must run again before SetValue or UpdateServer.
            m_Values = null;
        }
        internal override void UpdateServer()
        {
            // Sends no request header and writes all entries, including ones not set since
            // OpenConnection.
            m_Session.Write(null,m_Values,out m_WriteStatusCodes,out m_DiagnosticInfos);
        }
        internal override void SetValue(int AITag, object AIValue)
        {
            // An index outside the list, such as -1 for a null node, is ignored.
            if (AITag < 0 || AITag >= m_Values.Count)
            {
                return;
            }
            m_Values[AITag].Value.Value = AIValue;
        }


        public MAIDataSinkChannelMapOPCUA(Session AIServerSession, UInt32 AIUpdateRate)
            : base(AIUpdateRate)
        {
            // If any step throws, the base object is disposed before the exception propagates.
            bool OK = false;
            try
            {
                if (AIServerSession == null)
                {
                    throw new ArgumentNullException("AIServerSession");
                }

                this.m_Session = AIServerSession;
                this.m_nodesToWrite = new NodeIdCollection();

                this.m_ServerTags = GetWriteableNodes();
                
                OK = true;
            }
            finally
            {
                if (!OK)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Add a MeasurementChannel for OPC export.
        /// </summary>
        /// <param name="MeasurementChannel">MeasurementChannel</param>
        /// <param name="ScaledDataTag">OPC-Tag for the scaled analog data.</param>
        /// <param name="RawDataTag">OPC-Tag for the raw analog data.</param>
        public void AddTargetForChannel(MAIMeasurementChannelCT MeasurementChannel, NodeId ScaledDataTag, NodeId RawDataTag)
        {
            // The scaled node is registered before the raw node, and the session is passed as the
            // target object.
            AddMeasurementChannelTarget(MeasurementChannel, m_Session, GetIndex(ScaledDataTag, typeof(double)), GetIndex(RawDataTag, typeof(int)));
        }

        /// <summary>
        /// Add a MeasurementChannel for OPC export.
        /// </summary>
        /// <param name="MeasurementChannel">MeasurementChannel</param>
        /// <param name="ScaledDataTag">OPC-Tag for the scaled analog data.</param>
        /// <param name="RawDataTag">OPC-Tag for the raw analog data.</param>
        public void AddTargetForChannel(MAIMeasurementChannelAD MeasurementChannel, NodeId ScaledDataTag, NodeId RawDataTag)
        {
            AddMeasurementChannelTarget(MeasurementChannel, m_Session, GetIndex(ScaledDataTag, typeof(double)), GetIndex(RawDataTag, typeof(int)));
        }

        /// <summary>
        /// Add a Tag for the bitcoded representation of the DigitalInput-line states
        /// </summary>
        public void SetTargetChannelForTTLData(NodeId DataTag)
        {
            // The TTL node is registered the same way and gets the next free index.
            SetTTLTarget(m_Session, GetIndex(DataTag, typeof(int)));
        }

    }


}
