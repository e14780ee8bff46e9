/*
 * Loads the marker store catalog from JSON and combines it with saved PlayerPrefs values to find
 * each item's lock state, the video items' costs and the currently selected item. Initialize must
 * run first: it reads the saved selection, then calls Load, which fills current, unlockItems and
 * allItems. Selecting an item through the ItemSelected event updates current and saves it.
 */
using Telretor.Application;
using Telretor.Application.Managers;
using System.Collections.Generic;
using UnityEngine;

namespace Telretor.Application.Managers
{
    public static class ItemsManager
    {
        public enum ItemState
        {
            LOCKED,
            AVAILABLE
        }
        [System.Serializable]
        public class DBItem
        {
            public int index;
            public int cost;
            public string texture;
            public ItemState state;
            public string hat;
            public string inkhex;
        }

        [System.Serializable]
        public class Structure
        {
            [System.Serializable]
            public class Markers
            {
                public List<DBItem> standart;
                public List<DBItem> social;
                public List<DBItem> regular;
                public List<DBItem> video;
            }
            public Markers markers;
        }
        public static Structure structure;

        public static List<DBItem> allItems = new List<DBItem>();
        public static List<DBItem> unlockItems = new List<DBItem>();

        public static DBItem current;
        public static int currentItemIndex;

        /// <summary>
        /// Random is true exactly when a saved RandomMarker other than -1 exists.
        /// </summary>
        public static bool Random = false;
        public static int RandomMarker = -1;


        public static void Initialize()
        {
            structure = Json.Get<Structure>("structure.store");

            // With no saved selection, the item with index 1 is chosen.
            currentItemIndex = PlayerPrefs.GetInt("currentItem", 1);
            RandomMarker = PlayerPrefs.GetInt("RandomMarker", -1);
            if (RandomMarker == -1)
            {
                Random = false;
            }
            else
            {
                Random = true;
            }

            Load();
            EventsManager.ItemSelected += OnItemSelected;
        }

        public static void Save(DBItem item, ItemState state, bool video = false)
        {
            // State is stored under the bare item index as the key; level states have their own
            // "Level" keys in LevelsManager.
            PlayerPrefs.SetInt(item.index.ToString(), (int)state);
            if (video)
            {
                // Stores the cost reduced by one, which Load reads back as the video item's cost.
                // Example: cost 3 saves 2. The in-memory item.cost is not changed here.
                PlayerPrefs.SetInt(item.index.ToString() + "Cost", (item.cost  - 1));
            }
        }

        /// <summary>
        /// Lists are checked in the order standart, social, regular, video. If several items share
        /// currentItemIndex, the last match wins. If none matches, current keeps its previous
        /// value, which is null on the first run. Items are appended to unlockItems and allItems
        /// without clearing either list first.
        /// </summary>
        public static void Load()
        {
            for (int i = 0; i < structure.markers.standart.Count; i++)
            {
                // Standart items keep the state from the JSON. They are not overwritten from
                // PlayerPrefs.
                if (structure.markers.standart[i].index == currentItemIndex)
                {
                    current = structure.markers.standart[i];
                }
                // The item with index 0 is never added to unlockItems, even when it is available.
                if (structure.markers.standart[i].state == ItemState.AVAILABLE && structure.markers.standart[i].index != 0) { unlockItems.Add(structure.markers.standart[i]); }

            }

            for (int i = 0; i < structure.markers.social.Count; i++)
            {
                // PlayerPrefs.GetInt returns 0 for a missing key, and 0 is LOCKED. So a social,
                // regular or video item with no saved state loads as locked, whatever the JSON
                // says.
                structure.markers.social[i].state = (ItemState)PlayerPrefs.GetInt(structure.markers.social[i].index.ToString());
                if (structure.markers.social[i].index == currentItemIndex)
                {
                    current = structure.markers.social[i];
                }
                if (structure.markers.social[i].state == ItemState.AVAILABLE) { unlockItems.Add(structure.markers.social[i]); }
            }

            for (int i = 0; i < structure.markers.regular.Count; i++)
            {
                structure.markers.regular[i].state = (ItemState)PlayerPrefs.GetInt(structure.markers.regular[i].index.ToString());
                if (structure.markers.regular[i].index == currentItemIndex)
                {
                    current = structure.markers.regular[i];
                }
                if (structure.markers.regular[i].state == ItemState.AVAILABLE) { unlockItems.Add(structure.markers.regular[i]); }
            }

            for (int i = 0; i < structure.markers.video.Count; i++)
            {
                // The JSON cost is only the fallback. Once Save has stored a reduced cost, that
                // value is used.
                structure.markers.video[i].cost = PlayerPrefs.GetInt(structure.markers.video[i].index.ToString() + "Cost", structure.markers.video[i].cost);
                structure.markers.video[i].state = (ItemState)PlayerPrefs.GetInt(structure.markers.video[i].index.ToString());
                if (structure.markers.video[i].index == currentItemIndex)
                {
                    current = structure.markers.video[i];
                }
                if (structure.markers.video[i].state == ItemState.AVAILABLE) { unlockItems.Add(structure.markers.video[i]); }
            }
            // allItems puts video before regular, unlike the order of the loops above.
            allItems.AddRange(structure.markers.standart);
            allItems.AddRange(structure.markers.social);
            allItems.AddRange(structure.markers.video);
            allItems.AddRange(structure.markers.regular);
        }

        public static void OnItemSelected(DBItem item)
        {
            current = item;
            currentItemIndex = item.index;
            PlayerPrefs.SetInt("currentItem", current.index);
        }
    }
}
