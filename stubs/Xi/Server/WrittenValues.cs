// Stand-in for reading back what a client wrote to the Xi servers (none can be had here): the
// values the in-memory server at a discovery URL on this machine (StandInServer) holds.
using System;
using System.Collections.Generic;

namespace Xi.Stub.Server
{
    /// <summary>One value written to a data object, with the time it arrived.</summary>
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

    public static class WrittenValues
    {
        /// <summary>The values written to the data object of the server at the URL, oldest first.</summary>
        public static IList<WrittenValue> Of(string discoveryUrl, string elementId)
        {
            return StandInServer.Discover(discoveryUrl).GetWrites(elementId);
        }
    }
}
