/*
 * Implements the module service interface on the client by forwarding each call through Invoke to
 * the server method of the same name, with the same argument order. Addresses go out as text from
 * IPAddress.ToString. Entries come back as a list of property bags, and GetAllEntries parses their
 * address text again with IPAddress.Parse.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;

using Microsoft.Web.Management.Client;
using Microsoft.Web.Management.Server;
using Fenritro.Iis.HostsFileManager.Common;
using Fenritro.Iis.HostsFileManager.Model;

namespace Fenritro.Iis.HostsFileManager.Client
{
    /// <summary>
    /// Calls the service method of the same name for each member; addresses cross the wire as
    /// text, and entries as property bags keyed 0 = host, 1 = address text, 2 = comment.
    /// </summary>
    public class HostsFileModuleServiceProxy : ModuleServiceProxy, IHostsFileModuleService
    {
        public IList<HostFileEntry> GetAllEntries()
        {
            IList<HostFileEntry> hostsFileEntries = new List<HostFileEntry>();
            foreach (PropertyBag bag in (IList)Invoke("GetAllEntries"))
            {
                hostsFileEntries.Add(new HostFileEntry() { Host = (string)bag[0], IPAddress = IPAddress.Parse((string)bag[1]), Comment = (string)bag[2] });
            }

            return hostsFileEntries;
        }

        public string GetHostsFilePath()
        {
            return (string)Invoke("GetHostsFilePath");
        }

        public void AddHost(string host, IPAddress ipAddress, string comment)
        {
            Invoke("AddHost", host, ipAddress.ToString(), comment);
        }

        public bool ContainsHost(string host)
        {
            return (bool)Invoke("ContainsHost", host);
        }

        public void RemoveHost(string host)
        {
            Invoke("RemoveHost", host);
        }

        public void UpdateHost(string originalHost, string host, IPAddress ipAddress, string comment)
        {
            // originalHost selects the entries to replace; the remaining three arguments give
            // their new content.
            Invoke("UpdateHost", originalHost, host, ipAddress.ToString(), comment);
        }
    }
}
