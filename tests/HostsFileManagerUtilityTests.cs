/*
 * Drives the file-editing utility directly against the temporary hosts file that the base class
 * provides. Updating and removing affect every case-insensitive duplicate, while blank, comment
 * and unmatched lines stay exactly as written. An added entry gets a line of its own, and a
 * comment with punctuation reads back unchanged. An entry whose host or comment would break the
 * one-line form is refused before anything is written.
 */
using System;
using System.IO;
using System.Net;

using Fenritro.Iis.Utility;
using Xunit;

namespace Fenritro.Iis.HostsFileManager.Tests
{
    public class HostsFileManagerUtilityTests : HostsFileTests
    {
        [Fact]
        public void UpdateAndRemoveAffectEveryDuplicateAndKeepOtherLines()
        {
            File.WriteAllLines(HostsFile, new[] { "# localhost name resolution", "127.0.0.1 web", "", "10.0.0.1  other", "  10.0.0.2\tWEB # second", "1.2.3.4 a b" });

            HostsFileManagerUtility.UpdateHost("Web", "site", IPAddress.Parse("10.0.0.3"), "moved");
            // Both matching lines are rewritten in the "address host # comment" form, losing their
            // original spacing and case.
            Assert.Equal(new[] { "# localhost name resolution", "10.0.0.3 site # moved", "", "10.0.0.1  other", "10.0.0.3 site # moved", "1.2.3.4 a b" }, File.ReadAllLines(HostsFile));

            HostsFileManagerUtility.RemoveHost("SITE");
            Assert.Equal(new[] { "# localhost name resolution", "", "10.0.0.1  other", "1.2.3.4 a b" }, File.ReadAllLines(HostsFile));
        }

        [Fact]
        public void AddHostStartsANewLineWhenTheFileHasNoFinalLineBreak()
        {
            // WriteAllText leaves no final line break, so AddHost has to add one before its entry.
            File.WriteAllText(HostsFile, "127.0.0.1 web");

            HostsFileManagerUtility.AddHost("site", IPAddress.Parse("::1"), null);

            Assert.Equal("127.0.0.1 web" + Environment.NewLine + "::1 site" + Environment.NewLine, File.ReadAllText(HostsFile));
        }

        [Fact]
        public void CommentWithPunctuationIsReadBack()
        {
            HostsFileManagerUtility.AddHost("web", IPAddress.Loopback, "dev, test - do not remove!");

            Assert.Equal("dev, test - do not remove!", Assert.Single(HostsFileManagerUtility.GetAllEntries()).Comment);
            Assert.True(HostsFileManagerUtility.ContainsHost("web"));
            HostsFileManagerUtility.RemoveHost("web");
            Assert.Empty(HostsFileManagerUtility.GetAllEntries());
        }

        [Theory]
        [InlineData("a b", null)]
        [InlineData("a#b", null)]
        [InlineData("site", "first\nsecond")]
        public void EntryThatWouldNotStayOneLineThrowsAndWritesNothing(string host, string comment)
        {
            File.WriteAllText(HostsFile, "127.0.0.1 web\n");

            // Update is tried as well, to show that the check comes before the rewrite. "a#b"
            // would otherwise start a comment and "a b" a second host.
            Assert.Throws<ArgumentException>(() => HostsFileManagerUtility.AddHost(host, IPAddress.Loopback, comment));
            Assert.Throws<ArgumentException>(() => HostsFileManagerUtility.UpdateHost("web", host, IPAddress.Loopback, comment));

            // Compared as raw text, so even the "\n" line break shows that the file was not
            // rewritten.
            Assert.Equal("127.0.0.1 web\n", File.ReadAllText(HostsFile));
        }
    }
}
