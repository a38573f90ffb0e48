using System;
using System.IO;
using System.Reflection;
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
