/*
 * Configuration for one counter channel and its list of typed parameter values;
 * MAISettingsDevice.Create fills Countermode from the lowest set bit of the device's CounterType.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Calnoren.MAITransportClasses
{
    [Serializable]
    public class MAISettingsChannelCTParameter
    {
        public UInt32 TypeID;
        public UInt32 Value;
    }

    [Serializable]
    public class MAISettingsChannelCT
    {
        public bool Active;
        public CounterMode Countermode;
        public bool SyncToADChannels = true;
        public int HardwareChannelNumber;
        public String Name = "";
        public String Unit = "";
        /// <summary>
        /// The XML element is named RealtimeFunctions although it holds Parameters, so stored files
        /// depend on that name.
        /// </summary>
        [XmlArray("RealtimeFunctions")]
        [XmlArrayItem("MAISettingsChannelCTParameter", typeof(MAISettingsChannelCTParameter))]
        public List<MAISettingsChannelCTParameter> Parameters;

        public int UserScalingMode = 0;
        public double UserScalingFactorA=0;
        public double UserScalingFactorB=1;    
    }        
}
