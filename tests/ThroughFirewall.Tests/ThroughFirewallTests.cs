using System;
using System.IO;
using NorleRio.Tools;
using Xunit;

// The tests swap the process-wide console and NETFW_STANDIN_FILE, so they run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorleRio.Tools.Tests
{
    public class ThroughFirewallTests
    {
        const string Usage = "Usage:\n  ThroughFirewall -add Name ApplicationPath\n  ThroughFirewall -del ApplicationPath";

        // Runs the action on a store file of its own, returning what it printed
        static string Run(Action action)
        {
            string store = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            Environment.SetEnvironmentVariable("NETFW_STANDIN_FILE", store);
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
                File.Delete(store);
            }
            return output.ToString();
        }

        static int RunProgram(params string[] args)
        {
            return (int)typeof(AuthorizeApplicationUtility).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        // The methods whose signatures use the embedded NetFwTypeLib enums are reached by reflection
        static bool Call(string method, params object[] args)
        {
            return (bool)typeof(AuthorizeApplicationUtility).GetMethod(method).Invoke(null, args);
        }

        [Theory]
        [InlineData()]
        [InlineData("-list")]
        [InlineData("-add", "/opt/x")]
        [InlineData("-del")]
        [InlineData("-add", "", "/opt/x")]
        public void WrongArgumentsPrintUsage(params string[] args)
        {
            int result = 0;
            string output = Run(() => result = RunProgram(args));
            Assert.Equal(-1000, result);
            Assert.Contains(Usage, output);
        }

        [Fact]
        public void AddTwiceReplacesTheEarlierEntry()
        {
            string output = Run(() =>
            {
                Assert.Equal(0, RunProgram("-add", "MyApp", "/opt/myapp/myapp"));
                Assert.Equal(0, RunProgram("-add", "MyApp", "/opt/myapp/myapp"));
            });
            Assert.Contains("Success (Total: 1)", output);
            Assert.Contains("Removing existing 1 matched", output);
            Assert.DoesNotContain("Total: 2", output);
        }

        [Fact]
        public void DelRemovesInAnyLetterCaseThenFindsNoEntry()
        {
            string output = Run(() =>
            {
                Assert.Equal(0, RunProgram("-add", "MyApp", "/opt/myapp/myapp"));
                Assert.Equal(0, RunProgram("-add", "Other", "/opt/other/other"));
                Assert.Equal(0, RunProgram("-del", "/OPT/MyApp/myapp"));
                Assert.Equal(0, RunProgram("-del", "/opt/myapp/myapp"));
            });
            Assert.Contains("Removing 1 matched", output);
            Assert.Contains("(Total: 1)", output.Substring(output.IndexOf("Removing 1 matched")));
            Assert.EndsWith("Not found entry for - [/opt/myapp/myapp]" + Environment.NewLine, output);
        }

        [Fact]
        public void FirewallFailureReturnsMinusOne()
        {
            int result = 0;
            string output = Run(() =>
            {
                Environment.SetEnvironmentVariable("NETFW_STANDIN_FILE", "/nonexistent-folder/store.txt");
                result = RunProgram("-add", "MyApp", "/opt/myapp/myapp");
            });
            Assert.Equal(-1, result);
            Assert.Contains("Error: ", output);
        }

        [Fact]
        public void VistaOrLaterAuthorizeThenDelete()
        {
            string output = Run(() =>
            {
                Assert.True(AuthorizeApplicationUtility.AuthorizeApplication_VistaOrLater("MyApp", "My application", "/opt/myapp/myapp"));
                Assert.True(AuthorizeApplicationUtility.DeleteAuthorizedApplication_VistaOrLater("/opt/myapp/myapp"));
            });
            Assert.Contains("Success (Total: 1)", output);
            Assert.Contains("Removing 1 matched firewall rules", output);
        }

        [Fact]
        public void XpAuthorizeTwiceThenDeleteTwice()
        {
            string output = Run(() =>
            {
                // 0: NET_FW_SCOPE_ALL, 2: NET_FW_IP_VERSION_ANY
                Assert.True(Call("AuthorizeApplication_XP", "MyApp", "/opt/myapp/myapp", 0, 2));
                Assert.True(Call("AuthorizeApplication_XP", "MyApp", "/opt/myapp/myapp", 0, 2));
                Assert.True(Call("DeleteAuthorizedApplication_XP", "/opt/myapp/myapp"));
                Assert.True(Call("DeleteAuthorizedApplication_XP", "/opt/myapp/myapp"));
            });
            Assert.Contains("Removing existing 1 matched firewall exception", output);
            Assert.Contains("Success (Total: 1)", output);
            Assert.DoesNotContain("Total: 2", output);
            Assert.Contains("Removing 1 matched firewall exception", output);
            Assert.EndsWith("Not found entry for - [/opt/myapp/myapp]" + Environment.NewLine, output);
        }

        [Fact]
        public void GetPathNameFromFullPathKeepsTheLastBackslash()
        {
            Assert.Equal(@"C:\Program Files\MyApp\", AuthorizeApplicationUtility.GetPathNameFromFullPath(@"C:\Program Files\MyApp\myapp.exe"));
            Assert.Equal("", AuthorizeApplicationUtility.GetPathNameFromFullPath("myapp.exe"));
            Assert.Null(AuthorizeApplicationUtility.GetPathNameFromFullPath(null));
        }

        [Fact]
        public void NormalizeFolderNameEndsWithASlash()
        {
            Assert.Equal(@"C:\MyApp\", AuthorizeApplicationUtility.NormalizeFolderName(@"C:\MyApp"));
            Assert.Equal(@"C:\MyApp\", AuthorizeApplicationUtility.NormalizeFolderName(@"C:\MyApp\"));
            Assert.Equal("/opt/myapp/", AuthorizeApplicationUtility.NormalizeFolderName("/opt/myapp/"));
            Assert.Equal("", AuthorizeApplicationUtility.NormalizeFolderName(""));
        }
    }
}
