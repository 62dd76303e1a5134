/*
 * Decodes a 32-bit DAC status word into seven flags, each true when its mask bit is set. Only the
 * masks 0x1, 0x2, 0x4, 0x8, 0x80, 0x1000 and 0x8000 are tested; every other bit is ignored.
 */
using System;

namespace Calnoren
{
/// <summary>
    /// Status information of the audio DAC
    /// </summary>
    public struct AudioDACStatus
    {
        public Boolean Monaural;

        public Boolean LR_Select;

        public Boolean Manual;

        public Boolean DA_RightChannel;

        public Boolean DA_LeftCHannel;

        public Boolean LoopBack;

        public Boolean ResetBit;

        /// <summary>
        /// Constructor, decodes the given register state
        /// </summary>
        /// <param name="AIRegisterState"></param>
        internal AudioDACStatus(UInt32 AIRegisterState)
        {
            this.Monaural = !((AIRegisterState & 0x1) == 0);
            this.LR_Select = !((AIRegisterState & 0x2) == 0);
            this.Manual = !((AIRegisterState & 0x4) == 0);
            this.DA_RightChannel = !((AIRegisterState & 0x8) == 0);
            // The left-channel flag comes from bit 7 (0x80), not from 0x10, the bit after the
            // right channel's 0x8.
            this.DA_LeftCHannel = !((AIRegisterState & 0x80) == 0);
            this.LoopBack = !((AIRegisterState & 0x1000) == 0);
            this.ResetBit = !((AIRegisterState & 0x8000) == 0);
        }
    }
}
