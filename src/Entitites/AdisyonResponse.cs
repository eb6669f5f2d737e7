/*
 * Defines the JSON shape of an order returned to clients, with System.Text.Json attributes fixing
 * the camelCase key names regardless of any serializer naming policy. AdisyonResponse nests items,
 * payments, two document blocks, two medical blocks, a receipt and a list of csn strings, and the
 * smaller classes describe those nested objects. Amounts are nullable, so an unknown value can be
 * carried as null rather than zero.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace GarriRia.Entitites
{
    public class AdisyonResponse
    {
        /// <summary>
        /// The three lists are created here so a new response serializes them as empty arrays and
        /// callers can Add without a null check. Object members such as Document and Receipt stay
        /// null until assigned.
        /// </summary>
        public AdisyonResponse()
        {
            this.Items = new List<AdisyonItem>();
            this.Payments = new List<AdisyonPayment>();
            this.Csn = new List<string>();
        }

        [JsonPropertyName("id")]
        public Guid Id { get; set; } = new Guid();

        [JsonPropertyName("no")]
        public int No { get; set; }

        /// <summary>
        /// The null-forgiving initializer only silences nullable warnings. The value is still null
        /// until mapping code sets it.
        /// </summary>
        [JsonPropertyName("name")]
        public string Name { get; set; } = null!;

        [JsonPropertyName("createdAt")]
        public DateTime CreatedAt { get; set; }

        [JsonPropertyName("items")]
        public List<AdisyonItem> Items { get; set; }

        [JsonPropertyName("totalAmount")]
        public double? TotalAmount { get; set; }

        [JsonPropertyName("subtotalAmount")]
        public double? SubtotalAmount { get; set; }

        [JsonPropertyName("discountRate")]
        public double? DiscountRate { get; set; }

        [JsonPropertyName("discountAmount")]
        public double? DiscountAmount { get; set; }

        [JsonPropertyName("status")]
        public string Status { get; set; } = null!;

        /// <summary>
        /// Document and DeviceDocument share one type, as do Medical and DeviceMedical, so both
        /// members of each pair serialize with identical field names.
        /// </summary>
        [JsonPropertyName("document")]
        public AdisyonDocument Document { get; set; }

        [JsonPropertyName("deviceDocument")]
        public AdisyonDocument DeviceDocument { get; set; }

        [JsonPropertyName("medical")]
        public AdisyonMedical Medical { get; set; }

        [JsonPropertyName("deviceMedical")]
        public AdisyonMedical DeviceMedical { get; set; }


        [JsonPropertyName("receipt")]
        public AdisyonReceipt Receipt { get; set; }

        [JsonPropertyName("payments")]
        public List<AdisyonPayment> Payments { get; set; }

        [JsonPropertyName("matchId")]
        public string MatchId { get; set; }

        [JsonPropertyName("note")]
        public string Note { get; set; }

        /// <summary>
        /// Unlike StatusRequest.csn, which is a single string, this holds several values.
        /// </summary>
        [JsonPropertyName("csn")]
        public List<string> Csn { get; set; }
    }


    public class AdisyonDocument
    {
        [JsonPropertyName("type")]
        public string Type { get; set; }
        [JsonPropertyName("date")]
        public DateTime? Date { get; set; }

        [JsonPropertyName("taxNo")]
        public string TaxNo { get; set; }

        [JsonPropertyName("no")]
        public string No { get; set; }

        /// <summary>
        /// Nullable, so a missing count stays distinct from zero.
        /// </summary>
        [JsonPropertyName("slipCount")]
        public int? SlipCount { get; set; }
    }

    public class AdisyonMedical
    {
        [JsonPropertyName("tckn")]
        public string Tckn { get; set; }

        [JsonPropertyName("contributionAmount")]
        public double? ContributionAmount { get; set; }
    }

    public class AdisyonReceipt
    {
        [JsonPropertyName("no")]
        public string No { get; set; }

        [JsonPropertyName("zNo")]
        public string ZNo { get; set; }

        [JsonPropertyName("eruNo")]
        public string EruNo { get; set; }

        [JsonPropertyName("date")]
        public DateTime? Date { get; set; }
        
    }

    /// <summary>
    /// Wraps an acquirer object under the acquirer key.
    /// </summary>
    public class AdisyonPaymentDetails
    {
        [JsonPropertyName("acquirer")]
        public AdisyonAcquirer Acquirer { get; set; }
    }

    public class AdisyonItem
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("unitPrice")]
        public double? UnitPrice { get; set; }

        /// <summary>
        /// Vat is an integer here, while UnitPrice, Quantity and the discounts are doubles.
        /// </summary>
        [JsonPropertyName("vat")]
        public int? Vat { get; set; }

        [JsonPropertyName("quantity")]
        public double? Quantity { get; set; }

        [JsonPropertyName("discountRate")]
        public double? DiscountRate { get; set; }

        [JsonPropertyName("discountAmount")]
        public double? DiscountAmount { get; set; }
    }

    /// <summary>
    /// Type is "CashPayment" for cash; any other type is taken as a credit payment.
    /// </summary>
    public class AdisyonPayment
    {
        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("amount")]
        public double? Amount { get; set; }
    }

    /// <summary>
    /// Has no properties, so an instance serializes as an empty JSON object.
    /// </summary>
    public class AdisyonAcquirer
    {
    }

}
