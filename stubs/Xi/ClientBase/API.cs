// Stand-in for the Xi client base API (no Xi assembly can be had here): the context a connect
// opens, its endpoints, the server's endpoint discovery and the client's exceptions. Implemented
// in memory by XiContext and XiEndpointDiscovery (this folder). The data-list members used by
// Calnoren's OPC Xi map (IXiContext.NewDataList, IXiDataList, IXiDataObject...) belong here too.
using System;
using System.Collections.Generic;
using System.ServiceModel.Description;

namespace Xi.Client.Base
{
    /// <summary>A failure the client reports, e.g. a call to a server that is not connected.</summary>
    public class XiClientBaseException : Exception
    {
        public XiClientBaseException(string message) : base(message) { }
    }
}

namespace Xi.Client.Base.API
{
    /// <summary>Thrown when the user cancels a connect (e.g. its login).</summary>
    public class XiClientBaseCancelException : Xi.Client.Base.XiClientBaseException
    {
        public XiClientBaseCancelException(string message) : base(message) { }
    }

    /// <summary>An open endpoint of a context; Dispose closes it.</summary>
    public interface IXiEndpointBase : IDisposable
    {
        /// <summary>Name of the ServiceEndpoint it was opened from.</summary>
        string Name { get; }
    }

    /// <summary>The endpoints a server offers, by contract.</summary>
    public interface IXiEndpointDiscovery
    {
        IEnumerable<ServiceEndpoint> ReadServiceEndpoints { get; }
        IEnumerable<ServiceEndpoint> WriteServiceEndpoints { get; }
        IEnumerable<ServiceEndpoint> RegisterForCallbackServiceEndpoints { get; }
        IEnumerable<ServiceEndpoint> PollServiceEndpoints { get; }
        /// <summary>The endpoint of the contract (its name, e.g. "IRead") at the URL; null if none.</summary>
        ServiceEndpoint GetServiceEndpointByContractAndUrl(string contractName, string url);
    }

    /// <summary>A client's session with a server, open from connect to disconnect.</summary>
    public interface IXiContext
    {
        /// <summary>The context options the connect asked for.</summary>
        uint ContextOptions { get; }
        TimeSpan SendTimeout { get; }
        IXiEndpointBase ReadEndpoint { get; }
        IXiEndpointBase WriteEndpoint { get; }
        IXiEndpointBase CallbackEndpoint { get; }
        IXiEndpointBase PollEndpoint { get; }
        /// <summary>The open endpoint of the contract (its name, e.g. "IPoll"); null if none.</summary>
        IXiEndpointBase GetEndpointByContract(string contractName);
        /// <summary>Opens one endpoint of a contract; one a contract at a time.</summary>
        IXiEndpointBase OpenEndpoint(ServiceEndpoint endpointDefinition, uint keepAliveSkipCount, TimeSpan callbackRate);
        /// <summary>Polls the poll endpoint every periodMs; pollNow polls once at once.</summary>
        void StartPolling(int periodMs, bool pollNow);
        void StopPolling();
        /// <summary>How many polls the context has made.</summary>
        int PollCount { get; }
    }
}
