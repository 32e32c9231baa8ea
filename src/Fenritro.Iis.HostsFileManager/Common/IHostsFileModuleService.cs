/*
 * Declares operations to list, add, look up, remove and update hosts file entries, each identified
 * by its host name, and to report the hosts file path.
 */
using Fenritro.Iis.HostsFileManager.Model;
using System.Net;
using System.Collections.Generic;

namespace Fenritro.Iis.HostsFileManager.Common
{
    public interface IHostsFileModuleService
    {
        IList<HostFileEntry> GetAllEntries();

        string GetHostsFilePath();

        void AddHost(string host, IPAddress ipAddress, string comment);

        bool ContainsHost(string host);

        void RemoveHost(string host);

        void UpdateHost(string originalHost, string host, IPAddress ipAddress, string comment);
    }
}
