/*
 * Takes IIS Manager's place for the hosts file module. The class initializes the provider, creates
 * the client module named by the provider's definition, initializes that module with itself as
 * service provider and control panel, and builds the service proxy. Each test therefore runs the
 * full client-to-service path in process. Register checks the provider and the page the module
 * registered. The other tests call the proxy and compare the temporary hosts file line by line.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;

using Microsoft.Web.Management.Client;
using Microsoft.Web.Management.Client.Win32;
using Microsoft.Web.Management.Server;
using Fenritro.Iis.HostsFileManager.Client;
using Fenritro.Iis.HostsFileManager.Common;
using Fenritro.Iis.HostsFileManager.Server;
using Xunit;

namespace Fenritro.Iis.HostsFileManager.Tests
{
    /// <summary>
    /// Plays IIS Manager for the client module that the provider names.
    /// </summary>
    public class HostsFileModuleTests : HostsFileTests, IServiceProvider, IControlPanel
    {
        readonly HostsFileManagerModuleProvider provider = new HostsFileManagerModuleProvider();
        readonly Connection connection;
        readonly Module module;
        readonly IHostsFileModuleService service;
        ModulePageInfo pageInfo;

        public HostsFileModuleTests()
        {
            // CreateProxy finds the provider by comparing this name with module.ModuleInfo.Name,
            // which comes from the definition's name, so the two must agree.
            provider.Initialize("HostsFileManager");
            connection = new Connection(provider);
            ModuleDefinition definition = provider.GetModuleDefinition(null);
            module = (Module)Activator.CreateInstance(Type.GetType(definition.ClientModuleTypeName, true));
            // The module asks for IControlPanel here, which lands in RegisterPage below and fills
            // pageInfo before any test runs.
            module.Initialize(this, new ModuleInfo(definition));
            service = (IHostsFileModuleService)connection.CreateProxy(module, typeof(HostsFileModuleServiceProxy));
        }

        public object GetService(Type serviceType)
        {
            // Connection is returned for ModulePage.Connection; this object answers for every
            // other type, including IControlPanel.
            return serviceType == typeof(Connection) ? connection : (object)this;
        }

        public void RegisterPage(ModulePageInfo pageInfo)
        {
            this.pageInfo = pageInfo;
        }

        [Fact]
        public void Register()
        {
            Assert.Equal("HostsFileModuleService", provider.ServiceType.Name);
            Assert.All(Enum.GetValues(typeof(ManagementScope)).Cast<ManagementScope>(), scope => Assert.True(provider.SupportsScope(scope)));
            Assert.Same(module, pageInfo.AssociatedModule);
            Assert.True(pageInfo.PageType.IsSubclassOf(typeof(ModulePage)));
        }

        [Fact]
        public void List()
        {
            File.WriteAllLines(HostsFile, new[] { "# comment", "127.0.0.1 web # dev", "::1 site" });

            Assert.Equal(HostsFile, service.GetHostsFilePath());
            // A line without a comment reads back with an empty comment, hence the trailing space
            // in "site ::1 ".
            Assert.Equal(new[] { "web 127.0.0.1 dev", "site ::1 " }, service.GetAllEntries().Select(e => e.Host + " " + e.IPAddress + " " + e.Comment));
        }

        [Fact]
        public void Add()
        {
            service.AddHost("web", IPAddress.Parse("127.0.0.1"), "dev");
            service.AddHost("site", IPAddress.Parse("::1"), null);

            Assert.True(service.ContainsHost("WEB"));
            // The service's ArgumentException arrives unwrapped, because Invoke rethrows the inner
            // exception of the reflection call.
            Assert.Throws<ArgumentException>(() => service.AddHost("a b", IPAddress.Loopback, null));
            // The refused add writes nothing, and the null comment leaves out the "#" part.
            Assert.Equal(new[] { "127.0.0.1 web # dev", "::1 site" }, File.ReadAllLines(HostsFile));
        }

        [Fact]
        public void Edit()
        {
            File.WriteAllLines(HostsFile, new[] { "127.0.0.1 web", "::1 site" });

            service.UpdateHost("web", "www", IPAddress.Parse("10.0.0.1"), "moved");

            // Only the matched line is replaced; the other line keeps its place.
            Assert.Equal(new[] { "10.0.0.1 www # moved", "::1 site" }, File.ReadAllLines(HostsFile));
        }

        [Fact]
        public void Remove()
        {
            File.WriteAllLines(HostsFile, new[] { "127.0.0.1 web", "::1 site" });

            service.RemoveHost("web");

            Assert.Equal(new[] { "::1 site" }, File.ReadAllLines(HostsFile));
        }
    }
}
