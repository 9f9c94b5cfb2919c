/*
 * Drives the dialog for adding or editing a user-defined entry or a kind of entry. Initialize
 * reads the page parameters "isKind" and "sparid", relabels the name field and hides the class,
 * code and pinyin inputs for kinds, then preselects the matching class. The OK handler gathers the
 * form data and sends it to the service proxy with AddUserDefined or UpdateUserDefined. The
 * callback then either calls Form.DoOk or clears the inputs and raises OnSaved. Leaving the name
 * field fills an empty pinyin field from the name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Collections.Generic;

using Carpa.Collections;
using Carpa.Net;
using Carpa.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

using ClientCommonLibrary.Common;
using CommonServer.BaseTypeInfo.Proxy;

namespace CommonClient.BaseTypeInfo
{
    /// <summary>
    /// 自定义资料编辑
    /// </summary>
    public class UserDefinedSetEditAction : PageAction<UserDefinedSetEditForm, UserDefinedSetEditServiceProxy>
    {
        /// <summary>
        /// Raised only after a new non-kind entry is added, once its inputs are cleared; Form.DoOk
        /// is not called on that path.
        /// </summary>
        public SaveEventHandler OnSaved;
        public delegate void SaveEventHandler();

        public override void Initialize()
        {
            base.Initialize();

            // A true "isKind" means a kind is being edited, so the class, code and pinyin inputs
            // are hidden and the name is labelled as the kind.
            bool isKind = PageParams.GetValue<bool>("isKind");
            if (isKind) this.Form.edtFullName.Label = "类别";
            SetControlVisible(!isKind);
            // Preselects the class whose "sparid" equals the page's "sparid"; with no match the
            // first class is shown.
            this.Form.ddpUserClass.SelectedIndex = FindUserClassIndex(PageParams.GetValue<string>("sparid"));
        }

        /// <summary>
        /// 查找自定义名称的索引
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private int FindUserClassIndex(string id)
        {
            // Starts at 0 so an id that matches no entry selects the first one. Example: for
            // entries with sparid "A" and "B", id "B" gives 1 and id "C" gives 0.
            int result = 0;

            for (int i = 0; i < (this.Form.ddpUserClass.DataSource as IList).Count; i++)
            {
                HashObject item = (this.Form.ddpUserClass.DataSource as IList)[i] as HashObject;
                if (item.GetValue<string>("sparid") == id)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 设置是否可见
        /// </summary>
        /// <param name="isVisible"></param>
        private void SetControlVisible(bool isVisible)
        {
            this.Form.ddpUserClass.IsVisible = isVisible;
            this.Form.edtUserCode.IsVisible = isVisible;
            this.Form.edtNamePY.IsVisible = isVisible;
        }

        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void btnOKClick(object sender, EventArgs e)
        {
            IHashObject param = this.Form.SaveData();
            // Kinds are always saved with sparid 0; other entries take the chosen class value.
            param["sparid"] = PageParams.GetValue<bool>("isKind") ? 0 : this.Form.ddpUserClass.Value;
            param["isKind"] = PageParams.GetValue<bool>("isKind");
            // isAddNew picks add or update. Adding a non-kind entry goes to ReturnSaved so more
            // entries can be typed; adding a kind and every update call Form.DoOk.
            if (PageParams.GetValue<bool>("isAddNew"))
                Service.AddUserDefined(param, () =>
                    {
                        if (PageParams.GetValue<bool>("isKind")) Form.DoOk();
                        else ReturnSaved();
                    });
            else
                Service.UpdateUserDefined(param, () =>
                {
                    Form.DoOk();
                });
        }

        /// <summary>
        /// 返回保存
        /// </summary>
        private void ReturnSaved()
        {
            // Empties the three inputs so the next entry starts blank before listeners are told.
            this.Form.edtUserCode.Text = "";
            this.Form.edtFullName.Text = "";
            this.Form.edtNamePY.Text = "";

            if (OnSaved != null) OnSaved();
        }

        internal void DoCloseCheck(object sender, EventArgs e)
        {
            this.Form.DoCancel();
        }

        internal void DoFullNameLostFocus(object sender, EventArgs e)
        {
            // Runs only when the pinyin input is shown, so kinds never get one.
            if (!this.Form.edtNamePY.IsVisible) return;
            // A pinyin code the user typed is kept; only a blank or whitespace-only value is
            // replaced with one built from the trimmed name.
            if (this.Form.edtNamePY.Text.Trim() == string.Empty)
                this.Form.edtNamePY.Text = StringUtils.GetPinyinCode(this.Form.edtFullName.Text.Trim(), false);
        }

        public UserDefinedSetEditAction(UserDefinedSetEditForm form) : base(form) { }
        public UserDefinedSetEditAction() : base() { }
        /// <summary>
        /// Builds the form from its gaml layout file.
        /// </summary>
        protected override UserDefinedSetEditForm CreateForm()
        {
            return GamlReader.LoadForm<UserDefinedSetEditForm>("BaseTypeInfo/UserDefinedSetEdit.gaml");
        }
    }
}
