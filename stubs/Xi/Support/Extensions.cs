// Stand-in for the Xi common support extensions (no Xi assembly can be had here): an object's
// attributes by name, as a browser shows them and as a filter names them.
using System.Collections.Generic;

using Xi.Contract.Constants.ClassGUIDs;
using Xi.Contracts.Data;

namespace Xi.Common.Support.Extensions
{
    public static class ObjectAttributesExtensions
    {
        /// <summary>Name and text of each attribute; a folder has no DataType.</summary>
        public static IEnumerable<KeyValuePair<string, string>> ToAttributeList(this ObjectAttributes oa)
        {
            yield return new KeyValuePair<string, string>("Name", oa.Name);
            yield return new KeyValuePair<string, string>("Description", oa.Description);
            yield return new KeyValuePair<string, string>("InstanceId", oa.InstanceId.FullyQualifiedId);
            yield return new KeyValuePair<string, string>("ObjectType", oa.ObjectTypeId == XiClassGuid.Folder ? "Folder" : "DataObject");
            if (oa.DataTypeName != null)
                yield return new KeyValuePair<string, string>("DataType", oa.DataTypeName);
        }
    }
}
