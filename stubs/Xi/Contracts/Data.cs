// Stand-in for the Xi contract data types (no Xi assembly can be had here): what a server says
// about itself, its objects and the filters a find applies. Plain holders, filled by the
// in-memory servers of stubs/Xi/Server.
using System;
using System.Collections.Generic;
using System.ServiceModel.Description;

namespace Xi.Contracts.Data
{
    /// <summary>What a server tells about itself.</summary>
    public class ServerDescription
    {
        public string ServerName;
        public string HostName;
        public string VendorName;
        public string XiContractsVersionNumber;
        /// <summary>Bits of Xi.Contracts.Constants.ServerType.</summary>
        public uint ServerTypes;
    }

    /// <summary>A server found by discovery: its description, address and endpoints.</summary>
    public class ServerEntry
    {
        public ServerDescription ServerDescription;
        /// <summary>The discovery URL the server was found at.</summary>
        public string Url;
        public List<ServiceEndpoint> EndpointDefinitions = new List<ServiceEndpoint>();
    }

    /// <summary>Identifies an object of a server.</summary>
    public class InstanceId
    {
        public InstanceId(string elementId)
        {
            ElementId = elementId;
        }

        public string ElementId { get; private set; }

        /// <summary>The stand-in's servers name no system or resource type, so this is the element id.</summary>
        public string FullyQualifiedId { get { return ElementId; } }
    }

    /// <summary>A value of a data object (Value null: none).</summary>
    public class XiDataValue
    {
        public object Value { get; set; }
    }

    /// <summary>What a find tells about one object.</summary>
    public class ObjectAttributes
    {
        public string Name;
        public string Description;
        public InstanceId InstanceId;
        /// <summary>A Xi.Contract.Constants.ClassGUIDs.XiClassGuid value.</summary>
        public Guid ObjectTypeId;
        /// <summary>Name of the value's type; null for a folder.</summary>
        public string DataTypeName;
    }

    /// <summary>One comparison of an attribute (see Xi.Common.Support.Extensions) with a value.</summary>
    public class FilterCriterion
    {
        public string OperandName;
        /// <summary>A Xi.Contracts.Constant.FilterOperator value.</summary>
        public ushort Operator;
        public string ComparisonValue;
    }

    /// <summary>
    /// Filters of a find: an object passes when every group holds, and a group holds when one of
    /// its criteria holds.
    /// </summary>
    public class FilterSet
    {
        public List<List<FilterCriterion>> Groups = new List<List<FilterCriterion>>();
    }
}
