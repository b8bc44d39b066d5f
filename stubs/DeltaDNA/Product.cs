// Stand-in for the DeltaDNA SDK's Product: items and virtual currencies received or spent in a
// transaction, written as DeltaDNA's product object
// ({"items":[{"item":{...}}],"virtualCurrencies":[{"virtualCurrency":{...}}]}).
using System.Collections.Generic;

namespace DeltaDNA
{
    public class Product
    {
        readonly List<object> items = new List<object>();
        readonly List<object> virtualCurrencies = new List<object>();

        public void AddItem(string name, string type, int amount)
        {
            Dictionary<string, object> item = new Dictionary<string, object>();
            item["itemName"] = name;
            item["itemType"] = type;
            item["itemAmount"] = amount;
            items.Add(new Dictionary<string, object> { { "item", item } });
        }

        public void AddVirtualCurrency(string name, string type, int amount)
        {
            Dictionary<string, object> currency = new Dictionary<string, object>();
            currency["virtualCurrencyName"] = name;
            currency["virtualCurrencyType"] = type;
            currency["virtualCurrencyAmount"] = amount;
            virtualCurrencies.Add(new Dictionary<string, object> { { "virtualCurrency", currency } });
        }

        /// <summary>The product as JSON values, leaving out the lists that are empty.</summary>
        internal Dictionary<string, object> ToJsonValue()
        {
            Dictionary<string, object> value = new Dictionary<string, object>();
            if (items.Count > 0)
            {
                value["items"] = items;
            }
            if (virtualCurrencies.Count > 0)
            {
                value["virtualCurrencies"] = virtualCurrencies;
            }
            return value;
        }
    }
}
