/*
 * Drives a purchase-order detail report whose grid, captions and query condition depend on the
 * cMode and ChoiceType page parameters. FormLoading copies these into the mode and choiceType
 * fields, picks the grid configuration and rebinds the base-info columns. GetQueryCondition and
 * the view-bill and process buttons read mode later, so they see null until FormLoading has run.
 * Query edits are made in a modal dialog on a clone of queryParams, and its keys are merged back
 * only when the dialog settles. The abeyant-order checkbox and the print header also read or write
 * queryParams.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using CommonClient.Report;
using IndustryTradeServer.BuyManage.Report.Proxy;
using CommonClient.CommonBox;
using CommonClient.Bills;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>数据企业.采购类.采购订单单据明细表[BuyVchOrderStatBillDetail]
    /// <para>采购订单单据明细表 响应动作</para>
    /// </summary>
    public class BuyVchOrderStatBillDetailAction : DetailReportParentAction<BuyVchOrderStatBillDetailForm, BuyVchOrderStatBillDetailServiceProxy>
    {
        private int choiceType;
        private string mode;

        #region ==方法==

        /// <summary>
        /// The cost columns total1 to total6 are passed as field limits unless the server context
        /// grants CheckViewCost. A null value converts to false, so the limit also applies then.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            DynamicColumn dc = new DynamicColumn(Form.grid, false);
            if (!Convert.ToBoolean(ServerContext["CheckViewCost"]))
            {
                dc.AddFieldLimit("total1,total2,total3,total4,total5,total6");
            }
        }

        /// <summary>
        /// 初始化默认显示字段
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            this.defaultShowCaptions.Add("日期");
            this.defaultShowCaptions.Add("订单编号");
            this.defaultShowCaptions.Add("交货日期");
            this.defaultShowCaptions.Add("订货");
            this.defaultShowCaptions.Add("数量");
            this.defaultShowCaptions.Add("金额");
            this.defaultShowCaptions.Add("金额（含税）");
            // A cMode of "I" selects the receipt captions, and any other value selects the
            // shipment captions.
            if (this.PageParams.GetValue<string>("cMode").Equals("I"))
            {
                this.defaultShowCaptions.Add("收货");
                this.defaultShowCaptions.Add("未收货");
            }
            else {
                this.defaultShowCaptions.Add("发货");
                this.defaultShowCaptions.Add("未发货");
            }
            // ChoiceType 0 adds btypeid, 1 adds ptypeid and 2 adds both; any other value adds no
            // base-info field.
            if (this.PageParams.GetValue<int>("ChoiceType") == 0)
                this.defaultShowBaseInfoFields.Add("btypeid");
            else if (this.PageParams.GetValue<int>("ChoiceType") == 1)
                this.defaultShowBaseInfoFields.Add("ptypeid");
            else if (this.PageParams.GetValue<int>("ChoiceType") == 2)
            {
                this.defaultShowBaseInfoFields.Add("btypeid");
                this.defaultShowBaseInfoFields.Add("ptypeid");
            }
        }

        //查询条件事件处理
        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            var queryForm = new QueryConditionBoxAction();
            // The dialog works on a clone, so queryParams is left unchanged unless the dialog
            // settles. FirstQuery is forced to false in that clone.
            queryForm.Form.PageParams = queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;
            // ChoiceType is read as a string here. Only "0", "1" and "2" set a ModuleName; any
            // other value keeps whatever the clone already held.
            if (this.PageParams.GetValue<string>("ChoiceType").Equals("0"))
                queryForm.Form.PageParams["ModuleName"] = "存货采购订单明细表";
            if (this.PageParams.GetValue<string>("ChoiceType").Equals("1"))
                queryForm.Form.PageParams["ModuleName"] = "供应商采购订单明细表";
            if (this.PageParams.GetValue<string>("ChoiceType").Equals("2"))
                queryForm.Form.PageParams["ModuleName"] = "职员采购订单明细表";
            queryForm.Form.ShowModal();
            queryForm.OnSettled += delegate
            {
                this.BeforeQueryFormOk();
                // Every key from the dialog overwrites queryParams, and keys the dialog lacks are
                // kept. SetBasicParams and AfterQueryConditonClick then run on the merged set.
                foreach (var key in queryForm.Form.PageParams.Keys)
                {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                this.SetBasicParams();
                this.AfterQueryConditonClick();
            };
        }

        /// <summary>0-查看单据</summary>
        internal override void BtnViewBillClick(object sender, EventArgs e)
        {
            // No bill opens unless a row is selected, the row has a vchcode key and that code is
            // positive.
            var row = grid.SelectedRowData;
            if (row == null) return;
            if (!row.ContainsKey("vchcode")) return;
            int vchcode = AppUtils.ToInt32(row.GetValue<int>("vchcode"));
            if (vchcode <= 0) return;
            FunParams fp = new FunParams();
            fp.vchcode = vchcode;
            // The bill type depends only on mode: "I" gives 150, and any other value, null
            // included, gives 151.
            fp.vchtype = mode == "I" ? 150 : 151;
            BillInterFace bill = new BillInterFace();
            bill.AllLoadBill(fp);
            
        }

        /// <summary>获取查询条件
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            // The condition is built from mode, so it relies on FormLoading having set that field.
            return queryCondition.OrderDetailCondition(mode);
        }
        #endregion ==方法==

        #region ==Gaml控件事件==

        //显示已逾未交复选框
        internal void ckIsShowAbeyantOrderClick(object sender, EventArgs e)
        {
            // The checkbox stays disabled until the pager refresh calls back, so it cannot be
            // toggled again while a refresh is pending. Checked stores 1 and unchecked stores 0
            // under ExcludeUserOver in queryParams.
            Form.ckAbeyantOrder.IsEnabled = false;
            this.queryParams["ExcludeUserOver"] = Form.ckAbeyantOrder.IsChecked ? 1 : 0;
            Form.grid.Pager.Refresh(queryParams, delegate()
            {
                Form.ckAbeyantOrder.IsEnabled = true;
            });
        }

        internal void btnProcessClick(object sender, EventArgs e)
        {
            var proParams = this.Form.grid.SelectedRowData;
            // The handler ignores a click when nothing is selected or the selected row's vchcode
            // is 0.
            if (proParams == null || proParams.GetValue<int>("vchcode") == 0)
                return;
            proParams["cMode"] = mode;
            // The limit number is 1675 for mode "I" and 1683 otherwise. The page opens only inside
            // the callback, after detailLimit has been stored as powerdetail beside cMode on the
            // same row data.
            this.Service.HasLimit(mode == "I" ? 1675 : 1683, delegate(Carpa.Collections.IHashObject obj)
                        {
                            proParams["powerdetail"] = obj.GetValue<string>("detailLimit");
                            PageManager.ShowPage(string.Format("{0}/BuyManage/Report/BuyExecuteCourse.gaml", "IndustryTrade"), proParams);
                        });
        }

        #endregion

        //当页面载入时
        internal void FormLoading(object sender, EventArgs e)
        {
            this.mode = this.PageParams.GetValue<string>("cMode");
            this.choiceType = this.PageParams.GetValue<int>("ChoiceType"); //0：存货 1：往来单位 2：职员
            // Each mode has its own base, to which choiceType is added. For example, mode "I" with
            // ChoiceType 2 gives 16752, and mode "S" with ChoiceType 1 gives 16831.
            this.Form.grid.ConfigID = mode == "I" ? 16750 + this.choiceType : 16830 + this.choiceType;
            Form.ckAbeyantOrder.IsChecked = this.PageParams.GetValue<bool>("ExcludeUserOver");
            if (this.choiceType == 0)
            {
                this.Form.grid.FindColumn("unit1").IsVisible = true;
            }
            else
            {
                // For a nonzero choiceType, the btypeid column is rebound to ptypeid data. The
                // etypeid column shows employees when choiceType is 1 and btype records for any
                // other nonzero value.
                var btype = this.Form.grid.FindColumn("btypeid") as XWBaseInfoColumn; //存货列
                var etype = this.Form.grid.FindColumn("etypeid") as XWBaseInfoColumn; //往来单位或者职员的列
                btype.DataField = "ptypeid";
                btype.TypeName = "ptype";
                btype.DisplayFields = "pfullname";
                etype.DataField = this.choiceType == 1 ? "etypeid" : "btypeid";
                etype.TypeName = this.choiceType == 1 ? "employee" : "btype";
                etype.DisplayFields = this.choiceType == 1 ? "efullname" : "bfullname";
                if (this.choiceType == 1)
                    (this.Form.grid.FindColumn("btypeothercode") as TextColumn).IsVisible = true;//往来显示外部编号
            }
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/采购订单明细表", false);
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            var fieldData = new MasterFieldData();
            fieldData.name = "开始日期";
            fieldData.dataField = fieldData.name;
            // BeginDate and EndDate fall back to an empty string when absent. The indexer
            // assignment replaces any master value that already has the same name.
            fieldData.value = base.queryParams.GetValue<string>("BeginDate", "");
            e.MasterFields.Add(fieldData);
            e.MasterData[fieldData.name] = fieldData.value;

            fieldData = new MasterFieldData();
            fieldData.name = "结束日期";
            fieldData.dataField = fieldData.name;
            fieldData.value = base.queryParams.GetValue<string>("EndDate", "");
            e.MasterFields.Add(fieldData);
            e.MasterData[fieldData.name] = fieldData.value;
        }

        #region ==构造函数==

        public BuyVchOrderStatBillDetailAction(BuyVchOrderStatBillDetailForm form)
            : base(form)
        {

        }

        public BuyVchOrderStatBillDetailAction() { }
        #endregion ==构造函数==

        /// <summary>创建本地窗体对象[抽象方法]
        /// </summary>
        /// <returns></returns>
        protected override BuyVchOrderStatBillDetailForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<BuyVchOrderStatBillDetailForm>("BuyManage/Report/BuyVchOrderStatBillDetail.gaml");
        }
    }
}
