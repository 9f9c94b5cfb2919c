/*
 * Selector dialog for picking rows from a grid and returning them to the caller through
 * PageParams. "etypeid" gets the comma-joined typeid values, "ename" gets the comma-joined
 * fullname values cut short with "..." once their byte length would pass "max", and "etypes" gets
 * the rows themselves. The confirm button and a row double-click build these the same way. The one
 * difference is that a double-click with nothing multi-selected uses the current row. Initialize
 * reads "max" and an optional title before either runs.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonServer.Selector.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Carpa.Common;

namespace CommonClient.Selector
{
    public class MultiLevelSelectorAction : PageAction<MultiLevelSelectorForm, MultiLevelSelectorServiceProxy>
    {
        /// <summary>
        /// Byte-length limit for the returned "ename"; it defaults to 0 when the parameter is
        /// absent.
        /// </summary>
        int max = 0;

        public override void Initialize()
        {
            base.Initialize();

            #region 获取参数
            HashObject PageParam = (HashObject)this.PageParams;
            string etypeids = PageParam.GetValue<string>("etypeid", "");
            this.max = PageParam.GetValue<int>("max", 0);

            string title = PageParam.GetValue<string>("title", "");
            if (!string.IsNullOrEmpty(title))
            {
                // The title appears in both the window caption and the txtTitle box, and also in
                // the empty-selection error text.
                this.Form.Title = title;
                this.Form.txtTitle.Text = title;
            }
            
            #endregion
        }
        /// <summary>
        /// Returns true when any row in PageParams "etypes" has an "etypeid" equal to the given
        /// row's "typeid" and the same "operatortype"; the two sides use different key names for
        /// the id.
        /// </summary>
        private bool CheckIsExists(HashObject dr)
        {
            IHashObjectList Lists = this.PageParams.GetValue<IHashObjectList>("etypes");
            foreach (HashObject item in Lists)
            {
                if (item.GetValue<string>("etypeid") == dr.GetValue<string>("typeid") && item.GetValue<string>("operatortype") == dr.GetValue<string>("operatortype"))
                    return true;

            }
            return false;

        }
        #region 页面事件
        internal void btnSureClick(object sender, EventArgs e)
        {
            string Id = "";
            string Name = "";
            bool overFlag = false;
            // At least one row must be selected; the error message is built from the form's title.
            UIUtils.CheckError(this.Form.grid.SelectedItems == null || this.Form.grid.SelectedItems.Count == 0, string.Format("请至少选择一个{0}。", this.Form.Title));
            IHashObjectList Lists = new HashObjectList();
            foreach (HashObject item in this.Form.grid.SelectedItems)
            {
                Lists.Add(item);
                // Every selected id is kept, each prefixed with a comma; the leading comma is cut
                // off below.
                Id = string.Format("{0},{1}", Id, item.GetValue<string>("typeid"));
                // Once the name text has been cut short, later names are skipped while their ids
                // are still collected.
                if (overFlag)
                {

                }
                else if (string.IsNullOrEmpty(Name))
                    Name = string.Format("{0},{1}", Name, item.GetValue<string>("fullname"));
                else
                {
                    // The test includes the leading comma. With max 10 and names "Sales" and
                    // "Stock", ",Sales,Stock" is 12 characters long, so the result is "Sales...".
                    // With the default max of 0, any second name gives this result.
                    if ((Name + "," + item.GetValue<string>("fullname")).Trim().GetByteLength() > max)
                    {
                        Name = string.Format("{0}{1}", Name, "...");
                        overFlag = true;
                    }
                    else
                        Name = string.Format("{0},{1}", Name, item.GetValue<string>("fullname"));
                }
            }
            // Substring(1) drops the leading comma from both strings; Id is non-empty whenever at
            // least one row was taken.
            if (Id.Length > 0)
            {
                this.PageParams["etypeid"] = Id.Substring(1, Id.Length - 1);
                this.PageParams["ename"] = Name.Substring(1, Name.Length - 1);
            }
            else
            {
                this.PageParams["etypeid"] = "";
                this.PageParams["ename"] = "";
            }
            this.PageParams["etypes"] = Lists;
            this.Form.DoOk();
        }

        internal void OnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {

            string Id = "";
            string Name = "";
            bool overFlag = false;
            IHashObjectList Lists = new HashObjectList();
            if (this.Form.grid.SelectedItems == null || this.Form.grid.SelectedItems.Count == 0)
            {
                // With no multi-selection the current row is used, and its name is taken without
                // the max check.
                IHashObject item = this.Form.grid.SelectedRowData;
                Lists.Add(item);
                Id = string.Format("{0},{1}", Id, item.GetValue<string>("typeid"));
                Name = string.Format("{0},{1}", Name, item.GetValue<string>("fullname"));
            }
            else
            {
                foreach (HashObject item in this.Form.grid.SelectedItems)
                {
                    Lists.Add(item);
                    Id = string.Format("{0},{1}", Id, item.GetValue<string>("typeid"));
                    if (overFlag)
                    {

                    }
                    else if (string.IsNullOrEmpty(Name))
                        Name = string.Format("{0},{1}", Name, item.GetValue<string>("fullname"));
                    else
                    {
                        if ((Name+","+item.GetValue<string>("fullname")).Trim().GetByteLength() > max)
                        {
                            Name = string.Format("{0}{1}", Name, "...");
                            overFlag = true;
                        }
                        else
                            Name = string.Format("{0},{1}", Name, item.GetValue<string>("fullname"));
                    }
                }
            }
            if (Id.Length > 0)
            {
                this.PageParams["etypeid"] = Id.Substring(1, Id.Length - 1);
                this.PageParams["ename"] = Name.Substring(1, Name.Length - 1);
            }
            else
            {
                this.PageParams["etypeid"] = "";
                this.PageParams["ename"] = "";
            }
            this.PageParams["etypes"] = Lists;
            this.Form.DoOk();
        }

        internal void DoRowEnterPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Sets Cancel on the Enter-press event arguments, cancelling that press's handling for
            // the row.
            e.Cancel = true;
        }

        internal void DoLoaded(object sender, EventArgs e)
        {
            // Lets the grid show as many rows as its data source holds once it has loaded.
            this.Form.grid.MaxRowCount = this.Form.grid.DataSource.Count;
        }
        #endregion

        public MultiLevelSelectorAction(MultiLevelSelectorForm form) : base(form) { }
        public MultiLevelSelectorAction() { }
        protected override MultiLevelSelectorForm CreateForm()
        {
            return GamlReader.LoadForm<MultiLevelSelectorForm>("Selector/MultiLevelSelector.gaml");
        }
    }
}
