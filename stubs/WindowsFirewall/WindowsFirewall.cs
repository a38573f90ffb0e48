// Stand-in for the Windows firewall's COM objects, used where their lookup finds no class (off Windows):
// the rules API (HNetCfg.FwPolicy2, HNetCfg.FWRule). It filters no traffic: it only keeps the rules
// in a plain text file, one a line, so that what one run adds the next run sees.
// The file is the one NETFW_STANDIN_FILE names, or else netfw-standin.txt in the system temp folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetFwTypeLib;

namespace WindowsFirewall
{
    // The store file: each line is a kind ("rule") and its fields, separated by tabs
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
    }

    public class FwRules : INetFwRules
    {
        readonly List<INetFwRule> rules = Store.Read("rule").Select(fields => (INetFwRule)new FwRule
        {
            Name = fields[1], Description = fields[2], ApplicationName = fields[3], InterfaceTypes = fields[4],
            Enabled = bool.Parse(fields[5]), Action = (NET_FW_ACTION_)int.Parse(fields[6])
        }).ToList();

        public int Count => rules.Count;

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
        public bool Enabled { get; set; }
        public NET_FW_ACTION_ Action { get; set; }
    }
}
