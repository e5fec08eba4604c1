/*
 * Public entry point for billing data, backed by one BillingConfigurationReader created from the
 * given Context.
 */
using Android.Content;
using Gecko.FenraVel.Contracts.Models;
using Gecko.FenraVel.Contracts.Services;
using Gecko.FenraVel.Data.Readers;
using System.Threading.Tasks;

namespace Gecko.FenraVel.Data.Services
{
    public class BillingConfigurationService : IBillingConfigurationService
    {
        private readonly BillingConfigurationReader reader;

        public BillingConfigurationService(Context context)
        {
            reader = new BillingConfigurationReader(context);
        }

        /// <summary>
        /// Yields null when the app has no "tables_products" resource.
        /// </summary>
        public async Task<BillingConfiguration> GetConfiguration()
        {
            return await reader.ReadSingle();
        }
    }
}
