// Stand-in for the Xi client class API (no Xi assembly can be had here): the shared list of known
// servers. Change events name servers by their index in the list; the list hands on each
// server's PropertyChanged with the server as sender.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

using Xi.Common.Support;
using Xi.Stub.Server;

namespace Xi.Client.ApiClasses
{
    public class XiServerList : IEnumerable<XiServer>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private readonly List<XiServer> _servers = new List<XiServer>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public int Count { get { return _servers.Count; } }

        public XiServer this[int index] { get { return _servers[index]; } }

        /// <summary>
        /// The server at the discovery URL: the one in the list, else the one discovery finds there,
        /// which is added.
        /// </summary>
        public XiServer AddOrFindServer(string url)
        {
            StandInServer found = StandInServer.Discover(url);
            XiServer server = _servers.FirstOrDefault(s => s.Serves(found));
            if (server == null)
            {
                server = new XiServer(found);
                server.PropertyChanged += (sender, e) => { PropertyChangedEventHandler h = PropertyChanged; if (h != null) h(sender, e); };
                _servers.Add(server);
                NotifyCollectionChangedEventHandler handler = CollectionChanged;
                if (handler != null)
                    handler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, (object)(_servers.Count - 1), _servers.Count - 1));
            }
            return server;
        }

        /// <summary>
        /// Adds the servers of the configured URLs that are not in the list yet; throws the first
        /// failure after trying every URL.
        /// </summary>
        public void Refresh()
        {
            Exception first = null;
            foreach (string url in ServerUrlConfigFile.GetServerUrls())
            {
                try
                {
                    AddOrFindServer(url);
                }
                catch (Exception ex)
                {
                    first = first ?? ex;
                }
            }
            if (first != null)
                throw first;
        }

        public IEnumerator<XiServer> GetEnumerator()
        {
            return _servers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
