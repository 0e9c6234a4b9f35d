// Stand-in for Unity IAP's ConfigurationBuilder and standard purchasing module.
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Instance ignores its modules; AddProduct ignores the type, uses id as store id, and replaces
    /// duplicates.
    /// </summary>
    public class ConfigurationBuilder
    {
        readonly List<ProductDefinition> added = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        internal List<ProductDefinition> Definitions { get { return added; } }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            added.RemoveAll(d => d.id == id);
            added.Add(new ProductDefinition(id, id));
            return this;
        }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() { return instance; }
    }
}
