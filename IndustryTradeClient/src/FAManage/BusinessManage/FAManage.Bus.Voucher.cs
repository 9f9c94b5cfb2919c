/*
 * Keeps the voucher screen's state in step with the embedded accounting grid (accountGrid) and
 * with the form's menus and buttons. Most properties just read or write a value on accountGrid, so
 * they throw if the grid has not been created. VchState, VchRedState and VchSignState do more in
 * their setters: they change Mark and ReadOnly, and the first and last refresh button availability
 * through SetSelfEnabled. GetNewVoucherNo asks the service for a voucher number when a voucher is
 * added or its date moves. Form_Closed undoes the grid's event wiring and removes its page
 * elements.
 */
using System;
using System.ServiceModel;
using System.Windows.Browser;

using Galbenia.Windows.Controls;
using CommonClient.CommonBox;
using CommonClient.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using Grasp.IndustryTrade.Controls;
using IndustryTradeClient.FAManage.BusinessManage;

using ClientCommonLibrary.Common;
using CommonClient.Selector;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using IndustryTradeClient.FAManage.Common;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public partial class VoucherAction : FAManageAction<VoucherForm, VoucherServiceProxy>
    {
        /// <summary>
        /// 窗体关闭时，解除附表事件并移除页面元素
        /// </summary>
        internal void Form_Closed(object sender, EventArgs e)
        {
            // With no grid there is nothing to detach, and the webVoucher iframe is also left in
            // place in that case.
            if (accountGrid == null)
                return;
            // Each DetachEvent must use the same event name and handler that were attached, or the
            // old handler stays bound to the page element after the form closes.
            HtmlElement element = accountGrid.Element;
            element.DetachEvent("OnButtonClick", AccountGrid_ButtonClick);
            element.DetachEvent("OnPersonClick", AccountGrid_PersonClick);
            element.DetachEvent("OnDepClick", AccountGrid_DepartmentClick);
            element.DetachEvent("OnClientClick", AccountGrid_ClientClick);
            element.DetachEvent("OnItemClick", AccountGrid_ItemClick);
            element.DetachEvent("OnAssistantClick", AccountGrid_AssistantClick);
            // The price and quantity events share AccountGrid_QtyClick, so that handler is
            // detached once for each event name.
            element.DetachEvent("OnPriceClick", AccountGrid_QtyClick);
            element.DetachEvent("OnQtyClick", AccountGrid_QtyClick);
            element.DetachEvent("OnOutCaptionClick", AccountGrid_OutCaptionClick);
            element.DetachEvent("OnButtonEditExit", AccountGrid_ButtonEditExit);
            element.DetachEvent("OnEnterKeyDown", AccountGrid_EnterKeyDown);
            element.DetachEvent("OnVoucherTypeChange", AccountGrid_VoucherTypeChange);
            element.DetachEvent("OnVoucherNoChange", AccountGrid_VoucherNoChange);
            element.DetachEvent("OnVoucherNoKeyPress", AccountGrid_VoucherNoKeyPress);
            element.DetachEvent("OnVoucherNoButtonClick", AccountGrid_VoucherNoButtonClick);
            element.DetachEvent("OnVoucherDateChange", AccountGrid_DateChange);
            element.DetachEvent("OnTextChange", AccountGrid_TextChange);
            element.DetachEvent("OnDocsChange", AccountGrid_DocsChange);
            element.DetachEvent("OnVoucherPrint", AccountGrid_OnVoucherPrint);
            element.DetachEvent("OnVoucherNew", AccountGrid_OnVoucherNew);
            element.DetachEvent("OnVoucherDelete", AccountGrid_OnVoucherDelete);
            element.DetachEvent("OnVoucherChargeOff", AccountGrid_OnVoucherChargeOff);
            element.DetachEvent("OnVoucherPrior", AccountGrid_OnVoucherPrior);
            element.DetachEvent("OnVoucherNext", AccountGrid_OnVoucherNext);
            element.DetachEvent("OnVoucherCalc", AccountGrid_OnVoucherCalc);
            element.DetachEvent("OnVoucherPeriod", AccountGrid_OnVoucherPeriod);
            element.DetachEvent("OnVoucherQuit", AccountGrid_OnVoucherQuit);
            element.DetachEvent("OnVoucherInsertRow", AccountGrid_OnVoucherInsertRow);
            element.DetachEvent("OnVoucherDeleteRow", AccountGrid_OnVoucherDeleteRow);
            element.DetachEvent("OnVoucherCashFlow", AccountGrid_OnVoucherCashFlow);
            element.DetachEvent("OnVoucherBalance", AccountGrid_OnVoucherBalance);
            element.DetachEvent("OnVoucherAccountDetail", AccountGrid_OnVoucherAccountDetail);
            element.DetachEvent("OnVoucherBTypeInfo", AccountGrid_OnVoucherBTypeInfo);
            element.DetachEvent("OnVoucherEmployeeInfo", AccountGrid_OnVoucherEmployeeInfo);
            element.DetachEvent("OnVoucherDeptInfo", AccountGrid_OnVoucherDeptInfo);
            element.DetachEvent("OnVoucherItemInfo", AccountGrid_OnVoucherItemInfo);
            // Detaching comes first, then the grid element is taken out of the page so a closed
            // form leaves no live grid behind.
            if (element.Parent != null)
                element.Parent.RemoveChild(element);
            // Removes the iframe's parent container from the page body, not the iframe alone.
            if (webVoucher.IFrame != null)
                HtmlPage.Document.Body.RemoveChild(webVoucher.IFrame.Parent);
        }

        /// <summary>
        /// 取新的凭证编号
        /// </summary>
        private int GetNewVoucherNo(bool ADateChange = false)
        {
            // Handles a date change on a saved voucher (VchCode > 0). The service checks whether
            // the new date falls in another period, and if not, the current number is kept. For
            // example, VchCode 15 with VoucherNo 8 and a date moved within the same period returns
            // 8 without any new lookup. When VchCode is 0 this check is skipped, even for a date
            // change.
            if (ADateChange && VchCode > 0)
            {
                bool periodChanged = Service.CheckVoucherPeriodIsChange(Carpa.Common.DateUtils.DateToStr(VoucherDate), VchCode);
                if (!periodChanged)
                    return VoucherNo;
            }
            // Only when system setting 37 is on is a number requested from GetVoucherNumber, using
            // the voucher date as a string and the current voucher category.
            if (ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(37))
                return GetVoucherNumber(2, 125, Carpa.Common.DateUtils.DateToStr(VoucherDate), string.Empty, (int)CountType);
            // With the setting off, 0 is returned and no number is assigned automatically.
            return 0;
        }

        #region 动态属性
        #region 通用
        /// <summary>
        /// 模式的号码（1:凭证查询,2:未审凭证查询,3:已审凭证查询,4:审核人审核凭证,
        /// 5:新增凭证,6:打开凭证,7:复制凭证,8:冲红凭证）
        /// </summary>
        public int ModeNo { get; set; }

        /// <summary>
        /// 凭证期间
        /// </summary>
        public int Period { get; set; }

        /// <summary>
        /// run的标题
        /// </summary>
        public string Title
        {
            get
            {
                return accountGrid.Title;
            }
            set
            {
                accountGrid.Title = value;
            }
        }

        /// <summary>
        /// 是否已更改，包括金额等
        /// </summary>
        public bool SChanged
        {
            // An explicit changed flag wins. Otherwise each loaded row's saved debit and credit
            // totals are compared with what the grid now shows, so edits to amounts count as
            // changes even if nothing set the flag.
            get
            {
                if (changed)
                    return changed;
                else
                {
                    for (int i = 0; i < voucherRows.Count; i++)
                    {
                        // Grid cells are numbered from 1, hence i + 1. The 0.00001 tolerance
                        // ignores floating-point noise: a saved debit of 100 against a cell
                        // showing 100.5 differs by 0.5 and reports a change.
                        if (Math.Abs(accountGrid.Get_Cells_Debit(i + 1) - voucherRows[i].DebitTotal) > 0.00001
                            || Math.Abs(accountGrid.Get_Cells_Lend(i + 1) - voucherRows[i].LendTotal) > 0.00001)
                        {
                            return true;
                        }
                    }
                    // Reached only when the flag is false and no row differs, so this returns
                    // false.
                    return changed;
                }
            }
            // Setting only writes the flag; the getter can still return true afterwards if amounts
            // differ.
            set
            {
                changed = value;
            }
        }

        private bool _LoadDataed = false;
        public bool LoadDataed
        {
            get { return _LoadDataed; }
            set { _LoadDataed = value; }
        }

        public bool Draft
        {
            set
            {
                accountGrid.Draft = value;
            }
            get
            {
                return accountGrid.Draft;
            }
        }
        /// <summary>
        /// Each permission check reads a button's Tag through Convert.ToBoolean, so a null Tag
        /// counts as no permission. State rules are then combined with that permission. The method
        /// must run after the state properties hold their final values, which is why the state
        /// setters call it last.
        /// </summary>
        private void SetSelfEnabled()
        {
            //此方法用于加载完凭证  或者操作凭证之之后设置菜单是否可用
            CMToolButton btn;

            btn = Form.btnCashSign;
            // Cash signing needs permission, a voucher state of Checked or ReviewedChecked, and a
            // sign state of Waiting or AtOnce.
            btn.IsEnabled = (Convert.ToBoolean(Form.btnCashSign.Tag) && (VchState == VoucherState.Checked
                || VchState == VoucherState.ReviewedChecked)) &&
                (VchSignState == VoucherSignState.Waiting || VchSignState == VoucherSignState.AtOnce);
            Form.miUnCheck.IsEnabled = Convert.ToBoolean(Form.miUnCheck.Tag) && VchState == VoucherState.ReviewedChecked;
            Form.btnCheck.MainBtnEnable = Convert.ToBoolean(Form.btnCheck.Tag) && VchState == VoucherState.Checked;
            Form.miCheck.IsEnabled = Form.btnCheck.MainBtnEnable;
            // VchSignState < AtOnce depends on the numeric order of VoucherSignState: only members
            // declared below AtOnce count as not yet signed. Red-word vouchers can never be marked
            // as errors.
            Form.miCheckError.IsEnabled = Convert.ToBoolean(Form.miCheckError.Tag)
                && (VchState == VoucherState.Checked || VchState == VoucherState.CheckedError)
                && VchSignState < VoucherSignState.AtOnce && VchRedState != VoucherRedState.RedWord;
            Form.btnDelete.IsEnabled = Convert.ToBoolean(Form.btnDelete.Tag) &&
                (VchState == VoucherState.Checked || VchState == VoucherState.CheckedError) &&
                VchSignState < VoucherSignState.AtOnce;
            // The save permission Tag gates saving and row editing together. Without it, inserting
            // and deleting rows are switched off whatever the voucher state.
            if (Convert.ToBoolean(Form.miSave.Tag))
            {

                // Saving needs an editable state, no red (reversal) status and no completed
                // signature.
                Form.miSave.IsEnabled = (VchState == VoucherState.Add || VchState == VoucherState.Reviewed ||
                    VchState == VoucherState.Checked || VchState == VoucherState.CheckedError) &&
                    VchRedState == VoucherRedState.None && VchSignState < VoucherSignState.AtOnce;
                Form.btnSave.MainBtnEnable = Form.miSave.IsEnabled;

                // Row insert and delete also need GridRowEdit, so a fixed-row grid never offers
                // them.
                Form.miInsertRow.IsEnabled = Form.miSave.IsEnabled && GridRowEdit;
                Form.miInsertRow.IsEnabled = Form.miInsertRow.IsEnabled;
                Form.miDeleteRow.IsEnabled = Form.miSave.IsEnabled && GridRowEdit;
            }
            else
            {
                Form.miInsertRow.IsEnabled = false;
                Form.miDeleteRow.IsEnabled = false;
            }
            // Copies the toolbar results into the grid's own context menu, so this must follow the
            // assignments above. Print, new, prior and next are not set in this method; their
            // current values are copied as they are.
            accountGrid.MenuPrintEnabled = Form.btnPrint.IsEnabled;
            accountGrid.MenuInsertRowEnabled = Form.miInsertRow.IsEnabled;
            accountGrid.MenuDeleteRowEnabled = Form.miDeleteRow.IsEnabled;
            accountGrid.MenuNewEnabled = Form.btnAdd.IsEnabled;
            accountGrid.MenuDeleteEnabled = Form.btnDelete.IsEnabled;
            accountGrid.MenuPriorEnabled = Form.miPrior.IsEnabled;
            accountGrid.MenuNextEnabled = Form.miNext.IsEnabled;

            //判断来源按钮是否可用
            if (!isReLoad)
            {
                Form.miSourceBill.IsEnabled = ModeNo == 1 && InType != -1 && CanLoadVch;
            }
            // Copy has no permission Tag check. It depends only on the voucher being in a saved
            // state and not being a red-word voucher.
            Form.btnCopy.IsEnabled = (VchState == VoucherState.Checked || VchState == VoucherState.CheckedError ||
                    VchState == VoucherState.ReviewedChecked || VchState == VoucherState.ReviewedOriginal
                    || VchState == VoucherState.Canceled || VchState == VoucherState.CheckedOriginal) && VchRedState != VoucherRedState.RedWord;
            // Attachments need permission and a saved voucher (VchCode > 0).
            Form.btnAttach.IsEnabled = Convert.ToBoolean(Form.btnAttach.Tag) && VchCode > 0;
            Form.miOfenVoucher.IsEnabled = Form.miInsertRow.IsEnabled;
        }

        /// <summary>
        /// Runs after the grid already holds the new state. It adjusts marks, read-only mode and
        /// the related red and sign states for that state, then refreshes labels and buttons. The
        /// VchRedState and VchSignState setters used here have side effects of their own, and the
        /// latter calls SetSelfEnabled before this method's final call.
        /// </summary>
        private void SetVchState(ClientCommonLibrary.Common.VoucherState value)
        {
            switch (value)
            {
                // Resetting to None clears the signature flag, marks, red and sign states,
                // foreign-currency display and the grid's edit text.
                case ClientCommonLibrary.Common.VoucherState.None:
                    IsSign = false;
                    Mark = VoucherMark.None;

                    VchRedState = VoucherRedState.None;
                    VchSignState = VoucherSignState.None;
                    ReadOnly = false;
                    OutMoney = false;
                    GridEdit = string.Empty;
                    break;
                // A new voucher is switched to mode 5 and unlocked. GetNewVoucherNo runs with its
                // default argument, so its date-change branch is skipped regardless of VchCode.
                // VchCode is then set to 0 to mark the voucher as unsaved.
                case ClientCommonLibrary.Common.VoucherState.Add:
                    Mark = VoucherMark.None;
                    ModeNo = 5;
                    VchRedState = VoucherRedState.None;
                    VchSignState = VoucherSignState.None;
                    ReadOnly = false;
                    VoucherNo = GetNewVoucherNo();
                    VchCode = 0;
                    OutMoney = false;
                    break;
                case VoucherState.Reviewed:
                case VoucherState.Checked:
                    // Error and canceled marks are cleared on returning to an editable state, but
                    // red marks are kept.
                    if (Mark == VoucherMark.Error || Mark == VoucherMark.Canceled)
                        Mark = VoucherMark.None;
                    // A voucher signed at once stays read-only; any red state locks it again
                    // below. For example, a Checked voucher with VchRedState Reded ends up
                    // read-only with its Reded mark kept.
                    if (VchSignState != VoucherSignState.AtOnce)
                        ReadOnly = false;
                    if (VchRedState != VoucherRedState.None)
                    {
                        ReadOnly = true;
                        if (VchRedState == VoucherRedState.RedWord)
                            Mark = VoucherMark.RedWord;
                    }
                    break;
                case VoucherState.CheckedError:
                    // Reads voucher.VchSetErrorID, so the voucher object must already be loaded
                    // when this state is set.
                    CheckErrorer = voucher.VchSetErrorID;
                    Mark = VoucherMark.Error;
                    ReadOnly = false;
                    break;
                // These states only lock the grid and leave Mark unchanged.
                case VoucherState.CheckedOriginal:
                case VoucherState.ReviewedChecked:
                case VoucherState.ReviewedOriginal:
                    ReadOnly = true;
                    break;
                case VoucherState.Canceled:
                    Mark = VoucherMark.Canceled;
                    ReadOnly = true;
                    break;
            }
            // The menu captions follow the loaded voucher's IDs: an empty cancel ID offers "作废"
            // (void), otherwise "恢复" (restore). An empty error ID offers "标错", otherwise "取消标错".
            accountGrid.VoucherTypeSetFocus();
            Form.miCancellation.Text = string.IsNullOrEmpty(voucher.VchCancelID) ? "作废" : "恢复";
            Form.miCheckError.Text = string.IsNullOrEmpty(voucher.VchSetErrorID) ? "标错" : "取消标错";
            SetSelfEnabled();
        }

        /// <summary>
        /// 凭证状态
        /// </summary>
        public VoucherState VchState
        {
            get
            {
                return accountGrid.VoucherState;
            }
            set
            {
                // The grid is updated before SetVchState so that VchState reads inside
                // SetSelfEnabled already return the new value.
                accountGrid.VoucherState = value;
                SetVchState(value);
            }
        }

        /// <summary>
        /// 冲红状态
        /// </summary>
        public VoucherRedState VchRedState
        {
            get
            {
                return accountGrid.VchRedState;
            }
            set
            {
                accountGrid.VchRedState = value;
                // None clears only the red-related marks and leaves error and canceled marks
                // alone. RedWord also locks the grid; Reded does not change ReadOnly. This setter
                // does not refresh the buttons.
                switch (value)
                {
                    case VoucherRedState.None:
                        if (Mark == VoucherMark.Reded || Mark == VoucherMark.RedWord)
                            Mark = VoucherMark.None;
                        break;
                    case VoucherRedState.Reded:
                        Mark = VoucherMark.Reded;
                        break;
                    case VoucherRedState.RedWord:
                        Mark = VoucherMark.RedWord;
                        ReadOnly = true;
                        break;
                }
            }
        }

        /// <summary>
        /// 签字状态
        /// </summary>
        public VoucherSignState VchSignState
        {
            get
            {
                return accountGrid.VchSignState;
            }
            set
            {
                // AtOnce locks an unlocked grid. Waiting unlocks only a locked, Checked voucher
                // with no red state. Buttons are then recomputed for the new sign state.
                accountGrid.VchSignState = value;
                if (value == VoucherSignState.AtOnce && ReadOnly == false)
                    ReadOnly = true;
                else if (value == VoucherSignState.Waiting && VchState == VoucherState.Checked
                    && VchRedState == VoucherRedState.None && ReadOnly == true)
                    ReadOnly = false;
                SetSelfEnabled();
            }
        }

        /// <summary>
        /// 凭证标记
        /// </summary>
        public VoucherMark Mark
        {
            get
            {
                return accountGrid.VoucherMark;
            }
            set
            {
                accountGrid.VoucherMark = value;
            }
        }

        /// <summary>
        /// A value of 0 means unsaved; GetNewVoucherNo and the attachment button test for values
        /// above 0.
        /// </summary>
        private int _VchCode;
        /// <summary>
        /// 凭证序号
        /// </summary>
        public int VchCode
        {
            get { return _VchCode; }
            set { _VchCode = value; }
        }

        /// <summary>
        /// Stored only on this object and not passed to the grid, unlike CountType.
        /// </summary>
        private int _VchType;
        /// <summary>
        /// 凭证类别编号
        /// </summary>
        public int VchType
        {
            get { return _VchType; }
            set { _VchType = value; }
        }

        /// <summary>
        /// 凭证类别
        /// </summary>
        public VoucherType CountType
        {
            get
            {
                return accountGrid.VoucherType;
            }
            set
            {
                accountGrid.VoucherType = value;
            }
        }


        /// <summary>
        /// 只读模式
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return accountGrid.ReadOnly;
            }
            set
            {
                accountGrid.ReadOnly = value;
            }
        }

        /// <summary>
        /// SetSelfEnabled treats -1 as having no source bill to open.
        /// </summary>
        private int _InType;
        /// <summary>
        /// 来源类型：-1新增；等于VchOVoucherType表示来自原始凭证；
        /// 等于SysCode.CASH表示来自收款单；SysCode.BUY表示来自采购单；
        /// -2手工新增
        /// </summary>
        public int InType
        {
            get { return _InType; }
            set { _InType = value; }
        }

        /// <summary>
        /// 凭证日期
        /// </summary>
        public DateTime VoucherDate
        {
            get
            {
                return accountGrid.VoucherDate;
            }
            set
            {
                accountGrid.VoucherDate = value;
            }
        }

        /// <summary>
        /// 摘要
        /// </summary>
        public string Summary
        {
            get
            {
                return accountGrid.Text;
            }
            set
            {
                accountGrid.Text = value;
            }
        }

        /// <summary>
        /// 记账人
        /// </summary>
        public string Booker
        {
            get
            {
                return accountGrid.Booker;
            }
            set
            {
                accountGrid.Booker = value;
            }
        }

        /// <summary>
        /// 审核人
        /// </summary>
        public string Checker
        {
            get
            {
                return accountGrid.Checker;
            }
            set
            {
                accountGrid.Checker = value;
            }
        }

        /// <summary>
        /// 审核错误记录
        /// </summary>
        public string CheckErrorer
        {
            get
            {
                return accountGrid.CheckError;
            }
            set
            {
                accountGrid.CheckError = value;
            }
        }

        /// <summary>
        /// 复核人
        /// </summary>
        public string Master
        {
            get
            {
                return accountGrid.Master;
            }
            set
            {
                accountGrid.Master = value;
            }
        }

        /// <summary>
        /// 出纳
        /// </summary>
        public string Cashier
        {
            get
            {
                return accountGrid.Cashier;
            }
            set
            {
                accountGrid.Cashier = value;
                // Setting the cashier also refreshes its caption on the grid.
                SetCasherCaption();
            }
        }

        /// <summary>
        /// 制单人
        /// </summary>
        public string Maker
        {
            get
            {
                return accountGrid.Maker;
            }
            set
            {
                accountGrid.Maker = value;
            }
        }

        /// <summary>
        /// Reads and writes the grid's Docs value directly.
        /// </summary>
        public int Attach
        {
            get
            {
                return accountGrid.Docs;
            }
            set
            {
                accountGrid.Docs = value;
            }
        }

        /// <summary>
        /// 凭证编号
        /// </summary>
        public int VoucherNo
        {
            get
            {
                return accountGrid.VoucherNo;
            }
            set
            {
                accountGrid.VoucherNo = value;
            }
        }

        /// <summary>
        /// 原始凭证序号
        /// </summary>
        public int OriginVchCode
        {
            get
            {
                return accountGrid.OriginVchCode;
            }
            set
            {
                accountGrid.OriginVchCode = value;
            }
        }

        /// <summary>
        /// 是否有外币列显示
        /// </summary>
        public bool OutMoney
        {
            get
            {
                return accountGrid.IsForeign;
            }
            set
            {
                accountGrid.IsForeign = value;
                // The foreign-currency equalisation menu item is available only while foreign
                // columns are shown.
                Form.miForeignEqual.IsEnabled = value;
            }
        }

        bool isSign = false;
        /// <summary>
        /// 是否保存签章
        /// </summary>
        public bool IsSign
        {
            get { return isSign; }
            set { isSign = value; }
        }

        private bool _IsNewAdd = false;
        /// <summary>
        /// 是否是新增
        /// </summary>
        public bool IsNewAdd
        {
            get { return _IsNewAdd; }
            set { _IsNewAdd = value; }
        }

        private bool _IsViewOnly = false;
        /// <summary>
        /// 是否只读模式
        /// </summary>
        public bool IsViewOnly
        {
            get { return _IsViewOnly; }
            set { _IsViewOnly = value; }
        }

        /// <summary>
        /// Starts at 1 and is only stored here.
        /// </summary>
        private int _UsedType = 1;
        public int UsedType
        {
            get { return _UsedType; }
            set { _UsedType = value; }
        }

        /// <summary>
        /// 附表内容
        /// </summary>
        public string GridEdit
        {
            get
            {
                return accountGrid.EditText;
            }
            set
            {
                accountGrid.EditText = value;
            }
        }
        #endregion 通用

        #region 状态
        /// <summary>
        /// Turns record navigation, loading and query on or off together.
        /// </summary>
        private void SetViewButtons(bool value)
        {
            Form.miFirst.IsEnabled = value;
            Form.miPrior.IsEnabled = value;
            Form.btnPrior.MainBtnEnable = value;
            Form.miNext.IsEnabled = value;
            Form.btnNext.MainBtnEnable = value;
            Form.miLast.IsEnabled = value;
            Form.miLoadVoucher.IsEnabled = value;
            Form.miQuery.IsEnabled = value;
        }


        /// <summary>
        /// 是否能够查看 眼睛图标
        /// </summary>
        public bool CanView
        {
            get
            {
                return isCanView;
            }
            set
            {
                // The flag is stored before the navigation buttons are updated to match.
                isCanView = value;
                SetViewButtons(value);
            }
        }
        /// <summary>
        /// SetSelfEnabled reads this when deciding row insert and delete, so it must be set before
        /// the state that triggers that method.
        /// </summary>
        bool _gridRowEdit = false;
        /// <summary>
        /// 是否是固定表格行数
        /// </summary>
        public bool GridRowEdit
        {
            get { return _gridRowEdit; }
            set { _gridRowEdit = value; }
        }

        /// <summary>
        /// Read only when SetSelfEnabled runs outside a reload.
        /// </summary>
        bool _CanLoadVch = false;
        /// <summary>
        /// 查看源单据是否可用
        /// </summary>
        public bool CanLoadVch
        {
            get { return _CanLoadVch; }
            set { _CanLoadVch = value; }
        }

        /// <summary>
        /// 页面是否加载完毕
        /// </summary>
        public bool IsNotLoaded
        {
            // Read-only view of isNotLoad; no setter is provided here.
            get
            {
                return isNotLoad;
            }
        }
        #endregion 状态
        #endregion 设置状态相关属性
    }
}
