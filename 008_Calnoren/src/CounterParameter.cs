/*
 * Numbers each counter setting from 0 to 11. Every value is written out, so moving a member keeps
 * its number, and the two hardware reset settings follow SOFTWARERESET at 7 and 8.
 */
namespace Calnoren
{
    public enum CounterParameter
    {
        RESOLUTION                  = 0,
        COMPAREBITWIDTH             = 1,
        PRESETVALUE                 = 2,
        IMPULSEDIRECTION            = 3,
        SIGNALEDGE                  = 4,
        EACHPERIOD                  = 5,
        SOFTWARERESET               = 6,

        HARDWARERESETMODE            = 7,
        HARDWARERESETEDGE            = 8,
        INCREMENTINTERPOLATION      = 9,
        RESOLUTIONFREQUENCY        = 10,
        RESOLUTIONINCTIMESTAMP      = 11
    }

    
    
}
