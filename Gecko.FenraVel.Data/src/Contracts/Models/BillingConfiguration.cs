/*
 * Maps the billing JSON keys connectionKey, adsProduct and products onto three properties and
 * offers them as an IBillingServiceDataProvider; a key missing from the JSON leaves its property
 * null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Gecko.FenraVel.Droid;

namespace Gecko.FenraVel.Contracts.Models
{
    /// <summary>
    /// The billing settings, read whole from tables_products.
    /// </summary>
    [DataContract]
    public class BillingConfiguration : IBillingServiceDataProvider
    {
        [DataMember(Name = "connectionKey")]
        public string ConnectionKey { get; set; }

        [DataMember(Name = "adsProduct")]
        public ProductTemplateModel AdsProduct { get; set; }

        [DataMember(Name = "products")]
        public IEnumerable<ProductTemplateModel> Products { get; set; }
    }
}
