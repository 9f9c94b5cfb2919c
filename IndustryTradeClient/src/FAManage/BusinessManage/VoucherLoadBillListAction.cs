/*
 * Finds and opens the source business bills behind an accounting voucher. The static
 * VoucherLoadBill puts the voucher keys into a fresh action's PageParams and asks the service for
 * the origin bill. The sign of the returned code picks the path: a negative code shows a not-found
 * message, a positive code opens that one bill, and zero shows this action's list form. When the
 * list form initializes, LoadBillData fetches the bill rows for the same PageParams. A
 * double-click or the view button then opens the bill of the selected row, and grid rendering
 * colours the total of red-word rows red.
 */
using System;
using System.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using System.Collections.Generic;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills;

using Proxy = IndustryTradeServer.FAManage.BusinessManage.Proxy;
using IndustryTradeClient.FAManage.Common;
namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class VoucherLoadBillListAction : FAManageAction<VoucherLoadBillListForm, Proxy.VoucherLoadBillListServiceProxy>
    {
        protected int rowIndex = 0;


        /// <summary>
        /// 按凭证号查看凭证对应原始单据
        /// </summary>
        /// <param name="modeNo">核算机构</param>
        /// <param name="vchcode">凭证类型</param>
        /// <param name="voucherNo">凭证号</param>
        /// <param name="formClosedEvent">调用窗口关闭后执行哪个事件</param>
        public static void VoucherLoadBill(int modeNo, int vchcode, string voucherNo, EventHandler formClosedEvent)
        {
            // The instance is used here for its PageParams and Service, and its own Form is shown
            // only when the service returns a code of exactly zero.
            var action = new VoucherLoadBillListAction();
            action.PageParams["ModeNo"] = modeNo;
            action.PageParams["AVchCode"] = vchcode;
            action.PageParams["AVchNo"] = voucherNo;

            //调用服务，查询凭证类型
            IHashObject keysHO = action.Service.P_CW_VoucherGetBill(action.PageParams);

            // Both values are read as ints from the service result, and OriginVchCode alone
            // decides which of the three paths below runs.
            var OriginVchCode = keysHO.GetValue<int>("OriginVchCode");
            var OriginVchType = keysHO.GetValue<int>("OriginVchType");

            if (OriginVchCode < 0)
            {
                string shouStr = string.Format("没有找到凭证号为 [{0}] 的原始单据，请检查凭证是否为业务单据生成。", voucherNo);
                // The callback fires only after the message box is dismissed, and it passes null
                // sender and args so the caller gets its usual close notification; formClosedEvent
                // must be non-null on this path because Invoke is called directly.
                MessageBox.Show(shouStr,()=>
                    {
                         formClosedEvent.Invoke(null, null);
                    });
                return;
            }

            //当vchtype>0时，由凭证编号查询单帖类型，并打开相应的单据
            else if (OriginVchCode > 0)
            {
                // A positive code paired with a non-positive type returns without opening anything
                // and without raising formClosedEvent.
                if (OriginVchType <= 0) return;
                FunParams ft = new FunParams();
                ft.vchcode = OriginVchCode;
                ft.vchtype = OriginVchType;
                ft.lbDraft = false;

                var m_BillInterFace = new CommonClient.Bills.BillInterFace();

                // The delegate receives the opened bill form, and hooking formClosedEvent to its
                // Closed event carries the caller's notification over to that form.
                m_BillInterFace.AllLoadModalBill(ft, delegate(Form form1)
                {
                    form1.Closed += formClosedEvent;
                }, true);
                return;

            }

            //当vchtype=0时查询凭证的单据类型，若只有一个，则查询核算机构对应的所有原始单据，
            //若有刚，则打开单据列表窗体选择原始单据
            action.Form.Closed += formClosedEvent;
            action.Form.ShowModal();
        }

        public VoucherLoadBillListAction(VoucherLoadBillListForm form)
            : base(form)
        {
        }

        public VoucherLoadBillListAction()
        {
        }
        protected override VoucherLoadBillListForm CreateForm()
        {
            return GamlReader.LoadForm<VoucherLoadBillListForm>(@"FAManage/BusinessManage/VoucherLoadBillList.gaml");
        }
        public override void Initialize()
        {
            base.Initialize();
            // The fixed 900 by 500 size is applied only when the form is shown modally.
            if (this.Form.IsModal == true)
            {
                this.Form.Height = 500;
                this.Form.Width = 900;
            }
            // The condition label shows the voucher number passed in as AVchNo.
            Form.lblCondition.Text = string.Format("凭证编号：{0}", PageParams.GetValue<string>("AVchNo"));
            Form.grid.AllowSort = true;
            LoadBillData();
        }
        #region 打印设置
        /// <summary>
        /// Besides the base fields, the voucher number is offered as a selectable header field in
        /// the print area.
        /// </summary>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            // 添加打印区可选主单头字段
            AddMasterField("凭证编号", PageParams.GetValue<string>("AVchNo"), ref e);
        }
        #endregion



        #region 数据相关函数
        /// <summary>
        /// 加载业务单据单头并对照按钮及事件的绑定
        /// </summary>
        public void LoadBillData()
        {
            // The new HashObject is replaced at once by this.PageParams, so the two zero entries
            // below are written into the action's own PageParams.
            IHashObject rePageParam = new HashObject();
            rePageParam = this.PageParams;
            rePageParam["OriginVchCode"] = 0;
            rePageParam["OriginVchType"] = 0;

            IHashObject konsys = this.Service.P_CW_VoucherGetBillForData(rePageParam);
            // A ReutrnValue of 0 binds the rows found under "DataTable"; any other value shows the
            // not-found message and leaves the grid's data source as it was.
            if (konsys.GetValue<int>("ReutrnValue") == 0)
            {

                Form.grid.DataSource = (IList)konsys["DataTable"];
            }
            else
            {
                MessageBox.Show(string.Format("没有找到凭证号为 [{0}] 的原始单据，请检查凭证是否为业务单据生成。",PageParams.GetValue<string>("AVchNo")));
            }
        }


        internal void BtnCloseClick(object sender, System.EventArgs e)
        {
            Form.Close();
        }
        internal void OnRowDblClick(object sender, System.EventArgs e)
        {
            ViewBill(Form.grid);
        }
        internal void BtnViewBillClick(object sender, System.EventArgs e)
        {
            ViewBill(Form.grid);
        }
        public void ViewBill(DataGrid tGrid)
        {
            // Returns silently when no row is selected, when the row lacks either key, or when
            // either value is not positive; otherwise it opens the bill modally with no close
            // callback.
            IHashObject data = tGrid.SelectedRowData;
            if (data == null) return;
            if (!data.ContainsKey("vchcode") || !data.ContainsKey("vchtype")) return;

            int vchcode = AppUtils.ToInt32(data.GetValue<int>("vchcode"));
            int vchtype = AppUtils.ToInt32(data.GetValue<int>("vchtype"));
            if (vchcode <= 0 || vchtype <= 0) return;

            var ft = new FunParams();
            ft.vchcode = vchcode;
            ft.vchtype = vchtype;

            var m_BillInterFace = new CommonClient.Bills.BillInterFace();
            m_BillInterFace.AllLoadModalBill(ft, null, true);


            return;
        }




        internal void DoMainGridCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            // Only the "total" column is touched, and a redword of "T" in any letter case makes
            // its text red because of ToUpper; all other values keep the default colour.
            if (e.RowData == null) return;
            if (!e.Column.DataField.Equals("total")) return;

            var item = e.RowData as HashObject;

            if (item.GetValue<string>("redword").ToUpper() == "T")
                e.TextColor = "Red";

        }

        #endregion



    }
}
