/*
 * Base logic for sales summary report pages that group rows by one dimension, picked by a
 * one-letter mode (P, B, E, D, H or K) read from the page parameters. Initialize reads the mode,
 * builds the query-condition text from the current query IDs, and fills the mode tables that set
 * which query key (parIdName) and which grid2 ID column (typeidFieldName) the rest of the class
 * uses. IniGenGrid adds the mode's columns to grid2. After each summary load, SetViewCost and
 * SetModifyTotal limit amount and cost columns when the matching server-context flag is false. The
 * button handlers take the selected grid2 row, check a right through the service, and open a
 * detail, price or regrouped summary page whose parameters are copied from queryParams plus that
 * row's ID.
 */
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using CommonClient.Report;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.SaleManage.Report.Proxy;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using System.Windows.Controls;
using System.Windows.Browser;
using CommonClient;
using ClientCommonLibrary;

namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// 销售汇总表的基类
    /// </summary>
    public abstract class SellGatherBaseAction<TForm, TService> : GatherReportParentAction<TForm, TService> where TForm : Galbenia.Windows.Controls.Form where TService : SellGatherBaseServiceProxy
    {
        #region 声明
        /// <summary>
        /// 报表
        /// </summary>
        protected XWGrid grid2;

        /// <summary>
        /// 设置当前报表的模式
        /// </summary>
        protected string mode;

        /// <summary>
        /// Read from the ShowAll page parameter in Initialize.
        /// </summary>
        private bool showAll;//用来表示要不要显示全部存货信息
        #endregion

        #region 类型枚举
        /// <summary>
        /// Maps each mode letter to the queryParams key for that dimension's ID, for example "P" to
        /// "PTypeId". InitForm fills it, and SetFromHash and EKDKHPBanzhuang read it, so those
        /// calls need InitForm to have run first.
        /// </summary>
        IHashObject modeType = new HashObject();
        /// <summary>
        /// Maps each mode letter to the grid row column that holds that dimension's ID, for example
        /// "H" to "ttypeid". InitForm copies the current mode's entry into typeidFieldName.
        /// </summary>
        IHashObject modeField = new HashObject();
        #endregion

        #region 构造函数(构建)
        /// <summary>
        /// 新建窗体
        /// </summary>
        public SellGatherBaseAction()
            : base()
        {

        }

        /// <summary>
        /// 构建窗体
        /// </summary>
        /// <param name="form"></param>
        public SellGatherBaseAction(TForm form)
            : base(form)
        {

        }
        #endregion

        /// <summary>
        /// 初始方法
        /// </summary>
        public override void Initialize()
        {
            // The base call comes first. Then the mode and ShowAll are read, and only then the
            // title and form are set up, because InitForm needs mode assigned before it derives
            // parIdName and typeidFieldName.
            base.Initialize();

            // cMode is expected to be one of the six letters keyed in InitForm's tables; any other
            // value finds no entry in modeType or modeField.
            mode = base.PageParams.GetValue<string>("cMode");
            showAll = base.PageParams.GetValue<bool>("ShowAll");
            GetTitle();
            InitForm();
        }

        #region 存货查询标题
        /// <summary>
        /// Calls SetLabelQuery for six filter dimensions. Each call gets the query ID, the full
        /// name looked up in local base info for that ID, and a caption. QueryParamStr is then
        /// built from basicParams.queryFields and shown.
        /// </summary>
        private void GetTitle()
        {
            // Each lookup takes the base table name, that table's name column and the ID, so the
            // label carries the readable name next to the ID.
            this.SetLabelQuery(basicParams, BasicType.ptype, queryParams.GetValue<string>("PTypeId"),
                        LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", queryParams.GetValue<string>("PTypeId")), "存    货");
            this.SetLabelQuery(basicParams, BasicType.employee, queryParams.GetValue<string>("ETypeId"),
                LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", queryParams.GetValue<string>("ETypeId")), "经 办 人");
            this.SetLabelQuery(basicParams, BasicType.bctype, queryParams.GetValue<string>("CTypeId"),
                LocalBaseInfo.GetBasicLocalValueByString("bctype", "bcbfullname", queryParams.GetValue<string>("CTypeId")), "客    户");
            this.SetLabelQuery(basicParams, BasicType.stock, queryParams.GetValue<string>("KTypeId"),
                LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", queryParams.GetValue<string>("KTypeId")), "仓   库");
            // The department ID is read once into dt and used for both the ID and the name lookup;
            // the other dimensions read their key from queryParams twice.
            string dt = queryParams.GetValue<string>("DTypeId");
            this.SetLabelQuery(basicParams, BasicType.department, dt,
                LocalBaseInfo.GetBasicLocalValueByString("department", "dfullname", dt), "部    门");
            this.SetLabelQuery(basicParams, BasicType.brandtype, queryParams.GetValue<string>("BrandTypeId"),
                LocalBaseInfo.GetBasicLocalValueByString("brandtype", "tfullname", queryParams.GetValue<string>("BrandTypeId")), "品    牌");

            // Comes after all six SetLabelQuery calls so the condition string is built from the
            // complete queryFields list before ShowQueryParamStr displays it.
            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
            ShowQueryParamStr(basicParams.QueryParamStr);
        }
        #endregion

        #region 界面初始化
        /// <summary>
        /// 界面初始化
        /// </summary>
        protected void InitForm()
        {
            //控制去价按钮
            var btn = this.Form.FindControl("btnPrice");
            // The price button is optional on the form; when FindControl returns null, nothing is
            // changed.
            if (btn != null)
            {
                // The control may be a CMToolButton or a Galbenia Button, and each branch casts to
                // its own type. In both cases the button is visible only in mode P and hidden for
                // every other mode.
                if (btn is CMToolButton)
                {
                    //产品需求，需要区分价格是查看价格还是修改价格
                    (btn as CMToolButton).IsVisible = mode == "P";
                }
                else
                {
                    (btn as Galbenia.Windows.Controls.Button).IsVisible = mode == "P";
                }
            }
            // Both tables hold the same six letters. modeType gives the queryParams key and
            // modeField the matching row column; for example, mode "B" yields parIdName "CTypeId"
            // and typeidFieldName "bctypeid".
            modeType["P"] = "PTypeId";
            modeType["B"] = "CTypeId";
            modeType["E"] = "ETypeId";
            modeType["D"] = "DTypeId";
            modeType["H"] = "BrandTypeId";
            modeType["K"] = "KTypeId";
            modeField["P"] = "ptypeid";
            modeField["B"] = "bctypeid";
            modeField["E"] = "etypeid";
            modeField["D"] = "dtypeid";
            modeField["H"] = "ttypeid";
            modeField["K"] = "ktypeid";
            // parIdName is the key AfterQueryConditonClick resets before a new query, and
            // typeidFieldName is the column every handler reads the selected row's ID from.
            parIdName = modeType.GetValue<string>(mode);
            typeidFieldName = modeField.GetValue<string>(mode);
            // Fixed column name assigned to the inherited sonnumname field whatever the mode.
            sonnumname = "sonnum";
        }

        /// <summary>
        /// 初始化表格列
        /// </summary>
        protected void IniGenGrid()
        {
            // Reads cMode again from PageParams with an empty default, so an absent or unknown
            // mode matches no case and adds no columns.
            string strMode = PageParams.GetValue<string>("cMode", "");
            switch (strMode)
            {
                case "P": DisPlayPtype(); break;//按存货显示
                // Modes E, K and D share one layout method; DisPlayEKD itself branches on K.
                case "E": DisPlayEKD(); break;//按职员显示
                case "K": DisPlayEKD(); break;//按仓库显示
                case "D": DisPlayEKD(); break;//按部门显示
                case "B": DisPlayBtype(); break;//按客户显示
                case "H": DisPlayPinPai(); break;//按品牌显示
            }
        }

        /// <summary>
        /// 显示按存货
        /// </summary>
        private void DisPlayPtype()
        {
            // Columns are added in display order. The first argument is one of qty, total, price4
            // or dig2, the second is the caption, the third is the data field, and the last is -1
            // for every column here.
            DynamicColumn dc = new DynamicColumn(grid2, true);
            // Field names in this layout must match the P lists in SetViewCost and SetModifyTotal.
            // A field renamed here but not there stays visible when the corresponding right is
            // missing.
            dc.AddNumberColumn("qty", "销售数量", "qty", -1);
            dc.AddNumberColumn("total", "销售收入", "total", -1);

            // The P layout pairs each sale, return and net-sale amount with its unit prices
            // (pre-discount, discounted and tax-inclusive), which the other layouts mostly leave
            // out.
            dc.AddNumberColumn("total", "价税合计", "tax_total", -1);
            dc.AddNumberColumn("price4", "销售折前单价", "salezqprice", -1);
            dc.AddNumberColumn("total", "折前金额", "salezqtotal", -1);
            dc.AddNumberColumn("price4", "折后单价", "saleprice", -1);
            dc.AddNumberColumn("price4", "含税单价", "taxprice", -1);
            dc.AddNumberColumn("qty", "退货数量", "qtyback", -1);
            dc.AddNumberColumn("price4", "退货折前单价", "backzqprice", -1);
            dc.AddNumberColumn("total", "退货折前金额", "backzqtotal", -1);

            dc.AddNumberColumn("price4", "退货单价", "backprice", -1);
            dc.AddNumberColumn("total", "退货金额", "totalback", -1);
            dc.AddNumberColumn("price4", "退货含税单价", "backtaxprice", -1);
            dc.AddNumberColumn("total", "退货含税金额", "tax_totalback", -1);

            // backpercent and the other rate columns follow the amount columns they relate to,
            // grouped by sales, returns, then net sales.
            dc.AddNumberColumn("total", "退货率(%)", "backpercent", -1);
            dc.AddNumberColumn("qty", "实销数量", "qtyfact", -1);
            // fzqty1 and fzqty2 are number columns, while fzqty is added as a text column, which
            // takes only caption, field and width.
            dc.AddNumberColumn("qty", "实际销售辅1数量", "fzqty1", -1);
            dc.AddNumberColumn("qty", "实际销售辅2数量", "fzqty2", -1);
            dc.AddTextColumn("实际销售辅助数量", "fzqty", -1);

            dc.AddNumberColumn("price4", "实销折前单价", "factzqprice", -1);
            dc.AddNumberColumn("total", "实销折前金额", "factzqtotal", -1);
            dc.AddNumberColumn("price4", "实销单价", "factprice", -1);
            dc.AddNumberColumn("total", "实销金额", "totalfact", -1);

            dc.AddNumberColumn("total", "销项税额", "taxtotal", -1);
            dc.AddNumberColumn("price4", "实销含税单价", "facttaxprice", -1);
            dc.AddNumberColumn("total", "实销含税金额", "tax_totalfact", -1);


            // costprice, costtotal, maoli, profittotal, maolirate and rate make up the set that
            // SetModifyTotal limits in mode P; costprice and costtotal are absent from every
            // SetViewCost list.
            dc.AddNumberColumn("price4", "单位成本", "costprice", -1);
            dc.AddNumberColumn("total", "销售成本", "costtotal", -1);
            dc.AddNumberColumn("dig2", "销售比重(%)", "salerate", -1);
            dc.AddNumberColumn("price4", "单位毛利", "maoli", -1);
            dc.AddNumberColumn("total", "销售毛利", "profittotal", -1);
            dc.AddNumberColumn("dig2", "毛利贡献比重(%)", "maolirate", -1);
            dc.AddNumberColumn("dig2", "毛利率(%)", "rate", -1);
            // qtyother is added unless VersionSystem.PubVersion2 equals 880. DisPlayBtype applies
            // the same check, while DisPlayEKD adds the column unconditionally.
            if (VersionSystem.PubVersion2 != 880)
                dc.AddNumberColumn("qty", "副单位数量", "qtyother", -1);
        }

        /// <summary>
        /// 显示按职员，按仓库,按部门
        /// </summary>
        private void DisPlayEKD()
        {
            // One layout for E, K and D. K gets the tax amount right after income, skips the
            // return and net-sale columns, and uses zqtotal where E and D use salezqtotal,
            // matching the K list in SetViewCost.
            DynamicColumn dc = new DynamicColumn(grid2, true);
            dc.AddNumberColumn("qty", "销售数量", "qty", -1);
            dc.AddNumberColumn("total", "销售收入", "total", -1);

            // The mode is read from PageParams on each check rather than from the mode field set
            // in Initialize.
            if (PageParams.GetValue<string>("cMode", "") == "K")
                dc.AddNumberColumn("total", "销项税额", "taxtotal", -1);

            dc.AddNumberColumn("total", "价税合计", "tax_total", -1);
            // E and D get the full sale, return and net-sale amount set, without unit prices, the
            // same as mode B.
            if (PageParams.GetValue<string>("cMode", "") != "K")
            {
                dc.AddNumberColumn("total", "折前金额", "salezqtotal", -1);
                dc.AddNumberColumn("qty", "退货数量", "qtyback", -1);
                dc.AddNumberColumn("total", "退货折前金额", "backzqtotal", -1);
                dc.AddNumberColumn("total", "退货金额", "totalback", -1);
                dc.AddNumberColumn("total", "退货含税金额", "tax_totalback", -1);
                dc.AddNumberColumn("total", "退货率(%)", "backpercent", -1);
                dc.AddNumberColumn("qty", "实销数量", "qtyfact", -1);
                dc.AddNumberColumn("total", "实销折前金额", "factzqtotal", -1);
                dc.AddNumberColumn("total", "实销金额", "totalfact", -1);
                dc.AddNumberColumn("total", "销项税额", "taxtotal", -1);
                dc.AddNumberColumn("total", "实销含税金额", "tax_totalfact", -1);
            }
            else
                dc.AddNumberColumn("total", "折前金额", "zqtotal", -1);

            // These closing cost and profit columns are shared by E, K and D; costtotal,
            // profittotal and maolirate are the ones SetModifyTotal limits for those modes.
            dc.AddNumberColumn("total", "销售成本", "costtotal", -1);
            dc.AddNumberColumn("dig2", "销售比重(%)", "salerate", -1);
            dc.AddNumberColumn("total", "销售毛利", "profittotal", -1);
            dc.AddNumberColumn("dig2", "毛利贡献比重(%)", "maolirate", -1);
            dc.AddNumberColumn("qty", "副单位数量", "qtyother", -1);
        }

        /// <summary>
        /// 显示按品牌
        /// </summary>
        private void DisPlayPinPai()
        {
            // Brand layout: no return or net-sale columns. It uses zqprice and zqtotal like K, and
            // unit prices and the rate column like P; the H lists in SetViewCost and
            // SetModifyTotal name exactly these priced fields.
            DynamicColumn dc = new DynamicColumn(grid2, true);
            dc.AddNumberColumn("qty", "销售数量", "qty", -1);
            dc.AddNumberColumn("total", "销售收入", "total", -1);

            dc.AddNumberColumn("total", "销项税额", "taxtotal", -1);
            dc.AddNumberColumn("total", "价税合计", "tax_total", -1);
            dc.AddNumberColumn("price4", "折前单价", "zqprice", -1);
            dc.AddNumberColumn("total", "折前金额", "zqtotal", -1);
            dc.AddNumberColumn("price4", "折后单价", "saleprice", -1);
            dc.AddNumberColumn("price4", "含税单价", "taxprice", -1);

            dc.AddNumberColumn("price4", "单位成本", "costprice", -1);
            dc.AddNumberColumn("total", "销售成本", "costtotal", -1);
            dc.AddNumberColumn("dig2", "销售比重(%)", "salerate", -1);

            dc.AddNumberColumn("price4", "单位毛利", "maoli", -1);
            dc.AddNumberColumn("total", "销售毛利", "profittotal", -1);
            dc.AddNumberColumn("dig2", "毛利贡献比重(%)", "maolirate", -1);
            dc.AddNumberColumn("dig2", "毛利率(%)", "rate", -1);
        }

        /// <summary>
        /// 显示按客户
        /// </summary>
        private void DisPlayBtype()
        {
            // Customer layout: the same amount columns as E and D with no unit prices, plus
            // qtyother behind the same version check as P.
            DynamicColumn dc = new DynamicColumn(grid2, true);
            dc.AddNumberColumn("qty", "销售数量", "qty", -1);
            dc.AddNumberColumn("total", "销售收入", "total", -1);
            dc.AddNumberColumn("total", "价税合计", "tax_total", -1);
            dc.AddNumberColumn("total", "折前金额", "salezqtotal", -1);
            dc.AddNumberColumn("qty", "退货数量", "qtyback", -1);
            dc.AddNumberColumn("total", "退货折前金额", "backzqtotal", -1);
            dc.AddNumberColumn("total", "退货金额", "totalback", -1);
            dc.AddNumberColumn("total", "退货含税金额", "tax_totalback", -1);
            dc.AddNumberColumn("total", "退货率(%)", "backpercent", -1);

            dc.AddNumberColumn("qty", "实销数量", "qtyfact", -1);
            dc.AddNumberColumn("total", "实销折前金额", "factzqtotal", -1);
            dc.AddNumberColumn("total", "实销金额", "totalfact", -1);

            dc.AddNumberColumn("total", "销项税额", "taxtotal", -1);
            dc.AddNumberColumn("total", "实销含税金额", "tax_totalfact", -1);

            dc.AddNumberColumn("total", "销售成本", "costtotal", -1);
            dc.AddNumberColumn("dig2", "销售比重(%)", "salerate", -1);

            dc.AddNumberColumn("total", "销售毛利", "profittotal", -1);
            dc.AddNumberColumn("dig2", "毛利贡献比重(%)", "maolirate", -1);

            if (VersionSystem.PubVersion2 != 880)
                dc.AddNumberColumn("qty", "副单位数量", "qtyother", -1);
        }
        #endregion

        /// <summary>
        /// 设置表格中列的可见性
        /// </summary>
        private void SetViewCost()
        {
            // Runs after each summary load. When ServerContext["CheckViewCost"] converts to false,
            // it passes the mode's comma-separated amount and price fields to AddFieldLimit; when
            // it converts to true, nothing is limited here.
            DynamicColumn dc = new DynamicColumn(grid2, false);
            int FunNo = queryParams.GetValue<int>("FunNo");
            // The mode here comes from queryParams rather than the mode field, so the limits
            // follow the cMode the query parameters carry.
            string strMode = queryParams.GetValue<string>("cMode");
            //查看是否允许查看金额，如果不允许将含有和金额相关的字段隐藏
            if (!Convert.ToBoolean(ServerContext["CheckViewCost"]))
            {
                switch (strMode)
                {
                    case "P":
                        // The P list covers unit prices as well as amounts, matching the price
                        // columns only DisPlayPtype adds. Cost columns are left to SetModifyTotal.
                        dc.AddFieldLimit("total,tax_total,totalback,tax_totalback,totalfact,tax_totalfact," +
                                "saleprice,taxprice,backprice,backtaxprice,factprice,facttaxprice,taxtotal,salerate," +
                                "salezqtotal,salezqprice,backzqtotal,backzqprice,factzqtotal,factzqprice,maoli,profittotal,maolirate,rate"); break;
                    case "B":
                        // B, E and D use identical lists, matching the amount columns DisPlayBtype
                        // and DisPlayEKD add for those modes.
                        dc.AddFieldLimit("total,tax_total,totalback,tax_totalback,totalfact,tax_totalfact," +
                                "taxtotal,salerate,salezqtotal,backzqtotal,factzqtotal,profittotal,maolirate"); break;
                    case "E":
                        dc.AddFieldLimit("total,tax_total,totalback,tax_totalback,totalfact,tax_totalfact," +
                                "taxtotal,salerate,salezqtotal,backzqtotal,factzqtotal,profittotal,maolirate"); break;
                    case "D":
                        dc.AddFieldLimit("total,tax_total,totalback,tax_totalback,totalfact,tax_totalfact," +
                                "taxtotal,salerate,salezqtotal,backzqtotal,factzqtotal,profittotal,maolirate"); break;
                    case "H":
                        // H and K list zqtotal instead of salezqtotal, as their layouts use. H
                        // also lists zqprice, saleprice and taxprice, which only the brand layout
                        // has among these two.
                        dc.AddFieldLimit("total,tax_total,taxtotal,saleprice,salerate,taxprice,zqtotal,zqprice,maoli,profittotal,maolirate,rate"); break;
                    case "K":
                        dc.AddFieldLimit("total,tax_total,taxtotal,salerate,zqtotal,profittotal,maolirate"); break;
                }
            }
        }

        /// <summary>
        /// 点击查询按钮后执行
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            // Disables stepping back a level and writes "00000" under the current mode's own key
            // (parIdName from InitForm) before the base handler runs, so the query goes out with
            // that value for the grouped dimension whatever ID it held before.
            SetPreLevelEnable(false);
            queryParams[parIdName] = "00000";
            base.AfterQueryConditonClick();
        }

        /// <summary>
        /// 是否显示金额修改栏
        /// </summary>
        private void SetModifyTotal()
        {
            // Same pattern as SetViewCost but driven by ServerContext["CheckModifyTotal"]: when
            // that converts to false, the cost and profit columns are limited. P and H also limit
            // costprice, maoli and rate, which only their layouts contain.
            DynamicColumn dc = new DynamicColumn(grid2, false);
            int FunNo = queryParams.GetValue<int>("FunNo");
            string strMode = queryParams.GetValue<string>("cMode");

            //查看毛利相关信息权限类型
            if (!Convert.ToBoolean(ServerContext["CheckModifyTotal"]))
            {
                switch (strMode)
                {
                    case "P":
                        dc.AddFieldLimit("costprice,costtotal,maoli,profittotal,maolirate,rate"); break;
                    case "B":
                        dc.AddFieldLimit("costtotal,profittotal,maolirate"); break;
                    case "E":
                        dc.AddFieldLimit("costtotal,profittotal,maolirate"); break;
                    case "D":
                        dc.AddFieldLimit("costtotal,profittotal,maolirate"); break;
                    case "H":
                        dc.AddFieldLimit("costprice,costtotal,maoli,profittotal,maolirate,rate"); break;
                    case "K":
                        dc.AddFieldLimit("costtotal,profittotal,maolirate"); break;
                }
            }
        }

        #region 获取query的参数内容
        /// <summary>
        /// Copies seven ID keys and the date range from queryParams into a new TBasicParams.
        /// btnDetailViewClick then passes the result to SetFromHash, which loads the selected row's
        /// ID under the current mode's key.
        /// </summary>
        private TBasicParams GetParam()
        {
            var tbp = new TBasicParams
            {
                BrandTypeId = queryParams.GetValue<string>("BrandTypeId"),
                PTypeId = queryParams.GetValue<string>("PTypeId"),
                CTypeId = queryParams.GetValue<string>("CTypeId"),
                ETypeId = queryParams.GetValue<string>("ETypeId"),
                DTypeId = queryParams.GetValue<string>("DTypeId"),
                KTypeId = queryParams.GetValue<string>("KTypeId"),
                ZTypeId = queryParams.GetValue<string>("ZTypeId"),
                BeginDate = queryParams.GetValue<string>("BeginDate"),
                EndDate = queryParams.GetValue<string>("EndDate"),
            };
            return tbp;
        }
        #endregion

        #region 显示去价
        internal void btnPriceClick(object sender, EventArgs e)
        {
            // Does nothing unless a grid2 row is selected and carries a non-empty ID in
            // typeidFieldName; grouping summary rows are skipped as well.
            if (grid2.SelectedRowData == null || String.IsNullOrEmpty(grid2.SelectedRowData.GetValue<string>(typeidFieldName))) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid2, grid2.SelectedRowData))
                return;

            int fn = queryParams.GetValue<int>("FunNo");
            // Checks the CheckViewCost flag, with its message, before any parameters are built.
            UIUtils.CheckError(!Convert.ToBoolean(ServerContext["CheckViewCost"]), "您没有查看金额的权限，不能打开该模块。");
            IHashObject phPar = new HashObject();
            // The price page gets mode "S", the row ID as PTypeId, the current customer filter,
            // the date range and powerdetail (empty by default). The button is visible only in
            // mode P, where typeidFieldName is "ptypeid", so the value sent as PTypeId comes from
            // that column.
            phPar["CMode"] = "S";
            phPar["PTypeId"] = SelectedRowTypeValue();
            phPar["CTypeId"] = queryParams.GetValue<string>("CTypeId");
            phPar["BeginDate"] = queryParams.GetValue<string>("BeginDate");
            phPar["EndDate"] = queryParams.GetValue<string>("EndDate");
            phPar["powerdetail"] = queryParams.GetValue<string>("powerdetail", "");
            PageManager.ShowPage(string.Format("{0}/{1}/{2}.gaml", "IndustryTrade", "SaleManage/Report", "VchPriceQuery"), phPar);
        }
        #endregion

        #region 打开类别
        internal void DoListBase(object sender, EventArgs e)
        {
            // Delegates to the inherited ListBase with grid2's name and an empty string.
            ListBase(grid2.Name, "");
        }
        #endregion
        #region 按存货汇总

        /// <summary>
        /// 进入按通用的存货类型销售汇总表
        /// </summary>
        internal void btnQueryByPTypeClick(object sender, System.EventArgs e)
        {
            // Each regroup button supplies only the target mode letter and the message for a
            // failed right check; EKDKHPBanzhuang does the rest.
            EKDKHPBanzhuang("P", "没有使用存货销售汇总表的权限。");
        }
        #endregion

        #region 按客户汇总

        /// <summary>
        /// 按客户销售汇总
        /// </summary>
        internal void btnQueryByCTypeClick(object sender, System.EventArgs e)
        {
            EKDKHPBanzhuang("B", "没有使用客户销售汇总表的权限。");
        }
        #endregion

        #region 按职员汇总

        /// <summary>
        /// 按职员销售汇总
        /// </summary>
        internal void btnQueryByETypeClick(object sender, EventArgs e)
        {
            EKDKHPBanzhuang("E", "没有使用职员销售汇总表的权限。");
        }

        /// <summary>
        /// 在切换到按品牌，按职员，按客户，按存货模式下的参数获取
        /// </summary>
        /// <returns></returns>
        private TBasicParams GetPypeParam()
        {
            // Starts from an empty TBasicParams that receives only the selected row's ID under the
            // current mode's key, plus the date range. Unlike GetParam, it copies no other
            // filters; EKDKHPBanzhuang adds those to its own hash instead.
            TBasicParams pbp = new TBasicParams();
            SetFromHash(pbp);
            pbp.BeginDate = queryParams.GetValue<string>("BeginDate");
            pbp.EndDate = queryParams.GetValue<string>("EndDate");
            return pbp;
        }
        #endregion

        #region 查看明细
        /// <summary>
        /// 从Hash中设置Tbasic
        /// </summary>
        internal void SetFromHash(TBasicParams Param)
        {
            // Builds a one-entry hash keyed by modeType[mode] (for example "DTypeId" in mode D)
            // holding the selected row's ID, then loads it into Param through FromHash.
            IHashObject hos = new HashObject();
            hos[modeType.GetValue<string>(mode)] = SelectedRowTypeValue();
            Param.FromHash(hos);
        }

        /// <summary>
        /// 存货 | 客户 | 经办人 | 部门 | 品牌 | 仓库页面对应权限
        /// </summary>
        /// <param name="mode">MODE</param>
        /// <returns>权限比</returns>
        protected int GetFunNo(string mode)
        {
            // Maps each of the six mode letters to a fixed number; any other letter returns the
            // default 0.
            HashObject funNoModeMapping = new HashObject();
            funNoModeMapping["P"] = 1646;
            funNoModeMapping["B"] = 1648;
            funNoModeMapping["E"] = 1650;
            funNoModeMapping["D"] = 1684;
            funNoModeMapping["H"] = 1652;
            funNoModeMapping["K"] = 1686;
            return funNoModeMapping.GetValue<int>(mode, 0);
        }

        internal void btnDetailViewClick(object sender, System.EventArgs e)
        {
            // All work runs inside the CheckRights callback for 2211. The returned data supplies
            // Limit for the check and LimitDetail for powerdetail.
            Service.CheckRights(2211, (data) =>
            {
                //判断有没有选中（到底行）
                if (grid2.SelectedRowData == null || String.IsNullOrEmpty(grid2.SelectedRowData.GetValue<string>(typeidFieldName))) return;
                // Grouping summary rows have no single dimension ID to drill into, so they are
                // skipped.
                if (CheckSelectRowDataIsGroupingSummaryRow(grid2, grid2.SelectedRowData))
                    return;
                // Stops with the detail-report message when Limit is false.
                UIUtils.CheckError(!data.GetValue<bool>("Limit"), "没有使用销售明细表的权限。");
                // p holds every query filter and dates, with the selected row's ID applied under
                // the mode's key. ReportQueryCondition wraps it to build the detail condition.
                var p = GetParam();
                SetFromHash(p);
                var c = new ReportQueryCondition(p);
                IHashObject phPar = new HashObject();
                // lMode 0, the current mode and Custom1 4 go to both branches; the H branch keeps
                // them by cloning phPar.
                phPar["lMode"] = 0;
                phPar["cMode"] = mode;
                phPar["Custom1"] = 4;
                // Modes other than H send the edited condition string and the query's own filters
                // through ReportCommFunc.LoadMenuMul with the detail condition. H opens the same
                // page through MenuFunc.ShowPage with every ID taken from p.
                if (mode != "H")
                {
                    // Trim is called directly on QueryParamStr, so the key is expected to be set
                    // in queryParams.
                    string temp = queryParams.GetValue<string>("QueryParamStr").Trim();
                    //表示在自定义查询参数里将品牌查询条件去掉
                    if (queryParams.GetValue<string>("BrandTypeId") != "00000" && queryParams.GetValue<string>("BrandTypeId") != "")
                        if (temp.Contains("品    牌："))
                            temp = temp.Remove(temp.IndexOf("品    牌："));
                    // delStr is the brand row label EKDKHPBanzhuang stores when regrouping out of
                    // mode H; replacing it with an empty string drops that label from the text
                    // passed on.
                    if (queryParams.GetValue<string>("delStr", "") != "")
                        temp = temp.Replace(queryParams.GetValue<string>("delStr", ""), "");
                    // The selected row's caption and name from SelectedRowTypeText are appended
                    // after two spaces.
                    phPar["QueryParamStr"] = String.Format("{0}  {1}", temp, SelectedRowTypeText());
                    phPar["powerdetail"] = data.GetValue<string>("LimitDetail");
                    phPar["BeginDate"] = queryParams.GetValue<string>("BeginDate", "");
                    phPar["EndDate"] = queryParams.GetValue<string>("EndDate", "");
                    phPar["BrandTypeId"] = queryParams.GetValue<string>("BrandTypeId");
                    string gamlName = "PTypeSaleDetail.gaml";
                    ReportCommFunc.LoadMenuMul(c.SellDetailCondition(), string.Format("{0}/{1}/{2}", "IndustryTrade", "SaleManage/Report", gamlName), phPar, true);
                }
                else
                {
                    // Cloning keeps lMode, cMode and Custom1 and leaves phPar itself unchanged.
                    IHashObject phParms = phPar.Clone();
                    phParms["QueryParamStr"] = queryParams.GetValue<string>("QueryParamStr").Trim();
                    phParms["PTypeId"] = p.PTypeId;
                    phParms["CTypeId"] = p.CTypeId;
                    phParms["ETypeId"] = p.ETypeId;
                    phParms["KTypeId"] = p.KTypeId;
                    phParms["DTypeId"] = p.DTypeId;
                    phParms["BeginDate"] = p.BeginDate;
                    phParms["EndDate"] = p.EndDate;
                    phParms["BrandTypeId"] = p.BrandTypeId;
                    phParms["powerdetail"] = data.GetValue<string>("LimitDetail");
                    // Only the H branch passes the CheckViewCost flag on, as ViewCost.
                    phParms["ViewCost"] = Convert.ToBoolean(ServerContext["CheckViewCost"]);
                    string gamlName = "PTypeSaleDetail.gaml";
                    MenuFunc.ShowPage(string.Format("{0}/{1}/{2}", "IndustryTrade", "SaleManage/Report", gamlName), phParms, true);
                }
            });
        }
        #endregion

        #region 显示全部存货
        internal void CKBShowAllPtypeOnchange(object sender, EventArgs e)
        {
            // Stores the checkbox state as 1 or 0 under ShowAll. The box is disabled while
            // grid.Pager refreshes with the updated queryParams and re-enabled in the refresh
            // callback, so another toggle cannot start a second refresh until the first completes.
            queryParams["ShowAll"] = ckbShowAllType.IsChecked ? 1 : 0;
            ckbShowAllType.IsEnabled = false;
            grid.Pager.Refresh(queryParams, () =>
            {
                ckbShowAllType.IsEnabled = true;
            });
        }
        #endregion

        #region 获取该类别的ID
        public string SelectedRowTypeValue()
        {
            // Reads from grid rather than grid2. Returns an empty string when no row is selected,
            // otherwise the row's value in typeidFieldName.
            return grid.SelectedRowData == null ? string.Empty : grid.SelectedRowData.GetValue<string>(typeidFieldName);
        }
        #endregion

        #region GridOnSummaryLoaded事件
        internal override void gridOnSummaryLoaded(object sender, EventArgs e)
        {
            // Both column limits are reapplied after every summary load; each adds limits only
            // when its server-context flag is false.
            SetViewCost();
            SetModifyTotal();
        }
        #endregion

        #region 数据绑定前事件OnBeforeDataBind
        internal void OnBeforeDataBind(object sender, EventArgs e)
        {
            // Runs CountRowRate before the data is bound to the grid.
            CountRowRate();
        }
        #endregion

        #region 设置label的显示

        /// <summary>
        /// 设置选中那一行的类别文本
        /// </summary>
        /// <returns></returns>
        private string SelectedRowTypeText()
        {
            // Returns the selected grid2 row's caption and name for the current mode. For example,
            // in mode E it takes caption "经 办 人" and column etypeid_efullname, formatted as
            // caption, full-width colon, name. Returns an empty string when no row is selected.
            IHashObject header = new HashObject();
            header["P"] = "存    货";
            header["B"] = "客    户";
            header["E"] = "经 办 人";
            header["D"] = "部    门";
            header["H"] = "品    牌";
            header["K"] = "仓    库";
            IHashObject fieldLocD = new HashObject();
            fieldLocD["P"] = "ptypeid_pfullname";
            fieldLocD["B"] = "bctypeid_bcbfullname";
            fieldLocD["E"] = "etypeid_efullname";
            fieldLocD["D"] = "dtypeid_dfullname";
            fieldLocD["H"] = "ttypeid_tfullname";
            fieldLocD["K"] = "ktypeid_kfullname";
            IHashObject ho = grid2.SelectedRowData;
            return ho == null ? string.Empty : string.Format("{0}：{1}", header.GetValue<string>(mode), ho.GetValue<string>(fieldLocD.GetValue<string>(mode)));
        }

        /// <summary>
        /// 设置选中那一行的查询字段
        /// </summary>
        private void SetQueryFieldByMode(ref TBasicParams tbp)
        {
            // Uses the same caption and name tables as SelectedRowTypeText, plus ID-column and
            // BasicType tables. It calls SetLabelQuery on tbp with the selected row's type, ID,
            // name and caption; with no selected row, tbp is left untouched.
            IHashObject header = new HashObject();
            header["P"] = "存    货";
            header["B"] = "客    户";
            header["E"] = "经 办 人";
            header["D"] = "部    门";
            header["H"] = "品    牌";
            header["K"] = "仓    库";
            IHashObject fieldLocD = new HashObject();
            fieldLocD["P"] = "ptypeid_pfullname";
            fieldLocD["B"] = "bctypeid_bcbfullname";
            fieldLocD["E"] = "etypeid_efullname";
            fieldLocD["D"] = "dtypeid_dfullname";
            fieldLocD["H"] = "ttypeid_tfullname";
            fieldLocD["K"] = "ktypeid_kfullname";
            IHashObject fieldLocF = new HashObject();
            fieldLocF["P"] = "ptypeid";
            fieldLocF["B"] = "bctypeid";
            fieldLocF["E"] = "etypeid";
            fieldLocF["D"] = "dtypeid";
            fieldLocF["H"] = "ttypeid";
            fieldLocF["K"] = "ktypeid";
            IHashObject modeToBastype = new HashObject();
            modeToBastype["P"] = BasicType.ptype;
            modeToBastype["B"] = BasicType.bctype;
            modeToBastype["E"] = BasicType.employee;
            modeToBastype["D"] = BasicType.department;
            modeToBastype["H"] = BasicType.brandtype;
            modeToBastype["K"] = BasicType.stock;
            IHashObject ho = grid2.SelectedRowData;
            if (ho != null)
                SetLabelQuery(tbp,
                    modeToBastype.GetValue<BasicType>(mode),
                    ho.GetValue<string>(fieldLocF.GetValue<string>(mode)),
                    ho.GetValue<string>(fieldLocD.GetValue<string>(mode)),
                    header.GetValue<string>(mode));
        }
        #endregion

        #region 按经办人、仓库、部门、品牌、客户、存货安排汇总表
        /// <summary>
        /// Opens the summary page for target mode type, narrowed to the selected row of the current
        /// mode. Inside the CheckRights callback for 2211, it returns early when there is no row,
        /// the row has no ID, or it is a grouping summary row. It stops with the caller's message
        /// when Limit is false.
        /// </summary>
        internal void EKDKHPBanzhuang(string type, string message)
        {
            Service.CheckRights(2211, (data) =>
            {
                if (grid2.SelectedRowData == null || String.IsNullOrEmpty(grid2.SelectedRowData.GetValue<string>(typeidFieldName))) return;
                if (CheckSelectRowDataIsGroupingSummaryRow(grid2, grid2.SelectedRowData))
                    return;
                UIUtils.CheckError(!data.GetValue<bool>("Limit"), message);
                // p carries only the selected row's ID and the dates; it feeds
                // SellGatherCondition(type) for the target page.
                TBasicParams p = GetPypeParam();
                ReportQueryCondition r = new ReportQueryCondition(p);

                IHashObject hs = new HashObject();
                hs["cMode"] = type;
                // The target mode's own key is first set to "00000", for example CTypeId for type
                // "B"; the assignments further down may overwrite it.
                hs[modeType.GetValue<string>(type)] = "00000";
                hs["ZTypeId"] = "";
                hs["ShowAll"] = false;
                // Condition text: begin date, "--", end date, two spaces, then the selected row's
                // caption and name.
                hs["QueryParamStr"] = string.Format("{0}--{1}  {2}", p.BeginDate, p.EndDate, SelectedRowTypeText());
                // When leaving mode H, the brand label is recorded so the target page's detail
                // view can strip it from QueryParamStr.
                if (mode == "H")
                    hs["delStr"] = SelectedRowTypeText();//表示查询参数字符串中需要删除的字符串

                TBasicParams p1 = new TBasicParams();
                // Only queryFields entries whose baseType is countee carry over, and the list must
                // be present because its Count is read directly. SetQueryFieldByMode then applies
                // the selected row's label to p1.
                for (int i = 0; i < queryParams.GetValue<List<QueryFields>>("queryFields").Count; i++)
                {
                    QueryFields obj = queryParams.GetValue<List<QueryFields>>("queryFields")[i];
                    if (obj.baseType == BasicType.countee)
                        p1.queryFields.Add(obj);
                }
                SetQueryFieldByMode(ref p1);
                hs["queryFields"] = p1.queryFields;
                hs["BeginDate"] = queryParams.GetValue<string>("BeginDate", "");
                hs["EndDate"] = queryParams.GetValue<string>("EndDate", "");

                // The row's ID (empty by the default argument) goes under the current mode's key.
                // The six lines after the switch copy every other key from queryParams, so only
                // the current dimension is narrowed to the row while the rest keep their query
                // values.
                switch (mode)
                {
                    case "P":
                        hs["PTypeId"] = grid2.SelectedRowData.GetValue<string>(typeidFieldName, "");
                        break;
                    case "B":
                        hs["CTypeId"] = grid2.SelectedRowData.GetValue<string>(typeidFieldName, "");
                        break;
                    case "E":
                        hs["ETypeId"] = grid2.SelectedRowData.GetValue<string>(typeidFieldName, "");
                        break;
                    case "D":
                        hs["DTypeId"] = grid2.SelectedRowData.GetValue<string>(typeidFieldName, "");
                        break;
                    case "K":
                        hs["KTypeId"] = grid2.SelectedRowData.GetValue<string>(typeidFieldName, "");
                        break;
                    case "H":
                        hs["BrandTypeId"] = grid2.SelectedRowData.GetValue<string>(typeidFieldName, "");
                        break;
                }
                if (mode != "P") hs["PTypeId"] = queryParams.GetValue<string>("PTypeId");
                if (mode != "B") hs["CTypeId"] = queryParams.GetValue<string>("CTypeId");
                if (mode != "E") hs["ETypeId"] = queryParams.GetValue<string>("ETypeId");
                if (mode != "D") hs["DTypeId"] = queryParams.GetValue<string>("DTypeId");
                if (mode != "K") hs["KTypeId"] = queryParams.GetValue<string>("KTypeId");
                if (mode != "H") hs["BrandTypeId"] = queryParams.GetValue<string>("BrandTypeId");

                // Only targets P, B and E are reset to "00000" here; for targets D, K and H, the
                // query value copied above stays. For example, going from mode P to type B sets
                // CTypeId to "00000", then to the query's CTypeId, then to "00000" again, while
                // PTypeId holds the selected ptypeid.
                if (type == "P") hs["PTypeId"] = "00000";
                if (type == "B") hs["CTypeId"] = "00000";
                if (type == "E") hs["ETypeId"] = "00000";
                // powerdetail is read as the detailLimit entry of a nested LimitDetail hash, empty
                // by default.
                hs["powerdetail"] = data.GetValue<IHashObject>("LimitDetail").GetValue<string>("detailLimit", "");

                // The page name is the target letter followed by TypeSaleArrangeMentPost.gaml, for
                // example "BTypeSaleArrangeMentPost.gaml" for type B, and LoadMenuMul gets the
                // condition built for that same type.
                string gamlName = type + "TypeSaleArrangeMentPost.gaml";
                ReportCommFunc.LoadMenuMul(r.SellGatherCondition(type), string.Format("{0}/{1}/{2}", "IndustryTrade", "SaleManage/Report", gamlName), hs, true);
            });
        }
        #endregion
    }
}
