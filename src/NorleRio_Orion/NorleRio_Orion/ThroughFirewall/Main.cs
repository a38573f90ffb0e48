using System;
using System.Linq;

namespace NorleRio.Tools
{
    class Program
    {
        // Main execution function
        static int Main(string[] args)
        {
            int retValue = -1000;

            if (args.Length > 0)
            {
                string name = null;
                string appPath = null;

                // check parameters and call function
                if (args[0].Equals("-add", StringComparison.OrdinalIgnoreCase) && (args.Length == 3))
                {
                    name = args[1];
                    appPath = args[2];

                    if (name != String.Empty && appPath != string.Empty)
                    {
                        retValue = (DoAuthorizeApplication(name, appPath) == true) ? 0 : -1;
                    }
                }
                else if (args[0].Equals("-del", StringComparison.OrdinalIgnoreCase) && (args.Length == 2))
                {
                    appPath = args[1];

                    if (appPath != string.Empty)
                    {
                        retValue = (DoDeleteAuthorizedApplication(appPath) == true) ? 0 : -1;
                    }
                }
            }

            if (retValue == -1000)
            {
                // show usage text
                Console.WriteLine("Authorize(or remove) an application to go through Windows firewall\n\nUsage:");
                Console.WriteLine("  ThroughFirewall -add Name ApplicationPath");                
                Console.WriteLine("  ThroughFirewall -del ApplicationPath");
            }          

            return retValue;
        }

        // Authorize an application that pass through Windows firewall
        static bool DoAuthorizeApplication(string name, string applicationPath)
        {
            return AuthorizeApplicationUtility.AuthorizeApplication(name, applicationPath);
        }

        // Delete an application's entry from Windows firewall exception list
        static bool DoDeleteAuthorizedApplication(string applicationPath)
        {
            return AuthorizeApplicationUtility.DeleteAuthorizedApplication(applicationPath);
        }
    }
}
