/*
 * Implements IPWM by looking up the card through CommonFunctions.GetDevice on every call and
 * acting on its PWMChannels. Enable and Disable act on the whole card, and the other methods act
 * on one channel through GetChannel. The class has no fields, so each call stands alone.
 */
using System.ServiceModel;

using Calnoren;

namespace WRAP_MAI_Plugin
{
    public class PWM : IPWM
    {
        #region IPWM Members

        public void Enable(uint CardID)
        {
            CommonFunctions.GetDevice(CardID).PWMChannels.StartOutput();
        }

        public void Disable(uint CardID)
        {
            CommonFunctions.GetDevice(CardID).PWMChannels.StopOutput();
        }

        public void PrepareFMOutput(uint CardID, uint Channel, uint StartFrequency, uint StartRatio)
        {
            CommonFunctions.GetDevice(CardID).PWMChannels.GetChannel(Channel).PrepareFM(StartFrequency, StartRatio);
        }

        public void PreparePWMOutput(uint CardID, uint Channel, uint StartFrequency, uint StartRatio)
        {
            // PreparePWM receives StartRatio, and that ratio is then also written through
            // SetNewPWMRatio, a step PrepareFMOutput does not take. The device is looked up a
            // second time for this call.
            CommonFunctions.GetDevice(CardID).PWMChannels.GetChannel(Channel).PreparePWM(StartFrequency, StartRatio);
            CommonFunctions.GetDevice(CardID).PWMChannels.GetChannel(Channel).SetNewPWMRatio(StartRatio);
        }

        public void WriteNewPWMRatio(uint CardID, uint Channel, uint Ratio)
        {
            CommonFunctions.GetDevice(CardID).PWMChannels.GetChannel(Channel).SetNewPWMRatio(Ratio);
        }

        public void WriteNewFMRatio(uint CardID, uint Channel, uint Frequency)
        {
            CommonFunctions.GetDevice(CardID).PWMChannels.GetChannel(Channel).SetNewFMFrequency(Frequency);
        }

        #endregion
    }
}
