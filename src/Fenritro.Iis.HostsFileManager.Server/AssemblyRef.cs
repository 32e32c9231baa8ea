using System;

namespace Fenritro.Iis.HostsFileManager.Server
{
    /// <summary>
    /// Derives the client assembly's full name from this server assembly's name, so both must share
    /// version, culture and key token.
    /// </summary>
    static class AssemblyRef
    {
        static string client;
        internal static string Client
        {
            get
            {
                if (client == null)
                {
                    System.Reflection.AssemblyName name = typeof(AssemblyRef).Assembly.GetName();
                    string fullName = name.FullName;
                    // Replaces every ".Server" occurrence in the full name, not only the suffix.
                    client = fullName.Replace(".Server", ".Client");
                }
                return client;
            }
        }
    }
}
