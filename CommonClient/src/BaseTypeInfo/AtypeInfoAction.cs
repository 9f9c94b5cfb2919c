/*
 * Drives the entry and edit page for one accounting subject. Initialize reads the page parameters,
 * sets the default direction and visibility, and for a new record asks the service for the next
 * code. Saving runs the local checks in CheckData and then the server check CheckBeforeAU. A new
 * record then goes through CheckBeforeInsert, InsertAtype and SetBaseRight. An edit goes through
 * CheckBeforeUpdate and UpdateAtype, then reloads the navigation list. The OK button's Tag
 * switches between unlocking the fields and saving, and the field icount tallies the
 * auxiliary-accounting checkboxes that CheckData limits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Common;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonServer.BaseTypeInfo.Proxy;
using ClientCommonLibrary.Common;

namespace CommonClient.BaseTypeInfo
{
	/// <summary>
	/// Action：会计科目录入
	/// </summary>	
	public class AtypeInfoAction : PageAction<AtypeInfoForm, AtypeInfoServiceProxy>
	{
		/// <summary>
		/// True when the page opens to add a record. SaveData then inserts instead of updating, and
		/// Initialize hides ckbfengc and hpNext.
		/// </summary>
		private bool isAdd;
		/// <summary>
		/// Mode string from the page parameters. "S" and "N" set the default direction in
		/// Initialize, "S" picks the CheckOutIn message, and the value fills the first insert slot.
		/// </summary>
		private string cmode;
		/// <summary>
		/// Type id of the shown record. It fills the first update slot, is matched against reloaded
		/// rows, and is replaced by GetInfo when navigating.
		/// </summary>
		private string typeId;
		/// <summary>
		/// Reference code. GetNextUserCode starts from it, CheckOutIn compares its first two digits
		/// with the entered code, and reloads and navigation replace it.
		/// </summary>
		private string userCode;
		/// <summary>
		/// Running count of checked auxiliary-accounting boxes. GetIcount recounts it from zero,
		/// each checkbox handler adds or subtracts one, and CheckData rejects values above three.
		/// </summary>
		private int icount;
		/// <summary>
		/// Navigation rows holding only id and typeid. Position n is shown when indexid is n, so
		/// indexid 1 means list[0].
		/// </summary>
		private HashObjectList list;
		private string nextId;
		private string parid;
		/// <summary>
		/// Static, so one value is shared by every instance of this action. Initialize overwrites
		/// it whenever a page opens.
		/// </summary>
		private static int leveal;
		/// <summary>
		/// Also static. A value of 0 lets Initialize show ckbfengc, and the value is passed on to
		/// GetNextUserCode.
		/// </summary>
		private static int sonnum = 0;

		/// <summary>
		/// 表示初始化时数据已经提交到数据库了
		/// </summary>
		bool IsSuccess = false;
		/// <summary>
		/// One-based position of the shown record in list. It is -1 until Initialize reads the id
		/// parameter. During a reload it stays 0 if the edited typeid is not found.
		/// </summary>
		int indexid = -1;
		/// <summary>
		/// 初始化 AtypeInfoAction 类的新实例。
		/// </summary>
		/// <param name="form">
		/// Action里绑定的窗体
		/// </param>
		public AtypeInfoAction(AtypeInfoForm form)
			: base(form)
		{
		}
		/// <summary>
		/// 初始化 AtypeInfoAction 类的新实例。
		/// </summary>
		public AtypeInfoAction()
			: base()
		{
		}
		
		/// <summary>
		/// 创建AtypeInfo页面
		/// </summary>
		/// <returns>返回创建出的AtypeInfo页面对象</returns>
		protected override AtypeInfoForm CreateForm()
		{
			return GamlReader.LoadForm<AtypeInfoForm>(@"BaseTypeInfo/AtypeInfo.gaml");
		}

		/// <summary>
		/// 由窗口体系自动调用，初始化完成时调用
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			isAdd = PageParams.GetValue<bool>("isAdd");
			cmode = PageParams.GetValue<string>("cmode");
			typeId = PageParams.GetValue<string>("typeId");
			userCode = PageParams.GetValue<string>("userCode");
			nextId = PageParams.GetValue<string>("nextId");
			parid = PageParams.GetValue<string>("id");
			list = PageParams.GetValue<HashObjectList>("TypeIdList");
			string direction = PageParams.GetValue<string>("direction");
			leveal = PageParams.GetValue<int>("leveal");
			sonnum = PageParams.GetValue<int>("sonnum");
			// For new records the block below hides ckbfengc again, so it stays visible only when
			// editing a subject with no children.
			if (sonnum == 0)
				Form.ckbfengc.IsVisible = true;
			if (isAdd)
			{
				Form.ckbfengc.IsVisible = false;
				if (cmode == "S")
				{
					// A new child at level 2 (leveal 1) defaults to index 0. Deeper levels follow
					// the server context value GetParentDirector: "d" gives index 0, anything else
					// gives 1.
					if (leveal + 1 == 2)
						Form.dpDirection.SelectedIndex = 0;
					else if (leveal + 1 > 2)
						Form.dpDirection.SelectedIndex = ServerContext["GetParentDirector"].ToString() == "d" ? 0 : 1;
				}
				if (cmode == "N")
				{
					// In "N" mode the direction parameter decides directly: "d" gives index 0,
					// otherwise 1.
					Form.dpDirection.SelectedIndex = direction == "d" ? 0 : 1;
				}
			}

			if (isAdd)
			{
				Form.hpNext.IsVisible = false;
				// Both branches make the same call. The reply fills edtUserCode later, in the
				// service callback.
				if (cmode == "N")
				{
					GetNextUserCode(userCode, sonnum);
				}
				else
					GetNextUserCode(userCode,sonnum);
			}
			// The project selector gets the enabled and include-stopped options plus the IsAtype
			// flag. The currency selector gets an empty option list.
			SetXWSelectorSelectOptionsM(Form.txtProjectName, new List<BaseSelectOption>() 
				{ BaseSelectOption.IsEnabled, BaseSelectOption.IsIncludeStop });
			SetXWSelectorSelectOptions(Form.txtForeignCurrency,new List<BaseSelectOption>());
			//指示按钮是否可用
			indexid = PageParams.GetValue<int>("id");
			if (indexid >= 0)
				CheckFormationButtonEnabled(indexid - 1);

			// Opening in Update mode calls RfreshUI(false). That unlocks the editable fields and
			// disables navigation at once, so no Modify click is needed first.
			if (PageParams.GetValue<string>("opMode") == "Update")
			{
				RfreshUI(false);
			}
			// The C and B boxes exclude each other, so whichever is already checked disables the
			// other.
			if (Form.chkCType.IsChecked)
				Form.chkBType.IsEnabled = false;
			if (Form.chkBType.IsChecked)
				Form.chkCType.IsEnabled = false;
			// Queued on the dispatcher, so it runs after Initialize returns. A currency value that
			// converts to 0 is blanked, so the selector shows nothing.
			Form.Dispatcher.BeginInvoke(new Action(() =>
			{
				if (AppUtils.ToInt32(Form.txtForeignCurrency.Value) == 0)
					Form.txtForeignCurrency.Value = "";
			}));


		}

		/// <summary>
		/// SetXWSelectorSelectOptions
		/// </summary>
		///<param name="seEdit">seEdit</param>
		/// <param name="selectOptions">selectOptions</param>
		protected void SetXWSelectorSelectOptionsM(XWSelectorEdit seEdit, List<BaseSelectOption> selectOptions)
		{
			// Sets the option list and also IsAtype. SetXWSelectorSelectOptions further down sets
			// only the option list.
			seEdit.SelectorPageParams["SelectOption"] = selectOptions;
			seEdit.SelectorPageParams["IsAtype"] = true ;
		}
		#region 录入

		/// <summary>
		/// 返回下一个userCode
		/// </summary>
		/// <param name="usercode">usercode</param>
		/// <param name="sonnum">sonnum</param>
		private void GetNextUserCode(string usercode,int sonnum)
		{
			// Sends the mode, level and child count to the service. An empty reply leaves the code
			// box alone. Otherwise the reply is parsed as a decimal and written back, which drops
			// leading zeros: "0101" becomes "101".
			Service.GetNextUserCode(cmode, usercode, leveal, sonnum, delegate(string userCode)
			{
				if (userCode != "")
					Form.edtUserCode.Text = Convert.ToDecimal(userCode).ToString();
			});
		}
		/// <summary>
		/// 检查UserCode是不是数字
		/// </summary>
		private void CheckUserCodeNumber()
		{
			// NumberUtils.IsDecimal decides here. CheckUserCode has already tested the same code
			// character by character.
			UIUtils.CheckError(!NumberUtils.IsDecimal(Form.edtUserCode.Text), "科目编号里不能有非0~9的字符出现。");
		}

		/// <summary>
		/// 会计科目发生变化事件
		/// </summary>		
		public event DataUpdateEventHandler OnDataUpdate;

		private void SaveData()
		{
			// Each CheckError throws on the first failure, so invalid input stops here before any
			// service call.
			CheckData();
			// The pinyin field is filled from the full name only when the user left it blank.
			if (string.IsNullOrEmpty(Form.edtNamePy.Text))
				Form.edtNamePy.Value = StringUtils.GetPinyinCode(Form.edtFullName.Value.ToString().Trim());
			// The snapshot is taken after the pinyin fill, so data carries the generated namepy.
			IHashObject data = Form.SaveData();
			// An empty currency value is sent as "0" so AppUtils.ToInt32 gets a number.
			string wb=Form.txtForeignCurrency.Value.ToString() == string.Empty ? "0" : Form.txtForeignCurrency.Value.ToString();
			Service.CheckBeforeAU(AppUtils.ToInt32(wb), Form.txtProjectName.Value.ToString(), delegate (IHashObject wobj)
			{
				// Fails when foreign currency is ticked but the server reports Wb false for the
				// chosen currency.
				UIUtils.CheckError(Form.chkWaibi.IsChecked && !wobj.GetValue<bool>("Wb"), string.Format("外币[{0}]已被删除,请重新选择。", Form.txtForeignCurrency.Text));
				//添加会计科目
				if (isAdd)
				{
					// Insert parameters are positional, 26 slots. Full name fills slots 3 and 4,
					// and slots 7, 23, 24 and 25 are fixed. An unticked quantity, project or
					// currency box sends an empty or zero companion value, so stale text is never
					// stored.
					object[] param = new object[26];
					param[0] = cmode; param[1] = typeId; param[2] = Atype.TableName;
					param[3] = data.GetValue<string>("fullname"); param[4] = data.GetValue<string>("fullname");
					param[5] = data.GetValue<string>("usercode"); param[6] = data.GetValue<string>("comment");
					param[7] = 0; param[8] = data.GetValue<string>("namepy");
					param[9] = data.GetValue<string>("direction2"); param[10] = data.GetValue<bool>("checkcash") ? 1 : 0;
					param[11] = data.GetValue<bool>("checkdep2") ? 1 : 0;
					param[12] = data.GetValue<bool>("checketype2") ? 1 : 0;
					param[13] = Form.chkCType.IsChecked ? 1 : 0;
					param[14] = Form.chkBType.IsChecked ? 1 : 0;
					param[15] = Form.chkQType.IsChecked ? 1 : 0;
					param[16] = Form.chkQType.IsChecked ? Form.txtqty.Text.ToString() : "";
					param[17] = Form.chkMType.IsChecked ? 1 : 0;
					param[18] = Form.chkMType.IsChecked ? Form.txtProjectName.Value.ToString() : "";
					param[19] = Form.chkWaibi.IsChecked ? 1 : 0;
					param[20] = Form.chkWaibi.IsChecked ? AppUtils.ToInt32(Form.txtForeignCurrency.Value.ToString()) : 0;
					param[21] = Form.chkJType.IsChecked ? 1 : 0;
					param[22] = Form.ckbfengc.IsChecked ? 1 : 0;
					param[23] = 0;
					param[24] = 0;
					param[25] = string.Empty;
					Service.CheckBeforeInsert(param, result =>
					{
						// A negative ret other than -50 stops with the server message. -50 asks
						// for confirmation before inserting, and any other ret inserts directly.
						double ret = result.GetValue<int>("ret");
						UIUtils.CheckError(ret < 0 && ret != -50, ((IDictionary<string, object>)result)["prm_ErrorMsg"].ToString());
						if (ret == -50)
						{
							string msg = ((IDictionary<string, object>)result)["prm_ErrorMsg"].ToString() + ",是否要对其分类？";
							MessageBox.ConfirmOk(msg, () =>
							{
								Service.InsertAtype(param, resultObj =>
								{
									// A negative ret from the insert ends quietly: no rights, no
									// refresh and no next code.
									if (resultObj.GetValue<int>("ret", 0) < 0)
										return;
									SetRightGroupAction ac = new SetRightGroupAction();
									// Rights are set for the new type id first. All form updates
									// wait for this callback.
									ac.SetBaseRight("A", resultObj.GetValue<string>("@NewTypeID"), delegate()
									{
										Form.code.Value = data.GetValue<string>("usercode");
										// A 10-character typeId in "S" mode shows a reminder, and
										// the refresh waits until the message closes.
										if (PageParams.GetValue<string>("typeId").Length == 10 && PageParams.GetValue<string>("cmode") == "S")
											MessageBox.Show(@"请同时在资产负债表、利润表等财务报表的公式中添加该科目，否则可能造成报表数据不准确。", () =>
											{
												if (OnDataUpdate != null)
													OnDataUpdate(true);
												Form.Refresh();
												IsSuccess = true;
												// This confirmed path sets IsSuccess and passes
												// sonnum. The direct path below passes 1 and leaves
												// IsSuccess unchanged.
												GetNextUserCode(userCode, sonnum);
											});
										else
										{
											if (OnDataUpdate != null)
												OnDataUpdate(true);
											Form.Refresh();
											IsSuccess = true;
											GetNextUserCode(userCode, sonnum);
										}
									});
								});
							}
							);

						}
						else
						{
							Service.InsertAtype(param, resultObj =>
							{
								if (resultObj.GetValue<int>("ret", 0) < 0)
									return;
								SetRightGroupAction ac = new SetRightGroupAction();
								ac.SetBaseRight("A", resultObj.GetValue<string>("@NewTypeID"), delegate()
								{
									Form.code.Value = data.GetValue<string>("usercode");
									if (PageParams.GetValue<string>("typeId").Length == 10 && PageParams.GetValue<string>("cmode") == "S")
										MessageBox.Show(@"请同时在资产负债表、利润表等财务报表的公式中添加该科目，否则可能造成报表数据不准确。", () =>
										{
											if (OnDataUpdate != null)
												OnDataUpdate(true);
											Form.Refresh();
											GetNextUserCode(userCode, 1);
										});
									else
									{
										if (OnDataUpdate != null)
											OnDataUpdate(true);
										Form.Refresh();
										GetNextUserCode(userCode, 1);
									}
								});
							});
						}
					});
				}
				else//更新
				{
					// Update parameters have 22 slots and start with typeId alone. They have no
					// fixed slot 7 and no trailing empty string, so each field sits two or three
					// slots earlier than in the insert layout; direction2 is slot 6 here and slot
					// 9 there.
					object[] param = new object[22];

					param[0] = typeId;
					param[1] = data.GetValue<string>("fullname");
					param[2] = data.GetValue<string>("fullname");
					param[3] = data.GetValue<string>("usercode");
					param[4] = data.GetValue<string>("comment");
					param[5] = data.GetValue<string>("namepy");
					param[6] = data.GetValue<string>("direction2");
					param[7] = data.GetValue<bool>("checkcash") ? 1 : 0;
					param[8] = data.GetValue<bool>("checkdep2") ? 1 : 0;
					param[9] = data.GetValue<bool>("checketype2") ? 1 : 0;
					param[10] = Form.chkCType.IsChecked ? 1 : 0;
					param[11] = Form.chkBType.IsChecked ? 1 : 0;
					param[12] = Form.chkQType.IsChecked ? 1 : 0;
					param[13] = Form.chkQType.IsChecked ? Form.txtqty.Text.ToString() : "";
					param[14] = Form.chkMType.IsChecked ? 1 : 0;
					param[15] = Form.chkMType.IsChecked ? Form.txtProjectName.Value.ToString() : "";
					param[16] = Form.chkWaibi.IsChecked ? 1 : 0;
					param[17] = Form.chkWaibi.IsChecked ? AppUtils.ToInt32(Form.txtForeignCurrency.Value.ToString()) : 0;
					param[18] = Form.chkJType.IsChecked ? 1 : 0;
					param[19] = Form.ckbfengc.IsChecked ? 1 : 0;
					param[20] = 0;
					param[21] = 0;

					Service.CheckBeforeUpdate(param, result =>
						{
							// The update check reports through prm_AppCode. -22 asks whether to
							// continue, and any other negative shows the message and stops.
							int ret = result.GetValue<int>("prm_AppCode");
							if (ret < 0)
							{
								string msg = result.GetValue<string>("prm_ErrorMsg");
								if (ret == -22)
								{
									MessageBox.ConfirmOk(msg + "，是否继续？", () =>
										{
											Service.UpdateAtype(param, success =>
											{
												if (success)
												{
													Form.code.Value = data.GetValue<string>("usercode");
													if (OnDataUpdate != null)
														OnDataUpdate(true);
													IsSuccess = true;
													string KindId = PageParams.GetValue<string>("KindId");
													// After a successful update the rows for KindId are
													// reloaded. The form is rebound to the row whose
													// typeid matches, and indexid becomes that row's
													// one-based position.
													Service.GetData(KindId, delegate(IList atypeList)
														{
															list.Clear();
															indexid = 0;
															for (int i = 0; i < atypeList.Count; i++)
															{
																IHashObject typeObject = (IHashObject)atypeList[i];
																IHashObject hashObject = new HashObject();
																hashObject["id"] = typeObject.GetValue<int>("id");
																hashObject["typeid"] = typeObject.GetValue<string>("typeid");
																list.Add(hashObject);
																if (typeId == typeObject.GetValue<string>("typeid"))
																{
																	if (AppUtils.ToInt32(typeObject.GetValue<string>("checkwaibiid", "")) == 0)
																		typeObject["checkwaibiid"] = "";
																	Form.DataSource = typeObject;
																	Form.ckbfengc.IsVisible = typeObject.GetValue<int>("sonnum") == 0;
																	indexid = i + 1;
																	userCode = typeObject.GetValue<string>("usercode");
																}
															}
															// IsSuccess is already true, so RefreshButton
															// switches OK to Modify and locks the fields. If no
															// row matched and the list has rows, record 1 is
															// loaded instead.
															RefreshButton();
															if (list.Count > 0 && indexid == 0)
															{
																indexid = 1;
																GetInfo(indexid);
															}
															else
																CheckFormationButtonEnabled(indexid - 1);
														});
												}
											});
										});
								}
								else
									MessageBox.Show(msg);
							}
							else
							{
								Service.UpdateAtype(param, success =>
									{
										if (success)
										{
											Form.code.Value = data.GetValue<string>("usercode");
											if (OnDataUpdate != null)
												OnDataUpdate(true);
											IsSuccess = true;
											string KindId = PageParams.GetValue<string>("KindId");
											// Here indexid is reset before the request, whereas
											// the confirmed branch resets it inside the callback.
											// Either way 0 means "not found" when the loop ends.
											indexid = 0;
											Service.GetData(KindId, delegate(IList atypeList)
											{
												list.Clear();
												for (int i = 0; i < atypeList.Count; i++)
												{
													IHashObject typeObject = (IHashObject)atypeList[i];
													IHashObject hashObject = new HashObject();
													hashObject["id"] = typeObject.GetValue<int>("id");
													hashObject["typeid"] = typeObject.GetValue<string>("typeid");
													list.Add(hashObject);
													if (typeId == typeObject.GetValue<string>("typeid"))
													{
														if (AppUtils.ToInt32(typeObject.GetValue<string>("checkwaibiid", "")) == 0)
															typeObject["checkwaibiid"] = "";
														Form.DataSource = typeObject;
														Form.ckbfengc.IsVisible = typeObject.GetValue<int>("sonnum") == 0;
														indexid = i + 1;
														userCode = typeObject.GetValue<string>("usercode");
													}
												}
												RefreshButton();
												if (list.Count > 0 && indexid == 0)
												{
													indexid = 1;
													GetInfo(indexid);
												}
												else
													CheckFormationButtonEnabled(indexid - 1);
											});
										}
									});
							}
						});
				}
			});
		}


		/// <summary>
		/// 录入完进行刷新
		/// </summary>
		/// <param name="indexid">indexid</param>
		private void AfterUpdate(int indexid)
		{
			// Reloads the rows under parid. On the pass where the indexid argument equals i + 1,
			// it binds hobj to the form and takes typeId and id from it.
			Service.GetData(parid, data =>
			{
				list.Clear();
				for (int i = 0; i < data.Count; i++)
				{
					IHashObject hobj = (IHashObject)data[0];
					list[i]["id"] = hobj.GetValue<int>("id");
					list[i]["typeid"] = hobj.GetValue<int>("typeid");
					if (indexid == i + 1)
					{
						if (AppUtils.ToInt32(hobj.GetValue<string>("checkwaibiid", "")) == 0)
							hobj["checkwaibiid"] = "";
						Form.DataSource = hobj;
						Form.id.Value = hobj["id"];
						Form.ckbfengc.IsVisible = hobj.GetValue<int>("sonnum") == 0;
						typeId = hobj["typeid"].ToString();
					}
				}
			});
		}

		/// <summary>
		/// 检查数据是否正确
		/// </summary>
		private void CheckData()
		{
			// Checks run in this order and the first failure throws, so the user sees one message
			// at a time. The length limit ignores spaces, so 26 digits fail and "12 34" counts as
			// 4.
			UIUtils.CheckError(string.IsNullOrEmpty(Form.edtFullName.Value.ToString()), @"科目全名不能为空。");
			UIUtils.CheckError((Form.edtUserCode.Text.Replace(" ", "").Length > 25), string.Format(@"科目编号不能超过25位。"));
			UIUtils.CheckError(string.IsNullOrEmpty(Form.edtUserCode.Value.ToString()), @"科目编号不能为空。");
			CheckUserCode();
			BaseCheckSpecialChar(Form.edtUserCode.Text,Form.edtFullName.Text);
			UIUtils.CheckError(Form.dpDirection.Value == null, "借贷方向不能为空！");
			UIUtils.CheckError((Form.chkQType.IsChecked && Form.txtqty.Value.ToString().Trim() == ""), "如果你选择了核算数量，就必须录入单位信息。");
			// With four boxes ticked the tally is 4 and saving is refused.
			UIUtils.CheckError(icount > 3, "辅助核算种类的数量（不包括使用外币和核算现金流量）不能超过三个，请重新选择。");
			CheckUserCodeNumber();
			//检查用户增加一级修改一级时移出不可以
			string Outin = CheckOutIn();
			// An empty string from CheckOutIn means no objection.
			UIUtils.CheckError(Outin != "", Outin);


		}
		/// <summary>
		/// 检查编号和全名是否包含特殊字符
		/// </summary>
		/// <param name="usercode"></param>
		/// <param name="fullname"></param>
		private void BaseCheckSpecialChar(string usercode, string fullname)
		{
			// The disallowed characters are passed as one comma-separated string. The error
			// message shows that string exactly as written.
			string strDisallow = "(,%,),&,`,;,',\"";
			UIUtils.CheckError(CommonFunc.CheckSpecialChar(strDisallow, usercode) || CommonFunc.CheckSpecialChar(strDisallow, fullname),
				string.Format("编号和全名均不能包含以下特殊字符:\n{0}。 ", strDisallow));
		}

		/// <summary>
		///检查科目编号
		/// </summary>
		private void CheckUserCode()
		{

			// char.IsNumber is true for any Unicode numeric character, not only 0 to 9.
			// CheckUserCodeNumber later runs NumberUtils.IsDecimal on the text.
			string sVal = Form.edtUserCode.Value.ToString();
			for (int i = 0; i < sVal.Length; i++)
			{
				UIUtils.CheckError(!char.IsNumber(sVal[i].ToString(), 0), "科目编号里面不能有非0~9的字符出现。");
			}

		}

		private string CheckOutIn()
		{
			string ret = "";
			// The check applies only when the reference code has four characters and starts with
			// "6" under trade type "5", or with "5" under any other trade type.
			if (userCode.Length == 4)
			{
				string tradeAtype = ServerContext["GetTradeAtype"].ToString();
				if ((tradeAtype == "5" && userCode.Substring(0, 1) == "6") || (tradeAtype != "5" && userCode.Substring(0, 1) == "5"))
				{
					if (CheckATypeInOut(userCode, 0, tradeAtype))
					{
						if (cmode == "S")
							ret = "请不要选中收入类科目添加费用类科目。";
						else
							ret = "修改会计科目时收入类科目和费用类科目不能跨类别。";

					}
					// Both directions are checked. If both are true, this second message wins
					// because it is assigned last.
					if (CheckATypeInOut(userCode, 1, tradeAtype))
					{
						if (cmode == "S")
							ret = "请不要选中费用类科目添加收入类科目。";
						else
							ret = "修改会计科目时收入类科目和费用类科目不能跨类别。";

					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Compares the first two digits of the reference code (a) with those of the entered code
		/// (b). The cmode parameter here is the direction flag 0 or 1 and hides the field of the
		/// same name. Under trade type "5" the boundary is 63; otherwise it is 53, and direction 1
		/// also needs b of at least 50. Example: trade type "5", reference 6301 and entered 6401
		/// give a = 63 and b = 64, so direction 0 is true. Substring(0, 2) throws if the entered
		/// code is shorter than two characters.
		/// </summary>
		private bool CheckATypeInOut(string usercode, int cmode, string tradeAtype)
		{
			int a = AppUtils.ToInt32(usercode.Substring(0, 2));
			int b = AppUtils.ToInt32(Form.edtUserCode.Text.Substring(0, 2));
			if (tradeAtype == "5")
			{
				if (cmode == 0)
					return a <= 63 && b > 63
					&& !(b < 60);
				else
					return a > 63 && !(b > 63);
			}
			else
			{
				if (cmode == 0)
					return a <= 53 && b > 53;
				else
					return a > 53 && b <= 53 && !(b < 50);
			}
		}



		/// <summary>
		/// 当名称改变时
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		internal void DoNameChanged(object sender, EventArgs e)
		{
			// Rebuilds the pinyin field from its own current text. FullNameLostFocus instead
			// derives it from the full name.
			Form.edtNamePy.Value = StringUtils.GetPinyinCode(Form.edtNamePy.Value.ToString().Trim());
		}

		/// <summary>
		/// 设置控件不可用
		/// </summary>
		/// <param name="value">value</param>
		private void SetControlsEnabled(bool value)
		{
			// Skips controls whose type name contains Button or Panel, and the lbltitle label.
			// Then the three companion inputs are disabled whatever value is passed, so RfreshUI
			// and the checkbox handlers must re-enable them.
			for (int i = 0; i < Form.Controls.Count; i++)
			{
				if (Form.Controls[i].GetType().ToString().Contains("Button") || Form.Controls[i].GetType().ToString().Contains("Panel"))
					continue;
				else if (Form.Controls[i].Name == "lbltitle")
					continue;
				else
					Form.Controls[i].IsEnabled = value;
			}
			Form.txtProjectName.IsEnabled = false;
			Form.txtqty.IsEnabled = false;
			Form.txtForeignCurrency.IsEnabled = false;
		}

		/// <summary>
		/// 改变按钮的状态
		/// </summary>
		private void RefreshButton()
		{
			// Applies only after a successful edit. OK becomes Modify with Tag 1 and all four
			// navigation buttons are enabled; callers then narrow them with
			// CheckFormationButtonEnabled.
			if (!isAdd && IsSuccess)
			{
				Form.btnOK.Tag = 1;
				Form.btnOK.Text = "修改";
				SetControlsEnabled(false);
				Form.btnFirst.IsEnabled = true;
				Form.btnPrior.IsEnabled = true;
				Form.btnNext.IsEnabled = true;
				Form.btnLast.IsEnabled = true;
			}
		}

		/// <summary>
		/// 更改界面
		/// </summary>
		/// <param name="isConfirm">isConfirm</param>
		private void RfreshUI(bool isConfirm)
		{
			// DoConfirm passes true when Tag is 0, so this saves. Any other tag unlocks the form
			// and resets Tag to 0.
			if (isConfirm)
			{
				SaveData();
			}
			else
			{
				Form.btnOK.Tag = 0;
				Form.btnOK.Text = "确定";
				// When CompanyFlag is 2, the fields stay locked. Only ckbfengc is enabled, plus
				// the currency selector when currency is ticked.
				if (GlobalStaticParams.CompanyFlag==2)
				{
					SetControlsEnabled(false);
					Form.ckbfengc.IsEnabled = true;
					if (Form.chkWaibi.IsChecked)
						Form.txtForeignCurrency.IsEnabled = true;
				}
				else
				{
					SetControlsEnabled(true);
					SetBAndCEnable();
					// icount is recounted here so the later plus-one and minus-one handlers start
					// from the true tally.
					GetIcount();
					if (Form.chkMType.IsChecked)
						Form.txtProjectName.IsEnabled = true;
					if (Form.chkQType.IsChecked)
						Form.txtqty.IsEnabled = true;
					if (Form.chkWaibi.IsChecked)
						Form.txtForeignCurrency.IsEnabled = true;
				}
				Form.btnFirst.IsEnabled = false;
				Form.btnPrior.IsEnabled = false;
				Form.btnNext.IsEnabled = false;
				Form.btnLast.IsEnabled = false;
			}
		}

		/// <summary>
		/// 得到辅助核算的总数量
		/// </summary>
		private void GetIcount()
		{
			icount = 0;
			if (Form.chkBType.IsChecked)
				icount = icount + 1;
			if (Form.chkCType.IsChecked)
				icount = icount + 1;
			if (Form.chkDType.IsChecked)
				icount = icount + 1;
			if (Form.chkEType.IsChecked)
				icount = icount + 1;
			if (Form.chkMType.IsChecked)
				icount = icount + 1;
			if (Form.chkQType.IsChecked)
				icount = icount + 1;
		}


		/// <summary>
		/// 确认，修改按钮处理
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		internal void DoConfirm(object sender, EventArgs e)
		{
			// A query-only account set stops here before anything else. The sender's Tag is then
			// read as an int.
			UIUtils.CheckError( !VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

			int tag = (int)(sender as Button).Tag;
			RfreshUI(tag == 0);
		}

		/// <summary>
		/// 处理此界面的取消请求。
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		internal void DoCancel(object sender, EventArgs e)
		{
			Form.DoCancel();
		}


		/// <summary>
		/// 现金个数发生变化
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		internal void DoCBChange(object sender, EventArgs e)
		{
			// Checking C disables B and adds one to icount, and unchecking reverses both. The
			// tally is right only if it started from GetIcount.
			if (Form.chkCType.IsChecked)
			{
				Form.chkBType.IsEnabled = false;
				icount = icount + 1;
			}
			else
			{
				Form.chkBType.IsEnabled = true;
				icount = icount - 1;
			}
		}

		/// <summary>
		/// 现金流量改变
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		internal void DoBTypeChange(object sender, EventArgs e)
		{
			// Mirrors DoCBChange with B and C swapped.
			if (Form.chkBType.IsChecked)
			{
				Form.chkCType.IsEnabled = false;
				icount = icount + 1;
			}
			else
			{
				Form.chkCType.IsEnabled = true;
				icount = icount - 1;
			}
		}


		/// <summary>
		/// 数量变化时
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		internal void DoQtyOnChange(object sender, EventArgs e)
		{
			if (Form.chkQType.IsChecked)
			{
				Form.txtqty.IsEnabled = true;
				icount = icount + 1;
			}
			else
			{
				// Unchecking clears the unit text, so SaveData sends an empty unit.
				Form.txtqty.IsEnabled = false;
				Form.txtqty.Text = "";
				icount = icount - 1;
			}
		}

		/// <summary>
		/// 项目核算发生改变时
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		internal void DoMTypeOnchange(object sender, EventArgs e)
		{
			if (Form.chkMType.IsChecked)
			{
				Form.txtProjectName.IsEnabled = true;
				icount = icount + 1;
			}
			else
			{
				// Both Text and Value are cleared, so the saved project is empty.
				Form.txtProjectName.IsEnabled = false;
				Form.txtProjectName.Text = "";
				Form.txtProjectName.Value = string.Empty;
				icount = icount - 1;
			}
		}

		/// <summary>
		/// 核算部分发生改变时
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		internal void DTypeOnChange(object sender, EventArgs e)
		{
			if (Form.chkDType.IsChecked)
				icount = icount + 1;
			else
				icount = icount - 1;
		}

		/// <summary>
		/// 人员核算部分发生增加
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		internal void EtypeOnChange(object sender, EventArgs e)
		{
			if (Form.chkEType.IsChecked)
				icount = icount + 1;
			else
				icount = icount - 1;
		}

		internal void FullNameLostFocus(object sender, EventArgs e)
		{
			Form.edtNamePy.Value = StringUtils.GetPinyinCode(Form.edtFullName.Value.ToString().Trim());
		}

		/// <summary>
		/// 设置按钮是否可用
		/// </summary>
		/// <param name="id">id</param>
		private void CheckFormationButtonEnabled(int id)
		{
			// id is zero-based here. With 5 rows and id 0 only Next and Last are enabled; with id
			// 4 only First and Prior.
			Form.btnFirst.IsEnabled = list.Count > 0 && id > 0;
			Form.btnPrior.IsEnabled = list.Count > 0 && id > 0;
			Form.btnNext.IsEnabled = list.Count > 0 && id < list.Count - 1;
			Form.btnLast.IsEnabled = list.Count > 0 && id < list.Count - 1;
		}

		/// <summary>
		/// 刷新第一条数据
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		internal void DoFirst(object sender, EventArgs e)
		{
			indexid = 1;
			GetInfo(indexid);
		}

		/// <summary>
		/// 刷新上一条数据
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		internal void DoPrior(object sender, EventArgs e)
		{
			// An out-of-range position wraps to record 1, so Prior from the first record stays on
			// the first.
			indexid--;
			if (indexid < 1 || indexid > list.Count)
				indexid = 1;
			GetInfo(indexid);
		}

		/// <summary>
		/// 刷新下一条数据
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		internal void DoNext(object sender, EventArgs e)
		{
			indexid++;
			// Next from the last record becomes list.Count + 1, which wraps to record 1.
			if (indexid < 1 || indexid > list.Count)
				indexid = 1;
			GetInfo(indexid);
		}

		/// <summary>
		/// 刷新最后一条数据
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">e</param>
		internal void DoLast(object sender, EventArgs e)
		{
			// list.Count is the one-based position of the last row.
			indexid = list.Count;
			GetInfo(indexid);
		}

		/// <summary>
		/// 得到对应的会计科目信息
		/// </summary>
		/// <param name="id">id</param>
		private void GetInfo(int id)
		{
			// Turns the one-based id into a list index. The buttons update right away, before the
			// service reply rebinds the form and sets userCode and typeId.
			IHashObject obj = list[id - 1];
			Service.GetAtypeInfo(obj["typeid"].ToString(), atypeInfo =>
				{
					// A currency id of 0 is blanked so the selector shows nothing.
					if (AppUtils.ToInt32(atypeInfo.GetValue<string>("checkwaibiid", "")) == 0)
						atypeInfo["checkwaibiid"] = "";
					Form.DataSource = atypeInfo;
					Form.id.Value = obj["id"];
					Form.ckbfengc.IsVisible = atypeInfo.GetValue<int>("sonnum") == 0;
					userCode = atypeInfo.GetValue<string>("usercode");
					typeId = obj["typeid"].ToString();
				});
			CheckFormationButtonEnabled(id - 1);
		}

		/// <summary>
		/// 设置BC核算互斥
		/// </summary>
		private void SetBAndCEnable()
		{
			// Sets each box's availability from the other's current check state.
			Form.chkBType.IsEnabled = !Form.chkCType.IsChecked;
			Form.chkCType.IsEnabled = !Form.chkBType.IsChecked;
		}

		/// <summary>
		/// SetXWSelectorSelectOptions
		/// </summary>
		///<param name="seEdit">seEdit</param>
		/// <param name="selectOptions">selectOptions</param>
		protected void SetXWSelectorSelectOptions(XWSelectorEdit seEdit, List<BaseSelectOption> selectOptions)
		{
			seEdit.SelectorPageParams["SelectOption"] = selectOptions;
		}

		internal void DoJTypeChange(object sender, EventArgs e)
		{
			// Moves icount like the other auxiliary boxes, although GetIcount does not count this
			// box.
			if (Form.chkJType.IsChecked)
				icount = icount + 1;
			else
				icount = icount - 1;
		}

		internal void DoWaiBiOnchange(object sender, EventArgs e)
		{
			if (Form.chkWaibi.IsChecked)
			{
				Form.txtForeignCurrency.IsEnabled = true;
			}
			else
			{
				// Unchecking clears both Text and Value, so SaveData sends 0 for the currency.
				Form.txtForeignCurrency.IsEnabled = false;
				Form.txtForeignCurrency.Text = "";
				Form.txtForeignCurrency.Value = "";
			}
		}

		internal void DoCloseCheck(object sender, EventArgs e)
		{
			Form.Close();
		}

		internal void DoWbSelectoChange(object sender, EventArgs e)
		{
			// An empty selection is ignored. Otherwise the server checks the currency id and the
			// selector is cleared if the check fails.
			if (string.IsNullOrEmpty(Form.txtForeignCurrency.Value.ToString()))
				return;
			Service.CheckWbDeleted(AppUtils.ToInt32(Form.txtForeignCurrency.Value.ToString()),
				ok =>
				{
					if (!ok)
					{
						Form.txtForeignCurrency.Value = "";
						Form.txtForeignCurrency.Text = "";
					}
				});
		}

		internal void DoMtypeChange(object sender, EventArgs e)
		{
			// Same check as DoWbSelectoChange, done for the selected project.
			if (string.IsNullOrEmpty(Form.txtProjectName.Value.ToString()))
				return;
			Service.CheckMTypeDeleted(Form.txtProjectName.Value.ToString(),
				ok =>
				{
					if (!ok)
					{
						Form.txtProjectName.Value = "";
						Form.txtProjectName.Text = "";
					}
				});

		}



		#endregion
	}
}
