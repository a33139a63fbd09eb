// Stand-in for the Soomla store inventory: item balances, kept in a plain text file
// (soomla_balances.txt, one "itemId=balance" a line) in Application.persistentDataPath. Buying an
// item sold through the market is answered unpaid (cancelled) unless a test set Market.PaysForTests.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Soomla.Store
{
    public static class StoreInventory
    {
        public static void BuyItem(string itemId)
        {
            // An unknown id throws KeyNotFoundException from SoomlaStore.GetItem here. Soomla's
            // own inventory throws its VirtualItemNotFoundException instead.
            PurchasableVirtualItem item = SoomlaStore.GetItem(itemId) as PurchasableVirtualItem;
            if (item == null)
            {
                throw new InvalidOperationException("Soomla: '" + itemId + "' cannot be bought");
            }

            if (!Market.PaysForTests)
            {
                StoreEvents.RaiseMarketPurchaseCancelled(item);
                return;
            }

            Grant(item, 1);
            StoreEvents.RaiseMarketPurchase(item, "", "");
        }

        public static void GiveItem(string itemId, int amount)
        {
            Grant(SoomlaStore.GetItem(itemId), amount);
        }

        public static void TakeItem(string itemId, int amount)
        {
            SoomlaStore.GetItem(itemId);
            Dictionary<string, int> balances = Load();
            balances[itemId] = Math.Max(0, Balance(balances, itemId) - amount);
            Save(balances);
        }

        public static int GetItemBalance(string itemId)
        {
            SoomlaStore.GetItem(itemId);
            return Balance(Load(), itemId);
        }

        // A currency pack credits its currency; a non-consumable is owned (balance 1) or not.
        static void Grant(VirtualItem item, int amount)
        {
            if (item is VirtualCurrencyPack)
            {
                VirtualCurrencyPack pack = (VirtualCurrencyPack)item;
                GiveItem(pack.CurrencyItemId, pack.CurrencyAmount * amount);
                return;
            }

            Dictionary<string, int> balances = Load();
            if (item is NonConsumableItem)
            {
                balances[item.ItemId] = amount > 0 ? 1 : Balance(balances, item.ItemId);
            }
            else
            {
                balances[item.ItemId] = Balance(balances, item.ItemId) + amount;
            }
            Save(balances);
        }

        static int Balance(Dictionary<string, int> balances, string itemId)
        {
            int balance;
            return balances.TryGetValue(itemId, out balance) ? balance : 0;
        }

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "soomla_balances.txt"); }
        }

        static Dictionary<string, int> Load()
        {
            Dictionary<string, int> balances = new Dictionary<string, int>();
            if (!File.Exists(FilePath))
            {
                return balances;
            }
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int eq = line.LastIndexOf('=');
                int balance;
                if (eq > 0 && int.TryParse(line.Substring(eq + 1), out balance))
                {
                    balances[line.Substring(0, eq)] = balance;
                }
            }
            return balances;
        }

        static void Save(Dictionary<string, int> balances)
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in balances)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(FilePath, lines.ToArray());
        }
    }
}
