using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace LANNONOR.Config
{
    /// <summary>
    /// Keeps the public fields of a derived class in a named section of an XML config file:
    /// &lt;configuration&gt;&lt;section name="..."&gt;&lt;add key="field" value="..."/&gt;...
    /// A relative file name lies in the user's (or, with perUser false, all users') application
    /// data folder, under LANNONOR. Without a file name or section nothing is read or written.
    /// </summary>
    public class LANNONORConfig
    {
        readonly bool _perUser;
        string _fileName;
        string _section;

        public LANNONORConfig(bool perUser)
        {
            _perUser = perUser;
        }

        public void SetConfigurationFileName(string fileName)
        {
            _fileName = fileName;
        }

        public void SetConfigurationSection(string section)
        {
            _section = section;
        }

        /// <summary>
        /// Sets each field found in the section; a missing file, section or key leaves the field
        /// as it is.
        /// </summary>
        public void ReadKeysFromConfig()
        {
            if (string.IsNullOrEmpty(_fileName) || string.IsNullOrEmpty(_section) || !File.Exists(FilePath))
                return;
            XElement section = FindSection(XDocument.Load(FilePath));
            if (section == null)
                return;
            foreach (FieldInfo field in Fields)
            {
                XElement key = section.Elements("add").FirstOrDefault(e => (string)e.Attribute("key") == field.Name);
                if (key != null)
                    field.SetValue(this, FromText((string)key.Attribute("value"), field.FieldType));
            }
        }

        /// <summary>
        /// Replaces the section with the current field values; other sections stay.
        /// </summary>
        public void WriteKeysToConfig()
        {
            if (string.IsNullOrEmpty(_fileName) || string.IsNullOrEmpty(_section))
                return;
            XDocument doc = File.Exists(FilePath) ? XDocument.Load(FilePath) : new XDocument(new XElement("configuration"));
            FindSection(doc)?.Remove();
            doc.Root.Add(new XElement("section", new XAttribute("name", _section),
                Fields.Select(f => new XElement("add", new XAttribute("key", f.Name), new XAttribute("value", ToText(f.GetValue(this)))))));
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            doc.Save(FilePath);
        }

        string FilePath => Path.GetFullPath(Path.Combine(Environment.GetFolderPath(_perUser ?
            Environment.SpecialFolder.ApplicationData : Environment.SpecialFolder.CommonApplicationData), "LANNONOR", _fileName));

        IEnumerable<FieldInfo> Fields => GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);

        XElement FindSection(XDocument doc) => doc.Root.Elements("section").FirstOrDefault(e => (string)e.Attribute("name") == _section);

        static string ToText(object value)
        {
            if (value is DateTime dateTime)
                return dateTime.ToString("o", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
        }

        static object FromText(string text, Type type)
        {
            if (type == typeof(DateTime))
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }
    }
}
