/*
 * Builds an exception whose message joins localized text looked up through MCErrorStrings. Each
 * constructor also writes the same text and the error number -666 into MAI's static last-error
 * fields. Those fields are therefore overwritten as soon as the exception is constructed, even if
 * it is never thrown.
 */
using System.Resources;
using System;


namespace Calnoren
{
    /// <summary>
    /// Exception if feature could not be performed. 
    /// </summary>
    public class MAIOperationNotSupportedException : System.Exception
    {
        /// <summary>
        /// The message is "[operation]: " followed by the localized texts for "cannot be
        /// performed", "Reason" and the given reason key, each separated by a space.
        /// </summary>
        internal  MAIOperationNotSupportedException(String AIOperation, String AIReasonsErrorCode)
            : base( string.Concat( "["+AIOperation+"]: " //deviceize
                , MCErrorStrings.ToLocalizedString("Managed_OperationCanNotBePerformed"), " ", MCErrorStrings.ToLocalizedString("Reason"), " " //because
                , MCErrorStrings.ToLocalizedString(AIReasonsErrorCode) ) ) //unsupported Parameterization
        {
            // Runs after the base constructor, so each localization key is looked up twice, once
            // for the base message and once here.
            MAI.s_LastErrorNumber = -666;
            MAI.s_LastErrorString = "[" + AIOperation + "]: " //deviceize
                + MCErrorStrings.ToLocalizedString("Managed_OperationCanNotBePerformed") + " "//because
                + MCErrorStrings.ToLocalizedString("Reason") + " " 
                + MCErrorStrings.ToLocalizedString(AIReasonsErrorCode); //unsupported Parameterization
        }

        /// <summary>
        /// This overload wraps only the given text in brackets and adds no reason.
        /// </summary>
        internal  MAIOperationNotSupportedException(String AIMessage)
            : base(("[" + AIMessage + "]: ") //deviceize
                + MCErrorStrings.ToLocalizedString("Managed_OperationCanNotBePerformed")) //because
        {
            MAI.s_LastErrorNumber = -666;
            MAI.s_LastErrorString = ("[" + AIMessage + "]: ") //deviceize
                + MCErrorStrings.ToLocalizedString("Managed_OperationCanNotBePerformed"); //because         
            
        }

        /// <summary>
        /// This overload uses the bare localized message, with no operation or reason.
        /// </summary>
        internal MAIOperationNotSupportedException()
            : base(MCErrorStrings.ToLocalizedString("Managed_OperationCanNotBePerformed")) //because
        {
            MAI.s_LastErrorNumber = -666;
            MAI.s_LastErrorString = MCErrorStrings.ToLocalizedString("Managed_OperationCanNotBePerformed"); //because         
            
        }

    }

}
