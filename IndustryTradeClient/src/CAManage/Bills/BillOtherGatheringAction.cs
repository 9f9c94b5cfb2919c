/*
 * Drives the entry form for one bill type: it loads the form layout, binds header editors and the
 * detail grid, and turns the bill's state and the user's permissions into which buttons and menus
 * are enabled. Initialize runs the base setup and then settles how the bill was opened. Opening a
 * saved bill goes through LoadBillData. Saving goes through DisposeBillData, which adds a footer
 * row built from the header account and total, and then through FormatBillXml. Copying uses
 * PackageCopyData and LoadCopyData, which must keep the same keys. Grid edits are gated by
 * ColumnCanModify, and rows are recalculated through CalcOneRow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

using Carpa.Collections;


using IndustryTradeServer.CAManage.Bills;
using IndustryTradeServer.CAManage.Bills.Proxy;

using ClientCommonLibrary.Common;

using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml;
using CommonClient.Bills.BillsXml.CAManage;
using IndustryTradeClient.CAManage.Bills.BillSelector;
using System.Collections;

namespace IndustryTradeClient.CAManage.Bills
{
	/// <summary>
	/// 其他收款单
	/// </summary>
	public class BillOtherGatheringAction : BillParentAction<BillOtherGatheringForm, BillOtherGatheringServiceProxy> , 
		ColumnSelectorPageParams, BillFillFuncs
	{
		/// <summary>
		/// Wraps an already created form; the parameterless constructor below leaves the base class
		/// to obtain one, for example through CreateForm.
		/// </summary>
		public BillOtherGatheringAction(BillOtherGatheringForm form) : base(form)  { }

		#region ISideLoader
		/// <summary>
		/// 页面载入
		/// </summary>
		public BillOtherGatheringAction() : base() { }

		/// <summary>
		/// 页面载入
		/// </summary>
		/// <returns></returns>
		protected override BillOtherGatheringForm CreateForm()
		{
			// The form's layout comes from this gaml resource path, so renaming controls in the
			// layout breaks the Form.* references throughout this class.
			return GamlReader.LoadForm<BillOtherGatheringForm>("CAManage/Bills/BillOtherGathering.gaml");
		}
		#endregion

		#region 窗口相关

		public override void Initialize()
		{
			// The bill type is assigned before anything else so that every later step here,
			// including the title lookup below, sees it; DoFormLoading assigns the same value.
			FBills.vchtype = 93;

			//界面table初始化
			base.Initialize();
			Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
			Form.LbTitle.Text = Form.Title;
			Form.LbTitle.Tag = TLabelWordColor.Color2;
			BillModifyState = TBillModifyState.Init;
			// The header total editor accepts values from minus to plus one hundred million.
			Form.edtAccountTotal.MaxValue = 100000000;
			Form.edtAccountTotal.MinValue = -100000000;
			// The header account selector opens in CMSTUseBill mode, while the grid selectors
			// built in SelectorPageParams use CMSTManage.
			Form.edtAccount.SelectorPageParams["Mode"] = TCMSubjectType.CMSTUseBill;

			// 判断处理要复制单据启动
			CreateBillCopyMenu(Form.pmCopyBill);

			// 创建接口公共功能菜单
			CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);

			// 判断单据启动类型（复制、打开、新建）进行处理
			ProcessBillOpenType();

			// 设置表头自动复制的数据
			AutoCopySelf();
		}

		protected override void ClearBillData()
		{
			base.ClearBillData();
		}

		#endregion 窗口控件

		#region SetForm

		// 设置窗体内使用的类，实现动态调用
		protected override void SetBillClass()
		{
			base.SetBillClass();

			FBillXml = new BillOtherGatheringXml(FBills.vchtype);
			FBillChecker = new BillCheck.BillOtherGatheringChecker(FBills, Form);
		}

		protected override void SetControlRelation()
		{
			base.SetControlRelation();

			billNumberEdit = Form.edtBillNumber;   //单据编号
			billDateEdit = Form.edtBillDate;          //单据日期
			imageAudit = Form.imgAudit;          //审核图章
			imageBillMark = Form.imgBillMark;          //批注图章
			lbAuditor = Form.lbAuditor;          //审核人标签
			lbPrintCount = Form.lbPrintCount;          //是否打印标签
			ckShowPopTip = Form.ckbShowPopTip;          //是否显示审核完成后的弹出显示框
		}

		protected override void SetButtonEnable()
		{
			base.SetButtonEnable();
			// Saving is allowed for a new bill, or for a bill being modified whose state is
			// BillOnLine, AuditStoping or Auditing. The double negation reduces to that set; for
			// example, Modify with state Audited gives false.
			Form.btnSave.MainBtnEnable =
				BillModifyState == TBillModifyState.New ||
				(BillModifyState == TBillModifyState.Modify && 
					(!(BillState != TBillState.BillOnLine && BillState != TBillState.AuditStoping) || BillState == TBillState.Auditing));		//保存和另存功能可用的情况

			Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
			Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.Modify || BillModifyState == TBillModifyState.New;
			
			// Copying needs a finished or in-process state, view mode and the CopyBill permission;
			// a new or online bill cannot be copied.
			Form.btnCopyBill.IsEnabled =
					(BillState.In(TBillState.Auditing, TBillState.AuditStoping, TBillState.Modified, TBillState.ByWay, TBillState.Audited)
					&& BillModifyState == TBillModifyState.View
					&& PowerDetail.Detail[FuncDetailPowers.CopyBill]);

			// The auditing workflow changes which states allow drafts and modification, so each
			// branch computes these flags with its own rules.
			if (BillUseAuditing)
			{
				Form.meSaveToDraft.IsEnabled =	//保存到待办功能可用的情况
							!(!Form.meSaveBill.IsEnabled && BillState != TBillState.BillOnLine && BillState != TBillState.Auditing && BillState != TBillState.Modified)
							||
							BillState == TBillState.AuditStoping;

				// Modification is narrowed in three steps: a state with its matching permission,
				// then no edit in progress, no end state and not the last year, then only
				// AuditStoping or BillOnLine in view mode.
				Form.btnModify.IsEnabled = (BillState == TBillState.AuditStoping && PowerDetail.Detail[FuncDetailPowers.MainBookModifyForNotCurDate]) || (BillState == TBillState.BillOnLine && PowerDetail.Detail[FuncDetailPowers.MainBookModify]);
				Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
				Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.AuditStoping || BillState == TBillState.BillOnLine) && BillModifyState == TBillModifyState.View;
				// An Auditing bill is already excluded by the previous line, so this extra
				// end-of-period check has no effect in this branch.
				if (BillState == TBillState.Auditing)
				    Form.btnModify.IsEnabled &= !isEndPeriod;
			}
			else
			{
				// Without auditing this reduces to: saving is enabled and the state is not
				// Modified, or the state is BillOnLine or Auditing.
				Form.meSaveToDraft.IsEnabled =	//保存到待办功能可用的情况
							!((!Form.meSaveBill.IsEnabled || BillState == TBillState.Modified) && BillState != TBillState.BillOnLine)
							||
							BillState == TBillState.Auditing;

				// Without auditing, both AuditStoping and Auditing accept the not-current-date
				// permission; the last step below then keeps only Auditing or BillOnLine.
				Form.btnModify.IsEnabled = ((BillState == TBillState.AuditStoping || BillState == TBillState.Auditing) && PowerDetail.Detail[FuncDetailPowers.MainBookModifyForNotCurDate]) || (BillState == TBillState.BillOnLine && PowerDetail.Detail[FuncDetailPowers.MainBookModify]);
				Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled &&
					(PowerDetail.Detail[FuncDetailPowers.MainBookModifyForNotCurDate] || PowerDetail.Detail[FuncDetailPowers.MainBookModify]) && !FBills.isEndState;
				// 只能修改当前状态是暂存和草稿,并且不是修改状态
				Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.Auditing || BillState == TBillState.BillOnLine) && BillModifyState == TBillModifyState.View;
				// An Auditing bill cannot be modified once the period has ended.
				if (BillState == TBillState.Auditing)
					Form.btnModify.IsEnabled &= !isEndPeriod;
			}

			// The Save permission is applied last, so it overrides every state-based result above.
			Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.Save];
			Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
			// Deleting needs no edit in progress (Cancel disabled), a stored state and the Cancel
			// permission.
			Form.btnDelete.IsEnabled = (!Form.btnCancel.IsEnabled) && (BillState == TBillState.AuditStoping || BillState == TBillState.BillOnLine || BillState == TBillState.Modified || BillState == TBillState.Auditing || BillState == TBillState.Audited) && PowerDetail.Detail[FuncDetailPowers.Cancel];

			Form.btnPrint.IsVisible = PowerDetail.Detail[FuncDetailPowers.Print];
			Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.Print] && BillModifyState != TBillModifyState.Init && BillModifyState != TBillModifyState.Undo && PowerDetail.Detail[FuncDetailPowers.Print];
			// The voucher view is offered only in view mode for states from Auditing onward,
			// together with the QueryVoucher permission.
			Form.meViewVoucher.IsEnabled = 
					PowerDetail.Detail[FuncDetailPowers.QueryVoucher] &&
						BillModifyState == TBillModifyState.View &&
						(BillState == TBillState.Auditing || 
						 BillState == TBillState.Posted || 
						 BillState == TBillState.Settled ||
						 BillState == TBillState.Finished || 
						 BillState == TBillState.Closed);

			if (BillUseAuditing)
			{
				// The audit button itself stays enabled; its main action and the menu entries are
				// gated separately below.
				Form.btnAuditing.IsVisible = true;
				Form.btnAuditing.IsEnabled = true;

				// Auditing applies to bills waiting for audit or modified, and never to an
				// end-state bill.
				Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.View &&
												(BillState == TBillState.AuditStoping ||
												 BillState == TBillState.Modified)
					&& !FBills.isEndState;
				Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;

				Form.meUnAuditBill.IsEnabled =
					BillModifyState == TBillModifyState.View && (BillState == TBillState.Auditing || BillState == TBillState.Modified) && !FBills.isEndState;

				// Re-auditing covers the union of the audit and un-audit states.
				Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.View &&
											(BillState == TBillState.AuditStoping || 
											BillState == TBillState.Auditing ||
											BillState == TBillState.Modified) && !FBills.isEndState;
			}
			else
			{
				Form.btnAuditing.IsVisible = false;
			}
            
			// These final gates run after both branches: bills from last year cannot be modified
			// or audited, and rejected bills cannot be audited or unaudited.
			Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
			Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
			Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
			Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
		}

		protected override void IniSetControl()
		{
			base.IniSetControl();
			userDefinedBlock = Form.blkUserDefined;
			// Links each header property in FBills.BillTitles to its editor; SetBillTitle reads
			// displayName back from the same entries for the sixteen user-defined labels.
			FBills.BillTitles[TBillTitleProperty.BillDate].Controls = Form.edtBillDate;
			FBills.BillTitles[TBillTitleProperty.BillNumber].Controls = Form.edtBillNumber;

			FBills.BillTitles[TBillTitleProperty.BType].Controls = Form.edtBType;
			FBills.BillTitles[TBillTitleProperty.DType].Controls = Form.edtDType;
			FBills.BillTitles[TBillTitleProperty.EType].Controls = Form.edtEType;

			FBills.BillTitles[TBillTitleProperty.Summary].Controls = Form.edtSummary;
			FBills.BillTitles[TBillTitleProperty.AType].Controls = Form.edtAccount;
			FBills.BillTitles[TBillTitleProperty.Total].Controls = Form.edtAccountTotal;

			FBills.BillTitles[TBillTitleProperty.UserDefined01].Controls = Form.edtUserDefined01;
			FBills.BillTitles[TBillTitleProperty.UserDefined02].Controls = Form.edtUserDefined02;
			FBills.BillTitles[TBillTitleProperty.UserDefined03].Controls = Form.edtUserDefined03;
			FBills.BillTitles[TBillTitleProperty.UserDefined04].Controls = Form.edtUserDefined04;
			FBills.BillTitles[TBillTitleProperty.UserDefined05].Controls = Form.edtUserDefined05;
			FBills.BillTitles[TBillTitleProperty.UserDefined06].Controls = Form.edtUserDefined06;
			FBills.BillTitles[TBillTitleProperty.UserDefined07].Controls = Form.edtUserDefined07;
			FBills.BillTitles[TBillTitleProperty.UserDefined08].Controls = Form.edtUserDefined08;
			FBills.BillTitles[TBillTitleProperty.UserDefined09].Controls = Form.edtUserDefined09;
			FBills.BillTitles[TBillTitleProperty.UserDefined10].Controls = Form.edtUserDefined10;
			FBills.BillTitles[TBillTitleProperty.UserDefined11].Controls = Form.edtUserDefined11;
			FBills.BillTitles[TBillTitleProperty.UserDefined12].Controls = Form.edtUserDefined12;
			FBills.BillTitles[TBillTitleProperty.UserDefined13].Controls = Form.edtUserDefined13;
			FBills.BillTitles[TBillTitleProperty.UserDefined14].Controls = Form.edtUserDefined14;
			FBills.BillTitles[TBillTitleProperty.UserDefined15].Controls = Form.edtUserDefined15;
			FBills.BillTitles[TBillTitleProperty.UserDefined16].Controls = Form.edtUserDefined16;
		}

		/// <summary>
		/// 设置图标按钮关系
		/// </summary>
		protected override void SetImageButton()
		{
			// The top image buttons go into the user-defined panel when one exists; otherwise they
			// go into the fixed panel hbImgBtn1.
			base.SetImageButton();

			// 用户自定义栏目前添加按钮
			if (userDefinedPanel != null)
				userDefinedPanel.Items.Add(topImageBtnPanel);
			else
				Form.hbImgBtn1.Items.Add(topImageBtnPanel);
		}
		#endregion


		#region private Func

		/// <summary>
		/// 设置表头栏目属性
		/// </summary>
		protected override void SetBillTitle()
		{
			base.SetBillTitle();

			// The labels of the user-defined fields come from the configured display names, so
			// they must be set after BillTitles is filled.
			Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.UserDefined01].displayName;
			Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.UserDefined02].displayName;
			Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.UserDefined03].displayName;
			Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.UserDefined04].displayName;
			Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.UserDefined05].displayName;
			Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.UserDefined06].displayName;
			Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.UserDefined07].displayName;
			Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.UserDefined08].displayName;
			Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.UserDefined09].displayName;
			Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.UserDefined10].displayName;
			Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.UserDefined11].displayName;
			Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.UserDefined12].displayName;
			Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.UserDefined13].displayName;
			Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.UserDefined14].displayName;
			Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.UserDefined15].displayName;
			Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.UserDefined16].displayName;
		}

		/// <summary>
		/// Builds the grid's context menu without calling the base. Each item carries a
		/// TBillPopupItem tag, which DoMainGridPopopMenuLoaded uses to find and enable it.
		/// </summary>
		protected override void DoMainGridPopopMenuLoading(Object sender, XWGridPopopMenuEventArgs e)
		{
			MenuItem item;

			item = new MenuItem()
			{
				Text = "前插一行",
				Tag = TBillPopupItem.AddOneRowUp,
				BeginGroup = true
			};
			item.Click += new EventHandler(DoAddOneRowUp);
			e.PopupMenu.Items.Add(item);

			item = new MenuItem()
			{
				Text = "后插一行",
				Tag = TBillPopupItem.AddOneRowDown
			};
			item.Click += new EventHandler(DoAddOneRowDown);
			e.PopupMenu.Items.Add(item);

			item = new MenuItem()
			{
				Text = "删除一行",
				Tag = TBillPopupItem.DeleteOneRow
			};
			item.Click += new EventHandler(DoDeleteOneRow);
			e.PopupMenu.Items.Add(item);

			item = new MenuItem()
			{
				Text = "整列填充",
				BeginGroup = true,
				Tag = TBillPopupItem.FillAllRow
			};
			item.Click += new EventHandler(DoFillAllRow);
			e.PopupMenu.Items.Add(item);

			item = new MenuItem()
			{
				Text = "空白填充",
				Tag = TBillPopupItem.FillEmptyRow
			};
			item.Click += new EventHandler(DoFillEmptyRow);
			e.PopupMenu.Items.Add(item);
            
			item = new MenuItem()
			{
				Text = "整列清空",
				Tag = TBillPopupItem.ClearAllRow
			};
			item.Click += new EventHandler(DoClearAllRow);
			e.PopupMenu.Items.Add(item);
		}

		protected override void DoMainGridPopopMenuLoaded(Object sender, XWGridPopopMenuEventArgs e)
		{
			// Runs each time the menu opens. Items without a TBillPopupItem tag are left as they
			// are, and the first four tags need no change.
			base.DoMainGridPopopMenuLoaded(sender, e);

			foreach (MenuItem item in e.PopupMenu.Items)
			{
				if ((item.Tag != null) && (item.Tag is TBillPopupItem))
				{
					switch ((TBillPopupItem)item.Tag)
					{
						case TBillPopupItem.OnlyRead:
							break;
						case TBillPopupItem.FillData:
							break;
						case TBillPopupItem.ClearData:
							break;
						case TBillPopupItem.OnlyDefault:
							break;
						case TBillPopupItem.AddOneRowUp:
						case TBillPopupItem.AddOneRowDown:
						case TBillPopupItem.DeleteOneRow:
							// Row insert and delete work in any mode except View.
							item.IsEnabled = !(BillModifyState == TBillModifyState.View);
							break;
						case TBillPopupItem.FillAllRow:
						case TBillPopupItem.FillEmptyRow:
						case TBillPopupItem.ClearAllRow:
							item.IsVisible = true;
							item.IsEnabled = true;

							// Column fill and clear are hidden as well as disabled when the
							// focused column is read-only, basic or hidden from filling, or when
							// the bill is only being viewed.
							if (Form.MainGrid.FocusedColumn.IsReadOnly ||
								BillModifyState == TBillModifyState.View ||
								BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) ||
								BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
							{
								item.IsVisible = false;
								item.IsEnabled = false;
							}
							break;
					}
				}
			}
		}

		#endregion //private Func

		#region Bill Process

		protected override void LoadBillData(IHashObject billData)
		{
			base.LoadBillData(billData);
			// The bill header is the first row of ndxData; an empty list throws here.
			HashObject billNdx = (HashObject)billData.GetValue<IList>("ndxData")[0];
           
			Form.edtBillDate.Text = billNdx.GetValue<string>("date");
			Form.edtBillNumber.Text = billNdx.GetValue<string>("number");

			// An id is kept only when its full name is present, so a stale id whose record has no
			// name loads as blank. For the department editor the id comes from projectid.
			Form.edtBType.Value = string.IsNullOrEmpty(billNdx.GetValue<string>("bfullname")) ? "" : billNdx.GetValue<string>("btypeid");
			Form.edtBType.Text = billNdx.GetValue<string>("bfullname");
			Form.edtEType.Value = string.IsNullOrEmpty(billNdx.GetValue<string>("efullname")) ? "" : billNdx.GetValue<string>("etypeid");
			Form.edtEType.Text = billNdx.GetValue<string>("efullname");
			Form.edtDType.Value = string.IsNullOrEmpty(billNdx.GetValue<string>("dfullname")) ? "" : billNdx.GetValue<string>("projectid");
			Form.edtDType.Text = billNdx.GetValue<string>("dfullname");
			Form.edtSummary.Text = billNdx.GetValue<string>("summary");

			LoadUserDefineData(billNdx);
			
			FBills.inputno = billNdx.GetValue<string>("inputno");

			// The date, number, inputter and timestamp are stored here; FormatBillXml sends this
			// timestamp back when the bill is saved.
			BillOldBillInfo.obDate = billNdx.GetValue<string>("date");
			BillOldBillInfo.obNumber = billNdx.GetValue<string>("number");
			BillOldBillInfo.obInputName = billNdx.GetValue<string>("inputname");
			BillOldBillInfo.obTimeStamp = billNdx.GetValue<int>("timestamp");
			AuditLeveal = billNdx.GetValue<int>("auditleveal");
			// The draft value sets the bill state, which SetButtonEnable and DisposeBillData
			// depend on.
			ReSetBillState(billNdx.GetValue<int>("draft"));
			IList billDetailsList = billData.GetValue<IList>("details");
			Form.MainGrid.Refresh(billDetailsList);
			IList billFootData = billData.GetValue<IList>("detailsfoot");
			// Only the first footer row is read; it holds the header account and its total.
			if (billFootData != null && billFootData.Count > 0)
			{
				Form.edtAccount.Value = ((HashObject)billFootData[0]).GetValue<string>("atypeid");
				Form.edtAccount.Text = ((HashObject)billFootData[0]).GetValue<string>("afullname");
				Form.edtAccountTotal.Text = ((HashObject)billFootData[0]).GetValue<string>("total");
			}

			// The total is recomputed from the grid, which replaces the footer total loaded just
			// above.
			DoSummaryChanged(null, null);
			AfterLoadBill(billNdx.GetValue<int>("draft"));
		}

		protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
		{
			base.FormatBillXml(FBillProcessType, ABillData);

			FBillXml.BillState = BillState;
			// An online bill is sent with timestamp 0; any other state returns the timestamp read
			// in LoadBillData.
			if (BillState != TBillState.BillOnLine)
				FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
			else
				FBillXml.TimeStamp = 0;
			FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
		}

		protected override BillData DisposeBillData(BillData billData)
		{
			BillData billDataSave = base.DisposeBillData(billData);

			// The period is the month of the bill date; for example, a date of 15 March gives
			// period 3.
			billDataSave.period = billDataSave.billdate.Month;
			// The original input number is kept only for bills that already exist, not for bills
			// from file, new bills or online bills.
			if (BillState != TBillState.FromFile && BillState != TBillState.New && BillState != TBillState.BillOnLine)
				billDataSave.inputno = FBills.inputno;
			billDataSave.total = SumTotal;
			billDataSave.attach = 1;

			// Every detail row takes the header unit id and usedtype 1; an online bill also resets
			// its row order to 0.
			foreach (BillDetail detail in billData.Details)
			{
				detail.btypeid = billDataSave.btypeid;
				detail.usedtype = 1;
				detail.groupId = 0;
				if (BillState == TBillState.BillOnLine)
					detail.dlyorder = 0;
			}
			// 向明细集合插入表尾数据
			BillDetail billdetailFoot = new BillDetail();
			billdetailFoot.atypeid = Form.edtAccount.Value.ToString();
			billdetailFoot.btypeid = Form.edtBType.Value.ToString();
			billdetailFoot.projectid = Form.edtDType.Value.ToString();
			billdetailFoot.mtypeid = Form.edtMType.Value.ToString();
			billdetailFoot.total = Func.ToTotal(Form.edtAccountTotal.Text);
			billdetailFoot.usedtype = 2;
			billdetailFoot.dlyorder = 0;
			billdetailFoot.groupId = 0;
			billDataSave.Details.Add(billdetailFoot);
			return billDataSave;
		}
		#endregion

		#region Grid

		#region select
		public override void DoMainGridSelectorColumnInit(Object sender, SelectorInitEventArgs e)
		{
			// A new selector is built for each column init, bound to the owning grid and to the
			// current bill.
			BillOtherGatheringGridSelector selector = new BillOtherGatheringGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills);
			selector.DoPtypColumnSelected(sender);
		}

		public override void DoMainGridColumnButtonClick(Object sender, SelectorButtonClickEventArgs e)
		{
			IHashObject rowData = ((XWGrid)Form.MainGrid).SelectedRowData;
			SelectorColumn column = sender as SelectorColumn;

			// Product columns search expanded leaf nodes when the row has no product yet, and only
			// search nodes when it has one. Both cases then add the enabled-only and bill-type
			// filters.
			if (column.DataField == "pusercode" || column.DataField == "pfullname")
			{
				if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
					column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Spread, BaseSelectOption.SearchNode, BaseSelectOption.OnlyLast };
				else
					column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.SearchNode };
				((List<BaseSelectOption>)column.SelectorPageParams["SelectOption"]).Add(BaseSelectOption.OnlyEnabled);
				((List<BaseSelectOption>)column.SelectorPageParams["SelectOption"]).Add(BaseSelectOption.VchtypeFilter);
			}
			else
			{
				column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.SearchNode };
			}

			column.SelectorPageParams["vchtype"] = FBills.vchtype;
			column.SelectorPageParams["billDate"] = billDateEdit.Text;
			column.SelectorPageParams["btypeid"] = Form.edtBType.Value;
			// The typed text is passed as a filter only when the user changed it; otherwise an
			// empty filter is sent.
			column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";

		}

		public override void DoCellBeginEdit(Object sender, DataGridCellBeginEditEventArgs e)
		{
			base.DoCellBeginEdit(sender, e);

			XWGrid grid = (XWGrid)sender;
			String fieldName = e.Column.DataField;
			IHashObject rowData = (IHashObject)e.RowData;
			// Cancelling here blocks the cell editor before it opens; the rules are in
			// ColumnCanModify.
			if (!ColumnCanModify(e.Column, e.RowIndex, rowData))
			{
				e.Cancel = true;
			}
		}

		public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
		{
			if (!base.ColumnCanModify(column, rowIndex, data))
				return false;

			// The account columns can always be edited, provided the base allows it. Any other
			// column needs an atypeid in the row, so on a blank row only the account can be chosen
			// first.
			switch (column.DataField)
			{
				case "ausercode":
				case "afullname":
					break;
				default:
					if (data == null || string.IsNullOrEmpty(data.GetValue<string>("atypeid")))
					{
						return false;
					}
					break;

			}
			return true;
		}

		public override void DoSelectionColumnChange(Object sender, ColumnChangeEventArgs e)
		{
			base.DoSelectionColumnChange(sender, e);
			// The isSelector flag skips exactly one change event and is cleared here, so the
			// following change is processed normally.
			if (isSelector)
			{
				isSelector = false;
				return;
			}
			SelectorColumn column = sender as SelectorColumn;
			XWGrid grid = column.OwningGrid as XWGrid;
			IHashObject rowdata;
			switch (column.DataField)
			{
				case "ausercode":
				case "afullname":
					// When the chosen account checks currency, the row takes the header currency;
					// otherwise the row's currency is cleared.
					if (grid.SelectedRowData.GetValue<bool>("acheckmtype", false))
					{
						grid.SelectedRowData["mtypeid"] = Form.edtMType.Value;
						grid.SelectedRowData["mfullname"] = Form.edtMType.Text;
					}
					else
					{
						grid.SelectedRowData["mtypeid"] = "";
						grid.SelectedRowData["mfullname"] = "";
					}

					if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("atypeid")))
					{
						// An account that was set, followed by a cleared account cell, passes null
						// to ModifySelectedRowData.
						if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
							grid.ModifySelectedRowData(null);
					}
					break;
				case "musercode":
				case "mfullname":
					if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("mtypeid")))
					{
						// Clearing a currency cell on a row that had a currency blanks all five
						// currency fields together and writes the row back.
						if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
						{
							rowdata = grid.SelectedRowData;
							rowdata["mtypeid"] = "";
							rowdata["musercode"] = "";
							rowdata["mfullname"] = "";
							rowdata["mnamepy"] = "";
							rowdata["mcomment"] = "";
							grid.ModifySelectedRowData(rowdata);
						}
					}
					break;
			}
		}

		public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
		{
			IHashObject rowData = ((XWGrid)Form.MainGrid).SelectedRowData;
			// The column's own parameters are reused when present, so the values set here stay on
			// that column for later calls.
			IHashObject pageParams = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();

			if (column.DataField == "pusercode" || column.DataField == "pfullname")
			{
				if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
					pageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Spread, BaseSelectOption.SearchNode, BaseSelectOption.OnlyLast };
				else
					pageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.SearchNode };
				((List<BaseSelectOption>)pageParams["SelectOption"]).Add(BaseSelectOption.OnlyEnabled);
				((List<BaseSelectOption>)pageParams["SelectOption"]).Add(BaseSelectOption.VchtypeFilter);
			}
			else
			{
				pageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.SearchNode };
			}

			pageParams["vchtype"] = FBills.vchtype;
			pageParams["btypeid"] = Form.edtBType.Value;
			pageParams["filterStr"] = edit.IsTextChanged ? edit.Text : "";
			// The bill date is not added here, unlike in DoMainGridColumnButtonClick.
			pageParams["Mode"] = TCMSubjectType.CMSTManage;
			return pageParams;
		}

		#endregion //select

		internal void DoSummaryChanged(object sender, EventArgs e)
		{
			// The header total is display text that is always overwritten from SumTotal; it is
			// called with null arguments after loading.
			Form.edtAccountTotal.Text = SumTotal.ToString();
		}

		public override void DoFormLoading(Object sender, EventArgs e)
		{
			FBills.vchtype = 93;
			// The bill type and main grid are assigned before the base handler runs.
			billMainGrid = Form.MainGrid;

			base.DoFormLoading(sender, e);
		}

		public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
		{
			IHashObject data = grid.GetRowData(nRow);

			// A row counts as empty when it is missing or has a blank subject id field.
			return (data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.subjectID].szDataBaseName)));
		}

		public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
		{
			// Bill types listed in AllNoCalcVchTypes use the calculator that does not compute
			// amounts; every other type uses the full calculator.
			if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
				BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
			else
				BillCalc.CalcBillRow(nRow, column, e, oldData);
		}

		protected override void LoadCopyData(IHashObject param)
		{
			base.LoadCopyData(param);
			IList srcBills = param.GetValue<IList>("details");
			// Without detail rows the copy is abandoned entirely, and the header is not filled
			// either.
			if (srcBills == null || srcBills.Count == 0) return;

			// These keys match those written by PackageCopyData, including dtypeid and atotal,
			// which differ from the keys LoadBillData reads.
			IHashObject srcBillNdx = param.GetValue<IHashObject>("ndx");
			Form.edtEType.Value = srcBillNdx.GetValue<string>("etypeid");
			Form.edtEType.Text = srcBillNdx.GetValue<string>("efullname");
			Form.edtDType.Value = srcBillNdx.GetValue<string>("dtypeid");
			Form.edtDType.Text = srcBillNdx.GetValue<string>("dfullname");
			Form.edtBType.Value = srcBillNdx.GetValue<string>("btypeid");
			Form.edtBType.Text = srcBillNdx.GetValue<string>("bfullname");
			Form.edtSummary.Text = srcBillNdx.GetValue<string>("summary");
			Form.edtAccount.Value = srcBillNdx.GetValue<string>("atypeid");
			Form.edtAccount.Text = srcBillNdx.GetValue<string>("afullname");
			Form.edtAccountTotal.Text = srcBillNdx.GetValue<string>("atotal");

			LoadUserDefineData(srcBillNdx);

			// After Clear, existing rows are overwritten except the last one, and any further rows
			// are appended. For three source rows and a RowCount of 1, all three are appended.
			int rowIndex = -1;
			Form.MainGrid.Clear();
			foreach (IHashObject data in srcBills)
			{
				// The discard-tax flag of every copied row is reset to 0.
				data[FBills.BillMainFields[TBillColumnNumField.discardTax].szDataBaseName] = 0;
				rowIndex++;
				if (rowIndex < Form.MainGrid.RowCount - 1)
				{
					Form.MainGrid.ModifyRowData(rowIndex, data, true);
				}
				else
				{
					Form.MainGrid.AppendRowData(data);
				}
			}

			// Serial numbers are restored only when the copy package includes them.
			if (param.ContainsKey("serialno"))
				FBillSerialNo = param.GetValue<Dictionary<string, List<TBillSerialNo>>>("serialno");
		}

		protected override IHashObject PackageCopyData(int vchtype)
		{
			IHashObject data = base.PackageCopyData(vchtype);

			IHashObject bill = new HashObject();
			bill["date"] = billDateEdit.Text;
			bill["summary"] = Form.edtSummary.Text;
			bill["btypeid"] = Form.edtBType.Value;
			bill["bfullname"] = Form.edtBType.Text;
			bill["etypeid"] = Form.edtEType.Value;
			bill["efullname"] = Form.edtEType.Text;
			bill["dtypeid"] = Form.edtDType.Value;
			bill["dfullname"] = Form.edtDType.Text;
			bill["atypeid"] = Form.edtAccount.Value;
			bill["afullname"] = Form.edtAccount.Text;
			bill["atotal"] = Form.edtAccountTotal.Text;
			bill["userdefined01"] = Form.edtUserDefined01.Text;
			bill["userdefined02"] = Form.edtUserDefined02.Text;
			bill["userdefined03"] = Form.edtUserDefined03.Text;
			bill["userdefined04"] = Form.edtUserDefined04.Text;
			bill["userdefined05"] = Form.edtUserDefined05.Text;
			bill["userdefined06"] = Form.edtUserDefined06.Text;
			bill["userdefined07"] = Form.edtUserDefined07.Text;
			bill["userdefined08"] = Form.edtUserDefined08.Text;
			bill["userdefined09"] = Form.edtUserDefined09.Text;
			bill["userdefined10"] = Form.edtUserDefined10.Text;
			bill["userdefined11"] = Form.edtUserDefined11.Text;
			bill["userdefined12"] = Form.edtUserDefined12.Text;
			bill["userdefined13"] = Form.edtUserDefined13.Text;
			bill["userdefined14"] = Form.edtUserDefined14.Text;
			bill["userdefined15"] = Form.edtUserDefined15.Text;
			bill["userdefined16"] = Form.edtUserDefined16.Text;
			bill["mtypeid"] = Form.edtMType.Value;
			bill["mfullname"] = Form.edtMType.Text;

			// Both total keys hold the tax-inclusive sum of the grid, not the header total text,
			// which travels separately as atotal.
			bill["total"] = SumTaxTotal;
			bill["billtotal"] = bill["total"];
			bill["vchtype"] = FBills.vchtype;

			data["ndx"] = bill;

			List<IHashObject> list = new List<IHashObject>();
			IList rowDatas = Form.MainGrid.SaveData();
			foreach (IHashObject rowdata in rowDatas)
			{
				// Each row is cloned, so changes to the copy leave the grid data untouched. The
				// empty key is removed, and the source links and row order are zeroed so the copy
				// is not tied to the original bill.
				IHashObject copyData = rowdata.Clone();
				copyData.Remove("");

				copyData["sourcevchcode"] = 0;
				copyData["sourcevchtype"] = 0;
				copyData["sourcedlyorder"] = 0;
				copyData["dlyorder"] = 0;

				list.Add(copyData);
			}
			data["details"] = list;
			data["serialno"] = GetSerialNoClone();

			return data;
		}

		#endregion

		#region BillFillFuncs成员

		/// <summary>
		/// The explicit interface implementation exposes the base bill object to callers of
		/// BillFillFuncs.
		/// </summary>
		TBills BillFillFuncs.GetBills()
		{
			return base.GetBills();
		}

		#endregion

	}
}
