/*
 * Implements ISSI by passing the values to the card's SSIControl, with the numeric edge and mode
 * arguments cast to SignalEdge and SSIMode.
 */
using System.ServiceModel;

using Calnoren;

namespace WRAP_MAI_Plugin
{
    public class SSI: ISSI
    {
        #region ISSI Members

        /// <summary>
        /// ResetEdge and Edge both become SignalEdge without a range check.
        /// </summary>
        public void ConfigSSI(uint CardID, bool Reset, uint ResetEdge, uint ActivePassiveMode, uint ClockFrequency, uint Edge)
        {
            CommonFunctions.GetDevice(CardID).SSIControl.Configure(Reset, (SignalEdge)ResetEdge, (SSIMode)ActivePassiveMode, ClockFrequency, (SignalEdge)Edge);
        }

        public void SetBitWidth(uint CardID, uint BitWidth)
        {
            CommonFunctions.GetDevice(CardID).SSIControl.SetBitWidth(BitWidth);
        }

        #endregion
    }
}
