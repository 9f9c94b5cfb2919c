/*
 * Drives a multi-step wizard form. Initialize looks up the panels, step buttons, filter editors
 * and voucher grid by name, wires their events, fills the voucher-type list and shows step 0. The
 * next and previous buttons move currentStep, whose setter also finds the matching pnlN panel, and
 * every move re-applies panel and button visibility. Entering step 1 loads the current operator's
 * vouchers into the grid, where rows are coloured by check and posting state and can be opened one
 * at a time. OK on the last step asks the user to confirm, then passes an empty parameter object
 * to SaveRecordation, which subclasses override.
 */
using System;
using System.Collections;
using System.Windows.Media;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.FAManage.Common.Proxy;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using System.Collections.Generic;
using Carpa.Common;

namespace IndustryTradeClient.FAManage.BusinessManage
{
	public abstract partial class RecordationParentAction<TForm, TService> : FAManageAction<TForm, TService>
		where TForm : Form
		where TService : RecordationParentServiceProxy
	{
		protected FACommonServiceProxy commonService = new FACommonServiceProxy();

		protected const string TRUE_FLAG = "√";

		/// <summary>
		/// GetVoucherData uses each row's counttype as an index into this list to build the prefix
		/// of the displayed voucher number; index 0 gives an empty prefix.
		/// </summary>
		protected readonly IList VoucherShortName = new List<string> { "", "记", "收", "付", "转", "现收", "现付", "银收", "银付", "转" };
		protected readonly IList VoucherFullName = new List<string> { "", "1记账凭证", "2收款凭证", "2付款凭证", "2转账凭证", "3现金收款凭证", "3现金付款凭证", "3银行收款凭证", "3银行付款凭证", "3转账凭证" };

		protected VPanel pnl0;
		protected VPanel pnl1;
		protected VPanel pnl2;
		protected VPanel pnl3;

		protected Button btnCallVoucher;
		protected Button btnPreStep;
		protected Button btnNextStep;
		protected Button btnOK;

		protected DropDownEdit cmbVoucherType;
		protected DateEdit edtBeginDate;
		protected DateEdit edtEndDate;
		protected NumberEdit edtBeginNo;
		protected NumberEdit edtEndNo;

		protected CMXWGrid grdMain;

		protected Image imgLeft;

		protected string titleName;

		private IHashObject currDateRange;

		private int _currentStep;
		/// <summary>
		/// Setting the step also looks up the panel named pnl plus the step number, so currentPanel
		/// stays in sync with it; currentPanel is null until the first assignment.
		/// </summary>
		protected int currentStep
		{
			get
			{
				return _currentStep;
			}
			set
			{
				_currentStep = value;
				_pnlCurrent = Form.FindControl<VPanel>(string.Format("pnl{0}", _currentStep));
			}
		}

		private VPanel _pnlCurrent;
		protected VPanel currentPanel
		{
			get
			{
				return _pnlCurrent;
			}
		}

		public RecordationParentAction()
			: base()
		{
		}

		public RecordationParentAction(TForm form)
			: base(form)
		{
		}

		public override void Initialize()
		{
			base.Initialize();
			// Controls must be looked up before AddControlsEvents attaches handlers to them.
			FindCustomControls();
			AddControlsEvents();
			InitVoucherType();
			InitDateControls();
			// This must run before SetPanelsVisiblity, which makes currentPanel visible and would
			// otherwise find it unset.
			currentStep = 0;
			SetPanelsVisiblity();
			SetButtonsVisibility();
			SetImageUrl();
		}

		protected virtual void FindCustomControls()
		{
			pnl0 = Form.FindControl<VPanel>("pnl0");
			pnl1 = Form.FindControl<VPanel>("pnl1");
			pnl2 = Form.FindControl<VPanel>("pnl2");
			pnl3 = Form.FindControl<VPanel>("pnl3");

			btnCallVoucher = Form.FindControl<Button>("btnCallVoucher");
			btnPreStep = Form.FindControl<Button>("btnPreStep");
			btnNextStep = Form.FindControl<Button>("btnNextStep");
			btnOK = Form.FindControl<Button>("btnOK");

			cmbVoucherType = Form.FindControl<DropDownEdit>("cmbVoucherType");

			edtBeginDate = Form.FindControl<DateEdit>("edtBeginDate");
			edtEndDate = Form.FindControl<DateEdit>("edtEndDate");

			edtBeginNo = Form.FindControl<NumberEdit>("edtBeginNo");
			edtEndNo = Form.FindControl<NumberEdit>("edtEndNo");

			grdMain = Form.FindControl<CMXWGrid>("grdMain");

			imgLeft = Form.FindControl<Image>("imgLeft");
		}

		protected virtual void AddControlsEvents()
		{
			btnCallVoucher.Click += btnCallVoucher_Click;
			btnPreStep.Click += btnPreStep_Click;
			btnNextStep.Click += btnNextStep_Click;
			btnOK.Click += btnOK_Click;

			grdMain.RowRendering += grdMain_RowRendering;
			// Double-clicking a row goes through the same handler as the button, so both share its
			// selection and enabled checks.
			grdMain.RowDoubleClick += btnCallVoucher_Click;
		}

		protected virtual void btnCallVoucher_Click(object sender, EventArgs e)
		{
			if (grdMain.SelectedRowData == null) return;
			// The button's enabled state also serves as a guard. It is disabled while a voucher is
			// open and re-enabled by the close callback, so further clicks or double-clicks in the
			// meantime do nothing.
			if (!btnCallVoucher.IsEnabled) return;
			btnCallVoucher.IsEnabled = false;
			CommonFunc.LoadVoucher(grdMain.SelectedRowData.GetValue<int>("vchcode"), false, false, true, (voucherForm, closedArgs) => btnCallVoucher.IsEnabled = true);
		}

		protected virtual void btnPreStep_Click(object sender, EventArgs e)
		{
			currentStep--;
			SetPanelsVisiblity();
			SetButtonsVisibility();
		}

		protected virtual void btnNextStep_Click(object sender, EventArgs e)
		{
			// This runs before the step changes, so if it throws, currentStep stays where it was.
			CheckYearSettledBeforeNext();
			currentStep++;

			// The grid is filled only when Next arrives at step 1, so going back from 2 to 1 keeps
			// the loaded rows, while going 0 to 1 again reloads them. GetVoucherData returns null
			// when the service finds no vouchers.
			if (currentStep == 1) grdMain.DataSource = (IList)GetVoucherData();

			SetPanelsVisiblity();
			SetButtonsVisibility();
		}

		protected virtual void btnOK_Click(object sender, EventArgs e)
		{
			WriteData();
		}

		protected virtual void grdMain_RowRendering(object sender, DataGridRowRenderingEventArgs e)
		{
			// GetVoucherData sets these flags to either TRUE_FLAG or an empty string, so only
			// their presence matters.
			var hasCheck = !string.IsNullOrEmpty((e.RowData as HashObject).GetValue<string>("ischeck"));
			var hasAccount = !string.IsNullOrEmpty((e.RowData as HashObject).GetValue<string>("isaccount"));

			// Neither ischeck nor isaccount gives cyan, ischeck alone gives a light tint, both
			// give yellow, and isaccount alone gives white.
			if (!hasCheck && !hasAccount)
				e.BackColor = Colors.Cyan.ToString();
			else if (hasCheck && !hasAccount)
				e.BackColor = "#FFFFFFC4";
			else if (hasCheck && hasAccount)
				e.BackColor = Colors.Yellow.ToString();
			else
				e.BackColor = "#FFFFFFFF";
		}

		private void SetPanelsVisiblity()
		{
			pnl0.IsVisible = false;
			pnl1.IsVisible = false;
			pnl2.IsVisible = false;
			pnl3.IsVisible = false;

			currentPanel.IsVisible = true;
		}

		private void SetButtonsVisibility()
		{
			btnCallVoucher.IsVisible = (currentStep == 1);
			// Previous appears only above step 0 and Next only below step 2, so the base buttons
			// keep currentStep within 0–2. The voucher button belongs to step 1 and OK to step 2.
			btnPreStep.IsVisible = (currentStep > 0);
			btnNextStep.IsVisible = (currentStep < 2);
			btnOK.IsVisible = (currentStep == 2);
		}

		private void SetImageUrl()
		{
			imgLeft.Url = CommonFunc.GetSYSImageName("zt1副本.png", true);
		}


		private void InitVoucherType()
		{
			cmbVoucherType.Items.Clear();
			cmbVoucherType.Items.Add(new ListItem() { Text = "", Value = 0, IsSelected = true });

			// Service entries are appended after the blank item with value 0, and that blank item
			// is the default selection.
			Service.GetVoucherType((result) =>
			{
				foreach (HashObject item in result)
				{
					cmbVoucherType.Items.Add(new ListItem() { Text = item.GetValue<string>("vtname"), Value = item.GetValue<int>("vtid") });
				}
			});

			cmbVoucherType.SelectedIndex = 0;
		}

		private void edtBeginDate_Change(object sender, EventArgs e)
		{
			edtBeginDate.Value = edtBeginDate.Value == null ? currDateRange.GetValue<object>("StartDate") : edtBeginDate.Value;
		}

		private void edtEndDate_Change(object sender, EventArgs e)
		{
			edtEndDate.Value = edtEndDate.Value == null ? currDateRange.GetValue<object>("EndDate") : edtEndDate.Value;
		}

		protected IHashObjectList GetVoucherData()
		{
			IList tmpdata = Service.GetVoucherData(GlobalStaticParams.CurrOperatorName);

			if (tmpdata.Count == 0) return null;

			var result = new HashObjectList();

			foreach (HashObject item in tmpdata)
			{
				// Example: counttype 2 and voucherno 15 give the short name at index 2 followed by
				// _15. A missing counttype falls back to index 0, the empty prefix, which gives
				// _15.
				item["voucherno"] = string.Format("{0}_{1}", VoucherShortName[item.GetValue<int>("counttype", 0)], item.GetValue<int>("voucherno"));
				// Any non-empty checke or accounte value becomes TRUE_FLAG, and
				// grdMain_RowRendering tests only whether it is present.
				item["ischeck"] = string.IsNullOrEmpty(item.GetValue<string>("checke")) ? "" : TRUE_FLAG;
				item["isaccount"] = string.IsNullOrEmpty(item.GetValue<string>("accounte")) ? "" : TRUE_FLAG;
				result.Add(item);
			}
			return result;
		}

		protected void WriteData()
		{
			// This runs before the confirmation, so an exception thrown here stops the save. The
			// base version does nothing.
			CheckBeforeWriteData();

			IHashObject iniParams = new HashObject();

			// titleName fills all three {0} slots of the warning. SaveRecordation runs only if the
			// user confirms.
			Galbenia.Windows.Common.MessageBox.ConfirmOk(string.Format("{0}过程是不可逆的，我们建议您在{0}之前首先进行数据备份。" + Environment.NewLine + "如果您确定要开始{0}，请按“确定”键。", titleName), () =>
			{

				// The base class puts nothing into this parameter object before passing it on.
				SaveRecordation(iniParams); 
			});
		}

		/// <summary>
		/// Empty by default, so the actual write is left to the derived action.
		/// </summary>
		protected virtual void SaveRecordation(IHashObject saveParams)
		{
		}

        protected virtual void CheckBeforeWriteData() { }        
    }
}
