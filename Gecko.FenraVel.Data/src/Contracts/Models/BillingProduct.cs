namespace Gecko.FenraVel.Contracts.Models
{
    /// <summary>
    /// A product as the products screen lists it: the store's name and description, the icon of
    /// its template.
    /// </summary>
    public class BillingProduct
    {
        public string ProductId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Icon { get; set; }
    }
}
