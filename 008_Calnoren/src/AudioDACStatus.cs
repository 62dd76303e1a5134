/*
 * Unpacks one raw audio DAC register value into separate flags, one field per tested bit; bits
 * that are not tested are ignored.
 */
namespace Calnoren
{
    public struct AudioDACStatus
    {
        // properties
        public bool Monaural;

        public bool LR_Select;
        public bool Manual;

        public bool DA_RightChannel;
        public bool DA_LeftCHannel;

        public bool LoopBack;

        public bool ResetBit;

        /// <summary>
        /// Each field is true when its mask bit is set. For example, 32777 (32768 + 8 + 1) sets
        /// Monaural, DA_RightChannel and ResetBit to true and leaves the rest false.
        /// </summary>
        internal AudioDACStatus(uint AIRegisterState)
        {
            // convert from raw values to properties etc
            this.Monaural = (AIRegisterState & 1u) != 0u;

            this.LR_Select = (AIRegisterState & 2u) != 0u;
            this.Manual = (AIRegisterState & 4u) != 0u;

            this.DA_RightChannel = (AIRegisterState & 8u) != 0u;
            this.DA_LeftCHannel = (AIRegisterState & 128u) != 0u;

            this.LoopBack = (AIRegisterState & 4096u) != 0u;

            this.ResetBit = (AIRegisterState & 32768u) != 0u;
        }
    }
}
