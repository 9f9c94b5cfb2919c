/*
 * Builds the sales order tracking report: a tree of customers and their orders, a main grid and
 * two detail grids. Initialize first builds the tree from a stored procedure. The tree's joined
 * order codes go into the tree nodes and into PageParams. The base setup runs next, then data
 * sources for the detail grids are chosen by paging mode and bill type 151 columns are added.
 * SaleOrderFollowDataSource feeds the main grid when the database does the paging, and it fills
 * the grid footer from a summary table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.SessionState;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SaleManage.Report
{
    /// <summary>
    /// Sales order tracking report with a customer tree of orders and two detail grids.
    /// </summary>
    public class SaleOrderFollowService : DetailReportParentService
    {
        public override void Initialize() {
            functionno = 2128;
            // The tree is built before base.Initialize, and building it writes VchcodeStr into
            // PageParams.
            Context["CheckViewCost"] = CheckViewCost(functionno);
            Context["tvDataSource"] = CreateTreeNode(PageParams);
            base.Initialize();
            GetPage2DataSource();
            // Adds the user-defined and free-item columns of bill type 151.
            AddUserDefineColumnByVchtype(151, 1, 16);
            AddFreedomColumnByVchtype(151, 0);
        }

        /// <summary>
        /// DataTable-backed sources for DetailData1 and DetailData2 are built from the same
        /// connection string and queryParams. The branch matches the one between GetGridData and
        /// GetGridDataByServerPager for the main grid.
        /// </summary>
        private void GetPage2DataSource() {
            // Picks the data source pair for database paging or for server paging.
            if (IsDBToPager()) {
                Context["DetailData1"] = new SaleOrderFollowBillsDataSource(AppUtils.ConnectionString, (HashObject)queryParams);
                Context["DetailData2"] = new SaleOrderFollowInvoiceDataSource(AppUtils.ConnectionString, (HashObject)queryParams);
            }
            else {
                Context["DetailData1"] = new SaleOrderFollowBillsDataSourceOther(AppUtils.ConnectionString, (HashObject)queryParams);
                Context["DetailData2"] = new SaleOrderFollowInvoiceDataSourceOther(AppUtils.ConnectionString, (HashObject)queryParams);
            }
        }

        /// <summary>
        /// Returns an unlabelled top item that holds one root (level "0"), one level "1" node for
        /// each run of a customer, and one level "2" node for each order with its vchcode. A new
        /// customer node opens whenever btypeid differs from the previous row, so rows must come
        /// grouped by btypeid. A customer split across two runs gets two nodes. For example, rows
        /// (A,10), (A,11), (B,12) give A the vchcodeStr "10,11", B "12" and the root "10,11,12".
        /// </summary>
        [WebMethod]
        public TreeNodeData CreateTreeNode(IHashObject Params) {
            TreeNodeData item = new TreeNodeData();
            TreeNodeData root = new TreeNodeData();
            TreeNodeData node = new TreeNodeData();
            HashObject sub = new HashObject();
            IList tempCodeStr = new ArrayList();
            IList vchCodeStr = new ArrayList();
            DataTable dt = GetTVDataTable((HashObject)Params);
            root = item.AddChild("销售订单跟踪", CreateSonTreeNode("0", "销售订单跟踪", "", ""));
            // With no rows only the root remains, and PageParams VchcodeStr is left unchanged.
            if (dt.Rows.Count == 0)
                return item;
            else {
                // Holds the btypeid of the previous row; "" means no row has been read yet.
                String getLastBtypeid = "";
                for (int i = 0; i < dt.Rows.Count; i++) {
                    DataRow dr = dt.Rows[i];
                    // The first row has no previous customer yet, so it opens the first customer
                    // node.
                    if (getLastBtypeid == "") {
                        getLastBtypeid = dr["btypeid"].ToString();
                        node = root.AddChild(dr["fullname"].ToString(), CreateSonTreeNode("1", dr["fullname"].ToString(), "", ""));
                    }
                    // For the first row this also holds, so its order goes under the node just
                    // opened.
                    if (getLastBtypeid == dr["btypeid"].ToString()) {
                        node.AddChild(dr["saleorder"].ToString(), CreateSonTreeNode("2", dr["saleorder"].ToString(), dr["vchcode"].ToString(), ""));
                        tempCodeStr.Add(dr["vchcode"].ToString());
                        vchCodeStr.Add(dr["vchcode"].ToString());
                    }
                    else {
                        ((HashObject)node.Data).Remove("vchcodeStr");
                        ((HashObject)node.Data).Add("vchcodeStr", Getlist(tempCodeStr));
                        // The finished customer's codes have replaced the empty vchcodeStr set by
                        // CreateSonTreeNode, so the list restarts for the next customer.
                        tempCodeStr.Clear();
                        getLastBtypeid = dr["btypeid"].ToString();
                        node = root.AddChild(dr["fullname"].ToString(), CreateSonTreeNode("1", dr["fullname"].ToString(), "", ""));
                        node.AddChild(dr["saleorder"].ToString(), CreateSonTreeNode("2", dr["saleorder"].ToString(), dr["vchcode"].ToString(), ""));
                        tempCodeStr.Add(dr["vchcode"].ToString());
                        vchCodeStr.Add(dr["vchcode"].ToString());
                    }
                }
                ((HashObject)node.Data).Remove("vchcodeStr");
                ((HashObject)node.Data).Add("vchcodeStr", Getlist(tempCodeStr));
                // The last customer never reaches the else branch, so its codes are written after
                // the loop.
                tempCodeStr.Clear();
                ((HashObject)root.Data).Remove("vchcodeStr");
                ((HashObject)root.Data).Add("vchcodeStr", Getlist(vchCodeStr));
                // PageParams gets the same all-orders list as the root.
                PageParams["VchcodeStr"] = Getlist(vchCodeStr);
                vchCodeStr.Clear();
                return item;
            }

        }


        /// <summary>
        /// Node data is a HashObject with four keys. vchcode is set only on order nodes, and
        /// vchcodeStr is filled in later by CreateTreeNode.
        /// </summary>
        public object CreateSonTreeNode(String leveal, String fullname, string vchcode, string vchcodeStr) {
            HashObject node = new HashObject();
            node.Add("leveal", leveal);
            node.Add("fullname", fullname);
            node.Add("vchcode", vchcode);
            node.Add("vchcodeStr", vchcodeStr);
            return node;
        }


        /// <summary>
        /// Joins the items with commas, e.g. 12, 15, 20 gives "12,15,20"; an empty list gives "".
        /// </summary>
        public string Getlist(IList list) {
            string coStr = "";
            for (int i = 0; i < list.Count; i++) {
                if (i == 0) {
                    coStr = list[i].ToString();
                }
                else {
                    coStr = string.Format("{0},{1}", coStr, list[i].ToString());

                }
            }
            return coStr;
        }

        /// <summary>
        /// This method and the next one supply the main grid's source for database paging and for
        /// server paging, built from the queryParams passed in.
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new SaleOrderFollowDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams) {
                return new SaleOrderFollowDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// Runs p_Jxc_SaleOrderTreeData and returns only its first result table. The helper is
        /// disposed when the using block ends.
        /// </summary>
        public virtual DataTable GetTVDataTable(HashObject Params) {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                DataTable[] dt = OperationReportProc.p_Jxc_SaleOrderTreeData(dbHelper, Params);
                return dt[0];
            }
        }

    }
    /// <summary>
    /// Main grid source that runs p_Jxc_SaleOrderByPtype with the report's query parameters.
    /// </summary>
    [Serializable]
    public class SaleOrderFollowDataSource : BaseReportPagerSource
    {

        public SaleOrderFollowDataSource(string value, HashObject queryParams)
            : base(value, queryParams) {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// The first result table gives the grid rows. A second table, when returned, becomes
        /// doSumTable; otherwise doSumTable is left unchanged.
        /// </summary>
        protected override DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper) {
            DataTable[] dt = null;
            dt = OperationReportProc.p_Jxc_SaleOrderByPtype(dbHelper, (HashObject)queryParams);
            if (dt.Length > 1)
                doSumTable = dt[1];
            return dt[0];
        }

        /// <summary>
        /// Footer values come from the sum hash. The four quantity totals appear only when
        /// CommonFunc.IsShowQtyFooter allows, while user-defined and free-item columns 14 to 16 are
        /// always added.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items) {
            HashObject o = (HashObject)GetSumData();

            if (CommonFunc.IsShowQtyFooter()) {
                items.Add("qty", o["qty"]);
                items.Add("toqty", o["toqty"]);
                items.Add("qty1", o["qty1"]);
                items.Add("qty2", o["qty2"]);
            }
            //自定义和自由项
            items.Add("userdefined14", o["userdefined14"]);
            items.Add("userdefined15", o["userdefined15"]);
            items.Add("userdefined16", o["userdefined16"]);
            items.Add("freedom14", o["freedom14"]);
            items.Add("freedom15", o["freedom15"]);
            items.Add("freedom16", o["freedom16"]);
        }

    }
}
