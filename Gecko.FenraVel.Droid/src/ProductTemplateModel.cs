/*
 * Describes billing products as serializable records and declares a provider that supplies a
 * connection key, a separate ads product and the product list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Gecko.FenraVel.Droid
{
    [DataContract]
    public class ProductTemplateModel
    {
        [DataMember(Name = "productId")]
        public string ProductId { get; set; }

        /// <summary>
        /// Private field, so only deserialization sets it; callers read it through IsRecurrent.
        /// </summary>
        [DataMember(Name = "isRecurrent")]
        private bool isRecurrent;
        public bool IsRecurrent => isRecurrent;

        [DataMember(Name = "icon")]
        public string Icon { get; set; }
    }

    public interface IBillingServiceDataProvider
    {
        string ConnectionKey { get; }

        ProductTemplateModel AdsProduct { get; }
        IEnumerable<ProductTemplateModel> Products { get; }
    }
}
