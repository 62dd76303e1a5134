using System;

using System.Xml.Schema;





namespace Calnoren
{
    [Flags]
    public enum CounterMode :uint
    {   //               //Implemented in the ..so-1 Levels 
        AUDIO_CARD_TTL           = 0x00000100,      // Audiokarte TTL                 5
        INCEEXTFLOWRATE          = 0x00000080,      // InceEx Flowrate Mode           8
        INCEEXTTIMESTAMP         = 0x00000040,      // InceEx Timestamp Mode          7
        UPDOWNCOUNTER            = 0x00000020,      // up/down counter                1
        INCREMENTALCOUNTER       = 0x00000010,      // Incremental counter            3
        PULSEWIDTHCOUNTER        = 0x00000008,      // pulse width counter            2
        PERIODCOUNTER            = 0x00000004,      // period counter                 1
        FREQUENCYCOUNTER         = 0x00000002,      // frequency counter              1
        IMPULSECOUNTER           = 0x00000001,      // impulse counter                1 
        UNDEFINED                = 0x00000000,      // unknown hardware configuration -
    }

    public enum CounterResolution
    {
        LessOrEqual20ns = 1,
        Default100ns = 0,

        UNDEFINED = -1
    }

};
