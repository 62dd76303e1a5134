// Stand-in for the OPC servers a client reaches (none can be had here): the in-memory servers of
// this machine, one per URL, shared by the OPC DA and the OPC UA stand-ins, and the values written
// to them. A URL of another machine, or one where no server was made, finds no server.
using System;
using System.Collections.Generic;

namespace Opc.Stub
{
    /// <summary>One value written to an item or node, with the time it arrived.</summary>
    public class WrittenValue
    {
        public WrittenValue(object value, DateTime time)
        {
            Value = value;
            Time = time;
        }

        public object Value { get; private set; }
        public DateTime Time { get; private set; }
    }

    /// <summary>The servers of one kind, by URL (this machine only).</summary>
    public static class StandInServers<TServer> where TServer : class
    {
        private static readonly Dictionary<string, TServer> s_Servers = new Dictionary<string, TServer>();

        /// <summary>The server at the URL, made by create at the first call.</summary>
        public static TServer At(Uri uri, string kind, Func<TServer> create)
        {
            string key = Key(uri, kind);
            lock (s_Servers)
            {
                TServer server;
                if (!s_Servers.TryGetValue(key, out server))
                {
                    server = create();
                    s_Servers.Add(key, server);
                }
                return server;
            }
        }

        public static TServer Find(Uri uri, string kind)
        {
            string key = Key(uri, kind);
            lock (s_Servers)
            {
                TServer server;
                if (!s_Servers.TryGetValue(key, out server))
                    throw new InvalidOperationException("No " + kind + " server answers at " + uri.OriginalString + ".");
                return server;
            }
        }

        private static string Key(Uri uri, string kind)
        {
            if (!uri.IsLoopback && !string.Equals(uri.Host, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException("No " + kind + " server answers at " + uri.OriginalString + " (the stand-in serves this machine only).");
            return uri.GetLeftPart(UriPartial.Path).ToLowerInvariant();
        }
    }
}
