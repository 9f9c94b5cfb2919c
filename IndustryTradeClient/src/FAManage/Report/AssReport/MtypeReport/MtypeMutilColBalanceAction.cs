/*
 * Runs the multi-column balance report for a project and an account. It keeps two selectors, one
 * for the project and one for the account, in step with the page parameters. Those parameters are
 * the shared state: the project id is read from is_Xtypeid and copied to is_MtypeId, and the
 * account id lives in is_AtypeId. A query resets both selectors and then rebuilds the grid. It
 * rewires the number columns and refreshes the data, in that order. A row-rendering handler shades
 * the rows that have no comment.
 */
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.AssReport;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;
using System.Windows;
using Carpa.Collections;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 项目多栏式余额表动作
    /// </summary>
    public class MtypeMutilColBalanceAction : AssReportParenAction<MtypeMutilColBalanceForm, MtypeMutilColBalanceServiceProxy>
    {
        public MtypeMutilColBalanceAction(MtypeMutilColBalanceForm form)
            : base(form)
        {
        }
        public MtypeMutilColBalanceAction()
        {
        }

        protected override MtypeMutilColBalanceForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<MtypeMutilColBalanceForm>
                (@"FAManage/Report/AssReport/MtypeReport/MtypeMutilColBalance.gaml");
        }

        public override void Initialize()
        {
            AddDisplayZeroClumns();// 添加专属于余额表的已结转科目和无发生额科目显示的配置
            base.Initialize();
            Form.edtMtype.Value = PageParams["is_Xtypeid"];
            Form.edtMtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Display };
            Form.Dispatcher.BeginInvoke(() =>
            {
                // An empty project id shows a blank name and skips the service call; a null id
                // would throw on ToString.
                Form.edtMtype.Text = string.IsNullOrEmpty(PageParams["is_Xtypeid"].ToString())
                ? "" : Service.GetBasicFullName(Form.edtMtype.Value.ToString(), "Mtype", string.Empty);
            });
            Form.edtAtype.Value = PageParams["is_AtypeId"];
            // The account name is looked up with the "AtypeCW" kind in a second deferred call.
            // Unlike the project lookup, it has no empty-id guard.
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", string.Empty);
            });
        }

        internal void DoBtnQueryClick(object sender, System.EventArgs e)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/MtypeReport/MtypeMutilColBalanceQuery.gaml", "IndustryTrade"));
            form.Ok += (sender1, e1) =>
            {
                // The parameters are copied before the selectors are set, because the selectors
                // and is_MtypeId read the new values.
                form.PageParams.CopyTo(PageParams);
                Form.edtMtype.Value = PageParams["is_Xtypeid"];
                Form.edtMtype.Text = string.IsNullOrEmpty(PageParams["is_Xtypeid"].ToString())
                ? "" : Service.GetBasicFullName(Form.edtMtype.Value.ToString(), "Mtype", string.Empty);
                PageParams["is_MtypeId"] = PageParams["is_Xtypeid"];
                Form.edtAtype.Value = PageParams["is_AtypeId"];
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", string.Empty);
                InitGrid(true);// 注意传入true 以加载下面的Atype
                // Runs after InitGrid, once the grid has been rebuilt.
                SetNumberColumnsEvent();
                RefreshGridData();
            };
        }
        protected override void InitGrid(bool isLoadAType = true)
        {
            InitMutilColGrid(isLoadAType);
            base.InitGrid(isLoadAType);
        }

        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // This assumes the sender is an XWSelectorEdit. Any other sender gives null, and
            // reading Value then throws.
            PageParams["is_MtypeId"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
        }

        internal void OnSelfRowRendering(object sender, DataGridRowRenderingEventArgs e)
        {
            // A row that is not an IHashObject is painted white. A hash row with a missing or
            // empty "comment" value gets "DBE8EE". For example, comment "" gives "DBE8EE", and
            // comment "x" gives "white".
            var hashObject = e.RowData as IHashObject;
            if (hashObject == null)
                e.BackColor = "white";
            else
                e.BackColor = string.IsNullOrEmpty(hashObject.GetValue<string>("comment", string.Empty)) ? "DBE8EE" : "white";
        }

        internal void DoBtnCloseClick(object sender, System.EventArgs e)
        {
            Form.Close();
        }

        internal void BtnRefreshClick(object sender, System.EventArgs e)
        {
            // Reloads data with the current parameters; the grid is not rebuilt.
            RefreshGridData();
        }
    }
}
