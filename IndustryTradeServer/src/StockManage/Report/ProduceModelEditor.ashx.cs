/*
 * Backs the editor for product assembly and split models. SaveData sends the header fields and the
 * detail rows, as one XML string, to P_Jxc_SaveProductAssemble and returns the table it produces.
 * GetTitleData and GetGridData read one model's header and detail rows by id, and GetBarCode reads
 * a product's barcode. Each web method opens its own DbHelper inside a using block and passes
 * values as SQL parameters, so the methods share no state. Initialize only exposes the quantity
 * footer setting to the page.
 */
using System;
using System.Web;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using CommonServer;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace IndustryTradeServer.StockManage.Report
{
    public class ProduceModelEditorService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Tells the page whether to show quantity totals in its footer.
            this.Context["IsShowQtyFooter"] = CommonFunc.IsShowQtyFooter();
        }

        [WebMethod]
        public DataTable SaveData(IHashObject data)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Every field comes from the client object except the operator, which is taken
                // from the current user; NdxId is sent as @ID.
                dbHelper.AddParameter("@ID", data.GetValue<int>("NdxId"));
                dbHelper.AddParameter("@UserCode", data.GetValue<string>("UserCode"));
                dbHelper.AddParameter("@FullName", data.GetValue<string>("FullName"));
                dbHelper.AddParameter("@PtypeId", data.GetValue<string>("PtypeId"));
                dbHelper.AddParameter("@Summary", data.GetValue<string>("Summary"));
                dbHelper.AddParameter("@IsAssemble", data.GetValue<bool>("IsAssemble"));
                dbHelper.AddParameter("@IsSplit", data.GetValue<bool>("IsSplit"));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                // DetailXml is passed as a single string without being read here.
                dbHelper.AddParameter("@Xml", data.GetValue<string>("DetailXml"));
                return dbHelper.ExecuteProcedure("P_Jxc_SaveProductAssemble");
            }
        }

        /// <summary>
        /// 返回商品条形码;
        /// </summary>
        /// <param name="PTypeID"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public string GetBarCode(string PTypeID)
        {
            // The id goes in as a parameter, not into the SQL text.
            string strSQL = "Select barcode From ptype where TypeID = @TypeID";
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@TypeID", PTypeID);
                DataTable dt = db.ExecuteSQL(strSQL);
                // A product with no match yields an empty string. With several rows only the first
                // counts, and a NULL barcode also becomes an empty string through DBNull.ToString.
                if (dt.Rows.Count == 0) return "";
                return dt.Rows[0]["barcode"].ToString();
            }
        }

        /// <summary>
        /// 获取组合拆分单的标头数据;
        /// </summary>
        /// <param name="ndxId"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetTitleData(int ndxId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@ID", ndxId);
                // The LEFT JOIN keeps the header row when its product is missing, with PUserCode
                // and PFullName then set to ''. An unknown id returns an empty table.
                return db.ExecuteSQL(@"SELECT ndx.ID, ndx.FULLNAME, ndx.PTYPEID, ndx.COMMENT, ndx.USERCODE, ndx.[TYPE], 
                                            ISNULL(p.UserCode, '') AS PUserCode, ISNULL(p.FullName, '') AS PFullName
                                            FROM dbo.PtypeProdureNdx ndx
                                            LEFT JOIN dbo.ptype p
                                            ON ndx.PTYPEID = p.typeid
                                            WHERE ndx.ID = @ID");
            }
        }

        /// <summary>
        /// 获取组合拆分明细表数据;
        /// </summary>
        /// <param name="ndxId"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetGridData(int ndxId)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@ID", ndxId);
                // Returns only detail rows with cMode = 1, ordered by detail ID. The INNER JOIN
                // drops rows whose PTYPEID has no product, while a missing brand gives
                // pbrandtypename ''. costmode is turned into text for 0, 1, 3 and 4, and any other
                // value, including 2 or NULL, gives ''.
                return db.ExecuteSQL(@"SELECT  p1.UserCode AS PUserCode, p1.FullName AS PFullName,
                                                    p1.Name AS PName, p1.Namepy AS PNamePy, p1.Area AS PArea,
                                                    p1.Safedaycount AS PSafedaycount, p1.barcode AS pbarcode,
                                                    p1.Type AS PType, p1.Standard AS PStandard, p1.Comment AS pcomment,
                                                    p1.UnitOther AS PUnitOther, p1.Comment1, p1.Comment2, p1.Comment3,
                                                    p1.Comment4, p1.Comment5, p1.Comment6, p1.Comment7, p1.Comment8,
                                                    p1.Unit1, p1.Unit2, p1.Unit3, p1.UnitFz, p1.UnitRate1,
                                                    p1.UnitRate2, p1.Tax, CASE p1.costmode
                                                                            WHEN 0 THEN '移动平均法'
                                                                            WHEN 1 THEN '先进先出法'
                                                                            WHEN 3 THEN '个别计价法'
                                                                            WHEN 4 THEN '全月平均法'
                                                                            ELSE ''
                                                                          END AS pcostmode, da.QTY, da.Rate,
                                                    da.KtypeID, da.cMode, da.PTYPEID, da.ID,
                                                    ISNULL(br.FullName, '') AS pbrandtypename
                                            FROM    PtypeProdureDly da
                                            INNER JOIN ptype p1
                                            ON      da.[PTYPEID] = p1.[typeId]
                                            LEFT JOIN BrandType br
                                            ON      p1.Brandtypeid = br.TypeID
                                            WHERE   da.[NDXID] = @ID
                                                    AND da.cMode = 1
                                            ORDER BY da.[ID]");
            }
        }


    }

}
