/*
 * Defines a serializable exception type for plugins whose only addition to Exception is one string
 * field, carried through runtime serialization under the key "m_additionalInfo"; the public
 * constructors just pass the message and inner exception to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace Rendazo.Plugin
{
    /// <summary>
    /// Exception raised by a plugin.
    /// </summary>
    [Serializable]
    public class PluginException : Exception
    {
        private string m_additionalInfo;

        public PluginException()
        {
        }

        public PluginException(string message)
            : base(message)
        {
        }

        public PluginException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The key read here must match the one written in GetObjectData, otherwise GetString
        /// throws while deserializing.
        /// </summary>
        protected PluginException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info != null)
            {
                m_additionalInfo = info.GetString("m_additionalInfo");
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, so the standard exception fields travel alongside the
            // extra string.
            base.GetObjectData(info, context);
            if (info != null)
            {
                info.AddValue("m_additionalInfo", m_additionalInfo);
            }
        }
    }
}
