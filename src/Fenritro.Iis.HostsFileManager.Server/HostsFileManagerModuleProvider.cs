/*
 * Registers the hosts file module with IIS Manager. HostsFileModuleService is the server-side
 * service, and the client UI type is loaded from the assembly whose name AssemblyRef derives.
 */
using System;

using Microsoft.Web.Management.Server;

namespace Fenritro.Iis.HostsFileManager.Server
{
    public class HostsFileManagerModuleProvider : ModuleProvider
    {
        public override Type ServiceType
        {
            get
            {
                return typeof(HostsFileModuleService);
            }
        }

        public override ModuleDefinition GetModuleDefinition(IManagementContext context)
        {
            // The second argument is a type name, a comma, then the client assembly's full name,
            // so the type resolves in that assembly.
            return new ModuleDefinition(Name, "Fenritro.Iis.HostsFileManager.Client.HostsFileModule," + AssemblyRef.Client);
        }

        public override bool SupportsScope(ManagementScope scope)
        {
            // Every management scope is accepted.
            return true;
        }
    }
}
