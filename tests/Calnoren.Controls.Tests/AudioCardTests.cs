/*
 * Two xUnit tests drive the four-channel audio settings control against the device at index 0.
 * They change check boxes on channel panels found by name, then read each ADC's status back from
 * the device. The first test sets MyDevice and refreshes before editing, so each change reaches
 * the card as it is made. The second edits the panels before the control has a device, then sets
 * MyDevice and calls InitChSettingsOnDevice to send them all.
 */
using Calnoren.Controls.AudioCard;
using Xunit;

namespace Calnoren.Controls.Tests
{
    public class AudioCardTests
    {
        // A change in a channel panel reaches the card, and the panels show what the card reports
        [Fact]
        public void AudioChannelPanelSetsTheCardAndShowsItsStatus()
        {
            MAIDevice device = MAI.GetDeviceByIndex(0);
            using (var control = new ucAudioCard4ChannelSettings { MyDevice = device })
            {
                control.RefreshUsercontrolsWithDeviceSettings();
                // Panel i belongs to ADC i/2; even panels are the left channel and odd panels the
                // right. So panel 1 is the right channel of ADC 0, and panel 2 is the left channel
                // of ADC 1.
                var rightOfFirstADC = (ucAudioChannelSetting)control.Controls.Find("ucAudioChannelSetting1", true)[0];
                var leftOfSecondADC = (ucAudioChannelSetting)control.Controls.Find("ucAudioChannelSetting2", true)[0];

                rightOfFirstADC.checkBoxIEPE.Checked = true;
                // Toggling the box, rather than setting it, changes it whatever the card reported
                // at refresh.
                leftOfSecondADC.checkBoxHighpass.Checked = !leftOfSecondADC.checkBoxHighpass.Checked;

                AudioADCStatus first = device.ADChannels.GetAudioADCStatus(0);
                AudioADCStatus second = device.ADChannels.GetAudioADCStatus(1);
                Assert.True(first.RightChannel_IEPE);
                Assert.False(first.LeftChannel_IEPE);
                Assert.Equal(leftOfSecondADC.checkBoxHighpass.Checked, second.LeftChannel_Highpass);
                Assert.True(rightOfFirstADC.checkBoxIEPE.Checked);
            }
        }

        // The panels set up before the card is known all reach it, not only the first
        [Fact]
        public void InitChSettingsOnDeviceSendsEveryPanel()
        {
            MAIDevice device = MAI.GetDeviceByIndex(0);
            using (var control = new ucAudioCard4ChannelSettings())
            {
                bool[] iepe = new bool[4];
                for (int i = 0; i < 4; i++)
                {
                    // The cast binds before the division, so i = 3 gives 3/2 = 1, which is ADC 1,
                    // right channel.
                    AudioADCStatus status = device.ADChannels.GetAudioADCStatus((uint)i / 2);
                    // Each value is the inverse of what the device holds now. A panel that is not
                    // sent would leave the old value and fail the comparison.
                    iepe[i] = !(i % 2 == 0 ? status.LeftChannel_IEPE : status.RightChannel_IEPE);
                    ((ucAudioChannelSetting)control.Controls.Find("ucAudioChannelSetting" + i, true)[0]).checkBoxIEPE.Checked = iepe[i];
                }

                control.MyDevice = device;
                control.InitChSettingsOnDevice();

                AudioADCStatus first = device.ADChannels.GetAudioADCStatus(0), second = device.ADChannels.GetAudioADCStatus(1);
                // The array follows panel order 0 to 3: ADC 0 left and right, then ADC 1 left and
                // right.
                Assert.Equal(iepe, new[] { first.LeftChannel_IEPE, first.RightChannel_IEPE, second.LeftChannel_IEPE, second.RightChannel_IEPE });
            }
        }
    }
}
