/*
 * Declares an internal serializable exception type with no members beyond its two constructors.
 */
using System;
using System.Runtime.Serialization;

namespace CrtImplementationDetails
{
    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        /// <summary>
        /// Deserialization calls this constructor, and the base Exception restores its message and
        /// other state from info.
        /// </summary>
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context) {}
        public OpenMPWithMultipleAppdomainsException() {}
    }
}
