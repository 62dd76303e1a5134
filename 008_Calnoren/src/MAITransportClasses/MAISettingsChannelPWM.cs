/*
 * Settings for one PWM channel; MAISettingsDevice.Create makes NumberOfPWMChannels of these,
 * inactive and numbered from zero.
 */
using System;
using System.Xml.Serialization;

namespace Calnoren.MAITransportClasses
{
    [Serializable]
    public class MAISettingsChannelPWM
    {
        public bool Active;
        public int HardwareChannelNumber;
        public UInt32 StartFrequency;
        public UInt32 StartRatio;
        public bool IsPWM;
        public String Name = "";
        public String Unit = ""; 
    }        
}
