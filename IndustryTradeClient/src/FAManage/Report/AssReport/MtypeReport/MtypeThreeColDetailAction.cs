/*
 * Runs the three-column project ledger for a chosen project and account. The account selector
 * limits the project selector: after an account is picked, that account's CheckMtypeID becomes the
 * project selector's levelid. Both selector handlers write is_MtypeId and is_AtypeId from the
 * editors, then defer to the base handler. The page parameters are the state shared with the base
 * report action.
 */
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.FAManage.Report.AssReport;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;
using IndustryTradeClient.FAManage.Common;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// 项目明细账动作
    /// </summary>
    public class MtypeThreeColDetailAction : AssReportParenAction<MtypeThreeColDetailForm, MtypeThreeColDetailServiceProxy>
    {
        public MtypeThreeColDetailAction(MtypeThreeColDetailForm form)
            : base(form)
        {
        }
        public MtypeThreeColDetailAction()
        {
        }

        protected override MtypeThreeColDetailForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<MtypeThreeColDetailForm>
                (@"FAManage/Report/AssReport/MtypeReport/MtypeThreeColDetail.gaml");
        }

        public override void Initialize()
        {
            InitialAccountMode(Form.ddeMode);
            AddDisplayZeroClumns();// 添加专属于明细表的已结转科目和无发生额科目显示的配置
            base.Initialize();
            // 区分未结转还是已结转标记，主要用于点击打印预览时
            Form.unaccount.BackColor = "CFFAD8";
            // This pairs with the colour above to tell accounted rows from unaccounted ones.
            Form.accounted.BackColor = "#F1F7F8";
            Form.edtMtype.Value = PageParams["is_Xtypeid"];
            Form.edtMtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Display };
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtMtype.Text = string.IsNullOrEmpty(Form.edtMtype.Value.ToString())
                ? "" : Service.GetBasicFullName(Form.edtMtype.Value.ToString(), "Mtype", string.Empty);
                // The project selector's initial levelid comes from checkMtypeId. It is set inside
                // the deferred call, after the name lookup.
                Form.edtMtype.SelectorPageParams["levelid"] = PageParams.GetValue<string>("checkMtypeId");
            });
            // The account selector is given a fixed "CheckAssis" value.
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "0000100000";
            Form.edtAtype.Value = PageParams["is_AtypeId"];
            Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Display };
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", string.Empty);
            });
        }

        protected override void InitGrid(bool isLoadAType = true)
        {
            // The detail grid layout follows the current mode text.
            InitGeneralDetailGrid2(Form.ddeMode.Text);
            base.InitGrid();
        }

        internal void edtAtype_DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            var retRecords = e.Form.FindControl<HiddenField>("retRecords");
            // This takes the first record the account selector returned and casts it to Atype. It
            // needs at least one record, and the record must be an Atype.
            var atype = ((List<BaseInfo>)retRecords.Value)[0] as Atype;
            // Later project picks are now limited by the chosen account's CheckMtypeID.
            Form.edtMtype.SelectorPageParams["levelid"] = atype.CheckMtypeID;
            // Both ids are written from the editors before the base handler runs, so it sees the
            // current pair.
            PageParams["is_MtypeId"] = Form.edtMtype.Value;
            PageParams["is_AtypeId"] = Form.edtAtype.Value;
            base.DoSelectorSelected(sender, e);
        }

        internal void edtMtype_DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Picking a project does not change levelid; only the account selector sets it.
            PageParams["is_MtypeId"] = Form.edtMtype.Value;
            PageParams["is_AtypeId"] = Form.edtAtype.Value;
            base.DoSelectorSelected(sender, e);
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // Overrides the base title with the ledger name plus the mode text.
            action.CMReportName = string.Format(@"项目三栏明细账--{0}", Form.ddeMode.Text);
        }

        internal void DoBtnCloseClick(object sender, System.EventArgs e)
        {
            Form.Close();
        }

        internal void BtnRefreshClick(object sender, System.EventArgs e)
        {
            RefreshGridData();
        }
    }
}
