// Stand-in for the OPC .NET API's DA server and subscription (no OPC assembly can be had here):
// the server object connects in memory to the stand-in server at its URL (stubs/Opc/Server); a
// subscription's writes land there.
using System;
using System.Collections.Generic;
using System.Linq;

using Opc.Stub;

namespace Opc.Da
{
    public class Server
    {
        private readonly List<Subscription> m_Subscriptions = new List<Subscription>();
        private DaStandInServer m_Target;

        /// <summary>A server object for the URL; Connect reaches the server.</summary>
        public Server(OpcCom.Factory factory, URL url) { }

        public bool IsConnected { get { return m_Target != null; } }

        internal DaStandInServer Target
        {
            get
            {
                if (m_Target == null)
                    throw new InvalidOperationException("The server is not connected.");
                return m_Target;
            }
        }

        public void Connect(URL url, ConnectData connectData)
        {
            if (IsConnected)
                throw new InvalidOperationException("The server is already connected.");
            m_Target = DaStandInServer.Find(url.Uri);
        }

        /// <summary>Cancels the subscriptions left and ends the connection.</summary>
        public void Disconnect()
        {
            if (!IsConnected)
                throw new InvalidOperationException("The server is not connected.");
            foreach (Subscription s in m_Subscriptions.ToList())
                CancelSubscription(s);
            m_Target = null;
        }

        public Subscription CreateSubscription(SubscriptionState state)
        {
            Subscription s = new Subscription(this, state);
            m_Subscriptions.Add(s);
            return s;
        }

        public void CancelSubscription(Subscription subscription)
        {
            if (!m_Subscriptions.Remove(subscription))
                throw new ArgumentException("The subscription is not one of this server's.");
            subscription.Cancel();
        }

        public BrowseElement[] Browse(Item itemID, BrowseFilters filters, out BrowsePosition position)
        {
            return Target.Browse(itemID == null ? null : itemID.ItemName, filters, out position);
        }

        /// <summary>The elements after the position that Browse or an earlier BrowseNext set.</summary>
        public BrowseElement[] BrowseNext(ref BrowsePosition position)
        {
            BrowsePosition from = position;
            return Target.Browse(from.Branch, from.Filters, out position, from.Next);
        }
    }

    public class Subscription
    {
        private static int s_NextHandle;

        private Server m_Server;
        private readonly List<Item> m_Items = new List<Item>();

        internal Subscription(Server server, SubscriptionState state)
        {
            if (!server.IsConnected)
                throw new InvalidOperationException("The server is not connected.");
            m_Server = server;
            State = state;
            ServerHandle = System.Threading.Interlocked.Increment(ref s_NextHandle);
        }

        public SubscriptionState State { get; private set; }
        /// <summary>The server's handle of the subscription; null once cancelled.</summary>
        public object ServerHandle { get; private set; }

        public Item[] Items
        {
            get { lock (m_Items) return m_Items.ToArray(); }
        }

        /// <summary>Adds the items that the server holds and the subscription doesn't yet; the others are left out.</summary>
        public void AddItems(Item[] items)
        {
            DaStandInServer target = Live().Target;
            lock (m_Items)
            {
                foreach (Item item in items)
                {
                    if (target.Holds(item.ItemName) && !m_Items.Any(i => i.ItemName == item.ItemName))
                        m_Items.Add(new Item(item) { ServerHandle = ServerHandle });
                }
            }
        }

        /// <summary>Writes each value that is set to its item; one result per value given.</summary>
        public IdentifiedResult[] Write(ItemValue[] values)
        {
            DaStandInServer target = Live().Target;
            IdentifiedResult[] results = new IdentifiedResult[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                ItemValue v = values[i];
                string error;
                lock (m_Items)
                {
                    error = m_Items.Any(it => it.ItemName == v.ItemName) ? null : "not an item of the subscription";
                }
                if (error == null)
                    error = v.Value == null ? "no value" : target.Write(v.ItemName, v.Value);
                results[i] = new IdentifiedResult(v, error == null, error);
            }
            return results;
        }

        private Server Live()
        {
            if (m_Server == null)
                throw new InvalidOperationException("The subscription is cancelled.");
            return m_Server;
        }

        internal void Cancel()
        {
            m_Server = null;
            ServerHandle = null;
        }
    }
}
