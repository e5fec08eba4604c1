/*
 * Wraps the in-app billing plugin for the app's billing configuration. Each public method connects
 * to the store, makes one query or purchase, and disconnects in a finally block, even when it
 * returns early or throws. GetItemType maps a product template to a subscription or a one-time
 * purchase, and that type is used when connecting and when querying.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Gecko.FenraVel.Contracts.Models;
using Gecko.FenraVel.Droid;
using Plugin.InAppBilling;

namespace Gecko.FenraVel.InAppBilling.Services
{
    /// <summary>
    /// The store's side of the billing settings: premium status, product details and purchases.
    /// Each call connects to the store and disconnects when done.
    /// </summary>
    public class BillingService
    {
        private readonly BillingConfiguration configuration;

        public BillingService(BillingConfiguration configuration)
        {
            this.configuration = configuration;
        }

        /// <summary>
        /// Premium means the ads product is owned.
        /// </summary>
        public async Task<BillingStatus> GetStatus()
        {
            var product = configuration.AdsProduct;
            var billing = CrossInAppBilling.Current;
            try
            {
                // A failed connection gives a status with IsPremium left null rather than false,
                // so callers can tell an unknown status from a free one.
                if (!await billing.ConnectAsync(GetItemType(product)))
                {
                    return new BillingStatus();
                }

                var purchases = await billing.GetPurchasesAsync(GetItemType(product));
                // Only the configured ads product counts; other owned purchases of the same type
                // leave IsPremium false.
                return new BillingStatus { IsPremium = purchases.Any(o => o.ProductId == product.ProductId) };
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        /// <summary>
        /// The configured products in table order, named and described as the store lists them.
        /// </summary>
        public async Task<List<BillingProduct>> GetProducts()
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                // Unlike the other calls, this connects without an item type, and a failed
                // connection throws instead of giving an empty list; the finally block still
                // disconnects.
                if (!await billing.ConnectAsync())
                {
                    throw new InvalidOperationException("The store cannot be reached.");
                }

                var products = new List<BillingProduct>();
                foreach (var template in configuration.Products)
                {
                    var details = await billing.GetProductInfoAsync(GetItemType(template), template.ProductId);
                    // Single throws if the store returns no details or several for one id, which
                    // ends the whole listing.
                    var detail = details.Single();
                    products.Add(new BillingProduct { ProductId = template.ProductId, Name = detail.Name, Description = detail.Description, Icon = template.Icon });
                }

                return products;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        /// <summary>
        /// Gives null when the purchase does not go through.
        /// </summary>
        public async Task<InAppBillingPurchase> Purchase(string productId)
        {
            // First throws when productId is not among the configured products, before any
            // connection is made.
            var itemType = GetItemType(configuration.Products.First(o => o.ProductId == productId));
            var billing = CrossInAppBilling.Current;
            try
            {
                if (!await billing.ConnectAsync(itemType))
                {
                    return null;
                }

                return await billing.PurchaseAsync(productId, itemType, productId);
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        private static ItemType GetItemType(ProductTemplateModel product)
        {
            return product.IsRecurrent ? ItemType.Subscription : ItemType.InAppPurchase;
        }
    }
}
