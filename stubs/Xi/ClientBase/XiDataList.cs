// Stand-in for the Xi client base data lists (no Xi assembly can be had here): a context's lists of
// data objects, written in memory to the context's stand-in server (stubs/Xi/Server).
using System;
using System.Collections.Generic;
using System.Linq;

using Xi.Client.Base.API;
using Xi.Contracts;
using Xi.Contracts.Constants;
using Xi.Contracts.Data;
using Xi.Contracts.Exception;
using Xi.Stub.Server;

namespace Xi.Client.Base
{
    internal class XiDataList : IXiDataList
    {
        private readonly XiContext _context;
        private readonly StandInServer _server;
        private readonly List<XiDataObject> _added = new List<XiDataObject>();
        private readonly List<XiDataObject> _objects = new List<XiDataObject>();
        private readonly List<IXiEndpointBase> _endpoints = new List<IXiEndpointBase>();

        public XiDataList(XiContext context, StandInServer server, uint updateRate)
        {
            _context = context;
            _server = server;
            UpdateRate = updateRate;
        }

        public uint UpdateRate { get; private set; }
        public bool Updating { get; private set; }

        public IXiDataObject AddNewDataObjectToList(InstanceId instanceId, bool enableUpdating, ListElementOptions options)
        {
            if (instanceId == null)
                throw new ArgumentNullException("instanceId");
            XiDataObject o = new XiDataObject(instanceId, enableUpdating);
            lock (_objects)
            {
                _added.Add(o);
            }
            return o;
        }

        public List<IXiDataObject> CommitAddedElementsToServerList()
        {
            Live();
            List<IXiDataObject> taken = new List<IXiDataObject>();
            lock (_objects)
            {
                foreach (XiDataObject o in _added)
                {
                    if (_server.IsDataObject(o.InstanceId))
                    {
                        _objects.Add(o);
                        taken.Add(o);
                    }
                }
                _added.Clear();
            }
            return taken.Count > 0 ? taken : null;
        }

        public void AddListToEndpoint(IXiEndpointBase endpoint)
        {
            Live();
            if (endpoint == null || _context.GetEndpointByContract(((XiEndpoint)endpoint).Contract) != endpoint)
                throw new XiClientBaseException("The endpoint is not open.");
            lock (_endpoints)
            {
                if (!_endpoints.Contains(endpoint))
                    _endpoints.Add(endpoint);
            }
        }

        public void RemoveListFromEndpoint(IXiEndpointBase endpoint)
        {
            lock (_endpoints)
            {
                _endpoints.Remove(endpoint);
            }
        }

        public void EnableListElementUpdating(bool enable, List<IXiDataObject> dataObjects)
        {
            lock (_objects)
            {
                foreach (XiDataObject o in dataObjects == null ? _objects : dataObjects.Cast<XiDataObject>())
                    o.Updating = enable;
            }
        }

        public void EnableListUpdating(bool enable)
        {
            Live();
            Updating = enable;
        }

        public List<IXiDataObject> CommitDataObjectWrites()
        {
            Live();
            lock (_endpoints)
            {
                if (!_endpoints.Any(ep => ((XiEndpoint)ep).Contract == typeof(IWrite).Name && _context.GetEndpointByContract(typeof(IWrite).Name) == ep))
                    throw new XiClientBaseException("The list is not added to an open write endpoint.");
            }
            List<IXiDataObject> refused = new List<IXiDataObject>();
            lock (_objects)
            {
                foreach (XiDataObject o in _objects)
                {
                    object value = o.TakePreparedValue();
                    if (value != null && !_server.Write(o.InstanceId, value))
                        refused.Add(o);
                }
            }
            return refused;
        }

        private void Live()
        {
            if (_context.Closed)
                throw new XiServerFault("The server holds no context for the list: it is closed.");
        }
    }

    internal class XiDataObject : IXiDataObject
    {
        private object _prepared;

        public XiDataObject(InstanceId instanceId, bool updating)
        {
            InstanceId = instanceId;
            Updating = updating;
        }

        public InstanceId InstanceId { get; private set; }
        public bool Updating { get; set; }

        public void PrepWriteValue(XiDataValue value)
        {
            _prepared = value == null ? null : value.Value;
        }

        internal object TakePreparedValue()
        {
            object v = _prepared;
            _prepared = null;
            return v;
        }
    }
}
