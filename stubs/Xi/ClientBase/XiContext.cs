// Stand-in for the Xi client base implementation (no Xi assembly can be had here): a context with
// a stand-in server (stubs/Xi/Server), its endpoints, its data lists and its poll timer, all in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Description;
using System.Threading;

using Xi.Client.Base.API;
using Xi.Contracts;
using Xi.Stub.Server;

namespace Xi.Client.Base
{
    internal class XiContext : IXiContext
    {
        private readonly StandInServer _server;
        private readonly Action _listAdded;
        private readonly Dictionary<string, XiEndpoint> _endpoints = new Dictionary<string, XiEndpoint>();
        private Timer _pollTimer;
        private int _pollCount;
        private bool _closed;

        public XiContext(StandInServer server, uint contextOptions, Action listAdded)
        {
            _server = server;
            _listAdded = listAdded;
            ContextOptions = contextOptions;
            SendTimeout = TimeSpan.FromSeconds(30);
        }

        public uint ContextOptions { get; private set; }
        public TimeSpan SendTimeout { get; private set; }
        public int PollCount { get { return _pollCount; } }
        public bool Closed { get { return _closed; } }

        public IXiEndpointBase ReadEndpoint { get { return GetEndpointByContract(typeof(IRead).Name); } }
        public IXiEndpointBase WriteEndpoint { get { return GetEndpointByContract(typeof(IWrite).Name); } }
        public IXiEndpointBase CallbackEndpoint { get { return GetEndpointByContract(typeof(IRegisterForCallback).Name); } }
        public IXiEndpointBase PollEndpoint { get { return GetEndpointByContract(typeof(IPoll).Name); } }

        public IXiEndpointBase GetEndpointByContract(string contractName)
        {
            lock (_endpoints)
            {
                XiEndpoint ep;
                return _endpoints.TryGetValue(contractName, out ep) ? ep : null;
            }
        }

        public IXiEndpointBase OpenEndpoint(ServiceEndpoint endpointDefinition, uint keepAliveSkipCount, TimeSpan callbackRate)
        {
            if (_closed)
                throw new XiClientBaseException("The context is closed.");
            if (!_server.Entry.EndpointDefinitions.Contains(endpointDefinition))
                throw new XiClientBaseException("The server offers no endpoint at " + endpointDefinition.Address.Uri + ".");
            string contract = endpointDefinition.Contract.Name;
            if (contract == typeof(IRegisterForCallback).Name && callbackRate <= TimeSpan.Zero)
                throw new XiClientBaseException("The callback rate must be more than zero.");
            lock (_endpoints)
            {
                if (_endpoints.ContainsKey(contract))
                    throw new XiClientBaseException("An " + contract + " endpoint is already open.");
                XiEndpoint ep = new XiEndpoint(this, endpointDefinition);
                _endpoints.Add(contract, ep);
                return ep;
            }
        }

        public IXiDataList NewDataList(uint updateRate)
        {
            if (_closed)
                throw new XiClientBaseException("The context is closed.");
            XiDataList list = new XiDataList(this, _server, updateRate);
            _listAdded();
            return list;
        }

        public void StartPolling(int periodMs, bool pollNow)
        {
            if (PollEndpoint == null)
                throw new XiClientBaseException("No poll endpoint is open.");
            StopPolling();
            _pollTimer = new Timer(state => Poll(), null, pollNow ? 0 : periodMs, periodMs);
        }

        public void StopPolling()
        {
            Timer t = Interlocked.Exchange(ref _pollTimer, null);
            if (t != null)
                t.Dispose();
        }

        /// <summary>One poll of the server through the poll endpoint.</summary>
        private void Poll()
        {
            if (PollEndpoint != null)
                Interlocked.Increment(ref _pollCount);
        }

        internal void Close(XiEndpoint ep)
        {
            if (ep.Contract == typeof(IPoll).Name)
                StopPolling();
            lock (_endpoints)
            {
                _endpoints.Remove(ep.Contract);
            }
        }

        /// <summary>Closes every endpoint and ends the context (the server's disconnect).</summary>
        internal void CloseAll()
        {
            List<XiEndpoint> open;
            lock (_endpoints)
            {
                open = _endpoints.Values.ToList();
            }
            foreach (XiEndpoint ep in open)
                ep.Dispose();
            StopPolling();
            _closed = true;
        }
    }

    internal class XiEndpoint : IXiEndpointBase
    {
        private readonly XiContext _context;

        public XiEndpoint(XiContext context, ServiceEndpoint definition)
        {
            _context = context;
            Name = definition.Name;
            Contract = definition.Contract.Name;
        }

        public string Name { get; private set; }
        public string Contract { get; private set; }

        public void Dispose()
        {
            _context.Close(this);
        }
    }

    internal class XiEndpointDiscovery : IXiEndpointDiscovery
    {
        private readonly List<ServiceEndpoint> _endpoints;

        public XiEndpointDiscovery(List<ServiceEndpoint> endpoints)
        {
            _endpoints = endpoints;
        }

        public IEnumerable<ServiceEndpoint> ReadServiceEndpoints { get { return OfContract(typeof(IRead).Name); } }
        public IEnumerable<ServiceEndpoint> WriteServiceEndpoints { get { return OfContract(typeof(IWrite).Name); } }
        public IEnumerable<ServiceEndpoint> RegisterForCallbackServiceEndpoints { get { return OfContract(typeof(IRegisterForCallback).Name); } }
        public IEnumerable<ServiceEndpoint> PollServiceEndpoints { get { return OfContract(typeof(IPoll).Name); } }

        public ServiceEndpoint GetServiceEndpointByContractAndUrl(string contractName, string url)
        {
            return OfContract(contractName).FirstOrDefault(sep => sep.Address.Uri.OriginalString == url);
        }

        private IEnumerable<ServiceEndpoint> OfContract(string contractName)
        {
            return _endpoints.Where(sep => sep.Contract.Name == contractName).ToList();
        }
    }
}
