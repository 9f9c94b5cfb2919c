/*
 * Wires a short entry form. InitializeAction looks up ten named controls into fields, casts Action
 * to SummaryTypeInfoAction and attaches three handlers: one when edtsummary loses focus, one for
 * OK and one for btnColse. The other controls, including both hidden fields and both checkboxes,
 * get no handler here and are reachable only as internal fields.
 */
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;

namespace CommonClient.BaseTypeInfo
{
    /// <summary>
    /// 摘要政策管理，职能职务类别管理，产品工艺流程
    /// </summary>
    public class SummaryTypeInfoForm : Form
    {
        #region Design

        internal CMTitleLable lbltitle;
        internal TextEdit edtsummary;
        internal TextEdit edtNamePY;
        internal CheckBox ckbCopy;
        internal CheckBox ckbStop;
        internal TextEdit edtUserCode;
        internal HiddenField hidTypeId;
        internal HiddenField hidParid;
        internal Button btnOK;
        internal Button btnColse;

        /// <summary>
        /// Lookups must come before the three subscriptions, which dereference edtsummary, btnOK
        /// and btnColse. The cast throws InvalidCastException for any other action type.
        /// </summary>
        protected override void InitializeAction()
        {
            lbltitle = GetControl<CMTitleLable>("lbltitle");
            edtsummary = GetControl<TextEdit>("edtsummary");
            edtNamePY = GetControl<TextEdit>("edtNamePY");
            ckbCopy = GetControl<CheckBox>("ckbCopy");
            ckbStop = GetControl<CheckBox>("ckbStop ");
            edtUserCode = GetControl<TextEdit>("edtUserCode");
            hidTypeId = GetControl<HiddenField>("hidTypeId");
            hidParid = GetControl<HiddenField>("hidParid");
            btnOK = GetControl<Button>("btnOK");
            btnColse = GetControl<Button>("btnColse");

            var _BaseAction = (SummaryTypeInfoAction)Action;
            edtsummary.LostFocus += _BaseAction.DoAbstractLostFocus;
            btnOK.Click += _BaseAction.btnOKClick;
            // btnColse is declared as a plain Button, and its Click goes to DoCancel.
            btnColse.Click += _BaseAction.DoCancel;
        }

        #endregion

        /// <summary>
        /// 窗体
        /// </summary>
        public SummaryTypeInfoForm()
        {
        }
    }
}
