/*
 * Numbers the kinds of detail view: a general one plus one per channel group of the device.
 */
using System.Windows.Forms;

namespace Calnoren.Controls
{
    internal enum DetailViewType
    {
        /// <summary>
        /// Values start at 1, so the default value 0 names no member.
        /// </summary>
        General = 1,
        // M Analog input channel group
        ADChannel = 2,
        // M Analog output channel group 
        DAChannel = 3,
        // M Counter channel group
        CTChannel = 4,
        // M Pulse width modulation channel group 
        PWMChannel = 5,
        // M Digital channel groups
        TTLChannel = 6,
        // M Serial Interface system
        SSiController = 7
    }
}
