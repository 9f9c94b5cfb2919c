/*
 * Resolves the view's label, name edit, three radio buttons, employee selector, grid and buttons,
 * then connects them to a MultiLevelAuditSetAction. One grid column and five image buttons get no
 * fields. They are looked up by name only long enough to subscribe, so nothing else in the form
 * can reach them afterwards.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using System.Windows;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 多级审核流程设置窗体：控件及事件与 MultiLevelAuditSetForm.xaml 一致
    /// </summary>
    public class MultiLevelAuditSetForm : Form
    {
        internal TextLabel lblVchType;
        internal TextEdit txtAuditName;
        internal RadioButton rbAudit1;
        internal RadioButton rbAudit2;
        internal RadioButton rbAudit3;
        internal SelectorEdit txtEmployee;
        internal CMXWGrid grid;
        internal Label lblHint;
        internal Button btnSet;
        internal Button btnClose;

        protected override void InitializeAction()
        {
            lblVchType = GetControl<TextLabel>("lblVchType");
            txtAuditName = GetControl<TextEdit>("txtAuditName");
            rbAudit1 = GetControl<RadioButton>("rbAudit1");
            rbAudit2 = GetControl<RadioButton>("rbAudit2");
            rbAudit3 = GetControl<RadioButton>("rbAudit3");
            txtEmployee = GetControl<SelectorEdit>("txtEmployee");
            grid = GetControl<CMXWGrid>("grid");
            // The column is kept only in a local and is fetched by its lookup name purely to
            // attach the double-click handler below.
            TextColumn auditorColumn = GetControl<TextColumn>("__卍grid卍textColumn1");
            lblHint = GetControl<Label>("lblHint");
            btnSet = GetControl<Button>("btnSet");
            btnClose = GetControl<Button>("btnClose");

            MultiLevelAuditSetAction action = (MultiLevelAuditSetAction)Action;
            txtEmployee.ButtonClick += action.DoEtypeSelectorEditClick;
            auditorColumn.DoubleClick += action.OnAduitorsClick;
            // Builds the names ibtn1 to ibtn5 (i = 1 gives "ibtn1", i = 5 gives "ibtn5"). All five
            // share IbtnClick, so anything specific to one button has to come from the sender
            // argument. A sixth button would need the upper bound raised.
            for (int i = 1; i <= 5; i++)
                GetControl<ImageButton>("ibtn" + i).Click += action.IbtnClick;
            btnSet.Click += action.btnSetClick;
            btnClose.Click += action.OnCloseClick;
        }
    }
}
