// Stand-in for the OPC DA servers a client reaches (none can be had here): a server held in memory
// for each URL on this machine, made by At(url). A run adds the items it needs (AddItem), the
// client browses and writes them, and the run reads back what was written (GetWrites). A URL of
// another machine, or one where no server was made, finds no server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Opc.Da;

namespace Opc.Stub
{
    public class DaStandInServer
    {
        /// <summary>Separates the branches of an item name, e.g. "Line1/Speed".</summary>
        public const char BranchSeparator = '/';

        private readonly SortedDictionary<string, ServerItem> m_Items = new SortedDictionary<string, ServerItem>(StringComparer.Ordinal);

        private DaStandInServer() { }

        /// <summary>The server at the URL (this machine only), made at the first call.</summary>
        public static DaStandInServer At(string url)
        {
            return StandInServers<DaStandInServer>.At(new Uri(url), "OPC", () => new DaStandInServer());
        }

        internal static DaStandInServer Find(Uri uri)
        {
            return StandInServers<DaStandInServer>.Find(uri, "OPC");
        }

        /// <summary>Adds an item of the canonical type, readable and, if asked, writable.</summary>
        public void AddItem(string itemName, Type canonicalType, bool writable)
        {
            if (string.IsNullOrEmpty(itemName) || itemName.Split(BranchSeparator).Any(p => p.Length == 0))
                throw new ArgumentException("Not an item name: " + itemName);
            lock (m_Items)
            {
                if (m_Items.Keys.Any(n => n.StartsWith(itemName + BranchSeparator, StringComparison.Ordinal) || itemName.StartsWith(n + BranchSeparator, StringComparison.Ordinal)))
                    throw new ArgumentException(itemName + " would be both a branch and an item.");
                m_Items.Add(itemName, new ServerItem { Type = canonicalType, Writable = writable });
            }
        }

        /// <summary>The values written to the item so far, oldest first.</summary>
        public IList<WrittenValue> GetWrites(string itemName)
        {
            lock (m_Items)
            {
                return Item(itemName).Writes.ToList();
            }
        }

        internal bool Holds(string itemName)
        {
            lock (m_Items)
            {
                return itemName != null && m_Items.ContainsKey(itemName);
            }
        }

        /// <summary>Stores the value; returns why it can't, or null.</summary>
        internal string Write(string itemName, object value)
        {
            lock (m_Items)
            {
                ServerItem item;
                if (itemName == null || !m_Items.TryGetValue(itemName, out item))
                    return "unknown item";
                if (!item.Writable)
                    return "not writable";
                if (value.GetType() != item.Type)
                    return "the value is not of the item's type " + item.Type.Name;
                item.Writes.Add(new WrittenValue(value, DateTime.UtcNow));
                return null;
            }
        }

        /// <summary>The branches and items just under the branch (null or empty: the top), from the start-th on.</summary>
        internal BrowseElement[] Browse(string branch, BrowseFilters filters, out BrowsePosition position, int start = 0)
        {
            string prefix = string.IsNullOrEmpty(branch) ? "" : branch + BranchSeparator;
            Regex name = string.IsNullOrEmpty(filters.ElementNameFilter) ? null
                : new Regex("^" + Regex.Escape(filters.ElementNameFilter).Replace("\\*", ".*") + "$");
            List<BrowseElement> found = new List<BrowseElement>();
            lock (m_Items)
            {
                foreach (KeyValuePair<string, ServerItem> kv in m_Items.Where(kv => kv.Key.StartsWith(prefix, StringComparison.Ordinal)))
                {
                    string rest = kv.Key.Substring(prefix.Length);
                    int sep = rest.IndexOf(BranchSeparator);
                    bool isItem = sep < 0;
                    string elementName = isItem ? rest : rest.Substring(0, sep);
                    if (found.Count > 0 && found[found.Count - 1].Name == elementName)
                        continue;
                    if ((isItem ? filters.BrowseFilter == browseFilter.branch : filters.BrowseFilter == browseFilter.item)
                        || (name != null && !name.IsMatch(elementName)))
                        continue;
                    BrowseElement e = new BrowseElement { Name = elementName, ItemName = prefix + elementName, IsItem = isItem, HasChildren = !isItem };
                    if (isItem && filters.ReturnAllProperties)
                    {
                        e.Properties = new[]
                        {
                            new ItemProperty { Description = "Item Canonical Data Type", Value = filters.ReturnPropertyValues ? kv.Value.Type : null },
                            new ItemProperty { Description = "Item Access Rights", Value = filters.ReturnPropertyValues ? (object)(kv.Value.Writable ? 3 : 1) : null },
                        };
                    }
                    found.Add(e);
                }
            }
            int max = filters.MaxElementsReturned;
            int end = max > 0 ? Math.Min(found.Count, start + max) : found.Count;
            position = end < found.Count ? new BrowsePosition(branch, filters, end) : null;
            return found.Skip(start).Take(end - start).ToArray();
        }

        private ServerItem Item(string itemName)
        {
            ServerItem item;
            if (!m_Items.TryGetValue(itemName, out item))
                throw new ArgumentException("The server holds no item " + itemName + ".");
            return item;
        }

        private class ServerItem
        {
            public Type Type;
            public bool Writable;
            public readonly List<WrittenValue> Writes = new List<WrittenValue>();
        }
    }
}
