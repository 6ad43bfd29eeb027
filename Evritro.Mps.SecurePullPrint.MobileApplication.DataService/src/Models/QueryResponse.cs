using System.Collections.Generic;

namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models
{
    public partial class QueryResponse<TModel>
        where TModel : class
    {
        public QueryResponse()
        {
        }

        public QueryResponse(IEnumerable<TModel> items)
            : this(items, null)
        {
        }

        public QueryResponse(IEnumerable<TModel> items, int? count)
        {
            Items = items;
            Count = count;
        }

        /// <summary>
        /// A null response throws here; Items is shared, not copied.
        /// </summary>
        public QueryResponse(QueryResponse<TModel> response)
        {
            this.Items = response.Items;
            this.Count = response.Count;
        }

        /// <summary>
        /// Gets or sets the total number of results. Defaults to null (will be ignored in JSON serialisation)
        /// or if null or negative, will be ignored in XML serialisation.
        /// </summary>
        public int? Count { get; set; }

        /// <summary>
        /// Items may be a lazy sequence, so enumerating it more than once may redo the work behind
        /// it.
        /// </summary>
        public IEnumerable<TModel> Items { get; set; }
    }
}
