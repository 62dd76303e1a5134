// Stand-in for the Xi client class API (no Xi assembly can be had here): the shared server list,
// filled at first use from the configured URLs (Xi.Common.Support.ServerUrlConfigFile).
using System;

using Xi.Common.Support;

namespace Xi.Client.ApiClasses
{
    public static class XiClientClass
    {
        private static XiServerList _serverList;

        public static XiServerList ServerList
        {
            get
            {
                if (_serverList == null)
                    _serverList = Init();
                return _serverList;
            }
        }

        /// <summary>Set when the configured URLs could not be read.</summary>
        public static Exception DiscoveryServerException { get; private set; }

        /// <summary>Set when a configured server could not be added.</summary>
        public static Exception DataServerException { get; private set; }

        private static XiServerList Init()
        {
            XiServerList list = new XiServerList();
            try
            {
                foreach (string url in ServerUrlConfigFile.GetServerUrls())
                {
                    try
                    {
                        list.AddOrFindServer(url);
                    }
                    catch (Exception ex)
                    {
                        DataServerException = ex;
                    }
                }
            }
            catch (Exception ex)
            {
                DiscoveryServerException = ex;
            }
            return list;
        }
    }
}
