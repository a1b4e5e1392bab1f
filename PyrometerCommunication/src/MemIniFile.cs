/*
 * Holds an INI file in memory as an ordered list of sections, each with an ordered list of
 * name/value keys, and writes it back out. The constructor only stores the path. ReadMemIniFile
 * first asks GetFileEncoding to choose UTF-8 or Encoding.Default by test-decoding the whole file,
 * and that call also sets loaded, which decides whether any lines are parsed. GetString, GetInt
 * and SetString match section and key names case-insensitively and act on the first match, while
 * Equals and CopyTo pair entries by position. Every Save overload writes through _save.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace PyrometerCommunication
{
    // ini-file handling
    public class MemIniFile
    {

        public String FileName;

        /// <summary>
        /// Set by GetFileEncoding; it stays false when the file cannot be read or decoded, and then
        /// ReadMemIniFile parses nothing.
        /// </summary>
        public bool loaded;

        /// <summary>
        /// Keeps the order in which sections were read or added; duplicate section names are
        /// allowed.
        /// </summary>
        public List<Section> Sections;

        public class Key
        {
            public string Name;
            public string Value;

            public Key(string Name, string Value)
            {
                this.Name = Name;
                this.Value = Value;
            }

            public override string ToString()
            {
                return this.Name + ":" + this.Value;
            }
        }

        public class Section
        {
            public string Name;
            public List<Key> Keys;

            public Section()
            {
                this.Keys = new List<Key>();
            }

            public void AddKey(string Name, string Value)
            {
                Key NewKey = new Key(Name, Value);
                this.Keys.Add(NewKey);
            }

            public override string ToString()
            {
                return "Section " + Name + " [" + this.Keys.Count + "]";
            }
        }

        /// <summary>
        /// Appends without checking for an existing section of the same name, so the lookups keep
        /// finding the earlier one.
        /// </summary>
        public void AddSection(string name)
        {
            Section s = new Section();
            s.Name = name;
            Sections.Add(s);
        }

        /// <summary>
        /// Reads nothing; ReadMemIniFile must be called to fill Sections.
        /// </summary>
        public MemIniFile(string filename)
        {
            loaded = false;
            Sections = new List<Section>();
            FileName = filename;
        }

        // get key-values from ini-file
        public void ReadMemIniFile()
        {
            string line;
            string SectionName;

            // Must run before the check below, because this call is what sets loaded; an
            // unreadable file leaves loaded false and Sections untouched.
            Encoding inputFileEncoding = GetFileEncoding(FileName);
            if (!loaded) return; // file not found

            // Sections are appended to, not cleared, so reading the same file twice doubles its
            // content.
            using (StreamReader sr = new StreamReader(this.FileName, inputFileEncoding))
            {
                while ((line = sr.ReadLine()) != null)
                {
                    // Lines under three characters are skipped, so a key saved as "a=" with an
                    // empty value is not read back.
                    if (line.Length >= 3)
                    {
                        //section?
                        if (line[0] == '[')
                        {
                            // The name runs from index 1 up to the first ']'; a line starting with
                            // '[' but holding no ']' is skipped.
                            if (line.IndexOf(']') < 0) continue;
                            SectionName = line.Substring(1, (line.IndexOf(']') - 1));
                            this.AddSection(SectionName);
                        }
                        else
                        {
                            // Key lines before the first section are dropped, and '=' must follow
                            // at least one character. The split is at the first '=' with no
                            // trimming, so "Port = COM3" gives name "Port " and value " COM3".
                            if (Sections.Count > 0)
                                if (line.IndexOf('=') > 0)
                                    Sections[Sections.Count - 1].AddKey(line.Substring(0, line.IndexOf('=')), line.Substring(line.IndexOf('=') + 1, line.Length - line.IndexOf('=') - 1));
                        }
                    }
                }
            }

            loaded = true;
        }

        /// <summary>
        /// copy complete ini to dest
        /// </summary>
        /// <param name="dest">the destination-ini</param>
        public void CopyTo(MemIniFile dest)
        {
            // Clearing first keeps dest.Sections[j] aligned with the section just added in this
            // loop.
            dest.FileName = this.FileName;
            dest.Sections.Clear();
            for (int j = 0; j < Sections.Count; j++)
            {
                dest.AddSection(this.Sections[j].Name);
                for (int k = 0; k < this.Sections[j].Keys.Count; k++)
                    dest.Sections[j].AddKey(this.Sections[j].Keys[k].Name, this.Sections[j].Keys[k].Value);
            }
        }

        /// <summary>
        /// compare this ini to dest: section- and keyname
        /// (Values may be empty in dest)
        /// </summary>
        /// <param name="dest">the destination-ini</param>
        /// <returns>true, if names are identical</returns>
        public bool Equals(MemIniFile dest)
        {
            // A dest with a different section count, or fewer keys in a section, returns false.
            bool result = (this.Sections.Count == dest.Sections.Count);
            if (!result) return false;

            for (int j = 0; j < this.Sections.Count; j++)
            {
                // Names are compared case-sensitively here, unlike in GetString; a mismatch keeps
                // the loop going, but the result stays false.
                if (dest.Sections[j].Name != this.Sections[j].Name)
                    result = false;
                if (dest.Sections[j].Keys.Count < this.Sections[j].Keys.Count)
                    return false;

                for (int k = 0; k < this.Sections[j].Keys.Count; k++)
                {
                    if (dest.Sections[j].Keys[k].Name != this.Sections[j].Keys[k].Name)
                        result = false;

                    // An empty value in dest matches any value: this k=1 against dest k= counts as
                    // equal, against dest k=2 it does not. Extra trailing keys in dest are never
                    // checked.
                    if (dest.Sections[j].Keys[k].Value != string.Empty && dest.Sections[j].Keys[k].Value != this.Sections[j].Keys[k].Value)
                        result = false;
                }
            }

            return result;
        }

        public void Save()
        {
            _save(this, this.FileName);
        }

        public void Save(string FileName)
        {
            _save(this, FileName);
        }

        /// <summary>
        /// Writes the given instance to its own FileName; the contents of this instance are not
        /// written.
        /// </summary>
        public void Save(MemIniFile MemIniFile)
        {
            _save(MemIniFile, MemIniFile.FileName);
        }

        public void Save(MemIniFile MemIniFile, string FileName)
        {
            _save(MemIniFile, FileName);
        }

        public string GetString(MemIniFile MemIni, string strSection, string strKey, string strDefault)
        {
            // When several sections share the name, each is searched in turn until one holds the
            // key.
            for (int j = 0; j < MemIni.Sections.Count; j++)
            {
                if (MemIni.Sections[j].Name.ToUpper() == strSection.ToUpper())
                {
                    for (int k = 0; k < MemIni.Sections[j].Keys.Count; k++)
                    {
                        if (MemIni.Sections[j].Keys[k].Name.ToUpper() == strKey.ToUpper())
                        {
                            return MemIni.Sections[j].Keys[k].Value;
                        }
                    }
                }
            }
            return strDefault;
        }


        public string GetString(string strSection, string strKey, string strDefault)
        {
            for (int j = 0; j < Sections.Count; j++)
            {
                if (Sections[j].Name.ToUpper() == strSection.ToUpper())
                {
                    for (int k = 0; k < Sections[j].Keys.Count; k++)
                    {
                        if (Sections[j].Keys[k].Name.ToUpper() == strKey.ToUpper())
                        {
                            return Sections[j].Keys[k].Value;
                        }
                    }
                }
            }
            return strDefault;
        }


        public int GetInt(string strSection, string strKey, int intDefault)
        {
            for (int j = 0; j < Sections.Count; j++)
            {
                if (Sections[j].Name.ToUpper() == strSection.ToUpper())
                {
                    for (int k = 0; k < Sections[j].Keys.Count; k++)
                    {
                        if (Sections[j].Keys[k].Name.ToUpper() == strKey.ToUpper())
                        {
                            // Convert.ToInt32 parses with the current culture. A value that fails
                            // to parse or overflows Int32 returns intDefault at once, without
                            // looking at later duplicate keys.
                            try
                            {
                                return (System.Convert.ToInt32(Sections[j].Keys[k].Value));
                            }
                            catch (Exception)
                            {
                                return intDefault;
                            }
                        }
                    }
                }
            }
            return intDefault;
        }


        /// <summary>
        /// Only updates an existing key; when the section or key is missing it adds nothing and
        /// returns false.
        /// </summary>
        public bool SetString(MemIniFile MemIni, string strSection, string strKey, string strValue)
        {
            for (int j = 0; j < MemIni.Sections.Count; j++)
            {
                if (MemIni.Sections[j].Name.ToUpper() == strSection.ToUpper())
                {
                    for (int k = 0; k < MemIni.Sections[j].Keys.Count; k++)
                    {
                        if (MemIni.Sections[j].Keys[k].Name.ToUpper() == strKey.ToUpper())
                        {
                            MemIni.Sections[j].Keys[k].Value = strValue;
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        public bool SetString(string strSection, string strKey, string strValue)
        {
            for (int j = 0; j < Sections.Count; j++)
            {
                if (Sections[j].Name.ToUpper() == strSection.ToUpper())
                {
                    for (int k = 0; k < Sections[j].Keys.Count; k++)
                    {
                        if (Sections[j].Keys[k].Name.ToUpper() == strKey.ToUpper())
                        {
                            Sections[j].Keys[k].Value = strValue;
                            return true;
                        }
                    }
                    // The key is added to the first section with a matching name, even if a later
                    // section of the same name holds it.
                    Sections[j].AddKey(strKey, strValue);

                    return true;
                }
            }

            // This path stores the value but returns false, so false here means a new section had
            // to be created.
            AddSection(strSection);
            Sections[Sections.Count - 1].AddKey(strKey, strValue);
            return false;
        }


        private void _save(MemIniFile src, string fn)
        {
            // Overwrites the file. Encoding.UTF8 makes StreamWriter write a byte order mark.
            // Sections are separated by a blank line, with none before the first.
            using (StreamWriter outputFile = new StreamWriter(fn, false, Encoding.UTF8))
            {
                for (int j = 0; j < src.Sections.Count; j++)
                {
                    if (j > 0) outputFile.WriteLine("");
                    outputFile.WriteLine("[" + src.Sections[j].Name + "]");
                    for (int k = 0; k < src.Sections[j].Keys.Count; k++)
                        outputFile.WriteLine(src.Sections[j].Keys[k].Name + "=" + src.Sections[j].Keys[k].Value);
                }
            }
        }


        /// <summary>
        /// Decodes the whole file strictly as UTF-8 and falls back to Encoding.Default. If both
        /// reject the bytes, it prints a message and returns an empty string, because GetChars
        /// throws before anything is appended. Errors from reading the file are not caught.
        /// </summary>
        private static string GetFileTextFromUtf8WithoutBomOrAnsiEncoding(string inputFileName)
        {
            var sb = new StringBuilder();

            byte[] buffer = File.ReadAllBytes(inputFileName);

            var decoder = Encoding.UTF8.GetDecoder();
            // The exception fallback turns any invalid byte sequence into a
            // DecoderFallbackException instead of a replacement character, and that exception is
            // what moves the code on to the next encoding.
            decoder.Fallback = new DecoderExceptionFallback();

            try
            {
                var chars = new char[decoder.GetCharCount(buffer, 0, buffer.Length, true)];
                decoder.GetChars(buffer, 0, buffer.Length, chars, 0);
                Array.ForEach(chars, c => sb.Append(c));
            }
            catch (DecoderFallbackException)
            {
                var decoder2 = Encoding.Default.GetDecoder();
                decoder2.Fallback = new DecoderExceptionFallback();

                try
                {
                    var chars = new char[decoder2.GetCharCount(buffer, 0, buffer.Length, true)];
                    decoder2.GetChars(buffer, 0, buffer.Length, chars, 0);
                    Array.ForEach(chars, c => sb.Append(c));
                }
                catch (DecoderFallbackException)
                {
                    Console.WriteLine("ERROR: UNKNOWN ENCODING!");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// try to read inifile and detect format (UTF.. or ANSI))
        /// </summary>
        /// <param name="inputFileName">filename of inifile</param>
        private Encoding GetFileEncoding(string inputFileName)
        {
            // If the read below fails, this stays false and Encoding.Default is still returned.
            loaded = false;

            StringBuilder builder = new StringBuilder();

            byte[] buffer;
            try
            {
                buffer = File.ReadAllBytes(inputFileName);
            }
            catch (Exception )
            {
                return Encoding.Default;
            }
           
            Decoder decoder = Encoding.UTF8.GetDecoder();
            decoder.Fallback = new DecoderExceptionFallback();

            try
            {
                // Success here means every byte is valid UTF-8. An empty file also passes, so it
                // is loaded with no sections.
                char[] chars = new char[decoder.GetCharCount(buffer, 0, buffer.Length, true)];
                decoder.GetChars(buffer, 0, buffer.Length, chars, 0);
                Array.ForEach(chars, (char c) => { builder.Append(c); });
                loaded = true;
                return Encoding.UTF8;
            }
            catch (DecoderFallbackException)
            {
                Decoder decoder2 = Encoding.Default.GetDecoder();
                decoder2.Fallback = new DecoderExceptionFallback();
                try
                {
                    char[] chars = new char[decoder2.GetCharCount(buffer, 0, buffer.Length, true)];
                    decoder2.GetChars(buffer, 0, buffer.Length, chars, 0);
                    Array.ForEach(chars, (char c) => { builder.Append(c); });
                    loaded = true;
                    return Encoding.Default;
                }
                catch (DecoderFallbackException)
                {
                    // Both decoders failed, so loaded stays false and ReadMemIniFile skips the
                    // file.
                    return Encoding.Default;
                }
            }
        }


    }
}
