using System.Collections;

namespace Talvenia.Entities
{
    /// <summary>
    /// Collection of product details
    /// </summary>
    [System.Serializable()]
    public class ProductDetailsCollection : CollectionBase
    {

        public ProductDetails this[int index]
        {
            // Unlike the member import collection, an out of range index throws here.
            get { return (ProductDetails)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Adds into collection
        /// </summary>
        /// <param name="productDetails"></param>
        public void Add(ProductDetails productDetails)
        {
            // Null is accepted, so the indexer may later return null items.
            List.Add(productDetails);
        }

        /// <summary>
        /// Removes From collection
        /// </summary>
        public void Remove(int index)
        {
            // Out of range indexes are ignored rather than throwing.
            if (index >= 0 && index < Count)
                List.RemoveAt(index);
        }
    }
}
