/*
 * Reports an invalid setting by giving the device, the tab and the parameter as separate read-only
 * properties, and joins them into the message as "Device D: Invalid value for Parameter [P] in Tab
 * [T].".
 */
namespace Calnoren.Controls
{
	using System;

    /// <summary>
    /// An exception for misconfiguration of properties.
    /// </summary>
    public class MisconfigException : Exception
	{
		/// <summary>
		/// The constructor is internal, so only this assembly can raise it; the controller argument
		/// is stored as Location.
		/// </summary>
		internal MisconfigException( string AIDevice, string AIController, string AIParameter)
			: base("Device " + AIDevice + ": Invalid value for Parameter [" + AIParameter + "] in Tab [" + AIController + "].")
		{
			this.Device = AIDevice;
			this.Location = AIController;
			this.Parameter = AIParameter;
		}

        /// <summary>
        /// Gets where the problem occurred.
        /// </summary>
        public string Location { get; private set; }

        /// <summary>
        /// Gets the parameter-name in which a misconfiguration occurred.
        /// </summary>
        public string Parameter { get; private set; }

        /// <summary>
        /// Gets the device in which a misconfiguration occurred.
        /// </summary>
        public string Device { get; private set; }
	}
}
