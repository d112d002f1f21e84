/*
 * Keeps two lists of RecentData, recent items and favorites, each backed by its own JSON file in
 * the app data directory, through one lazily created shared instance. Each list is read from disk
 * on first access and then kept in memory. Callers change the lists and call Save to write one of
 * them back. Save trims the recent list, whose newest item is last, to RecentDataMaxCount entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace EvmeNex.UIReader.Model
{
    public class RecentDataStorage
    {
        private const string FILENAME_JSON_FAVORITES = "favorites.json";
        private const string FILENAME_JSON_RECENT = "recent.json";
        private static RecentDataStorage _instance;
        /// <summary>
        /// Applied only when the recent list is saved; the favorites list has no limit.
        /// </summary>
        public const int RecentDataMaxCount = 20;

        private string recentFullFileName;
        private string favoritesFullFileName;
        List<RecentData> _recentList;
        List<RecentData> _favoritesList;

        private RecentDataStorage()
        {
            this.recentFullFileName = Path.Combine(StatPlusApp.AppDataDir, RecentDataStorage.FILENAME_JSON_RECENT);
            this.favoritesFullFileName = Path.Combine(StatPlusApp.AppDataDir, RecentDataStorage.FILENAME_JSON_FAVORITES);
        }

        /// <summary>
        /// Created on first access; the constructor only builds file paths and reads nothing.
        /// </summary>
        public static RecentDataStorage Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RecentDataStorage();
                }
                return _instance;
            }
        }


        /// <summary>
        /// Loaded once and cached, so callers and Save work on the same list object.
        /// </summary>
        public List<RecentData> RecentList
        {
            get
            {
                if (_recentList == null)
                {
                    _recentList = LoadFromFile(recentFullFileName);
                }
                return _recentList;
            }
        }

        public List<RecentData> FavoritesList
        {
            get
            {
                if (_favoritesList == null)
                {
                    _favoritesList = LoadFromFile(favoritesFullFileName);
                }
                return _favoritesList;
            }
        }


        /// <summary>
        /// Moves the item to the end. The first entry that IsEquals it is removed before appending,
        /// so re-adding refreshes its position instead of duplicating it: [A,B,C] plus B gives
        /// [A,C,B].
        /// </summary>
        public void AddToRecentList(RecentData item)
        {
            if (_recentList == null)
            {
                // Reading the property loads the list from file so the loop below sees stored
                // entries.
                var ignored = this.RecentList;
            }

            int indexOf = -1;
            for (int i = 0; i < _recentList.Count; i++)
            {
                if (_recentList[i].IsEquals(item))
                {
                    indexOf = i;
                    break;
                }
            }
            if (indexOf != -1)
            {
                _recentList.RemoveAt(indexOf);
            }
            _recentList.Add(item);
        }

        public void Save(bool isFavorites)
        {
            if (_recentList == null)
            {
                var ignored = this.RecentList;
            }
            if (_favoritesList == null)
            {
                var ignored = this.FavoritesList;
            }

            if ((!isFavorites) && (_recentList.Count > RecentDataMaxCount))
            {
                // Drops entries from the front, where the oldest are: with 23 items, 3 are removed
                // at index 0, leaving the newest 20.
                _recentList.RemoveRange(0, _recentList.Count - RecentDataMaxCount);
            }

            var dataToSave = isFavorites ? _favoritesList : _recentList;
            string jsonStringToSave = JsonConvert.SerializeObject(dataToSave);
            var fileToWrite = isFavorites ? this.favoritesFullFileName : this.recentFullFileName;

            try
            {
                // Replaces the whole file; on failure the exception is reported with the path and
                // the in-memory list is kept.
                File.WriteAllText(fileToWrite, jsonStringToSave);
            }
            catch (Exception e)
            {
                BugsRadar.SendException(e, "RecentData.Save(): " + fileToWrite);
            }
        }


        private List<RecentData> LoadFromFile(string fileName)
        {
            string jsonString = PreferencesHelper.ReadTextFileOrNull(fileName);
            // With no text read, the list starts empty.
            if (jsonString == null)
            {
                return new List<RecentData>();
            }

            // A truncated or damaged file, or a null in it, gives an empty list as well.
            List<RecentData> loaded = null;
            try
            {
                loaded = JsonConvert.DeserializeObject<List<RecentData>>(jsonString);
            }
            catch (JsonException)
            {
            }
            return loaded ?? new List<RecentData>();
        }
    }
}
