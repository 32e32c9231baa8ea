// Stand-in for IIS Manager's API (Microsoft.Web.Management.dll), which no package registry serves
// and which doesn't run outside Windows. It holds only the members that this project calls, and
// calls a module's service in process instead of across the wire.
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Microsoft.Web.Management.Server;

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

    public sealed class PropertyBag : Hashtable
    {
    }
}

namespace Microsoft.Web.Management.Client
{
    public abstract class Module : IServiceProvider
    {
        IServiceProvider serviceProvider;

        public ModuleInfo ModuleInfo { get; private set; }

        protected internal virtual void Initialize(IServiceProvider serviceProvider, ModuleInfo moduleInfo)
        {
            this.serviceProvider = serviceProvider;
            ModuleInfo = moduleInfo;
        }

        public object GetService(Type serviceType)
        {
            return serviceProvider.GetService(serviceType);
        }
    }

    public interface IControlPanel
    {
        void RegisterPage(ModulePageInfo pageInfo);
    }

    public sealed class ModulePageInfo
    {
        /// <summary>
        /// The description argument is dropped here and the class has no Description property,
        /// unlike the IIS Manager class, which keeps it.
        /// </summary>
        public ModulePageInfo(Module associatedModule, Type pageType, string title, string description)
        {
            AssociatedModule = associatedModule;
            PageType = pageType;
            Title = title;
        }

        public Module AssociatedModule { get; private set; }

        public Type PageType { get; private set; }

        public string Title { get; private set; }
    }

    public sealed class Connection
    {
        readonly ModuleProvider[] providers;

        internal Connection(params ModuleProvider[] providers)
        {
            this.providers = providers;
        }

        public ModuleServiceProxy CreateProxy(Module module, Type proxyType)
        {
            ModuleProvider provider = Array.Find(providers, p => p.Name == module.ModuleInfo.Name);
            ModuleServiceProxy proxy = (ModuleServiceProxy)Activator.CreateInstance(proxyType);
            proxy.service = Activator.CreateInstance(provider.ServiceType, true);
            return proxy;
        }
    }

    public abstract class ModuleServiceProxy
    {
        internal object service;

        protected object Invoke(string methodName, params object[] parameters)
        {
            MethodInfo method = service.GetType().GetMethod(methodName);
            if (method == null || !method.IsDefined(typeof(ModuleServiceMethodAttribute), true))
            {
                throw new MissingMethodException(service.GetType().FullName, methodName);
            }

            try
            {
                return method.Invoke(service, parameters);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}

namespace Microsoft.Web.Management.Client.Win32
{
    public class ModulePage : ContainerControl
    {
        protected Module Module { get; private set; }

        protected Connection Connection
        {
            get
            {
                return (Connection)Module.GetService(typeof(Connection));
            }
        }

        internal void Activate(Module module)
        {
            Module = module;
            OnActivated(true);
        }

        protected virtual void OnActivated(bool initialActivation)
        {
        }
    }
}
