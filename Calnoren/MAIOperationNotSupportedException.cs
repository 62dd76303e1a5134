/*
 * Builds messages for operations that cannot be performed from localized text looked up by key
 * through MCErrorStrings. It also records each message as the library's last error. Each
 * constructor sets MAI.s_LastErrorNumber to -666 and puts the same text it gives the base
 * exception into MAI.s_LastErrorString, so both places read the same message.
 */
using System;
using System.Linq;

namespace Calnoren
{
    public class MAIOperationNotSupportedException : System.Exception
    {
        /// <summary>
        /// For AIOperation "Open", the message is "[Open]: " followed by the localized
        /// cannot-be-performed text, a space, the localized word for the reason key, another space,
        /// and the localized text for AIReasonsErrorCode.
        /// </summary>
        internal MAIOperationNotSupportedException(String AIOperation, String AIReasonsErrorCode)
            : base(String.Concat(String.Concat(String.Concat(String.Concat(String.Concat(String.Concat("[" + AIOperation, "]: "), MCErrorStrings.ToLocalizedString("Managed_OperationCanNotBePerformed")), " "), MCErrorStrings.ToLocalizedString("Reason")), " "), MCErrorStrings.ToLocalizedString(AIReasonsErrorCode)))
        {
            MAI.s_LastErrorNumber = -666;
            MAI.s_LastErrorString = String.Concat(String.Concat(String.Concat(String.Concat(String.Concat(String.Concat("[" + AIOperation, "]: "), MCErrorStrings.ToLocalizedString("Managed_OperationCanNotBePerformed")), " "), MCErrorStrings.ToLocalizedString("Reason")), " "), MCErrorStrings.ToLocalizedString(AIReasonsErrorCode));
        }

        internal MAIOperationNotSupportedException(String AIMessage)
            : base(String.Concat(String.Concat(String.Concat("[", AIMessage), "]: "), MCErrorStrings.ToLocalizedString("Managed_OperationCanNotBePerformed")))
        {
            MAI.s_LastErrorNumber = -666;
            MAI.s_LastErrorString = String.Concat(String.Concat("[" + AIMessage, "]: "), MCErrorStrings.ToLocalizedString("Managed_OperationCanNotBePerformed"));
        }

        internal MAIOperationNotSupportedException()
            : base(MCErrorStrings.ToLocalizedString("Managed_OperationCanNotBePerformed"))
        {
            MAI.s_LastErrorNumber = -666;
            MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString("Managed_OperationCanNotBePerformed");
        }
    }
}
