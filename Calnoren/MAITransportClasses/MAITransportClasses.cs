/*
 * Holds serializable transport types for counter modes, realtime function kinds and a single
 * trigger setup. TriggerSettings carries the fields of RealtimeSetupTrigger, but with an int Typ
 * and bool TTL states, so converting needs a cast to TriggerType and the mapping false to Low,
 * true to High.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using Calnoren;


namespace Calnoren.MAITransportClasses
{
    /// <summary>
    /// identifies the different counter modes
    /// </summary>
    [Serializable]
    public enum CounterMode
    {
        /// <summary>
        /// Each member is a single bit, so combinations such as Impulse | Frequency = 0x0003 stay
        /// distinct. Without a Flags attribute, ToString prints such a combination as a number.
        /// These numbers differ from CT_GetType codes: Frequency is 0x0002 here but 4 there.
        /// </summary>
        Impulse = 0x0001,

        Frequency = 0x0002,

        Period = 0x0004,

        Pulswidth = 0x0008,

        Incremental = 0x0010,

        UpDown = 0x0020,

        IncExtFlow = 0x0080,

        IncExtTime = 0x0040,

        AudioCardTTL = 0x0100
    }

    /// <summary>
    /// defines realtime function type 
    /// </summary>
    [Serializable]
    public enum RTFunctionType
    {
        /// <summary>
        /// Trigger is 0, so a default RTFunctionType is Trigger.
        /// </summary>
        Trigger = 0,
        FIRFilter = 1,
        IIRFilter = 2,
        PIDController = 3,
        FFTAnalyzer = 4
    }

    /// <summary>
    /// define setup of a single trigger
    /// </summary>
    [Serializable]
    public struct TriggerSettings
    {
        /// <summary>
        /// flag whether trigger is active
        /// </summary>
        public bool Aktiv;

        /// <summary>
        /// trigger threshold 1
        /// </summary>
        public double Schwellwert1;

        /// <summary>
        /// trigger threshold 2
        /// </summary>
        public double Schwellwert2;

        /// <summary>
        /// trigger mode
        /// </summary>
        public int Typ;

        /// <summary>
        /// flag whether triger is enabled at start
        /// </summary>
        public bool EnabledAtStart;

        /// <summary>
        /// flag whether trigger starts measurement automatically
        /// </summary>
        public bool TriggerStartetMessung;

        /// <summary>
        /// flag whether trigger changes state of a TTL
        /// </summary>
        public bool TriggerSetztTTL;

        /// <summary>
        /// which TTL-Terminal should change state on trigger event ?
        /// </summary>
        public uint TTLKlemme;

        /// <summary>
        /// state of digital TTL bit before trigger event occurs
        /// </summary>
        public bool TTLStartZustand;

        /// <summary>
        /// state of digital TTL bit after trigger event occured
        /// </summary>
        public bool TTLTriggeredZustand;
    }
}
