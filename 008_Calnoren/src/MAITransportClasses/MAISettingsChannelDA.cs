/*
 * Settings for one DA channel; Create fills only Active and HardwareChannelNumber.
 */
using System;
using System.Xml.Serialization;

namespace Calnoren.MAITransportClasses
{
    [Serializable]
     public class MAISettingsChannelDA
    {
        public bool Active;
        public int HardwareChannelNumber;
        public String Name = "";
        public String Unit = ""; 
    }        
}
