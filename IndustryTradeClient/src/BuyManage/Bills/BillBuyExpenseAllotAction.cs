/*
 * Runs a purchase expense allotment bill screen with two grids. The main grid holds fee lines,
 * whose amounts are summed per fee type. The other grid holds target rows that take four fee
 * columns plus a row total. Allot spreads each fee-type total over the target rows in proportion
 * to a chosen basis column and puts the rounding remainder on the last row. On save,
 * DisposeBillData turns each non-zero fee cell of the other grid into its own detail record. The
 * fee-type-to-column map in feePropertyList is built in Initialize and is shared by the checker,
 * Allot and the save path; buttons follow bill state, edit mode and permissions.
 */
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Bills.BillsXml.BuyManage;
using CommonClient.CommonBox;
using CommonClient.Common;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.BuyManage.Bills.BillCheck;
using IndustryTradeServer.BuyManage.Bills.Proxy;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace IndustryTradeClient.BuyManage.Bills
{
	/// <summary>
	/// Screen logic for the expense allotment bill; it also implements BillFillFuncs so the shared
	/// grid code can ask it for row emptiness and per-row recalculation.
	/// </summary>
	public class BillBuyExpenseAllotAction : BillParentAction<BillBuyExpenseAllotForm, BillBuyExpenseAllotServiceProxy>, BillFillFuncs
	{
		#region 必需的重载方法
		public override void Initialize()
		{
			// The voucher type is set before base.Initialize so that field definitions and the
			// title lookup below resolve for this bill type.
			FBills.vchtype = 38;

			base.Initialize();

			Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
			Form.LbTitle.Text = Form.Title;
			Form.LbTitle.Tag = TLabelWordColor.AuxiliaryLabelWord;
			BillModifyState = TBillModifyState.msCopyOrRed;

			// Each of the four fee columns of the other grid gets the same Change handler, so
			// editing any fee amount on a row runs the allotment row calculation.
			XWNumberColumn lNs01 = (XWNumberColumn)Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.bdntFinAmount].szDataBaseName);
			lNs01.Change += BillBuyExpenseAllotCalc.GridAllotTotalColumnChange;

			lNs01 = (XWNumberColumn)Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.bdntFinCurrent].szDataBaseName);
			lNs01.Change += BillBuyExpenseAllotCalc.GridAllotTotalColumnChange;

			lNs01 = (XWNumberColumn)Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.bdntCarFinAmount].szDataBaseName);
			lNs01.Change += BillBuyExpenseAllotCalc.GridAllotTotalColumnChange;

			lNs01 = (XWNumberColumn)Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.bdntBlltFinAmount].szDataBaseName);
			lNs01.Change += BillBuyExpenseAllotCalc.GridAllotTotalColumnChange;

			// Builds the fee map before the menus and open-type handling run; the checker created
			// in SetBillClass holds this same list instance, so it sees the entries added here.
			SetIniFeeProperty();
			CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);

			// Applies how the screen was opened; the modify state msCopyOrRed set above is the
			// starting point it works from.
			ProcessBillOpenType();
 
            #region 窗口调整大小
            if (Form.IsModal)
			{
				// In a modal window both grids are sized to the host content height less 500 so
				// the dialog fits; for example, a host 900 high gives grids 400 high.
				Form.MainGrid.Height = Application.Current.Host.Content.ActualHeight - 500;
				Form.OtherGrid.Height = Application.Current.Host.Content.ActualHeight - 500;
			}
            #endregion
        }

        protected override void ClearBillData()
		{
			// reSettled is cleared with the bill data so the re-allot menu can be enabled again
			// for the next bill.
			base.ClearBillData();
			reSettled = false;
		}

		protected override void SetBillClass()
		{
			base.SetBillClass();

			FBillXml = new BillBuyExpenseAllotXml(FBills.vchtype);
			// The checker gets both grids and the fee map, so its validation uses the same
			// column-to-fee mapping that Allot and DisposeBillData use.
			FBillChecker = new BillBuyExpenseAllotChecker(FBills, Form.MainGrid, Form.OtherGrid, feePropertyList);
		}

		/// <summary>
		/// Fills feePropertyList with four entries, each pairing a fee type ID with one fee column
		/// of the other grid. The type IDs are matched against the fee type column of the main grid
		/// in GetFeeTotal and written to feetypeid/projectid on save, so the IDs and the column
		/// order must stay in step with those uses.
		/// </summary>
		private void SetIniFeeProperty()
		{
			// Clearing first keeps repeated calls from adding the four entries twice.
			feePropertyList.Clear();

			TFeeProperty vFeeProperty = new TFeeProperty();
			vFeeProperty.fpName = "运输费";
			vFeeProperty.fpTypeID = "00001";
			vFeeProperty.fpCOLDBName = FBills.BillOtherFields[TBillColumnNumField.bdntFinAmount].szDataBaseName;
			feePropertyList.Add(vFeeProperty);

			vFeeProperty = new TFeeProperty();
			vFeeProperty.fpName = "装卸费";
			vFeeProperty.fpTypeID = "00002";
			vFeeProperty.fpCOLDBName = FBills.BillOtherFields[TBillColumnNumField.bdntFinCurrent].szDataBaseName;
			feePropertyList.Add(vFeeProperty);

			vFeeProperty = new TFeeProperty();
			vFeeProperty.fpName = "保险费";
			vFeeProperty.fpTypeID = "00003";
			vFeeProperty.fpCOLDBName = FBills.BillOtherFields[TBillColumnNumField.bdntCarFinAmount].szDataBaseName;
			feePropertyList.Add(vFeeProperty);

			vFeeProperty = new TFeeProperty();
			vFeeProperty.fpName = "其他费用";
			vFeeProperty.fpTypeID = "00004";
			vFeeProperty.fpCOLDBName = FBills.BillOtherFields[TBillColumnNumField.bdntBlltFinAmount].szDataBaseName;
			feePropertyList.Add(vFeeProperty);
		}

		protected override void SetControlRelation()
		{
			// Binds the base class's generic header controls to this form's controls so that
			// shared code can read and write them.
			base.SetControlRelation();

			//单号
			billNumberEdit = Form.edtBillNumber;
			//日期
			billDateEdit = Form.edtBillDate;
			//审核
			imageAudit = Form.imgAudit;
			//备注
			imageBillMark = Form.imgBillMark;
            //审核人
            lbAuditor = Form.lbAuditor;
			//打印次数
			lbPrintCount = Form.lbPrintCount;
            //是否显示错误提示框
            ckShowPopTip = Form.ckbShowPopTip;
        }

        /// <summary>
        /// Enables buttons and menu items from the edit mode (BillModifyState), the bill's stored
        /// state (BillState) and the user's permissions. The prior-year and rejected checks at the
        /// end are applied last, so they override anything enabled earlier.
        /// </summary>
        protected override void SetButtonEnable()
		{
			base.SetButtonEnable();

			//保存
			Form.btnSave.MainBtnEnable = PowerDetail.Detail[FuncDetailPowers.ImportAccount] && (BillModifyState == TBillModifyState.msAdd || BillModifyState == TBillModifyState.msEdit && (BillState == TBillState.msAdd || BillState == TBillState.msNotPass || BillState == TBillState.msCommitted));
			//返回
			Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.msEdit || BillModifyState == TBillModifyState.msAdd;

			//修改
			if (BillUseAuditing)
			{
				// With auditing on, modify is first allowed by state plus the matching permission.
				// The following lines then require that no edit is in progress (Cancel disabled),
				// that the bill is not in its end state, and that the screen is browsing a
				// not-passed or new bill.
				Form.btnModify.IsEnabled = (BillState == TBillState.msNotPass && PowerDetail.Detail[FuncDetailPowers.BillModifyNoAudit]) ||
											(BillState == TBillState.msAdd && PowerDetail.Detail[FuncDetailPowers.BillModifyAudited]);
				Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
				Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.msNotPass || BillState == TBillState.msAdd) && BillModifyState == TBillModifyState.msBrowse;
				if (BillState == TBillState.msCommitted)
					Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
			}
			else
			{
				// Without auditing, committed bills may also be modified with the no-audit
				// permission, but only outside an edit and before the bill reaches its end state.
				Form.btnModify.IsEnabled = (BillState == TBillState.msNotPass || BillState == TBillState.msCommitted) && PowerDetail.Detail[FuncDetailPowers.BillModifyNoAudit] ||
											(BillState == TBillState.msAdd && PowerDetail.Detail[FuncDetailPowers.BillModifyAudited]);
				Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.BillModifyNoAudit] || PowerDetail.Detail[FuncDetailPowers.BillModifyAudited]) && !FBills.isEndState;
				Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
				if (BillState == TBillState.msCommitted)
					Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
			}

			//删除
			Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled && (BillState == TBillState.msNotPass || BillState == TBillState.msAdd || BillState == TBillState.msAuditSaved || BillState == TBillState.msCommitted || BillState == TBillState.msDrafted)
								&& PowerDetail.Detail[FuncDetailPowers.BillDelete];
			//载入
			Form.btnLoadFromOther.IsEnabled = BillModifyState == TBillModifyState.msEdit || BillModifyState == TBillModifyState.msAdd || BillModifyState == TBillModifyState.msCopyOrRed;

			//打印
			Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.BillPrintForm] && BillModifyState != TBillModifyState.msCopyOrRed && BillModifyState != TBillModifyState.msView;

			//调整数量
			Form.meQtyApportion.IsEnabled = BillState == TBillState.msPassAndSaved || BillState == TBillState.msTempSaved || BillModifyState == TBillModifyState.msEdit || BillModifyState == TBillModifyState.msAdd;
			//调整折扣金额
			Form.meDiscountTotalApportion.IsEnabled = Form.meQtyApportion.IsEnabled;
			//调整进项税额
			Form.meTaxTotalApportion.IsEnabled = Form.meQtyApportion.IsEnabled;
			//重新分摊
			Form.meReJie.IsEnabled = (BillState == TBillState.msNotPass || BillState == TBillState.msCommitted) && !reSettled && (BillModifyState == TBillModifyState.msEdit || BillModifyState == TBillModifyState.msAdd);
			//凭证
			Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.VIEWVCH] && BillModifyState == TBillModifyState.msBrowse &&
				(BillState == TBillState.msCommitted || BillState == TBillState.msSubAuditSaved || BillState == TBillState.msNotPassAudit || BillState == TBillState.msNotSubPassAudit || BillState == TBillState.msAuditPassed);

			// Audit actions are shown only when auditing is in use, and they work only while
			// browsing a bill that is not in its end state.
			if (BillUseAuditing)
			{
				Form.btnAuditing.IsVisible = true;
				Form.btnAuditing.IsEnabled = true;
				Form.btnAuditing.MainBtnEnable = (BillModifyState == TBillModifyState.msBrowse) && (BillState == TBillState.msNotPass || BillState == TBillState.msAuditSaved) && !FBills.isEndState;
				Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
				Form.meUnAuditBill.IsEnabled = (BillModifyState == TBillModifyState.msBrowse) && (BillState == TBillState.msCommitted || BillState == TBillState.msAuditSaved) && !FBills.isEndState;
				Form.meReAuditBill.IsEnabled = (BillModifyState == TBillModifyState.msBrowse) && (BillState == TBillState.msNotPass || BillState == TBillState.msCommitted || BillState == TBillState.msAuditSaved) && !FBills.isEndState;
			}
			else
			{
				Form.btnAuditing.IsVisible = false;
			}

			//单据年份和当前年份不一致时，禁止修改
			Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
			Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
			Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
			Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;

		}
		#endregion

		/// <summary>
		/// Links each header property of FBills to its form control, so shared load and save code
		/// can move values between the bill model and the screen.
		/// </summary>
		protected override void IniSetControl()
		{
			base.IniSetControl();
			//自定义项
			userDefinedBlock = Form.blkUserDefined;
			//日期
			FBills.BillTitles[TBillTitleProperty.BillDate].Controls = Form.edtBillDate;
			// 单号
			FBills.BillTitles[TBillTitleProperty.BillNumber].Controls = Form.edtBillNumber;
			//部门
			FBills.BillTitles[TBillTitleProperty.DeptTypeID].Controls = Form.edtDType;
			//业务员
			FBills.BillTitles[TBillTitleProperty.EmpTypeID].Controls = Form.edtEType;
			//摘要
			FBills.BillTitles[TBillTitleProperty.extdesc].Controls = Form.edtSummary;
			//自定义项1
			FBills.BillTitles[TBillTitleProperty.UserDefined01].Controls = Form.edtUserDefined01;
			//自定义项2
			FBills.BillTitles[TBillTitleProperty.UserDefined02].Controls = Form.edtUserDefined02;
			//自定义项3
			FBills.BillTitles[TBillTitleProperty.UserDefined03].Controls = Form.edtUserDefined03;
			//自定义项4
			FBills.BillTitles[TBillTitleProperty.UserDefined04].Controls = Form.edtUserDefined04;
			//自定义项5
			FBills.BillTitles[TBillTitleProperty.UserDefined05].Controls = Form.edtUserDefined05;
			//自定义项6
			FBills.BillTitles[TBillTitleProperty.UserDefined06].Controls = Form.edtUserDefined06;
			//自定义项7
			FBills.BillTitles[TBillTitleProperty.UserDefined07].Controls = Form.edtUserDefined07;
			//自定义项8
			FBills.BillTitles[TBillTitleProperty.UserDefined08].Controls = Form.edtUserDefined08;
			//自定义项9
			FBills.BillTitles[TBillTitleProperty.UserDefined09].Controls = Form.edtUserDefined09;
			//自定义项10
			FBills.BillTitles[TBillTitleProperty.UserDefined10].Controls = Form.edtUserDefined10;
			//自定义项11
			FBills.BillTitles[TBillTitleProperty.UserDefined11].Controls = Form.edtUserDefined11;
			//自定义项12
			FBills.BillTitles[TBillTitleProperty.UserDefined12].Controls = Form.edtUserDefined12;
			//自定义项13
			FBills.BillTitles[TBillTitleProperty.UserDefined13].Controls = Form.edtUserDefined13;
			//自定义项14
			FBills.BillTitles[TBillTitleProperty.UserDefined14].Controls = Form.edtUserDefined14;
			//自定义项15
			FBills.BillTitles[TBillTitleProperty.UserDefined15].Controls = Form.edtUserDefined15;
			//自定义项16
			FBills.BillTitles[TBillTitleProperty.UserDefined16].Controls = Form.edtUserDefined16;
		}

		//初始图像按钮
		protected override void SetImageButton()
		{
			base.SetImageButton();
			// The image button panel goes into the user-defined panel when one exists; otherwise
			// it goes into the form's first image button bar.
			if (userDefinedPanel != null)
			{
				userDefinedPanel.Items.Add(topImageBtnPanel);
			}
			else
			{
				Form.hbImgBtn1.Items.Add(topImageBtnPanel);
			}
		}

		//设置标题栏
		protected override void SetBillTitle()
		{
			// Each of the sixteen user-defined edits takes its label from the display name
			// configured for that header property.
			base.SetBillTitle();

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

		#region 表格处理函数
		//显示主表格右键菜单事件
		protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
		{
			// Builds the main grid's context menu. Each item is tagged with its TBillPopupItem
			// kind so that DoMainGridPopopMenuLoaded can find it and enable or hide it.
			MenuItem vMenuItem = new MenuItem();
			vMenuItem.Text = "删除一行";
			vMenuItem.Tag = TBillPopupItem.bopDeleteRow;
			vMenuItem.Click += DoDeleteOneRow;
			e.PopupMenu.Items.Add(vMenuItem);

			vMenuItem = new MenuItem();
			vMenuItem.Text = "整列填充";
			vMenuItem.BeginGroup = true;
			vMenuItem.Tag = TBillPopupItem.bopFillColumn;
			vMenuItem.Click += DoFillAllRow;
			e.PopupMenu.Items.Add(vMenuItem);

			vMenuItem = new MenuItem();
			vMenuItem.Text = "空白填充";
			vMenuItem.Tag = TBillPopupItem.bopFillTobottom;
			vMenuItem.Click += DoFillEmptyRow;
			e.PopupMenu.Items.Add(vMenuItem);

			vMenuItem = new MenuItem();
			vMenuItem.Text = "整列清空";
			vMenuItem.Tag = TBillPopupItem.bopClearColumn;
			vMenuItem.Click += DoClearAllRow;
			e.PopupMenu.Items.Add(vMenuItem);
		}

		//右键菜单显示动鉴事件
		protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
		{
			// Runs each time the menu is about to show, so the enabled and visible flags reflect
			// the focused column and edit mode at that moment.
			base.DoMainGridPopopMenuLoaded(sender, e);

			TBillPopupItem vItemType;
			foreach (MenuItem vMenuItem in e.PopupMenu.Items)
			{
				if (vMenuItem.Tag is TBillPopupItem)
				{
					vItemType = (TBillPopupItem)vMenuItem.Tag;
					switch (vItemType)
					{
						// Filter, form-settings and find items are left as the base set them.
						case TBillPopupItem.bopFilter:
							break;
						case TBillPopupItem.bopClearFormSet:
							break;
						case TBillPopupItem.bopSaveFormSet:
							break;
						case TBillPopupItem.bopFindRow:
							break;//查找
						case TBillPopupItem.bopDeleteRow:
						case TBillPopupItem.bopCustomField:
						case TBillPopupItem.bopCopyText:
							// Row-changing items work only outside browse mode.
							vMenuItem.IsEnabled = BillModifyState != TBillModifyState.msBrowse;
							break;
						case TBillPopupItem.bopFillColumn:
						case TBillPopupItem.bopFillTobottom:
						case TBillPopupItem.bopClearColumn:
							vMenuItem.IsVisible = true;
							vMenuItem.IsEnabled = true;
							// Fill and clear actions are hidden on read-only, basic or fill-hidden
							// columns and while browsing, because there is nothing the user may
							// change there.
							if (Form.MainGrid.FocusedColumn.IsReadOnly ||
								BillModifyState == TBillModifyState.msBrowse ||
								BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) ||
								BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
							{
								vMenuItem.IsVisible = false;
								vMenuItem.IsEnabled = false;
							}
							break;
					}
				}
			}
		}

		//显示附表格右键菜单事件
		protected override void DoOtherGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
		{
			// Builds the same four context items for the other grid as the main grid has.
			MenuItem vMenuItem = new MenuItem();
			vMenuItem.Text = "删除一行";
			vMenuItem.Tag = TBillPopupItem.bopDeleteRow;
			vMenuItem.Click += DoDeleteOneRow;
			e.PopupMenu.Items.Add(vMenuItem);

			vMenuItem = new MenuItem();
			vMenuItem.Text = "整列填充";
			vMenuItem.BeginGroup = true;
			vMenuItem.Tag = TBillPopupItem.bopFillColumn;
			vMenuItem.Click += DoFillAllRow;
			e.PopupMenu.Items.Add(vMenuItem);

			vMenuItem = new MenuItem();
			vMenuItem.Text = "空白填充";
			vMenuItem.Tag = TBillPopupItem.bopFillTobottom;
			vMenuItem.Click += DoFillEmptyRow;
			e.PopupMenu.Items.Add(vMenuItem);

			vMenuItem = new MenuItem();
			vMenuItem.Text = "整列清空";
			vMenuItem.Tag = TBillPopupItem.bopClearColumn;
			vMenuItem.Click += DoClearAllRow;
			e.PopupMenu.Items.Add(vMenuItem);
		}

		//附表格右键菜单显示动鉴事件
		protected override void DoOtherGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
		{
			// Sets the other grid's menu state. This menu also treats the import item as a
			// row-changing item, which is disabled while browsing.
			base.DoMainGridPopopMenuLoaded(sender, e);

			TBillPopupItem vItemType;
			foreach (MenuItem vMenuItem in e.PopupMenu.Items)
			{
				if (vMenuItem.Tag is TBillPopupItem)
				{
					vItemType = (TBillPopupItem)vMenuItem.Tag;
					switch (vItemType)
					{
						case TBillPopupItem.bopFilter:
							break;
						case TBillPopupItem.bopClearFormSet:
							break;
						case TBillPopupItem.bopSaveFormSet:
							break;
						case TBillPopupItem.bopFindRow:
							break;//查找
						case TBillPopupItem.bopDeleteRow:
						case TBillPopupItem.bopCustomField:
						case TBillPopupItem.bopImportData:
						case TBillPopupItem.bopCopyText:
							vMenuItem.IsEnabled = BillModifyState != TBillModifyState.msBrowse;
							break;
						case TBillPopupItem.bopFillColumn:
						case TBillPopupItem.bopFillTobottom:
						case TBillPopupItem.bopClearColumn:
							vMenuItem.IsVisible = true;
							vMenuItem.IsEnabled = true;
							// The checks use the other grid's focused column, so which items show
							// depends on the column clicked in this grid.
							if (Form.OtherGrid.FocusedColumn.IsReadOnly ||
								BillModifyState == TBillModifyState.msBrowse ||
								BillFunction.IsBasicColumn(Form.OtherGrid.FocusedColumn) ||
								BillFunction.AllHideFillColumn(Form.OtherGrid.FocusedColumn))
							{
								vMenuItem.IsVisible = false;
								vMenuItem.IsEnabled = false;
							}
							break;
					}
				}
			}
		}
		#endregion
		#region 单据处理函数

		//加载
		protected override void LoadBillData(IHashObject billData)
		{
			// Fills the screen from the loaded bill: the header from the first ndxData entry, the
			// main grid from "details" and the other grid from "details2".
			base.LoadBillData(billData);

			// The header record is the first element of ndxData; an empty list here would fail
			// when the header is read.
			HashObject vBill = (HashObject)billData.GetValue<IList>("ndxData")[0];

            //日期
            Form.edtBillDate.Text = vBill.GetValue<string>("date");
			//单号
			Form.edtBillNumber.Text = vBill.GetValue<string>("number");
			//业务员
			Form.edtEType.Value = string.IsNullOrEmpty(vBill.GetValue<string>("efullname")) ? "" : vBill.GetValue<string>("etypeid");
			Form.edtEType.Text = vBill.GetValue<string>("efullname");
			//部门
			Form.edtDType.Value = string.IsNullOrEmpty(vBill.GetValue<string>("dfullname")) ? "" : vBill.GetValue<string>("projectid");
			Form.edtDType.Text = vBill.GetValue<string>("dfullname");
			//摘要
			Form.edtSummary.Text = vBill.GetValue<string>("summary");
			//自定义项
			LoadUserDefineData(vBill);
			//录入人
			FBills.inputno = vBill.GetValue<string>("inputno");

			// The original date, number, input name and timestamp are kept in BillOldBillInfo;
			// FormatBillXml later sends this timestamp with the save of an existing bill.
			BillOldBillInfo.obDate = vBill.GetValue<string>("date");
			BillOldBillInfo.obNumber = vBill.GetValue<string>("number");
			BillOldBillInfo.obInputName = vBill.GetValue<string>("inputname");
			BillOldBillInfo.obTimeStamp = vBill.GetValue<int>("timestamp");
			AuditLeveal = vBill.GetValue<int>("auditleveal");
            // The draft flag from the header sets BillState before the grids are refreshed and
            // AfterLoadBill runs.
            ReSetBillState(vBill.GetValue<int>("draft"));

            IList lDetail = billData.GetValue<IList>("details");
			// Detail rows are passed to the XML builder before they are shown in the main grid.
			FBillXml.SetBackDetailData(lDetail);
			Form.MainGrid.Refresh(lDetail);
			lDetail = billData.GetValue<IList>("details2");
			Form.OtherGrid.Refresh(lDetail);
			AfterLoadBill(vBill.GetValue<int>("draft"));
		}

		//根据单据类型将从控件提取的数据封装成XML数据
		protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
		{
			// Adds state, timestamp and serial data to the save XML after the base has filled the
			// common parts.
			base.FormatBillXml(FBillProcessType, ABillData);

			//对单据状态的设置
			FBillXml.BillState = BillState;

			//数据的时间戳
			//如果单据是新增时,时间戳为0,否则表示该单据在调入的时候时间戳应该是调入的t_BillData表
			if (BillState == TBillState.msAdd)
			{
				// A new bill sends timestamp 0; a loaded bill sends the timestamp it was read
				// with.
				FBillXml.TimeStamp = 0;
			}
			else
			{
				FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
			}

            //单据信息XML的封装(添加SerialData参数,回传序列号服务器端使用)
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

		/// <summary>
		/// Turns the screen contents into the BillData to save. Existing detail lines with usedtype
		/// 1 take their total from toptotalcurrentallot. Lines with usedtype 2 are dropped and
		/// rebuilt from the other grid: one detail per target row and non-zero fee. For example,
		/// two target rows that each have a freight amount and an insurance amount give four
		/// usedtype 2 details.
		/// </summary>
		protected override BillData DisposeBillData(BillData billData)
		{
			BillData vBillData = base.DisposeBillData(billData);

			// The period is the month of the bill date, so a bill dated in March gets period 3.
			vBillData.period = vBillData.billdate.Month;
			// For bills that already exist, the original input person read in LoadBillData is
			// kept; new and saved states leave the base value.
			if (BillState != TBillState.msPassAndSaved && BillState != TBillState.msTempSaved && BillState != TBillState.msAdd)
			{
				vBillData.inputno = FBills.inputno;
			}
			vBillData.attach = 1;
			//合计
			Column vNumCol = Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bdntCarFinAmount].szDataBaseName);
			// The bill total is the summary value of the main grid's column for this field, or 0
			// when that column is not in the grid.
			vBillData.total = vNumCol == null ? 0 : Func.ToTotal(vNumCol.SummaryValue);


			//处理运输费行记录
			int vRecordCount = billData.Details.Count - 1;
			// Walks the details from last to first; every detail visited has its groupId reset to
			// 0.
			for (; vRecordCount >= 0; vRecordCount--)
			{
				BillDetail vItem = billData.Details[vRecordCount];
				if (vItem.usedtype == 1)
				{
					vItem.total = Func.ToTotal(vItem.toptotalcurrentallot);
				}
				else if (vItem.usedtype == 2) //从明细Data中删除分摊Data
				{
					vBillData.Details.Remove(vItem);
				}
				vItem.groupId = 0;
			}

			TFeeProperty vFeeProperty;
			IHashObject vRow;
			Double vMoney;
			BillDetail vDetailTotal;

			vRecordCount = 0;
			for (; vRecordCount < Form.OtherGrid.RecordCount; vRecordCount++)
			{
				vRow = Form.OtherGrid.GetRowData(vRecordCount);
				// Rows that are empty or whose code is not positive are not target rows and
				// produce no details.
				if (vRow == null || vRow.GetValue<Int32>(FBills.BillOtherFields[TBillColumnNumField.bdntCode].szDataBaseName, 0) <= 0)
				{
					continue;
				}

				foreach (var vItem in feePropertyList)
				{
					vFeeProperty = vItem;

					vMoney = Func.ToTotal(vRow.GetValue<Double>(vFeeProperty.fpCOLDBName));
					// Fee amounts whose magnitude is below 1e-7 count as zero and produce no
					// detail.
					if (Math.Abs(vMoney) < 0.0000001)
					{
						continue;
					}

					vDetailTotal = new BillDetail();
					// rowNo is the 1-based position of the row in the other grid, so several
					// details from one row share the same rowNo.
					vDetailTotal.rowNo = vRecordCount + 1;
					// The source link comes from the row: svchcode from its code column and
					// svchtype from its back-type column; these are also copied into sourcevchcode
					// and sourcedlyorder below.
					vDetailTotal.svchcode = vRow.GetValue<Int32>(FBills.BillOtherFields[TBillColumnNumField.bdntCode].szDataBaseName, 0);
					vDetailTotal.svchtype = vRow.GetValue<Int32>(FBills.BillOtherFields[TBillColumnNumField.bdntFinBackType].szDataBaseName, 0);
					vDetailTotal.jvchcode = 0;

					vDetailTotal.btypeid = vRow.GetValue<string>(FBills.BillOtherFields[TBillColumnNumField.bdblTrackBody2].szDataBaseName, "");
					vDetailTotal.number = vRow.GetValue<string>(FBills.BillOtherFields[TBillColumnNumField.bdblTrackBody1].szDataBaseName, "");
					vDetailTotal.total = vMoney;
					vDetailTotal.gatheringtype = 0;
					// A committed bill marks the generated lines as draft 1; any other state gives
					// draft 0 and jsdetail 1.
					if (BillState == TBillState.msCommitted)
						vDetailTotal.draft = 1;
					else
						vDetailTotal.draft = 0;
					vDetailTotal.feetypeid = vFeeProperty.fpTypeID;
					vDetailTotal.usedtype = 2;
					if (BillState != TBillState.msCommitted)
						vDetailTotal.jsdetail = 1;

					// projectid takes the fee type ID as well, the same as feetypeid.
					vDetailTotal.projectid = vFeeProperty.fpTypeID;
					vDetailTotal.sourcevchcode = vDetailTotal.svchcode;
					vDetailTotal.sourcedlyorder = vDetailTotal.svchtype;
					vDetailTotal.sourcevchtype = vRow.GetValue<Int32>(FBills.BillOtherFields[TBillColumnNumField.bdntRelateVchType].szDataBaseName, 0);
					vBillData.Details.Add(vDetailTotal);
				}
			}

			return vBillData;
		}
		#endregion

        /// <summary>
        /// Loads rows from another bill. The user first picks a source kind. Choice 0 goes through
        /// a fee-bill query and selector and refreshes the main grid; choice 1 goes through a
        /// purchase or in-stock query and selector and refreshes the other grid. Both paths put the
        /// screen in add mode.
        /// </summary>
        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
		{
            MultiRadioBoxAction mutliqueryForm = new MultiRadioBoxAction();
            var pageParams = new HashObject();
            // The wording of the second choice and the voucher type used in its query depend on
            // the PubVersion2 threshold.
            if(VersionSystem.PubVersion2 > 2680)
                pageParams["items"] = new string[] { "应付费用单", "采购单/其他入库单" };
            else
                pageParams["items"] = new string[] { "应付费用单", "采购单" };

            pageParams["title"] = "请选择单据类型";
            mutliqueryForm.PageParams = pageParams;
            mutliqueryForm.Form.ShowModal();
            // result is the index of the chosen item: 0 is the first entry and 1 is the second.
            mutliqueryForm.Form.Ok += (senderOk, eOk) =>
            {
                int result = mutliqueryForm.Form.PageParams.GetValue<int>("result");

                if (result == 0)
                {
                    TBasicParams vBasicParams = new TBasicParams();
                    // The current MType value goes into the query so the candidate list is limited
                    // to it; an empty value is sent as "".
                    vBasicParams.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();
                    ReportQueryCondition queryCond = new ReportQueryCondition(vBasicParams);
                    BaseQueryFormAction queryform = new BaseQueryFormAction(queryCond.CondBillBuyExpFee());
                    queryform.Form.ShowModal();

					queryform.Form.Ok += (sen, ee) =>
					{
						// Query parameters for the fee-bill selector. Single result mode is
						// requested, and sourcevchtype passes this bill's type.
						queryform.Form.PageParams["vchtype"] = 37;
						queryform.Form.PageParams["isbuysalevchtype"] = 0;
						queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype;
						queryform.Form.PageParams["resulttype"] = ResultType.Single;

						//费用分摊
						var expAllotSelectorAction = new SelectBillBuyFeeAction();
						expAllotSelectorAction.PageParams = queryform.Form.PageParams;
						expAllotSelectorAction.Form.ShowModal();

						expAllotSelectorAction.OnSelected += result1 =>
						{
							string selectList = result1.GetValue<string>("SelectList");
							// A blank selection loads nothing.
							if (selectList.Trim().Equals(String.Empty))
								return;

							Service.LoadBuyFeeList(selectList, loadresult =>
							{
								Form.MainGrid.Refresh(loadresult);

								// After rows are loaded the bill is treated as new, so the
								// add-mode rules for saving apply.
								BillModifyState = TBillModifyState.msAdd;
							});
						};
					};
                }
                else if (result == 1)
                {
                    TBasicParams vBasicParams = new TBasicParams();
                    if(VersionSystem.PubVersion2 > 2680)
                        vBasicParams.VchType = "0";
                    else
                        vBasicParams.VchType = "34";
                    vBasicParams.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();
                    ReportQueryCondition queryCond = new ReportQueryCondition(vBasicParams);
                    BaseQueryFormAction queryform = new BaseQueryFormAction(queryCond.CondBillBuyExpBuyOrInLib());
                    queryform.Form.ShowModal();

                    queryform.Form.Ok += (sen, ee) =>
                    {
						queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype;
						//费用分摊
						var expAllotSelectorAction = new ExpAllotBillByVchTypeAction();
						expAllotSelectorAction.PageParams = queryform.Form.PageParams;
						//取选择的单位ID
						expAllotSelectorAction.PageParams["STypeId"] = expAllotSelectorAction.PageParams["BTypeId"];
						expAllotSelectorAction.PageParams["vchtype"] = expAllotSelectorAction.PageParams["VchType"];
						expAllotSelectorAction.Form.ShowModal();

						expAllotSelectorAction.OnSelected += result1 =>
						{
							var vchnums = result1.GetValue<HashObject>("VchCodeList");
							// A missing or empty voucher code list loads nothing.
							if (vchnums == null || vchnums.Count == 0)
								return;

							Service.LoadBuyOrInLibDetail(vchnums, result1.GetValue<HashObject>("OrderList"), loadresult =>
							{
								Form.OtherGrid.Refresh(loadresult);

								BillModifyState = TBillModifyState.msAdd;
							});
						};
					};
				}
            };
        }

		/// <summary>
		/// After the shared begin-edit handling, a main grid edit is cancelled unless the row has a
		/// positive back-type value. This keeps blank or unlinked rows read-only.
		/// </summary>
		internal void DoMainGridCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
		{
			DoCellBeginEdit(sender, e);

			IHashObject vRow = (IHashObject)e.RowData;
			if (vRow == null || string.IsNullOrEmpty(vRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bdntFinBackType].szDataBaseName)))
			{
				e.Cancel = true;
			}
			else if (!(vRow.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bdntFinBackType].szDataBaseName) > 0))
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Other grid edits are cancelled on rows whose code is not positive and, on any row, in
		/// the pusercode and pfullname columns; ColumnCanModify applies the same column lock.
		/// </summary>
		internal void DoOtherGridCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
		{
			DoCellBeginEdit(sender, e);

			string dataField = e.Column.DataField;
			IHashObject vRow = (IHashObject)e.RowData;
			if (vRow == null || vRow.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.bdntCode].szDataBaseName, 0) <= 0)
				e.Cancel = true;
			if (dataField == "pusercode" || dataField == "pfullname")
				e.Cancel = true;
		}

		//重新分摊
		internal void DobtnReJieClick(object sender, EventArgs e)
		{
			// Clears every target row's four fee amounts and their row total, so that a new
			// allotment starts from zero.
			IHashObject vRow;
			for (int i = 0; i < Form.OtherGrid.RecordCount; i++)
			{
				vRow = Form.OtherGrid.GetRowData(i);
				if (vRow == null)
				{
					continue;
				}

				//如果有多次分摊，已分摊的费用得减掉才得出新的未分摊金额
				vRow[FBills.BillOtherFields[TBillColumnNumField.bdntFinAmount].szDataBaseName] = 0;
				vRow[FBills.BillOtherFields[TBillColumnNumField.bdntFinCurrent].szDataBaseName] = 0;
				vRow[FBills.BillOtherFields[TBillColumnNumField.bdntCarFinAmount].szDataBaseName] = 0;
				vRow[FBills.BillOtherFields[TBillColumnNumField.bdntBlltFinAmount].szDataBaseName] = 0;
				vRow[FBills.BillOtherFields[TBillColumnNumField.bdntNics].szDataBaseName] = 0;
				Form.OtherGrid.ModifyRowData(i, vRow, true);
			}

			// Marks the bill as re-allotted so SetButtonEnable keeps the menu disabled until
			// ClearBillData resets the flag.
			reSettled = true;

			//更新重新分摊菜单的可见性
			Form.meReJie.IsEnabled = false;
		}

		#region 调整值按钮
		/// <summary>
		/// Each of the three adjust menus calls Allot with a different other-grid column as the
		/// basis: the tonnage, second tonnage and tax columns.
		/// </summary>
		internal void DoQtyAllot(object sender, EventArgs e)
		{
			Allot(FBills.BillOtherFields[TBillColumnNumField.bdntCarTonnage].szDataBaseName);
		}
		internal void DoDiscountTotalAllot(object sender, EventArgs e)
		{
			Allot(FBills.BillOtherFields[TBillColumnNumField.bdntBlllTonnage].szDataBaseName);
		}
		internal void DoTaxTotalAllot(object sender, EventArgs e)
		{
			Allot(FBills.BillOtherFields[TBillColumnNumField.bdntTax].szDataBaseName);
		}


		/// <summary>
		/// Spreads each fee type's main-grid total over the valid target rows in proportion to the
		/// absolute value of the dbName column. Every row except the last receives ToTotal(total /
		/// basisSum * |basis|). The last valid row receives total minus what the earlier rows got,
		/// so the amounts add up exactly. Example: a fee total of 10 with bases 1 and 3 gives scale
		/// 2.5, so the rows get 2.5 and 10 - 2.5 = 7.5.
		/// </summary>
		private void Allot(string dbName)
		{
			if (dbName.Equals(string.Empty))
				return;

			// Nothing is allotted when the other grid is read-only.
			if (Form.OtherGrid.IsReadOnly)
				return;

			// Fills fpTotal for each fee type from the main grid before the scales are computed.
			GetFeeTotal();

			double totalQty = 0;
			IHashObject vRow;
			for (int i = 0; i < Form.OtherGrid.RecordCount; i++)
			{
				vRow = Form.OtherGrid.GetRowData(i);
				if (vRow == null || vRow.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.bdntCode].szDataBaseName, 0) <= 0)
				{
					continue;
				}

				totalQty += Math.Abs(vRow.GetValue<double>(dbName));
			}
			// When the basis sum is effectively zero there is nothing to divide by, so every row
			// is left unchanged.
			if (Math.Abs(totalQty) < 0.0000001)
			{
				return;
			}


			TFeeProperty vFeeProperty;

			// The scale is the amount per unit of basis, and it stays 0 for fee types with no
			// total. TFeeProperty values are changed through the loop variable and the changes
			// persist in the list, so the entries act as per-fee scratch state.
			foreach (var item in feePropertyList)
			{
				vFeeProperty = item;
				vFeeProperty.fpScale = 0;
				vFeeProperty.fpAllotTotal = 0;

				if (Math.Abs(vFeeProperty.fpTotal) > 0.0000001)
					vFeeProperty.fpScale = vFeeProperty.fpTotal / totalQty;
			}

			int iSavePos = -1;
			Double vBaseFee = 0;
			for (int i = 0; i < Form.OtherGrid.RecordCount; i++)
			{
				vRow = Form.OtherGrid.GetRowData(i);
				if (vRow == null || vRow.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.bdntCode].szDataBaseName, 0) <= 0)
				{
					continue;
				}

				foreach (var item in feePropertyList)
				{
					vFeeProperty = item;
					// Before the current row is overwritten, the amounts just written to the
					// previous valid row are added to fpAllotTotal. When the loop ends,
					// fpAllotTotal holds everything given to all rows except the last.
					if (iSavePos >= 0)
					{
						vBaseFee = Func.ToTotal(Form.OtherGrid.GetRowData(iSavePos).GetValue<double>(vFeeProperty.fpCOLDBName));
						vFeeProperty.fpAllotTotal += vBaseFee;
					}
				}

				// iSavePos tracks the latest valid row, which becomes the remainder row after the
				// loop.
				iSavePos = i;

				foreach (var item in feePropertyList)
				{
					vFeeProperty = item;
					vRow[vFeeProperty.fpCOLDBName] = Func.ToTotal(vFeeProperty.fpScale * (Math.Abs(vRow.GetValue<double>(dbName))));
				}

				// The row total (Nics) is the sum of the four fee columns, recomputed after they
				// change.
				vRow[FBills.BillOtherFields[TBillColumnNumField.bdntNics].szDataBaseName] =
					Func.ToTotal(vRow.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.bdntFinAmount].szDataBaseName, 0)) +
					Func.ToTotal(vRow.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.bdntFinCurrent].szDataBaseName, 0)) +
					Func.ToTotal(vRow.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.bdntCarFinAmount].szDataBaseName, 0)) +
					Func.ToTotal(vRow.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.bdntBlltFinAmount].szDataBaseName, 0));


				Form.OtherGrid.ModifyRowData(i, vRow, true);
			}

			// The remainder step applies only when at least one valid row was found.
			if (iSavePos >= 0)
			{
				vRow = Form.OtherGrid.GetRowData(iSavePos);
				foreach (var item in feePropertyList)
				{
					vFeeProperty = item;
					// Sets the last row to total minus what the earlier rows got, so that ToTotal
					// rounding on the other rows does not leave the column sum different from the
					// fee total.
					vRow[vFeeProperty.fpCOLDBName] = vFeeProperty.fpTotal - vFeeProperty.fpAllotTotal;
				}
				vRow[FBills.BillOtherFields[TBillColumnNumField.bdntNics].szDataBaseName] =
					Func.ToTotal(vRow.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.bdntFinAmount].szDataBaseName, 0)) +
					Func.ToTotal(vRow.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.bdntFinCurrent].szDataBaseName, 0)) +
					Func.ToTotal(vRow.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.bdntCarFinAmount].szDataBaseName, 0)) +
					Func.ToTotal(vRow.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.bdntBlltFinAmount].szDataBaseName, 0));
				Form.OtherGrid.ModifyRowData(iSavePos, vRow, true);
			}

			// The allotted result is treated as a new edit for the save rules.
			BillModifyState = TBillModifyState.msAdd;
		}

		//得到各项费用的合计
		private void GetFeeTotal()
		{
			TFeeProperty vFeeProperty;

			foreach (var item in feePropertyList)
			{
				vFeeProperty = item;
				vFeeProperty.fpTotal = 0;
			}

			IHashObject vRow;
			for (int i = 0; i < Form.MainGrid.RecordCount; i++)
			{
				vRow = Form.MainGrid.GetRowData(i);
				if (vRow == null || string.IsNullOrEmpty(vRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bdntBackCode].szDataBaseName)))
				{
					continue;
				}
				if (!(vRow.GetValue<Int32>(FBills.BillMainFields[TBillColumnNumField.bdntBackCode].szDataBaseName) > 0))
				{
					continue;
				}
				string feeTypeId = vRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bdblTrackBody1].szDataBaseName);

				foreach (var item in feePropertyList)
				{
					vFeeProperty = item;

					if (vFeeProperty.fpTypeID.Equals(feeTypeId))
						vFeeProperty.fpTotal += Func.ToTotal(vRow.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bdntCarFinAmount].szDataBaseName));
				}

			}
		}



		public override void DoFormLoading(object sender, EventArgs e)
		{
			// The voucher type and the grid and menu references must be set before
			// base.DoFormLoading, which uses them.
			FBills.vchtype = 38;

			billMainGrid = Form.MainGrid;
			billOtherGrid = Form.OtherGrid;
			menuViewPrevBill = Form.meViewPrevBill;

			base.DoFormLoading(sender, e);
		}
		#endregion
		#region 打印


		/// <summary>
		/// For the non-Carpa report path, each main-grid row that has a row number is flattened
		/// into master fields named column caption plus the 1-based row index. For example, caption
		/// "Amount" on the first row becomes "Amount1". Three summary fields are added after the
		/// rows; columns with ReportVisible false are left out.
		/// </summary>
		protected override void InitPrintMasterData(MasterFieldDataCollection masterFields, IHashObject masterData, Form form, bool isUsingCarpaReport)
		{
			base.InitPrintMasterData(masterFields, masterData, form, isUsingCarpaReport);

			if (!isUsingCarpaReport)
			{
				PrintGridMode = 2;

				MasterFieldData vField = new MasterFieldData();
				for (int i = 0; i < Form.MainGrid.RecordCount; i++)
				{
					IHashObject vRow = Form.MainGrid.GetRowData(i);
					if (vRow == null || string.IsNullOrEmpty(vRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bdntRowNo].szDataBaseName)))
					{
						continue;
					}
					for (int j = 0; j < Form.MainGrid.Columns.Count; j++)
					{
						Column vColumn = Form.MainGrid.Columns[j];
						if (vColumn.ReportVisible == false)
						{
							continue;
						}
						vField = new MasterFieldData();
						vField.name = vColumn.ReportCaption + (i + 1).ToString();
						vField.value = vRow.GetValue<string>(vColumn.DataField);
						vField.dataField = vField.name;


						masterFields.Add(vField);
						masterData.Add(vField.name, vField.value);
					}
				}
                vField = new MasterFieldData();
                // The three summary fields take the grid summary values of the fee, cumulative and
                // current allot columns; FindColumn must return a column for each of these.
                vField.name = "费用项目金额合计";
                vField.value = Func.ToTotal(Form.MainGrid.FindColumn(this.FBills.BillMainFields[TBillColumnNumField.bdntFinAmount].szDataBaseName).SummaryValue).ToString();
                vField.dataField = vField.name;
                masterFields.Add(vField);
                masterData.Add(vField.name, vField.value);

                vField = new MasterFieldData();
                vField.name = "累次分配金额合计";
                vField.value = Func.ToTotal(Form.MainGrid.FindColumn(this.FBills.BillMainFields[TBillColumnNumField.bdntFinCurrent].szDataBaseName).SummaryValue).ToString();
                vField.dataField = vField.name;
                masterFields.Add(vField);
                masterData.Add(vField.name, vField.value);

                vField = new MasterFieldData();
                vField.name = "本次分配金额合计";
                vField.value = Func.ToTotal(Form.MainGrid.FindColumn(this.FBills.BillMainFields[TBillColumnNumField.bdntCarFinAmount].szDataBaseName).SummaryValue).ToString();
                vField.dataField = vField.name;
                masterFields.Add(vField);
                masterData.Add(vField.name, vField.value);
			}
		}

		#endregion
		#region 数据处理

		/// <summary>
		/// A main grid row is empty when it has no row number; an other grid row is empty when its
		/// code is not positive.
		/// </summary>
		public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
		{
			IHashObject vRow = grid.GetRowData(nRow);
			if (grid.Name == Form.MainGrid.Name)
				return vRow == null || string.IsNullOrEmpty(vRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bdntRowNo].szDataBaseName));
			else
				return vRow == null || !(AppUtils.ToInt32(vRow.GetValue<string>(FBills.BillOtherFields[TBillColumnNumField.bdntCode].szDataBaseName)) > 0);
		}

		/// <summary>
		/// Routes a changed cell to the matching calculator. Changes in the four fee columns of the
		/// other grid use the allotment calculator. Any other column, in either grid, uses the
		/// no-calc or the standard bill calculator, depending on whether this voucher type is
		/// listed in AllNoCalcVchTypes.
		/// </summary>
		public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
		{
			if (column.OwningGrid.Name == Form.OtherGrid.Name)
			{
				if (column.DataField == FBills.BillOtherFields[TBillColumnNumField.bdntFinAmount].szDataBaseName ||
					column.DataField == FBills.BillOtherFields[TBillColumnNumField.bdntFinCurrent].szDataBaseName ||
					column.DataField == FBills.BillOtherFields[TBillColumnNumField.bdntCarFinAmount].szDataBaseName ||
					column.DataField == FBills.BillOtherFields[TBillColumnNumField.bdntBlltFinAmount].szDataBaseName)
					BillBuyExpenseAllotCalc.CalcBillRow(nRow, column, e, oldData);
				else
				{
					if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
						BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
					else
						BillCalc.CalcBillRow(nRow, column, e, oldData);
				}
			}
			else
			{
				if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
					BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
				else
					BillCalc.CalcBillRow(nRow, column, e, oldData);
			}
		}
		#endregion

		/// <summary>
		/// After the base setup, each grid's number column is drawn blue with a hand cursor to show
		/// that it opens the source bill.
		/// </summary>
		protected override void SetGridBillNumberColumnTextAndCursor()
		{
			base.SetGridBillNumberColumnTextAndCursor();

			Column cBillNumberColumn = null;

			if (billMainGrid != null)
			{
				cBillNumberColumn = billMainGrid.FindColumn("number", false);
				if (cBillNumberColumn != null)
					billMainGrid.SetColumnTextColorAndCursor(cBillNumberColumn, "Blue", Cursors.Hand);
			}

			if (billOtherGrid != null)
			{
				cBillNumberColumn = billOtherGrid.FindColumn("number", false);
				if (cBillNumberColumn != null)
					billOtherGrid.SetColumnTextColorAndCursor(cBillNumberColumn, "Blue", Cursors.Hand);
			}
		}
		protected override void billMainGrid_CellClick(object sender, DataGridCellClickEventArgs e)
		{
			base.billMainGrid_CellClick(sender, e);

			HashObject vHasRow = e.RowData as HashObject;
			if (vHasRow == null) return;
			// Clicking a non-empty number opens the source bill named by the row's sourcevchtype
			// and sourcevchcode.
			if (string.Equals(e.Column.DataField, "number", StringComparison.CurrentCultureIgnoreCase))
			{
				if (string.IsNullOrEmpty(vHasRow.GetValue<string>("number")))
					return;
				FunParams vFunParams = new FunParams();
				vFunParams.vchtype = vHasRow.GetValue<int>("sourcevchtype");
				vFunParams.vchcode = vHasRow.GetValue<int>("sourcevchcode");
				BillInterFace vBillInterFaceOper = new BillInterFace();
				vBillInterFaceOper.AllLoadBill(vFunParams);
			}
		}
		protected override void billOtherGrid_CellClick(object sender, DataGridCellClickEventArgs e)
		{
			base.billOtherGrid_CellClick(sender, e);

			HashObject vHasRow = e.RowData as HashObject;
			if (vHasRow == null) return;
			// The other grid uses the same rule: clicking its number column opens the source bill
			// named by the row.
			if (string.Equals(e.Column.DataField, "number", StringComparison.CurrentCultureIgnoreCase))
			{
				if (string.IsNullOrEmpty(vHasRow.GetValue<string>("number")))
					return;
				FunParams vFunParams = new FunParams();
				vFunParams.vchtype = vHasRow.GetValue<int>("sourcevchtype");
				vFunParams.vchcode = vHasRow.GetValue<int>("sourcevchcode");
				BillInterFace vBillInterFaceOper = new BillInterFace();
				vBillInterFaceOper.AllLoadBill(vFunParams);
			}
		}

        //单元格允许修改(根据UI表定义和该选中的行)
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
			// Any restriction from the base applies first; the other grid then also locks its
			// pusercode and pfullname columns.
			if (!base.ColumnCanModify(column, rowIndex, data))
				return false;

			if (column.OwningGrid == Form.OtherGrid)
			{
				string dataField = column.DataField;
				if (dataField == "pusercode" || dataField == "pfullname")
                    return false;
			}

            return true;
        }

		/// <summary>
		/// Replaces the grid's self-calculation groups with four pairs, each linking one fee column
		/// to the row total column (Nics).
		/// </summary>
		protected override void SetGridCalcGroup(CMXWGrid grid)
		{
			grid.GridSelfCalcColumnGroup.Clear();

			List<string> lColumns = new List<string>();

			AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bdntFinAmount].szDataBaseName, ref lColumns);
			AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bdntNics].szDataBaseName, ref lColumns);
			grid.GridSelfCalcColumnGroup.Add(lColumns);

			lColumns = new List<string>();
			AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bdntFinCurrent].szDataBaseName, ref lColumns);
			AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bdntNics].szDataBaseName, ref lColumns);
			grid.GridSelfCalcColumnGroup.Add(lColumns);

			lColumns = new List<string>();
			AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bdntCarFinAmount].szDataBaseName, ref lColumns);
			AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bdntNics].szDataBaseName, ref lColumns);
			grid.GridSelfCalcColumnGroup.Add(lColumns);

			lColumns = new List<string>();
			AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bdntBlltFinAmount].szDataBaseName, ref lColumns);
			AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bdntNics].szDataBaseName, ref lColumns);
			grid.GridSelfCalcColumnGroup.Add(lColumns);
		}



		/// <summary>
		/// Set by the re-allot action and cleared with the bill data; while it is set, the re-allot
		/// menu stays disabled.
		/// </summary>
		private bool reSettled = false;
		/// <summary>
		/// The fee type map built by SetIniFeeProperty. Allot also uses its fpTotal, fpScale and
		/// fpAllotTotal fields as per-run working values.
		/// </summary>
		private List<TFeeProperty> feePropertyList = new List<TFeeProperty>();


		public BillBuyExpenseAllotAction(BillBuyExpenseAllotForm form)
			: base(form)
		{
		}

		public BillBuyExpenseAllotAction()
		{
		}

		protected override BillBuyExpenseAllotForm CreateForm()
		{
			// The form layout is read from the named gaml resource.
			return GamlReader.LoadForm<BillBuyExpenseAllotForm>("BuyManage/Bills/BillBuyExpenseAllot.gaml");
		}

	}
}
