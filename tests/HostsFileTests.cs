using System;
using System.IO;

using Xunit;

namespace Fenritro.Iis.HostsFileManager.Tests
{
    /// <summary>
    /// Each test works on the hosts file of a fresh temporary working folder, one at a time.
    /// </summary>
    [Collection("hosts file")]
    public abstract class HostsFileTests : IDisposable
    {
        protected const string HostsFile = @"drivers\etc\hosts";

        readonly string previousDirectory = Environment.CurrentDirectory;

        protected HostsFileTests()
        {
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        public void Dispose()
        {
            string directory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = previousDirectory;
            Directory.Delete(directory, true);
        }
    }
}
