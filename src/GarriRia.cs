/*
 * Reads and updates orders through SQL Server stored procedures called with Dapper, mapping result
 * rows into response objects. Each public method opens its own connection from the "ConnDB"
 * connection string, and every procedure call uses a 600-second command timeout. Exceptions caught
 * in the try blocks are rethrown as BadRequestException carrying only the original message.
 * updateOrderStatus writes the new status, runs OrderClosed when the status is CLOSED, and then
 * reloads the order through getOrderById.
 */
using Dapper;
using System.Data;
using System.Data.SqlClient;
using static System.Net.Mime.MediaTypeNames;
using GarriRia.Entitites;

namespace GarriRia
{
    public class GarriRia : ServiceTemel
    {
        public GarriRia(UnitOfWork u, IConfiguration config) : base(u, config)
        {
        }
        /// <summary>
        /// Left-pads with zeros, so ZL("42", 5) gives "00042". A value already at least length
        /// characters long comes back unchanged.
        /// </summary>
        private string ZL(string value, int length)
        {
            return value.PadLeft(length, '0');
        }

        /// <summary>
        /// pageNumber and pageSize reach the procedure as given, including null. Defaults are
        /// applied only to the response fields afterwards.
        /// </summary>
        public async Task<GetOrderResponse> getOrders(string csn, string status, string no, int? pageNumber, int? pageSize) 
        {
            using SqlConnection connection = new SqlConnection(Config.GetConnectionString("ConnDB"));

            var response = new GetOrderResponse();
            int TotalCount = 0;
            try
            {
                var queryParameters = new DynamicParameters();

                queryParameters.Add("@PAGENUMBER", pageNumber);
                queryParameters.Add("@PAGESIZE", pageSize);
                // Null, empty or "0" adds no filter. A value longer than 10 characters is sent as
                // @GUID and a shorter one as @ID, so "1234" filters by @ID.
                if (!string.IsNullOrEmpty(no))
                    if (no!="0")
                        if(no.Length>10)
                            queryParameters.Add("@GUID",no);
                        else
                            queryParameters.Add("@ID", no);

                connection.Open();
                var rows = await connection.QueryAsync<AdisyonBrowseRow>("SP_ADISYON_MAIN_PAGE_LIST", queryParameters, null, 600, commandType: CommandType.StoredProcedure);
                
                foreach (var item in rows)
                {
                    // Every row carries the same total row count, and the last row's value is
                    // kept. With no rows the count stays 0.
                    TotalCount = item.TOTALCOUNT;
                    // Every returned row is mapped with status set to "OPEN".
                    response.items.Add(new OrderResponseitem
                                                {
                                                    id = item.GUID,
                                                    name = item.MASAADI,
                                                    no = item.ID,
                                                    status = "OPEN",
                                                    totalAmount = item.TOTALAMOUNT,
                                                    subtotalAmount = item.NETAMOUNT,
                                                    createdAt = item.TARIH,
                                                    note = item.NOTE
                                                }
                       );

                }
            }
            catch (System.Exception ex)
            {
                // Any failure in the connection, query or mapping surfaces as this exception. Only
                // the original message is kept.
                throw new BadRequestException(ex.Message, "anything");
            }
            response.totalCount = TotalCount;
            // The defaults are 1 for the page and 9 for the size. For example, 20 rows with a null
            // pageSize give 20/9 = 2.22, rounded up to 3 pages.
            response.currentPage = pageNumber.GetValueOrDefault(1);
            response.pageSize = pageSize.GetValueOrDefault(9);
            response.totalPages = (int)Math.Ceiling((double)TotalCount / pageSize.GetValueOrDefault(9));
            return response;

        }
        public async Task<AdisyonResponse> getOrderById(string id, string csn)
        {
            using SqlConnection connection = new SqlConnection(Config.GetConnectionString("ConnDB"));

            var response = new AdisyonResponse();
             
            try
            {
                var queryParameters = new DynamicParameters();
                if (id.Length > 10)
                    queryParameters.Add("@GUID",id);
                else
                    queryParameters.Add("@ID",id);
                
                connection.Open();
                var adisyonlist = await connection.QueryAsync<AdisyonResponseRow>("SP_ADISYON_MAIN_LIST",queryParameters,null,600,commandType:CommandType.StoredProcedure);


                var adisyonlarlist=adisyonlist.ToList();
                // When no order matches, the freshly constructed response is returned unfilled.
                if (adisyonlarlist.Count > 0)
                {

                    // Only the first returned row is used as the order header.
                    var adisyon = adisyonlarlist[0];
                    // Adisyon detay 
                    queryParameters = new DynamicParameters();
                    queryParameters.Add("@ADISYONID",adisyon.ID);
                    var detaylist = await connection.QueryAsync<AdisyonDetayResponseRow>("SP_ADISYON_DETAY_LIST",queryParameters,null, 600,commandType:CommandType.StoredProcedure);
                    var detaylar=detaylist.ToList();
                    // Runs one option query per detail line, one after another on the same open
                    // connection. Each line's options are stored on the detail object itself.
                    foreach (var detay in detaylar)
                    {
                        //Adisyon detay özellik
                        queryParameters = new DynamicParameters();
                        queryParameters.Add("@ADISYONDETAYID", detay.ID);
                        var ozellikler = await connection.QueryAsync<AdisyonOzellikResponseRow>("SP_ADISYON_DETAY_OZELLIK_LIST", queryParameters, null, 600, commandType: CommandType.StoredProcedure);
                        detay.ozellikler=ozellikler.ToList();
                    }

                    //Bütün departmanlar
                    var departmanlist = await connection.QueryAsync<Departman>("SP_KDV_DEPARTMAN_LIST", null, null, 600, commandType: CommandType.StoredProcedure);
                    var departmanlar = departmanlist.ToList();

                    response.Id = adisyon.GUID;
                    response.Name = adisyon.MASAADI;
                    response.No = adisyon.ID;
                    // A DURUM of 0 maps to OPEN, and any other value maps to CLOSED.
                    response.Status = adisyon.DURUM == 0 ? "OPEN" : "CLOSED";
                    response.CreatedAt = adisyon.TARIH;
                    response.TotalAmount = adisyon.TUTAR;
                    // Abs makes this independent of the discount's stored sign. With TUTAR 90 and
                    // INDTUTAR -10, the subtotal is 100 and the discount is 10.
                    response.SubtotalAmount = adisyon.TUTAR + Math.Abs(adisyon.INDTUTAR);
                    response.Note = adisyon.ACIKLAMA;
                    response.DiscountRate = 0;
                    response.DiscountAmount = Math.Abs(adisyon.INDTUTAR);
                    foreach (var detay in detaylar)
                    {
                        // Lines flagged as cancelled or complimentary are left out of Items.
                        if (detay.ISIPTAL == false && detay.ISIKRAM == false)
                        {
                            // Null database values fall back to a unit price of 0, VAT of 10 and a
                            // quantity of 1.
                            response.Items.Add(new AdisyonItem
                            {
                                Name = detay.STOKADI,
                                UnitPrice = detay.OZELLIKLIBIRIMFIYAT ?? 0,
                                Vat = detay.KDV ?? 10,
                                Quantity = detay.MIKTAR ?? 1,
                                DiscountRate = 0,
                                DiscountAmount = Math.Abs(detay.INDTUTAR ?? 0)
                            }
);
                        }
                    }

                }
            }
            catch (System.Exception ex)
            {
                throw new BadRequestException(ex.Message, "anything");
            }
            return response;
        }
        /// <summary>
        /// All inserts and the receipt run in one transaction, identifying the order by request.no.
        /// If any step throws, Commit is never reached and disposing the transaction rolls
        /// everything back.
        /// </summary>
        public async Task OrderClosed(StatusRequest request) 
        {
            int KrediNo = Config.GetValue<int>("KrediNo");
            string KullaniciKodu = Config.GetValue<string>("KullaniciKodu");
            // Appending Application Name tags this connection with the configured user code, as
            // seen by the server.
            string connectString = Config.GetConnectionString("ConnDB") + ";Application Name=" + KullaniciKodu;
            using SqlConnection connection = new SqlConnection(connectString);

            connection.Open();
            using var transaction = connection.BeginTransaction();
            try
            {
                // Inserts one payment row per entry. A null payments collection throws before any
                // insert.
                foreach (var payment in request.payments)
                {
                    var queryParameters = new DynamicParameters();
                    queryParameters.Add("@ADISYONID", request.no);
                    // Only the exact type string "CashPayment" maps to 0. Every other type uses
                    // the configured KrediNo.
                    queryParameters.Add("@KREDINO", payment.Type=="CashPayment"?0:KrediNo);
                    // Amounts are always stored as negative values. Both 50 and -50 become -50,
                    // and a null amount becomes 0.
                    queryParameters.Add("@TUTAR", -1 * Math.Abs(payment.Amount??0));
                    await connection.ExecuteAsync("SP_ADISYON_ODEME_INSERT", queryParameters, transaction, 600, commandType: CommandType.StoredProcedure);
                }
                var receiptParameters = new DynamicParameters();
                receiptParameters.Add("@ADISYONID", request.no);
                receiptParameters.Add("@FISBELGETIPI", 0); // Tek belge 0
                receiptParameters.Add("@PARAUSTU", 0); // 0
                receiptParameters.Add("@ISEFATURA", false);
                // Runs only after all payments are inserted, with fixed document settings.
                await connection.ExecuteAsync("SP_ADISYON_TO_POS_FIS_MAIN", receiptParameters, transaction, 600, commandType: CommandType.StoredProcedure);
                transaction.Commit();

            }
            catch (System.Exception ex)
            {
                throw new BadRequestException(ex.Message, "anything");
            }
        }
            /// <summary>
            /// The status update runs without a transaction on its own connection. OrderClosed then
            /// opens a separate one, so if closing fails, the status change is already stored.
            /// </summary>
            public async Task<AdisyonResponse> updateOrderStatus(StatusRequest request) 
        {
            using SqlConnection connection = new SqlConnection(Config.GetConnectionString("ConnDB"));
            connection.Open();
            try
            {
                var queryParameters = new DynamicParameters();
                queryParameters.Add("@GUID", request.id);
                queryParameters.Add("@STATUS", request.status);

                await connection.ExecuteAsync("SP_ADISYON_ISLEM_STATUS_UPDATE", queryParameters, null, 600, commandType: CommandType.StoredProcedure);

            }
            catch (System.Exception ex)
            {
                throw new BadRequestException(ex.Message, "anything");
            }

            // The comparison is exact and case-sensitive, so only "CLOSED" triggers payment and
            // receipt processing.
            if(request.status=="CLOSED")
            {
                await OrderClosed(request);
            }

            // Reloads by the request id through getOrderById's length rule. The caller receives
            // the order as stored after the update.
            return await getOrderById(request.id.ToString(), request.csn);

        }
    }
}
