/*
 * XML model of a localizationData root that holds a list of localization elements. Loc turns that
 * list into a cached dictionary keyed by Key. Each Localization is identified by its Key for
 * equality and hashing. FullPath resolves FilePath against the application's base directory and
 * caches the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace EvmeNex.UIReader.Model
{
    [Serializable] 
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlType(AnonymousType=true)]
    [XmlRoot(ElementName="localizationData", IsNullable=false, Namespace="")]
    public class LocalizationData
    {
        [XmlElement(ElementName = "localization", Type = typeof (Localization))]
        public Localization[] Localizations { get; set; }

        private Dictionary<string, Localization> _loc;
        [XmlIgnore]
        public Dictionary<string,Localization> Loc
        {
            get
            {
                // Built once, on first access. It drops entries without a key or name and keeps
                // the first of any duplicate keys. For keys "en", "en", "", the result holds only
                // the first "en". Later changes to Localizations are not reflected.
                return _loc ??
                       (_loc =
                        Localizations.Where(x => x.IsValid()).GroupBy(x => x.Key).ToDictionary(gr => gr.Key,
                                                                                                       gr =>
                                                                                                       gr.First()));
            }
        }
    }

	[Serializable]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlType(AnonymousType=true)]
	public class Localization
	{
		[XmlAttribute("key")]
		public string Key { get; set; }

		[XmlAttribute("filePath")]
		public string FilePath { get; set; }

		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlAttribute("default")]
		public bool Default { get; set; }
	
		[XmlAttribute("needAmp")]
		public bool NeedAmp { get; set; }

		[XmlAttribute("statfiName")]
		public string StatFiName { get; set; }

	    private string _fullPath;

        [XmlIgnore]
        public string FullPath { get { return _fullPath ?? (_fullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,FilePath)); } }

		public bool IsValid()
		{
			return !String.IsNullOrEmpty(Key) && !String.IsNullOrEmpty(Name);
		}

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Only Key counts, compared ordinally, so entries sharing a key but differing in name are
		/// equal. This agrees with GetHashCode, where a null Key hashes to 0.
		/// </summary>
		protected bool Equals(Localization other)
		{
			return string.Equals(Key, other.Key);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			var other = obj as Localization;
			return other != null && Equals(other);
		}

		public override int GetHashCode()
		{
			return Key == null ? 0 : Key.GetHashCode();
		}
	}
}
