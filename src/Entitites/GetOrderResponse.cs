using System.Collections.Generic;

namespace GarriRia.Entitites
{
    /// <summary>
    /// One page of the order list. The list starts out empty, so callers can add to it.
    /// </summary>
    public class GetOrderResponse
    {
        public List<OrderResponseitem> items { get; set; } = new List<OrderResponseitem>();
        public int totalCount { get; set; }
        public int currentPage { get; set; }
        public int pageSize { get; set; }
        public int totalPages { get; set; }
    }
}
