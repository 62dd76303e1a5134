// Stand-in for the Xi servers a client reaches (none can be had here): every discovery URL on
// this machine answers with a server held in memory, with a small object tree and the endpoints
// of the four contracts; the values written to its data objects are kept (GetWrites). A URL of
// another machine finds no server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;

using Xi.Client.Base;
using Xi.Common.Support.Extensions;
using Xi.Contract.Constants.ClassGUIDs;
using Xi.Contracts;
using Xi.Contracts.Constant;
using Xi.Contracts.Constants;
using Xi.Contracts.Data;

namespace Xi.Stub.Server
{
    internal class StandInServer
    {
        private static readonly Dictionary<string, StandInServer> _servers = new Dictionary<string, StandInServer>();

        private readonly List<Node> _root = new List<Node>();

        public ServerEntry Entry { get; private set; }

        /// <summary>
        /// The server at the URL: one server a host, port and path, made at the first discovery.
        /// </summary>
        public static StandInServer Discover(string url)
        {
            Uri uri = new Uri(url);
            if (!uri.IsLoopback && !string.Equals(uri.Host, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                throw new XiClientBaseException("No Xi server answers at " + url + " (the stand-in serves this machine only).");
            string key = uri.GetLeftPart(UriPartial.Path).ToLowerInvariant();
            lock (_servers)
            {
                StandInServer server;
                if (!_servers.TryGetValue(key, out server))
                {
                    server = new StandInServer(uri);
                    _servers.Add(key, server);
                }
                return server;
            }
        }

        private StandInServer(Uri uri)
        {
            Entry = new ServerEntry();
            Entry.Url = uri.OriginalString;
            Entry.ServerDescription = new ServerDescription
            {
                ServerName = "Stand-in Xi Server " + uri.Port,
                HostName = uri.Host,
                VendorName = "Stand-in",
                XiContractsVersionNumber = "1.0.0.0",
                ServerTypes = ServerType.DataAccess | ServerType.JournalDataAccess,
            };
            foreach (string contract in new[] { typeof(IRead).Name, typeof(IWrite).Name, typeof(IRegisterForCallback).Name, typeof(IPoll).Name })
            {
                AddEndpoint(contract, new NetTcpBinding(), "net.tcp://" + uri.Host + ":" + (uri.Port + 1) + "/XiServices/server/" + contract);
                AddEndpoint(contract, new BasicHttpBinding(), "http://" + uri.Host + ":" + uri.Port + "/XiServices/server/" + contract);
            }

            Node plant = Folder(_root, "Plant", "The plant");
            Node line1 = Folder(plant.Children, "Plant/Line1", "Line 1");
            Leaf(line1.Children, "Plant/Line1/Temperature", "Temperature in degC", "Double");
            Leaf(line1.Children, "Plant/Line1/Pressure", "Pressure in bar", "Double");
            Leaf(line1.Children, "Plant/Line1/Running", "Line runs", "Boolean");
            Node line2 = Folder(plant.Children, "Plant/Line2", "Line 2");
            Leaf(line2.Children, "Plant/Line2/Temperature", "Temperature in degC", "Double");
            Leaf(line2.Children, "Plant/Line2/Counter", "Parts made", "Int32");
        }

        public bool OffersBinding(Type bindingType)
        {
            return Entry.EndpointDefinitions.Any(sep => sep.Binding.GetType() == bindingType);
        }

        /// <summary>
        /// The objects under the starting object (null: the top). Folders are always found, so that
        /// browsing can go on; a data object only when it passes the filters.
        /// </summary>
        public List<ObjectAttributes> FindObjects(InstanceId startingObject, FilterSet filterSet)
        {
            List<Node> children = _root;
            if (startingObject != null)
            {
                Node start = Find(_root, startingObject.FullyQualifiedId);
                if (start == null)
                    throw new XiClientBaseException("The server holds no object " + startingObject.FullyQualifiedId + ".");
                children = start.Children;
            }
            return children.Select(n => n.Attributes)
                .Where(oa => oa.ObjectTypeId == XiClassGuid.Folder || Passes(oa, filterSet))
                .ToList();
        }

        public bool IsDataObject(InstanceId id)
        {
            Node n = Find(_root, id.FullyQualifiedId);
            return n != null && n.Attributes.ObjectTypeId == XiClassGuid.DataObject;
        }

        /// <summary>Stores the value of the data object if it is of the object's type; false if not.</summary>
        public bool Write(InstanceId id, object value)
        {
            Node n = Find(_root, id.FullyQualifiedId);
            if (n == null || n.Attributes.DataTypeName != value.GetType().Name)
                return false;
            lock (n.Writes)
            {
                n.Writes.Add(new WrittenValue(value, DateTime.UtcNow));
            }
            return true;
        }

        /// <summary>The values written to the data object so far, oldest first.</summary>
        public IList<WrittenValue> GetWrites(string elementId)
        {
            Node n = Find(_root, elementId);
            if (n == null)
                throw new XiClientBaseException("The server holds no object " + elementId + ".");
            lock (n.Writes)
            {
                return n.Writes.ToList();
            }
        }

        private static bool Passes(ObjectAttributes oa, FilterSet filterSet)
        {
            if (filterSet == null)
                return true;
            Dictionary<string, string> attributes = oa.ToAttributeList().ToDictionary(kv => kv.Key, kv => kv.Value);
            foreach (List<FilterCriterion> group in filterSet.Groups)
            {
                bool holds = false;
                foreach (FilterCriterion fc in group)
                {
                    if (fc.Operator != FilterOperator.Equal)
                        throw new XiClientBaseException("The server does not support filter operator " + fc.Operator + ".");
                    string value;
                    holds |= attributes.TryGetValue(fc.OperandName, out value) && value == fc.ComparisonValue;
                }
                if (!holds)
                    return false;
            }
            return true;
        }

        private void AddEndpoint(string contract, System.ServiceModel.Channels.Binding binding, string address)
        {
            Entry.EndpointDefinitions.Add(new ServiceEndpoint(new ContractDescription(contract), binding, new EndpointAddress(address)));
        }

        private static Node Find(List<Node> nodes, string id)
        {
            foreach (Node n in nodes)
            {
                if (n.Attributes.InstanceId.FullyQualifiedId == id)
                    return n;
                Node found = Find(n.Children, id);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static Node Folder(List<Node> parent, string id, string description)
        {
            return Leaf(parent, id, description, null);
        }

        private static Node Leaf(List<Node> parent, string id, string description, string dataTypeName)
        {
            Node n = new Node();
            n.Attributes = new ObjectAttributes
            {
                Name = id.Substring(id.LastIndexOf('/') + 1),
                Description = description,
                InstanceId = new InstanceId(id),
                ObjectTypeId = dataTypeName == null ? XiClassGuid.Folder : XiClassGuid.DataObject,
                DataTypeName = dataTypeName,
            };
            parent.Add(n);
            return n;
        }

        private class Node
        {
            public ObjectAttributes Attributes;
            public List<Node> Children = new List<Node>();
            public readonly List<WrittenValue> Writes = new List<WrittenValue>();
        }
    }
}
