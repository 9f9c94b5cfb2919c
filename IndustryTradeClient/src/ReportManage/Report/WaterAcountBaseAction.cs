/*
 * A shared controller for ledger reports. Initialize looks up the type drop-down and the grid,
 * limits the red-handling list to "total", fills the drop-down with an all-bills entry plus the
 * bill types returned by the service, and restricts the total column when CheckViewCost is false.
 * The red-bill check box and the drop-down each write a single key into the shared queryParams
 * (lMode or VchType) and refresh the grid's pager with the whole dictionary, so the filters add
 * up. OnLoading picks the grid's ConfigID from the cMode page parameter. Initialize must run
 * before either filter handler, because both use the fields it sets.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Threading;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;

namespace IndustryTradeClient.ReportManage.Report
{
    /// <summary>
    /// 商品收发流水账基类控制程序
    /// </summary>
    /// <typeparam name="TForm"></typeparam>
    /// <typeparam name="TService"></typeparam>
    public abstract class WaterAcountBaseAction<TForm, TService> : CommonClient.Report.DetailReportParentAction<TForm, TService>
        where TForm : Form
        where TService : IndustryTradeServer.ReportManage.Report.Proxy.WaterAcountBaseServiceProxy
    {
        /// <summary>
        /// Both fields are assigned in Initialize, and grid1 is fetched again in OnLoading. They
        /// are null before then.
        /// </summary>
        protected XWGrid grid1;
        protected DropDownEdit ddlTypes;

        public WaterAcountBaseAction() { }

        public WaterAcountBaseAction(TForm form)
            : base(form)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            ddlTypes = Form.GetControl<DropDownEdit>("ddlTypes");
            grid1 = Form.GetControl<XWGrid>("grid");

            // Clearing first leaves "total" as the only entry, whatever the base Initialize put in
            // the list.
            needRedCol.Clear();             //用于处理红黑冲变的字段
            needRedCol.Add("total");
            InitTypesList();
            SetMyRight();
        }

        private void SetMyRight()
        {
            // When the CheckViewCost server setting converts to false, "total" is added as a
            // limited field. Convert.ToBoolean also gives false for a null value.
            DynamicColumn columns = new DynamicColumn(grid1, false); //新用动态字段列处理
            if (!Convert.ToBoolean(ServerContext["CheckViewCost"])) columns.AddFieldLimit("total");
        }


        private void InitTypesList()
        {
            IList list = Service.GetVchTypes();

            ListItem t = new ListItem();
            t.Text = "全部单据";
            // "0" is the value of the all-bills entry, which is selected by default at the end.
            t.Value = "0";
            this.ddlTypes.Items.Add(t);


            for (int i = 0; i < list.Count; i++)
            {
                // Each returned item is read as a HashObject with "name" as its display text and
                // "vchtype" as its value.
                HashObject item = list[i] as HashObject;
                ListItem li = new ListItem();
                li.Text = item["name"].ToString();
                li.Value = item["vchtype"].ToString();
                this.ddlTypes.Items.Add(li);
            }

            this.ddlTypes.SelectedIndex = 0;
        }

        /// <summary>
        /// 是否显示红字单据事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void ckShowRedClick(object sender, EventArgs e)
        {
            // A checked box sets lMode to "%", and an unchecked one sets it to "F". Other keys
            // already in queryParams are kept for the refresh.
            queryParams["lMode"] = Form.GetControl<CheckBox>("ckShowRed").IsChecked ? "%" : "F";
            grid1.Pager.Refresh(queryParams);
        }

        /// <summary>
        /// 根据选择单据刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void ddlTypesOnChange(object sender, EventArgs e)
        {
            // Selecting the first entry sends VchType "0".
            queryParams["VchType"] = this.ddlTypes.Value;
            grid1.Pager.Refresh(queryParams);
        }

        /// <summary>
        /// 页面加记事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnLoading(object sender, EventArgs e)
        {
            grid1 = Form.GetControl<XWGrid>("grid");

            //根据不同的主控对象来配置列
            string cMode = PageParams.GetValue<string>("cMode");
            // Maps S to 1, C to 2, E to 3, D to 4 and K to 5. Any other or missing cMode leaves
            // the ConfigID as it was.
            switch (cMode)
            {
                case "S":
                    grid1.ConfigID = 1;
                    break;
                case "C":
                    grid1.ConfigID = 2;
                    break;
                case "E":
                    grid1.ConfigID = 3;
                    break;
                case "D":
                    grid1.ConfigID = 4;
                    break;
                case "K":
                    grid1.ConfigID = 5;
                    break;
            }

            // The etypeid column is made expandable in every mode except "E".
            if (cMode != "E")
            {
                (grid1.FindColumn("etypeid") as XWBaseInfoColumn).AllowExpand = true;
            }
        }
    }
}
