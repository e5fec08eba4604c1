/*
 * Contract for fetching the billing settings asynchronously as one BillingConfiguration.
 */
using System.Threading.Tasks;
using Gecko.FenraVel.Contracts.Models;

namespace Gecko.FenraVel.Contracts.Services
{
    public interface IBillingConfigurationService
    {
        Task<BillingConfiguration> GetConfiguration();
    }
}
