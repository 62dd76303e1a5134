// Stand-in for the OPC UA client library's session (no OPC UA assembly can be had here): a
// session with the stand-in server at an endpoint URL on this machine (stubs/OpcUa/Server).
using System;

using Opc.Ua.Stub;

namespace Opc.Ua.Client
{
    public class Session
    {
        private UaStandInServer m_Server;

        /// <summary>Opens a session with the server at the endpoint URL, e.g. opc.tcp://localhost:4840/StandIn.</summary>
        public Session(string endpointUrl)
        {
            m_Server = UaStandInServer.Find(new Uri(endpointUrl));
        }

        /// <summary>Writes each value; one status code a value, in order. Diagnostics stay empty.</summary>
        public void Write(RequestHeader requestHeader, WriteValueCollection nodesToWrite, out StatusCodeCollection results, out DiagnosticInfoCollection diagnosticInfos)
        {
            if (nodesToWrite == null)
                throw new ArgumentNullException("nodesToWrite");
            results = new StatusCodeCollection();
            diagnosticInfos = new DiagnosticInfoCollection();
            foreach (WriteValue w in nodesToWrite)
            {
                if (w.AttributeId != Attributes.Value)
                    results.Add(new StatusCode(StatusCodes.BadAttributeIdInvalid));
                else
                    results.Add(new StatusCode(m_Server.Write(w.NodeId, w.Value == null ? null : w.Value.Value)));
            }
        }
    }
}
