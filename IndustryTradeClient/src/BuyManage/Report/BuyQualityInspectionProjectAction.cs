/*
 * Drives the purchase inspection detail report, listed by inspection item: it loads the GAML form,
 * sets the default visible captions and base-info fields, and takes its query condition from
 * BuyInspectionDetailAsItem. Three bill-number columns work as links. Cell rendering paints them
 * blue with a hand cursor. A cell click maps the clicked column to the matching code/type pair on
 * the row and opens that bill after a permission check. A double-click on any other column goes to
 * the generic bill view instead. Every handler reads the inherited grid field.
 */
using System;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Common;
using IndustryTradeServer.BuyManage.Report.Proxy;
using CommonClient.Report;
namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// The generic arguments give the detail-report base both the form type and the service proxy
    /// type used by this report.
    /// </summary>
    public class BuyQualityInspectionProjectAction : DetailReportParentAction<BuyQualityInspectionProjectForm, BuyQualityInspectionProjectServiceProxy>
    {
        public BuyQualityInspectionProjectAction(BuyQualityInspectionProjectForm form) : base(form)
        {
        }

        public BuyQualityInspectionProjectAction()
        {
        }

        protected override BuyQualityInspectionProjectForm CreateForm()
        {
            return GamlReader.LoadForm<BuyQualityInspectionProjectForm>("BuyManage/Report/BuyQualityInspectionProject.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // Runs after base.Initialize. It clears the grid's caption replacements and then
            // registers one, for the etypeid base-info field, that pairs the generic employee
            // caption with the inspector caption.
            grid.ClearReplaceBaseInfoCaption();
            grid.AddReplaceBaseInfoCaption("etypeid", "职员", "检验员");
        }

        protected override void InitDefaultShowCaptions()
        {
            // These captions go into the inherited defaultShowCaptions list; the base-info fields
            // below are named by their id column instead.
            defaultShowCaptions.Add("检验单日期");
            defaultShowCaptions.Add("检验单编号");
            defaultShowCaptions.Add("检验标准");
            defaultShowCaptions.Add("检验数量");
            defaultShowCaptions.Add("合格数量");
            defaultShowCaptions.Add("不合格数量");
            defaultShowCaptions.Add("不合格原因");
            defaultShowCaptions.Add("备注");

            defaultShowBaseInfoFields.Add("btypeid");
            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("titypeid");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The condition comes only from BuyInspectionDetailAsItem; nothing is added here.
            return queryCondition.BuyInspectionDetailAsItem();
        }

        internal void btnRefreshClick(object sender, EventArgs e)
        {
            // Refreshes through the grid's pager without passing new parameters.
            grid.Pager.Refresh();
        }

        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            // No selected row means the double-click does nothing.
            IHashObject h = grid.SelectedRowData;
            if (h == null) return;
            string columnName = grid.FocusedColumn.ColumnName;            
            // The names are compared in lower case. The three link columns are excluded because
            // OnCellClick opens their own bill, so a double-click on them must not also open the
            // row's bill through BtnViewBillClick.
            if (!columnName.ToLower().Equals("testbillnumber") && !columnName.ToLower().Equals("lettestbillnumber") && !columnName.ToLower().Equals("buyorderbillnumber"))
            {
                BtnViewBillClick(sender, e);            }
        }
        internal void OnCellClick(object sender, DataGridCellClickEventArgs e)
        {
            // Both start at 0, so a click on any column other than the three links leaves them at
            // 0 and the guard below returns without opening anything.
            int vchcode=0;
            int vchtype=0;
            IHashObject h = grid.SelectedRowData;
            if (h == null) return;
            string columnName = e.Column.ColumnName;
            //查看采购检验单
            if (columnName.ToLower().Equals("testbillnumber"))
            {
                // If either key is missing, the whole click is abandoned rather than falling
                // through to another column's pair.
                if (!h.ContainsKey("vchcode") || !h.ContainsKey("vchtype")) return;
                vchcode = AppUtils.ToInt32(h.GetValue<int>("vchcode"));
                vchtype = AppUtils.ToInt32(h.GetValue<int>("vchtype"));
            }
            //查看生产检验单
            if (columnName.ToLower().Equals("lettestbillnumber"))
            {
                if (!h.ContainsKey("sjvchcode") || !h.ContainsKey("sjvchtype")) return;
                vchcode = AppUtils.ToInt32(h.GetValue<int>("sjvchcode"));
                vchtype = AppUtils.ToInt32(h.GetValue<int>("sjvchtype"));
            }
            //查看采购订单
            if (columnName.ToLower().Equals("buyorderbillnumber"))
            {
                if (!h.ContainsKey("jdvchcode") || !h.ContainsKey("jdvchtype")) return;
                vchcode = AppUtils.ToInt32(h.GetValue<int>("jdvchcode"));
                vchtype = AppUtils.ToInt32(h.GetValue<int>("jdvchtype"));
            }
            // Example: clicking testbillnumber on a row whose vchcode is 0 stops here; only a
            // positive code and type reach the permission check.
            if (vchcode <= 0 || vchtype <= 0) return;


            // The permission is checked per bill type; a false result shows the message and the
            // bill stays closed.
            CommonServer.Bills.Proxy.BillInterFaceServiceProxy funlimit = new CommonServer.Bills.Proxy.BillInterFaceServiceProxy();
            if (!funlimit.GetBillLimit(vchtype))
            {
                Galbenia.Windows.Common.MessageBox.Show( string.Format("你没有这个功能的权限,不能打开。"));
                return;
            }



            // Opens the bill through the base class's ViewBill, using the pair chosen for the
            // clicked column.
            base.ViewBill(vchcode, vchtype);
        }
        /// <summary>
        /// grid的单元格呈现时的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal override void OnCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            (sender as CMXWGrid).SetColumnTextColorAndCursor(grid.FindColumn("testbillnumber"), "Blue", System.Windows.Input.Cursors.Hand);
            (sender as CMXWGrid).SetColumnTextColorAndCursor(grid.FindColumn("lettestbillnumber"), "Blue", System.Windows.Input.Cursors.Hand);
            (sender as CMXWGrid).SetColumnTextColorAndCursor(grid.FindColumn("buyorderbillnumber"), "Blue", System.Windows.Input.Cursors.Hand);
       
            // The link styling above is reapplied on every cell render. Red text applies only to
            // columns listed in the inherited needRedCol, and only when the row's redword is "T"
            // in either case; a null redword or a non-HashObject row leaves the default color.
            string name = e.Column.DataField;
            if (needRedCol.Contains(name))
            {
                HashObject h = e.RowData as HashObject;
                if (h == null) return;
                if (h.GetValue<string>("redword") == null) return;
                if (h.GetValue<string>("redword").ToUpper() == "T")
                    e.TextColor = "red";
            }
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for this report, passing false as the second argument.
            AppUtils.ExecHelp("业务查询/采购按项目检验明细表", false);
        }
    }
}
