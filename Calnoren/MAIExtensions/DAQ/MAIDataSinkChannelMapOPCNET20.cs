using System;
using System.Collections.Generic;

using OpcCom;
using Opc;

using System.Security;
using Opc.Da;
using System.Net;
using System.Runtime.CompilerServices;
using System.Diagnostics.Contracts;
using System.Runtime.InteropServices;
using Type = System.Type;




namespace Calnoren.MAIExtensions.DAQ
{
    /// <summary>
    /// Provides maps from measurement channels to writeable OPC-Tags (DA3-COM). 
    /// Supports channltypes: T_AD64, T_CT32, T_CT64, 
    /// </summary>
    public class MAIDataSinkChannelMapOPCNET20 : MAIDataSinkChannelMapOPCBase
    {
        /// <summary>
        /// OPC Server Subscription Object
        /// </summary>
        Subscription m_Subscription;
        /// <summary>
        /// Holds the Subscription requirements.
        /// </summary>
        SubscriptionState m_SubscriptionState;
        /// <summary>
        /// Instance of OPC Server object
        /// </summary>
        Opc.Da.Server m_Server;
        /// <summary>
        /// Baseaddress of OPC servers URI
        /// </summary>
        Opc.URL m_URL;
        /// <summary>
        /// Factory Class of OPC API COM
        /// </summary>
        OpcCom.Factory m_Factory;

        /// <summary>
        /// Event, OPC-DA is callbacking on...
        /// </summary>
        DataChangedEventHandler m_EventHandler;
        /// <summary>
        /// Buffer for the values to be set upon next update cycle
        /// </summary>
        ItemValue[] m_Values;
        /// <summary>
        /// The servers network credentials..
        /// </summary>
        NetworkCredential m_NetworkCredential;
        /// <summary>
        /// OPC-Base-And Groups can have branches, where her leafes are data items....
        /// </summary>
        /// <param name="AIServer">The connected OPC server.</param>
        /// <param name="AIItemName">The first servers data item or subsequent branch item.</param>
        /// <param name="AROutputDict">Receives the names and data types of all writeable tags.</param>
        static void BrowseForChildTags(Opc.Da.Server AIServer, String AIItemName, Dictionary<String,Type> AROutputDict)
        {
            // Recursive browse that adds to AROutputDict every writable leaf whose first property
            // is the canonical data type.
            Opc.Da.BrowseFilters filter;
            Opc.Da.BrowsePosition position = null;

            // create the filter.
            filter = new Opc.Da.BrowseFilters();
            // At most 1000 elements come back per browse call; the continuation position is
            // followed until all children are read.
            filter.MaxElementsReturned = 1000;
            filter.ReturnAllProperties = true;
            filter.ReturnPropertyValues = true;
            filter.ElementNameFilter = "";
            filter.BrowseFilter = Opc.Da.browseFilter.all;

            // specify the item to browse.
            Opc.Da.Item item = new Opc.Da.Item();
            item.ItemName = AIItemName;
            Opc.Da.BrowseElement[] childs = AIServer.Browse(item, filter, out position);
            while (childs != null)
            {
                for (int ii = 0; ii < childs.Length; ii++)
                {
                    Opc.Da.BrowseElement res = childs[ii];
                    if (res.HasChildren)
                    {
                        // Children are browsed before the element itself is checked, so branch
                        // nodes are searched even when they cannot be written.
                        BrowseForChildTags(AIServer, res.ItemName, AROutputDict);
                    }
                    if (res.Properties != null && CanWriteTo(res))
                    {
                        if (res.Properties[0].Description.Contains("Item Canonical Data Type"))
                        {
                            Type type = (Type)res.Properties[0].Value;
                            // An item name reported twice keeps a single entry.
                            AROutputDict[res.ItemName] = type;

                        }
                    }

                }
                childs = (position != null) ? AIServer.BrowseNext(ref position) : null;
            }

        }
        [return: MarshalAs(UnmanagedType.U1)]
        static bool CanWriteTo(Opc.Da.BrowseElement AIElem)
        {
            for (int i = 0; i < AIElem.Properties.Length; ++i)
            {
                Opc.Da.ItemProperty prop = AIElem.Properties[i];
                // Bit value 2 in the access-rights property is treated as write permission; the
                // first matching property decides.
                if (prop.Description.Contains("Item Access Rights") && (((int)prop.Value) & 2) == 2)
                    return true;

            }
            return false;
        }

        /// <summary>
        /// Finds the index of the server data item, identified by its name.
        /// </summary>
        /// <param name="AIGroup">OPC-Group, most likely holding the server item.</param>
        /// <param name="AITagName">The server items name.</param>
        /// <param name="AIDesiredType">Channel type of measurement channel.</param>
        /// <returns>Zero based index of data item inside Group on success, -1 for an empty tag name</returns>
        private int GetIndex(Subscription AIGroup, String AITagName, Type AIDesiredType)
        {
            if (AIGroup == null)
            {
                // Unlike an empty tag name, a null group or a group with no server is a hard
                // error, not a -1 result.
                throw new ArgumentNullException("OPC Group cannot be NULL");
            }
            if (AIGroup.ServerHandle == null)
            {
                throw new ArgumentException("OPC Group has no server assigned");
            }
            if (String.IsNullOrEmpty(AITagName))
            {
                return -1;
            }

            // test if name is in list of writable names
            if (!(m_ServerTags.ContainsKey(AITagName)))
            {
                throw new Exception(AITagName + " is not a writeable Tag.");
            }
            else
            {
                if (m_ServerTags[AITagName] != AIDesiredType)
                {
                    throw new Exception(AITagName + " data type does not match.");
                }
            }

            int idx = 0;
            foreach (Opc.Da.Item item in AIGroup.Items)
            {
                // Each item is stamped with the group's server handle while it is scanned; the
                // returned index is its position in Items.
                item.ServerHandle = AIGroup.ServerHandle;
                if (item.ItemName == AITagName)
                {
                    return idx;
                }
                idx++;
            }
            // not found... add item
            Opc.Da.Item[] items = new Opc.Da.Item[1];
            items[0] = new Opc.Da.Item();
            items[0].ItemName = AITagName;
            // AddItems changes the group's item set, so the list is searched a second time to find
            // the new index.
            AIGroup.AddItems(items);
            // try to get index..
            idx = 0;
            foreach (Opc.Da.Item item in AIGroup.Items)
            {
                item.ServerHandle = AIGroup.ServerHandle;
                if (item.ItemName == AITagName)
                {
                    return idx;
                }
                idx++;
            }
            throw new Exception(AITagName + " could not be added to the subscription.");

        }


        #region Overrides of MAIDataSinkChannelMapOPCBase
        internal override void OpenConnection()
        {

            // creates all required handles.
            m_Values = new ItemValue[m_Subscription.Items.Length];
            for (int i = 0; i < m_Subscription.Items.Length; ++i)
            {
                m_Values[i] = new ItemValue(m_Subscription.Items[i]);
            }


        }

        internal override void CloseConnection()
        {
            // The subscription is cancelled before disconnecting so that it is removed while the
            // server can still be reached. A server handed in by the caller stays connected.
            m_Server.CancelSubscription(m_Subscription);
            if (m_Factory != null)
            {
                m_Server.Disconnect();
            }
            m_Values = null;
        }

        internal override void UpdateServer()
        {
            m_Subscription.Write(m_Values);
        }

        internal override void SetValue(int AITag, object AIValue)
        {
            // Out-of-range indices, including the -1 for unmapped tags, are silently ignored.
            if (AITag >= 0 && AITag < m_Values.Length)
            {
                m_Values[AITag].Value = AIValue;
            }
        }

        #endregion

        #region ctors
        /// <summary>
        /// Create the mapper.
        /// </summary>
        /// <param name="OPCServer">Instance of an OPC DA3 compatible Server, valid computer hostname and valid UpdateRate.</param>
        /// <param name="AIUpdateRate">OPC update rate to the local PC in milliseconds. 0 for as fast as possible</param>
        /// <remarks> If server crashes, be aware, that the OPC-COM object may have:
        /// - saved its OPC-COM Class configuration
        /// - changed tags
        ///Delete classes configuration through registry in case.
        ///</remarks>
        /// <exception cref="ArgumentException">HOSTNAME is not valid or not found.</exception> 
        /// <exception cref="ArgumentOutOfRangeException">AIUpdateRate is invalid.</exception> 
        /// <exception cref="COMException">Invalid Server Typename or UpdateRate</exception>
        /// <exception cref="InvalidOperationException">OPC Class is wrong, user is invalid for server, or user does not have appropriate rights.</exception> 
        public MAIDataSinkChannelMapOPCNET20(Opc.Da.Server OPCServer, UInt32 AIUpdateRate)
            : base(AIUpdateRate)
        {
            if (OPCServer == null)
            {
                throw new ArgumentNullException("OPCServer");
            }
            if (!OPCServer.IsConnected)
            {
                throw new System.Exception("Server is not connected !");
            }
            // Tags are read once, at construction, and every later GetIndex call checks against
            // this snapshot.
            m_ServerTags = MAIDataSinkChannelMapOPCNET20.GetWriteableTagNamesAndDataType(OPCServer);
            
            SubscriptionState state = new SubscriptionState();
            m_SubscriptionState = state;
            state.Name = "MAI";
            // The uint is cast to int, so update rates above Int32.MaxValue become negative.
            state.UpdateRate = (int)AIUpdateRate; //in case of zero, is adjusted internally...
            state.KeepAlive = 1000;
            state.Active = true;

            m_Server = OPCServer;
            m_Subscription = (Subscription)OPCServer.CreateSubscription(state);

        }
        internal MAIDataSinkChannelMapOPCNET20(String AIServerURL, UInt32 AIUpdateRate, NetworkCredential AICredentials)
            : base(AIUpdateRate)
        {
            // The tag list comes from a separate, short-lived connection that is opened and closed
            // before this object's own server is connected.
            m_ServerTags = MAIDataSinkChannelMapOPCNET20.GetWriteableTagNamesAndDataType(AIServerURL, AICredentials);
            m_URL = new Opc.URL(AIServerURL);
            m_Factory = new OpcCom.Factory(true);
            m_Server = new Opc.Da.Server(m_Factory, m_URL);
            SubscriptionState state = new SubscriptionState();
            m_SubscriptionState = state;
            state.Name = "MAI";
            state.UpdateRate = (int)AIUpdateRate; //in case of zero, is adjusted internally...
            state.KeepAlive = 1000;
            state.Active = true;
            m_NetworkCredential = AICredentials;


            Opc.ConnectData connData = new Opc.ConnectData(AICredentials);
            // The connection must be open before CreateSubscription, or creating the subscription
            // fails.
            m_Server.Connect(m_URL, connData);

            m_Subscription = (Subscription)m_Server.CreateSubscription(state);
        }
        #endregion

        // static methods to ger servers tags info
        /// <summary>
        /// Gets a dictionary of all tags and their datatype, where the current user is capabale to write to.
        /// </summary>
        /// <param name="AIServerURL">The OPC servers host address.</param>
        /// <param name="AICredentials">The Login Credentials for the OPC Server</param>
        /// <returns>Dictionary of all tags writable to</returns>
        /// <exception cref="Exception">Server not found</exception>
        internal static Dictionary<String, Type> GetWriteableTagNamesAndDataType(String AIServerURL, NetworkCredential AICredentials)
        {
            Dictionary<String, Type> tags = null;
            Opc.URL url = new Opc.URL(AIServerURL);
            OpcCom.Factory fact = new OpcCom.Factory(true);
            Opc.Da.Server server = new Opc.Da.Server(fact, url);
            Opc.ConnectData connData = new Opc.ConnectData(AICredentials);
            // Disconnect is guarded only once Connect has succeeded; if Connect throws, there is
            // nothing to close.
            server.Connect(url, connData);
            try
            {
                tags = MAIDataSinkChannelMapOPCNET20.GetWriteableTagNamesAndDataType(server);
            }
            finally
            {
                server.Disconnect();
            }
            
            return tags;
        }
        /// <summary>
        /// Gets a dictionary of all tags and their datatype, where the current user is capabale to write to.
        /// </summary>
        /// <param name="AIServer">The connected OPC server.</param>
        /// <returns>Dictionary of all tags writable to</returns>
        internal static Dictionary<String, Type> GetWriteableTagNamesAndDataType(Opc.Da.Server AIServer)
        {
            Dictionary<String, Type> tags = new Dictionary<string, Type>();
            // An empty item name starts the browse at the server root.
            BrowseForChildTags(AIServer, "", tags);
            return tags;
        }
        /// <summary>
        /// Methods to change mapping
        /// </summary>
        /// <param name="MeasurementChannel">A measurement channel, which is in activated</param>
        /// <param name="ScaledDataTag"></param>
        /// <param name="RawDataTag"></param>
        /// <exception cref="ArgumentNullException">TargetScaledData must not be null if target raw not null</exception>
        /// <exception cref="ArgumentNullException">Argument 1 must not be null if argument 2 is not null</exception>
        /// <exception cref="ArgumentException">OPC Group has no server assigned</exception>
        /// <exception cref="Exception">Tag not found or does not match datatype</exception>
        public void AddTargetForChannel(MAIMeasurementChannelCT MeasurementChannel, String ScaledDataTag, String RawDataTag)
        {
            // Scaled tags must be of type Double and raw tags of type Int32; a missing or empty
            // name gives index -1.
            AddMeasurementChannelTarget(MeasurementChannel, m_Subscription, GetIndex(m_Subscription, ScaledDataTag, typeof(Double)), GetIndex(m_Subscription, RawDataTag, typeof(Int32)));
        }
        /// <summary>
        /// Methods to change mapping
        /// </summary>
        /// <param name="MeasurementChannel">A measurement channel, which is in activated</param>
        /// <param name="ScaledDataTag"></param>
        /// <param name="RawDataTag"></param>
        /// <exception cref="ArgumentNullException">TargetScaledData must not be null if target raw not null</exception>
        /// <exception cref="ArgumentNullException">Argument 1 must not be null if argument 2 is not null</exception>
        /// <exception cref="ArgumentException">OPC Group has no server assigned</exception>
        /// <exception cref="Exception">Tag not found or does not match datatype</exception>
        public void AddTargetForChannel(MAIMeasurementChannelAD MeasurementChannel, String ScaledDataTag, String RawDataTag)
        {
            AddMeasurementChannelTarget(MeasurementChannel, m_Subscription, GetIndex(m_Subscription, ScaledDataTag, typeof(Double)), GetIndex(m_Subscription, RawDataTag, typeof(Int32)));
        }
        /// <summary>
        /// Set target for a records trigger events.
        /// </summary>
        /// <param name="DataTag"></param>
        /// <exception cref="ArgumentException">OPC Group has no server assigned</exception>
        /// <exception cref="Exception">Tag not found or does not match datatype</exception>
        public void SetTargetChannelForTTLData(String DataTag)
        {
            // The TTL tag must be of type Int32.
            SetTTLTarget(m_Subscription, GetIndex(m_Subscription, DataTag, typeof(Int32)));
        }






    }
}
