/*
 * Exposes campaign, reward, campaign-product mapping and banner operations as Web API actions.
 * Each action creates a fresh CampaignBO, awaits one call on it and translates the result for the
 * HTTP caller. Integer status codes from the data layer become either a return value or an
 * HttpResponseException carrying a 400 Bad Request message. List actions read pageSize and
 * pageIndex from the current request's query string and fall back to 1 when a parameter is absent.
 * Banner master data is built once from a three-table DataSet, then kept in the ASP.NET
 * application cache under the key "BannerProduct", which every request shares.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Net;
using System.Net.Http;
using Models;
using DataLayer;
using System.Data;

namespace WebService.Controllers
{
    /// <summary>
    /// Apart from the configured URL field and the shared cache used by GetBannerMaster, no state
    /// lives on the controller; every action builds its own CampaignBO and, where needed, its own
    /// UsersController.
    /// </summary>
    public class CampaignController : ApiController
    {
        /// <summary>
        /// Read from app settings each time a controller instance is created; if the
        /// EmailTemplateImagesUrl key is missing, ToString is called on null and construction
        /// throws NullReferenceException.
        /// </summary>
        private string EmailTemplateImagesUrl = ConfigurationManager.AppSettings["EmailTemplateImagesUrl"].ToString();

        /// <summary>
        /// Create Campaign
        /// </summary>
        /// <param name="ObjCampaign"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/{language_id}/CreateCampaign")]
        public async Task<int> CreateCampaign(Campaign ObjCampaign)
        {
            // The returned integer serves as both result and status. A positive value such as 57
            // is returned unchanged, 0 becomes the "already available" error, and any negative
            // value becomes the generic retry error.
            int IsExists = await new CampaignBO().CreateCampaign(ObjCampaign);

            if (IsExists > 0)
                return IsExists;
            else if (IsExists == 0)
                throw new HttpResponseException(Request.CreateErrorResponse(HttpStatusCode.BadRequest, "Campaign already Avaliable"));
            else
                throw new HttpResponseException(Request.CreateErrorResponse(HttpStatusCode.BadRequest, "Please try again after sometime"));
        }

        /// <summary>
        /// Update campaign detaisl
        /// </summary>
        /// <param name="ObjCampaign"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/{language_id}/UpdateCampaign")]
        public async Task<bool> UpdateCampaign(Campaign ObjCampaign)
        {
            // Only a true result reaches the caller; false is never returned and surfaces as a 400
            // response instead.
            bool IsSuccess = await new CampaignBO().UpdateCampaign(ObjCampaign);

            if (IsSuccess)
                return true;
            else
                throw new HttpResponseException(Request.CreateErrorResponse(HttpStatusCode.BadRequest, "Please try again after sometime"));
        }

        /// <summary>
        /// Get Campaign details
        /// </summary>
        /// <returns></returns>
        public async Task<List<Campaign>> GetCampaign()
        {
            // These defaults apply when a query parameter is absent, so a request with no query
            // string asks for page 1 with one item and IsProductMap false.
            int PageSize = 1;
            int PageIndex = 1;
            bool IsProductMap = false;
            // int.TryParse writes 0 to the out variable when parsing fails, so ?pageSize=abc
            // yields a page size of 0 rather than the default of 1.
            if (HttpContext.Current.Request.QueryString["pageSize"] != null)
                int.TryParse(HttpContext.Current.Request.QueryString["pageSize"].ToString(), out PageSize);
            if (HttpContext.Current.Request.QueryString["pageIndex"] != null)
                int.TryParse(HttpContext.Current.Request.QueryString["pageIndex"].ToString(), out PageIndex);
            // Convert.ToBoolean accepts only "true" or "false", ignoring case; any other text
            // throws FormatException, and nothing here catches it.
            if (HttpContext.Current.Request.QueryString["IsProductMap"] != null)
                IsProductMap = Convert.ToBoolean(HttpContext.Current.Request.QueryString["IsProductMap"].ToString());

            return await new CampaignBO().GetCampaigns(PageSize, PageIndex, IsProductMap);
        }

        /// <summary>
        /// Get Campaign details
        /// </summary>
        /// <returns></returns>
        public async Task<List<Campaign>> GetCampaign(int Id)
        {
            // Unlike the create and update actions, no status translation happens here; the list
            // comes back exactly as the business layer returns it.
            return await new CampaignBO().GetCampaign(Id);
        }

        /// <summary>
        /// Reward points to Customer
        /// </summary>
        /// <param name="ObjAddRewards"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/{language_id}/Campaign/RewardPoints")]
        public async Task<bool> AddRewards(AddRewards ObjAddRewards)
        {
            // Status mapping: 0 is a failure, 1 means this campaign was already credited to the
            // user, and 2 means points were added. Any other value falls through and returns false
            // without an error.
            int IsReedem = await new CampaignBO().AddRewardPoints(ObjAddRewards);

            if (IsReedem == 0)
                throw new HttpResponseException(Request.CreateErrorResponse(HttpStatusCode.BadRequest, "Please try after sometime"));
            else if (IsReedem == 1)
                throw new HttpResponseException(Request.CreateErrorResponse(HttpStatusCode.BadRequest, "Campaign already Added for the User"));
            else if (IsReedem == 2)
            {
                // Two mails go out in order, a welcome mail and then a credit confirmation, both
                // in language "en" and carrying the campaign id and points from the request;
                // AddExtraRewards sends only the second.
                new UsersController().SendUserMail("", "", ObjAddRewards.Email, "", "en", ObjAddRewards.UserId, "", "", false, false, "ChildWelcomeMail", false, "", ObjAddRewards.CampaignId, ObjAddRewards.RewardPoints);
                new UsersController().SendUserMail("", "", ObjAddRewards.Email, "", "en", ObjAddRewards.UserId, "", "", false, false, "RewardCreditSuccess", false, "", ObjAddRewards.CampaignId, ObjAddRewards.RewardPoints);
                return true;
            }

            // Reached only for codes other than 0, 1 and 2.
            return false;
        }

        /// <summary>
        /// Reward points to Customer
        /// </summary>
        /// <param name="ObjAddRewards"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/{language_id}/Campaign/ExtraRewards")]
        public async Task<bool> AddExtraRewards(AddRewards ObjAddRewards)
        {
            // Uses the same codes as AddRewards, except that 1 here means the campaign is not
            // available rather than already added.
            int IsReedem = await new CampaignBO().AddExtraReward(ObjAddRewards);

            if (IsReedem == 0)
                throw new HttpResponseException(Request.CreateErrorResponse(HttpStatusCode.BadRequest, "Please try after sometime"));
            else if (IsReedem == 1)
                throw new HttpResponseException(Request.CreateErrorResponse(HttpStatusCode.BadRequest, "Campaign not avaliable"));
            else if (IsReedem == 2)
            {
                // Only the credit confirmation is sent for extra rewards, with the points taken
                // from the request rather than from the stored result.
                new UsersController().SendUserMail("", "", ObjAddRewards.Email, "", "en", ObjAddRewards.UserId, "", "", false, false, "RewardCreditSuccess", false, "", ObjAddRewards.CampaignId, ObjAddRewards.RewardPoints);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get Reward Points list for customer
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("api/{language_id}/Campaign/MappedUserRewardList/{UserId}")]
        public async Task<List<CampaingMappedUser>> GetMappedRewardList(int UserId)
        {
            // Uses the same query-string paging as GetCampaign without the IsProductMap flag; a
            // non-numeric value also becomes 0 here.
            int PageSize = 1;
            int PageIndex = 1;
            if (HttpContext.Current.Request.QueryString["pageSize"] != null)
                int.TryParse(HttpContext.Current.Request.QueryString["pageSize"].ToString(), out PageSize);
            if (HttpContext.Current.Request.QueryString["pageIndex"] != null)
                int.TryParse(HttpContext.Current.Request.QueryString["pageIndex"].ToString(), out PageIndex);

            return await new CampaignBO().GetMappedRewardList(PageSize, PageIndex, UserId);
        }

        /// <summary>
        /// Create Campaign product mapping
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="CampaignId"></param>
        /// <param name="ProductId"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("api/{language_id}/CampaignProduct/{UserId}/{CampaignId}/{ProductId}")]
        public async Task<bool> CreateCampaignProduct(int UserId, int CampaignId, int ProductId)
        {
            // The business call takes ProductId, CampaignId and UserId, the reverse of the route
            // order. Code 1 is a duplicate mapping and raises 400, 2 is success, and anything else
            // returns false.
            int IsExists = await new CampaignBO().CreateCampaignProduct(ProductId, CampaignId, UserId);

            if (IsExists == 1)
                throw new HttpResponseException(Request.CreateErrorResponse(HttpStatusCode.BadRequest, "Product already Mapped"));

            return IsExists == 2 ? true : false;
        }

        /// <summary>
        /// Delete Campaign Produt mapping
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="CampaignId"></param>
        /// <param name="ProductId"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("api/{language_id}/DeleteProduct/{UserId}/{CampaignId}/{ProductId}")]
        public async Task<bool> DeleteMappedCampaignProduct(int UserId, int CampaignId, int ProductId)
        {
            // Arguments again run product, campaign, user. Code 1 raises a retry error, 2 returns
            // true, and other codes return false.
            int IsExists = await new CampaignBO().DeleteCampaignProduct(ProductId, CampaignId, UserId);

            if (IsExists == 1)
                throw new HttpResponseException(Request.CreateErrorResponse(HttpStatusCode.BadRequest, "Please try again"));

            return IsExists == 2 ? true : false;
        }

        /// <summary>
        /// Get campaign product mapping
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("api/{language_id}/CampaignProductList")]
        public async Task<List<CampaingMappedUser>> GetCampaignProductList()
        {
            // Paging defaults to page 1 of size 1 when the parameters are absent, as in the other
            // list actions.
            int PageSize = 1;
            int PageIndex = 1;
            if (HttpContext.Current.Request.QueryString["pageSize"] != null)
                int.TryParse(HttpContext.Current.Request.QueryString["pageSize"].ToString(), out PageSize);
            if (HttpContext.Current.Request.QueryString["pageIndex"] != null)
                int.TryParse(HttpContext.Current.Request.QueryString["pageIndex"].ToString(), out PageIndex);

            return await new CampaignBO().GetCampaignProductList(PageSize, PageIndex);
        }

        /// <summary>
        /// Get campaign details based on id
        /// </summary>
        /// <param name="Campaignid"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("api/{language_id}/CampaignProduct/{Campaignid}/{CustomerId}")]
        public async Task<List<CampaignProduct>> GetCampaignProductList(int Campaignid, int CustomerId)
        {
            // Fixed values true, null and null are passed alongside the campaign and customer ids.
            // This route has two segments after CampaignProduct, which separates it from the
            // three-segment mapping route above.
            return await new CampaignBO().GetCampaignProductList(Campaignid, true, null, null, CustomerId);
        }

        /// <summary>
        /// Get campaign details based on user id
        /// </summary>
        /// <param name="UserId"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("api/{language_id}/UserCampaignList/{UserId}")]
        public async Task<List<CampaingMappedUser>> UserCampaignList(int UserId)
        {
            // The user id from the route is passed straight through, and the list is returned
            // without any status mapping.
            return await new CampaignBO().GetUserCampaignList(UserId);
        }

        /// <summary>
        /// Create banner
        /// </summary>
        /// <param name="ObjBannerList"></param>
        /// <returns></returns>
        [HttpPost]
        [Route("api/{language_id}/Campaign/CreateBanner")]
        public async Task<bool> CreateBanner(BannerList ObjBannerList)
        {
            // Any positive value counts as success; zero or a negative value becomes a 400 with
            // the form error message.
            int IsSuccess = await new CampaignBO().CreateBanner(ObjBannerList);

            if (IsSuccess > 0)
                return true;
            else
                throw new HttpResponseException(Request.CreateErrorResponse(HttpStatusCode.BadRequest, "Unable to create the form.Please try again"));
        }

        /// <summary>
        /// Get Banner Master Data
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("api/{language_id}/Campaign/GetBannerMaster")]
        public async Task<BannerDataMaster> GetBannerMaster()
        {
            // The cached object is shared across all requests, so a hit returns it at once without
            // touching the database.
            BannerDataMaster BannerDataMasters = HttpContext.Current.Cache["BannerProduct"] as BannerDataMaster;
            if (BannerDataMasters == null)
            {
                BannerDataMasters = new BannerDataMaster();

                // Indexing below assumes the tables come in a fixed order (products, logo print
                // types, target audiences) and that all three are present whenever any table
                // exists.
                var ds = await new CampaignBO().GetBannerProducts();
                // If the set has no tables, the lists on the new object are never assigned, and
                // that object is still cached below.
                if (ds.Tables.Count > 0)
                {
                    List<BannerProduct> BannerProducts = new List<BannerProduct>();
                    List<LogoPrintType> LogoPrintTypes = new List<LogoPrintType>();
                    List<TargetAudience> TargetAudiences = new List<TargetAudience>();

                    // Each table is mapped row by row, and an empty table still yields an assigned
                    // empty list. For example, two products, no logos and one audience give lists
                    // of 2, 0 and 1 items.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            BannerProduct ObjBannerProduct = new BannerProduct
                            {
                                ProductId = Convert.ToInt32(row["ProductId"]),
                                ProductName = row["ProductName"].ToString()
                            };
                            BannerProducts.Add(ObjBannerProduct);
                        }
                    }

                    if (ds.Tables[1].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[1].Rows)
                        {
                            // The LogoId and Type columns feed PrintLogoId and Name, so renaming
                            // those columns in the query changes what this mapping must read.
                            LogoPrintType ObjLogoPrint = new LogoPrintType()
                            {
                                PrintLogoId = Convert.ToInt32(row["LogoId"]),
                                Name = row["Type"].ToString()
                            };
                            LogoPrintTypes.Add(ObjLogoPrint);
                        }
                    }

                    if (ds.Tables[2].Rows.Count > 0)
                    {
                        foreach (DataRow row in ds.Tables[2].Rows)
                        {
                            TargetAudience ObjTargetAudience = new TargetAudience()
                            {
                                Id = Convert.ToInt32(row["Id"]),
                                CustomerType = row["CustomerType"].ToString()
                            };
                            TargetAudiences.Add(ObjTargetAudience);
                        }
                    }

                    BannerDataMasters.BannerProducts = BannerProducts;
                    BannerDataMasters.LogoPrintTypes = LogoPrintTypes;
                    BannerDataMasters.TargetAudiences = TargetAudiences;
                }

                // Stored through the Cache indexer with no expiration or dependency, so the data
                // stays until the cache removes it or the application restarts. Requests that
                // arrive before this store each query the database themselves.
                HttpContext.Current.Cache["BannerProduct"] = BannerDataMasters;
            }

            return BannerDataMasters;
        }

        /// <summary>
        /// Get Banner list
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("api/{language_id}/Campaign/GetBanners")]
        public async Task<DataTable> GetBannerList()
        {
            // Returns the raw DataTable from the business layer, so the serialized response shape
            // follows its columns.
            return await new CampaignBO().GetBannerList();
        }

        /// <summary>
        /// Get Banner detailsby id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        [HttpGet]
        [Route("api/{language_id}/Campaign/GetBanner/{Id}")]
        public async Task<DataTable> GetBanner(int Id)
        {
            // Passes the Id straight through for a single banner and returns its DataTable as is.
            return await new CampaignBO().GetBanner(Id);
        }
    }
}
