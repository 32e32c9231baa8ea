// Stand-in for IIS Manager, the start: it does the host's part and no more. It loads the client
// module that the hosts file module provider names and shows the page that the module registers.
using System;
using System.Windows.Forms;

using Microsoft.Web.Management.Client;
using Microsoft.Web.Management.Client.Win32;
using Microsoft.Web.Management.Server;
using Fenritro.Iis.HostsFileManager.Server;

namespace InetMgr
{
    class Program : IServiceProvider, IControlPanel
    {
        Connection connection;
        ModulePageInfo pageInfo;

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(Connection) ? connection : (object)this;
        }

        public void RegisterPage(ModulePageInfo pageInfo)
        {
            this.pageInfo = pageInfo;
        }

        [STAThread]
        static void Main()
        {
            ModuleProvider provider = new HostsFileManagerModuleProvider();
            provider.Initialize("HostsFileManager");
            ModuleDefinition definition = provider.GetModuleDefinition(null);
            Module module = (Module)Activator.CreateInstance(Type.GetType(definition.ClientModuleTypeName, true));
            Program host = new Program() { connection = new Connection(provider) };
            module.Initialize(host, new ModuleInfo(definition));

            ModulePage page = (ModulePage)Activator.CreateInstance(host.pageInfo.PageType);
            page.Dock = DockStyle.Fill;
            Form form = new Form() { Text = host.pageInfo.Title, Width = 900, Height = 500 };
            form.Controls.Add(page);
            form.Shown += delegate { page.Activate(host.pageInfo.AssociatedModule); };
            Application.Run(form);
        }
    }
}
