/*
 * Lazily builds, then caches, the full name of the companion client assembly by replacing
 * ".Server" with ".Client" in this assembly's own full name.
 */
using System;

namespace Fenritro.Iis.HostsFileManager.Server
{
    static class AssemblyRef
    {
        static string client;
        internal static string Client
        {
            get
            {
                if (client == null)
                {
                    client = typeof(AssemblyRef).Assembly.GetName().FullName.Replace(".Server", ".Client");
                }
                return client;
            }
        }
    }
}
