using System;
using System.Globalization;

namespace Calnoren.Controls
{
    /// <summary>
    /// This class helpes converts, which are independent of location and are thrown to errorhandler if error ocurres
    /// </summary>
    class ConversionHelper
    {
        /// <summary>
        /// Trys to convert string to double and throws MisconfigException if fails
        /// </summary>
        /// <param name="AIValue">Input string</param>
        /// <param name="AIDevice">DeviceID</param>
        /// <param name="AILocation">Channelname or similar</param>
        /// <param name="AIName">Name of config parameter</param>
        /// <returns>double value of the tested string</returns>
        internal static double ToDouble(string AIValue, string AIDevice, string AILocation, string AIName)
        {
            double d;

            // A fixed en-US culture makes "." the decimal separator whatever the Windows locale,
            // so "1.5" parses as 1.5.
            if (!double.TryParse(AIValue, NumberStyles.Any & ~NumberStyles.AllowThousands, new CultureInfo("en-US"), out d))
                throw new MisconfigException(AIDevice, AILocation, AIName);

            return d;
        }

        internal static uint ToUInt32(string AIValue, string AIDevice, string AILocation, string AIName)
        {
            UInt32 d;

            // NumberStyles.Any still rejects negatives and values above 4294967295; both throw
            // here.
            if (!UInt32.TryParse(AIValue, NumberStyles.Any, new CultureInfo("en-US"), out d))
                throw new MisconfigException(AIDevice, AILocation, AIName);

            return d;
        }
    }
}
