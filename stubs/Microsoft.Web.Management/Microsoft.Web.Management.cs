// Stand-in for IIS Manager's API (Microsoft.Web.Management.dll), which no package registry serves
// and which doesn't run outside Windows. It holds only the members that this project calls, and
// calls a module's service in process instead of across the wire.
using System;
using System.Collections;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("InetMgr")]
[assembly: InternalsVisibleTo("Fenritro.Iis.HostsFileManager.Tests")]

namespace Microsoft.Web.Management.Server
{
    public interface IManagementContext
    {
    }

    public enum ManagementScope
    {
        Server,
        Site,
        Application
    }

    public abstract class ModuleProvider
    {
        public string Name { get; private set; }

        public abstract Type ServiceType { get; }

        /// <summary>
        /// Called by the host with the name under which the provider is registered.
        /// </summary>
        internal void Initialize(string name)
        {
            Name = name;
        }

        public abstract ModuleDefinition GetModuleDefinition(IManagementContext context);

        public abstract bool SupportsScope(ManagementScope scope);
    }

    public sealed class ModuleDefinition
    {
        public ModuleDefinition(string name, string clientModuleTypeName)
        {
            Name = name;
            ClientModuleTypeName = clientModuleTypeName;
        }

        public string Name { get; private set; }

        public string ClientModuleTypeName { get; private set; }
    }

    public sealed class ModuleInfo
    {
        internal ModuleInfo(ModuleDefinition definition)
        {
            Name = definition.Name;
            ClientModuleTypeName = definition.ClientModuleTypeName;
        }

        public string Name { get; private set; }

        public string ClientModuleTypeName { get; private set; }
    }

    public abstract class ModuleService
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ModuleServiceMethodAttribute : Attribute
    {
    }

    public sealed class PropertyBag
    {
        readonly Hashtable values = new Hashtable();

        public object this[int key]
        {
            get
            {
                return values[key];
            }
        }

        public void Add(int key, object value)
        {
            values.Add(key, value);
        }
    }
}
