using System;

using Microsoft.Web.Management.Client;
using Microsoft.Web.Management.Server;

namespace Fenritro.Iis.HostsFileManager.Client
{
    /// <summary>
    /// The client-side module that IIS Manager loads by the type name the module provider gives;
    /// it registers the hosts file page with the control panel.
    /// </summary>
    public class HostsFileModule : Module
    {
        protected override void Initialize(IServiceProvider serviceProvider, ModuleInfo moduleInfo)
        {
            base.Initialize(serviceProvider, moduleInfo);
            IControlPanel controlPanel = (IControlPanel)GetService(typeof(IControlPanel));
            controlPanel.RegisterPage(new ModulePageInfo(this, typeof(HostsFileModulePage), "Hosts File", "Shows and edits the machine's hosts file."));
        }
    }
}
