using System;

namespace Talvenia.Entities
{
    /// <summary>
    /// A product on the order form (subscription or SMS bundle) with its price and VAT rate.
    /// </summary>
    [Serializable]
    public class ProductDetails
    {
        public int ProductID;
        public string Description = string.Empty;
        public decimal Price;
        /// <summary>
        /// The VAT rate as a fraction, e.g. 0.2.
        /// </summary>
        public double VATApplicable;

        /// <summary>
        /// The price in pounds, e.g. "£120.00".
        /// </summary>
        public string GetSterlingPrice
        {
            get { return "£" + Price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture); }
        }
    }
}
