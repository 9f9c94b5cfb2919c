/*
 * Lists quality-test result lines in a report grid and turns selected rows into follow-up bills.
 * Initialize sets up the grid, and IniBasicParams and AfterQueryConditonClick show or hide the
 * three action buttons from basicParams.LMode. Clicks on the three number columns open the linked
 * bill after a per-type permission check, while double-clicks elsewhere fall back to the base
 * view-bill action. The purchase and in-stock buttons check a permission and then call
 * SaveBillDate, which builds one bill for each distinct btypeid among ticked rows. The
 * reject-notice button opens one notice form for each distinct btypeid among the grid's selected
 * items and refreshes the grid when that form reports a change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Generic;
using System.Linq;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.BuyManage.Bills.Proxy;
using CommonClient.Common;
using CommonClient.Report;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Common;
using CommonClient.Bills;

namespace IndustryTradeClient.BuyManage.Bills
{
    /// <summary>
    /// Pairs QualityTestTranForm with its service proxy; the form itself comes from the gaml file
    /// named in CreateForm.
    /// </summary>
    public class QualityTestTranAction : DetailReportParentAction<QualityTestTranForm, QualityTestTranServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            (Form.grid as DataGrid).ShowFooter = true;
            // The footer has to be on before the shared helper applies the default caption list
            // and the separate btypeid,ptypeid field list.
            CommonFunc.SetGridDefaultColumns(Form.grid, "单据日期,订单编号,送检单号,数量,已转数量,处理方式,折扣,不合格原因", "btypeid,ptypeid", false);
        }
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.QualityTestTran();
        }

        #region IEvents 成员

        internal void DobtnQueryClick(object sender, EventArgs e)
        {
            BtnQueryConditonClick(sender, e);
        }

        protected override void IniBasicParams()
        {
            base.IniBasicParams();
            // With LMode 0 only the purchase and in-stock buttons show, with LMode 1 only the
            // reject-notice button shows, and any other value hides all three.
            this.Form.btnBillBuy.IsVisible = basicParams.LMode == 0;
            this.Form.btnBillInStock.IsVisible = basicParams.LMode == 0;
            this.Form.btnRejectNotice.IsVisible = basicParams.LMode == 1;
        }

        protected override void AfterQueryConditonClick()
        {
            base.AfterQueryConditonClick();
            // Applies the same visibility rule again once a query condition has been applied, so
            // the buttons match LMode as it stands then.
            this.Form.btnBillBuy.IsVisible = basicParams.LMode == 0;
            this.Form.btnBillInStock.IsVisible = basicParams.LMode == 0;
            this.Form.btnRejectNotice.IsVisible = basicParams.LMode == 1;
        }
        
        internal void DClick(object sender, EventArgs e)
        {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("单据处理/检验结果转单", false);
        }

        

        #region IEvents 成员
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            var row = grid.SelectedRowData;
            if (row == null) return;

            // Column names are lowercased here, so a double-click on any of the three link columns
            // is left to DoCellClick, which opens the bill that column points to; any other column
            // opens the row's bill through the base action.
            string columnName = grid.FocusedColumn.ColumnName;

            if (!columnName.ToLower().Equals("ordernumber") &&
                !columnName.ToLower().Equals("checknumber") &&
                !columnName.ToLower().Equals("checknumber2"))
            {
                BtnViewBillClick(sender, e);
            }
        }

        /// <summary>
        /// Marks the same three columns that DoCellClick and DoRowDoubleClick treat as links with
        /// blue text and a hand cursor.
        /// </summary>
        internal void DoCellRendering(object sender, EventArgs e)
        {
            (sender as CMXWGrid).SetColumnTextColorAndCursor(grid.FindColumn("ordernumber"), "Blue", System.Windows.Input.Cursors.Hand);
            (sender as CMXWGrid).SetColumnTextColorAndCursor(grid.FindColumn("checknumber"), "Blue", System.Windows.Input.Cursors.Hand);
            (sender as CMXWGrid).SetColumnTextColorAndCursor(grid.FindColumn("checknumber2"), "Blue", System.Windows.Input.Cursors.Hand);
        }

        internal void DoCellClick(object sender, DataGridCellClickEventArgs e)
        {
            if (!e.IsLeftClick) return;
            int vchcode = 0;
            int vchtype = 0;
            string columnName = "";

            var obj = grid.SelectedRowData;
            if (obj == null) return;

            columnName = e.Column.ColumnName;

            // Each link column reads its own code and type pair: ordernumber uses sourcevchcode
            // and sourcevchtype, checknumber uses checkvchcode and checkvchtype, and checknumber2
            // uses the row's own vchcode and vchtype. If either key is missing, nothing opens.
            if (columnName.Equals("ordernumber"))
            {
                if (!obj.ContainsKey("sourcevchcode") || !obj.ContainsKey("sourcevchtype")) return;
                vchcode = AppUtils.ToInt32(obj.GetValue<int>("sourcevchcode"));
                vchtype = AppUtils.ToInt32(obj.GetValue<int>("sourcevchtype"));
            }

            if (columnName.Equals("checknumber"))
            {
                if (!obj.ContainsKey("checkvchcode") || !obj.ContainsKey("checkvchtype")) return;
                vchcode = AppUtils.ToInt32(obj.GetValue<int>("checkvchcode"));
                vchtype = AppUtils.ToInt32(obj.GetValue<int>("checkvchtype"));
            }

            if (columnName.Equals("checknumber2"))
            {
                if (!obj.ContainsKey("vchcode") || !obj.ContainsKey("vchtype")) return;
                vchcode = AppUtils.ToInt32(obj.GetValue<int>("vchcode"));
                vchtype = AppUtils.ToInt32(obj.GetValue<int>("vchtype"));
            }

            // A click on any other column leaves both values at 0, so it stops here, as do rows
            // whose stored code or type is zero or negative.
            if (vchcode <= 0 || vchtype <= 0) return;

            var serv = new CommonServer.Bills.Proxy.BillInterFaceServiceProxy();
            // Permission is checked for the bill type being opened, not for this report, so a user
            // may see a row but be refused its linked bill.
            if (!serv.GetBillLimit(vchtype))
            {
                Galbenia.Windows.Common.MessageBox.Show(String.Format("你没有这个功能的权限,不能打开。"));
            }
            else
                ViewBill(vchcode, vchtype);
        }
        #endregion

        internal void DobtnFreshClick(object sender, EventArgs e)
        {
            // Reloads the grid with the query parameters already in effect, keeping the user's
            // current filter.
            Form.grid.Pager.Refresh(queryParams);
        }

        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            
        }

        #endregion

        internal void BtnBillBuyClick(object sender, EventArgs e)
        {
            // A failed permission check stops the process before any rows are read.
            if (!Service.GetBillBugLimit(1091))
            {
                Galbenia.Windows.Common.MessageBox.Show("你没有采购单的权限,不能继续。");
                return;
            }
            SaveBillDate(34);
        }

        /// <summary>
        /// Builds bills of the given vchtype. Only rows whose select flag is true count, and rows
        /// are grouped by btypeid. The first ticked row of each btypeid supplies the header through
        /// PackTitleData, and PackDetailData gathers every ticked row with that btypeid. For
        /// example, ticked rows A(b1), B(b2) and C(b1) give two bills: one for b1 with A's header
        /// and details A and C, and one for b2 with B's header.
        /// </summary>
        private void SaveBillDate(int vchtype)
        {
            var selectRow =Form.grid.SelectedRowData;
            if (selectRow == null)
            {
                Galbenia.Windows.Common.MessageBox.Show("至少选择一行数据。");
                return;
            }
            // A selected row can exist while the data source is empty, so both cases get the same
            // message.
            if (Form.grid.DataSource.Count == 0)
            {
                Galbenia.Windows.Common.MessageBox.Show("至少选择一行数据。");
                return;
            }
            IHashObject args = new HashObject();
            IHashObject row = new HashObject();
            IList billList = new Carpa.Collections.ArrayList();
            string btypeid = "";
            int selCount = 0;
            int i = 0;
            for (i = 0; i < Form.grid.RecordCount; i++)
            {
                row = Form.grid.GetRowData(i);
                if (!row.GetValue<bool>("select"))
                    continue;
                btypeid = row.GetValue<string>("btypeid");

                // Skips btypeids that already have a bill, so each btypeid is built at most once
                // per click.
                if (billList.Contains(btypeid)) continue;
                billList.Add(btypeid);//先增加单据列表，再去获取单据信息
                selCount++;
                args["ndxData"] = PackTitleData(row);
                args["details"] = PackDetailData(btypeid);
                args["sourcevchtype"] = 147;
                args["usestitledata"] = true;

                var inter = new BillInterFace();
                // Groups with no details build nothing. A clone is passed so that clearing args
                // for the next group cannot change what was handed to AllBuildBill.
                if (args.GetValue<IList>("details").Count > 0)
                {
                    inter.AllBuildBill(vchtype,args.Clone());
                    args.Clear();
                }
            }
            // selCount counts distinct btypeids, not rows. It stays 0 when a row is focused but no
            // row has its select flag set.
            if (selCount==0 ) Galbenia.Windows.Common.MessageBox.Show("至少选择一行数据。");
        }

        /// <summary>
        /// Copies the whole grid row as the single header entry and overrides the date with the
        /// logon date. The summary is prefixed with checknumber2, and the row's own vchtype and
        /// vchcode are recorded as realsourcevchtype and realsourcevchcode.
        /// </summary>
        private IList PackTitleData(IHashObject obj)
        {
            IList ndxData = new HashObjectList();
            IHashObject row = new HashObject();
            row = obj.Clone();
            row["date"] = GlobalStaticParams.CurrLogOnDate;
            row["summary"] = String.Format("检验单号：【{0}】 {1}", obj.GetValue<string>("checknumber2"), obj.GetValue<string>("summary"));
            row["realsourcevchtype"] = obj.GetValue<int>("vchtype");
            row["realsourcevchcode"] = obj.GetValue<int>("vchcode");
            ndxData.Add(row);
            return ndxData;
        }

        /// <summary>
        /// Scans the whole grid again rather than using the caller's row, because every ticked row
        /// sharing the btypeid must become a detail line of the same bill.
        /// </summary>
        private IList PackDetailData(string btypeid)
        {
            IHashObject gridRow = new HashObject();
            IHashObject row = new HashObject();
            IList details = new HashObjectList();
            IHashObject detail = new HashObject();
            for (int i = 0; i < Form.grid.RecordCount; i++)
            {
                gridRow = Form.grid.GetRowData(i);
                if (!gridRow.GetValue<bool>("select"))
                    continue;
                
                if (btypeid != gridRow.GetValue<string>("btypeid"))
                    continue;

                row = gridRow.Clone();
                // Rebinds the row's links for the new bill. The check document becomes vchtype,
                // vchcode and dlyorder, the order becomes ordervchcode and orderdlyorder, and this
                // row's own identifiers move to the sourcevchcode2 family and realsource keys.
                row["vchtype"] = gridRow.GetValue<string>("checkvchtype");
                row["vchcode"] = gridRow.GetValue<string>("checkvchcode");
                row["dlyorder"] = gridRow.GetValue<string>("checkdlyorder");

                row["ordervchcode"] = gridRow.GetValue<string>("sourcevchcode");
                row["orderdlyorder"] = gridRow.GetValue<string>("sourcedlyorder");

                row["sourcevchcode2"] = gridRow.GetValue<string>("vchcode");
                row["sourcevchtype2"] = gridRow.GetValue<string>("vchtype");
                row["sourcedlyorder2"] = gridRow.GetValue<string>("dlyorder");

                row["realsourcevchtype"] = gridRow.GetValue<string>("vchtype");
                row["realsourcevchcode"] = gridRow.GetValue<string>("vchcode");

                row["number"] = gridRow.GetValue<string>("checknumber2");

                // Only rows whose mode equals the literal shown get the discount prefixed to their
                // comment. All other rows keep the comment unchanged.
                if (gridRow.GetValue<string>("mode")=="让步接收")
                    row["comment"] = String.Format("折扣:{0} {1}", gridRow.GetValue<double>("discount").ToString(), gridRow.GetValue<string>("comment"));
                else
                    row["comment"] = gridRow.GetValue<string>("comment");

                // Carries over only the quantity not yet transferred. For example, qty 10 with
                // toqty 4 gives a detail qty of 6 and toqty reset to 0.
                row["qty"] = row.GetValue<double>("qty") - row.GetValue<double>("toqty");
                row["toqty"] = 0;
                details.Add(row.Clone());
                
            }
            return details;
        }

        /// <summary>
        /// 生成不合格通知单
        /// </summary>
        private void BuildRejectNotice()
        {
            IHashObject ndxData = new HashObject();

            List<string> tmpBillList=new List<string>();
            
            // Works from the grid's selected items, not the select flag that SaveBillDate uses. It
            // opens one notice for each distinct btypeid, reusing ndxData but passing a clone of
            // it each time.
            foreach (IHashObject row in Form.grid.SelectedItems)
            {
                var btypeid = row.GetValue<string>("btypeid");

                if(tmpBillList.Contains(btypeid))continue;
                tmpBillList.Add(btypeid);
                
                ndxData["VchType"] = 147;
                ndxData["btypeid"] = btypeid;
                ndxData["bfullname"] = row.GetValue<string>("bfullname");
                ndxData["etypeid"] = row.GetValue<string>("etypeid");
                ndxData["efullname"] = row.GetValue<string>("efullname");
                ndxData["projectid"] = row.GetValue<string>("projectid");
                ndxData["dfullname"] = row.GetValue<string>("dfullname");
                ndxData["date"] = GlobalStaticParams.CurrLogOnDate;
                ndxData["summary"] = String.Format("检验单号：【{0}】{1}",  row.GetValue<string>("checknumber2"), row.GetValue<string>("summary"));

                var details = new List<IHashObject>();

                // Collects every selected row with the same btypeid as one detail line, copying
                // its quantity unchanged and the order, check and source identifiers the notice
                // form needs.
                foreach (IHashObject r in Form.grid.SelectedItems)
                {
                    if (r.GetValue<string>("btypeid") == btypeid)
                    {
                        IHashObject detail = new HashObject();
                        detail["ptypeid"] = r.GetValue<string>("ptypeid");
                        detail["qty"] = r.GetValue<double>("qty");
                        detail["qmreason"] = r.GetValue<string>("qmreason");
                        detail["ordernumber"] = r.GetValue<string>("ordernumber");
                        detail["buychecknumber"] = r.GetValue<string>("checknumber");
                        detail["qmchecknumber"] = r.GetValue<string>("checknumber2");
                        detail["comment"] = r.GetValue<string>("checkcomment");

                        detail["ordercode"] = r.GetValue<int>("sourcevchcode");
                        detail["checkcode"] = r.GetValue<int>("checkvchcode");
                        detail["sourcevchcode"] = r.GetValue<int>("vchcode");
                        detail["sourcevchtype"] = r.GetValue<int>("vchtype");
                        detail["sourcedlyorder"] = r.GetValue<int>("dlyorder");
                        detail["qmpubufts"] = r.GetValue<int>("pubufts");

                        details.Add(detail);

                    }
                }

                // Opens a new, non-edit notice with VchCode 0. The change callback is attached
                // after ExecuteMDI, and when it fires the grid reloads with the current query.
                var frm = new IndustryTradeClient.BuyManage.Report.BuyRejectNoticeAction();
                frm.PageParams["IsEdit"] = false;
                frm.PageParams["VchCode"] = 0;
                frm.PageParams["NdxData"] = ndxData.Clone();
                frm.PageParams["Details"] = details;
                frm.ExecuteMDI();
                frm.OnRejectDataChange = () =>
                {
                    Form.grid.Pager.Refresh(queryParams);
                };
            }
            // The condition is true only when nothing is selected, which is also the only case
            // where the loop above did nothing.
            UIUtils.CheckError(Form.grid.SelectedItems.Count == 0, "至少选择一行数据。");
        }
        #region IEvents 成员


        internal void BtnBillInStockClick(object sender, EventArgs e)
        {
            if (!Service.GetBillBugLimit(1668))
            {
                Galbenia.Windows.Common.MessageBox.Show("你没有估价入库单的权限,不能继续。");
                return;
            }
            // Uses the same grouping path as the purchase button, only with its own permission
            // code and target bill type 161.
            SaveBillDate(161);
        }
        #endregion

        #region IEvents 成员


        internal void BtnRejectNoticeClick(object sender, EventArgs e)
        {
            if (!Service.GetBillBugLimit(2233))
            {
                Galbenia.Windows.Common.MessageBox.Show("你没有拒收通知单的权限,不能继续。");
                return;
            }
            // The permission check must pass before any notice form is opened.
            BuildRejectNotice();
        }
        #endregion

        public QualityTestTranAction(QualityTestTranForm form)
            : base(form)
        {
        }

        public QualityTestTranAction()
        {
        }

        protected override QualityTestTranForm CreateForm()
        {
            // Loads the form layout from the gaml resource at the path shown.
            return GamlReader.LoadForm<QualityTestTranForm>("BuyManage/Bills/QualityTestTran.gaml");
        }
    }
}
