/*
 * Runs a list page for summary phrases grouped into categories, with a category list box
 * (lbSummaryType) beside a paged grid of the phrases. Category and phrase add and modify calls go
 * through SetData to modal editor pages, whose completion events refresh the list or the grid.
 * Deletes go through Delete and the service. The grid is always refreshed with a "cMode" of "B" or
 * "S" and a "ParTypeId" taken from the list box. When BaseMode is "JTC" the page also acts as a
 * picker: a chosen row becomes a BaseInfo in retRecords and the form closes through DoOk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using MDM = ClientCommonLibrary.Common;
using Carpa.Net;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using IndustryTradeServer.BasicInfo.Report.Proxy;
using CommonClient.BaseTypeInfo;

namespace IndustryTradeClient.BasicInfo.Report
{
    public class SummaryListAction : PageAction<SummaryListForm, SummaryListServiceProxy>
    {
        /// <summary>
        /// Picked rows build up here across calls, and the same list object is handed back through
        /// Form.retRecords.
        /// </summary>
        protected List<MDM.BaseInfo> retRecords = new List<MDM.BaseInfo>();

        /// <summary>
        /// Per instance, so each page keeps the mode set by its own Initialize.
        /// </summary>
        private bool IsTC = false;

        public SummaryListAction(SummaryListForm form)
            : base(form)
        {
        }

        public SummaryListAction()
        {
        }

        protected override SummaryListForm CreateForm()
        {
            // The form layout is read from the GAML resource at this relative path rather than
            // built in code.
            return GamlReader.LoadForm<SummaryListForm>("BasicInfo/Report/SummaryList.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();

            // PageParams must hold "BaseMode" or ToString fails. For example, "JTC" gives IsTC =
            // true and shows the pick button; any other value leaves the button as the form
            // defines it.
            IsTC = (PageParams["BaseMode"].ToString() == "JTC" ? true : false);
            if (IsTC)
                Form.btnPitchOn.IsVisible = true;

            // The first entry is selected before the button helpers run, because both helpers read
            // this selection and the list's count.
            Form.lbSummaryType.SelectedIndex = 0;
            SetTypeButton();
            SetSummaryButton();

            // These are forced off after SetTypeButton, so they stay disabled even when that
            // helper returned early on an empty list.
            Form.btnDeleteType.IsEnabled = false;
            Form.btnModifyType.IsEnabled = false;
            Form.grid.PagerShowRefreshButton = false;
        }

        internal void DoLoaded(object sender, EventArgs e)
        {
            //if the query count is one automatically select
            if (PageParams.GetValue<bool>("isFilter") && !string.IsNullOrEmpty(PageParams.GetValue<string>("filterStr")))
            {
                // When a filtered open yields exactly one row, that row is picked and the form
                // closes without user input. Null sender and args are fine because PitchOn ignores
                // them.
                if (Form.grid.DataSource.Count == 1)
                {
                    PitchOn(null, null);
                }
            }
        }

        private void SetTypeButton()
        {
            // On an empty list the buttons are left as they are, so callers must have set a state
            // first; Initialize does this afterwards.
            if (Form.lbSummaryType.DataSource.Count <= 0)
            {
                return;
            }
            // Index 0 counts as the non-editable entry, so the type delete and modify buttons are
            // only enabled for a later entry.
            if (Form.lbSummaryType.SelectedIndex == 0)
            {
                Form.btnDeleteType.IsEnabled = false;
                Form.btnModifyType.IsEnabled = false;
            }
            else
            {
                Form.btnDeleteType.IsEnabled = true;
                Form.btnModifyType.IsEnabled = true;
            }
        }

        /// <summary>
        /// 成本模式只有选中功能
        /// </summary>
        private void SetPage(bool isTC)
        {
            // This sets the same pick-button visibility that Initialize derives from BaseMode.
            if (isTC)
                Form.btnPitchOn.IsVisible = true;
            else
                Form.btnPitchOn.IsVisible = false;
        }

        /// <summary>新增</summary>
        internal void DoAdd(object sender, EventArgs e)
        {
            // The condition passed to CheckError holds only when VersionSystem.AccountFormally is
            // false, which is when the shown message is used.
            UIUtils.CheckError(MDM.VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            SetData(false, MDM.OperationMode.Add);
        }

        internal void DoModify(object sender, EventArgs e)
        {
            UIUtils.CheckError(MDM.VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            if (Form.grid.SelectedRowData == null)
                return;
            SetData(false, MDM.OperationMode.Update);
        }

        internal void DoDelete(object sender, EventArgs e)
        {
            UIUtils.CheckError(MDM.VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            if (Form.grid.SelectedRowData == null)
                return;
            // "O" deletes one phrase by its grid id, with parid 0; compare "G" in DoDeleteType.
            Delete("O", MDM.AppUtils.ToInt32(Form.grid.SelectedRowData["id"].ToString()), 0);
        }

        internal void OnRowDblClick(object sender, EventArgs e)
        {
            // Outside JTC mode a double-click edits the row. In JTC mode it picks the row and
            // closes, like the pick button.
            if (IsTC == false)
                SetData(false, MDM.OperationMode.Update);
            else
            {
                AddOneBaseInfo();
                Form.DoOk();
            }
        }

        private void AddOneBaseInfo()
        {
            IHashObject data = Form.grid.SelectedRowData;
            MDM.BaseInfo baseInfo = new MDM.BaseInfo();
            // With no selected row, an empty BaseInfo is still added and returned.
            if (data != null)
            {
                baseInfo.TypeId = data["id"].ToString();
                baseInfo.FullName = data["abstract"].ToString();
                baseInfo.UserCode = data["usercode"].ToString();
                // Picked phrases are reported with SonNum 0.
                baseInfo.SonNum = 0;
            }
            retRecords.Add(baseInfo);
            Form.retRecords.Value = retRecords;
        }

        private void RefreshList(IHashObject param)
        {
            // The mode "A" is written into the dictionary the caller passed; callers pass
            // PageParams, so the page's own "cMode" changes before the callback sets "S" or "B".
            param["cMode"] = "A";
            Service.GetList(param, delegate(IList list)
            {
                // Grid query mode: "S" lists one category's phrases, "B" lists all of them. The
                // list is reloaded and reset to index 0 first, so the grid follows that selection.
                Form.lbSummaryType.DataSource = list;
                Form.lbSummaryType.SelectedIndex = 0;
                if (Form.lbSummaryType.SelectedIndex > 0)
                    PageParams["cMode"] = "S";
                else
                    PageParams["cMode"] = "B";
                PageParams["ParTypeId"] = Form.lbSummaryType.Value;
                Form.grid.Pager.Refresh(PageParams);

                SetTypeButton();
                SetSummaryButton();
            });
        }
        private void AddPopup(IHashObject dataRow, bool isAddType)
        {
            if (isAddType)
            {
                SummaryTypeInfoAction action = new SummaryTypeInfoAction();
                action.PageParams["cmode"] = "A";
                // Both "cmode" and "cMode" are set; they are separate keys differing only by case,
                // one holding a letter and one an OperationMode.
                action.PageParams["cMode"] = MDM.OperationMode.Add;
                action.PageParams["BaseMode"] = PageParams["BaseMode"];
                action.OnUpdateListAfterAddk += delegate(bool addChild, string newTypeID)
                {
                    // After a new category is saved, the whole category list is reloaded so the
                    // new entry appears.
                    RefreshList(PageParams);
                };
                action.ExecuteModal();
            }
            else
            {
                SummaryInfoAction action = new SummaryInfoAction();
                action.PageParams["cmode"] = "A";
                action.PageParams["cMode"] = MDM.OperationMode.Add;
                // With the first entry selected, a new phrase goes under the second entry.
                // SetSummaryButton enables the add button only when the list holds more than one
                // entry, so Items[1] exists when this runs from that button.
                if (Form.lbSummaryType.SelectedIndex == 0)
                    action.PageParams["parid"] = Form.lbSummaryType.Items[1].Value;
                else
                    action.PageParams["parid"] = Form.lbSummaryType.Value;
                action.PageParams["BaseMode"] = PageParams["BaseMode"];
                IHashObject baseData = new HashObject();
                action.PageParams["baseData"] = baseData;
                action.OnUpdateListAfterAddk += delegate(bool addChild, string newTypeID)
                {
                    // The grid is refreshed with the current selection, but the category list is
                    // not reloaded because only a phrase was added.
                    if (Form.lbSummaryType.SelectedIndex > 0)
                        PageParams["cMode"] = "S";
                    else
                        PageParams["cMode"] = "B";
                    PageParams["ParTypeId"] = Form.lbSummaryType.Value;
                    Form.grid.Pager.Refresh(PageParams);

                    SetTypeButton();
                    SetSummaryButton();

                };
                action.ExecuteModal();
            }
        }

        private void ModifyPopup(IHashObject dataRow, bool isAddType)
        {
            if (isAddType)
            {
                // The category being edited is the list box selection, not the grid row;
                // DoModifyType has already returned for index 0.
                string typeId = Form.lbSummaryType.Value.ToString();
                SummaryTypeInfoAction action = new SummaryTypeInfoAction();
                action.PageParams["typeId"] = typeId;
                action.PageParams["cMode"] = MDM.OperationMode.Update;
                action.PageParams["cmode"] = "U";
                action.PageParams["isAddType"] = isAddType;
                action.PageParams["BaseMode"] = PageParams["BaseMode"];
                IHashObject baseData = new HashObject();
                // The editor gets the category's display text and id in a new dictionary, not a
                // grid row.
                baseData["Abstract"] = Form.lbSummaryType.Text;
                baseData["typeId"] = Form.lbSummaryType.Value;
                action.PageParams["baseData"] = baseData;

                action.OnUpdateListAfterModifyK += delegate()
                {
                    RefreshList(PageParams);
                };
                action.ExecuteModal();
            }
            else
            {
                // An empty id is replaced by "00000" before it is passed to the editor.
                string typeId = (dataRow["id"].ToString() == "") ? "00000" : dataRow["id"].ToString();
                SummaryInfoAction action = new SummaryInfoAction();
                action.PageParams["typeId"] = typeId;
                action.PageParams["cmode"] = "U";
                action.PageParams["cMode"] = MDM.OperationMode.Update;
                action.PageParams["isAddType"] = isAddType;
                action.PageParams["BaseMode"] = PageParams["BaseMode"];
                // The grid row object itself is passed as baseData, so the editor and the grid
                // share that one instance.
                action.PageParams["baseData"] = dataRow;
                action.PageParams["ParTypeId"] = Form.lbSummaryType.Value;
                action.OnUpdateListAfterModifyK += delegate()
                {
                    if (Form.lbSummaryType.SelectedIndex > 0)
                        PageParams["cMode"] = "S";
                    else
                        PageParams["cMode"] = "B";
                    PageParams["ParTypeId"] = Form.lbSummaryType.Value;
                    Form.grid.Pager.Refresh(PageParams);
                };
                action.ExecuteModal();
            }
        }

        //类别添加按钮

        internal void DoAddType(object sender, EventArgs e)
        {
            UIUtils.CheckError(MDM.VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            SetData(true, MDM.OperationMode.Add);

            SetTypeButton();
            SetSummaryButton();
        }

        internal void DoModifyType(object sender, EventArgs e)
        {
            UIUtils.CheckError(MDM.VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");

            if (Form.lbSummaryType.SelectedIndex <= 0)
                return;

            SetData(true, MDM.OperationMode.Update);
        }

        internal void DoDeleteType(object sender, EventArgs e)
        {
            UIUtils.CheckError(MDM.VersionSystem.AccountFormally == false, "当前账套为查询账套，不能使用此功能。");
            // Both branches delete the same category; the grid's row count only chooses the
            // confirm text, which warns when the shown grid still has phrases.
            if (Form.grid.DataSource.Count != 0)
            {

                if (Form.lbSummaryType.SelectedIndex == 0)
                    return;

                string str = "类别\"" + Form.lbSummaryType.Text + "\"下已有摘要项，确定要删除吗？";
                Galbenia.Windows.Common.MessageBox.Confirm(str, delegate(bool ok)
                {
                    if (ok)
                    {
                        // "G" deletes a category: id is 0 and the category id goes in parid.
                        Delete("G", 0, MDM.AppUtils.ToInt32(Form.lbSummaryType.Value.ToString()));
                    }
                });
            }
            else
            {
                if (Form.lbSummaryType.SelectedIndex == 0)
                    return;
                string str = "确定要删除类别\"" + Form.lbSummaryType.Text + "\"吗？";
                Galbenia.Windows.Common.MessageBox.Confirm(str, delegate(bool ok)
                {
                    if (ok)
                    {
                        Delete("G", 0, MDM.AppUtils.ToInt32(Form.lbSummaryType.Value.ToString()));
                    }
                });
            }

        }

        private void Delete(string cmode, int id, int parid)
        {
            Service.Delete(cmode, id, parid, delegate(bool result)
            {
                // A phrase delete only refreshes the grid for the current category. A category
                // delete reloads the list and resets both views to the first entry.
                if (cmode == "O")
                {
                    IHashObject param = new HashObject();
                    if (Form.lbSummaryType.SelectedIndex > 0)
                        param["cMode"] = "S";
                    else
                        param["cMode"] = "B";
                    param["ParTypeId"] = Form.lbSummaryType.Value;
                    Form.grid.Pager.Refresh(param);
                }
                else
                {
                    PageParams["cMode"] = "A";
                    Service.GetList(PageParams, delegate(IList list)
                    {
                        Form.lbSummaryType.DataSource = list;
                        // The text and value bindings are set again on each reload, mapping
                        // "abstract" to display and "id" to value.
                        Form.lbSummaryType.DataTextField = "abstract";
                        Form.lbSummaryType.DataValueField = "id";

                        Form.lbSummaryType.SelectedIndex = 0;

                        IHashObject param = new HashObject();
                        param["cMode"] = "B";
                        // After a category is removed, the grid shows mode "B" with ParTypeId "0"
                        // to match the reset to index 0.
                        param["ParTypeId"] = "0";
                        Form.grid.Pager.Refresh(param);

                        SetTypeButton();
                        SetSummaryButton();
                    });
                }
            });
        }

        private void SetData(bool isAddType, MDM.OperationMode cMode)
        {
            // The selected grid row is taken even for category operations; AddPopup does not use
            // it, and ModifyPopup uses it only for phrases.
            IHashObject dataRow = Form.grid.SelectedRowData;
            if (cMode == MDM.OperationMode.Update)
                ModifyPopup(dataRow, isAddType);
            else
                AddPopup(dataRow, isAddType);
        }

        internal void PitchOn(object sender, EventArgs e)
        {
            AddOneBaseInfo();
            Form.DoOk();
        }

        internal void lstClick(object sender, EventArgs e)
        {
            IHashObject param = new HashObject();
            // Unlike the other refreshes, this chooses the mode from the selected value rather
            // than its index: a value converting to 0 gives "B", anything else gives "S".
            if (MDM.AppUtils.ToInt32(Form.lbSummaryType.Value) == 0)
                param["cMode"] = "B";
            else
                param["cMode"] = "S";
            param["ParTypeId"] = Form.lbSummaryType.Value;
            Form.grid.Pager.Refresh(param);

        }

        internal void DoDataGridSelectionChanged(object sender, EventArgs e)
        {

        }
        internal void DoSummaryTypeOnChange(object sender, EventArgs e)
        {
            // This repeats SetTypeButton's rule but has no empty-list check, then updates the
            // phrase buttons too.
            if (Form.lbSummaryType.SelectedIndex == 0)
            {
                Form.btnDeleteType.IsEnabled = false;
                Form.btnModifyType.IsEnabled = false;
            }
            else
            {
                Form.btnDeleteType.IsEnabled = true;
                Form.btnModifyType.IsEnabled = true;
            }
            SetSummaryButton();
        }

        private void SetSummaryButton()
        {
            // More than one entry is required because the first entry is not treated as a real
            // category. A list holding only that entry disables phrase add, modify and delete;
            // with three entries they are enabled.
            if (Form.lbSummaryType.DataSource.Count > 1)
            {
                Form.btnAddSummary.IsEnabled = true;
                Form.btnDeleteSummary.IsEnabled = true;
                Form.btnModifySummary.IsEnabled = true;
            }
            else
            {
                Form.btnAddSummary.IsEnabled = false;
                Form.btnDeleteSummary.IsEnabled = false;
                Form.btnModifySummary.IsEnabled = false;
            }
        }
        /// <summary>帮助</summary>
        internal void HClick(object sender, EventArgs e)
        {
            // This opens the help topic named by this path string; the false flag is passed
            // through unchanged to ExecHelp.
            MDM.AppUtils.ExecHelp("账务初始化/常用摘要", false);
        }
        /// <summary>关闭</summary>
        internal void DoClose(object sender, EventArgs e)
        {
            // This closes without calling DoOk, so retRecords is not returned the way a pick
            // returns it.
            Form.Close();
        }
    }
}
