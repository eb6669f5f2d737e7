/*
 * Body model for updateOrderStatus, reusing the payment, receipt and document types of
 * AdisyonResponse so those nested objects share its JSON keys.
 */
using System;
using System.Collections.Generic;

namespace GarriRia.Entitites
{
    public class StatusRequest
    {
        public Guid id { get; set; }
        public int no { get; set; }
        public string status { get; set; }
        public List<AdisyonPayment> payments { get; set; }
        public AdisyonReceipt receipt { get; set; }
        public AdisyonDocument document { get; set; }
        public string csn { get; set; }
    }
}
