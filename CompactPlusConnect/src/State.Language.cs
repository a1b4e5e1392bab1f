using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PyrometerCommunication;

namespace CompactPlusConnect
{
    /// <summary>
    /// Language files: languages\&lt;language&gt;.lng beside the program, INI text read through
    /// MemIniFile. A form's section is its full type name; a control's key is the name of the
    /// form's field that holds it (nested user controls: "field.innerField"), the form's own
    /// caption is "$this". Enum names are "&lt;EnumType&gt;_&lt;member&gt;" in the section the caller
    /// names. Line breaks are written as \n. Controls whose Tag is "-1" are not translated.
    /// </summary>
    public partial class State
    {
        public const string LanguageFolderName = "languages";
        public const string LanguageFileExtension = ".lng";
        private const string DefaultLanguage = "English";
        private const string NotTranslatedTag = "-1";

        private static List<string> supportedLanguages;

        public static string LanguageFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LanguageFolderName); }
        }

        /// <summary>The names of the language files found in the language folder.</summary>
        public static List<string> SupportedLanguages
        {
            get
            {
                if (supportedLanguages == null)
                {
                    supportedLanguages = Directory.Exists(LanguageFolder)
                        ? Directory.GetFiles(LanguageFolder, "*" + LanguageFileExtension)
                            .Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.OrdinalIgnoreCase).ToList()
                        : new List<string>();
                }
                return supportedLanguages;
            }
        }

        /// <summary>
        /// Makes the named language (a name of SupportedLanguages, or a file path) the active one.
        /// </summary>
        public void ReadLanguageFile(string language)
        {
            string fileName = File.Exists(language) ? language : Path.Combine(LanguageFolder, language + LanguageFileExtension);
            var ini = new MemIniFile(fileName);
            ini.ReadMemIniFile();

            var general = new Dictionary<string, string>();
            var all = new Dictionary<string, string>();
            foreach (MemIniFile.Section section in ini.Sections)
            {
                foreach (MemIniFile.Key key in section.Keys)
                {
                    key.Value = Unescape(key.Value);
                    if (!all.ContainsKey(key.Name))
                        all.Add(key.Name, key.Value);
                    if (section.Name.Equals("CompactPlusConnect.General", StringComparison.OrdinalIgnoreCase) && !general.ContainsKey(key.Name))
                        general.Add(key.Name, key.Value);
                }
            }
            LanguageIni = ini;
            GenStrings = general;
            strings = all;
        }

        public string LocalizedString(string section, string key, string defaultValue)
        {
            return LanguageIni.GetString(section, key, defaultValue);
        }

        public static string GetValue(Dictionary<string, string> dictionary, string key, string defaultValue)
        {
            string value;
            return dictionary.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Sets the texts of the control's fields (and its own caption) from its section of the
        /// active language file; texts the file does not hold stay as they are.
        /// </summary>
        public void ApplyLanguage(Control control, string section)
        {
            foreach (LocalizableText text in GetLocalizableTexts(control))
            {
                string translated = LanguageIni.GetString(section, text.Key, null);
                if (translated != null)
                    text.Set(translated);
            }
        }

        /// <summary>
        /// Writes the current texts of the control's fields into its section of the language file
        /// (the file is read first, so other sections stay).
        /// </summary>
        public static void SaveControlsToLanguageFile(Control control, string section, string fileName)
        {
            var ini = new MemIniFile(fileName);
            ini.ReadMemIniFile();
            foreach (LocalizableText text in GetLocalizableTexts(control))
            {
                ini.SetString(section, text.Key, Escape(text.Get()));
            }
            ini.Save();
        }

        /// <summary>
        /// Writes every member of the enum as "&lt;EnumType&gt;_&lt;member&gt;" into the section, with
        /// the active language's text (or the member name).
        /// </summary>
        public static void WriteLanguageEnumToSection<T>(string fileName, string section)
        {
            var ini = new MemIniFile(fileName);
            ini.ReadMemIniFile();
            foreach (string name in Enum.GetNames(typeof(T)))
            {
                string key = typeof(T).Name + "_" + name;
                ini.SetString(section, key, Escape(Get().LanguageIni.GetString(section, key, name)));
            }
            ini.Save();
        }

        /// <summary>
        /// The translated names of the enum's members in declaration order, without the members
        /// given in exclude.
        /// </summary>
        public string[] GetItemNames<T>(string section, T[] exclude)
        {
            var names = new List<string>();
            var values = new List<T>();
            foreach (string name in Enum.GetNames(typeof(T)))
            {
                T value = (T)Enum.Parse(typeof(T), name);
                // A second name of the same value (an alias) gives no second item.
                if ((exclude != null && exclude.Contains(value)) || values.Contains(value))
                    continue;
                values.Add(value);
                names.Add(LanguageIni.GetString(section, typeof(T).Name + "_" + name, name));
            }
            return names.ToArray();
        }

        /// <summary>
        /// Fills the combo box with the translated enum names; the item index is the member's
        /// position among the members not excluded.
        /// </summary>
        public void FillComboBox<T>(ComboBox comboBox, string section, params T[] exclude)
        {
            comboBox.Items.Clear();
            comboBox.Items.AddRange(GetItemNames(section, exclude));
        }

        /// <summary>All menu items of the strip and its submenus by name, except those tagged "-1".</summary>
        public static void GetToolStripMenuItems(Dictionary<string, ToolStripMenuItem> items, ToolStrip toolStrip)
        {
            AddToolStripMenuItems(items, toolStrip.Items);
        }

        private static void AddToolStripMenuItems(Dictionary<string, ToolStripMenuItem> items, ToolStripItemCollection collection)
        {
            foreach (ToolStripItem item in collection)
            {
                var menuItem = item as ToolStripMenuItem;
                if (menuItem == null)
                    continue;
                if (!string.IsNullOrEmpty(menuItem.Name) && !IsNotTranslated(menuItem.Tag))
                    items[menuItem.Name] = menuItem;
                AddToolStripMenuItems(items, menuItem.DropDownItems);
            }
        }

        // ------------------------------------------------------------ texts of a form

        private class LocalizableText
        {
            public string Key;
            public Func<string> Get;
            public Action<string> Set;
        }

        private static List<LocalizableText> GetLocalizableTexts(Control control)
        {
            var texts = new List<LocalizableText>();
            if (control is Form && !IsNotTranslated(control.Tag) && !string.IsNullOrEmpty(control.Text))
                texts.Add(new LocalizableText { Key = "$this", Get = () => control.Text, Set = t => control.Text = t });
            CollectFieldTexts(control, string.Empty, texts, new HashSet<object> { control });
            return texts;
        }

        private static void CollectFieldTexts(object owner, string prefix, List<LocalizableText> texts, HashSet<object> visited)
        {
            for (Type type = owner.GetType(); type != null && type.Assembly == typeof(State).Assembly; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(owner);
                    if (!(value is Control || value is ToolStripItem) || !visited.Add(value))
                        continue;
                    string key = prefix + field.Name;
                    if (value is ToolStripItem item)
                    {
                        if (!(item is ToolStripControlHost) && !IsNotTranslated(item.Tag) && !string.IsNullOrEmpty(item.Text))
                            texts.Add(new LocalizableText { Key = key, Get = () => item.Text, Set = t => item.Text = t });
                    }
                    else if (value is UnitLabel unitLabel)
                    {
                        if (!IsNotTranslated(unitLabel.Tag) && !string.IsNullOrEmpty(unitLabel.InternalText))
                            texts.Add(new LocalizableText { Key = key, Get = () => unitLabel.InternalText, Set = t => unitLabel.InternalText = t });
                    }
                    else if (value is UserControl userControl && userControl.GetType().Assembly == typeof(State).Assembly)
                    {
                        CollectFieldTexts(userControl, key + ".", texts, visited);
                    }
                    else if (value is Control child && !(child is Form) && HasCaption(child))
                    {
                        texts.Add(new LocalizableText { Key = key, Get = () => child.Text, Set = t => child.Text = t });
                    }
                }
            }
        }

        /// <summary>Controls whose Text is a caption, not a value the user enters or picks.</summary>
        private static bool HasCaption(Control control)
        {
            if (control is TextBoxBase || control is ListControl || control is UpDownBase || control is DateTimePicker)
                return false;
            return !IsNotTranslated(control.Tag) && !string.IsNullOrEmpty(control.Text);
        }

        private static bool IsNotTranslated(object tag)
        {
            return tag is string s && s == NotTranslatedTag;
        }

        internal static string Escape(string text)
        {
            return text == null ? null : text.Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        private static string Unescape(string text)
        {
            return text == null ? null : text.Replace("\\n", "\n");
        }
    }
}
