/*
 * Saves one OA base type entry, a request type, urgency level or task type, from an edit form. The
 * caller's page parameters decide the details: baseType picks the kind and its empty-name message,
 * isAddNew picks adding or updating, and the form closes with OK only inside the service callback.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy;
using CommonClient.Common;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo {
	public class OABaseTypeEditAction : PageAction<OABaseTypeEditForm, OABaseTypeEditServiceProxy> {
			public override void Initialize() {
				base.Initialize();
			}
			internal void btnOKClick(object sender, EventArgs e) {
				IHashObject data = Form.SaveData();
                // id and the current FullName are added from the page parameters rather than from
                // the form fields.
                data["id"] = this.PageParams.GetValue<int>("id");
				data["ExistName"] = this.PageParams.GetValue<string>("FullName");
                string rmm = this.PageParams.GetValue<string>("baseType");
                // Only R, E and B set pMode and check for an empty name; any other baseType sends
                // the data with neither.
                if (rmm == "R")
                {
                    data["pMode"] = "R";
                    UIUtils.CheckError(Form.edtFullName.Text == string.Empty, "申请类型不能为空。");
                }
                else if (rmm == "E")
                {
                    data["pMode"] = "E";
                    UIUtils.CheckError(Form.edtFullName.Text == string.Empty, "紧急程度类型不能为空。");
                }
                else if (rmm == "B")
                {
                    data["pMode"] = "B";      
                    UIUtils.CheckError(Form.edtFullName.Text == string.Empty, "任务类型不能为空。");
                }
				// DoOk is passed as a callback, so the form stays open until the add or update
				// call completes.
				if(this.PageParams.GetValue<bool>("isAddNew")) {
					Service.AddType(data,()=> {
						Form.DoOk();
					});
				}
				else {
					Service.UpdateType(data,()=> {
						Form.DoOk();
					});
				}
			}
			public OABaseTypeEditAction(OABaseTypeEditForm form)
				: base(form) {
			}
			public OABaseTypeEditAction()
				: base() {
			}
			protected override OABaseTypeEditForm CreateForm() {
				return GamlReader.LoadForm<OABaseTypeEditForm>("WorkTable/BusinessManage/OABaseInfo/OABaseTypeEdit.gaml");
			}
		}
}
