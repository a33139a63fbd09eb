// Stand-in for the Parse SDK's ParseFile: saving writes the bytes to a file in the device's data
// folder (Application.persistentDataPath) and gives it a file:// URL.
using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse
{
    public class ParseFile
    {
        internal string Name;
        byte[] data;
        Uri url;

        public ParseFile(string name, byte[] data)
        {
            Name = name;
            this.data = data;
        }

        public Uri Url
        {
            get { return url; }
        }

        public Task SaveAsync()
        {
            try
            {
                string path = Path.Combine(Application.persistentDataPath,
                    "parsefile_" + Guid.NewGuid().ToString("N").Substring(0, 10) + "_" + Name);
                File.WriteAllBytes(path, data);
                url = new Uri(Path.GetFullPath(path));
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }
    }
}
