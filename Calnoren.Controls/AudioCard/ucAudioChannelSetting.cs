/*
 * Panel for one input channel: AC/DC coupling, single-ended or differential wiring, IEPE supply,
 * +20 dB gain and a high-pass filter. The handlers enforce which options can go together by
 * changing other controls, then raise SettingsChanged so the owner can write the channel to the
 * device. UpdateWithoutDeviceCall lets the owner show device state without any of this firing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Calnoren.Controls.AudioCard
{
    public delegate void AudioChannelSettingEvent(object sender, EventArgs e);

    public partial class ucAudioChannelSetting : UserControl
    {
        /// <summary>
        /// Backing delegate for SettingsChanged. The handlers invoke it without a null check, so
        /// the panel needs a subscriber before the user changes any control.
        /// </summary>
        private event AudioChannelSettingEvent SettingsChangedEvent;

        public event AudioChannelSettingEvent SettingsChanged
        {
            add
            { SettingsChangedEvent = (AudioChannelSettingEvent)Delegate.Combine(SettingsChangedEvent, value); }
            remove
            { SettingsChangedEvent = (AudioChannelSettingEvent)Delegate.Remove(SettingsChangedEvent, value); }
        }

        public ucAudioChannelSetting()
        {
            InitializeComponent();
        }

        private bool m_InternalCall;
        /// <summary>
        /// While true, every CheckedChanged handler returns at once. This keeps
        /// UpdateWithoutDeviceCall from enforcing option rules or raising SettingsChanged.
        /// </summary>
        private bool m_DoNotProcessEventhalder;

        internal void UpdateWithoutDeviceCall(bool AIIEPE, bool AIGain, bool AIDC, bool AISingleended, bool AIHighPass)
        {
            m_DoNotProcessEventhalder = true;
            try
            {
                // Both buttons of each pair are set explicitly, so the result does not depend on a
                // radio button clearing its sibling.
                this.radioButtonDC.Checked = AIDC;
                this.radioButtonAC.Checked = !AIDC;
                this.radioButtonSE.Checked = AISingleended;
                this.radioButtonDiff.Checked = !AISingleended;
                this.checkBoxGain.Checked = AIGain;
                this.checkBoxIEPE.Checked = AIIEPE;
                this.checkBoxHighpass.Checked = AIHighPass;
            }
            finally
            {
                m_DoNotProcessEventhalder = false;
            }
        }

        /// <summary>
        /// Turning IEPE on forces AC. That clears DC, whose handler then selects Single Ended, so
        /// one click on IEPE also raises SettingsChanged from the nested handlers.
        /// </summary>
        private void checkBoxIEPE_CheckedChanged(object sender, EventArgs e)
        {
            if (m_DoNotProcessEventhalder)
                return;

            m_InternalCall = true;
            try
            {
                if (checkBoxIEPE.Checked)
                    radioButtonAC.Checked = true;
            }
            finally { m_InternalCall = false; }
            if (m_InternalCall)
                return;

            SettingsChangedEvent(sender, e);
        }

        private void checkBoxGain_CheckedChanged(object sender, EventArgs e)
        {
            if (m_DoNotProcessEventhalder)
                return;

            m_InternalCall = true;
            try { }
            finally { m_InternalCall = false; }
            if (m_InternalCall)
                return;

            SettingsChangedEvent(sender, e);
        }

        /// <summary>
        /// Differential wiring forces DC coupling and turns IEPE off. A radio click raises
        /// CheckedChanged on both buttons of the pair, so each switch reports SettingsChanged
        /// twice.
        /// </summary>
        private void radioButtonDiff_CheckedChanged(object sender, EventArgs e)
        {
            if (m_DoNotProcessEventhalder)
                return;
            m_InternalCall = true;
            try
            {
                if (radioButtonDiff.Checked)
                {
                    radioButtonDC.Checked = true;
                    checkBoxIEPE.Checked = false;
                }
            }
            finally { m_InternalCall = false; }
            if (m_InternalCall)
                return;

            SettingsChangedEvent(sender, e);
        }

        private void radioButtonSE_CheckedChanged(object sender, EventArgs e)
        {
            if (m_DoNotProcessEventhalder)
                return;

            m_InternalCall = true;
            try
            {
                if (radioButtonDiff.Checked)
                {
                    radioButtonDC.Checked = true;
                    checkBoxIEPE.Checked = false;
                }
            }
            finally { m_InternalCall = false; }
            if (m_InternalCall)
                return;

            SettingsChangedEvent(sender, e);

        }

        /// <summary>
        /// Selecting DC turns IEPE off, and leaving DC for AC forces Single Ended wiring.
        /// </summary>
        private void radioButtonDC_CheckedChanged(object sender, EventArgs e)
        {
            if (m_DoNotProcessEventhalder)
                return;

            m_InternalCall = true;
            try
            {
                if (radioButtonDC.Checked)
                    checkBoxIEPE.Checked = false;
                else
                    radioButtonSE.Checked = true;
            }
            finally { m_InternalCall = false; }
            if (m_InternalCall)
                return;

            SettingsChangedEvent(sender, e);

        }

        /// <summary>
        /// Applies the same rule as the DC handler, based on radioButtonDC's state.
        /// </summary>
        private void radioButtonAC_CheckedChanged(object sender, EventArgs e)
        {
            if (m_DoNotProcessEventhalder)
                return;

            m_InternalCall = true;
            try
            {
                if (radioButtonDC.Checked)
                    checkBoxIEPE.Checked = false;
                else
                    radioButtonSE.Checked = true;
            }
            finally { m_InternalCall = false; }
            if (m_InternalCall)
                return;

            SettingsChangedEvent(sender, e);
        }

        /// <summary>
        /// The high-pass setting constrains no other option, so this handler only reports the
        /// change.
        /// </summary>
        private void checkBoxHighpass_CheckedChanged(object sender, EventArgs e)
        {
            if (m_DoNotProcessEventhalder)
                return;
            SettingsChangedEvent(sender, e);
        }
    }
}
