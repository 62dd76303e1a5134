// Stand-in for the OPC UA servers a client reaches (none can be had here): a server held in memory
// for each endpoint URL on this machine, made by At(url). A run adds the variable nodes it needs
// (AddNode), a session writes them, and the run reads back what was written (GetWrites). A URL of
// another machine, or one where no server was made, finds no server.
using System;
using System.Collections.Generic;
using System.Linq;
using Opc.Stub;

namespace Opc.Ua.Stub
{
    public class UaStandInServer
    {
        private readonly Dictionary<NodeId, Variable> m_Nodes = new Dictionary<NodeId, Variable>();

        private UaStandInServer() { }

        /// <summary>The server at the endpoint URL (this machine only), made at the first call.</summary>
        public static UaStandInServer At(string endpointUrl)
        {
            return StandInServers<UaStandInServer>.At(new Uri(endpointUrl), "OPC UA", () => new UaStandInServer());
        }

        internal static UaStandInServer Find(Uri uri)
        {
            return StandInServers<UaStandInServer>.Find(uri, "OPC UA");
        }

        /// <summary>Adds a variable node whose value is of the data type, writable if asked.</summary>
        public void AddNode(NodeId nodeId, Type dataType, bool writable)
        {
            lock (m_Nodes)
            {
                m_Nodes.Add(nodeId, new Variable { Type = dataType, Writable = writable });
            }
        }

        /// <summary>The values written to the node so far, oldest first.</summary>
        public IList<WrittenValue> GetWrites(NodeId nodeId)
        {
            lock (m_Nodes)
            {
                Variable v;
                if (!m_Nodes.TryGetValue(nodeId, out v))
                    throw new ArgumentException("The server holds no node " + nodeId + ".");
                return v.Writes.ToList();
            }
        }

        /// <summary>Stores the value of the node's Value attribute; gives the status code of the write.</summary>
        internal uint Write(NodeId nodeId, object value)
        {
            lock (m_Nodes)
            {
                Variable v;
                if (nodeId == null || !m_Nodes.TryGetValue(nodeId, out v))
                    return StatusCodes.BadNodeIdUnknown;
                if (!v.Writable)
                    return StatusCodes.BadNotWritable;
                if (value == null || value.GetType() != v.Type)
                    return StatusCodes.BadTypeMismatch;
                v.Writes.Add(new WrittenValue(value, DateTime.UtcNow));
                return StatusCodes.Good;
            }
        }

        private class Variable
        {
            public Type Type;
            public bool Writable;
            public readonly List<WrittenValue> Writes = new List<WrittenValue>();
        }
    }
}
