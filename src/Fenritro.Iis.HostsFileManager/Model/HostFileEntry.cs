using System;
using System.Net;

namespace Fenritro.Iis.HostsFileManager.Model
{
    /// <summary>
    /// Marked serializable so entries can cross serialization boundaries; any field added here must
    /// also be of a serializable type, or serializing an entry throws.
    /// </summary>
    [Serializable]
    public class HostFileEntry
    {
        #region Public properties

        /// <summary>
        /// Gets or sets the host.
        /// </summary>
        /// <value>The host.</value>
        public string Host { get; set; }

        /// <summary>
        /// Gets or sets the IP address.
        /// </summary>
        /// <value>The IP address.</value>
        public IPAddress IPAddress { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>The comment.</value>
        public string Comment { get; set; }

        #endregion

    }
}
