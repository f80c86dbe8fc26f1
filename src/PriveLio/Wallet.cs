/*
 * Keeps the player's item counts as a list parsed from one PlayerPrefs string of comma-separated
 * id:count pairs. Reads go through inventory, which reparses whenever the saved text differs from
 * the text last parsed or saved. Gain and Use go through Change, which saves the whole list and
 * then reports the item and its new count to itemChangedCallback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PriveLio
{
    // The player's coins and items, kept in PlayerPrefs as "id:count" pairs.
    public static class Wallet
    {
        const string Key = "WALLET";
        static List<InventoryItem> items;
        /// <summary>
        /// The text that items was built from; comparing it with PlayerPrefs catches changes made
        /// outside this class.
        /// </summary>
        static string itemsText;

        public static event System.Action<InventoryItem, int> itemChangedCallback;

        public static List<InventoryItem> inventory
        {
            get
            {
                string saved = PlayerPrefs.GetString(Key, string.Empty);
                if (items == null || saved != itemsText)
                {
                    items = new List<InventoryItem>();
                    itemsText = saved;
                    // RemoveEmptyEntries turns an empty save into an empty list; a pair without
                    // ':' or with a non-numeric count throws.
                    foreach (string pair in saved.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] parts = pair.Split(':');
                        items.Add(new InventoryItem { id = parts[0], count = int.Parse(parts[1]) });
                    }
                }
                return items;
            }
        }

        public static InventoryItem Get(string id)
        {
            InventoryItem item = inventory.Find(i => i.id == id);
            if (item == null)
            {
                item = new InventoryItem { id = id };
                // inventory has just refreshed items, so a missing id gets a zero-count entry in
                // memory, which the next Save writes out.
                items.Add(item);
            }
            return item;
        }

        public static int GetItemCount(string id)
        {
            InventoryItem item = inventory.Find(i => i.id == id);
            return item == null ? 0 : item.count;
        }

        public static void Gain(string id, int count, string reason = null)
        {
            Change(Get(id), count);
        }

        public static bool Use(string id, int count, string reason = null)
        {
            InventoryItem item = Get(id);
            // Refuses without changing anything when too few are held: with 3 held and 5 asked, it
            // returns false.
            if (item.count < count)
            {
                return false;
            }
            Change(item, -count);
            return true;
        }

        public static void Save()
        {
            List<string> pairs = new List<string>();
            foreach (InventoryItem item in inventory)
            {
                pairs.Add(item.id + ":" + item.count);
            }
            itemsText = string.Join(",", pairs);
            PlayerPrefs.SetString(Key, itemsText);
            PlayerPrefs.Save();
        }

        static void Change(InventoryItem item, int count)
        {
            item.count += count;
            Save();
            if (itemChangedCallback != null)
            {
                itemChangedCallback(item, item.count);
            }
        }
    }
}
