// Stand-in for the online data service plugin, which is not rebuilt here: an object keeps its
// fields in memory, and saving it adds it to an in-memory list instead of sending it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse
{
    public class ParseObject
    {
        // Every object saved so far, oldest first.
        public static readonly List<ParseObject> saved = new List<ParseObject>();

        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public ParseObject(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; private set; }

        public object this[string key]
        {
            get { return fields[key]; }
            set { fields[key] = value; }
        }

        public Task SaveAsync()
        {
            if (!saved.Contains(this))
                saved.Add(this);
            string text = string.Join(", ", fields.Select(f => f.Key + "=" + f.Value));
            Debug.Log("data save: " + ClassName + " {" + text + "} (kept in memory)");
            return Task.CompletedTask;
        }
    }
}
