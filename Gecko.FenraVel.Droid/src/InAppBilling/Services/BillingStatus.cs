namespace Gecko.FenraVel.InAppBilling.Services
{
    /// <summary>
    /// IsPremium is null when the store could not be asked.
    /// </summary>
    public class BillingStatus
    {
        public bool? IsPremium { get; set; }
    }
}
