using System;
using System.Windows.Forms;
using System.Resources;

// This exception is thrown if the device has not been found whilst
// executing the MAIDevice.Register method !
namespace Calnoren
{
    /// <summary>
    /// This exception is thrown if the device has not been found whilst
    /// executing the MAIDevice.Register method !
    /// </summary>
    public class MAIDeviceNotFoundException : System.Exception
    {
        internal MAIDeviceNotFoundException(System.Exception AIInnerException)
            : base(MCErrorStrings.ToLocalizedString(-1000), AIInnerException)
        {
            MAI.s_LastErrorNumber = -1000;
            MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(MAI.s_LastErrorNumber);
        }
        internal MAIDeviceNotFoundException(String AIMessage)
           : base("[" + AIMessage + "]: " + MCErrorStrings.ToLocalizedString(-1000))
        {
            MAI.s_LastErrorNumber = -1000;
            MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(MAI.s_LastErrorNumber);
        }


        internal MAIDeviceNotFoundException()
            : base(MCErrorStrings.ToLocalizedString(-1000))
        {
            MAI.s_LastErrorNumber = -1000;
            MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(MAI.s_LastErrorNumber);
        }
    }
}
