// Stand-in for the Parse backend's storage: saved objects kept as plain text files in
// Application.persistentDataPath (parse_users.txt for users, parse_objects.txt for other objects),
// one object a line: "className<TAB>objectId<TAB>key=value<TAB>...", values typed by a prefix
// (s: string, i: int, f: file "name|url") and escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Parse
{
    /// <summary>
    /// The real Parse SDK sends saves and user lookups to the Parse server, while here they read
    /// and rewrite local text files.
    /// </summary>
    internal static class ParseStore
    {
        // Parse task continuations may save from other threads.
        static object Lock
        {
            get { return typeof(ParseStore); }
        }

        static string FilePath(string className)
        {
            string file = className == ParseUser.UserClassName ? "parse_users.txt" : "parse_objects.txt";
            return Path.Combine(Application.persistentDataPath, file);
        }

        /// <summary>Writes the object, as a new line or over its earlier line; gives it an id.</summary>
        public static void Save(ParseObject obj)
        {
            lock (Lock)
            {
                if (obj.ObjectId == null)
                {
                    // Here the id is made on the device at the first save, while in the real SDK
                    // the server assigns it.
                    obj.ObjectId = Guid.NewGuid().ToString("N").Substring(0, 10);
                }

                string path = FilePath(obj.ClassName);
                List<string> lines = new List<string>();
                if (File.Exists(path))
                {
                    lines.AddRange(File.ReadAllLines(path));
                }

                string line = Encode(obj);
                string prefix = Escape(obj.ClassName) + "\t" + Escape(obj.ObjectId) + "\t";
                int index = lines.FindIndex(l => l.StartsWith(prefix, StringComparison.Ordinal));
                if (index >= 0)
                {
                    lines[index] = line;
                }
                else
                {
                    lines.Add(line);
                }
                File.WriteAllLines(path, lines.ToArray());
            }
        }

        /// <summary>The saved user with this username, or null.</summary>
        public static ParseUser FindUser(string username)
        {
            // The real SDK finds a user with a query to the server, while this reads the local
            // users file line by line.
            lock (Lock)
            {
                string path = FilePath(ParseUser.UserClassName);
                if (!File.Exists(path))
                {
                    return null;
                }
                foreach (string line in File.ReadAllLines(path))
                {
                    ParseUser user = new ParseUser();
                    if (Decode(line, user) && username != null && username.Equals(user.GetValue("username")))
                    {
                        return user;
                    }
                }
                return null;
            }
        }

        // --- one object a line ---

        static string Encode(ParseObject obj)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Escape(obj.ClassName)).Append('\t').Append(Escape(obj.ObjectId));
            foreach (KeyValuePair<string, object> pair in obj.Values)
            {
                sb.Append('\t').Append(Escape(pair.Key)).Append('=').Append(Escape(EncodeValue(pair.Value)));
            }
            return sb.ToString();
        }

        static bool Decode(string line, ParseObject obj)
        {
            string[] parts = line.Split('\t');
            if (parts.Length < 2 || Unescape(parts[0]) != obj.ClassName)
            {
                return false;
            }
            obj.ObjectId = Unescape(parts[1]);
            for (int i = 2; i < parts.Length; i++)
            {
                int eq = parts[i].IndexOf('=');
                if (eq > 0)
                {
                    obj.Values[Unescape(parts[i].Substring(0, eq))] = DecodeValue(Unescape(parts[i].Substring(eq + 1)));
                }
            }
            return true;
        }

        static string EncodeValue(object value)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (value is int) return "i:" + ((int)value).ToString(inv);
            if (value is ParseFile)
            {
                ParseFile file = (ParseFile)value;
                return "f:" + file.Name + "|" + (file.Url == null ? "" : file.Url.AbsoluteUri);
            }
            return "s:" + value;
        }

        static object DecodeValue(string text)
        {
            string body = text.Length >= 2 ? text.Substring(2) : "";
            return text.StartsWith("i:") ? int.Parse(body, CultureInfo.InvariantCulture) : body;
        }

        // Keeps tabs, new lines and '=' out of a field.
        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    switch (s[i])
                    {
                        case 't': sb.Append('\t'); break;
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 'e': sb.Append('='); break;
                        default: sb.Append(s[i]); break;
                    }
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }
    }
}
