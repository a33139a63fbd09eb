// Stand-in for the Parse backend's storage: saved objects kept as plain text files in
// Application.persistentDataPath (parse_users.txt for users, parse_objects.txt for other objects),
// one object a line: "className<TAB>objectId<TAB>key=value<TAB>...", values typed by a prefix
// (s: string, i: int, l: long, d: double, b: bool, f: file "name|url", n: null) and escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Parse
{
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
            return FindUser(o => username != null && username.Equals(o.GetValue("username")));
        }

        /// <summary>The saved user with this object id, or null.</summary>
        public static ParseUser FindUserById(string objectId)
        {
            return FindUser(o => o.ObjectId == objectId);
        }

        static ParseUser FindUser(Predicate<ParseObject> match)
        {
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
                    if (Decode(line, user) && match(user))
                    {
                        return user;
                    }
                }
                return null;
            }
        }

        // --- the current user's session (the id of the logged-in user, kept across launches) ---

        static string SessionPath
        {
            get { return Path.Combine(Application.persistentDataPath, "parse_session.txt"); }
        }

        public static string LoadSession()
        {
            lock (Lock)
            {
                return File.Exists(SessionPath) ? File.ReadAllText(SessionPath).Trim() : "";
            }
        }

        public static void SaveSession(string objectId)
        {
            lock (Lock)
            {
                if (objectId == null)
                {
                    File.Delete(SessionPath);
                }
                else
                {
                    File.WriteAllText(SessionPath, objectId);
                }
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
            if (value == null) return "n:";
            if (value is string) return "s:" + value;
            if (value is int) return "i:" + ((int)value).ToString(inv);
            if (value is long) return "l:" + ((long)value).ToString(inv);
            if (value is float) return "d:" + ((double)(float)value).ToString("R", inv);
            if (value is double) return "d:" + ((double)value).ToString("R", inv);
            if (value is bool) return "b:" + ((bool)value ? "true" : "false");
            if (value is ParseFile)
            {
                ParseFile file = (ParseFile)value;
                return "f:" + file.Name + "|" + (file.Url == null ? "" : file.Url.AbsoluteUri);
            }
            return "s:" + value;
        }

        static object DecodeValue(string text)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            string body = text.Length >= 2 ? text.Substring(2) : "";
            switch (text.Length >= 2 ? text.Substring(0, 2) : "")
            {
                case "n:": return null;
                case "i:": return int.Parse(body, inv);
                case "l:": return long.Parse(body, inv);
                case "d:": return double.Parse(body, inv);
                case "b:": return body == "true";
                case "f:":
                    int bar = body.LastIndexOf('|');
                    string url = body.Substring(bar + 1);
                    return new ParseFile(body.Substring(0, bar), url.Length == 0 ? null : new Uri(url));
                default: return body;
            }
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
