// Stand-in for the Windows firewall's COM objects, used where their lookup finds no class (off Windows):
// the rules API (HNetCfg.FwPolicy2, HNetCfg.FWRule) and the XP API (the firewall manager by CLSID,
// HNetCfg.FwAuthorizedApplication). It filters no traffic: it only keeps the rules and authorized
// applications in a plain text file, one a line, so that what one run adds the next run sees.
// The file is the one NETFW_STANDIN_FILE names, or else netfw-standin.txt in the system temp folder.
// The _VtblGap methods match the interfaces' placeholders for the real objects' slots that the program
// doesn't call; they have nothing to do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetFwTypeLib;

namespace WindowsFirewall
{
    // The store file: each line is a kind ("rule" or "app") and its fields, separated by tabs
    static class Store
    {
        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("NETFW_STANDIN_FILE");
                return string.IsNullOrEmpty(path) ? Path.Combine(Path.GetTempPath(), "netfw-standin.txt") : path;
            }
        }

        static IEnumerable<string[]> Lines()
        {
            return File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(line => line.Split('\t')) : Enumerable.Empty<string[]>();
        }

        public static List<string[]> Read(string kind)
        {
            return Lines().Where(fields => fields[0] == kind).ToList();
        }

        // Replaces the lines of one kind, keeping those of the other
        public static void Write(string kind, IEnumerable<string[]> entries)
        {
            List<string> lines = Lines().Where(fields => fields[0] != kind).Select(fields => string.Join("\t", fields)).ToList();
            lines.AddRange(entries.Select(fields => kind + "\t" + string.Join("\t", fields)));
            File.WriteAllLines(FilePath, lines);
        }
    }

    // HNetCfg.FwPolicy2: its rules are read from the store when it is created
    public class FwPolicy2 : INetFwPolicy2
    {
        public INetFwRules Rules { get; } = new FwRules();
        public void _VtblGap1_11() { }
    }

    public class FwRules : INetFwRules
    {
        readonly List<INetFwRule> rules = Store.Read("rule").Select(fields => (INetFwRule)new FwRule
        {
            Name = fields[1], Description = fields[2], ApplicationName = fields[3], InterfaceTypes = fields[4],
            Enabled = bool.Parse(fields[5]), Action = (NET_FW_ACTION_)int.Parse(fields[6])
        }).ToList();

        public int Count => rules.Count;
        public void _VtblGap1_1() { }

        public void Add(INetFwRule rule)
        {
            rules.Add(rule);
            Save();
        }

        public void Remove(string Name)
        {
            rules.Remove(rules.Find(rule => rule.Name == Name));
            Save();
        }

        public IEnumerator GetEnumerator() => rules.GetEnumerator();

        void Save()
        {
            Store.Write("rule", rules.Select(rule => new[] { rule.Name, rule.Description, rule.ApplicationName, rule.InterfaceTypes,
                rule.Enabled.ToString(), ((int)rule.Action).ToString() }));
        }
    }

    // HNetCfg.FWRule
    public class FwRule : INetFwRule
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ApplicationName { get; set; }
        public string InterfaceTypes { get; set; }
        public void _VtblGap1_18() { }
        public bool Enabled { get; set; }
        public NET_FW_ACTION_ Action { get; set; }
        public void _VtblGap2_6() { }
    }

    // The firewall manager {304CE942-6E39-40D8-943A-B913C40C9CD4}: its authorized applications are read from the store when it is created
    public class FwMgr : INetFwMgr
    {
        public INetFwPolicy LocalPolicy { get; } = new FwPolicy();
    }

    public class FwPolicy : INetFwPolicy
    {
        public INetFwProfile CurrentProfile { get; } = new FwProfile();
    }

    public class FwProfile : INetFwProfile
    {
        public INetFwAuthorizedApplications AuthorizedApplications { get; } = new FwAuthorizedApplications();
        public void _VtblGap1_13() { }
    }

    public class FwAuthorizedApplications : INetFwAuthorizedApplications
    {
        readonly List<INetFwAuthorizedApplication> applications = Store.Read("app").Select(fields => (INetFwAuthorizedApplication)new FwAuthorizedApplication
        {
            Name = fields[1], ProcessImageFileName = fields[2], IpVersion = (NET_FW_IP_VERSION_)int.Parse(fields[3]),
            Scope = (NET_FW_SCOPE_)int.Parse(fields[4]), Enabled = bool.Parse(fields[5])
        }).ToList();

        public int Count => applications.Count;
        public void _VtblGap1_1() { }

        public void Add(INetFwAuthorizedApplication app)
        {
            applications.Add(app);
            Save();
        }

        // Windows paths: the image file name is matched in any letter case
        public void Remove(string imageFileName)
        {
            applications.RemoveAll(app => app.ProcessImageFileName.Equals(imageFileName, StringComparison.OrdinalIgnoreCase));
            Save();
        }

        public IEnumerator GetEnumerator() => applications.GetEnumerator();

        void Save()
        {
            Store.Write("app", applications.Select(app => new[] { app.Name, app.ProcessImageFileName, ((int)app.IpVersion).ToString(),
                ((int)app.Scope).ToString(), app.Enabled.ToString() }));
        }
    }

    // HNetCfg.FwAuthorizedApplication
    public class FwAuthorizedApplication : INetFwAuthorizedApplication
    {
        public string Name { get; set; }
        public string ProcessImageFileName { get; set; }
        public NET_FW_IP_VERSION_ IpVersion { get; set; }
        public NET_FW_SCOPE_ Scope { get; set; }
        public void _VtblGap1_2() { }
        public bool Enabled { get; set; }
    }
}
