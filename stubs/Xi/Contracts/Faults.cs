// Stand-in for the Xi contract faults (no Xi assembly can be had here): what a server answers when
// it refuses a call.
namespace Xi.Contracts.Exception
{
    /// <summary>The server refused the call, e.g. on a data list of a context that is closed.</summary>
    public class XiServerFault : System.Exception
    {
        public XiServerFault(string message) : base(message) { }
    }
}
