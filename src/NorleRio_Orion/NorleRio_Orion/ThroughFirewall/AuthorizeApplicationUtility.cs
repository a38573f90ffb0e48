using System;
using System.Collections.Generic;
using System.Linq;
using NetFwTypeLib;

namespace NorleRio.Tools
{
    /// <summary>
    /// This is main entry class for utility functions to manipulate Windows firewall exceptions.
    /// </summary>
    public class AuthorizeApplicationUtility
    {
        /// <summary>
        /// Authorize an application to go through Windows firewall
        /// </summary>
        /// <param name="name">Name of application for firewall exception</param>
        /// <param name="applicationPath">Full path name of application to be authorized</param>
        /// <returns>True if success</returns>
        public static bool AuthorizeApplication(string name, string applicationPath)
        {
            bool isXpOrLater = false;
            bool isVistaOrLater = false;

            if (Environment.OSVersion.Version.Major == 5) // XP or Windows Server 2003
            {
                isXpOrLater = true;
            }
            else if (Environment.OSVersion.Version.Major >= 6) // Windows Vista
            {
                isVistaOrLater = true;
            }
            else
            {
                Console.WriteLine("Not supported OS version.");
            }

            if (isXpOrLater)
            {
                return AuthorizeApplication_XP(name, applicationPath, NET_FW_SCOPE_.NET_FW_SCOPE_ALL, NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY);
            }
            else if (isVistaOrLater)
            {
                return AuthorizeApplication_VistaOrLater(name, name, applicationPath);
            }

            return false;
        }

        /// <summary>
        /// Delete an entry for application path from Windows firewall exception list
        /// </summary>
        /// <param name="applicationPath">Full path name of application</param>
        /// <returns>True if success</returns>
        public static bool DeleteAuthorizedApplication(string applicationPath)
        {
            bool isXpOrLater = false;
            bool isVistaOrLater = false;

            if (Environment.OSVersion.Version.Major == 5) // XP or Windows Server 2003
            {
                isXpOrLater = true;
            }
            else if (Environment.OSVersion.Version.Major >= 6) // Windows Vista
            {
                isVistaOrLater = true;
            }
            else
            {
                Console.WriteLine("Not supported OS version.");
            }

            if (isXpOrLater)
            {
                return DeleteAuthorizedApplication_XP(applicationPath);
            }
            else if (isVistaOrLater)
            {
                return DeleteAuthorizedApplication_VistaOrLater(applicationPath);
            }

            return false;
        }

        /// <summary>
        /// Authorize an application to go through firewall for Windows XP
        /// </summary>
        /// <param name="title">Title of firewall exception entry</param>
        /// <param name="applicationPath">Path name of application</param>
        /// <param name="scope">Scope of firewall exception entry</param>
        /// <param name="ipVersion">IP version for firewall exception entry</param>
        /// <returns>True if success</returns>
        public static bool AuthorizeApplication_XP(string title, string applicationPath,
                     NET_FW_SCOPE_ scope, NET_FW_IP_VERSION_ ipVersion)
        {
            Console.WriteLine("[Windows XP]Authorize Application to go through firewall");

            try
            {
                // Create the FwMgr object.
                Console.WriteLine("\nCreate Firewall Manager");
                String firewallManagerClsId = "{304CE942-6E39-40D8-943A-B913C40C9CD4}";
                Type typeForFwMgr = Type.GetTypeFromCLSID(new Guid(firewallManagerClsId)) ?? typeof(WindowsFirewall.FwMgr);
                INetFwMgr fwMgr = Activator.CreateInstance(typeForFwMgr) as INetFwMgr;

                // Check for existing application entries
                List<INetFwAuthorizedApplication> existingEntries = new List<INetFwAuthorizedApplication>();
                foreach (INetFwAuthorizedApplication authAppEntry in fwMgr.LocalPolicy.CurrentProfile.AuthorizedApplications)
                {
                    // Add to removal list if exists
                    if (authAppEntry.ProcessImageFileName.Equals(applicationPath, StringComparison.OrdinalIgnoreCase))
                    {
                        existingEntries.Add(authAppEntry);
                    }
                }

                if (existingEntries.Count > 0)
                {
                    // Remove existing application entries
                    Console.WriteLine(string.Format("\nRemoving existing {0} matched firewall exception (Total: {1})\n  [{2}]", 
                        existingEntries.Count, fwMgr.LocalPolicy.CurrentProfile.AuthorizedApplications.Count, applicationPath));
                    foreach (INetFwAuthorizedApplication authAppEntry in existingEntries)
                    {
                        fwMgr.LocalPolicy.CurrentProfile.AuthorizedApplications.Remove(authAppEntry.ProcessImageFileName);
                        Console.WriteLine(string.Format("* {0}    (Total: {1})", authAppEntry.Name, fwMgr.LocalPolicy.CurrentProfile.AuthorizedApplications.Count));
                    }
                }

                // Create the object for application to be allowed to pass as exception.
                Console.WriteLine(string.Format("\nCreate firewall exception for {0}\n  [{1}]", title, applicationPath));
                String programId = "HNetCfg.FwAuthorizedApplication";
                Type typeForAppPassException = Type.GetTypeFromProgID(programId) ?? typeof(WindowsFirewall.FwAuthorizedApplication);
                INetFwAuthorizedApplication appToAllow = Activator.CreateInstance(typeForAppPassException) as INetFwAuthorizedApplication;
                appToAllow.Name = title;
                appToAllow.ProcessImageFileName = applicationPath;
                appToAllow.Scope = scope;
                appToAllow.IpVersion = ipVersion;
                appToAllow.Enabled = true;

                // Add the application as an exception
                Console.WriteLine(string.Format("\nAdd firewall exception for {0}\n  [{1}]", title, applicationPath));
                fwMgr.LocalPolicy.CurrentProfile.AuthorizedApplications.Add(appToAllow);
                Console.WriteLine(string.Format("Success (Total: {0})", fwMgr.LocalPolicy.CurrentProfile.AuthorizedApplications.Count));
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Delete an application path from Windows firewall exception list for Windows XP
        /// </summary>
        /// <param name="applicationPath">Full path name of application</param>
        /// <returns>True if success</returns>
        public static bool DeleteAuthorizedApplication_XP(string applicationPath)
        {
            Console.WriteLine("Remove an application from firewall exceptions for Windows XP");

            try
            {
                // Create the FwMgr object.
                Console.WriteLine("\nCreate Firewall Manager");
                String firewallManagerClsId = "{304CE942-6E39-40D8-943A-B913C40C9CD4}";
                Type typeForFwMgr = Type.GetTypeFromCLSID(new Guid(firewallManagerClsId)) ?? typeof(WindowsFirewall.FwMgr);
                INetFwMgr fwMgr = Activator.CreateInstance(typeForFwMgr) as INetFwMgr;

                // Check for existing application entries
                List<INetFwAuthorizedApplication> existingEntries = new List<INetFwAuthorizedApplication>();
                foreach (INetFwAuthorizedApplication authAppEntry in fwMgr.LocalPolicy.CurrentProfile.AuthorizedApplications)
                {
                    // Add to removal list if exists
                    if (authAppEntry.ProcessImageFileName.Equals(applicationPath, StringComparison.OrdinalIgnoreCase))
                    {
                        existingEntries.Add(authAppEntry);
                    }
                }

                // Remove existing application entries
                if (existingEntries.Count > 0)
                {
                    Console.WriteLine(string.Format("\nRemoving {0} matched firewall exception (Total: {1})\n  [{2}]", 
                        existingEntries.Count, fwMgr.LocalPolicy.CurrentProfile.AuthorizedApplications.Count, applicationPath));
                    foreach (INetFwAuthorizedApplication authAppEntry in existingEntries)
                    {
                        fwMgr.LocalPolicy.CurrentProfile.AuthorizedApplications.Remove(authAppEntry.ProcessImageFileName);
                        Console.WriteLine(string.Format("* {0}    (Total: {1})", authAppEntry.Name, fwMgr.LocalPolicy.CurrentProfile.AuthorizedApplications.Count));
                    }
                }
                else
                {
                    Console.WriteLine(string.Format("\nNot found entry for - [{0}]", applicationPath));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Authorize(Allow) an application to go through firewall for Windows Vista or later
        /// </summary>
        /// <param name="title">Title of firewall rule</param>
        /// <param name="description">Description of firewall rule</param>
        /// <param name="applicationPath">Application path name for firewall rule</param>
        /// <returns>True if success</returns>
        public static bool AuthorizeApplication_VistaOrLater(string title, string description, string applicationPath)
        {
            Console.WriteLine("Allow application to go through firewall for Windows Vista or later");

            try
            {
                // Create firewall policy object
                Console.WriteLine("\nCreate Firewall Policy object");
                Type firewallPolicyType = Type.GetTypeFromProgID("HNetCfg.FwPolicy2") ?? typeof(WindowsFirewall.FwPolicy2);
                INetFwPolicy2 firewallPolicy = Activator.CreateInstance(firewallPolicyType) as INetFwPolicy2;

                // Check existing rule entries
                List<INetFwRule> removeList = new List<INetFwRule>();
                foreach (INetFwRule rule in firewallPolicy.Rules)
                {
                    if ((rule.ApplicationName != null) && rule.ApplicationName.Equals(applicationPath, StringComparison.OrdinalIgnoreCase))
                    {
                        removeList.Add(rule);
                    }
                }

                if (removeList.Count > 0)
                {
                    // Remove all existing(previous) rules
                    Console.WriteLine(string.Format("\nRemoving existing {0} matched firewall rules (Total: {1})\n  [{2}]",
                      removeList.Count, firewallPolicy.Rules.Count, applicationPath));
                    foreach (INetFwRule rule in removeList)
                    {
                        firewallPolicy.Rules.Remove(rule.Name);
                        Console.WriteLine(string.Format("* {0}  (Total: {1})", rule.Name, firewallPolicy.Rules.Count));
                    }
                }

                // Create the rule object for application to be allowed to pass
                Console.WriteLine(string.Format("\nCreate firewall rule for {0}\n  [{1}]", title, applicationPath));
                Type firewallRuleType = Type.GetTypeFromProgID("HNetCfg.FWRule") ?? typeof(WindowsFirewall.FwRule);
                INetFwRule firewallRule = Activator.CreateInstance(firewallRuleType) as INetFwRule;
                firewallRule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
                firewallRule.Description = description;                
                firewallRule.ApplicationName = applicationPath;
                firewallRule.Enabled = true;
                firewallRule.InterfaceTypes = "All";
                firewallRule.Name = title;

                // Add firewall rule to policy
                Console.WriteLine(string.Format("\nAdd firewall rules for {0}\n  [{1}]", title, applicationPath));
                firewallPolicy.Rules.Add(firewallRule);
                Console.WriteLine(string.Format("Success (Total: {0})", firewallPolicy.Rules.Count));
            }
            catch (Exception e)
            {
                Console.WriteLine("\nError: " + e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Delete an application path from Windows firewall exception list for Windows Vista or later
        /// </summary>
        /// <param name="applicationPath">Full path name of application</param>
        /// <returns>True if success</returns>
        public static bool DeleteAuthorizedApplication_VistaOrLater(string applicationPath)
        {
            Console.WriteLine("Remove allowed application from firewall rules for Windows Vista or later");
            
            try
            {
                // Create firewall policy object
                Console.WriteLine("\nCreate Firewall Policy object");
                Type firewallPolicyType = Type.GetTypeFromProgID("HNetCfg.FwPolicy2") ?? typeof(WindowsFirewall.FwPolicy2);
                INetFwPolicy2 firewallPolicy = Activator.CreateInstance(firewallPolicyType) as INetFwPolicy2;

                // Check existing rule entries
                List<INetFwRule> removeList = new List<INetFwRule>();
                foreach (INetFwRule rule in firewallPolicy.Rules)
                {
                    if ((rule.ApplicationName != null) && rule.ApplicationName.Equals(applicationPath, StringComparison.OrdinalIgnoreCase))
                    {
                        removeList.Add(rule);
                    }

                    if ((rule.ApplicationName != null) && rule.ApplicationName.Contains("NorleRio.Orion"))
                    {
                        Console.WriteLine("**"+rule.ApplicationName);
                    }
                }

                if (removeList.Count > 0)
                {
                    // Remove all existing(previous) rules
                    Console.WriteLine(string.Format("\nRemoving {0} matched firewall rules (Total: {1})\n  [{2}]",
                      removeList.Count, firewallPolicy.Rules.Count, applicationPath));
                    foreach (INetFwRule rule in removeList)
                    {
                        firewallPolicy.Rules.Remove(rule.Name);
                        Console.WriteLine(string.Format("* {0}  (Total: {1})", rule.Name, firewallPolicy.Rules.Count));
                    }
                }
                else
                {
                    Console.WriteLine(string.Format("\nNot found entry for - [{0}]", applicationPath));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("\nError: " + e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Extract folder name from full path file name
        /// </summary>
        /// <param name="fullPathFileName">Full path file name</param>
        /// <returns>Folder name component from full path file name</returns>
        public static string GetPathNameFromFullPath(string fullPathFileName)
        {
            string folderName = null;

            if (fullPathFileName != null)
            {
                int lastBackwordSlashIndex = fullPathFileName.LastIndexOf("\\");
                if (lastBackwordSlashIndex >= 0)
                    folderName = fullPathFileName.Substring(0, lastBackwordSlashIndex + 1);
                else
                    folderName = string.Empty;
            }

            return folderName;
        }

        /// <summary>
        /// Normalize folder name by making sure a folder name ends with '\' character(backward slash).
        /// </summary>
        /// <param name="folderName">Folder name to process.</param>
        /// <returns>Normalized folder name that ends with back slash.</returns>
        public static string NormalizeFolderName(string folderName)
        {
            if (folderName != null)
            {
                if (folderName.Length > 0)
                {
                    if ((folderName[folderName.Length - 1] != '\\') && (folderName[folderName.Length - 1] != '/'))
                        return folderName + '\\';
                }
            }

            return folderName;
        }
    }
}
