/*
 * Drives the employee multi-column balance report window, which has two header selectors: an
 * employee bound to "is_Xtypeid" and an account bound to "is_AtypeId". Initialize fills both
 * selectors from PageParams and queues their display-name lookups on the dispatcher. The query
 * dialog copies new conditions into PageParams, moves the employee id into "is_EtypeId", rebuilds
 * the grid columns and reloads the data. Row rendering shades rows by whether they carry a
 * comment.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using System.ComponentModel;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// 职员多栏余额表
    /// </summary>
    public class EmployeeMutilColBalanceAction : AssReportParenAction<EmployeeMutilColBalanceForm, EmployeeMutilColBalanceServiceProxy>
    {
        #region 初始化函数
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // Unlike the ledger reports, this window has no account-mode dropdown. Only the
            // zero-display columns are added before base setup.
            AddDisplayZeroClumns();
            base.Initialize();

            Form.edtEtype.Value = PageParams["is_Xtypeid"];
            Form.edtEtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.OnlyLeafNode };
            // Both name lookups are queued with BeginInvoke, so they run after Initialize returns
            // and in the order they were queued.
            Form.Dispatcher.BeginInvoke(() => { Form.edtEtype.Text = Service.GetBasicFullName(Form.edtEtype.Value.ToString(), "Employee", ""); });

            Form.edtAtype.Value = PageParams["is_AtypeId"];
            Form.Dispatcher.BeginInvoke(delegate { Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", ""); });
        }
        /// <summary>
        /// 初始化Grid
        /// </summary>
        /// <param name="isLoadAType"></param>
        protected override void InitGrid(bool isLoadAType = true)
        {
            // The flag decides whether InitMutilColGrid loads account columns, but the base class
            // always receives true.
            InitMutilColGrid(isLoadAType);
            base.InitGrid(true);
        }
        #endregion

        #region 界面互动函数
        /// <summary>
        /// 工具栏事件-条件查询
        /// </summary>
        internal void DoBtnQueryClick(object sender, EventArgs e)
        {
            Form form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Report/AssReport/EmployeeReport/EmployeeMutilColBalanceQuery.gaml", "IndustryTrade"));
            form.Ok += delegate(object sender1, CancelEventArgs e1)
            {
                form.PageParams.CopyTo(PageParams);
                Form.edtEtype.Value = PageParams["is_Xtypeid"];
                Form.edtEtype.Text = Service.GetBasicFullName(Form.edtEtype.Value.ToString(), "Employee", "");
                // The employee chosen in the dialog becomes "is_EtypeId", the same key that
                // DoSelectorSelected writes.
                PageParams["is_EtypeId"] = PageParams["is_Xtypeid"];

                Form.edtAtype.Value = PageParams["is_AtypeId"];
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");

                // The sequence is fixed: the columns are rebuilt for the new conditions, then the
                // number-column events are hooked up, and only then is the data fetched.
                InitGrid();//根据选择情况切换科目列
                SetNumberColumnsEvent();
                RefreshGridData();
            };
        }
        /// <summary>
        /// 表头职员改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // This handler reads the sender's value as the employee, so it must only be wired to
            // the employee selector.
            PageParams["is_EtypeId"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
        }
        /// <summary>
        /// 设置Grid行时的颜色
        /// </summary>
        internal void OnSelfRowRendering(object sender, DataGridRowRenderingEventArgs e)
        {
            IHashObject hashData = e.RowData as IHashObject;
            if (hashData != null)
            {
                // A row whose "comment" is empty or missing gets the tinted DBE8EE background, and
                // a row with any comment text is white.
                e.BackColor = string.IsNullOrEmpty(hashData.GetValue<string>("comment", string.Empty)) ? "DBE8EE" : "white";
            }
            else
            {
                // Rows that are not IHashObject cannot be inspected and fall back to white.
                e.BackColor = "white";
            }
        }
        /// <summary>
        /// 工具栏事件-关闭
        /// </summary>
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        /// <summary>
        /// 工具栏事件-刷新
        /// </summary>
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 默认的
        /// </summary>
        public EmployeeMutilColBalanceAction(EmployeeMutilColBalanceForm form) : base(form) { }

        /// <summary>
        /// 构造函数
        /// </summary>
        public EmployeeMutilColBalanceAction() : base() { }

        protected override EmployeeMutilColBalanceForm CreateForm()
        {
            // Loads the window layout from its GAML definition.
            return GamlReader.LoadForm<EmployeeMutilColBalanceForm>(@"FAManage/Report/AssReport/EmployeeReport/EmployeeMutilColBalance.gaml");
        }
        #endregion
    }
}
