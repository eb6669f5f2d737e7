/*
 * Holds flat row shapes with upper-case property names, plus OrderResponseitem with lower-case
 * names for a list view. AdisyonResponseRow carries a detaylar list of AdisyonDetayResponseRow,
 * and each of those carries an ozellikler list of AdisyonOzellikResponseRow, giving a three-level
 * tree. None of these lists is initialised, so each is null until assigned. There are no JSON
 * attributes, so serialized names follow the property names and the serializer's naming policy.
 */
using System;
using System.Collections.Generic;

namespace GarriRia.Entitites
{
    /// <summary>
    /// All scalar members are non-nullable value types. An unset ID, DURUM or TARIH therefore reads
    /// as 0 or DateTime.MinValue, and an unset boolean reads as false.
    /// </summary>
    public class AdisyonResponseRow
    {
        public int ID { get; set; }
        public Guid GUID { get; set; }
        public string BELGEKODU { get; set; }
        public int BELGETIPI { get; set; }
        public DateTime TARIH { get; set; }
        public int KASANO { get; set; }
        public int MASAID { get; set; }
        public int MASANO { get; set; }
        public string MASAADI { get; set; }
        public int KISISAYISI { get; set; }
        public int CARIID { get; set; }
        public string CARIKODU { get; set; }
        public string CARIADI { get; set; }
        public double INDTUTAR { get; set; }
        public double TUTAR { get; set; }
        public string KASIYERKODU { get; set; }
        public string KASIYERADI { get; set; }
        public string ACIKLAMA { get; set; }
        public int DURUM { get; set; }
        public DateTime SERVERZAMANI { get; set; }
        public Boolean ISHESAPPRINT { get; set; }


        /// <summary>
        /// Null until assigned, so code that walks the tree must check it before iterating.
        /// </summary>
        public List<AdisyonDetayResponseRow> detaylar { get; set; }
    }


    /// <summary>
    /// Every value-type member here is nullable, unlike the parent row, so absent data reads as
    /// null rather than a type default.
    /// </summary>
    public class AdisyonDetayResponseRow
    {
        public int? ID { get; set; }
        public int? ADISYONID { get; set; }
        public int? SATIRNO { get; set; }
        public bool? ISIPTAL { get; set; }
        public bool? ISIKRAM { get; set; }
        public bool? ISPRINT { get; set; }
        public int? STOKID { get; set; }
        public int? PLUNO { get; set; }
        public string BARKOD { get; set; }
        public string STOKADI { get; set; }
        public string RESIM { get; set; }
        /// <summary>
        /// If this class is serialized with System.Text.Json, the byte array is written as a Base64
        /// string.
        /// </summary>
        public byte[] DOSYA { get; set; }
        public double? MIKTAR { get; set; }
        public double? PORSIYON { get; set; }
        public int? KDV { get; set; }
        public int? DEPARTMAN { get; set; }
        public string BIRIM { get; set; }

        /// <summary>
        /// Three price fields sit side by side here. The row stores each as given and computes none
        /// from the others.
        /// </summary>
        public double? FIYAT { get; set; }
        public double? OZELLIKLIFIYAT { get; set; }
        public double? OZELLIKLIBIRIMFIYAT { get; set; }

        public double? TUTAR { get; set; }
        public double? INDTUTAR { get; set; }

        public string KASIYERKODU { get; set; }
        public string KASIYERADI { get; set; }

        public string URUNACIKLAMA { get; set; }
        public string ACIKLAMA { get; set; }
        public string IPTALACIKLAMA { get; set; }
        public string IKRAMACIKLAMA { get; set; }

        public int? BARKODTYPE { get; set; }

        public DateTime? CREATEDATE { get; set; }
        public string CREATEKASIYERKODU { get; set; }
        public string CREATEKASIYERADI { get; set; }

        public DateTime? CHANGEDATE { get; set; }
        public string CHANGEKASIYERKODU { get; set; }
        public string CHANGEKASIYERADI { get; set; }

        public int? DURUM { get; set; }
        public double? INDIRIMLIFIYAT { get; set; }
        public double? INDIRIMLITUTAR { get; set; }
        public DateTime? SONDURUMZAMANI { get; set; }
        public Boolean? ISKUVER { get; set; }

        /// <summary>
        /// Null until assigned, like detaylar on the parent row.
        /// </summary>
        public List<AdisyonOzellikResponseRow> ozellikler { get; set; }

    }
    public class AdisyonOzellikResponseRow
    {
        public int? ID { get; set; }
        public int? ADISYONDETAYID { get; set; }
        public int? OZELLIKID { get; set; }
        public double? FIYAT { get; set; }
        public double? TUTAR { get; set; }
        public string ACIKLAMA { get; set; }
    }

    public class Departman
    {
        public int DEPTNO { get; set; }
        public int KDV { get; set; }
        public string ACIKLAMA { get; set; }
    }

    /// <summary>
    /// Property names already match the id, name, no, status, totalAmount, subtotalAmount,
    /// createdAt and note keys of AdisyonResponse, but the amounts here are non-nullable.
    /// </summary>
    public class OrderResponseitem
    {
        public Guid id { get; set; }
        public string name { get; set; }
        public int no { get; set; }
        public string status { get; set; }
        public double totalAmount { get; set; }
        public double subtotalAmount { get; set; }
        public DateTime createdAt { get; set; }

        public string note { get; set; }

    }

    public class AdisyonBrowseRow
    {
        /// <summary>
        /// Held on each row rather than in a separate wrapper object.
        /// </summary>
        public int TOTALCOUNT { get; set; }

        public Guid GUID { get; set; }
        public int ID { get; set; }
        public string BELGEKODU { get; set; }
        public string MASAADI { get; set; }
        public string CARIADI { get; set; }
        public DateTime TARIH { get; set; }
        public string NOTE { get; set; }
        public double TOTALAMOUNT { get; set; }
        public double NETAMOUNT { get; set; }

    }
}
