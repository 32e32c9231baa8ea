/*
 * Reads and edits the Windows hosts file, treating each line that matches one address, one host
 * name and an optional comment as an entry. GetAllEntries and ContainsHost parse the file afresh
 * on every call. AddHost appends a line only when the host is absent, while UpdateHost and
 * RemoveHost rewrite the whole file and keep unmatched lines as they were. Host comparisons ignore
 * case throughout.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Fenritro.Iis.HostsFileManager.Model;

namespace Fenritro.Iis.Utility
{
    public static class HostsFileManagerUtility
    {
        /// <summary>
        /// Groups: 1 is the address characters, 2 is a single host name of letters, digits, '_',
        /// '.' and inner '-', 3 is an optional comment, whatever follows '#'. Lines with several
        /// host names do not match.
        /// </summary>
        static readonly Regex re = new Regex(@"^\s*([0-9a-fA-F\:\.]+)\s+((?:(?:[a-zA-Z0-9_]|[a-zA-Z0-9_][a-zA-Z0-9_\-]*[a-zA-Z0-9_])\.)*(?:[A-Za-z0-9_]|[A-Za-z0-9_][A-Za-z0-9_\-]*[A-Za-z0-9_]))\s*(?:\#\s*(.*)){0,1}$");
        
        public static void RemoveHost(string host)
        {
            UpdateOrRemoveHost(false, host, null, null, null);
        }

        /// <summary>
        /// Each matching line is dropped, or, when isUpdate is set, replaced where it stood by a
        /// newly built entry, so an updated host keeps its position. Several lines naming
        /// originalHost are all replaced. originalHost must be non-null once any line matches.
        /// </summary>
        private static void UpdateOrRemoveHost(bool isUpdate, string originalHost, string newHost, IPAddress ipAddress, string comment)
        {
            IList<string> lines = new List<string>();
            string hostsFilePath = GetHostsFilePath();
            if (File.Exists(hostsFilePath))
            {
                Match m;
                bool found;
                foreach (string l in File.ReadAllLines(hostsFilePath))
                {
                    m = re.Match(l);
                    found = false;
                    // The address group isn't parsed here, so a matching line with an unparseable
                    // address is still removed or replaced, though GetAllEntries never lists it.
                    if (m.Success && originalHost.Equals(m.Groups[2].Value, StringComparison.InvariantCultureIgnoreCase))
                    {
                        found = true;
                    }

                    if (!found)
                    {
                        lines.Add(l);
                    }
                    else if (isUpdate)
                    {
                        // If building the line throws, the file stays untouched, because writing
                        // only happens after the loop.
                        lines.Add(GetHostEntryLine(newHost, ipAddress, comment));
                    }
                }
            }

            // When the file was missing, this creates an empty one.
            File.WriteAllLines(hostsFilePath, lines);
        }

        public static void UpdateHost(string originalHost, string host, IPAddress ipAddress, string comment)
        {
            UpdateOrRemoveHost(true, originalHost, host, ipAddress, comment);
        }

        public static void AddHost(string host, IPAddress ipAddress, string comment)
        {
            if (!ContainsHost(host))
            {
                string hostsFilePath = GetHostsFilePath();
                StringBuilder newEntry = new StringBuilder();
                if (File.Exists(hostsFilePath) && !File.ReadAllText(hostsFilePath).EndsWith(Environment.NewLine))
                {
                    newEntry.Append(Environment.NewLine);
                }

                newEntry.Append(GetHostEntryLine(host, ipAddress, comment));
                newEntry.AppendLine();

                File.AppendAllText(hostsFilePath, newEntry.ToString());
            }
        }

        private static string GetHostEntryLine(string host, IPAddress ipAddress, string comment)
        {
            if (host != null)
            {
                foreach (char ch in host)
                {
                    if (char.IsWhiteSpace(ch) || char.IsControl(ch) || ch == '#')
                    {
                        throw new ArgumentException("The host name contains characters that are not allowed in a hosts file entry.", "host");
                    }
                }
            }

            if (comment != null && comment.IndexOfAny(new[] { '\r', '\n' }) >= 0)
            {
                throw new ArgumentException("The comment must not contain line breaks.", "comment");
            }

            StringBuilder entry = new StringBuilder();
            entry.Append(string.Format("{0} {1}", ipAddress, host));
            // A blank comment is left out, but a kept comment is written untrimmed.
            if (comment != null && comment.Trim().Length > 0)
            {
                entry.Append(string.Format(" # {0}", comment));
            }

            return entry.ToString();
        }

        public static bool ContainsHost(string host)
        {
            foreach (var e in GetAllEntries())
            {
                if (e.Host.Equals(host, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        public static IList<HostFileEntry> GetAllEntries()
        {
            IList<HostFileEntry> hostsFileEntries = new List<HostFileEntry>();
            string hostsFilePath = GetHostsFilePath();
            if (File.Exists(hostsFilePath))
            {
                Match m;
                IPAddress ipAddress;
                foreach (string l in File.ReadAllLines(hostsFilePath))
                {
                    m = re.Match(l);
                    if (m.Success)
                    {
                        if (IPAddress.TryParse(m.Groups[1].Value, out ipAddress))
                        {
                            // Group 3 yields an empty string, not null, when the line has no
                            // comment.
                            hostsFileEntries.Add(new HostFileEntry() { Host = m.Groups[2].Value, IPAddress = ipAddress, Comment = m.Groups[3].Value });
                        }
                    }
                }
            }

            return hostsFileEntries;
        }

        public static string GetHostsFilePath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"drivers\etc\hosts");
        }
    }
}
