/*
 * Declares per-card pulse output: prepare a channel for PWM or FM, switch output with Enable and
 * Disable, then change the ratio or frequency through the Write calls.
 */
namespace WRAP_MAI_Plugin
{
    public interface IPWM
    {
        void Enable(uint CardID);
        void Disable(uint CardID);
        void PrepareFMOutput(uint CardID, uint Channel, uint StartFrequency, uint StartRatio);
        void PreparePWMOutput(uint CardID, uint Channel, uint StartFrequency, uint StartRatio);
        void WriteNewPWMRatio(uint CardID, uint Channel, uint Ratio);
        void WriteNewFMRatio(uint CardID, uint Channel, uint Frequency);
    }
}
