/*
 * Unpacks one raw audio ADC register value into the digital filter response, the differential
 * amplifier flag, two measurement flags, and the right and left input settings. The left input
 * uses the same layout as the right, shifted up four bits (16, 32, 64, 128 against 1, 2, 4, 8).
 * The high-pass bits are 256 for the right input and 512 for the left.
 */
namespace Calnoren
{
    public struct AudioADCStatus
    {
        // properties
        public Calnoren.DFFilterResponse DigFilterResponseType;
        public bool DiffAmpEnabled;
        public bool Measure_FS0;
        public bool Measure_FS1;

        public bool RightChannel_GainEnabled;
        public bool RightChannel_SingleEnded;
        public bool RightChannel_DC;
        public bool RightChannel_IEPE;
        public bool RightChannel_Highpass;

        public bool LeftChannel_GainEnabled;
        public bool LeftChannel_SingleEnded;
        public bool LeftChannel_DC;
        public bool LeftChannel_IEPE;
        public bool LeftChannel_Highpass;

        internal AudioADCStatus(uint AIRegisterState)
        {
            // convert from raw values to properties etc
            this.DigFilterResponseType = (Calnoren.DFFilterResponse)((AIRegisterState & 2048u) != 0u ? 1 : 0);

            this.DiffAmpEnabled = (AIRegisterState & 16384u) != 0u;

            this.Measure_FS0 = (AIRegisterState & 4096u) != 0u;
            this.Measure_FS1 = (AIRegisterState & 8192u) != 0u;

            // right channel
            this.RightChannel_GainEnabled = (AIRegisterState & 1u) != 0u;
            this.RightChannel_SingleEnded = (AIRegisterState & 2u) != 0u;
            this.RightChannel_DC = (AIRegisterState & 4u) != 0u;
            this.RightChannel_IEPE = (AIRegisterState & 8u) != 0u;
            // This flag is inverted: high-pass counts as on when the bit is clear. For example,
            // 264 (256 + 8) gives RightChannel_IEPE true and right high-pass off, while left
            // high-pass reads on.
            this.RightChannel_Highpass = (/*highpass off if:*/AIRegisterState & 256u) ==0u;

            // left channel
            this.LeftChannel_GainEnabled = (AIRegisterState & 16u) != 0u;
            this.LeftChannel_SingleEnded = (AIRegisterState & 32u) != 0u;
            this.LeftChannel_DC = (AIRegisterState & 64u) != 0u;
            this.LeftChannel_IEPE = (AIRegisterState & 128u) != 0u;
            this.LeftChannel_Highpass = (/*highpass off if:*/AIRegisterState & 512u) ==0u;
        }
    }

}
