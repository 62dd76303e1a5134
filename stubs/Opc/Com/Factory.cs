// Stand-in for the OPC .NET API's COM factory (no OPC assembly can be had here): it makes no COM
// objects; a server made with it is reached in memory (stubs/Opc/Server).
namespace OpcCom
{
    public class Factory
    {
        /// <param name="useRemoting">No effect: the stand-in has nothing to remote.</param>
        public Factory(bool useRemoting) { }
    }
}
