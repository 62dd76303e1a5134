/*
 * Counter-channel reader that adds nothing to the base and reads values through ReadUInt32.
 */
using System.Data.SqlServerCe;
using Calnoren.MAIExtensions.DAQ;

namespace Calnoren.MAIExtensions.DAQ
{
    public class MAIRAWDataReaderChannelCT : MAIRAWDataReaderChannelBase
    {
        internal MAIRAWDataReaderChannelCT(uint AIInfoNumber, MAIRAWDataReader AIMyParent) : base(AIInfoNumber, AIMyParent)
        {
        }
    }
}
