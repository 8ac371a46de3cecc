// Stand-in for the DotRas library (Windows Remote Access Service): the phone book. It keeps its
// entries in a text file at GetPhoneBookPath (the environment variable DOTRAS_PHONEBOOK, when
// set, names that file instead, so tests and runs can isolate it). Open() loads the file;
// Entries.Add and Entries.RemoveAt write it back at once.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;

namespace DotRas
{
    /// <summary>A phone book: a file of named dial entries.</summary>
    public class RasPhoneBook : Component
    {
        /// <summary>When set and not empty, the phone book file used for every phone book type.</summary>
        public const string PathVariable = "DOTRAS_PHONEBOOK";

        private readonly RasEntryCollection m_entries;

        public RasPhoneBook()
        {
            m_entries = new RasEntryCollection(this);
        }

        public RasPhoneBook(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        /// <summary>The file this phone book was opened from, or null before Open.</summary>
        internal string Path { get; private set; }

        public RasEntryCollection Entries
        {
            get { return m_entries; }
        }

        /// <summary>
        /// The phone book file for <paramref name="phoneBookType"/>: rasphone.pbk under the
        /// common (all users) application data folder, unless DOTRAS_PHONEBOOK is set.
        /// </summary>
        public static string GetPhoneBookPath(RasPhoneBookType phoneBookType)
        {
            string overridePath = Environment.GetEnvironmentVariable(PathVariable);
            if (!string.IsNullOrEmpty(overridePath))
            {
                return System.IO.Path.GetFullPath(overridePath);
            }

            string root = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            if (string.IsNullOrEmpty(root))
            {
                root = System.IO.Path.GetTempPath();
            }
            return System.IO.Path.Combine(root, "Microsoft", "Network", "Connections", "Pbk", "rasphone.pbk");
        }

        /// <summary>
        /// Opens the all-users phone book and loads its entries. A missing file is an empty phone
        /// book; a file that cannot be read as a phone book throws (FormatException or an I/O error).
        /// </summary>
        public void Open()
        {
            string path = GetPhoneBookPath(RasPhoneBookType.AllUsers);
            List<RasEntry> loaded = Load(path);
            Path = path;
            m_entries.Replace(loaded);
        }

        // ---- file format -------------------------------------------------------------------
        // [entry name]
        // key=value
        // ...
        // Blank lines and lines starting with ';' are ignored.

        internal static void CheckEntryName(string name)
        {
            if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
            {
                throw new ArgumentException("The entry name is empty.", "name");
            }
            if (name.IndexOfAny(new[] { '[', ']', '\r', '\n' }) >= 0)
            {
                throw new ArgumentException("The entry name '" + name + "' contains a character that is not allowed.", "name");
            }
        }

        /// <summary>Reads the entries of the phone book file at <paramref name="path"/>.</summary>
        internal static List<RasEntry> Load(string path)
        {
            List<RasEntry> entries = new List<RasEntry>();
            if (!File.Exists(path))
            {
                return entries;
            }

            RasEntry current = null;
            bool hasId = false;
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].Trim();
                if (line.Length == 0 || line[0] == ';')
                {
                    continue;
                }
                if (line[0] == '[')
                {
                    if (line[line.Length - 1] != ']' || line.Length < 3)
                    {
                        throw Bad(path, n, "malformed entry header");
                    }
                    Finish(path, current, hasId, entries);
                    current = new RasEntry(line.Substring(1, line.Length - 2));
                    hasId = false;
                    continue;
                }

                int eq = line.IndexOf('=');
                if (eq <= 0 || current == null)
                {
                    throw Bad(path, n, "expected key=value inside an entry");
                }
                string key = line.Substring(0, eq).Trim();
                string value = line.Substring(eq + 1).Trim();
                try
                {
                    switch (key)
                    {
                        case "Id": current.Id = new Guid(value); hasId = true; break;
                        case "PhoneNumber": current.PhoneNumber = value; break;
                        case "Device":
                            {
                                string[] parts = value.Split(new[] { '|' }, 2);
                                RasDeviceType type = (RasDeviceType)Enum.Parse(typeof(RasDeviceType), parts[0]);
                                current.Device = new RasDevice(parts.Length > 1 ? parts[1] : "", type);
                                break;
                            }
                        case "VpnStrategy": current.VpnStrategy = (RasVpnStrategy)Enum.Parse(typeof(RasVpnStrategy), value); break;
                        case "EntryType": current.EntryType = (RasEntryType)Enum.Parse(typeof(RasEntryType), value); break;
                        case "Options": current.Options = (RasEntryOptions)Enum.Parse(typeof(RasEntryOptions), value); break;
                        case "FramingProtocol": current.FramingProtocol = (RasFramingProtocol)Enum.Parse(typeof(RasFramingProtocol), value); break;
                        case "NetworkProtocols": current.NetworkProtocols = (RasNetworkProtocols)Enum.Parse(typeof(RasNetworkProtocols), value); break;
                        case "EncryptionType": current.EncryptionType = (RasEncryptionType)Enum.Parse(typeof(RasEncryptionType), value); break;
                        case "RedialCount": current.RedialCount = int.Parse(value, CultureInfo.InvariantCulture); break;
                        default: break; // unknown keys are ignored
                    }
                }
                catch (Exception ex)
                {
                    if (ex is FormatException || ex is ArgumentException || ex is OverflowException)
                    {
                        throw Bad(path, n, "bad value for " + key + ": " + ex.Message);
                    }
                    throw;
                }
            }
            Finish(path, current, hasId, entries);
            return entries;
        }

        private static void Finish(string path, RasEntry entry, bool hasId, List<RasEntry> entries)
        {
            if (entry == null)
            {
                return;
            }
            if (!hasId)
            {
                throw new FormatException("The phone book '" + path + "' is damaged: entry '" + entry.Name + "' has no Id.");
            }
            entries.Add(entry);
        }

        private static FormatException Bad(string path, int lineIndex, string what)
        {
            return new FormatException(string.Format(CultureInfo.InvariantCulture,
                "The phone book '{0}' is damaged at line {1}: {2}.", path, lineIndex + 1, what));
        }

        /// <summary>Writes <paramref name="entries"/> to the file this phone book was opened from.</summary>
        internal void Save(IList<RasEntry> entries)
        {
            if (Path == null)
            {
                throw new InvalidOperationException("The phone book has not been opened.");
            }

            StringBuilder text = new StringBuilder();
            foreach (RasEntry entry in entries)
            {
                text.Append('[').Append(entry.Name).Append("]\n");
                Line(text, "Id", entry.Id.ToString("D"));
                Line(text, "PhoneNumber", entry.PhoneNumber ?? "");
                if (entry.Device != null)
                {
                    Line(text, "Device", entry.Device.DeviceType + "|" + entry.Device.Name);
                }
                Line(text, "VpnStrategy", entry.VpnStrategy.ToString());
                Line(text, "EntryType", entry.EntryType.ToString());
                Line(text, "Options", entry.Options.ToString());
                Line(text, "FramingProtocol", entry.FramingProtocol.ToString());
                Line(text, "NetworkProtocols", entry.NetworkProtocols.ToString());
                Line(text, "EncryptionType", entry.EncryptionType.ToString());
                Line(text, "RedialCount", entry.RedialCount.ToString(CultureInfo.InvariantCulture));
                text.Append('\n');
            }

            string directory = System.IO.Path.GetDirectoryName(Path);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            File.WriteAllText(Path, text.ToString(), new UTF8Encoding(false));
        }

        private static void Line(StringBuilder text, string key, string value)
        {
            if (value.IndexOfAny(new[] { '\r', '\n' }) >= 0)
            {
                throw new ArgumentException("The value of " + key + " contains a line break.");
            }
            text.Append(key).Append('=').Append(value).Append('\n');
        }
    }

    /// <summary>
    /// The entries of a phone book. Adding or removing an entry saves the phone book file; the
    /// collection is unchanged when that save fails.
    /// </summary>
    public sealed class RasEntryCollection
    {
        private readonly RasPhoneBook m_owner;
        private List<RasEntry> m_items = new List<RasEntry>();

        internal RasEntryCollection(RasPhoneBook owner)
        {
            m_owner = owner;
        }

        public int Count
        {
            get { return m_items.Count; }
        }

        public RasEntry this[int index]
        {
            get { return m_items[index]; }
        }

        /// <summary>Adds the entry and saves. A second entry with the same name (ignoring case) is refused.</summary>
        public void Add(RasEntry item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            RasPhoneBook.CheckEntryName(item.Name);
            foreach (RasEntry existing in m_items)
            {
                if (string.Equals(existing.Name, item.Name, StringComparison.OrdinalIgnoreCase))
                {
                    throw new ArgumentException("The phone book already has an entry named '" + item.Name + "'.", "item");
                }
            }
            List<RasEntry> updated = new List<RasEntry>(m_items);
            updated.Add(item);
            m_owner.Save(updated);
            m_items = updated;
        }

        /// <summary>Removes the entry at <paramref name="index"/> and saves.</summary>
        public void RemoveAt(int index)
        {
            if (index < 0 || index >= m_items.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            List<RasEntry> updated = new List<RasEntry>(m_items);
            updated.RemoveAt(index);
            m_owner.Save(updated);
            m_items = updated;
        }

        internal void Replace(List<RasEntry> entries)
        {
            m_items = entries;
        }
    }
}
