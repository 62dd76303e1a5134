// Stand-in for the Xi client's view of a ServerEntry in a property grid (no Xi assembly can be
// had here): read-only properties taken from the entry.
using System.ComponentModel;

using Xi.Contracts.Data;

namespace Xi.Common.Support
{
    public class ServerEntryProperties
    {
        private readonly ServerEntry _entry;

        public ServerEntryProperties(ServerEntry entry)
        {
            _entry = entry;
        }

        [Category("Server"), ReadOnly(true)]
        public string ServerName { get { return _entry.ServerDescription.ServerName; } }

        [Category("Server"), ReadOnly(true)]
        public string HostName { get { return _entry.ServerDescription.HostName; } }

        [Category("Server"), ReadOnly(true)]
        public string VendorName { get { return _entry.ServerDescription.VendorName; } }

        [Category("Server"), ReadOnly(true)]
        public string ContractsVersion { get { return _entry.ServerDescription.XiContractsVersionNumber; } }

        [Category("Server"), ReadOnly(true)]
        public string ServerTypes { get { return "0x" + _entry.ServerDescription.ServerTypes.ToString("X"); } }

        [Category("Discovery"), ReadOnly(true)]
        public string Url { get { return _entry.Url; } }

        [Category("Discovery"), ReadOnly(true)]
        public int EndpointCount { get { return _entry.EndpointDefinitions.Count; } }
    }
}
