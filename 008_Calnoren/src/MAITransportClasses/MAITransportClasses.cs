/*
 * Plain serializable containers that carry per-channel properties for AD, CT, DA and TTL channels.
 * Their public fields default to 0, false or null, so an unfilled object still serializes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

// These classes are used to pack the properties of each MAI channel

namespace Calnoren.MAITransportClasses
{
    [Serializable()]
    public class MAIPropertiesChannelAD
    {
        public int ChannelNumber = 0;
        public bool OnlineFunctionsPossible = false;
        public bool BipolarOnly = false;
        public int IEPEMode = 0;
    }

    [Serializable()]
    public class MAIPropertiesChannelCTParameter
    {
        public uint TypeID = 0;
        public uint MinValue = 0;
        public uint MaxValue = 0;
    }

    [Serializable()]
    public class MAIPropertiesChannelCT
    {
        public int ChannelNumber = 0;
        public UInt32 CounterType = 0;
        public uint[] CTTypesParameters = null;
        /// <summary>
        /// In XML the list is written as a CTParameterBoundaries element holding one
        /// MAIPropertiesChannelCTParameter element per entry.
        /// </summary>
        [XmlArrayItem("MAIPropertiesChannelCTParameter", typeof(MAIPropertiesChannelCTParameter))]
        [XmlArray("CTParameterBoundaries")]
        public System.Collections.Generic.List<MAIPropertiesChannelCTParameter> CTParameterBoundaries = null;
    }

    [Serializable()]
    public class MAIPropertiesChannelDA
    {
        public int ChannelNumber = 0;
    }
    [Serializable()]
    public class MAIPropertiesChannelTTL
    {
        public int ChannelNumber = 0;
        public int BitWidth = 0;
    }

}
