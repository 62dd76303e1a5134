// Stand-in for the OPC .NET API's data access types (no OPC assembly can be had here): items,
// values, subscription settings and what a browse finds. Plain holders.
using System;

namespace Opc.Da
{
    /// <summary>An item of a server, by name; ServerHandle is set while it belongs to a subscription.</summary>
    public class Item
    {
        public Item() { }

        public Item(Item item)
        {
            if (item != null)
            {
                ItemName = item.ItemName;
                ServerHandle = item.ServerHandle;
            }
        }

        public string ItemName { get; set; }
        public object ServerHandle { get; set; }
    }

    /// <summary>A value to write to an item (null: nothing to write).</summary>
    public class ItemValue : Item
    {
        public ItemValue(Item item) : base(item) { }

        public object Value { get; set; }
    }

    /// <summary>The outcome of a write to one item.</summary>
    public class IdentifiedResult : Item
    {
        public IdentifiedResult(Item item, bool succeeded, string error) : base(item)
        {
            Succeeded = succeeded;
            Error = error;
        }

        public bool Succeeded { get; private set; }
        /// <summary>Why the write failed; null when it succeeded.</summary>
        public string Error { get; private set; }
    }

    public class SubscriptionState
    {
        public string Name { get; set; }
        /// <summary>Milliseconds between the server's data-change callbacks.</summary>
        public int UpdateRate { get; set; }
        public int KeepAlive { get; set; }
        public bool Active { get; set; }
    }

    public delegate void DataChangedEventHandler(object subscriptionHandle, object requestHandle, ItemValue[] values);

    public enum browseFilter
    {
        all,
        branch,
        item
    }

    public class BrowseFilters
    {
        /// <summary>0: no limit.</summary>
        public int MaxElementsReturned { get; set; }
        public bool ReturnAllProperties { get; set; }
        public bool ReturnPropertyValues { get; set; }
        /// <summary>Names to find, '*' matching any run of characters; empty: all.</summary>
        public string ElementNameFilter { get; set; }
        public browseFilter BrowseFilter { get; set; }
    }

    /// <summary>Set by a browse that returned fewer elements than there are.</summary>
    public class BrowsePosition
    {
        internal BrowsePosition(string branch, BrowseFilters filters, int next)
        {
            Branch = branch;
            Filters = filters;
            Next = next;
        }

        internal string Branch { get; private set; }
        internal BrowseFilters Filters { get; private set; }
        internal int Next { get; private set; }
    }

    public class ItemProperty
    {
        public string Description { get; set; }
        public object Value { get; set; }
    }

    /// <summary>A branch (HasChildren) or an item that a browse found.</summary>
    public class BrowseElement
    {
        public string Name { get; set; }
        /// <summary>The full name, to browse a branch or to address an item.</summary>
        public string ItemName { get; set; }
        public bool IsItem { get; set; }
        public bool HasChildren { get; set; }
        /// <summary>Null unless the browse asked for the properties.</summary>
        public ItemProperty[] Properties { get; set; }
    }
}
