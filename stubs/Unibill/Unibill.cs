// Stands in for the Unibill billing library (Unibiller, PurchasableItem, PurchaseEvent,
// UnibillState; Unibill.Impl's UtilUnibill). Nothing is paid: the items come from the inventory
// resource "unibillInventory.json", every purchase ends in onPurchaseFailed, and only a test's own
// call (Unibiller.CompletePurchaseForTest) raises onPurchaseCompleteEvent. Events fire at once.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Unibill
{
    public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

    /// <summary>One item of the inventory.</summary>
    public class PurchasableItem
    {
        public string Id { get; set; }
        public string name { get; set; }
        public string localizedPriceString { get; set; }
    }

    /// <summary>A completed purchase.</summary>
    public class PurchaseEvent
    {
        public PurchaseEvent(PurchasableItem item) { PurchasedItem = item; }

        public PurchasableItem PurchasedItem { get; private set; }
    }

    public static class Unibiller
    {
        public static event Action<UnibillState> onBillerReady;
        public static event Action<bool> onTransactionsRestored;
        public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
        public static event Action<PurchasableItem> onPurchaseFailed;
        public static event Action<PurchasableItem> onPurchaseCancelled;
        public static event Action<PurchasableItem> onPurchaseDeferred;
        public static event Action<PurchasableItem, int> onDownloadProgressedEvent;
        public static event Action<PurchasableItem, string> onDownloadFailedEvent;
        public static event Action<PurchasableItem, string> onDownloadCompletedEventString;

        static PurchasableItem[] items;

        /// <summary>For tests: the item of the last initiatePurchase (null before any).</summary>
        public static PurchasableItem LastPurchaseAttempt { get; private set; }

        /// <summary>Reads the inventory and raises onBillerReady.</summary>
        public static void Initialise()
        {
            items = LoadInventory();
            if (onBillerReady != null) onBillerReady(items.Length > 0 ? UnibillState.SUCCESS : UnibillState.CRITICAL_ERROR);
        }

        public static PurchasableItem[] AllPurchasableItems
        {
            get
            {
                if (items == null) items = LoadInventory();
                return (PurchasableItem[])items.Clone();
            }
        }

        public static PurchasableItem GetPurchasableItemById(string id)
        {
            foreach (PurchasableItem item in AllPurchasableItems)
                if (item.Id == id) return item;
            return null;
        }

        /// <summary>Unpaid: the purchase always fails.</summary>
        public static void initiatePurchase(PurchasableItem item)
        {
            if (item == null)
            {
                Debug.LogError("Unibiller: unknown item, no purchase started.");
                return;
            }
            LastPurchaseAttempt = item;
            if (onPurchaseFailed != null) onPurchaseFailed(item);
        }

        /// <summary>For tests: raises onPurchaseCompleteEvent for the item with this id.</summary>
        public static void CompletePurchaseForTest(string id)
        {
            PurchasableItem item = GetPurchasableItemById(id);
            if (item == null) throw new ArgumentException("No purchasable item " + id, "id");
            if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item));
        }

        /// <summary>For tests: removes every listener and forgets the inventory and the last attempt.</summary>
        public static void Reset()
        {
            onBillerReady = null;
            onTransactionsRestored = null;
            onPurchaseCompleteEvent = null;
            onPurchaseFailed = null;
            onPurchaseCancelled = null;
            onPurchaseDeferred = null;
            onDownloadProgressedEvent = null;
            onDownloadFailedEvent = null;
            onDownloadCompletedEventString = null;
            items = null;
            LastPurchaseAttempt = null;
        }

        static PurchasableItem[] LoadInventory()
        {
            var asset = Resources.Load("unibillInventory.json") as TextAsset;
            if (asset == null) return new PurchasableItem[0];
            var list = new List<PurchasableItem>();
            var root = JObject.Parse(asset.text);
            foreach (JToken entry in (JArray)root["purchasableItems"] ?? new JArray())
            {
                list.Add(new PurchasableItem {
                    Id = (string)entry["id"],
                    name = (string)entry["name"] ?? (string)entry["id"],
                    localizedPriceString = (string)entry["localizedPriceString"] ?? string.Empty });
            }
            return list.ToArray();
        }
    }
}

namespace Unibill.Impl
{
    public static class UtilUnibill
    {
        public static string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }
    }
}
