/*
 * Save data for the shop: the pay-user flag, the ids of running timed offers stored as ints, and a
 * purchase count for each product.
 */
using System;
using System.Collections.Generic;

namespace Briletec.Persistence
{
    [Serializable]
    public class ShopServicePO : PersistentObject
    {
        public bool IsPayUser;
        public List<int> RunningOffers = new List<int>();
        public List<SkuPO> Products = new List<SkuPO>();
    }

    [Serializable]
    public class SkuPO
    {
        public string Id;
        /// <summary>
        /// Number of times the product with this Id was bought.
        /// </summary>
        public int C;

        public SkuPO(string id, int count)
        {
            Id = id;
            C = count;
        }
    }
}
