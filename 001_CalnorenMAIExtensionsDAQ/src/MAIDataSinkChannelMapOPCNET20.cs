/*
 * Binds measurement-channel outputs to writable tags of an OPC DA server and pushes their values
 * through one subscription. A constructor either adopts a connected server or connects to one by
 * URL. It then browses the address space for tags with write access, records each tag's canonical
 * type and creates an active subscription. AddTargetForChannel and SetTargetChannelForTTLData
 * resolve tag names to positions in the subscription, adding items as needed. OpenConnection must
 * follow them, since it sizes the value buffer from the items present at that moment; SetValue
 * then fills that buffer by position and UpdateServer writes it in one call.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Data.SqlClient;
using Opc;
using Opc.Da;
using System.Net;
using Calnoren.MAIExtensions.DAQ;

namespace Calnoren.MAIExtensions.DAQ
{
    public class MAIDataSinkChannelMapOPCNET20 : MAIDataSinkChannelMapOPCBase
    {
        /// <summary>
        /// Holds every tag registered through GetIndex; an item's position in it is the index
        /// passed to the base class and later used by SetValue.
        /// </summary>
        Opc.Da.Subscription m_Subscription;
        Opc.Da.SubscriptionState m_SubscriptionState;
        /// <summary>
        /// Either the caller's server or one this object created itself; CloseConnection
        /// disconnects it only in the second case.
        /// </summary>
        Opc.Da.Server m_Server;
        Opc.URL m_URL;
        /// <summary>
        /// Set only by the URL constructor, so a non-null value marks a connection this object
        /// owns.
        /// </summary>
        OpcCom.Factory m_Factory;
        Opc.Da.DataChangedEventHandler m_EventHandler;
        /// <summary>
        /// Buffer parallel to m_Subscription.Items, built by OpenConnection and released by
        /// CloseConnection.
        /// </summary>
        Opc.Da.ItemValue[] m_Values;
        NetworkCredential m_NetworkCredential;

        /// <summary>
        /// Walks the server's address space depth first from AIItemName and adds each writable
        /// element that reports its canonical data type to AROutputDict, keyed by item name.
        /// Elements with children are descended into before their own properties are checked.
        /// </summary>
        private static void BrowseForChildTags(Opc.Da.Server AIServer, string AIItemName, Dictionary<string,Type> AROutputDict)
        {
            // Bestimme eine Liste von Elemente, die von diesem OPC-Server abgefragt werden können.
            Opc.Da.BrowseFilters filters = null;

            filters = new BrowseFilters();
            // Each level is read with a single Browse call capped at 1000 elements; properties and
            // their values are requested so access rights and data type can be read without
            // further calls.
            filters.MaxElementsReturned = 1000;
            filters.ReturnAllProperties = true;
            filters.ReturnPropertyValues = true;
            filters.ElementNameFilter = "";
            filters.BrowseFilter = Opc.Da.browseFilter.all;

            Opc.Da.Item base_item = new Opc.Da.Item();

            base_item.ItemName = AIItemName;

            Opc.Da.BrowsePosition position;
            Opc.Da.BrowseElement[] elements;
            object type;
            BrowseElement elem;

            elements = null;
            elem = null;
            type = null;
            position = null;

            elements = AIServer.Browse(base_item, filters, out position);

            if (elements != null)
            {
                foreach (BrowseElement e in elements)
                {
                    elem = e;

                    // Hier müssen weitere Browsevorgänge zur Abfrage von Kindelementen durchgeführt werden.
                    if (elem.HasChildren)
                    {
                        // The recursion shares one dictionary, so tags from all depths end up in a
                        // single flat map.
                        BrowseForChildTags(AIServer, elem.ItemName, AROutputDict);
                        
                    }
                    // Evtl Element hat Eigenschaften
                    if (elem.Properties != null)
                    {
                        // Elements without write access are skipped before their type is examined.
                        if (!CanWriteTo(elem))
                        {
                            continue;
                        }
                        // Only the first property is inspected for the data type, so a writable
                        // element whose first property is something else is not added.
                        if (elem.Properties[0].Description.Contains("Item Canonical Data Type"))
                        {
                            type = elem.Properties[0].Value;
                            // Dictionary.Add throws ArgumentException if the same item name is
                            // reached twice during the walk.
                            AROutputDict.Add(elem.ItemName, (Type)type);
                        }

                    }
                }
            }

        }
        /// <summary>
        /// Returns true when any property described as Item Access Rights has the bit with value 2
        /// set: a value of 3 passes, 1 fails. The value is unboxed as int, so a property holding
        /// another type throws InvalidCastException.
        /// </summary>
        private static bool CanWriteTo(BrowseElement AIElem)
        {

            ItemProperty[] props = AIElem.Properties;
            ItemProperty prop = null;


            for (int i = 0; i < props.Length; i++)
            {
                prop = props[i];
                if (prop.Description.Contains("Item Access Rights") && (((int)prop.Value) & 2) == 2)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Returns the position of AITagName among the subscription's items, adding the tag first
        /// if it is not yet there. The tag must be in the browsed writable map and its recorded
        /// type must equal AIDesiredType, or an exception is thrown; a null or empty name yields -1
        /// instead.
        /// </summary>
        private int GetIndex(Opc.Da.Subscription AIGroup, string AITagName, Type AIDesiredType)
        {
            int foundIndex=0;

            Opc.Da.Item[] items = null;


            items = null;

            if (AIGroup == null)
            {
                throw new ArgumentNullException("OPC Group cannot be NULL");
            }

            if (AIGroup.ServerHandle== null)
            {
                throw new ArgumentException("OPC Group has no server assigned");
            }

            if (string.IsNullOrEmpty(AITagName))
            {
                foundIndex = -1;
                return foundIndex;
            }

            bool isWritableTagAndValueType = m_ServerTags.ContainsKey(AITagName);
            if (isWritableTagAndValueType==false)
            {
                throw new Exception(AITagName + " is not a writeable Tag.");
            }

            // The comparison is exact: a tag recorded as float fails a request for double.
            if (m_ServerTags[AITagName]!=AIDesiredType)
            {
                throw new Exception(AITagName + " data type does not match.");
            }


            foundIndex = 0;
            items = AIGroup.Items;

            // Positions are counted in the order of AIGroup.Items, the same order OpenConnection
            // uses to build m_Values.
            for (int i = 0; i < items.Length; i++)
            {
                items[i].ServerHandle = AIGroup.ServerHandle;
                bool isTagFound = items[i].ItemName == AITagName;
                if (isTagFound == true)
                {
                    return foundIndex;
                }
                else
                {
                    foundIndex++;
                }
            }

            // The tag is not yet subscribed, so it is added as a single new item; a missing or
            // failed result aborts with an exception.
            Item[] additemdef = new Item[1];
            additemdef[0] = new Item();
            additemdef[0].ItemName = AITagName;
            ItemResult[] addResults = AIGroup.AddItems(additemdef);
            if (addResults == null || addResults.Length == 0 || addResults[0].ResultID.Failed())
            {
                throw new Exception(AITagName + " could not be added to the subscription.");
            }


            // The item list is re-read after the add and counted from zero again; with A and B
            // present, adding C returns C's position in the new list, 2 if it was appended last.
            foundIndex = 0;

            items = AIGroup.Items;
            for (int i = 0; i < items.Length; i++)
            {
                items[i].ServerHandle = AIGroup.ServerHandle;
                if (items[i].ItemName == AITagName)
                {
                    return foundIndex;
                }
                else
                {
                    foundIndex++;
                }
            }
            // -1 here means the add succeeded but the name is not in the refreshed list; SetValue
            // ignores that index.
            return -1;
        }

        /// <summary>
        /// Must run after every target has been registered: the buffer length is fixed to the item
        /// count now, and an item added later would get an index SetValue treats as out of range.
        /// </summary>
        internal override void OpenConnection()
        {
            // Initialize the value vector.
            m_Values = new ItemValue[m_Subscription.Items.Length];

            for (int ii = 0; ii < m_Subscription.Items.Length; ii++)
            {
                m_Values[ii] = new ItemValue(m_Subscription.Items[ii]);
            }

        }
        internal override void CloseConnection()
        {
            m_Server.CancelSubscription(m_Subscription);
            // Only a server created by the URL constructor is disconnected; one passed in by the
            // caller stays connected.
            if (m_Factory != null)
            {
                m_Server.Disconnect();
            }
            // SetValue and UpdateServer need OpenConnection to run again after this.
            m_Values = null;
        }
        internal override void UpdateServer()
        {
            // Writes every buffered value in one call, including entries SetValue has not set
            // since OpenConnection.
            m_Subscription.Write(m_Values);
        }
        internal override void SetValue(int AITag, object AIValue)
        {
            // Out-of-range indexes, including -1 from GetIndex for an empty tag name, are ignored
            // without error.
            if (AITag < 0 || AITag >= m_Values.Length)
            {
                return;
            }
            m_Values[AITag].Value = AIValue;
        }

        /// <summary>
        /// Create a ChannelMap for the MAIDataSinkTargetOPC
        /// </summary>
        /// <param name="OPCServer">An Instance of the required OPC-Server</param>
        /// <param name="AIUpdateRate">Set to 1000 for a one Hertz-Update of the OPC-Server</param>
        public MAIDataSinkChannelMapOPCNET20(Opc.Da.Server OPCServer, UInt32 AIUpdateRate)
            : base(AIUpdateRate)
        {
            // OK stays false if any step throws, so the finally block disposes the base object
            // before the exception propagates.
            bool OK = false;
            try
            {
                if (OPCServer == null)
                {
                    throw new ArgumentNullException("OPCServer");
                }
                if (OPCServer.IsConnected == false)
                {
                    throw new Exception("Server is not connected !");
                }
                // The writable tag map is built before the subscription exists because GetIndex
                // checks every tag against it.
                this.m_ServerTags = GetWriteableTagNamesAndDataType(OPCServer);
                m_SubscriptionState = new Opc.Da.SubscriptionState();
                m_SubscriptionState.Name = "MAI";
                m_SubscriptionState.UpdateRate = (int)AIUpdateRate;
                m_SubscriptionState.KeepAlive = 1000;
                m_SubscriptionState.Active = true;

                m_Server = OPCServer;
                m_Subscription = (Opc.Da.Subscription)m_Server.CreateSubscription(m_SubscriptionState);

                OK = true;
            }
            finally
            {
                if (!OK)
                {
                    base.Dispose(true);
                }
            }
        }
        /// <summary>
        /// Connects by URL with the given credentials and owns that connection. Tags are first
        /// browsed over a separate short-lived connection, then a second connection is opened for
        /// the subscription.
        /// </summary>
        internal MAIDataSinkChannelMapOPCNET20(string AIServerURL, UInt32 AIUpdateRate, NetworkCredential AICredentials)
            : base(AIUpdateRate)
        {
            bool OK = false;
            try
            {
                this.m_ServerTags = GetWriteableTagNamesAndDataType(AIServerURL, AICredentials);
                this.m_URL = new URL(AIServerURL);
                m_Factory = new OpcCom.Factory(true);

                m_Server = new Opc.Da.Server(m_Factory, this.m_URL);
                m_SubscriptionState = new Opc.Da.SubscriptionState();
                m_SubscriptionState.Name = "MAI";
                m_SubscriptionState.UpdateRate = (int)AIUpdateRate;
                m_SubscriptionState.KeepAlive = 1000;
                m_SubscriptionState.Active = true;
                m_NetworkCredential = AICredentials;
                m_Server.Connect(m_URL, new Opc.ConnectData(m_NetworkCredential));

                m_Subscription = (Opc.Da.Subscription)m_Server.CreateSubscription(m_SubscriptionState);

                OK = true;
            }
            finally
            {
                if (!OK)
                {
                    base.Dispose(true);
                }
            }
        }
        /// <summary>
        /// Opens a temporary connection only for browsing and disconnects it in the finally block,
        /// even if browsing throws.
        /// </summary>
        internal static Dictionary<string, Type> GetWriteableTagNamesAndDataType(string AIServerURL, NetworkCredential AICredentials)
        {
            Opc.Da.Server server;
            Opc.URL url = null;
            url = new URL(AIServerURL);
            OpcCom.Factory factory = new OpcCom.Factory(true);

            server = new Opc.Da.Server(factory, url);
            server.Connect(url, new Opc.ConnectData(AICredentials));
            try
            {
                return GetWriteableTagNamesAndDataType(server);
            }
            finally
            {
                server.Disconnect();
            }
        }
        internal static Dictionary<string, Type> GetWriteableTagNamesAndDataType(Opc.Da.Server AIServer)
        {



            Dictionary<string, Type> output = null;
            output = new Dictionary<string, Type>();

            // An empty item name starts the browse at the root of the address space.
            BrowseForChildTags(AIServer, "", output);

            return output;
           
        }

        /// <summary>
        /// Add a MeasurementChannel for OPC data-export.
        /// </summary>
        /// <param name="MeasurementChannel">MeasurementChannel</param>
        /// <param name="ScaledDataTag">OPC-Tag for the scaled analog data.</param>
        /// <param name="RawDataTag">OPC-Tag for the raw analog data.</param>
        public void AddTargetForChannel(MAIMeasurementChannelCT MeasurementChannel, string ScaledDataTag, string RawDataTag)
        {
            // Scaled values need a double tag and raw values an int tag. The scaled tag is
            // resolved first, so if the raw tag is rejected the scaled one is already in the
            // subscription.
            AddMeasurementChannelTarget(MeasurementChannel, m_Subscription, GetIndex(m_Subscription, ScaledDataTag, typeof(double) ), GetIndex(m_Subscription, RawDataTag, typeof(int)));
        }

        /// <summary>
        /// Add a MeasurementChannel for OPC data-export.
        /// </summary>
        /// <param name="MeasurementChannel">MeasurementChannel</param>
        /// <param name="ScaledDataTag">OPC-Tag for the scaled analog data.</param>
        /// <param name="RawDataTag">OPC-Tag for the raw analog data.</param>
        public void AddTargetForChannel(MAIMeasurementChannelAD MeasurementChannel, string ScaledDataTag, string RawDataTag)
        {
            AddMeasurementChannelTarget(MeasurementChannel, m_Subscription, GetIndex(m_Subscription, ScaledDataTag, typeof(double)), GetIndex(m_Subscription, RawDataTag, typeof(int)));
        }

        /// <summary>
        /// Add a Tag for the bitcoded representation of the DigitalInput-line states
        /// </summary>
        public void SetTargetChannelForTTLData(string DataTag)
        {
            // The TTL tag must be a writable tag recorded as int.
            SetTTLTarget(m_Subscription, GetIndex(m_Subscription, DataTag, typeof(int)));
        }
    }
}
