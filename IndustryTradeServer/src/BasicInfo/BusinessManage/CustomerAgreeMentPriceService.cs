/*
 * Serves the customer agreement price page: it builds a customer tree from a stored procedure,
 * lists one customer's agreement prices through one of two pager sources, and deletes, imports,
 * exports to Excel or checks for price rows. Initialize sets the page parameters, loads the whole
 * tree with an empty filter and picks the pager source through IsDBToPager. The pager reads
 * BtypeID and ShowUnit from those parameters, so the first list shown is for the root node
 * "00000". Export runs a query into a hash list, writes it into a spreadsheet and returns the
 * saved file path.
 */
using System;
using System.Linq;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;
using CommonServer.Report;
using ServerCommonLibrary;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    /*
     * 客户协议价格
     */
    public class CustomerAgreeMentPriceService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // "00000" is the TypeID given to the "所有客户" node in LoadTreeData, so the grid starts
            // on the node that stands for all customers.
            PageParams["BtypeID"] = "00000";
            // ShowUnit starts at 0 and is stored both in the view context and in the parameters
            // the pager reads.
            Context["ShowUnit"] = PageParams["ShowUnit"] = 0;
            Context["treeList"] = LoadTreeData("");
            // The parameters are cloned after BtypeID and ShowUnit are set, so the pager source
            // starts with those values.
            if (IsDBToPager())
                Context["dataSource"] = new CustomerAgreeMentPricePagerSource(AppUtils.ConnectionString, (HashObject)PageParams.Clone());
            else
                Context["dataSource"] = new CustomerAgreeMentPricePagerSourceOther(AppUtils.ConnectionString, (HashObject)PageParams.Clone()); 
        }

        [WebMethod, NeedSyncProxy]
        public bool IsDBToPager()
        {
            // True when the DBToPagerType system setting is off. Initialize then uses
            // CustomerAgreeMentPricePagerSource; otherwise it uses the Other source and its
            // DoExQuery.
            return !CommonFunc.GetSysCon(GlobalSysCon.DBToPagerType);
        }
        #region 加载树
        [WebMethod]
        public TreeNodeData LoadTreeData(string szFilter)
        {
            // The returned root is an unlabeled container whose single child is the "所有客户" node,
            // and every type row from the procedure hangs below that child.
            TreeNodeData root = new TreeNodeData();

            IHashObject nodeData = new HashObject();
            nodeData["TypeID"] = "00000"; nodeData["FullName"] = "所有客户"; nodeData["ParID"] = "";
            GetDataFromDB(root.AddChild("所有客户", nodeData), szFilter);

            return root;
        }

        private void GetDataFromDB(TreeNodeData node, string szFilter)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // szFilter must not be null, since Trim is called on it; Initialize passes an
                // empty string.
                dbHelper.AddParameter("@FilterStr", szFilter.Trim());
                DataTable dt = dbHelper.ExecuteProcedure("P_Jxc_GetCustomerNegotiatedPriceTree");
                if (dt.Rows.Count > 0)
                {
                    // The recursion starts at the "00000" node, so only rows whose parid chain
                    // leads back to it end up in the tree.
                    AddChildNode(node, dt);
                }
            }
        }

        private void AddChildNode(TreeNodeData parentNode, DataTable dt)
        {
            string typeid = (parentNode.Data as HashObject).GetValue<string>("TypeID");
            // Rows are matched by parid against this node's TypeID and sorted by usercode, then
            // fullname, so siblings appear in code order.
            DataRow[] dtChild = dt.Select(string.Format("parid = '{0}'", typeid), "usercode,fullname");
            if (dtChild.Length > 0)
            {
                for (int i = 0; i <= dtChild.Length - 1; i++)
                {
                    IHashObject nodeData = new HashObject();
                    // Columns are read by position (0 the type id, 1 the parent id, 3 the full
                    // name), so the procedure's column order must stay as it is.
                    nodeData["TypeID"] = dtChild[i][0].ToString();
                    nodeData["ParID"] = dtChild[i][1].ToString();
                    nodeData["FullName"] = dtChild[i][3].ToString();
                    TreeNodeData childNode = parentNode.AddChild(nodeData.GetValue<string>("FullName"), nodeData.Clone());
                    // The tree is built depth-first: each child's own children are attached before
                    // the next sibling. Recursion stops at a node with no matching rows.
                    AddChildNode(childNode, dt);
                }
            }
        }
        #endregion 加载树

        /// <summary>
        /// 删除协议价格
        /// </summary>
        /// <param name="btypeId">客户id</param>
        [WebMethod]
        public void DeleteAgreeMentPrice(string btypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BtypeID", btypeId);
                // The price rows and the formula rows for the customer are deleted in one batch,
                // so neither kind is left behind for that BtypeId.
                dbHelper.ExecuteNonQuerySQL(@"DELETE FROM dbo.T_Jxc_CustomerAgreeMentPrice WHERE BtypeId = @BtypeID
                                              DELETE FROM dbo.T_Jxc_CustomerAgreeMentFormula WHERE BtypeId = @BtypeID");

            }
        }

        /// <summary>
        /// 导入协议价格
        /// </summary>
        /// <param name="importXml">协议价格xml字符串</param>
        /// <param name="operatorName">操作员姓名</param>
        /// <returns>1成功，1以外操作失败</returns>
        [WebMethod]
        public int SaveImportAgreeMentPrice(string importXml, string operatorName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@DetailXML", importXml);
                dbHelper.AddParameter("@OperatorName", operatorName);
                // The procedure's return value is passed back unchanged, and the caller judges
                // success by it.
                return dbHelper.ExecuteReturnValueProcedure("P_Jxc_ImportCustomerAgreeMentPrice");
            }
        }
      
        /// <summary>
        /// 导出协议价格
        /// </summary>
        /// <param name="exportType">导出客户类型，1当前客户，2空白模板</param>
        /// <param name="btypeId">当前客户btypeid</param>
        [WebMethod]
        public string ExportAgreeMentPrice(int exportType, string btypeId)
        {
            MSExcel me = new MSExcel();
            IHashObjectList iList;
            // The order of these names fixes the spreadsheet column order and must match the seven
            // headers written below; they are the lowercased aliases of the SELECT list.
            string[] fields = new string[] { "busercode", "bfullname",
                                          "pusercode", "pfullname", "unittype", "agreementprice", "istaxprice"};
            DataTable dt;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"SELECT b.UserCode AS BUserCode, b.FullName AS BFullName, p.UserCode AS PUserCode, 
                                p.FullName AS PFullName, ndx.nUnit as UnitType, ndx.AgreeMentPrice, cast(ndx.IsTaxPrice as Int) as istaxprice
                                FROM dbo.T_Jxc_CustomerAgreeMentPrice ndx
                                INNER JOIN dbo.Btype b
                                ON ndx.BtypeId = b.typeId
                                INNER JOIN dbo.ptype p
                                ON ndx.PtypeId = p.typeId ";
                // exportType 1 limits the rows to one customer. 2 adds a false condition, so only
                // the header row is written as a blank template. Any other value exports every
                // customer's prices.
                if (exportType == 1)
                {
                    sql = sql + @"WHERE ndx.BtypeId = @BtypeId ";
                }
                else if (exportType == 2)
                   sql = sql + @"WHERE 1 = 0 ";

                sql = sql + " ORDER BY b.UserCode, p.UserCode ";
                // The parameter is added for every export type, though only the type 1 query
                // refers to it.
                dbHelper.AddParameter("@BtypeId", btypeId);
                dt = dbHelper.ExecuteSQL(sql);
                iList = this.DataTableToHashList(dt, fields);
            }
            try
            {
                me.CreateExceFile();

                me.setValue(1, 1, 1, 1, "客户编号", 5);
                me.setValue(1, 2, 1, 2, "客户全名", 5);
                me.setValue(1, 3, 1, 3, "存货编号", 5);
                me.setValue(1, 4, 1, 4, "存货全名", 5);
                me.setValue(1, 5, 1, 5, "计量单位", 5);
                me.setValue(1, 6, 1, 6, "协议价", 5);
                me.setValue(1, 7, 1, 7, "协议价含税", 5);

                // The array has one row per record and seven columns, the same count as fields;
                // for example, 3 records give a 3×7 array.
                string[,] oList = new string[iList.Count, 7];
                int i = 0;
                foreach (HashObject row in iList)
                {
                    for (int j = 0; j < fields.Length; j++)
                    {
                        oList[i, j] = row.GetValue<string>(fields[j]);
                    }
                    i++;
                }

                // The array is written from row 2, column 1, below the headers, through row Count
                // + 1 and column 7; 3 records fill rows 2 to 4.
                me.Formula(2, 1, iList.Count + 1, 7, oList);

                me.SetCaption("协议价");
                if (!System.IO.Directory.Exists(ServerCommonLibrary.Common.CommonFunc.GetSystemDirectory() + "协议价"))
                    System.IO.Directory.CreateDirectory(ServerCommonLibrary.Common.CommonFunc.GetSystemDirectory() + "协议价");
                // A new GUID in each name keeps exports from overwriting each other in the shared
                // 协议价 folder. The full path is what the caller receives.
                string fileName = ServerCommonLibrary.Common.CommonFunc.GetSystemDirectory() + "协议价\\" + Guid.NewGuid().ToString() + " 协议价.xlsx";
                me.SaveAs(fileName);
                return fileName;
            }
            catch (Exception oEx)
            {
                throw new Exception(oEx.Message);
            }
            finally
            {
                // This runs whether saving worked or not, so the Excel instance is released on
                // both paths.
                me.ReleaseExcel();
            }
        }

        /// <summary>
        /// Only the listed columns of each row are copied into a HashObject, in row order; other
        /// columns are dropped.
        /// </summary>
        private IHashObjectList DataTableToHashList(DataTable dt, string[] columnField)
        {
            IHashObjectList oList = new HashObjectList();
            IHashObject obj;
            foreach (DataRow dr in dt.Rows)
            {
                obj = new HashObject();
                foreach (string column in columnField)
                {
                    obj[column] = dr[column];
                }
                oList.Add(obj);
            }
            return oList;
        }

        /// <summary>
        /// 是否存在协议价
        /// </summary>
        /// <param name="btypeId">btypeId</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool ExistsData(string btypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BtypeID", btypeId);
                // An empty btypeId makes the WHERE true for every row, so the call then asks
                // whether any customer has agreement prices.
                return Convert.ToInt32(dbHelper.ExecuteScalerSQL(@"IF EXISTS(SELECT 1 FROM dbo.T_Jxc_CustomerAgreeMentPrice 
                                                                   WHERE (@BtypeID = '' OR BtypeId = @BtypeID)) SELECT 1 ELSE SELECT 0")) == 1;

            }
        }
    }
    #region 数据源
    [Serializable()]
    public class CustomerAgreeMentPricePagerSource : BaseReportPagerSource
    {
        public CustomerAgreeMentPricePagerSource(string dbConnection, HashObject queryParams)
            : base(dbConnection, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            // The defaults "" and 0 apply when a parameter is absent. Only the first table
            // returned by the procedure is shown.
            string btypeId = queryParams.GetValue<string>("BtypeID", "");
            int showUnit = queryParams.GetValue<int>("ShowUnit", 0);
            DataTable[] dts = BaseInfoProc.P_Jxc_GetCustomerAgreeMentPriceList(dbHelper, btypeId, showUnit);
            return dts[0];
        }
    }
    [Serializable()]
    public class CustomerAgreeMentPricePagerSourceOther : BaseReportPagerSourceOther
    {
        public CustomerAgreeMentPricePagerSourceOther(string dbConnection, HashObject queryParams)
            : base(dbConnection, queryParams)
        {
            this.queryParams = queryParams; 
        }
        protected override System.Data.DataTable DoExQuery(DbHelper dbHelper)
        {
            // Same query as CustomerAgreeMentPricePagerSource, reached through DoExQuery when
            // IsDBToPager is false.
            string btypeId = queryParams.GetValue<string>("BtypeID", "");
            int showUnit = queryParams.GetValue<int>("ShowUnit", 0);
            DataTable[] dts = BaseInfoProc.P_Jxc_GetCustomerAgreeMentPriceList(dbHelper, btypeId, showUnit);
            return dts[0];
        }
    }
    #endregion
}
