/*
 * Defines request and response types for a payment call. PaymentRequest bundles an AdisyonId, a
 * serial number, a Header_Info and a Receipt. Payment, SubPayment and Discount describe payment
 * lines with integer amounts. Receipt has no members, so it carries nothing beyond its presence.
 */
using System;
using System.Collections.Generic;

namespace GarriRia.Entitites
{
    public class PaymentRequest
    {
        public long AdisyonId { get; set; }
        public String SerialNo { get; set; }
        public Header_Info Header_Info { get; set; }
        public Receipt Receipt { get; set; }
    }
    public class Payment
    {
        public int? PaymentType { get; set; }
        public long? PaymentTypeEx { get; set; }
        /// <summary>
        /// Amounts are int? here, whereas AdisyonPayment.Amount is double?, so moving a value
        /// between them needs an explicit conversion.
        /// </summary>
        public int? PaymentAmount { get; set; }
        public string PaymentDesc { get; set; }
        public int? PaymentCurrency { get; set; }
        public string PaymentInfo { get; set; }
        public DateTime? PaymentDateTime { get; set; }
        public int? BankBKMID { get; set; }
        public List<SubPayment> subPayment { get; set; }
        public string ReferenceNumber { get; set; }
        public string AuthorizationCode { get; set; }
        public string MerchantID { get; set; }
        public int? BatchNumber { get; set; }
        public int? StanNumber { get; set; }
        public int? MerhantID { get; set; }
        public string Paymentsubtype { get; set; }
    }
    public class SubPayment
    {
        public int? Type { get; set; }
        public int? Amount { get; set; }
        public String Name { get; set; }
    }
    public class Discount
    {
        public int? IndexOffItem { get; set; }
        public string Text { get; set; }
        public int? Type { get; set; }
        public int? Value { get; set; }
        public int? Orjin { get; set; }
    }

    public class Receipt
    {
    }

    public class PaymentResponse
    {
        /// <summary>
        /// ResultCode and ResultMessage are the only outcome data, and interpreting the codes is
        /// left to the caller.
        /// </summary>
        public int ResultCode { get; set; }
        public string ResultMessage { get; set; }
    }
}
