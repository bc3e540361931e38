/*
 * Reads and writes campaign, reward, campaign-product and banner data through SQL Server stored
 * procedures. Each public method opens a connection from the base class, binds its arguments or
 * model fields as named parameters, and runs one procedure. It then returns a scalar converted to
 * int or bool, a list of models mapped row by row, or the raw DataSet or DataTable, and closes the
 * connection in a finally block. The five-argument GetCampaignProductList overload loads twelve
 * result sets into one DataSet and hands them to ProcessDataSet. ProcessDataSet builds each
 * campaign and calls ProcessProductBlockDataRows for its products, which in turn calls
 * ProcessProductBlockPricesDataRows to turn price tiers into VAT-inclusive prices. Apart from the
 * connection taken from the base class, the class holds no state, so calls can come in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using Models;
namespace DataLayer
{
    /// <summary>
    /// Inherits OpenConnection and CloseConnection from BaseClass. Every database method here calls
    /// OpenConnection before its try block and CloseConnection in its finally block, so the
    /// connection is released whether the procedure succeeds or throws. The class has no fields, so
    /// separate calls share nothing but whatever the base class provides.
    /// </summary>
    public class CampaignBO : BaseClass
    {
        /// <summary>
        /// Nothing to initialise, because every method gets its own connection.
        /// </summary>
        public CampaignBO()
        {
        }
        /// <summary>
        /// Sends the campaign's seven descriptive fields to AddCampaign and returns the first
        /// column of the first row the procedure yields, as an int. If the procedure returns no
        /// rows, ExecuteScalarAsync gives null and Convert.ToInt32(null) turns that into 0. A
        /// DBNull scalar would instead throw InvalidCastException from Convert.ToInt32.
        /// </summary>
        public async Task<int> CreateCampaign(Models.Campaign ObjCampaign)
        {
            // The connection is opened outside the try block, so if OpenConnection itself throws,
            // the finally block never runs and there is nothing to close.
            SqlConnection connection = OpenConnection();
            int Result = 0;
            try
            {
                SqlCommand command = connection.CreateCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "[dbo].[AddCampaign]";
                // Parameters are bound by name, so their order does not matter, but each name must
                // match the procedure's parameter. A C# null value is not sent as SQL NULL;
                // ADO.NET then omits the parameter, so the procedure uses its declared default, or
                // fails if it has none.
                command.Parameters.Add(new SqlParameter("CampaignName", ObjCampaign.CampaignName));
                command.Parameters.Add(new SqlParameter("CampaignDesc", ObjCampaign.CampaignDesc));
                command.Parameters.Add(new SqlParameter("validFrom", ObjCampaign.validFrom));
                command.Parameters.Add(new SqlParameter("validTo", ObjCampaign.validTo));
                command.Parameters.Add(new SqlParameter("IsActive", ObjCampaign.IsActive));
                command.Parameters.Add(new SqlParameter("CreatedBy", ObjCampaign.CreatedBy));
                command.Parameters.Add(new SqlParameter("Icon", ObjCampaign.Icon));

                // Only the first cell of the first result set is read; any further rows or columns
                // the procedure returns are ignored.
                Result = Convert.ToInt32(await command.ExecuteScalarAsync());
            }
            catch (Exception ex)
            {

                // The exception reaches the caller only after the finally block below has closed
                // the connection.
                throw ex;
            }
            finally
            {
                CloseConnection(connection);
            }
            return Result;
        }
        /// <summary>
        /// Sends the same fields as CreateCampaign, plus CampaignId to pick the row, to
        /// UpdateCampaign. It reports success as a boolean taken from the procedure's scalar result
        /// rather than from a row count.
        /// </summary>
        public async Task<bool> UpdateCampaign(Models.Campaign ObjCampaign)
        {
            SqlConnection connection = OpenConnection();
            bool Result = false;
            try
            {
                SqlCommand command = connection.CreateCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "[dbo].[UpdateCampaign]";
                command.Parameters.Add(new SqlParameter("CampaignName", ObjCampaign.CampaignName));
                command.Parameters.Add(new SqlParameter("CampaignDesc", ObjCampaign.CampaignDesc));
                command.Parameters.Add(new SqlParameter("validFrom", ObjCampaign.validFrom));
                command.Parameters.Add(new SqlParameter("validTo", ObjCampaign.validTo));
                command.Parameters.Add(new SqlParameter("IsActive", ObjCampaign.IsActive));
                command.Parameters.Add(new SqlParameter("CampaignId", ObjCampaign.CampaignId));
                command.Parameters.Add(new SqlParameter("CreatedBy", ObjCampaign.CreatedBy));
                command.Parameters.Add(new SqlParameter("Icon", ObjCampaign.Icon));
                // Any positive scalar counts as success: a result of 1 gives true, while 0, a
                // negative value or no rows at all (null, converted to 0) give false.
                Result = Convert.ToInt32(await command.ExecuteScalarAsync()) > 0;
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                CloseConnection(connection);
            }
            return Result;
        }

        /// <summary>
        /// Returns one page of campaigns. PageSize, PageIndex and IsProductMap go straight to
        /// GetCampaigns, so all paging and filtering happen inside the procedure. The method
        /// contains no await, so its task is already complete when it returns.
        /// </summary>
        public async Task<List<Models.Campaign>> GetCampaigns(int PageSize, int PageIndex, bool IsProductMap)
        {
            SqlConnection connection = OpenConnection();
            // Despite its name, ds is a single DataTable, filled from the procedure's first result
            // set.
            DataTable ds = new DataTable();
            List<Campaign> List = new List<Campaign>();
            try
            {
                SqlCommand command = connection.CreateCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "[dbo].[GetCampaigns]";
                command.Parameters.Add(new SqlParameter("PageSize", PageSize));
                command.Parameters.Add(new SqlParameter("PageIndex", PageIndex));
                command.Parameters.Add(new SqlParameter("IsProductMap", IsProductMap));
                // The adapter gets a command whose connection is already open; Fill then leaves
                // the connection open, which is why CloseConnection is still needed in finally.
                using (SqlDataAdapter da = new SqlDataAdapter(command))
                {
                    da.Fill(ds);
                }
                // With no rows the list stays empty, so callers get an empty list and never null.
                if (ds.Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Rows.Count; i++)
                    {
                        // ValidFrom and ValidTo are copied as their ToString text, so the model
                        // receives strings whatever the column type. IsActive goes through
                        // Convert.ToBoolean, which throws on DBNull, while a DBNull CampaignId
                        // becomes 0. Icon becomes the FilesURL40 app setting followed by
                        // "/CampaignIcon/" and the file name: with the setting "X" and the icon
                        // "a.png" it is "X/CampaignIcon/a.png", and a DBNull icon gives null.
                        Campaign ObjProduct = new Campaign
                        {
                            CampaignName = ds.Rows[i]["CampaignName"].ToString(),
                            CampaignDesc = ds.Rows[i]["CampaignDesc"].ToString(),
                            validFrom = ds.Rows[i]["ValidFrom"].ToString(),
                            validTo = ds.Rows[i]["ValidTo"].ToString(),
                            IsActive = Convert.ToBoolean(ds.Rows[i]["IsActive"]),
                            CampaignId = ds.Rows[i]["CampaignId"] == DBNull.Value ? 0 : Convert.ToInt32(ds.Rows[i]["CampaignId"]),
                            Icon = ds.Rows[i]["Icon"] != DBNull.Value ? ConfigurationManager.AppSettings["FilesURL40"] + "/CampaignIcon/" + ds.Rows[i]["Icon"].ToString() : null

                        };
                        // Rows are added in the order the procedure returns them; no sorting
                        // happens here.
                        List.Add(ObjProduct);
                    }
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                CloseConnection(connection);
            }
            return List;
        }
        /// <summary>
        /// Looks up one campaign by id through GetCampaignId but still returns a list: it is empty
        /// when the id matches nothing and holds one entry per row otherwise. The row mapping is
        /// identical to GetCampaigns, so a column change must be made in both places.
        /// </summary>
        public async Task<List<Campaign>> GetCampaign(int Id)
        {
            SqlConnection connection = OpenConnection();
            DataTable ds = new DataTable();
            List<Campaign> List = new List<Campaign>();
            try
            {
                SqlCommand command = connection.CreateCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "[dbo].[GetCampaignId]";
                command.Parameters.Add(new SqlParameter("CampaignId", Id));
                using (SqlDataAdapter da = new SqlDataAdapter(command))
                {
                    da.Fill(ds);
                }
                if (ds.Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Rows.Count; i++)
                    {
                        // Same conversions as in GetCampaigns: CampaignId falls back to 0 on
                        // DBNull, IsActive throws on DBNull, and Icon gets the FilesURL40 prefix.
                        Campaign ObjProduct = new Campaign
                        {
                            CampaignName = ds.Rows[i]["CampaignName"].ToString(),
                            CampaignDesc = ds.Rows[i]["CampaignDesc"].ToString(),
                            validFrom = ds.Rows[i]["ValidFrom"].ToString(),
                            validTo = ds.Rows[i]["ValidTo"].ToString(),
                            IsActive = Convert.ToBoolean(ds.Rows[i]["IsActive"]),
                            CampaignId = ds.Rows[i]["CampaignId"] == DBNull.Value ? 0 : Convert.ToInt32(ds.Rows[i]["CampaignId"]),
                            Icon = ds.Rows[i]["Icon"] != DBNull.Value ? ConfigurationManager.AppSettings["FilesURL40"] + "/CampaignIcon/" + ds.Rows[i]["Icon"].ToString() : null
                        };
                        List.Add(ObjProduct);
                    }
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                CloseConnection(connection);
            }
            return List;
        }
        /// <summary>
        /// Sends one reward movement for a user and campaign to AddRewards and returns the
        /// procedure's scalar as an int. The parameter names follow the procedure, not the model:
        /// the model's IsActive is sent as "Active", and ExpairyDate keeps that spelling.
        /// </summary>
        public async Task<int> AddRewardPoints(Models.AddRewards ObjAddRewards)
        {
            int Result = 0;
            SqlConnection connection = OpenConnection();
            try
            {
                SqlCommand command = connection.CreateCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "[dbo].[AddRewards]";
                command.Parameters.Add(new SqlParameter("UserId", ObjAddRewards.UserId));
                command.Parameters.Add(new SqlParameter("RewardPoints", ObjAddRewards.RewardPoints));
                command.Parameters.Add(new SqlParameter("CampaignId", ObjAddRewards.CampaignId));
                command.Parameters.Add(new SqlParameter("ExpairyDate", ObjAddRewards.ExpairyDate));
                // The model property is IsActive but the procedure parameter is Active; renaming
                // either side breaks the binding.
                command.Parameters.Add(new SqlParameter("Active", ObjAddRewards.IsActive));
                command.Parameters.Add(new SqlParameter("Desc", ObjAddRewards.Desc));
                command.Parameters.Add(new SqlParameter("Action", ObjAddRewards.Action));
                command.Parameters.Add(new SqlParameter("IsPointAdd", ObjAddRewards.IsPointAdd));
                // No rows from the procedure gives 0, because the null scalar converts to 0.
                Result = Convert.ToInt32(await command.ExecuteScalarAsync());

            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                CloseConnection(connection);
            }
            return Result;
        }

        /// <summary>
        /// Binds exactly the same eight parameters as AddRewardPoints but runs AddExtraReward
        /// instead. Any difference in behaviour between the two lies in the procedures, not in this
        /// code.
        /// </summary>
        public async Task<int> AddExtraReward(Models.AddRewards ObjAddRewards)
        {
            int Result = 0;
            SqlConnection connection = OpenConnection();
            try
            {
                SqlCommand command = connection.CreateCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "[dbo].[AddExtraReward]";
                command.Parameters.Add(new SqlParameter("UserId", ObjAddRewards.UserId));
                command.Parameters.Add(new SqlParameter("RewardPoints", ObjAddRewards.RewardPoints));
                command.Parameters.Add(new SqlParameter("CampaignId", ObjAddRewards.CampaignId));
                command.Parameters.Add(new SqlParameter("ExpairyDate", ObjAddRewards.ExpairyDate));
                command.Parameters.Add(new SqlParameter("Active", ObjAddRewards.IsActive));
                command.Parameters.Add(new SqlParameter("Desc", ObjAddRewards.Desc));
                command.Parameters.Add(new SqlParameter("Action", ObjAddRewards.Action));
                command.Parameters.Add(new SqlParameter("IsPointAdd", ObjAddRewards.IsPointAdd));
                // The raw scalar is kept in Response before conversion; as elsewhere, null becomes
                // 0 and DBNull throws.
                var Response = await command.ExecuteScalarAsync();

                Result = Convert.ToInt32(Response);
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                CloseConnection(connection);
            }
            return Result;
        }
        /// <summary>
        /// Returns one page of a user's campaign reward rows from GetMappedRewardList. Unlike
        /// GetCampaigns, BalancePoints, CampaignId and UserID are converted with no DBNull check,
        /// so a NULL in any of them throws InvalidCastException and the whole call fails.
        /// </summary>
        public async Task<List<CampaingMappedUser>> GetMappedRewardList(int PageSize, int PageIndex, int UserId)
        {
            SqlConnection connection = OpenConnection();
            DataTable ds = new DataTable();
            List<CampaingMappedUser> List = new List<CampaingMappedUser>();
            try
            {
                SqlCommand command = connection.CreateCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "[dbo].[GetMappedRewardList]";
                command.Parameters.Add(new SqlParameter("PageSize", PageSize));
                command.Parameters.Add(new SqlParameter("PageIndex", PageIndex));
                command.Parameters.Add(new SqlParameter("UserId", UserId));
                using (SqlDataAdapter da = new SqlDataAdapter(command))
                {
                    da.Fill(ds);
                }
                if (ds.Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Rows.Count; i++)
                    {
                        // This procedure names the campaign dates CampaignExpiredFrom and
                        // CampaignExpiredTo rather than ValidFrom and ValidTo. RewardId and Icon
                        // are not filled here, so they keep the model's defaults.
                        CampaingMappedUser ObjProduct = new CampaingMappedUser
                        {

                            BalancePoints = Convert.ToInt32(ds.Rows[i]["BalancePoints"]),
                            CampaignDesc = ds.Rows[i]["CampaignDesc"].ToString(),
                            RewardExpiredDate = ds.Rows[i]["RewardExpiredDate"].ToString(),
                            CampaignExpiredFrom = ds.Rows[i]["CampaignExpiredFrom"].ToString(),
                            CampaignExpiredTo = ds.Rows[i]["CampaignExpiredTo"].ToString(),
                            CampaignId = Convert.ToInt32(ds.Rows[i]["CampaignId"]),
                            UserID = Convert.ToInt32(ds.Rows[i]["UserID"]),
                            CampaignName = ds.Rows[i]["CampaignName"].ToString(),
                        };
                        List.Add(ObjProduct);
                    }
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                CloseConnection(connection);
            }
            return List;
        }
        /// <summary>
        /// Links a product to a campaign by calling AddCampaignProduct with the product id,
        /// campaign id and acting user id. It returns the scalar as an int, which is 0 if the
        /// procedure returns no rows.
        /// </summary>
        public async Task<int> CreateCampaignProduct(int ProductId, int CampaignId, int UserId)
        {
            int Result = 0;
            SqlConnection connection = OpenConnection();
            try
            {
                SqlCommand command = connection.CreateCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "[dbo].[AddCampaignProduct]";
                command.Parameters.Add(new SqlParameter("ProductId", ProductId));
                command.Parameters.Add(new SqlParameter("CampaignId", CampaignId));
                command.Parameters.Add(new SqlParameter("UserId", UserId));
                var Response = await command.ExecuteScalarAsync();

                Result = Convert.ToInt32(Response);
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                CloseConnection(connection);
            }
            return Result;
        }

        /// <summary>
        /// Removes a product from a campaign through DeleteCampaignProduct. It takes the same three
        /// ids as CreateCampaignProduct and returns the scalar as an int, which is 0 when there are
        /// no rows.
        /// </summary>
        public async Task<int> DeleteCampaignProduct(int ProductId, int CampaignId, int UserId)
        {
            int Result = 0;
            SqlConnection connection = OpenConnection();
            try
            {
                SqlCommand command = connection.CreateCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "[dbo].[DeleteCampaignProduct]";
                command.Parameters.Add(new SqlParameter("ProductId", ProductId));
                command.Parameters.Add(new SqlParameter("CampaignId", CampaignId));
                command.Parameters.Add(new SqlParameter("UserId", UserId));
                var Response = await command.ExecuteScalarAsync();

                Result = Convert.ToInt32(Response);
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                CloseConnection(connection);
            }
            return Result;
        }
        public async Task<List<CampaingMappedUser>> GetCampaignProductList(int PageSize, int PageIndex)
        {
            SqlConnection connection = OpenConnection();
            DataTable ds = new DataTable();
            List<CampaingMappedUser> List = new List<CampaingMappedUser>();
            try
            {
                SqlCommand command = connection.CreateCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "[dbo].[CampaignProductList]";
                command.Parameters.Add(new SqlParameter("PageSize", PageSize));
                command.Parameters.Add(new SqlParameter("PageIndex", PageIndex));
                using (SqlDataAdapter da = new SqlDataAdapter(command))
                {
                    da.Fill(ds);
                }
                if (ds.Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Rows.Count; i++)
                    {
                        // ProductCount becomes 0 on DBNull and is otherwise parsed from its text,
                        // so 12 becomes "12" and then 12. CampaignId has no DBNull check and
                        // throws if it is NULL.
                        CampaingMappedUser ObjProduct = new CampaingMappedUser
                        {
                            CampaignDesc = ds.Rows[i]["CampaignDesc"].ToString(),
                            CampaignExpiredFrom = ds.Rows[i]["ValidFrom"].ToString(),
                            CampaignExpiredTo = ds.Rows[i]["ValidTo"].ToString(),
                            CampaignId = Convert.ToInt32(ds.Rows[i]["CampaignId"]),
                            CampaignName = ds.Rows[i]["CampaignName"].ToString(),


                            ProductCount = ds.Rows[i]["ProductCount"] == DBNull.Value ? 0 : Convert.ToInt32(ds.Rows[i]["ProductCount"].ToString())
                        };
                        List.Add(ObjProduct);
                    }
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                CloseConnection(connection);
            }
            return List;
        }

        /// <summary>
        /// Loads the full product detail for one campaign. Only CampaignId and CustomerID reach the
        /// database; translations, pageSize and pageIndex are applied afterwards in ProcessDataSet.
        /// The returned list holds one entry per row of the first result set.
        /// </summary>
        public async Task<List<CampaignProduct>> GetCampaignProductList(int CampaignId, bool translations, int? pageSize, int? pageIndex, int CustomerId)
        {
            SqlConnection connection = OpenConnection();
            DataSet ds = new DataSet();
            List<CampaignProduct> List = new List<CampaignProduct>();
            try
            {
                SqlCommand command = connection.CreateCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "[dbo].[CampaignProduct]";
                command.Parameters.Add(new SqlParameter("CampaignId", CampaignId));
                command.Parameters.Add(new SqlParameter("CustomerID", CustomerId));
                // TableMappings rename the default result set names "Table", "Table1" and so on,
                // in procedure output order, to the names that ProcessDataSet and
                // ProcessProductBlockDataRows look up. The procedure must return its sets in
                // exactly this order. If it returns fewer, ds.Tables[name] is null for the missing
                // ones and the later Select calls throw NullReferenceException.
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = command;
                da.TableMappings.Add("Table", "CampaignMaster");
                da.TableMappings.Add("Table1", "CampaignProducts");
                da.TableMappings.Add("Table2", "ProductPrices");
                da.TableMappings.Add("Table3", "CustomerProductFixedLogos");
                da.TableMappings.Add("Table4", "ProductPrintPrices");
                da.TableMappings.Add("Table5", "ProductionLinePrices");
                da.TableMappings.Add("Table6", "ProductionLinePrintPrices");
                da.TableMappings.Add("Table7", "Translations");
                da.TableMappings.Add("Table8", "ProductColors");
                da.TableMappings.Add("Table9", "ProductFutureStocks");
                da.TableMappings.Add("Table10", "ParentProductFutureStocks");
                da.TableMappings.Add("Table11", "ProductDownloads");
                // Fill runs synchronously and creates one DataTable per result set under the
                // mapped names.
                da.Fill(ds);
                // All shaping happens in memory after the query, and the result replaces the empty
                // list created above.
                List = ProcessDataSet(ds, translations, pageSize, pageIndex);
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                CloseConnection(connection);
            }
            return List;
        }
        /// <summary>
        /// Builds one CampaignProduct for each row of the CampaignMaster table. Child rows are
        /// found with DataTable.Select filter strings keyed on the campaign id, so the tables must
        /// expose a CampaignId column. Paging values are only stored on each campaign and do not
        /// shorten its product list here.
        /// </summary>
        public List<CampaignProduct> ProcessDataSet(DataSet ds, bool translations, int? pageSize, int? pageIndex)
        {
            List<CampaignProduct> MasterList = new List<CampaignProduct>();
            foreach (DataRow row1 in ds.Tables["CampaignMaster"].Rows)
            {
                // CampaignId and NumberOfProducts are unboxed with (int), so the columns must be
                // int and non-null, or InvalidCastException is thrown. For campaign 5 the filter
                // reads "CampaignId = 5" and picks that campaign's products, product prices and
                // production line prices before they are passed on with the whole DataSet.
                var cm = new CampaignProduct
                {
                    CampaignId = (int)row1["CampaignId"],
                    CampaignDesc = Convert.ToString(row1["CampaignDesc"]),
                    CampaignExpiredFrom = Convert.ToString(row1["ValidFrom"]),
                    CampaignExpiredTo = Convert.ToString(row1["ValidTo"]),
                    CampaignName = Convert.ToString(row1["CampaignName"]),

                    NumberOfProducts = (int)row1["NumberOfProducts"],
                    Products = ProcessProductBlockDataRows(
                        ds.Tables["CampaignProducts"].Select(string.Format("CampaignId = {0}", (int)row1["CampaignId"])),
                        ds.Tables["ProductPrices"].Select(string.Format("CampaignId = {0}", (int)row1["CampaignId"])),
                        ds.Tables["ProductionLinePrices"].Select(string.Format("CampaignId = {0}", (int)row1["CampaignId"])),
                        ds,
                        (int)row1["CampaignId"])
                };
                // Paging is recorded only when both values are supplied; if either is null, both
                // page properties keep their defaults.
                if (pageSize != null && pageIndex != null)
                {
                    cm.ProductsPageIndex = pageIndex;
                    cm.ProductsPageSize = pageSize;
                }

                // Products are sorted by Name with the default string comparer, which replaces the
                // list in whatever order ProcessProductBlockDataRows built it.
                cm.Products = cm.Products.OrderBy(a => a.Name).ToList<ProductPreview>();
                // start and end get the fixed values 0 and 5 for every campaign, whatever pageSize
                // and pageIndex were passed.
                cm.start = 0;
                cm.end = 5;

                // Translations are loaded only on request, by matching ObjectID to the campaign
                // id, so translation rows must carry the campaign id in ObjectID. Otherwise
                // Translations keeps its default.
                if (translations)
                {
                    cm.Translations = new Translations().ProcessDataRows(ds.Tables["Translations"].Select(string.Format("ObjectID = {0}", (int)row1["CampaignId"])));
                }

                MasterList.Add(cm);
            }
            return MasterList;
        }

        /// <summary>
        /// Turns each campaign product row into a ProductPreview. It copies the columns, then
        /// chooses a stock source: the product itself, its parent, or its stock parent. It sets the
        /// incoming-stock, new and discount flags, and then takes prices either from product price
        /// tiers or, when a priority production line is set, from that line's tiers together with
        /// order progress. Matching fixed-logo print fees are added into each tier, and the minimum
        /// and maximum price are recorded. DateTime.Now is read at several points, so the same data
        /// can give different flags on different days.
        /// </summary>
        public List<ProductPreview> ProcessProductBlockDataRows(IEnumerable<DataRow> ProductBlockProducts, IEnumerable<DataRow> ProductPrices, IEnumerable<DataRow> ProductionLinePrices, DataSet ds, int CampaignId)
        {
            // Divisor that turns a VAT percentage into a fraction: price × VAT / 100.
            int PROD_PRICE_FIELD_MULTIPLIER_PERCENTAGE_PRECISION = 100;
            List<ProductPreview> MasterList = new List<ProductPreview>();
            foreach (DataRow row1 in ProductBlockProducts)
            {
                ProductPreview product = new ProductPreview();
                // Plain (int), (int?), (bool?) and (DateTime?) casts unbox directly, so each
                // column must have exactly that CLR type: an int? cast on a bigint column throws.
                // Most nullable fields check DBNull first. isInternalStockProduct, OrderedQuantity
                // and isMarketingProduct do not, so a NULL in those columns throws
                // InvalidCastException.
                product.ProductID = (int)row1["ProductID"];
                product.ProductIdManual = row1["ProductIdManual"].ToString();
                product.SupplierQualityLevel = (row1["SupplierQualityLevel"] != DBNull.Value) ? (int?)row1["SupplierQualityLevel"] : null;
                product.ParentProductID = (row1["ParentProductID"] != DBNull.Value) ? (int?)row1["ParentProductID"] : null;
                product.StockParentProductID = (row1["StockParentProductID"] != DBNull.Value) ? (int?)row1["StockParentProductID"] : null;
                product.StockParentProductDiscontinuedDate = (row1["StockParentProductDiscontinuedDate"] != DBNull.Value) ? (DateTime?)row1["StockParentProductDiscontinuedDate"] : null;
                // Starting at false lets the .Value read in the stock-parent branch below succeed
                // even when no discontinued date is set.
                product.IsStockParentProductDiscontinued = false;
                product.Name = row1["ProductName"].ToString();
                // Image path is FilesURL40 + "ProductImages/" +
                // SupplierID/ProductIdManual/ImageName; for supplier 7, manual id "AB1" and image
                // "x.jpg" it ends in "ProductImages/7/AB1/x.jpg". Unlike the campaign icon path,
                // no slash is inserted after the setting.
                product.ImageURL = ConfigurationManager.AppSettings["FilesURL40"] + "ProductImages/" + row1["SupplierID"].ToString() + "/" + row1["ProductIdManual"].ToString() + "/" + row1["ImageName"].ToString();
                product.ProductCardLabel = row1["ProductCardLabel"].ToString();
                product.ProductUnitName = row1["ProductUnitName"].ToString();
                product.CurrencyCode = row1["CurrencyCode"].ToString();
                product.DeliveryWeeksFrom = (row1["DeliveryWeeksFrom"] != DBNull.Value) ? (int?)row1["DeliveryWeeksFrom"] : null;
                product.DeliveryWeeksTo = (row1["DeliveryWeeksTo"] != DBNull.Value) ? (int?)row1["DeliveryWeeksTo"] : null;
                product.MinimumOrder = (row1["MinimumOrder"] != DBNull.Value) ? (int?)row1["MinimumOrder"] : null;
                product.isInternalStockProduct = (bool?)row1["isInternalStockProduct"];
                product.StockBalance = (row1["StockBalance"] != DBNull.Value) ? (int?)row1["StockBalance"] : null;
                // isNewProduct, isDiscountedProduct and LastChanceToOrder start at false and are
                // only ever switched to true further down.
                product.isNewProduct = false;
                product.isDiscountedProduct = false;
                product.PriorityProductionLineID = (row1["PriorityProductProductionLineID"] != DBNull.Value) ? (int?)row1["PriorityProductProductionLineID"] : null;
                product.ProductionDate = (row1["ProductionDate"] != DBNull.Value) ? (DateTime?)row1["ProductionDate"] : null;
                product.DeliveryDate = (row1["DeliveryDate"] != DBNull.Value) ? (DateTime?)row1["DeliveryDate"] : null;
                product.NearestDeliveryDate = (row1["NearestDeliveryDate"] != DBNull.Value) ? (DateTime?)row1["NearestDeliveryDate"] : null;
                product.LastChanceToOrder = false;
                product.OrderedQuantity = (int?)row1["OrderedQuantity"];
                product.TransportationOriginCountryCode = row1["TransportationOriginCountryCode"].ToString();
                product.TransportationOriginCountryName = row1["TransportationOriginCountryName"].ToString();
                product.isMarketingProduct = (bool?)row1["isMarketingProduct"];
                // Convert.ToInt32 throws InvalidCastException on a DBNull BrandId.
                product.BrandId = Convert.ToInt32(row1["BrandId"]);
                product.BrandName = row1["BrandName"].ToString();
                // Colors and downloads are matched by ProductID only, so the same rows serve a
                // product wherever it appears.
                product.ProductColors = new ProductColors().ProcessProductPreviewDataRows(ds.Tables["ProductColors"].Select(string.Format("ProductID = {0}", (int)row1["ProductID"])));
                product.ProductDownloads = new Products().ProcessProductDownloads(ds.Tables["ProductDownloads"].Select(string.Format("ProductID = {0}", (int)row1["ProductID"])), null, null, false);
                // A product with neither a parent nor a stock parent uses its own rows in
                // ProductFutureStocks, and its own StockBalance stays as read above.
                if (product.ParentProductID == null && product.StockParentProductID == null)
                {
                    product.ProductFutureStock = new ProductFutureStock().ProcessProductDataRows(ds.Tables["ProductFutureStocks"].Select(string.Format("ProductID = {0}", product.ProductID)), null, null, false);
                }
                else
                {
                    // A product with a parent or a stock parent takes that product's stock balance
                    // and on-stock date, replacing the StockBalance read from its own row.
                    product.StockBalance = (row1["ParentStockBalance"] != DBNull.Value) ? (int?)row1["ParentStockBalance"] : null;
                    product.OnStockFromDate = (row1["ParentOnStockFromDate"] != DBNull.Value) ? (DateTime?)row1["ParentOnStockFromDate"] : null;
                    // When both ids are set, the parent wins and the stock parent's discontinued
                    // date is never checked.
                    if (product.ParentProductID != null)
                    {
                        product.ProductFutureStock = new ProductFutureStock().ProcessProductDataRows(ds.Tables["ParentProductFutureStocks"].Select(string.Format("ProductID = {0}", (int)row1["ParentProductID"])), null, null, false);
                    }
                    else
                    {
                        // The discontinued day at midnight is compared with the current time, so
                        // the stock parent already counts as discontinued on that day itself. For
                        // example, a date of the 10th and a current time of 09:00 on the 10th
                        // gives true.
                        if (product.StockParentProductDiscontinuedDate != null && product.StockParentProductDiscontinuedDate.Value.Date < DateTime.Now)
                            product.IsStockParentProductDiscontinued = true;

                        if (!product.IsStockParentProductDiscontinued.Value)
                        {
                            product.ProductFutureStock = new ProductFutureStock().ProcessProductDataRows(ds.Tables["ParentProductFutureStocks"].Select(string.Format("ProductID = {0}", (int)row1["StockParentProductID"])), null, null, false);
                        }
                        else
                        {
                            // A discontinued stock parent contributes no future stock; the empty
                            // list keeps the loops below from meeting null.
                            product.ProductFutureStock = new List<Product_FutureStock>();
                        }
                    }
                }
                // Entries dated before today are moved to today at midnight and flagged isExpired.
                // An entry dated yesterday therefore counts as stock arriving today in the
                // incoming-stock check below.
                foreach (Product_FutureStock futureStockItem in product.ProductFutureStock)
                {
                    if (futureStockItem.Date != null && futureStockItem.Date.Value.Date < DateTime.Now.Date)
                    {
                        futureStockItem.Date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                        futureStockItem.isExpired = true;
                    }
                }
                product.ShowIncomingStock = false;

                // Only the first entry, in list order, that has a date and a positive quantity is
                // used, because the loop breaks there. The incoming delivery date is that date
                // plus DeliveryWeeksTo × 7 days. When TreatDeliveryWeeksAsDaysForISPs is set and
                // the product is internal stock, the factor is 1 instead: stock dated the 1st with
                // DeliveryWeeksTo 2 gives the 15th, or the 3rd when counted in days.
                if (product.ProductFutureStock.Any())
                {
                    // The flag is unboxed without a DBNull check, but only for products that have
                    // future stock entries.
                    bool treatDeliveryWeeksAsDaysForISPs = (bool)row1["TreatDeliveryWeeksAsDaysForISPs"];
                    foreach (Product_FutureStock futureStockItem in product.ProductFutureStock)
                    {
                        if (futureStockItem.Date != null && futureStockItem.Value != null && futureStockItem.Value > 0)
                        {
                            product.ShowIncomingStock = true;
                            product.IncomingStockBalance = futureStockItem.Value;
                            // isInternalStockProduct.Value is reached only when the flag is true,
                            // because && stops early otherwise; a null DeliveryWeeksTo gives a
                            // null date.
                            product.IncomingStockDeliveryDate = product.DeliveryWeeksTo == null ? (DateTime?)null : futureStockItem.Date.Value.AddDays(
                                product.DeliveryWeeksTo.Value
                                * ((treatDeliveryWeeksAsDaysForISPs && product.isInternalStockProduct.Value) ? 1 : 7));
                            break;
                        }
                    }
                }
                // The raw future-stock list is dropped once the incoming-stock fields are set, so
                // callers never see ProductFutureStock.
                product.ProductFutureStock = null;
                // Determine if new product
                if (row1["ProductNewEndDate"] != DBNull.Value && (DateTime)row1["ProductNewEndDate"] > DateTime.Now)
                {
                    product.isNewProduct = true;
                }

                // Determine if discounted product or regular
                if ((row1["ProductDiscountEndDate"] == DBNull.Value || (row1["ProductDiscountEndDate"] != DBNull.Value && (DateTime)row1["ProductDiscountEndDate"] > DateTime.Now))
                    && row1["ProductDiscountPercentage"] != DBNull.Value)
                {
                    // A product is discounted when a percentage exists and its end date is either
                    // missing or still in the future. For example, 15 with no end date marks it
                    // discounted at 15, while 15 with an end date of yesterday leaves it regular.
                    product.isDiscountedProduct = true;
                    product.DiscountPercentage = (row1["ProductDiscountPercentage"] == DBNull.Value) ? null : (int?)row1["ProductDiscountPercentage"];
                }

                // Internal stock products lose all production-line data. With
                // PriorityProductionLineID cleared, they always take the product-price branch
                // below, and their OrderedQuantity becomes 0.
                if (product.isInternalStockProduct.Value)
                {
                    product.PriorityProductionLineID = null;
                    product.ProductionDate = null;
                    product.DeliveryDate = null;
                    product.NearestDeliveryDate = null;
                    product.OrderedQuantity = 0;
                }

                // VATPercentage must be a float column to unbox as double; when it is missing,
                // prices are built with 0 VAT.
                double VATPercentageToInclude = (row1["VATPercentage"] != DBNull.Value) ? (double)row1["VATPercentage"] : 0;


                // Price source: with no priority production line, tiers come from ProductPrices,
                // which were already filtered by campaign. A child product uses its parent's tiers
                // and keeps only those whose MaximumQuantity is at least MinimumOrder. With
                // MinimumOrder 100, tiers ending at 49, 199 and int.MaxValue keep the last two. If
                // MinimumOrder is null, the lifted comparison is false for every tier and no tiers
                // remain.
                if (product.PriorityProductionLineID == null)
                {
                    if (product.ParentProductID == null)
                    {
                        product.ProductPrices = ProcessProductBlockPricesDataRows(
                            ProductPrices.Where(x => x.Field<int>("ProductID") == product.ProductID),
                            VATPercentageToInclude
                            );
                    }
                    else
                    {
                        product.ProductPrices = ProcessProductBlockPricesDataRows(
                            ProductPrices.Where(x => x.Field<int>("ProductID") == product.ParentProductID
                                                     && x.Field<int>("MaximumQuantity") >= product.MinimumOrder),
                            VATPercentageToInclude
                            );
                    }
                }
                else
                {
                    // Ordered quantity plus minimum order, for example 250 + 100 = 350. It is null
                    // when either part is missing.
                    product.OrderedQuantityPlusMOQ = (product.OrderedQuantity.HasValue && product.MinimumOrder.HasValue)
                        ? product.OrderedQuantity + product.MinimumOrder
                        : null;
                    // Calculate the number of days online to join
                    if (product.ProductionDate != null)
                    {
                        // Calendar days from today to production, minus one: production in 10 days
                        // gives 9, and production today gives -1.
                        product.DaysOnlineToJoin = (product.ProductionDate.Value.Date - DateTime.Now.Date).Days - 1;
                    }

                    // Determine if there is still time for last chance to order the product
                    if (product.ProductionDate != null && ConfigurationManager.AppSettings["LastChanceToOrder_NumberOfDays"] != null)
                    {
                        int lastChanceToOrderDayOffset;
                        // A missing or non-numeric LastChanceToOrder_NumberOfDays setting leaves
                        // LastChanceToOrder false. Otherwise it becomes true once now plus the
                        // offset passes the production date: with an offset of 3 and production in
                        // 2 days, it is true.
                        if (int.TryParse(ConfigurationManager.AppSettings["LastChanceToOrder_NumberOfDays"].ToString(), out lastChanceToOrderDayOffset))
                        {
                            if (DateTime.Now.AddDays(lastChanceToOrderDayOffset) > product.ProductionDate)
                            {
                                product.LastChanceToOrder = true;
                            }
                        }
                    }

                    // Production line tiers are matched by ProductionLineID and have VAT added in
                    // the same way as product tiers.
                    product.ProductPrices = ProcessProductBlockPricesDataRows(
                        ProductionLinePrices.Where(x => x.Field<int>("ProductionLineID") == product.PriorityProductionLineID),
                        VATPercentageToInclude
                        );

                    if (product.ProductPrices != null)
                    {
                        // Finds the tier containing OrderedQuantityPlusMOQ. If the quantity is
                        // null or falls outside every tier, it uses the tier with the lowest
                        // MinimumQuantity instead. If there are no tiers at all, currentPrice
                        // stays null and the progress fields are not set.
                        ProductPrice currentPrice = product.ProductPrices.FirstOrDefault(x => x.MinimumQuantity <= product.OrderedQuantityPlusMOQ && product.OrderedQuantityPlusMOQ <= x.MaximumQuantity);
                        if (currentPrice == null)
                            currentPrice = product.ProductPrices.OrderBy(x => x.MinimumQuantity).FirstOrDefault();

                        if (currentPrice != null)
                        {
                            // An open-ended top tier (MaximumQuantity equal to int.MaxValue) has
                            // no further price drop, so progress shows 100 with 0 units remaining.
                            if (currentPrice.MaximumQuantity == int.MaxValue)
                            {
                                product.NextPriceDropPercentage = 100;
                                product.NextPriceDropQuantity = 0;
                            }
                            else if (product.OrderedQuantityPlusMOQ != null)
                            {
                                // Progress is the quantity divided by the first quantity above the
                                // tier, truncated. With 350 ordered and a tier ending at 499, this
                                // gives 350 / 500 = 0.7, so 70 percent and 150 more units. When
                                // the lowest-tier fallback applies, 50 against a tier ending at
                                // 499 gives 10 percent and 450 units.
                                product.NextPriceDropPercentage = (int)Math.Truncate((decimal)product.OrderedQuantityPlusMOQ.Value / (currentPrice.MaximumQuantity.Value + 1) * 100M);
                                product.NextPriceDropQuantity = (currentPrice.MaximumQuantity + 1) - product.OrderedQuantityPlusMOQ;
                            }
                        }
                    }
                }

                // Print fees are only considered when there are price tiers to add them to.
                if (product.ProductPrices != null && product.ProductPrices.Count > 0)
                {
                    // Determine if any print fees exist at the production line
                    IEnumerable<DataRow> productPrintFees;
                    // The print fee table follows the price source: product print prices by
                    // ProductID, or production line print prices by ProductionLineID.
                    if (product.PriorityProductionLineID == null)
                    {
                        productPrintFees = ds.Tables["ProductPrintPrices"].Select(string.Format("ProductID = {0}", (int)row1["ProductID"]));
                    }
                    else
                    {
                        productPrintFees = ds.Tables["ProductionLinePrintPrices"].Select(string.Format("ProductionLineID = {0}", product.PriorityProductionLineID));
                    }

                    //Check if there are fixed logo prices
                    Boolean hasFixedLogo = false;
                    // Fixed logos for this campaign and product narrow the fees to those matching
                    // one of them on logo type, position, max area and number of colours. A fee
                    // matching two fixed-logo rows is added twice. hasFixedLogo becomes true even
                    // if nothing matched, and the count check below then skips the pricing.
                    var customerProductFixedLogos = ds.Tables["CustomerProductFixedLogos"].Select(string.Format("CampaignId = {0} AND ProductID = {1}", CampaignId, (int)row1["ProductID"]));
                    if (customerProductFixedLogos.Any())
                    {

                        List<DataRow> Filtered = new List<DataRow>();
                        foreach (DataRow drFL in customerProductFixedLogos)
                        {
                            var filteredItem = productPrintFees.Where(x => x.Field<int>("LogoTypeID") == drFL.Field<int>("LogoTypeID")
                                                                                    && x.Field<int?>("LogoPositionID") == drFL.Field<int?>("LogoPositionID")
                                                                                    && x.Field<int?>("LogoMaxAreaID") == drFL.Field<int?>("LogoMaxAreaID")
                                                                                    && x.Field<int>("NumberOfColors") == drFL.Field<int>("NumberOfColors")).ToList();
                            if (filteredItem != null)
                                Filtered.AddRange(filteredItem);

                        }
                        productPrintFees = Filtered;
                        hasFixedLogo = true;
                    }

                    // Without customer-specific fixed logos, only fees flagged isFixedLogo are
                    // kept. This step is the only place where the flag is read.
                    if (!hasFixedLogo)
                    {
                        productPrintFees = productPrintFees.Where(x => x.Field<bool>("isFixedLogo"));
                        if (productPrintFees.Count() > 0)
                        {
                            hasFixedLogo = true;
                        }
                    }

                    // Each matching fee is added to every tier it belongs to.
                    if (hasFixedLogo && productPrintFees.Count() > 0)
                    {
                        foreach (ProductPrice pp in product.ProductPrices)
                        {
                            IEnumerable<DataRow> FilteredPrintPrices;
                            if (product.PriorityProductionLineID == null)
                            {
                                // Fees are tied to a tier by ProductPriceID or
                                // ProductionLinePriceID. ProcessProductBlockPricesDataRows stores
                                // either id in ProductPriceID, so one comparison target serves
                                // both sources.
                                FilteredPrintPrices = productPrintFees.Where(x => x.Field<int>("ProductPriceID") == pp.ProductPriceID).ToList();
                            }
                            else
                            {
                                FilteredPrintPrices = productPrintFees.Where(x => x.Field<int>("ProductionLinePriceID") == pp.ProductPriceID).ToList();
                            }

                            if (FilteredPrintPrices != null)
                            {
                                foreach (DataRow printPriceItem in FilteredPrintPrices)
                                {
                                    // Each fee is rounded with Utils.LinkRound, has VAT added and
                                    // is summed into the tier price, which is rounded again after
                                    // all fees. Before rounding, a fee of 2.00 at 25 percent VAT
                                    // adds 2.00 + 2.00 × 25 / 100 = 2.50.
                                    var price = Utils.LinkRound(printPriceItem.Field<decimal>("Price"));
                                    var price_vat = price * (decimal)VATPercentageToInclude;
                                    var price_vat_prec = price_vat / PROD_PRICE_FIELD_MULTIPLIER_PERCENTAGE_PRECISION;

                                    var price_new_vat = price + price_vat_prec;

                                    pp.Price += price_new_vat;
                                }

                                pp.Price = Utils.LinkRound(pp.Price);
                            }
                        }
                    }

                }

                // MinPrice and MaxPrice include any fees added above. The first tier in list order
                // then takes the product's MinimumOrder as its MinimumQuantity, which can be null.
                if ((product.ProductPrices != null) && (product.ProductPrices.Count > 0))
                {
                    product.MinPrice = product.ProductPrices.Min(x => x.Price);
                    product.MaxPrice = product.ProductPrices.Max(x => x.Price);

                    product.ProductPrices[0].MinimumQuantity = product.MinimumOrder;
                }

                MasterList.Add(product);
            }
            return MasterList;
        }
        /// <summary>
        /// Converts price tier rows into ProductPrice objects with VAT included. The gross price is
        /// net + net × VAT / 100, rounded with Utils.LinkRound, so 10.00 at 25 percent becomes
        /// 12.50 before rounding. With no input rows the list is empty, never null.
        /// </summary>
        public List<ProductPrice> ProcessProductBlockPricesDataRows(IEnumerable<DataRow> rowsProductPrices, double VATPercentageToInclude)
        {
            int PROD_PRICE_FIELD_MULTIPLIER_PERCENTAGE_PRECISION = 100;
            List<ProductPrice> MasterList = new List<ProductPrice>();
            ProductPrice productPrice;
            foreach (DataRow row1 in rowsProductPrices)
            {
                productPrice = new ProductPrice
                {
                    MinimumQuantity = (int)row1["MinimumQuantity"],
                    MaximumQuantity = (int)row1["MaximumQuantity"],
                    Price = (decimal)row1["Price"]
                };
                var price_vat = productPrice.Price * (decimal)VATPercentageToInclude;
                var price_vat_prec = price_vat / PROD_PRICE_FIELD_MULTIPLIER_PERCENTAGE_PRECISION;
                productPrice.Price += price_vat_prec;
                productPrice.Price = Utils.LinkRound(productPrice.Price);
                // Product tiers carry ProductPriceID and production line tiers carry
                // ProductionLinePriceID. Reading a column the row lacks throws ArgumentException,
                // and the empty catch swallows it, as it also does for a failed cast. If a row has
                // both columns, the second assignment wins.
                try
                {
                    productPrice.ProductPriceID = (int)row1["ProductPriceID"];
                }
                catch
                { }
                try
                {
                    productPrice.ProductPriceID = (int)row1["ProductionLinePriceID"];
                }
                catch
                { }
                MasterList.Add(productPrice);
            }
            return MasterList;
        }
        /// <summary>
        /// Lists every campaign the user takes part in through UserCampaign, including the reward
        /// id and icon URL, and has no paging. RewardId is parsed from text, so a DBNull turns into
        /// "" and Convert.ToInt32 throws FormatException. BalancePoints, CampaignId and UserID
        /// throw on DBNull.
        /// </summary>
        public async Task<List<CampaingMappedUser>> GetUserCampaignList(int UserId)
        {
            SqlConnection connection = OpenConnection();
            DataTable ds = new DataTable();
            List<CampaingMappedUser> List = new List<CampaingMappedUser>();
            try
            {
                SqlCommand command = connection.CreateCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "[dbo].[UserCampaign]";
                command.Parameters.Add(new SqlParameter("UserId", UserId));
                using (SqlDataAdapter da = new SqlDataAdapter(command))
                {
                    da.Fill(ds);
                }
                if (ds.Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Rows.Count; i++)
                    {
                        // Same mapping as GetMappedRewardList plus RewardId and Icon. Icon uses
                        // the same FilesURL40 + "/CampaignIcon/" prefix as the campaign lists.
                        CampaingMappedUser ObjProduct = new CampaingMappedUser
                        {

                            BalancePoints = Convert.ToInt32(ds.Rows[i]["BalancePoints"]),
                            CampaignDesc = ds.Rows[i]["CampaignDesc"].ToString(),
                            RewardExpiredDate = ds.Rows[i]["RewardExpiredDate"].ToString(),
                            CampaignExpiredFrom = ds.Rows[i]["CampaignExpiredFrom"].ToString(),
                            CampaignExpiredTo = ds.Rows[i]["CampaignExpiredTo"].ToString(),
                            CampaignId = Convert.ToInt32(ds.Rows[i]["CampaignId"]),
                            UserID = Convert.ToInt32(ds.Rows[i]["UserID"]),
                            CampaignName = ds.Rows[i]["CampaignName"].ToString(),
                            RewardId = Convert.ToInt32(ds.Rows[i]["RewardId"].ToString()),
                            Icon = ds.Rows[i]["Icon"] != DBNull.Value ? ConfigurationManager.AppSettings["FilesURL40"] + "/CampaignIcon/" + ds.Rows[i]["Icon"].ToString() : null
                        };
                        List.Add(ObjProduct);
                    }
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                CloseConnection(connection);
            }
            return List;
        }
        /// <summary>
        /// Stores a banner enquiry form by passing each of its fields to CreateBanner and returns
        /// the scalar result as an int. The procedure name has no schema, so the login's default
        /// schema decides which procedure runs. The model's TypeofLogo is sent as LogoType.
        /// </summary>
        public async Task<int> CreateBanner(Models.BannerList ObjBannerList)
        {
            int Result = 0;
            SqlConnection connection = OpenConnection();
            try
            {
                SqlCommand command = connection.CreateCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "CreateBanner";
                command.Parameters.Add(new SqlParameter("Salutation", ObjBannerList.Salutation));
                command.Parameters.Add(new SqlParameter("FirstName", ObjBannerList.FirstName));
                command.Parameters.Add(new SqlParameter("LastName", ObjBannerList.LastName));
                command.Parameters.Add(new SqlParameter("CompanyName", ObjBannerList.CompanyName));
                command.Parameters.Add(new SqlParameter("Department", ObjBannerList.Department));
                command.Parameters.Add(new SqlParameter("CompanyEmail", ObjBannerList.CompanyEmail));
                command.Parameters.Add(new SqlParameter("Mobile", ObjBannerList.Mobile));
                command.Parameters.Add(new SqlParameter("Product1", ObjBannerList.Product1));
                command.Parameters.Add(new SqlParameter("Quantity1", ObjBannerList.Quantity1));
                command.Parameters.Add(new SqlParameter("Product2", ObjBannerList.Product2));
                command.Parameters.Add(new SqlParameter("Quantity2", ObjBannerList.Quantity2));
                command.Parameters.Add(new SqlParameter("Product3", ObjBannerList.Product3));
                command.Parameters.Add(new SqlParameter("Quantity3", ObjBannerList.Quantity3));
                command.Parameters.Add(new SqlParameter("Product4", ObjBannerList.Product4));
                command.Parameters.Add(new SqlParameter("Quantity4", ObjBannerList.Quantity4));
                command.Parameters.Add(new SqlParameter("Product5", ObjBannerList.Product5));
                command.Parameters.Add(new SqlParameter("Quantity5", ObjBannerList.Quantity5));
                command.Parameters.Add(new SqlParameter("LogoType", ObjBannerList.TypeofLogo));
                command.Parameters.Add(new SqlParameter("RequiredBy", ObjBannerList.RequiredBy));
                command.Parameters.Add(new SqlParameter("DeliveryType", ObjBannerList.DeliveryType));
                command.Parameters.Add(new SqlParameter("DigitalProducts", ObjBannerList.DigitalProducts));
                command.Parameters.Add(new SqlParameter("PhysicalProducts", ObjBannerList.PhysicalProducts));
                command.Parameters.Add(new SqlParameter("Merchandise_CompanyLogo", ObjBannerList.Merchandise_CompanyLogo));
                command.Parameters.Add(new SqlParameter("WhiteLabelling_Program", ObjBannerList.WhiteLabelling_Program));
                command.Parameters.Add(new SqlParameter("AnnualBudget", ObjBannerList.AnnualBudget));
                command.Parameters.Add(new SqlParameter("Target_Audience", ObjBannerList.Target_Audience));
                command.Parameters.Add(new SqlParameter("BrandName", ObjBannerList.BrandName));
                command.Parameters.Add(new SqlParameter("ModelNo", ObjBannerList.ModelNo));
                command.Parameters.Add(new SqlParameter("Quantity", ObjBannerList.Quantity));
                command.Parameters.Add(new SqlParameter("Target_Price", ObjBannerList.Target_Price));
                command.Parameters.Add(new SqlParameter("BillBoardId", ObjBannerList.BillBoardId));
                command.Parameters.Add(new SqlParameter("BannerId", ObjBannerList.BannerId));
                command.Parameters.Add(new SqlParameter("DigitalProductName", ObjBannerList.DigitalProductName));
                command.Parameters.Add(new SqlParameter("PhysicalProductName", ObjBannerList.PhysicalProductName));

                // No rows gives 0 through the null scalar; DBNull would throw during the
                // conversion below.
                var Response = await command.ExecuteScalarAsync();
                Result = Convert.ToInt32(Response);
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                CloseConnection(connection);
            }
            return Result;
        }
        /// <summary>
        /// Returns the complete output of GetBannerMaster with no mapping. Tables keep the default
        /// names Table, Table1 and so on, so callers must index them by position. The method
        /// contains no await and completes synchronously.
        /// </summary>
        public async Task<DataSet> GetBannerProducts()
        {
            DataSet DsResult = new DataSet();
            SqlConnection connection = OpenConnection();
            try
            {

                SqlCommand myCmd = connection.CreateCommand();
                myCmd.CommandType = CommandType.StoredProcedure;
                myCmd.CommandText = "GetBannerMaster";
                using (SqlDataAdapter da = new SqlDataAdapter(myCmd))
                {
                    da.Fill(DsResult);
                }

            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                CloseConnection(connection);
            }

            return DsResult;
        }
        /// <summary>
        /// Reads GetBannerList with ExecuteReaderAsync and loads the rows into a DataTable. The
        /// table is filled before the finally block closes the connection, so the returned data
        /// stays usable without it.
        /// </summary>
        public async Task<DataTable> GetBannerList()
        {
            SqlConnection connection = OpenConnection();
            DataTable ds = new DataTable();
            try
            {
                SqlCommand command = connection.CreateCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "[dbo].[GetBannerList]";

                SqlDataReader Response = await command.ExecuteReaderAsync();
                ds.Load(Response);
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                CloseConnection(connection);
            }

            return ds;
        }
        /// <summary>
        /// Fetches one banner; the C# argument BannerId is sent under the procedure's parameter
        /// name BannerInfoId. Rows come back as a raw DataTable for the caller to read.
        /// </summary>
        public async Task<DataTable> GetBanner(int BannerId)
        {
            SqlConnection connection = OpenConnection();
            DataTable ds = new DataTable();
            try
            {
                SqlCommand command = connection.CreateCommand();
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "[dbo].[GetBanner]";
                command.Parameters.Add(new SqlParameter("BannerInfoId", BannerId));

                SqlDataReader Response = await command.ExecuteReaderAsync();
                ds.Load(Response);
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                CloseConnection(connection);
            }

            return ds;
        }
    }

}
