// Stand-in for the Xi client base API (no Xi assembly can be had here): the context a connect
// opens, its endpoints, the server's endpoint discovery, its data lists and the client's
// exceptions. Implemented in memory by XiContext, XiEndpointDiscovery and XiDataList (this folder).
using System;
using System.Collections.Generic;
using System.ServiceModel.Description;

using Xi.Contracts.Constants;
using Xi.Contracts.Data;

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
        /// <summary>How many polls the context has made: the stand-in's hook for tests and runs.</summary>
        int PollCount { get; }
        /// <summary>A new, empty data list of the server, updated every updateRate milliseconds.</summary>
        IXiDataList NewDataList(uint updateRate);
    }

    /// <summary>A data list: data objects of the server, read or written together.</summary>
    public interface IXiDataList
    {
        /// <summary>Adds a data object for the instance to the client's list; the server gets it at the next commit.</summary>
        IXiDataObject AddNewDataObjectToList(InstanceId instanceId, bool enableUpdating, ListElementOptions options);
        /// <summary>
        /// Hands the objects added since the last commit to the server; gives those the server took,
        /// or null if it took none. The others leave the list.
        /// </summary>
        List<IXiDataObject> CommitAddedElementsToServerList();
        void AddListToEndpoint(IXiEndpointBase endpoint);
        void RemoveListFromEndpoint(IXiEndpointBase endpoint);
        /// <summary>Enables or disables updating of the objects (null: all of the list).</summary>
        void EnableListElementUpdating(bool enable, List<IXiDataObject> dataObjects);
        void EnableListUpdating(bool enable);
        /// <summary>
        /// Writes the values prepared since the last commit through the write endpoint the list is
        /// added to; gives the objects whose write the server refused.
        /// </summary>
        List<IXiDataObject> CommitDataObjectWrites();
    }

    /// <summary>One object of a data list.</summary>
    public interface IXiDataObject
    {
        InstanceId InstanceId { get; }
        /// <summary>Prepares a write of the value; the list's CommitDataObjectWrites sends it.</summary>
        void PrepWriteValue(XiDataValue value);
    }
}
