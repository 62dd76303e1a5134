/*
 * Exception type for failed device operations, plus the lookup that turns error codes into text in
 * the current UI language. Both static Throw helpers store the code and its localized text in
 * MAI.s_LastErrorNumber and MAI.s_LastErrorString before throwing, so callers can read the last
 * error after catching.
 */
using System;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;

namespace Calnoren
{
    public class MAIDeviceOperationFailedException : System.Exception
    {
        internal MAIDeviceOperationFailedException(String AIMessage, System.Exception AIInnerEx)
            : base(AIMessage, AIInnerEx)
        {
        }

        internal MAIDeviceOperationFailedException(String AIMessage)
            : base(AIMessage)
        {
        }

        internal MAIDeviceOperationFailedException()
        {
        }


        /// <summary>
        /// A string code has no numeric value, so every call of this overload sets the last error
        /// number to -666.
        /// </summary>
        internal static void Throw(string AIErrorDescCode)
        {
            MAI.s_LastErrorNumber = -666;

            MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(AIErrorDescCode);

            throw new MAIDeviceOperationFailedException(MCErrorStrings.ToLocalizedString(AIErrorDescCode));
        }

        /// <summary>
        /// Example: Throw(-1000) stores -1000, looks up the resource key "-1000" and throws with
        /// the text found there.
        /// </summary>
        internal static void Throw(int AIErrorCode)
        {
            MAI.s_LastErrorNumber = AIErrorCode;

            MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString(AIErrorCode);

            throw new MAIDeviceOperationFailedException(MCErrorStrings.ToLocalizedString(AIErrorCode));
        }
    }


    internal class MCErrorStrings
    {
        /// <summary>
        /// Translats error strings to localized language
        /// </summary>
        /// <param name="AIErrorString"></param>
        /// <returns></returns>
        internal static string ToLocalizedString(String AIErrorString)
        {
            ResourceManager lmanager ;
            Assembly execAssembly = System.Reflection.Assembly.GetExecutingAssembly();

            String ls ="Unknown Error Code";

            // Cultures whose name starts with "de", such as de-DE or de-AT, use the
            // ErrorStringsDeutsch resources; all others use ErrorStrings.
            if (Application.CurrentCulture.Name.StartsWith("de"))
                lmanager = new ResourceManager("ErrorStringsDeutsch", execAssembly);
            else
                lmanager = new ResourceManager("ErrorStrings", execAssembly);

            // dummy access - very important: Otherwise the string will not be found
            string dummy=lmanager.GetString("");

            // GetString returns null for a missing key, so any unknown code falls back to "Unknown
            // Error Code".
            ls = lmanager.GetString(AIErrorString) ?? ls;

            return(ls);
        }

        internal static string ToLocalizedString(int AIErrorcode)
        {
             string ret;
             Int32 li = AIErrorcode;
             string key = li.ToString();

            ret = ToLocalizedString(key);
            return(ret);
        }

    }
}
