/*
 * Stores per-menu advanced option settings as JSON in the app data folder. Instance creates a
 * single shared object on first access and replaces it with the file's contents when the file
 * reads and deserializes without error. A missing, empty or unreadable file leaves an empty
 * instance. Menus are kept in a dictionary keyed by menu id and exposed as an array through
 * MenuList, which the JSON reads and writes. Save overwrites the file with the whole object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace EvmeNex.UIReader.Model
{
    public class AdvancedOptionsData
    {
        private const string FILENAME_JSON_ADVOPTS = "AdvancedOptions.json";

        static readonly string FileName = Path.Combine(StatPlusApp.AppDataDir, FILENAME_JSON_ADVOPTS);

        private string _version;
        private static AdvancedOptionsData instance;

        private Dictionary<int, AdvancedOptionsMenu> menuDictionary;

        private AdvancedOptionsData()
        {
            menuDictionary = new Dictionary<int, AdvancedOptionsMenu>();
        }

        public string Version
        {
            get { return _version; }
            set
            {
                // Setting a different version discards every stored menu, so menus from another
                // version are dropped.
                if (_version != value) //reset the data.
                    menuDictionary = new Dictionary<int, AdvancedOptionsMenu>();

                _version = value;
            }
        }

        public static AdvancedOptionsData Instance
        {
            get
            {
                // Built only on first access; later calls return the same object.
                if (instance == null)
                {
                    instance = new AdvancedOptionsData();
					string jsonStr = LoadJsonStr(FileName);

					if(!string.IsNullOrEmpty(jsonStr))
					{
						try
						{
							// On a deserialization error, the error is written to the console and
							// the empty instance is kept.
							instance = JsonConvert.DeserializeObject<AdvancedOptionsData>(jsonStr);
						}
						catch (Exception ex)
						{
							Console.WriteLine(ex);
						}
					}
                }

                return instance;
            }
        }

        public AdvancedOptionsMenu[] MenuList
        {
            get
            {
                return menuDictionary.Values.ToArray();
            }

            set
            {
                // Replaces all menus. Two entries with the same Id make Dictionary.Add throw an
                // ArgumentException.
                menuDictionary = new Dictionary<int, AdvancedOptionsMenu>();

                foreach (AdvancedOptionsMenu tmp in value)
                    menuDictionary.Add(tmp.Id, tmp);
            }
        }

        public void SetMenuItem(AdvancedOptionsMenu item)
        {
            // Adds a new menu or replaces the one with the same id.
            menuDictionary[item.Id] = item;
        }

        public AdvancedOptionsMenu GetMenuItem(int id)
        {
            // An unknown id gives null rather than throwing.
            if (menuDictionary.ContainsKey(id))
                return menuDictionary[id];
            else
                return null;
        }

        // Save json
        public void Save()
        {
            // Serializes the public properties, Version and MenuList, but not the private
            // dictionary directly.
            var t = JsonConvert.SerializeObject(this);

            if (!Directory.Exists(StatPlusApp.AppDataDir))
            {
                Directory.CreateDirectory(StatPlusApp.AppDataDir);
            }

            // Passing false to StreamWriter overwrites any existing file.
            using (var sw = new StreamWriter(FileName, false))
            {
                sw.WriteLine(t);
            }
        }

        // Load json
        static string LoadJsonStr(string filename)
        {
            var line = "";
            var fileStr = "";
            try
            {
                using (var sr = new StreamReader(filename))
                {
                    // Lines are joined with no line breaks between them.
                    while ((line = sr.ReadLine()) != null)
                    {
                        fileStr = fileStr + line;
                    }
                    return fileStr;
                }
            }
            catch (Exception ex)
            {
                // Any read error, including a missing file, is logged and the method returns null.
                Console.WriteLine("The file could not be read:");
                Console.WriteLine(ex.Message);
            }
            return null;
        }

    }

    /**
     * Advanced Options settings data Strucure
     * ID  =  Menu ID
     * ItemList  = List of setting within the menu.
     */
    public class AdvancedOptionsMenu
    {
        public int Id { get; set; }
        public AdvancedOptionsItem[] ItemList { get; set; }
    }

	/**
     * Single setting item
     * Name = name of setting
     * Type = Type of input
     * Value = Value of Field
     */  
    public class AdvancedOptionsItem
    {
        public string Name    { get; set; }
        public string Type    { get; set; }
        public string Value   { get; set; }
    }


}
