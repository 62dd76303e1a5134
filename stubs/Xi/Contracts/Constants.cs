// Stand-in for the Xi contract constants (no Xi assembly can be had here): the server type bits,
// the filter operators and the object class ids that the client dialogs use, and the options of a
// data list's element.
using System;

namespace Xi.Contracts.Constants
{
    /// <summary>
    /// Bits of ServerDescription.ServerTypes: which kinds of access a server offers (0x02 alarms
    /// and events, 0x08 journal of alarms and events, which the stand-in's servers don't offer).
    /// </summary>
    public static class ServerType
    {
        public const uint DataAccess = 0x01;
        public const uint JournalDataAccess = 0x04;

        /// <summary>
        /// Maps each server type bit to the context option that opens its channel
        /// (bits 20 to 23, in the order of the type bits).
        /// </summary>
        public static uint ConvertToContextOptions(uint serverTypes)
        {
            return (serverTypes & 0x0Fu) << 20;
        }
    }

    /// <summary>Options of an element added to a data list; the stand-in's servers know none.</summary>
    public enum ListElementOptions
    {
        None = 0
    }
}

namespace Xi.Contracts.Constant
{
    /// <summary>Operators of a FilterCriterion.</summary>
    public static class FilterOperator
    {
        public const ushort Equal = 1;
    }
}

namespace Xi.Contract.Constants.ClassGUIDs
{
    /// <summary>Class ids of the objects a server holds (ObjectAttributes.ObjectTypeId).</summary>
    public static class XiClassGuid
    {
        public static readonly Guid Folder = new Guid("6f1a6f3e-3c1b-4d55-9b0e-1f5d2b7a0001");
        public static readonly Guid DataObject = new Guid("6f1a6f3e-3c1b-4d55-9b0e-1f5d2b7a0002");
    }
}
