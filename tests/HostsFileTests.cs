using System;
using System.IO;

using Xunit;

namespace Fenritro.Iis.HostsFileManager.Tests
{
    /// <summary>
    /// Under Mono on Linux the hosts file is the relative path "drivers\etc\hosts", so each test
    /// works in a fresh temporary folder; the tests share one collection so they don't run in
    /// parallel.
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
