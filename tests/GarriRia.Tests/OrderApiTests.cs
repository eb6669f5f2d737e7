/*
 * The tests host the app in memory with a fake log collector. They open their own MySqlConnection
 * from the app's "ConnDB" connection string and write rows through Dapper helpers. They call the
 * HTTP endpoints and check both the JSON answers and the rows the app leaves behind.
 */
using System.Net;
using System.Net.Http.Json;
using Dapper;
using GarriRia.Entitites;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Testing;
using MySqlConnector;
using Xunit;

namespace GarriRia.Tests
{
    /// <summary>
    /// Runs the app as src/Program.cs joins it, over the database that db/setup.sh made. The tests
    /// share that database, so they stay in this one class, which runs them one at a time, and each
    /// clears and seeds its own rows.
    /// </summary>
    public class OrderApiTests : IDisposable
    {
        /// <summary>
        /// The fake logging registered here lets the logging test read records from the collector.
        /// </summary>
        private readonly WebApplicationFactory<Program> factory = new WebApplicationFactory<Program>()
            .WithWebHostBuilder(builder => builder.ConfigureServices(services => services.AddFakeLogging()));
        private readonly HttpClient client;
        private readonly MySqlConnection db;

        public OrderApiTests()
        {
            client = factory.CreateClient();
            // The connection string comes from the app's own configuration, so the test rows land
            // in the database the app queries.
            db = new MySqlConnection(factory.Services.GetRequiredService<IConfiguration>().GetConnectionString("ConnDB"));
            // Each test starts from empty tables, so counts such as totalCount = 3 cover only its
            // own rows.
            db.Execute("DELETE FROM ADISYON; DELETE FROM ADISYON_DETAY; DELETE FROM ADISYON_ISLEM; DELETE FROM ADISYON_ODEME; DELETE FROM POS_FIS_MAIN");
        }

        public void Dispose()
        {
            db.Dispose();
            factory.Dispose();
        }

        /// <summary>
        /// LAST_INSERT_ID returns the auto-increment number that the API calls "no". The note is
        /// the table name plus " note", for example "Masa 1 note", and discount is passed as a
        /// negative amount.
        /// </summary>
        private (int no, Guid id) AddOrder(string table, double net, double discount, int state = 0)
        {
            var id = Guid.NewGuid();
            var no = db.ExecuteScalar<int>(
                "INSERT INTO ADISYON (GUID, MASAADI, TUTAR, INDTUTAR, DURUM, ACIKLAMA) VALUES (@id, @table, @net, @discount, @state, @note); SELECT LAST_INSERT_ID()",
                new { id, table, net, discount, state, note = table + " note" });
            return (no, id);
        }

        /// <summary>
        /// Every line has quantity 2, VAT 8, unit price 15 and discount -3.
        /// </summary>
        private void AddLine(int order, string name, bool cancelled = false, bool complimentary = false) =>
            db.Execute(
                "INSERT INTO ADISYON_DETAY (ADISYONID, STOKADI, MIKTAR, KDV, OZELLIKLIBIRIMFIYAT, INDTUTAR, ISIPTAL, ISIKRAM) VALUES (@order, @name, 2, 8, 15, -3, @cancelled, @complimentary)",
                new { order, name, cancelled, complimentary });

        private Task<GetOrderResponse> ListOrders(string query) => client.GetFromJsonAsync<GetOrderResponse>("api/getOrders" + query);

        private Task<HttpResponseMessage> UpdateStatus(StatusRequest request) => client.PostAsJsonAsync("api/updateOrderStatus", request);

        [Fact]
        public async Task ListsOpenOrdersPageByPageOrNamedByNumberOrGuid()
        {
            // Four orders are added, but the one with state 1 is not listed, which leaves three.
            var first = AddOrder("Masa 1", 90, -10);
            AddOrder("Masa 2", 50, 0);
            var third = AddOrder("Masa 3", 20, 0);
            AddOrder("Kapali", 30, 0, state: 1);

            // Page 2 of size 2 holds only the third order, so open orders come out in number
            // order.
            var page = await ListOrders("?pageNumber=2&pageSize=2");
            Assert.Equivalent(new { totalCount = 3, totalPages = 2, currentPage = 2, pageSize = 2 }, page);
            Assert.Equal(third.no, Assert.Single(page.items).no);

            // Without paging parameters the answer reports page 1 of size 9 and holds all three
            // orders.
            var all = await ListOrders("?no=0");
            Assert.Equivalent(new { totalCount = 3, totalPages = 1, currentPage = 1, pageSize = 9 }, all);
            Assert.Equal(3, all.items.Count);

            foreach (var no in new[] { first.no.ToString(), first.id.ToString() })
            {
                var named = await ListOrders("?no=" + no);
                // The subtotal is the net amount minus the stored discount: 90 - (-10) = 100.
                Assert.Equivalent(new { id = first.id, name = "Masa 1", totalAmount = 90.0, subtotalAmount = 100.0, note = "Masa 1 note" },
                    Assert.Single(named.items));
            }
        }

        [Fact]
        public async Task ShowsOrderByNumberOrGuidWithoutCancelledAndComplimentaryLines()
        {
            var order = AddOrder("Masa 1", 90, -10);
            AddLine(order.no, "Pizza");
            AddLine(order.no, "Ayran");
            AddLine(order.no, "Kola", cancelled: true);
            AddLine(order.no, "Tatli", complimentary: true);

            // The id may be either the order number or its Guid string.
            foreach (var id in new[] { order.no.ToString(), order.id.ToString() })
            {
                var shown = await client.GetFromJsonAsync<AdisyonResponse>("api/getOrderById?id=" + id);
                // The stored discount of -10 is shown as 10.
                Assert.Equivalent(new { Id = order.id, No = order.no, TotalAmount = 90.0, SubtotalAmount = 100.0, DiscountAmount = 10.0 }, shown);
                // The cancelled and complimentary lines are dropped, and the rest keep their
                // insertion order.
                Assert.Equal(new[] { "Pizza", "Ayran" }, shown.Items.Select(item => item.Name));
                // The line discount is stored as -3 and shown as 3.
                Assert.Equivalent(new { UnitPrice = 15.0, Vat = 8, Quantity = 2.0, DiscountAmount = 3.0 }, shown.Items[0]);
            }
        }

        [Fact]
        public async Task ClosingOrderRecordsPaymentsAndReceiptAndDropsItFromTheList()
        {
            var order = AddOrder("Masa 1", 90, -10);
            AddLine(order.no, "Pizza");
            // Cash is sent as 50 and card as -40, yet both are stored as negatives below.
            var payments = new List<AdisyonPayment>
            {
                new AdisyonPayment { Type = "CashPayment", Amount = 50 },
                new AdisyonPayment { Type = "CreditCardPayment", Amount = -40 }
            };

            var request = new StatusRequest { id = order.id, no = order.no, status = "CLOSED", payments = payments };

            // The trigger makes the receipt insert fail. The 400 answer and the empty
            // ADISYON_ODEME table show that no payment is kept when the receipt fails. It is
            // dropped at once so the retry below can succeed.
            db.Execute("CREATE TRIGGER RECEIPT_FAILS BEFORE INSERT ON POS_FIS_MAIN FOR EACH ROW SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'receipt failed'");
            var failed = await UpdateStatus(request);
            db.Execute("DROP TRIGGER RECEIPT_FAILS");
            Assert.Equal(HttpStatusCode.BadRequest, failed.StatusCode);
            Assert.Empty(db.Query("SELECT * FROM ADISYON_ODEME"));

            var response = await UpdateStatus(request);

            var shown = await response.Content.ReadFromJsonAsync<AdisyonResponse>();
            Assert.Equal((order.id, "Pizza"), (shown.Id, Assert.Single(shown.Items).Name));
            var krediNo = factory.Services.GetRequiredService<IConfiguration>().GetValue<int>("KrediNo");
            // Cash is stored with KREDINO 0, and card with the configured KrediNo.
            Assert.Equal(new[] { (0, -50m), (krediNo, -40m) },
                db.Query<(int, decimal)>("SELECT KREDINO, TUTAR FROM ADISYON_ODEME WHERE ADISYONID = @no ORDER BY ID", new { order.no }));
            // The receipt's total and paid amount are both 90, the order's net amount, which
            // matches 50 + 40 paid.
            Assert.Equal((90m, 90m), db.QuerySingle<(decimal, decimal)>("SELECT TUTAR, ODEMETUTAR FROM POS_FIS_MAIN WHERE ADISYONID = @no", new { order.no }));
            // A closed order no longer appears in the list.
            Assert.Empty((await ListOrders("")).items);
        }

        [Fact]
        public async Task OtherStatusIsOnlyStored()
        {
            var order = AddOrder("Masa 1", 90, -10);

            // A status other than CLOSED is only written to ADISYON_ISLEM under the order's Guid.
            // No payment or receipt row is written, and the order stays open.
            var response = await UpdateStatus(new StatusRequest { id = order.id, no = order.no, status = "PREPARING" });

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("PREPARING", db.ExecuteScalar<string>("SELECT STATUS FROM ADISYON_ISLEM WHERE GUID = @id", new { order.id }));
            Assert.Equal(0, db.ExecuteScalar<int>("SELECT (SELECT COUNT(*) FROM ADISYON_ODEME) + (SELECT COUNT(*) FROM POS_FIS_MAIN)"));
            Assert.Single((await ListOrders("")).items);
        }

        [Fact]
        public async Task LogsEachRequestAndItsResponse()
        {
            var order = AddOrder("Masa 1", 90, -10);

            await client.GetAsync("api/getOrders?no=" + order.no);

            var lines = factory.Services.GetFakeLogCollector().GetSnapshot()
                .Where(record => record.Category == typeof(RequestResponseLoggingMiddleware).FullName)
                .Select(record => record.Message).ToList();
            // With an empty request body the message ends in a space after the query string.
            Assert.Contains($"Request: GET /api/getOrders ?no={order.no} ", lines);
            // The logged response body is the JSON list, which includes the order's Guid.
            Assert.Contains(lines, line => line.StartsWith("Response: 200 {") && line.Contains(order.id.ToString()));
        }

        [Fact]
        public async Task FailureInServiceAnswersBadRequestWithItsMessage()
        {
            // Without an id the service fails with a NullReferenceException. Its message becomes
            // detail, with a fixed title and the called path as instance.
            var response = await client.GetAsync("api/getOrderById");

            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.Equivalent(new ErrorResponse
            {
                type = "error",
                title = "Sipariş Detayı",
                status = 400,
                detail = new NullReferenceException().Message,
                instance = "/api/getOrderById"
            }, await response.Content.ReadFromJsonAsync<ErrorResponse>());
        }
    }
}
