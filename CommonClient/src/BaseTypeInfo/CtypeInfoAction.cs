/*
 * Drives the add, copy, edit and view dialog for one trading-unit record: it reads the mode and
 * ids from the page parameters, fills the form either with a fresh code from the service or with a
 * record loaded from it, and saves through insert or update calls. Saving runs btnOkClick or
 * DoClosing, then CheckData's validation, then UpdateAdd, which raises OnUpdateListAfterAdd or
 * OnUpdateListAfterModify so a list can refresh. The settlement-term controls are kept in step by
 * DoRDClick, DoDropDownChange, GetSettleMode and GetFromData, which encode day, month or
 * per-period terms as settlemode 1, 2 or 3. The initialData and isEnabled fields carry state
 * between a save and the next add or close.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Linq;

using ClientCommonLibrary.Common;
using Carpa.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Carpa.Net;



using System.ServiceModel;
using CommonServer.BaseTypeInfo.Proxy;
using MessageBox = Galbenia.Windows.Common.MessageBox;


namespace CommonClient.BaseTypeInfo
{
	/// <summary>
	/// Page logic bound to a CtypeInfoForm and a CtypeInfoServiceProxy; all service calls return
	/// results through callbacks except the two synchronous lookups used during load and
	/// validation.
	/// </summary>
	public class CtypeInfoAction : PageAction<CtypeInfoForm, CtypeInfoServiceProxy>
	{
		/// <summary>
		/// Id of the record being edited or viewed; when adding a child it is also the parent id.
		/// </summary>
		private string typeId;
		/// <summary>
		/// Parent under which a new record is inserted and for which the next user code is
		/// requested.
		/// </summary>
		private string parId;
		/// <summary>
		/// Id of the record being copied; the default "00000" means there is no copy source.
		/// </summary>
		private string copyId;
		private OperationMode operateMode;
        /// <summary>
        /// When true, parId is taken from typeId so the new record becomes a child of the current
        /// one.
        /// </summary>
        private bool isAddChild;
		/// <summary>
		/// Upper bound for the settlement value when it counts days, the txtDatename index 0 case.
		/// </summary>
		private const int maxValue = 10000000;
		/// <summary>
		/// Set by DoCancel and checked by DoClosing to decide whether closing should offer to save
		/// first.
		/// </summary>
		private bool isEnabled = false;
		private bool isListAdd = false;  //询价相关
		/// <summary>
		/// Keeps values from the last insert, written by SaveFormData, for reuse by the next add.
		/// </summary>
		private IHashObject initialData;
		public CtypeInfoAction(CtypeInfoForm form)
			: base(form)
		{
        }

        public CtypeInfoAction() {
        }

        protected override CtypeInfoForm CreateForm() {
			// Loads the form layout from its gaml file; every Form.* control used below comes from
			// that layout.
			var form = GamlReader.LoadForm<CtypeInfoForm>("BaseTypeInfo/CtypeInfo.gaml");
			return form;
        }

        /// <summary>
        /// Raised after an insert with the child flag and the new id, so a listening list can add
        /// the row.
        /// </summary>
        public event UpdateListAfterAddEventHandler OnUpdateListAfterAdd;
        public event UpdateListAfterModifyEventHandler OnUpdateListAfterModify;

		public override void Initialize() {

			base.Initialize();
			var hashObejct = (HashObject)PageParams;
			// The mode decides the whole path below: Append fetches a code or loads a copy source,
			// while Edit and View load the record and lock controls.
			this.operateMode = hashObejct.GetValue<OperationMode>("cMode");
			this.typeId = hashObejct.GetValue<string>("typeId");
			this.copyId = hashObejct.GetValue<string>("copyId", "00000");
			this.isAddChild = hashObejct.GetValue<bool>("isAddChild");
			// For a child addition the current record becomes the parent, otherwise the caller's
			// parId is used.
			this.parId = this.isAddChild ?
						 hashObejct.GetValue<string>("typeId") :
						 hashObejct.GetValue<string>("parId");
			//客户立即增加窗口
			isListAdd = hashObejct.GetValue<bool>("isListAdd", false);

			Form.chkCopy.IsChecked = PageParams.GetValue<bool>("IsCopy", false);
			Form.rbRDate.IsChecked = true;
			Form.txtMonth.IsEnabled = false;

			// The price list must be filled before any SelectedIndex below is set, because the
			// indexes refer to its entries.
			IniPtypePriceName();

			// A plain add with no copy source starts empty; otherwise the caller's baseData is
			// reused, or an empty object when it is absent.
			if (operateMode == OperationMode.Append &&	copyId == "00000")
				initialData = new HashObject();
			else
				initialData = this.PageParams.GetValue<HashObject>("baseData") == null ? new HashObject() : this.PageParams.GetValue<HashObject>("baseData");

			((IDictionary<string, object>)Form.edtSettleBType.SelectorPageParams)
						["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.OnlyStop };

			// A new record with no source row to load only needs a code: that is any add outside
			// list-add mode, or a list-add with copyId still "00000". Edit, View and list-add with
			// a real copyId load the record first.
			if (operateMode == OperationMode.Append &&
				(!isListAdd || this.copyId == "00000")) {
				GetNextUserCode(parId);
			}
			else {
				// Deferred through the dispatcher so the record loads after Initialize returns and
				// the form has finished its current work.
				this.Form.Dispatcher.BeginInvoke(() => {
					this.Service.GetBtypeList(
						typeId,
						1,
						delegate(IHashObject result) {

							Form.DataSource = result;
							var hashObject = result;
							//新增编码
							if (operateMode == OperationMode.Append) {
								GetNextUserCode(parId);

								// A copy keeps the copied record's terms except these defaults:
								// price index 1, day-based terms with range 0 to maxValue.
								Form.txtPricename.SelectedIndex = 1;
								Form.txtDatename.SelectedIndex = 0;
								Form.txtRdate.MaxValue = maxValue;
								Form.txtRdate.MinValue = 0;

								// When copying, settlement fields that point at copyId are blanked
								// before GetFromData shows them.
								if (this.PageParams.GetValue<bool>("IsCopy", false) &&
						   			copyId == hashObject.GetValue<string>("settletypeid")) {
									hashObject["settletypeid"] = string.Empty;
									hashObject["settletypename"] = string.Empty;
								}
							}

							GetFromData(hashObject);
							//往来单位修改
							if (operateMode == OperationMode.Edit) {
								Form.chkCopy.IsEnabled = false;

								// The caller's isShowButton decides whether an edit can change
								// anything; with false the dialog acts read-only and has no OK
								// button.
								bool isShowButton = hashObejct.GetValue<bool>("isShowButton");
								Form.conpanel.IsEnabled = isShowButton;
								Form.tabPage1.IsEnabled = isShowButton;
								Form.tabPage2.IsEnabled = isShowButton;
								Form.tabPage3.IsEnabled = isShowButton;
								// Stopping is offered only when the record has no children, so
								// sonnum above 0 keeps the checkbox disabled.
								Form.chkStop.IsEnabled = isShowButton &&
													 !(hashObject.GetValue<int>("sonnum") > 0);

								Form.btnOk.IsVisible = isShowButton;
							}
							//往来单位查看
							else if (operateMode == OperationMode.View) {
								Form.chkCopy.IsEnabled = false;
								Form.conpanel.IsEnabled = false;
								Form.tabPage1.IsEnabled = false;
								Form.tabPage2.IsEnabled = false;
								Form.tabPage3.IsEnabled = false;
								Form.chkStop.IsEnabled = false;
								Form.btnOk.IsVisible = false;
							}
							// A QR code exists only for saved records; its payload carries the
							// server code, the current database name and typeId.
							if (this.operateMode == OperationMode.Append) {
								Form.btnQRCode.IsEnabled = false;

							}
							else {
								Form.btnQRCode.IsEnabled = true;
								Form.btnQRCode.QrCode.Data = string.Format("{{\"serverid\":\"{0}\",\"dbname\":\"{1}\",\"functype\"=\"ctype\",\"typeid\"=\"{2}\"}}"
								, this.Service.GetServerUniqueCode(), GlobalStaticParams.CurrPubDbName, this.typeId);
							}
							//进行系统权限判断
							SetFieldDisable();
						});
				});
			}

			((IDictionary<string, object>)Form.txtArea.SelectorPageParams)
					["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.OnlyStop };
			((IDictionary<string, object>)Form.txtEmployee.SelectorPageParams)
					["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.OnlyStop };

			this.Form.Focus();
		}
		/// <summary>
		/// Asks the service for the next user code under id and writes it into txtUserCode when the
		/// reply arrives.
		/// </summary>
		private void GetNextUserCode(string id) {
			Service.GetNextUserCode(id, delegate(string usercode) {
				Form.txtUserCode.Text = usercode;
			});
		}

		/// <summary>
		/// Clearing isEnabled first stops a later close from asking to save again after an OK.
		/// </summary>
		internal void btnOkClick(object sender, EventArgs e) {
			isEnabled = false;
			CheckData(delegate() {
				UpdateAdd(false);
			});
		}

		/// <summary>
		/// 检查编码、全称合法性 不能包含:	括号()、逗号,、%、&amp;、反引号`、分号;、单引号'、双引号"
		/// </summary>
		private void CheckData(Action runOver) {
			// Checks run in order: empty full name, special characters in code or full name, a
			// child that names its own parent as settlement unit, then a missing preset price.
			UIUtils.CheckError(Form.txtFullName.Text.Trim() == "", "单位全名不能为空。");
			// Built as a comma-separated list; the same string is shown in the error message.
			string specialChar = "(" + "," + "%" + "," + ")" + "," + "&" + "," + "`" + "," + ";" + "," + "'" + "," + "\"";
			UIUtils.CheckError((CommonFunc.CheckSpecialChar(specialChar, Form.txtUserCode.Text) ||
				CommonFunc.CheckSpecialChar(specialChar, Form.txtFullName.Text)),
				string.Format("编号和全名均不能包含以下特殊字符:\n{0}。 ", specialChar));
			//结算单位自身的判断
			UIUtils.CheckError(operateMode == OperationMode.Append &&
				isAddChild &&
				!string.IsNullOrEmpty(Form.edtSettleBType.Value.ToString()) &&
				typeId == Form.edtSettleBType.Value.ToString(),
				"不能选择父类客户为结算单位。");

			UIUtils.CheckError(Form.txtPricename.SelectedIndex == -1, "预设售价不能为空。");

			// Blank short name and pinyin fields are filled from the full name before saving.
			GetNamePY();
			// Adding a child to a parent that has multi-code data needs the user's consent, and
			// that data is deleted before runOver saves; answering no leaves nothing saved.
			if (isAddChild) {
				var otherCodeFullName = Service.GetBtypeOtherCodeFullName(parId);
				if (string.IsNullOrEmpty(otherCodeFullName)) {
					runOver.Invoke();
				}
				else {
					var info = string.Format("客户【{0}】已经设置了往来单位多编码数据，当前操作将清空客户【{0}】往来单位多编码数据，是否继续？",
						otherCodeFullName);
					ClientCommonLibrary.Common.MessageCommonBox.ConfirmYesNo(info, isTrue => {
						if (isTrue) {
							Service.DeleteBtypeOtherCode(parId, () =>
							{
								runOver();
							});
						}
					});
				}
			}
			else {
				runOver();
			}
		}

		/// <summary>
		/// Maps the term controls to settlemode: 3 for per-period terms (day option with
		/// txtDatename index 1), 2 for month, and 1 for day terms otherwise. For example, rbRDate
		/// checked with index 0 gives 1.
		/// </summary>
		private int GetSettleMode() {
			if (Form.rbRDate.IsChecked && Form.txtDatename.SelectedIndex == 1)
				return 3;
			else if (Form.rbMonth.IsChecked)
				return 2;
			else
				return 1;
		}

		/// <summary>
		/// The term value comes from whichever input goes with the checked radio button, so the
		/// other input's value is not saved.
		/// </summary>
		private string GetSettleDate() {
			if (Form.rbRDate.IsChecked) {
				return Form.txtRdate.Text;
			}
			else {
				return Form.txtMonth.Text;
			}
		}
		//增加编辑界面特殊状态字段Hold的保存
		private void UpdateAdd(bool isCancel) {
			// Comment text loses trailing whitespace, and a missing comment is stored as an empty
			// string.
			var data = Form.SaveData(true, true);
			var addComment = data.GetValue<string>("comment", "");
			data["comment"] = string.IsNullOrEmpty(addComment) ? string.Empty : addComment.TrimEnd();
			data["settlemode"] = GetSettleMode();
			data["rdate"] = GetSettleDate();
			if (operateMode == OperationMode.Append) {
				// Settlement, area, employee and stop state are kept in initialData before the
				// insert.
				SaveFormData();
				Service.InsertBtypeInfo(
						data,
						parId,
						Form.chkStop.IsChecked ? 1 : 0,
						delegate(IHashObject result) {
							//解决往来单位多编码通过电子表格添加时缺少的bug
							if (result.GetValue<int>("result") < 0) {
								if (OnUpdateListAfterAdd != null)
									OnUpdateListAfterAdd(isAddChild, result.GetValue<string>("@NewTypeID", ""));
							}
							else {
								var right = new SetRightGroupAction();
								// Captured because isAddChild may be changed below before the
								// rights callback runs.
								var tempAddChild = this.isAddChild;
								right.SetBaseRight("C", result.GetValue<string>("@NewTypeID"), () => {
									if (OnUpdateListAfterAdd != null)
										OnUpdateListAfterAdd(tempAddChild, result.GetValue<string>("@NewTypeID", ""));
								});
							}
							// With copy checked, the form keeps most values for the next entry;
							// only the names are cleared and a new code is fetched.
							if (Form.chkCopy.IsChecked) {
								// Whichever branch runs, isAddChild ends false, so later copies in
								// this dialog are added as siblings under parId.
								this.isAddChild = this.isAddChild ? !this.isAddChild : this.isAddChild;
								//备份欲重新赋值的参数
								var ptypePriceTempSelectedIndex = Form.txtPricename.SelectedIndex;
								var ptypeDateTempSelectedIndex = Form.txtDatename.SelectedIndex;
								var theTempSaveData = initialData.Clone();
								theTempSaveData["settletypeid"] = Form.edtSettleBType.Value;
								theTempSaveData["settletypename"] = Form.edtSettleBType.Text;

								Form.txtName.Text = "";
								Form.txtNamePY.Text = "";
								//赋值
								GetNextUserCode(parId);//编码来自后台统一计算
								Form.txtPricename.SelectedIndex = ptypePriceTempSelectedIndex;
								Form.txtDatename.SelectedIndex = ptypeDateTempSelectedIndex;
								// The day range must match the kept term option: index 0 allows 0
								// to maxValue, index 1 allows 1 to 999.
								if (ptypeDateTempSelectedIndex == 0) {
									Form.txtRdate.MaxValue = maxValue;
									Form.txtRdate.MinValue = 0;
								}
								else {
									Form.txtRdate.MaxValue = 999;
									Form.txtRdate.MinValue = 1;
								}
							}
							else {
								//为了控制新增的时候系统参数已经保存的值
								CommonFunc.InitBasicFormData(Form);
								Form.rbRDate.IsChecked = true;
								DoRDClick(null, null);
								GetNextUserCode(parId);//编码来自后台统一计算

								Form.txtPricename.SelectedIndex = 1;
								Form.txtDatename.SelectedIndex = 0;
								Form.txtRdate.MaxValue = maxValue;
								Form.txtRdate.MinValue = 0;
							}

							// isCancel is true only when the save came from the close prompt, so
							// the dialog is then closed with OK.
							if (isCancel) {
								Form.DoOk();
							}
						});
			}
			else {
				Service.UpdateBtypeInfo(
						data,
						typeId,
						Form.chkStop.IsChecked ? 1 : 0,
						result => {
							// Drops the cached entry for this id so later lookups reread the
							// edited values.
							XWClientBaseInfoCache.InvalidateBaseInfoCache("bctype", typeId);
							if (OnUpdateListAfterModify != null)
								OnUpdateListAfterModify();
							Form.DoOk();
						});
			}
		}

		//产生NamePY
		internal void OnFullNameLostFocus(object sender, EventArgs e) {
			string name = Form.txtFullName.Text.Trim();
			// Unlike GetNamePY, this always replaces the pinyin code with one built from the
			// trimmed full name.
			Form.txtNamePY.Text = StringUtils.GetPinyinCode(name, false);
		}

		/// <summary>
		/// 得到名称和名称拼音码
		/// </summary>
		private void GetNamePY() {
			var name = Form.txtFullName.Text.Trim();
			if (Form.txtNamePY.Text.Trim() == "")
				Form.txtNamePY.Text = StringUtils.GetPinyinCode(name, false);
			if (Form.txtName.Text.Trim() == "")
				Form.txtName.Text = name;
		}

		private void SaveFormData() {
			initialData["settlebtypeid"] = Form.edtSettleBType.Value;
			initialData["settlebtypename"] = Form.edtSettleBType.Text;
			initialData["areatypeid"] = Form.txtArea.Value.ToString();
			initialData["areaname"] = Form.txtArea.Text;
			initialData["etypeid"] = Form.txtEmployee.Value.ToString();
			initialData["ename"] = Form.txtEmployee.Text;
			initialData["deleted"] = Form.chkStop.IsChecked;
		}

		private void GetFromData(IHashObject ndxData) {
			// A null record just gets the add defaults for price, term option and day range.
			if (ndxData == null) {
				Form.txtPricename.SelectedIndex = 1;
				Form.txtDatename.SelectedIndex = 0;
				Form.txtRdate.MaxValue = maxValue;
				Form.txtRdate.MinValue = 0;
			}
			else {
				Form.txtEmployee.Value = ndxData.GetValue<string>("etypeid");
				Form.txtEmployee.Text = ndxData.GetValue<string>("ename");
				Form.txtArea.Value = ndxData.GetValue<string>("areatypeid");
				Form.txtArea.Text = ndxData.GetValue<string>("areaname");
				Form.edtSettleBType.Value = ndxData.GetValue<string>("settletypeid");
				Form.edtSettleBType.Text = ndxData.GetValue<string>("settletypename");
				Form.chkStop.IsChecked = ndxData.GetValue<bool>("deleted");
				// Names are cleared for an add so a copy does not repeat the source's names; a
				// copy keeps its preset price through preprice, default 0.
				if (operateMode == OperationMode.Append) {
					Form.txtName.Text = "";
					Form.txtNamePY.Text = "";
					if (!PageParams.GetValue<bool>("IsCopy", false)) {
						Form.txtPricename.SelectedIndex = 1;
						Form.txtDatename.SelectedIndex = 0;
						Form.txtRdate.MaxValue = maxValue;
						Form.txtRdate.MinValue = 0;
					}
					else {
						Form.txtPricename.Value = ndxData.GetValue<int>("preprice", 0);
					}
				}

				// Reverses GetSettleMode: rdate goes to txtRdate for modes 1 and 3 and to txtMonth
				// for mode 2, and the unused input is set to "0".
				if (ndxData.GetValue<int>("settlemode") == 1) {
					Form.rbRDate.IsChecked = true;
					Form.txtRdate.Text = ndxData.GetValue<string>("rdate");
					Form.txtMonth.Text = "0";
					Form.txtRdate.IsEnabled = true;
					Form.txtDatename.IsEnabled = true;
					Form.txtMonth.IsEnabled = false;
					Form.txtDatename.SelectedIndex = 0;
					Form.txtRdate.MaxValue = maxValue;
					Form.txtRdate.MinValue = 0;
				}
				else if (ndxData.GetValue<int>("settlemode") == 2) {
					Form.rbMonth.IsChecked = true;
					Form.txtRdate.Text = "0";
					Form.txtMonth.Text = ndxData.GetValue<string>("rdate");
					Form.txtRdate.IsEnabled = false;
					Form.txtDatename.IsEnabled = false;
					Form.txtMonth.IsEnabled = true;
					Form.txtDatename.SelectedIndex = 0;
				}
				else if (ndxData.GetValue<int>("settlemode") == 3) {
					Form.rbRDate.IsChecked = true;
					Form.txtRdate.Text = ndxData.GetValue<string>("rdate");
					Form.txtMonth.Text = "0";
					Form.txtRdate.IsEnabled = true;
					Form.txtDatename.IsEnabled = true;
					Form.txtMonth.IsEnabled = false;
					Form.txtDatename.SelectedIndex = 1;
					Form.txtRdate.MaxValue = 999;
					Form.txtRdate.MinValue = 1;
				}
			}
		}

		internal void DoStopClick(object sender, EventArgs e) {
			// Acts only when stopping is being turned on during an edit.
			if (!Form.chkStop.IsChecked || operateMode != OperationMode.Edit)
				return;
			var checkTypeId = operateMode == OperationMode.Append ? "00000" : typeId;
			Service.CheckStop(checkTypeId, data => {
				// RP reports an outstanding balance and UseBySettle reports use as another unit's
				// settlement unit; with neither, stopping needs no confirmation.
				var result = data.GetValue<bool>("RP", false);
				var useBySettle = data.GetValue<bool>("UseBySettle", false);
				if (!result && !useBySettle)
					return;

				if (result) {
					string info = string.Format("往来单位[{0}]有往来余额，是否停用？", Form.txtFullName.Text);
					var arrButton = new string[] { " 是 ", " 否 " };
					// Button index 0 means yes; a second question follows when the unit is also a
					// settlement unit, and its answer decides the final state.
					MessageBox.Ask(info, arrButton, settleResult => {
						if (settleResult == 0) {
							Form.chkStop.IsChecked = true;

							if (useBySettle) {
								info = string.Format("往来单位[{0}]已被选为结算单位，是否停用？", Form.txtFullName.Text);
								MessageBox
									.Ask(info, new[] { " 是 ", " 否 " }, r1 => Form.chkStop.IsChecked = r1 == 0);
							}
						}
						else {
							Form.chkStop.IsChecked = false;
						}
					});
				}
				else {
					string info = string.Format("往来单位[{0}]已被选为结算单位，是否停用？", Form.txtFullName.Text);
					MessageBox.Ask(info, new[] { " 是 ", " 否 " }, r => Form.chkStop.IsChecked = r == 0);
				}
			});
		}

		/// <summary>
		/// Clears the text inputs and restores the default price and term selections.
		/// </summary>
		private void SetDataFieldNull() {
			Form.txtFullName.Text = "";
			Form.txtName.Text = "";
			Form.txtNamePY.Text = "";
			Form.txtTelandaddress.Text = "";
			Form.txtPhone.Text = "";
			Form.txtPerson.Text = "";
			Form.txtFax.Text = "";
			Form.txtPostcode.Text = "";
			Form.txtTaxnumber.Text = "";
			Form.txtBankandacount.Text = "";
			Form.txtBankacount.Text = "";
			Form.txtEmail.Text = "";
			Form.txtRdate.Text = "";
			Form.txtCreditLimit.Text = "";
			Form.txtComment.Text = "";
			Form.txtPricename.SelectedIndex = 1;
			Form.txtDatename.SelectedIndex = 0;
		}

		//询问是否有未保存的数据
		internal void DoClosing(object sender, System.ComponentModel.CancelEventArgs e) {
			// Setting Cancel holds the window open while the user decides; confirming runs the
			// same validation and save path with isCancel true.
			if (isEnabled) {
				e.Cancel = true;// 当操作不满足条件时 将cancel设置为true
				string message = "是否保存才编辑的基础资料？" +
								 "如果是请按[确定]按钮进行保存操作；" +
								 "如果不是请按[取消]按钮退出本模块。";
				MessageBox.Confirm(message, isOk => {
					if (isOk) {
						isEnabled = false;
						CheckData(() => {
							UpdateAdd(true);
						});
					}
					else {
						// Declining closes the form through Close(true), leaving edits unsaved.
						Form.Close(true);
					}
				});
			}
		}

		//取消编辑返回
		internal void DoCancel(object sender, EventArgs e) {
			// Closing after a cancel prompts only when the form is savable, meaning the OK button
			// is visible.
			isEnabled = Form.btnOk.IsVisible;
		}


		internal void DoLoading(object sender, EventArgs e) {
		}

		//加载时读取PtypePrice中的项
		private void IniPtypePriceName() {
			// A synchronous call; its rows give the names of the price columns.
			var ptypePrice = Service.GetPtypePriceColumn();
			//清空items里的内容
			Form.txtPricename.Items.Clear();
			Form.txtPricename.Items.Add(new ListItem { Text = "最新售价", Value = 0 });
			Form.txtPricename.Items.Add(new ListItem { Text = "本客户最新售价", Value = 1 });
			Form.txtPricename.Items.Add(new ListItem {
				Text = string.Format("客户协议价"),
				Value = 19
			});

			// Row 0 becomes value 7, row 1 is not listed, and rows from index 2 get values
			// counting up from 2.
			Form.txtPricename.Items.Add(new ListItem {
				Text = (ptypePrice[0] as IHashObject).GetValue<string>("showname"),
 				Value = 7
			});
			var pos = 2;
			for (int i = 2; i < ptypePrice.Count; i++) {
				//为了不重复添加本客户最新售价
				if (pos == 7)
					pos = 9;
				Form.txtPricename.Items.Add(new ListItem {
					Text = (ptypePrice[i] as IHashObject).GetValue<string>("showname"),
					Value = pos
				});
				pos++;
			}
			Form.txtPricename.Items.Add(new ListItem { Text = "不使用预设售价", Value = 8 });
		}

		//联动设定 end date-day or month
		internal void DoRDClick(object sender, EventArgs e) {
			// Resets happen only when the mode actually switches, detected by the input's enabled
			// state, so repeated clicks keep typed values.
			if (Form.rbRDate.IsChecked) {
				if (!Form.txtRdate.IsEnabled) {
					Form.txtRdate.IsEnabled = true;
					Form.txtDatename.IsEnabled = true;
					Form.txtMonth.Text = "0";
					Form.txtMonth.IsEnabled = false;
				}
			}
			else {
				if (!Form.txtMonth.IsEnabled) {
					Form.txtMonth.IsEnabled = true;
					// Switching to month terms starts at 1 month and forces the day option back to
					// index 0.
					Form.txtMonth.Text = "1";
					Form.txtRdate.Text = "0";
					Form.txtDatename.SelectedIndex = 0;
					Form.txtRdate.IsEnabled = false;
					Form.txtDatename.IsEnabled = false;
				}
			}
		}

		internal void DoDropDownChange(object sender, EventArgs e) {
			// Index 0 allows 0 to maxValue; any other index allows 1 to 999.
			if (Form.txtDatename.SelectedIndex == 0) {
				Form.txtRdate.MaxValue = maxValue;
				Form.txtRdate.MinValue = 0;
			}
			else {
				Form.txtRdate.MaxValue = 999;
				Form.txtRdate.MinValue = 1;
			}
			Form.txtRdate.Focus();
		}
		/// <summary>
		/// 进行系统权限判断
		/// </summary>
		private void SetFieldDisable() {
			//只有等于编辑状态的时候才进入进程
			if (!(operateMode == OperationMode.Edit))
				return;
			// Locks fields only during an edit, and only when CompanyFlag is nonzero.
			if (GlobalStaticParams.CompanyFlag == 0)
				return;

			//客户供应商等设置为只读
			if ((typeId[0]) == 's' || (typeId[0]) == 'c') {
				Form.txtUserCode.IsReadOnly = true;											//编码
				Form.txtFullName.IsReadOnly = true;											//全
				Form.txtName.IsReadOnly = true;												//全名的确认
				Form.txtNamePY.IsReadOnly = true;											//拼音声码
				Form.txtTelandaddress.IsReadOnly = true;									//通信地址

				Form.txtPhone.IsReadOnly = true;											//办公电话

				Form.txtTaxnumber.IsReadOnly = true;										//税号
				Form.txtBankandacount.IsReadOnly = true;									//银行及帐号

				Form.txtComment.IsReadOnly = true;											//备注
			}
			else if ((typeId[0]) == 'a' && GlobalStaticParams.CompanyFlag == 2) {
				Form.txtUserCode.IsReadOnly = true;											//编码
				Form.txtFullName.IsReadOnly = true;											//全
				Form.txtNamePY.IsReadOnly = true;											//拼音声码
				Form.txtName.IsReadOnly = true;												//全名的确认
				Form.txtTelandaddress.IsReadOnly = true;									//通信地址
				Form.txtPerson.IsReadOnly = true;											//联系地址

				Form.txtAttnID.IsReadOnly = true;											//联系人
				Form.txtMobile.IsReadOnly = true;											//手机
				Form.txtPhone.IsReadOnly = true;											//办公电话
				Form.txtFax.IsReadOnly = true;												//传真
				Form.txtCreditLimit.IsReadOnly = true;										//信用额度

				Form.txtPricename.IsReadOnly = true;										//售价方案
				Form.rbRDate.IsReadOnly = true;
				Form.txtRdate.IsReadOnly = true;
				Form.txtDatename.IsReadOnly = true;
				Form.rbMonth.IsReadOnly = true;

				Form.txtMonth.IsReadOnly = true;											//账期方案				
				Form.txtTaxnumber.IsReadOnly = true;										//税号
				Form.txtEmail.IsReadOnly = true;											//email地址
				Form.txtBankandacount.IsReadOnly = true;									//银行及帐号
				Form.txtPostcode.IsReadOnly = true;											//邮编

				Form.txtBankacount.IsReadOnly = true;//银行账户
				Form.txtTaxRegNum.IsReadOnly = true;  //发票税号				
				Form.txtComment.IsReadOnly = true;											//备注
				Form.txtComment1.IsReadOnly = true;

				Form.txtComment2.IsReadOnly = true;
				Form.txtComment3.IsReadOnly = true;
				Form.txtComment4.IsReadOnly = true;						
				Form.txtComment5.IsReadOnly = true;
				Form.txtComment6.IsReadOnly = true;

				Form.txtComment7.IsReadOnly = true;
				Form.txtComment8.IsReadOnly = true;
			}
		}
	}
}
