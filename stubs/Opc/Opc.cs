// Stand-in for the OPC .NET API base types (no OPC assembly can be had here): a server's address
// and the connect data. Plain holders.
using System;
using System.Net;

namespace Opc
{
    /// <summary>The address of an OPC server, e.g. opcda://localhost/StandIn.DA.1.</summary>
    public class URL
    {
        public URL(string url)
        {
            if (string.IsNullOrEmpty(url))
                throw new ArgumentNullException("url");
            Uri = new Uri(url);
        }

        internal Uri Uri { get; private set; }
    }

    /// <summary>What a connect hands the server: the user's credentials (null: the current user).
    /// The stand-in's servers let every user in.</summary>
    public class ConnectData
    {
        public ConnectData(NetworkCredential credential) { }
    }
}
