using System;

namespace Calnoren
{
    /// <summary>
    /// Status information of the audio ADC
    /// </summary>
    public struct AudioADCStatus
    {
        /// <summary>
        /// Digital Filter Response
        /// </summary>
        public DFFilterResponse DigFilterResponseType;
        /// <summary>
        /// Diff Amp by pass setting
        /// </summary>
        public Boolean DiffAmpEnabled;

        public Boolean Measure_FS0;

        public Boolean Measure_FS1;

        public Boolean RightChannel_GainEnabled;

        /// <summary>
        /// single ended mode
        /// </summary>
        public Boolean RightChannel_SingleEnded;

        /// <summary>
        /// DC supply enabled?
        /// </summary>
        public Boolean RightChannel_DC;

        /// <summary>
        /// IEPE mode enabled?
        /// </summary>
        public Boolean RightChannel_IEPE;

        /// <summary>
        /// Highpass filter enabled?
        /// </summary>
        public Boolean RightChannel_Highpass;

        /// <summary>
        /// Gain enabled?
        /// </summary>
        public Boolean LeftChannel_GainEnabled;
        /// <summary>
        /// single ended mode
        /// </summary>
        public Boolean LeftChannel_SingleEnded;
        /// <summary>
        /// DC supply enabled?
        /// </summary>
        public Boolean LeftChannel_DC;
        /// <summary>
        /// IEPE mode enabled?
        /// </summary>
        public Boolean LeftChannel_IEPE;
        /// <summary>
        /// Highpass filter enabled?
        /// </summary>
        public Boolean LeftChannel_Highpass;

        /// <summary>
        /// Constructor, decodes the given register state
        /// </summary>
        /// <param name="AIRegisterState"></param>

        internal AudioADCStatus(UInt32 AIRegisterState)
        {
            this.DigFilterResponseType = ((AIRegisterState & 0x800) == 0) ? DFFilterResponse.LowGroupDelay : DFFilterResponse.SharpTransition;
            this.DiffAmpEnabled = !((AIRegisterState & 0x4000) == 0);
            this.Measure_FS0= !((AIRegisterState & 0x1000)==0);
            this.Measure_FS1 = !((AIRegisterState & 0x2000) == 0);
            this.RightChannel_GainEnabled = !((AIRegisterState & 0x1) == 0);
            this.RightChannel_SingleEnded = !((AIRegisterState & 0x2) == 0);
            this.RightChannel_DC = !((AIRegisterState & 0x4) == 0);
            this.RightChannel_IEPE = !((AIRegisterState & 0x8) == 0);
            this.LeftChannel_GainEnabled = !((AIRegisterState & 0x10) == 0);
            this.LeftChannel_SingleEnded = !((AIRegisterState & 0x20) == 0);
            this.LeftChannel_DC = !((AIRegisterState & 0x40) == 0);
            this.LeftChannel_IEPE = !((AIRegisterState & 0x80) == 0);
            this.RightChannel_Highpass = ((AIRegisterState & 0x100) == 0);
            this.LeftChannel_Highpass = ((AIRegisterState & 0x200) == 0);
        }
    }
}
