/*
 * Backs the inspection-report page for one detail line of a source inspection bill. Initialize
 * checks the user's right and confirms the source bill still exists. It then finds any saved
 * report, giving Vchcode 0 when there is none, and reads the source bill's timestamp. Header data,
 * test-item rows and display flags go into Context. The page parameters SourceVchtype,
 * SourceVchcode and SourceDlyorder are read again by each query, so they must be present for the
 * whole request. Saving passes the header fields and an XML string of item rows to one stored
 * procedure, and deleting removes the header and the item rows.
 */
using System;
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.BuyManage.BusinessManage
{
    /// <summary>
    /// 采购检验单 检验报告 Service
    /// </summary>
    public class BuyTestingReportService : PageService
    {
        #region  字段
        /// <summary>
        /// 检验报告主单Vchcode
        /// </summary>
        int Vchcode = 0;
        /// <summary>
        /// 上次保存单据的时间戳
        /// </summary>
        int TimeStamp = 0; 
        #endregion
        #region 【Service】
        public override void Initialize()
        {
            // The condition is negated, so the message is raised only when the user lacks detail
            // right 83 of function 2186. The check runs before base.Initialize.
            CommonFunc.CheckError(!CommonFunc.CheckDetailLimit(2186, 83), "你没有采购检验单的检验报告的权限。", new Object[0]);
            
            base.Initialize();
            // Existence is tested on the source bill's type and code only. The report lookups
            // below use the type together with SourceDlyorder instead.
            CommonFunc.CheckError(!SourceBillIsExists(PageParams.GetValue<int>("SourceVchtype"), PageParams.GetValue<int>("SourceVchcode")), "原单已被删除，请刷新后重试。");
                #region 获取单据信息
                //获取单据Vchcode
                Vchcode = GetVchcode();
                //获取单据时间戳(pubufts)
                TimeStamp = GetTimeStamp(PageParams.GetValue<int>("SourceVchtype"), PageParams.GetValue<int>("SourceVchcode"));
                #endregion

                #region 传递主表数据
                // Vchcode is 0 when no report has been saved for this source line. GetHeadData
                // branches on this same field, so it has to be assigned before the header is
                // loaded.
                Context["Vchcode"] = Vchcode;
                // This is the source bill's Pubufts cast to int, not the report's own pubufts. The
                // report's pubufts is only in the header row when a saved report exists.
                Context["TimeStamp"] = TimeStamp;
                
                // Which query is used depends on Vchcode. For example, 0 builds a draft header
                // from the source bill, and 15 reads the saved report header.
                Context["HeadData"] = GetHeadData();
                Context["GridData"] = GetDlyorderData();
                Context["ShowQtySummary"] = CommonFunc.IsShowQtyFooter();
                // Printing is controlled by detail right 2 of the same function 2186 that guards
                // the report itself.
                Context["HasPrint"] = CommonFunc.CheckDetailLimit(2186, 2); 
                #endregion

                #region 如果保存修改过单据，显示保存人工号
                // When Vchcode is 0 no report row normally matches, so GetInputNo returns an empty
                // string.
                Context["InputNo"] = GetInputNo(Vchcode);
                #endregion
        }
        #endregion         

        #region 【Service - WebMethod】

        /// <summary>
        /// 获取权限
        /// </summary>
        /// <param name="functionNo"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public Boolean GetLimit(int functionNo)
        {
            // A thin pass-through, so the page can ask about any function number.
            return CommonFunc.GetLimit(functionNo);
        }

        /// <summary>
        /// 原单是否存在
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool SourceBillIsExists(int sourceVchtype, int sourceVchcode)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // IF EXISTS makes the batch return exactly one value, 1 or 0, so the result can be
                // compared with 1.
                string sqlTxt = @"IF EXISTS(SELECT 1 FROM dbo.DlyNdxCheck WHERE VchType = @SourceVchtype AND Vchcode = @SourceVchcode)
                                                SELECT 1 ELSE SELECT 0";
                helper.AddParameter("@SourceVchtype", sourceVchtype);
                helper.AddParameter("@SourceVchcode", sourceVchcode);
                return helper.ExecuteIntSQL(sqlTxt) == 1;
            }
        }

        /// <summary>
        /// 获取检验报告Vchcode
        /// </summary>
        /// <returns></returns>
        public int GetVchcode()
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // The report is keyed by the source bill type plus the source detail line number,
                // not by the source bill code. When nothing matches, 0 is returned and callers
                // treat that as no saved report.
                string sqlTxt = @"IF EXISTS(SELECT 1 FROM dbo.T_Jxc_BuyTestNdx WHERE SourceVchtype = @SourceVchtype AND SourceDlyorder = @SourceDlyorder)
                                                    SELECT Vchcode FROM dbo.T_Jxc_BuyTestNdx WHERE SourceVchtype = @SourceVchtype AND SourceDlyorder = @SourceDlyorder 
                                                ELSE SELECT 0";
                helper.AddParameter("@SourceVchtype", PageParams.GetValue<int>("SourceVchtype"));
                helper.AddParameter("@SourceDlyorder", PageParams.GetValue<int>("SourceDlyorder"));
                return helper.ExecuteIntSQL(sqlTxt);
            }
        }

        /// <summary>
        /// 获取操作员ID
        /// </summary>
        /// <param name="AVchcode"></param>
        /// <returns></returns>
        public string GetInputNo(int AVchcode)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string sqlTxt = "Select OperatorId From T_Jxc_BuyTestNdx Where Vchcode = @Vchcode";
                helper.AddParameter("@Vchcode", AVchcode); 
                var dr = helper.ExecuteFirstRowSQL(sqlTxt);
                // When no report row exists, the operator id is an empty string rather than null.
                if(dr == null)
                    return "";
                return dr["operatorid"].ToString();
            }
        }

        /// <summary>
        /// 获取原单TimeStamp
        /// </summary>
        /// <param name="sourceVchtype"></param>
        /// <param name="sourceVchcode"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public int GetTimeStamp(int sourceVchtype, int sourceVchcode)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // TOP 1 reads a single row from the source bill index, and Pubufts is cast to INT
                // before ExecuteIntSQL reads it.
                string sqlTxt = @"SELECT TOP 1 CAST(Pubufts AS INT) FROM dbo.DlyNdxCheck
                                                WHERE VchType = @SourceVchtype AND Vchcode = @SourceVchcode";
                helper.AddParameter("@SourceVchtype", sourceVchtype);
                helper.AddParameter("@SourceVchcode", sourceVchcode);
                return helper.ExecuteIntSQL(sqlTxt);
            }
        }

        /// <summary>
        /// 获取表头数据
        /// </summary>
        /// <returns></returns>
        private DataRow GetHeadData()
        {
            string sqlTxt = string.Empty;
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {

                // Draft branch, used when no report exists. It fills the header from the source
                // detail line. Vchcode is the constant 0, OperatorID and Comment are empty, and
                // BillQty is taken from Qty2. CheckNumber comes from the bill the line was drawn
                // from (SourceVchcode), and OrderNumber from SourceVchcode2. Only lines with
                // UsedType 1 qualify. Unlike the saved branch, this row has no pubufts column.
                if (Vchcode == 0)
                    sqlTxt = @"SELECT TOP 1 0 AS Vchcode, dly.Vchtype AS SourceVchtype, dly.Vchcode AS SourceVchcode,
                            ndx.Number AS SourceNumber, checkndx.Number AS CheckNumber, orderndx.Number AS OrderNumber, dly.EtypeId, dly.PtypeId, 
                            e.FullName AS EFullName, p.FullName AS PFullName, '' AS OperatorID,
                            dly.Qty2 AS BillQty, '' AS Comment, p.Standard AS PStandard, p.Type AS PType
                            FROM dbo.DlyNdxCheck ndx 
                            LEFT JOIN dbo.DlyCheck dly 
                            ON ndx.Vchcode = dly.Vchcode
                            AND ndx.Vchtype = dly.Vchtype
                            LEFT JOIN dbo.DlyCheck dly2
                            ON dly.SourceVchtype = dly2.Vchtype
                            AND dly.SourceVchcode = dly2.Vchcode
                            AND dly.SourceDlyorder = dly2.Dlyorder
                            LEFT JOIN dbo.DlyNdxCheck checkndx
                            ON  dly.SourceVchcode = checkndx.Vchcode
                            LEFT JOIN dbo.DlyndxOrder orderndx
                            ON  dly.SourceVchcode2 = orderndx.Vchcode
                            LEFT JOIN dbo.ptype p
                            ON dly.PtypeId = p.typeId
                            LEFT JOIN dbo.Employee e
                            ON dly.EtypeId = e.typeId
                            WHERE dly.UsedType = 1
                            AND dly.Vchtype = @SourceVchtype AND dly.Dlyorder = @SourceDlyorder";
                else
                    sqlTxt = @"SELECT TOP 1 CAST(dly.Vchcode AS INT) AS Vchcode, dly.CheckNumber, dly.OrderNumber,
                            dly.SourceVchcode, dly.SourceVchtype, dly.SourceNumber, dly.BillQty, dly.OperatorID,
                            dly.ETypeID, dly.PTypeID, dly.Comment, CAST(dly.pubufts AS INT) AS pubufts,
                            e.FullName AS EFullName, p.FullName AS PFullName, p.Standard AS PStandard, 
                            p.Type AS PType
                            FROM dbo.T_JXC_BuyTestNdx dly
                            LEFT JOIN dbo.ptype p
                            ON dly.PtypeId = p.typeId
                            LEFT JOIN dbo.Employee e
                            ON dly.EtypeId = e.typeId                            
                            WHERE SourceVchtype = @SourceVchtype AND SourceDlyorder = @SourceDlyorder";
                // Both query texts use the same two parameter names, so the parameters are added
                // once, after the text is chosen.
                helper.AddParameter("@SourceVchtype", PageParams.GetValue<int>("SourceVchtype"));
                helper.AddParameter("@SourceDlyorder", PageParams.GetValue<int>("SourceDlyorder"));
                return helper.ExecuteFirstRowSQL(sqlTxt);
            }
        }

        /// <summary>
        /// 获取检验项目明细数据
        /// </summary>
        /// <returns></returns>
        private DataTable GetDlyorderData()
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // Test-item rows are selected by source bill type and source line, not by report
                // Vchcode. When no report exists yet, the result is an empty table. Each row
                // carries its own pubufts, cast to int.
                string sqlTxt = @"SELECT CAST(dly.Rec AS INT) AS Rec, dly.Vchcode, 
                                    dly.SourceVchcode, dly.SourceVchtype, dly.SourceDlyorder, dly.TITypeId, dly.TestStandard, dly.ETypeID, 
                                    dly.SumQty, dly.Qty, dly.WasteQty, dly.WasteReason, dly.Comment, 
                                    CAST(dly.pubufts AS INT) AS pubufts, 
                                    t.UserCode AS TIUserCode, t.FullName AS TIFullName,
                                    e.UserCode AS EUserCode, e.FullName AS EFullName                                     
                                    FROM dbo.T_JXC_BuyTestDlyTestItem dly
                                    LEFT JOIN dbo.TestItem t
                                    ON dly.TITypeId = t.TypeID
                                    LEFT JOIN dbo.Employee e
                                    ON dly.ETypeID = e.typeId
                                    WHERE SourceVchtype = @SourceVchtype AND SourceDlyorder = @SourceDlyorder";
                helper.AddParameter("@SourceVchtype", PageParams.GetValue<int>("SourceVchtype"));
                helper.AddParameter("@SourceDlyorder", PageParams.GetValue<int>("SourceDlyorder"));
                return helper.ExecuteSQL(sqlTxt);
            }
        }
        
        /// <summary>
        /// 获取检验项目信息
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod]
        public DataRow GetTItypeInfo(string typeId)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // Returns the default inspector and test standard of a test item, so a grid row
                // can be filled when an item is picked. When the item has no employee, the
                // EUserCode and EFullName columns come back null.
                string sqlTxt = @"SELECT TOP 1 a.ETypeID, a.TestStandard, b.UserCode AS EUserCode, b.FullName AS EFullName 
                                                     FROM dbo.TestItem a
                                                     LEFT JOIN employee b
                                                     ON a.ETypeID = b.TypeId
                                                     WHERE a.TypeID = @typeId";
                helper.AddParameter("@typeId", typeId);
                return helper.ExecuteFirstRowSQL(sqlTxt);
            }
        }


        /// <summary>
        /// 保存检验报告
        /// </summary>
        /// <param name="saveParams"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject SaveData(IHashObject saveParams)
        {
            // The right is checked again because SaveData can be called on its own, not only after
            // Initialize has run.
            CommonFunc.CheckError(!CommonFunc.CheckDetailLimit(2186, 83), "你没有采购检验单的检验报告的权限。");
            IHashObject ret = new HashObject();
            // This local variable hides the Vchcode field. It only receives the procedure's output
            // code.
            int Vchcode = 0;
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // The client sends the report Vchcode it was given, which is 0 for a report that
                // has never been saved.
                helper.AddParameter("@Vchcode", saveParams.GetValue<int>("Vchcode"));
                helper.AddParameter("@SourceVchtype", saveParams.GetValue<int>("SourceVchtype"));
                helper.AddParameter("@SourceVchcode", saveParams.GetValue<int>("SourceVchcode"));
                helper.AddParameter("@SourceNumber", saveParams.GetValue<string>("SourceNumber"));
                helper.AddParameter("@CheckNumber", saveParams.GetValue<string>("CheckNumber"));
                helper.AddParameter("@OrderNumber", saveParams.GetValue<string>("OrderNumber"));
                helper.AddParameter("@SourceDlyorder", saveParams.GetValue<int>("SourceDlyorder"));
                helper.AddParameter("@ETypeID", saveParams.GetValue<string>("ETypeID"));
                helper.AddParameter("@EFullName", saveParams.GetValue<string>("EFullName"));
                helper.AddParameter("@PTypeID", saveParams.GetValue<string>("PTypeID"));
                helper.AddParameter("@BillQty", saveParams.GetValue<double>("BillQty"));
                helper.AddParameter("@Comment", saveParams.GetValue<string>("Comment"));
                helper.AddParameter("@OperatorID", saveParams.GetValue<string>("OperatorID"));
                // All test-item rows go to the procedure as a single XML string instead of one
                // call per row.
                helper.AddParameter("@XML", saveParams.GetValue<string>("XML"));
                // ErrResult holds the procedure's return value, and the out argument supplies the
                // report code. Both go back to the caller in one hash object.
                ret["ErrResult"] = helper.ExecuteProcedureAndReturnValue("P_JXC_SaveBuyTestingReport", out Vchcode);  
                ret["Vchcode"] = Vchcode;                                 
                return ret;
            }
        }
       
        /// <summary>
        /// 删除检验报告
        /// </summary>
        /// <param name="vchcode"></param>
        [WebMethod]
        public bool DeleteData(int vchcode)
        {
            // The same detail right guards deletion, for the same reason as in SaveData.
            CommonFunc.CheckError(!CommonFunc.CheckDetailLimit(2186, 83), "你没有采购检验单的检验报告的权限。");
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // @@ROWCOUNT reflects only the second DELETE. For example, a report with a header
                // and no item rows loses its header, yet the method returns false. With three item
                // rows it returns true.
                string sqlTxt = @"DELETE FROM dbo.T_Jxc_BuyTestNdx WHERE Vchcode = @Vchcode 
                                                DELETE FROM dbo.T_Jxc_BuyTestDlyTestItem WHERE Vchcode = @Vchcode
                                                SELECT @@ROWCOUNT";
                helper.AddParameter("@Vchcode", vchcode);
                return helper.ExecuteIntSQL(sqlTxt) > 0;
            }
        }

        /// <summary>
        /// 获取供应商信息
        /// </summary>
        /// <param name="sourceVchtype"></param>
        /// <param name="sourceVchcode"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataRow GetBtypeInfo(int sourceVchtype, int sourceVchcode)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // The supplier is found through the source bill index's Btypeid. AreaName falls
                // back to an empty string when the supplier has no area. No TOP is used, so the
                // helper's first row is what the caller gets.
                string sqlTxt = @"SELECT b.UserCode, b.FullName, b.Name, b.TelAndAddress, b.Area, 
                                                    b.Mobile, ISNULL(a.FullName, '') AS AreaName, b.fax, b.Person, 
                                                    b.TaxNumber, b.Email, b.Comment1, b.Comment2, b.Comment3, 
                                                    b.Comment4, b.Comment5, b.Comment6, b.Comment7, b.Comment8 
                                                    FROM dbo.DlyNdxCheck ndx 
                                                    LEFT JOIN dbo.Btype b 
                                                    ON ndx.Btypeid = b.typeId 
                                                    LEFT JOIN dbo.AreaType a 
                                                    ON b.AreaTypeID = a.TypeID 
                                                    WHERE ndx.VchType = @SourceVchtype AND ndx.Vchcode = @SourceVchcode";
                helper.AddParameter("@SourceVchtype", sourceVchtype);
                helper.AddParameter("@SourceVchcode", sourceVchcode);
                return helper.ExecuteFirstRowSQL(sqlTxt);
            }
        }

        /// <summary>
        /// 获取商品信息
        /// </summary>
        /// <param name="sourceVchtype"></param>
        /// <param name="sourceVchcode"></param>
        /// <param name="sourceDlyorder"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataRow GetPtypeInfo(int sourceVchtype, int sourceVchcode, int sourceDlyorder)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                // Returns product details for one source detail line. The four custom names come
                // from columns UserDefined01, UserDefined02, Custom3 and Custom4 on the line, and
                // ISNULL turns each missing name, and a missing brand, into an empty string.
                string sqlTxt = @"SELECT ISNULL(c1.FullName, '') AS C1FullName, ISNULL(c2.FULLName, '') AS C2FullName, 
                                                    ISNULL(c3.FullName, '') AS C3FullName, ISNULL(c4.FullName, '') AS C4FullName, 
                                                    p.Name, p.Standard, p.Type, p.Area, p.Comment, ISNULL(b.FullName, '') AS BrandName,
                                                    p.Comment1, p.Comment2, p.Comment3, p.Comment4, p.Comment5, p.Comment6,
                                                    p.Comment7, p.Comment8
                                                    FROM dbo.DlyCheck dly
                                                    LEFT JOIN dbo.ptype p
                                                    ON dly.PtypeId = p.typeId
                                                    LEFT JOIN dbo.BrandType b
                                                    ON p.Brandtypeid = b.TypeID
                                                    LEFT JOIN dbo.Custom1 c1
                                                    ON dly.UserDefined01 = c1.TypeId
                                                    LEFT JOIN dbo.Custom2 c2
                                                    ON dly.UserDefined02 = c2.TypeId
                                                    LEFT JOIN dbo.Custom3 c3
                                                    ON dly.Custom3 = c3.TypeId
                                                    LEFT JOIN dbo.Custom4 c4
                                                    ON dly.Custom4 = c4.TypeId
                                                    WHERE dly.Vchtype = @SourceVchtype
                                                    AND dly.Vchcode = @SourceVchcode
                                                    AND dly.Dlyorder = @SourceDlyorder";
                helper.AddParameter("@SourceVchtype", sourceVchtype);
                helper.AddParameter("@SourceVchcode", sourceVchcode);
                helper.AddParameter("@SourceDlyorder", sourceDlyorder);
                return helper.ExecuteFirstRowSQL(sqlTxt);
            }
        }

        #endregion  
            
    }
}
