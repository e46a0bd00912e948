// Stand-in for the SIS in-app purchase asset, with no billing behind it: nothing is owned and no
// funds are held, and every purchase fails. Only a test's own call may own a product (Succeed) or
// set funds.
using System;
using System.Collections.Generic;

namespace SIS
{
    public static class DBManager
    {
        public static HashSet<string> owned = new HashSet<string>();
        public static Dictionary<string, int> funds = new Dictionary<string, int>();

        public static bool isPurchased(string id) => owned.Contains(id);

        public static int GetFunds(string currency) => funds.TryGetValue(currency, out var n) ? n : 0;
    }

    public static class IAPManager
    {
        public static event Action<string> purchaseSucceededEvent, purchaseFailedEvent;

        public static void PurchaseProduct(string id)
        {
            Console.WriteLine("purchase " + id);
            purchaseFailedEvent?.Invoke("purchase of " + id + " failed: no billing here");
        }

        /// <summary>
        /// For tests only: the store's answer to a purchase that went through.
        /// </summary>
        public static void Succeed(string id)
        {
            DBManager.owned.Add(id);
            purchaseSucceededEvent?.Invoke(id);
        }
    }
}
