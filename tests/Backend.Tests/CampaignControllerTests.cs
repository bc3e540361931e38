/*
 * Integration tests that drive the campaign, reward, product-mapping and banner endpoints and
 * check status codes, JSON bodies, written mails and database effects. A shared HttpClient and the
 * Send helper serialize request objects to JSON and parse every reply as JSON, and AssertError
 * pins the 400 replies with their exact Message text. Products are inserted through the mariadb
 * command-line client, and a static counter keeps their ids apart. Each test makes its own
 * campaigns with Guid-based names and uses Guid-based mail addresses, so lookups pick out its own
 * rows among those of other tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Backend.Tests
{
    /// <summary>One test an endpoint of CampaignController, over HTTP on the service that scripts/test.sh starts.</summary>
    public class CampaignControllerTests
    {
        /// <summary>
        /// BACKEND_URL overrides the local default. Since the request paths are relative, a base
        /// address with a path needs a trailing slash for them to append to it.
        /// </summary>
        static readonly HttpClient Http = new HttpClient { BaseAddress = new Uri(Environment.GetEnvironmentVariable("BACKEND_URL") ?? "http://127.0.0.1:8080/") };
        /// <summary>
        /// Product ids start at 1001, because NewProduct increments before use; the counter is
        /// static, so ids stay distinct across all tests of the run.
        /// </summary>
        static int nextProduct = 1000;

        static async Task<(HttpStatusCode Status, JToken Body)> Send(HttpMethod method, string path, object body = null)
        {
            var request = new HttpRequestMessage(method, path);
            // Only requests given a body carry UTF-8 JSON content; GET requests carry none.
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            var response = await Http.SendAsync(request);
            // Every reply is parsed as JSON, error replies included, so an empty or non-JSON body
            // makes the test throw here rather than at its assertion.
            return (response.StatusCode, JToken.Parse(await response.Content.ReadAsStringAsync()));
        }

        static Task<(HttpStatusCode Status, JToken Body)> Get(string path) => Send(HttpMethod.Get, path);
        static Task<(HttpStatusCode Status, JToken Body)> Post(string path, object body) => Send(HttpMethod.Post, path, body);

        /// <summary>
        /// Error replies are expected as 400 with the text in the body's Message property, compared
        /// exactly, spelling included.
        /// </summary>
        static void AssertError(string message, (HttpStatusCode Status, JToken Body) response)
        {
            Assert.Equal(HttpStatusCode.BadRequest, response.Status);
            Assert.Equal(message, (string)response.Body["Message"]);
        }

        /// <summary>
        /// Creates an active campaign with a unique Guid-based name, description Test, icon
        /// icon.png and the given validTo. It asserts 200 and returns the id that the service
        /// answers with as the bare JSON body.
        /// </summary>
        static async Task<int> NewCampaign(string validTo = "2099-12-31")
        {
            var response = await Post("api/en/CreateCampaign", new { CampaignName = "Campaign " + Guid.NewGuid(), CampaignDesc = "Test", validFrom = "2026-01-01", validTo, IsActive = true, CreatedBy = 1, Icon = "icon.png" });
            Assert.Equal(HttpStatusCode.OK, response.Status);
            return (int)response.Body;
        }

        /// <summary>Runs SQL as the wider webshop would: products are not made by this service.</summary>
        static void Sql(string sql)
        {
            // Runs the mariadb client as root on database webshop over the socket in DB_SOCKET,
            // taking the statements from standard input.
            var start = new ProcessStartInfo("mariadb", $"--socket={Environment.GetEnvironmentVariable("DB_SOCKET")} -uroot webshop") { RedirectStandardInput = true, UseShellExecute = false };
            using (var process = Process.Start(start))
            {
                // Supplier 1 goes in first with INSERT IGNORE, so repeated calls do not fail on
                // the existing row, and every product NewProduct makes can use SupplierID 1.
                process.StandardInput.Write("INSERT IGNORE INTO Supplier (SupplierID, QualityLevel) VALUES (1, 3);" + sql);
                // Closing standard input ends the script so the client exits; checking the exit
                // code after the wait makes a failed statement fail the test.
                process.StandardInput.Close();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        /// <summary>
        /// Extra columns and values are passed each with a leading comma. For example, ",
        /// MinimumOrder" and ", 50" on the first call give INSERT INTO Product (ProductID,
        /// ProductName, SupplierID, MinimumOrder) VALUES (1001, 'Product 1001', 1, 50).
        /// </summary>
        static int NewProduct(string columns = "", string values = "")
        {
            int id = ++nextProduct;
            Sql($"INSERT INTO Product (ProductID, ProductName, SupplierID{columns}) VALUES ({id}, 'Product {id}', 1{values});");
            return id;
        }

        /// <summary>
        /// Reads every file in MAIL_DIR and keeps those whose text holds a To: line for the
        /// address, so the Guid-based addresses keep other tests' mails out of the count.
        /// </summary>
        static string[] Mails(string email) =>
            Directory.GetFiles(Environment.GetEnvironmentVariable("MAIL_DIR")).Select(File.ReadAllText).Where(m => m.Contains("To: " + email)).ToArray();

        [Fact]
        public async Task CreateCampaignRefusesATakenName()
        {
            string name = "Campaign " + Guid.NewGuid();
            var created = await Post("api/en/CreateCampaign", new { CampaignName = name, CampaignDesc = "d" });
            // The first reply is the new campaign id, which must be positive; the second create
            // uses the same name with another description and must be refused.
            Assert.True((int)created.Body > 0);
            AssertError("Campaign already Avaliable", await Post("api/en/CreateCampaign", new { CampaignName = name, CampaignDesc = "again" }));
        }

        [Fact]
        public async Task UpdateCampaign()
        {
            int id = await NewCampaign();
            // Changes every field, then reads the campaign back to check the new name; CampaignId
            // -1 must give the generic retry error.
            var updated = await Post("api/en/UpdateCampaign", new { CampaignId = id, CampaignName = "Renamed " + id, CampaignDesc = "New", validFrom = "2026-02-01", validTo = "2099-01-01", IsActive = false });
            Assert.True((bool)updated.Body);
            Assert.Equal("Renamed " + id, (string)(await Get("api/Campaign/" + id)).Body[0]["CampaignName"]);
            AssertError("Please try again after sometime", await Post("api/en/UpdateCampaign", new { CampaignId = -1, CampaignName = "None" }));
        }

        [Fact]
        public async Task ListCampaignsPagedAndThoseWithProducts()
        {
            int withProduct = await NewCampaign();
            int withoutProduct = await NewCampaign();
            // Mapping a product is what makes this campaign appear under IsProductMap=true while
            // the other one does not.
            await Get($"api/en/CampaignProduct/1/{withProduct}/{NewProduct()}");

            var all = (await Get("api/Campaign?pageSize=1000&pageIndex=1")).Body;
            // The stored icon name comes back as a URL ending in /CampaignIcon/icon.png.
            Assert.Contains(all, c => (int)c["CampaignId"] == withoutProduct && ((string)c["Icon"]).EndsWith("/CampaignIcon/icon.png"));
            // With page size 1, page 2 holds exactly one campaign, since at least the two above
            // exist.
            Assert.Single((await Get("api/Campaign?pageSize=1&pageIndex=2")).Body);
            var mapped = (await Get("api/Campaign?pageSize=1000&pageIndex=1&IsProductMap=true")).Body;
            Assert.Contains(mapped, c => (int)c["CampaignId"] == withProduct);
            Assert.DoesNotContain(mapped, c => (int)c["CampaignId"] == withoutProduct);
        }

        [Fact]
        public async Task OneCampaign()
        {
            int id = await NewCampaign();
            // The id route answers with an array, here of exactly one campaign.
            var campaign = (await Get("api/Campaign/" + id)).Body.Single();
            Assert.Equal("Test", (string)campaign["CampaignDesc"]);
            Assert.True((bool)campaign["IsActive"]);
        }

        [Fact]
        public async Task RewardPointsCreditOnceAndMail()
        {
            int id = await NewCampaign();
            string email = Guid.NewGuid() + "@example.com";
            // The same reward object is posted twice, and only the first post may credit.
            var reward = new { UserId = 501, RewardPoints = 100, CampaignId = id, IsActive = true, Desc = "Welcome", IsPointAdd = true, Email = email };
            Assert.True((bool)(await Post("api/en/Campaign/RewardPoints", reward)).Body);
            var mails = Mails(email);
            // A single credit writes two mails to the address. One has the subject Welcome to our
            // webshop, and both name the 100 points.
            Assert.Equal(2, mails.Length);
            Assert.Contains(mails, m => m.Contains("Subject: Welcome to our webshop"));
            Assert.All(mails, m => Assert.Contains("100 reward points", m));
            AssertError("Campaign already Added for the User", await Post("api/en/Campaign/RewardPoints", reward));
            // An unknown campaign gives "Please try after sometime", which differs in wording from
            // the update endpoint's error.
            AssertError("Please try after sometime", await Post("api/en/Campaign/RewardPoints", new { UserId = 501, RewardPoints = 1, CampaignId = -1, Email = email }));
        }

        [Fact]
        public async Task ExtraRewardsOnlyOnAvailableCampaigns()
        {
            int id = await NewCampaign();
            // validTo falls on the day after the validFrom that NewCampaign sets, so this campaign
            // is expected to count as not available.
            int expired = await NewCampaign("2026-01-02");
            string email = Guid.NewGuid() + "@example.com";
            Assert.True((bool)(await Post("api/en/Campaign/ExtraRewards", new { UserId = 502, RewardPoints = 30, CampaignId = id, Email = email })).Body);
            // Unlike RewardPoints, ExtraRewards may credit the same user and campaign twice: 30 +
            // 20 gives the balance of 50, with one Reward points credited mail for each credit.
            Assert.True((bool)(await Post("api/en/Campaign/ExtraRewards", new { UserId = 502, RewardPoints = 20, CampaignId = id, Email = email })).Body);
            Assert.Equal(2, Mails(email).Count(m => m.Contains("Subject: Reward points credited")));
            Assert.Equal(50, (int)(await Get("api/en/UserCampaignList/502")).Body.Single()["BalancePoints"]);
            AssertError("Campaign not avaliable", await Post("api/en/Campaign/ExtraRewards", new { UserId = 502, RewardPoints = 5, CampaignId = -1, Email = email }));
            AssertError("Campaign not avaliable", await Post("api/en/Campaign/ExtraRewards", new { UserId = 502, RewardPoints = 5, CampaignId = expired, Email = email }));
        }

        [Fact]
        public async Task MappedRewardListPaged()
        {
            int first = await NewCampaign(), second = await NewCampaign();
            foreach (int id in new[] { first, second })
                await Post("api/en/Campaign/RewardPoints", new { UserId = 503, RewardPoints = id, CampaignId = id, Email = "list@example.com" });
            // Page 2 of size 1 is expected to hold the campaign that was created and credited
            // second.
            var page = (await Get("api/en/Campaign/MappedUserRewardList/503?pageSize=1&pageIndex=2")).Body.Single();
            Assert.Equal(second, (int)page["CampaignId"]);
            Assert.Equal(second, (int)page["BalancePoints"]);
            Assert.Equal(503, (int)page["UserID"]);
        }

        [Fact]
        public async Task MapAProductOnce()
        {
            int campaign = await NewCampaign(), product = NewProduct();
            Assert.True((bool)(await Get($"api/en/CampaignProduct/1/{campaign}/{product}")).Body);
            // Mapping the same product to the same campaign again is refused.
            AssertError("Product already Mapped", await Get($"api/en/CampaignProduct/1/{campaign}/{product}"));
        }

        [Fact]
        public async Task RemoveAMappedProduct()
        {
            int campaign = await NewCampaign(), product = NewProduct();
            await Get($"api/en/CampaignProduct/1/{campaign}/{product}");
            Assert.True((bool)(await Get($"api/en/DeleteProduct/1/{campaign}/{product}")).Body);
            // Deleting a mapping that no longer exists fails with Please try again.
            AssertError("Please try again", await Get($"api/en/DeleteProduct/1/{campaign}/{product}"));
        }

        [Fact]
        public async Task CampaignsWithProductCounts()
        {
            int campaign = await NewCampaign();
            await Get($"api/en/CampaignProduct/1/{campaign}/{NewProduct()}");
            await Get($"api/en/CampaignProduct/1/{campaign}/{NewProduct()}");
            var list = (await Get("api/en/CampaignProductList?pageSize=1000&pageIndex=1")).Body;
            // Filtering by id keeps other tests' campaigns out; ProductCount must equal the two
            // products mapped here.
            Assert.Equal(2, (int)list.Single(c => (int)c["CampaignId"] == campaign)["ProductCount"]);
        }

        [Fact]
        public async Task CampaignProductsWithPrices()
        {
            int campaign = await NewCampaign();
            // The mug has a minimum order of 50 and 25 percent VAT.
            int mug = NewProduct(", MinimumOrder, VATPercentage", ", 50, 25");
            int line = mug * 10;
            // Two price blocks are set up: 50–99 at 4.00 and 100 up at 3.50, each with a 0.80
            // print fee. Customer 77 gets a fixed logo on the mug. The rows reuse the mug id and
            // mug id + 1 as their ids.
            Sql($@"INSERT INTO ProductPrice VALUES ({mug}, {mug}, 50, 99, 4.00), ({mug + 1}, {mug}, 100, 2147483647, 3.50);
                INSERT INTO ProductPrintPrice VALUES ({mug}, 1, 1, 1, 1, FALSE, 0.80), ({mug + 1}, 1, 1, 1, 1, FALSE, 0.80);
                INSERT INTO CustomerProductFixedLogo VALUES (77, {mug}, 1, 1, 1, 1);
                INSERT INTO ProductColor VALUES ({mug}, 'Red');");
            // The pen has no ProductPrice rows; its prices come from its priority production line.
            int pen = NewProduct(", MinimumOrder, VATPercentage, PriorityProductionLineID", $", 100, 25, {line}");
            Sql($@"INSERT INTO ProductionLine VALUES ({line}, {pen}, CURDATE() + INTERVAL 30 DAY, NULL, NULL, 250);
                INSERT INTO ProductionLinePrice VALUES ({line}, {line}, 1, 299, 1.00), ({line + 1}, {line}, 300, 999, 0.80), ({line + 2}, {line}, 1000, 2147483647, 0.60);
                INSERT INTO CampaignTranslation VALUES ({campaign}, 'de', 'Sommer', 'Sommeraktion');");
            await Get($"api/en/CampaignProduct/1/{campaign}/{mug}");
            await Get($"api/en/CampaignProduct/1/{campaign}/{pen}");

            // Reading as customer 77 adds that customer's 0.80 logo fee before VAT: (4.00 + 0.80)
            // × 1.25 = 6.00 and (3.50 + 0.80) × 1.25 = 5.375, rounded to 5.38.
            var result = (await Get($"api/en/CampaignProduct/{campaign}/77")).Body.Single();
            Assert.Equal(2, (int)result["NumberOfProducts"]);
            // The German translation inserted above comes back as the campaign's first
            // translation.
            Assert.Equal("Sommer", (string)result["Translations"][0]["Name"]);
            var products = result["Products"];
            var mugPrices = products.Single(p => (int)p["ProductID"] == mug)["ProductPrices"].Select(p => (decimal)p["Price"]);
            Assert.Equal(new[] { 6.00m, 5.38m }, mugPrices);
            Assert.Equal("Red", (string)products.Single(p => (int)p["ProductID"] == mug)["ProductColors"][0]);
            var penResult = products.Single(p => (int)p["ProductID"] == pen);
            // The production line prices with VAT are 1.00, 0.80 and 0.60 × 1.25, giving 1.25,
            // 1.00 and 0.75.
            Assert.Equal(new[] { 1.25m, 1.00m, 0.75m }, penResult["ProductPrices"].Select(p => (decimal)p["Price"]));
            // These are the same figures ProcessDataSetTests traces for 350 reached against a next
            // block starting at 1000: 35 percent, with 650 to go.
            Assert.Equal(35, (int)penResult["NextPriceDropPercentage"]);
            Assert.Equal(650, (int)penResult["NextPriceDropQuantity"]);
        }

        [Fact]
        public async Task CustomersCampaigns()
        {
            int campaign = await NewCampaign();
            // Crediting points is what puts the campaign on the user's list.
            await Post("api/en/Campaign/RewardPoints", new { UserId = 504, RewardPoints = 10, CampaignId = campaign, Email = "user@example.com" });
            var entry = (await Get("api/en/UserCampaignList/504")).Body.Single();
            Assert.Equal(campaign, (int)entry["CampaignId"]);
            Assert.True((int)entry["RewardId"] > 0);
            // Like the campaign list, the user's list turns the stored icon name into a URL.
            Assert.EndsWith("/CampaignIcon/icon.png", (string)entry["Icon"]);
        }

        /// <summary>
        /// Creates a banner for a unique company mail and checks the true reply. Because the create
        /// call returns no id, it then finds the banner among GetBanners by that mail.
        /// </summary>
        static async Task<JToken> NewBanner(string email)
        {
            var created = await Post("api/en/Campaign/CreateBanner", new { FirstName = "Ann", CompanyEmail = email, Product1 = 1, Quantity1 = 500, TypeofLogo = 2, DigitalProducts = true, AnnualBudget = 2500.50m, Target_Audience = 1 });
            Assert.True((bool)created.Body);
            return (await Get("api/en/Campaign/GetBanners")).Body.Single(b => (string)b["CompanyEmail"] == email);
        }

        [Fact]
        public async Task CreateBanner()
        {
            var banner = await NewBanner(Guid.NewGuid() + "@example.com");
            // The decimal budget keeps its cents, and the TypeofLogo sent comes back as LogoType.
            Assert.Equal(2500.50m, (decimal)banner["AnnualBudget"]);
            Assert.Equal(2, (int)banner["LogoType"]);
        }

        [Fact]
        public async Task BannerMaster()
        {
            // Ensures at least one product exists, so BannerProducts has something to list.
            NewProduct();
            var master = (await Get("api/en/Campaign/GetBannerMaster")).Body;
            // The logo print types are expected by name in exactly this order.
            Assert.Equal(new[] { "Print", "Embroidery", "Engraving" }, master["LogoPrintTypes"].Select(l => (string)l["Name"]));
            Assert.Equal(3, master["TargetAudiences"].Count());
            Assert.NotEmpty(master["BannerProducts"]);
        }

        [Fact]
        public async Task BannerList()
        {
            var first = await NewBanner(Guid.NewGuid() + "@example.com");
            var second = await NewBanner(Guid.NewGuid() + "@example.com");
            var list = (await Get("api/en/Campaign/GetBanners")).Body;
            // GetBanners lists newest first, so the banner made second sits at index 0.
            Assert.Equal((int)second["BannerInfoId"], (int)list[0]["BannerInfoId"]);
            Assert.Contains(list, b => (int)b["BannerInfoId"] == (int)first["BannerInfoId"]);
        }

        [Fact]
        public async Task OneBanner()
        {
            string email = Guid.NewGuid() + "@example.com";
            int id = (int)(await NewBanner(email))["BannerInfoId"];
            Assert.Equal(email, (string)(await Get("api/en/Campaign/GetBanner/" + id)).Body.Single()["CompanyEmail"]);
            // An unknown id gives an empty array, not an error.
            Assert.Empty((await Get("api/en/Campaign/GetBanner/-1")).Body);
        }
    }
}
