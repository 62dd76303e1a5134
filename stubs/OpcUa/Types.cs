// Stand-in for the OPC UA client library's data types (no OPC UA assembly can be had here): node
// ids, the values of a write and its results. Plain holders.
using System;
using System.Collections.Generic;

namespace Opc.Ua
{
    /// <summary>Identifies a node: a namespace index and a string identifier.</summary>
    public class NodeId
    {
        public NodeId(string identifier, ushort namespaceIndex)
        {
            if (identifier == null)
                throw new ArgumentNullException("identifier");
            Identifier = identifier;
            NamespaceIndex = namespaceIndex;
        }

        public object Identifier { get; private set; }
        public ushort NamespaceIndex { get; private set; }

        public override string ToString()
        {
            return "ns=" + NamespaceIndex + ";s=" + Identifier;
        }

        public override bool Equals(object obj)
        {
            NodeId other = obj as NodeId;
            return other != null && other.NamespaceIndex == NamespaceIndex && other.Identifier.Equals(Identifier);
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }

    /// <summary>Ids of a node's attributes.</summary>
    public static class Attributes
    {
        public const uint Value = 13;
    }

    /// <summary>A value with its status; Value null: none.</summary>
    public class DataValue
    {
        public object Value { get; set; }
    }

    /// <summary>One attribute of one node to write.</summary>
    public class WriteValue
    {
        public NodeId NodeId { get; set; }
        public uint AttributeId { get; set; }
        /// <summary>Free for the caller.</summary>
        public object Handle { get; set; }
        public DataValue Value { get; set; }
    }

    /// <summary>The outcome of one operation; see StatusCodes.</summary>
    public struct StatusCode
    {
        public StatusCode(uint code)
        {
            Code = code;
        }

        public uint Code { get; private set; }
    }

    /// <summary>The status codes the stand-in's servers give (the top bit marks a failure).</summary>
    public static class StatusCodes
    {
        public const uint Good = 0;
        public const uint BadNodeIdUnknown = 0x80340000;
        public const uint BadAttributeIdInvalid = 0x80350000;
        public const uint BadNotWritable = 0x803B0000;
        public const uint BadTypeMismatch = 0x80740000;
    }

    /// <summary>More about a failed operation; the stand-in's servers give none.</summary>
    public class DiagnosticInfo { }

    /// <summary>Settings of a request; null takes the defaults.</summary>
    public class RequestHeader { }

    public class NodeIdCollection : List<NodeId> { }

    public class WriteValueCollection : List<WriteValue> { }

    public class StatusCodeCollection : List<StatusCode> { }

    public class DiagnosticInfoCollection : List<DiagnosticInfo> { }
}
