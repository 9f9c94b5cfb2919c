/*
 * Purchase or sales order summary report that groups rows by product, by supplier or customer, or
 * by employee, as chosen by the page parameters cMode and ChoiceType. SetFormDefault reads those
 * parameters, and GetIdType turns them into the id key, name field, label and basic type that
 * every drill-down uses; the grid's first column and config id follow the same choice. From a
 * selected row the user can open the bill detail page, a full or partial list page, or this same
 * report regrouped by product with the row as filter. Each of these receives query parameters
 * copied from this page plus the abeyant-order flag.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Report;
using IndustryTradeServer.BuyManage.Report.Proxy;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 采购/销售订单汇总表
    /// </summary>
    public class BuyVchOrderStatAction : GatherReportParentAction<BuyVchOrderStatForm, BuyVchOrderStatServiceProxy>
    {
        /// <summary>
        /// Basic type of the grouping dimension, used when adding the selected row to the displayed
        /// condition.
        /// </summary>
        private BasicType typeBasicType;
        /// <summary>
        /// 0 groups by product, 1 by supplier or customer, 2 by employee; any other value leaves
        /// the type fields at their empty defaults.
        /// </summary>
        private int choiceType;
        /// <summary>
        /// Value of the cMode page parameter; the code compares it with "I" and "S".
        /// </summary>
        private string mode = string.Empty;
        /// <summary>
        /// Query parameter key that receives the selected row's id, for example STypeId when
        /// grouping by supplier.
        /// </summary>
        private string typeIdType = string.Empty;
        private string typeId = string.Empty;
        private string typeName = string.Empty;

        private int ChoiceType
        {
            get { return choiceType; }
            set { choiceType = value; }
        }

        #region 构造函数

        public BuyVchOrderStatAction(BuyVchOrderStatForm form)
            : base(form)
        { }

        public BuyVchOrderStatAction()
        { }

        #endregion

        protected override BuyVchOrderStatForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<BuyVchOrderStatForm>("BuyManage/Report/BuyVchOrderStat.gaml");
        }

        /// <summary>
        /// For ChoiceType 1, mode "S" reads the row id from bctypeid and sends it as CTypeId, while
        /// any other mode uses bvtypeid and STypeId. It also sets the inherited typeidTextName that
        /// SelectedRowTypeText reads.
        /// </summary>
        private void GetIdType()
        {
            if (ChoiceType == 0)
            {
                typeIdType = "PTypeId";
                typeidTextName = "ptypeid_pfullname";
                typeId = typeIdType.ToLower();
                typeName = "存    货";
                typeBasicType = BasicType.Product;
            }
            else if (ChoiceType == 1)
            {
                bool isSale = mode == "S";
                typeIdType = isSale ? "CTypeId" : "STypeId";
                typeidTextName = isSale ? "bctypeid_bcbfullname" : "bvtypeid_bvbfullname";
                typeId = isSale ? "bctypeid" : "bvtypeid";
                typeName = isSale ? "客    户" : "供 应 商";
                typeBasicType = isSale ? BasicType.Customer : BasicType.Supplier;
            }
            else if (ChoiceType == 2)
            {
                typeIdType = "ETypeId";
                typeidTextName = "etypeid_efullname";
                typeId = typeIdType.ToLower();
                typeName = "经 办 人";
                typeBasicType = BasicType.Employee;
            }
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            InitPage();
            Form.lblCondition.Text = queryParams.GetValue<string>("QueryParamStr");
            DynamicColumn dynamicColumn = new DynamicColumn(Form.grid, false);
            // When cost viewing is not allowed, the price and total fields are passed to
            // AddFieldLimit for this grid.
            if (!queryParams.GetValue<bool>("CheckViewCost"))
            {
                dynamicColumn.AddFieldLimit("price1,price2,price3,total1,total2");
                dynamicColumn.AddFieldLimit("total3,total4,total5,total6");
            }
        }

        public void Form_OnLoading(object sender, EventArgs e)
        {
            // SetFormDefault runs again here because SetColsCap and the config id both depend on
            // mode and ChoiceType, which it reads from the page parameters.
            SetFormDefault();
            SetColsCap();
            // For example, mode "S" with ChoiceType 1 gives 16821, and mode "I" with ChoiceType 2
            // gives 16742.
            Form.grid.ConfigID = mode == "I" ? 16740 + ChoiceType : 16820 + ChoiceType;
        }

        public void InitPage()
        {
            // Must run before GetIdType, which reads the mode and ChoiceType set here.
            SetFormDefault();
            SetBtVisible();
            GetIdType();
            // Hands the chosen key names to the inherited fields used by the parent report action.
            parIdName = typeIdType;
            typeidFieldName = typeId;
            sonnumname = "sonnum";
        }

        private void SetBtVisible()
        {
            // The regroup-by-product button is hidden when the report is already grouped by
            // product.
            Form.btnGatherByPType.IsVisible = ChoiceType != 0;
        }

        private void SetFormDefault()
        {
            mode = PageParams.GetValue<string>("cMode");
            ChoiceType = PageParams.GetValue<int>("ChoiceType");
            // The checkbox starts from the ExcludeUserOver page parameter, so a page opened by
            // drill-down keeps the caller's setting.
            Form.ckAbeyantOrder.IsChecked = PageParams.GetValue<bool>("ExcludeUserOver");
        }

        private void SetColsCap()
        {
            // Column 0 is the grouping column; for ChoiceType 0 it is left unchanged.
            XWBaseInfoColumn column = (XWBaseInfoColumn)Form.grid.Columns[0];
            if (ChoiceType == 1)
            {
                // Here mode "I" selects the supplier fields and any other mode selects the
                // customer fields.
                if (mode == "I")
                {
                    column.TypeName = "bvtype";
                    column.DataField = "bvtypeid";
                    column.DisplayFields = "bvbusercode,bvbfullname";
                }
                else
                {
                    column.TypeName = "bctype";
                    column.DataField = "bctypeid";
                    column.DisplayFields = "bcbusercode,bcbfullname";
                }
            }
            else if (ChoiceType == 2)
            {
                column.TypeName = "employee";
                column.DataField = "etypeid";
                column.DisplayFields = "eusercode,efullname";
            }
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.OrderTotalCondition(mode, ChoiceType);
        }

        protected override void ShowQueryParamStr(string queryParamStr)
        {
            if (PageParams.GetValue<bool>("OtherLoad", false))
            {
                // Pages opened by IntoPTypePage carry OtherLoad, so their condition text also
                // names the current product when CurTypeIdText is not empty.
                lblCondition.Text = string.Concat(queryParamStr, CurTypeIdText == "" ? "" : string.Format("  存    货 : {0}", CurTypeIdText));
            }
            else
            {
                base.ShowQueryParamStr(queryParamStr);
            }
        }

        private TBasicParams GetDetailTParams()
        {
            IHashObject hash = queryParams.Clone(true);
            TBasicParams tBParam = new TBasicParams();
            // Each id comes from the selected row only for the dimension being grouped, and the
            // others keep the query's values. For example, ChoiceType 1 with mode "I" takes
            // STypeId from the row and PTypeId, CTypeId and ETypeId from the query.
            tBParam.PTypeId = ChoiceType == 0 ? SelectedRowTypeValue() : hash.GetValue<string>("PTypeId");
            tBParam.STypeId = ChoiceType == 1 && mode == "I" ? SelectedRowTypeValue() : hash.GetValue<string>("STypeId");
            tBParam.CTypeId = ChoiceType == 1 && mode == "S" ? SelectedRowTypeValue() : hash.GetValue<string>("CTypeId");
            tBParam.ETypeId = ChoiceType == 2 ? SelectedRowTypeValue() : hash.GetValue<string>("ETypeId");
            tBParam.BeginDate = hash["BeginDate"].ToString();
            tBParam.EndDate = hash["EndDate"].ToString();
            tBParam.queryFields = hash.GetValue<List<QueryFields>>("queryFields");
            // Adds the selected row to the condition fields before QueryParamStr is built from
            // them.
            SetLabelQuery(tBParam, typeBasicType, SelectedRowTypeValue(), SelectedRowTypeText(), typeName);
            tBParam.QueryParamStr = CommonFunc.GetQueryCond(tBParam.queryFields);
            return tBParam;
        }

        internal void IntoDetailPage()
        {
            // With no selected row the id is empty, so nothing opens.
            if (SelectedRowTypeValue() == string.Empty) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(Form.grid, Form.grid.SelectedRowData)) return;
            IHashObject detailParams = GetDetailTParams().ToHash();
            detailParams["cMode"] = mode;
            detailParams["ChoiceType"] = ChoiceType.ToString();
            // The flag is sent as 1 or 0 from the checkbox's current state, not from the query
            // parameters.
            detailParams["ExcludeUserOver"] = Form.ckAbeyantOrder.IsChecked ? 1 : 0;
            // The page opens only after the detail limit for ChildFunNo is fetched; the dates are
            // then set again from the query parameters, with empty strings when they are missing.
            Service.HasLimit(queryParams.GetValue<int>("ChildFunNo"), delegate(IHashObject limit)
            {
                detailParams["powerdetail"] = limit.GetValue<string>("detailLimit");
                detailParams["BeginDate"] = queryParams.GetValue<string>("BeginDate", "");
                detailParams["EndDate"] = queryParams.GetValue<string>("EndDate", "");
                MenuFunc.ShowPage(string.Format("{0}/BuyManage/Report/BuyVchOrderStatBillDetail.gaml", "IndustryTrade"), detailParams, false);
            });
        }

        private string SelectedRowTypeText()
        {
            IHashObject row = Form.grid.SelectedRowData;
            return row == null ? string.Empty : row.GetValue<string>(typeidTextName, "");
        }

        internal void IntoListPage()
        {
            IHashObject listParams = queryParams.Clone(true);
            IHashObject row = Form.grid.SelectedRowData;
            // sonnum is 0 when no row is selected.
            listParams["sonnum"] = row != null ? row.GetValue<int>("sonnum") : 0;
            listParams["ExcludeUserOver"] = Form.ckAbeyantOrder.IsChecked ? 1 : 0;
            // Stores the selected row id under the grouping key, for example ETypeId when grouping
            // by employee.
            listParams[typeIdType] = SelectedRowTypeValue();
            MultiRadioBoxAction queryForm = new MultiRadioBoxAction(new string[] { "全部列表", "部分列表" });
            queryForm.ExecuteModal();
            queryForm.Form.Ok += (senderOk, eOk) =>
            {
                int result = queryForm.Form.PageParams.GetValue<int>("result");
                // Result 1 requires CheckSonnum to accept the parameters; the selected row's label
                // is then added to queryFields and its condition text is appended to
                // QueryParamStr. Any other result replaces the grouping key's value with a fixed
                // id.
                if (result == 1)
                {
                    if (!CheckSonnum(listParams))
                    {
                        MessageBox.Show("只能对一类进行部分列表。");
                        return;
                    }
                    TBasicParams tBParam = new TBasicParams();
                    tBParam.queryFields = listParams.GetValue<List<QueryFields>>("queryFields");
                    SetLabelQuery(tBParam, typeBasicType, SelectedRowTypeValue(), SelectedRowTypeText(), typeName);
                    listParams["queryFields"] = tBParam.queryFields;
                    listParams["QueryParamStr"] = string.Concat(listParams["QueryParamStr"], SetCondionString());
                }
                else
                {
                    listParams[typeIdType] = "00000";
                }
                // powerdetail is copied from the query parameters, not fetched again.
                listParams["powerdetail"] = queryParams.GetValue<string>("powerdetail", "");
                PageManager.ShowPage(string.Format("{0}/BuyManage/Report/BuyVchOrderStatList.gaml", "IndustryTrade"), listParams);
            };
        }

        /// <summary>
        /// Builds condition text for the selected row alone from a fresh parameter set, so it can
        /// be appended to the existing string.
        /// </summary>
        private string SetCondionString()
        {
            TBasicParams tBParam = new TBasicParams();
            SetLabelQuery(tBParam, typeBasicType, SelectedRowTypeValue(), SelectedRowTypeText(), typeName);
            return CommonFunc.GetQueryCond(tBParam.queryFields);
        }

        internal void IntoPTypePage()
        {
            TBasicParams tBParam = new TBasicParams();
            if (SelectedRowTypeValue() == string.Empty) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData)) return;
            // The row's id becomes the grouped party, and the other party comes from the query.
            // For example, ChoiceType 2 with mode "I" sets ETypeId from the row and STypeId from
            // queryParams. For ChoiceType 0 neither branch runs, and that button is hidden in that
            // case.
            if (ChoiceType == 1)
            {
                if (mode == "I")
                {
                    tBParam.STypeId = SelectedRowTypeValue();
                    tBParam.ETypeId = queryParams.GetValue<string>("ETypeId");
                }
                else if (mode == "S")
                {
                    tBParam.CTypeId = SelectedRowTypeValue();
                    tBParam.ETypeId = queryParams.GetValue<string>("ETypeId");
                }
            }
            else if (ChoiceType == 2)
            {
                if (mode == "I")
                {
                    tBParam.ETypeId = SelectedRowTypeValue();
                    tBParam.STypeId = queryParams.GetValue<string>("STypeId");
                }
                else if (mode == "S")
                {
                    tBParam.ETypeId = SelectedRowTypeValue();
                    tBParam.CTypeId = queryParams.GetValue<string>("CTypeId");
                }
            }
            tBParam.BeginDate = queryParams["BeginDate"].ToString();
            tBParam.EndDate = queryParams["EndDate"].ToString();
            SetLabelQueryBeginDate(tBParam, tBParam.BeginDate);
            SetLabelQueryEndDate(tBParam, tBParam.EndDate);
            // The employee label is always added; the second label is the supplier for mode "I"
            // and the customer otherwise, with names looked up locally by id.
            SetLabelQuery(tBParam, BasicType.Employee, tBParam.ETypeId, LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", tBParam.ETypeId), "经 办 人");
            if (mode == "I")
                SetLabelQuery(tBParam, BasicType.Supplier, tBParam.STypeId, LocalBaseInfo.GetBasicLocalValueByString("bvtype", "bvbfullname", tBParam.STypeId), "供 应 商");
            else
                SetLabelQuery(tBParam, BasicType.Customer, tBParam.CTypeId, LocalBaseInfo.GetBasicLocalValueByString("bctype", "bcbfullname", tBParam.CTypeId), "客    户");
            tBParam.QueryParamStr = CommonFunc.GetQueryCond(tBParam.queryFields);
            IHashObject pageParams = tBParam.ToHash();
            pageParams["cMode"] = mode;
            // Reopens this same report with ChoiceType 0 so that it groups by product, and sets
            // OtherLoad so that ShowQueryParamStr appends the current product text.
            pageParams["ChoiceType"] = 0;
            pageParams["ExcludeUserOver"] = Form.ckAbeyantOrder.IsChecked ? 1 : 0;
            pageParams["PTypeId"] = "00000";
            pageParams["OtherLoad"] = true;
            pageParams["powerdetail"] = queryParams.GetValue<string>("powerdetail", "");
            MenuFunc.ShowPage(string.Format("{0}/BuyManage/Report/BuyVchOrderStat.gaml", "IndustryTrade"), pageParams, false);
        }

        internal void ckIsShowAbeyantOrderClick(object sender, EventArgs e)
        {
            // The checkbox stays disabled until the pager's refresh callback re-enables it, so it
            // cannot be toggled again while a refresh is still pending.
            Form.ckAbeyantOrder.IsEnabled = false;
            queryParams["ExcludeUserOver"] = Form.ckAbeyantOrder.IsChecked ? 1 : 0;
            Form.grid.Pager.Refresh(queryParams, () =>
            {
                Form.ckAbeyantOrder.IsEnabled = true;
            });
        }

        internal void btnDetailViewClick(object sender, EventArgs e)
        {
            // The permission for ChildFunNo is checked first; the error message names ModeName and
            // OperateType from the query parameters, and IntoDetailPage follows inside the
            // callback.
            Service.GetLimit(queryParams.GetValue<int>("ChildFunNo"), delegate(bool ok)
            {
                UIUtils.CheckError(!ok, string.Format("没有使用{0}{1}订单明细表的权限。", queryParams.GetValue<string>("ModeName"), queryParams.GetValue<string>("OperateType")));
                IntoDetailPage();
            });
        }

        internal void btnListViewClick(object sender, EventArgs e)
        {
            IntoListPage();
        }

        internal void btnGatherByPTypeClick(object sender, EventArgs e)
        {
            IntoPTypePage();
        }

        /// <summary>
        /// Reads the field chosen by GetIdType, and returns an empty string when no row is
        /// selected.
        /// </summary>
        public string SelectedRowTypeValue()
        {
            IHashObject row = Form.grid.SelectedRowData;
            return row == null ? string.Empty : row.GetValue<string>(typeId);
        }

        #region 帮助
        internal void HOnClick(object sender, EventArgs e)
        {
            // Mode "I" opens the purchase help topic, and any other mode opens the sales topic.
            AppUtils.ExecHelp(PageParams.GetValue<string>("cMode") == "I" ? "业务查询/采购订单汇总表" : "业务查询/销售订单汇总表", false);
        }
        #endregion

        internal void OnFormLoaded(object sender, EventArgs e)
        {
            // Each column may be absent from the grid, hence the null checks; only the supplier
            // columns get report field names.
            Column column = Form.grid.FindColumn("bvtypeid_bvbusercode");
            if (column != null) column.ReportField = "供应商编号";
            column = Form.grid.FindColumn("bvtypeid_bvbfullname");
            if (column != null) column.ReportField = "供应商全名";
        }
    }
}
