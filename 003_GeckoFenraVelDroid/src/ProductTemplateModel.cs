using System.Collections.Generic;

namespace Gecko.FenraVel.Droid
{
    /// <summary>
    /// One purchasable store item; ProductId identifies it in the store, IsRecurrent marks a
    /// subscription.
    /// </summary>
    public class ProductTemplateModel
    {
        public string ProductId { get; set; }

        private bool isRecurrent;
        public bool IsRecurrent => isRecurrent;

        public string Icon { get; set; }
    }

    public interface IBillingServiceDataProvider
    {
        /// <summary>
        /// Key used to open the store billing connection.
        /// </summary>
        string ConnectionKey { get; }

        ProductTemplateModel AdsProduct { get; }
        IEnumerable<ProductTemplateModel> Products { get; }
    }
}
