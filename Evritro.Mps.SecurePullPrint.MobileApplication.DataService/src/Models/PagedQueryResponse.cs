/*
 * Extends QueryResponse with previous and next page links. Each constructor hands either items and
 * a count, or an existing response, to the base class and then sets the links. Links left out stay
 * null.
 */
using System.Collections.Generic;

namespace Evritro.Mps.SecurePullPrint.MobileApplication.DataService.Models
{
    public class PagedQueryResponse<TModel> : QueryResponse<TModel>
        where TModel : class
    {
        public PagedQueryResponse()
        {
        }

        public PagedQueryResponse(IEnumerable<TModel> items)
            : base(items)
        {
        }

        public PagedQueryResponse(IEnumerable<TModel> items, int? count)
            : base(items, count)
        {
        }

        public PagedQueryResponse(IEnumerable<TModel> items, int? count, string nextPageLink, string previousPageLink = null)
            : base(items, count)
        {
            NextPageLink = nextPageLink;
            PreviousPageLink = previousPageLink;
        }

        /// <summary>
        /// Chains to the overload below with both links null, so wrapping a response without paging
        /// gives null links.
        /// </summary>
        public PagedQueryResponse(QueryResponse<TModel> response)
            : this(response, null, null)
        {

        }

        /// <summary>
        /// The base copy constructor takes Items and Count from response, so the item sequence is
        /// shared and not copied; a null response fails in the base when it reads response.Items.
        /// </summary>
        public PagedQueryResponse(QueryResponse<TModel> response, string nextPageLink, string previousPageLink = null)
            : base(response)
        {
            NextPageLink = nextPageLink;
            PreviousPageLink = previousPageLink;
        }

        public string PreviousPageLink { get; set; }

        public string NextPageLink { get; set; }
    }
}
