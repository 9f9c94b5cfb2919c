/*
 * Edits one announcement column, its name and whether it is shown. When the caller put a TypeInfo
 * object in ServerContext, the form opens filled from it and submitting updates that same object;
 * otherwise submitting builds a new object. Either way the object goes to Service.Save before the
 * form closes with OK.
 */
using System;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy;

namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement {
		public class AnnouncementTypeEditAction : PageAction<AnnouncementTypeEditForm, AnnouncementTypeEditServiceProxy> {
			private IHashObject typeinfo = null;//通知公告栏目对象
		public override void Initialize() {
				base.Initialize();
				if (ServerContext.VariableExists("TypeInfo")) {
					typeinfo = ServerContext["TypeInfo"] as IHashObject;
					BindTypeInfo(typeinfo);
				}
		}

			private void BindTypeInfo(IHashObject obj) {
			    this.Form.txtName.Text = obj.GetValue<string>("typename");
			    this.Form.chkIsShow.IsChecked = obj.GetValue<bool>("isshow");
			}
			internal void btnSubmitClick(object sender, System.EventArgs e) {
			    // Validation runs before any field is written, so an empty or whitespace-only name
			    // leaves typeinfo untouched and the form open.
			    if (string.IsNullOrEmpty(this.Form.txtName.Text.Trim())) {
			        MessageBox.Show("栏目名称不能为空。");
			        return;
			    }
			    if (typeinfo == null) {
			        typeinfo = new HashObject();
			        
			    }
			    typeinfo["typename"] = this.Form.txtName.Text.Trim();
			    // IsChecked is a nullable bool, so the stored value can be null as well as true or
			    // false.
			    typeinfo["isshow"] = this.Form.chkIsShow.IsChecked;
			    Service.Save(typeinfo);

			    Form.DoOk();
			}
			internal void btnCancelClick(object sender, System.EventArgs e) {
				Form.DoCancel();

			}
			public AnnouncementTypeEditAction(AnnouncementTypeEditForm form)
				: base(form) {
			}
			public AnnouncementTypeEditAction()
				: base() {
			}
			protected override AnnouncementTypeEditForm CreateForm() {
				return GamlReader.LoadForm<AnnouncementTypeEditForm>("WorkTable/BusinessManage/Announcement/AnnouncementTypeEdit.gaml");
			}
		}
}
