/*
 * Plain data holders for one AD channel's settings and the realtime functions attached to it; all
 * fields are public, so both BinaryFormatter and XmlSerializer store them.
 * MAISettingsDevice.Create sets only Active and HardwareChannelNumber, so the initializers here
 * supply every other starting value.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Calnoren.MAITransportClasses
{
    /// <summary>
    /// One entry in an AD channel's RealtimeFunctions list; MAISettingsDevice passes this type to
    /// its XmlSerializer, and its TriggerSettings fields are written along with it.
    /// </summary>
    [Serializable]
    public class MAISettingsChannelADRealtimeFunction
    {
        public RTFunctionType Type;
        public Double Gain;
        public int FIRFensterFunktion;
        public int AnzahlFFTPunkte;
        public int ErgebnisSpektrum;
        public Double KaiserWindowParameterBeta;
        public int Order;
        public double[] Coefficients;
        public Double PAnteil;
        public Double IAnteil;
        public Double DAnteil;
        public Double Sollwert;
        public Double MinValue;
        public Double MaxValue;
        public UInt32 DAKanalNummer;
        public Double SampleFreq;
        public int ReglerArt;
        public TriggerSettings StartTrigger;
        public TriggerSettings StopTrigger;
        public bool Retrigger;
    }

    [Serializable]
    public class MAISettingsChannelAD
    {
        public int HardwareChannelNumber;
        public int OversamplingMode = 0;
        public int GainFactor = 0;
        public bool Bipolar = true;
        public int DSP_IEPEMode = -1;
        public bool Audio_IEPEOn;
        public bool Audio_DCOn;
        public bool Audio_SingleEnded;
        public bool Audio_HighpassFilterEnabled = true;
        public bool IEPE_Gain;

        public bool Active;

        public int UserScalingMode = 0;
        public double UserScalingFactorA=0;
        public double UserScalingFactorB=1;
        
        public String Name = "";
        public String Unit = "";
       
        /// <summary>
        /// Written as a RealtimeFunctions element; Create leaves it null, so readers must allow for
        /// that.
        /// </summary>
        [XmlArray("RealtimeFunctions")]
        [XmlArrayItem("MAISettingsChannelADRealtimeFunction", typeof(MAISettingsChannelADRealtimeFunction))]
        public List<MAISettingsChannelADRealtimeFunction> RealtimeFunctions;
    }    
}
