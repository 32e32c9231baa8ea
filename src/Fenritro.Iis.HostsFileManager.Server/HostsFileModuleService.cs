/*
 * Exposes the hosts file operations as remotely callable module service methods, and each method
 * hands its work to HostsFileManagerUtility. Addresses arrive as strings and are parsed with
 * IPAddress.Parse, so a malformed address throws before the file is read or written. Entries
 * travel back as PropertyBags keyed 0, 1 and 2 for host, address text and comment, and the client
 * must read them by those same keys.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;

using Microsoft.Web.Management.Server;
using Fenritro.Iis.Utility;

namespace Fenritro.Iis.HostsFileManager.Server
{
    class HostsFileModuleService : ModuleService
    {
        [ModuleServiceMethod]
        public bool ContainsHost(string host)
        {
            return HostsFileManagerUtility.ContainsHost(host);
        }

        [ModuleServiceMethod]
        public void AddHost(string host, string ipAddress, string comment)
        {
            HostsFileManagerUtility.AddHost(host, IPAddress.Parse(ipAddress), comment);
        }

        [ModuleServiceMethod]
        public void UpdateHost(string originalHost, string host, string ipAddress, string comment)
        {
            HostsFileManagerUtility.UpdateHost(originalHost, host, IPAddress.Parse(ipAddress), comment);
        }

        [ModuleServiceMethod]
        public IList GetAllEntries()
        {
            // A non-generic list of bags is returned, one bag per parsed entry in file order.
            IList hostsFileEntriesBags = new ArrayList();
            PropertyBag bag;
            foreach (var entry in HostsFileManagerUtility.GetAllEntries())
            {
                bag = new PropertyBag();
                bag.Add(0, entry.Host);
                bag.Add(1, entry.IPAddress.ToString());
                bag.Add(2, entry.Comment);
                
                hostsFileEntriesBags.Add(bag);
            }

            return hostsFileEntriesBags;
        }

        [ModuleServiceMethod]
        public string GetHostsFilePath()
        {
            return HostsFileManagerUtility.GetHostsFilePath();
        }

        [ModuleServiceMethod]
        public void RemoveHost(string host)
        {
            HostsFileManagerUtility.RemoveHost(host);
        }
    }
}
