using Calnoren.Controls.AudioCard;
using Xunit;

namespace Calnoren.Controls.Tests
{
    public class AudioCardTests
    {
        // J26: a change in a channel panel reaches the card, and the panels show what the card reports
        [Fact]
        public void AudioChannelPanelSetsTheCardAndShowsItsStatus()
        {
            MAIDevice device = MAI.GetDeviceByIndex(0);
            using (var control = new ucAudioCard4ChannelSettings { MyDevice = device })
            {
                control.RefreshUsercontrolsWithDeviceSettings();
                var rightOfFirstADC = (ucAudioChannelSetting)control.Controls.Find("ucAudioChannelSetting1", true)[0];
                var leftOfSecondADC = (ucAudioChannelSetting)control.Controls.Find("ucAudioChannelSetting2", true)[0];

                rightOfFirstADC.checkBoxIEPE.Checked = true;
                leftOfSecondADC.checkBoxHighpass.Checked = !leftOfSecondADC.checkBoxHighpass.Checked;

                AudioADCStatus first = device.ADChannels.GetAudioADCStatus(0);
                AudioADCStatus second = device.ADChannels.GetAudioADCStatus(1);
                Assert.True(first.RightChannel_IEPE);
                Assert.False(first.LeftChannel_IEPE);
                Assert.Equal(leftOfSecondADC.checkBoxHighpass.Checked, second.LeftChannel_Highpass);
                Assert.True(rightOfFirstADC.checkBoxIEPE.Checked);
            }
        }
    }
}
