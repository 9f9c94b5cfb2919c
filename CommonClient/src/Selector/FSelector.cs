/*
 * Implements the fixed-asset type selector on top of BaseSelectorAction. FSelectorForm declares
 * the grid, filter and buttons, and FSelectorAction loads the layout and sets the base selector's
 * key, field names and function number before calling base.Initialize. A row double-click, or an
 * Enter-driven search that returns exactly one row, ends in DoOneBaseInfo with the chosen row.
 */
using System;
using System.Windows;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Gaml;
using System.Windows.Controls;
using System.ServiceModel;
using System.Windows.Controls.Primitives;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    /// <summary>
    /// FSelectorForm代码
    /// 那个公用的固资类别
    /// </summary>
    public partial class FSelectorForm : Form
    {

        /// <summary>
        /// retRecords and queryParams are hidden fields that carry the selection result and the
        /// query settings on the form.
        /// </summary>
        [Control]
        internal HiddenField retRecords;

        [Control]
        internal HiddenField queryParams;

        [Control]
        internal CheckBox chkMatch;

        [Control]
        internal SelectorEdit edtFilter;

        [Control]
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        [Control]
        internal Galbenia.Windows.Controls.Button btnSelect;

        [Control]
        internal Galbenia.Windows.Controls.Button btnExit;

    }

    /// <summary>
    /// 固资类别选择器代码类
    /// </summary>
    public class FSelectorAction : BaseSelectorAction<FSelectorForm, FSelectorServiceProxy>
    {

        public FSelectorAction(FSelectorForm form)
            :base(form)
        {
        }

        public FSelectorAction()
        {
        }

        protected override FSelectorForm CreateForm()
        {
            return GamlReader.LoadForm<FSelectorForm>("Selector/FSelector.gaml");
        }

        public override void Initialize()
        {
            // The format yields "Common/Selector/FSelector.gaml".
            editorUrl = string.Format("{"+"0"+"}/Selector/FSelector.gaml","Common");
            // These base-class settings are assigned before base.Initialize, so they are in place
            // when it runs. The son-count and full-name fields are the column names the base reads
            // from each row.
            hashKey = "F";
            sonNumField = "ftypeid_fsonnum";
            fullNameField = "ftypeid_ffullname";
            TypeInfoFunction = 1265;//固资
            base.Initialize();
        }

        /// <summary>
        /// Returns the same "F" key that Initialize assigns to hashKey.
        /// </summary>
        protected override string GetBaseHashKey()
        {
            return "F";
        }

        internal void DoAddClick(object sender, EventArgs e)
        {
           
        }

        internal override void DoRowDblClick(object sender, EventArgs e)
        {
            // A double-click with no row selected does nothing.
            IHashObject selectedObj = grid.SelectedRowData;
            if (selectedObj == null) return;
            // A row whose trimmed "isdeleted" value is "是" stops here with an error, so a reduced
            // asset cannot be picked.
            UIUtils.CheckError(selectedObj.GetValue<string>("isdeleted", "").Trim() == "是", "该固定资产已被减少，请重新选择。");

            // In multi-select mode, a row that fails CheckSonnum is marked as selected before
            // DoOneBaseInfo handles it.
            if (useMutiSelect && !CheckSonnum(selectedObj))
                grid.SetRowSelected(grid.SelectedRowIndex, true);
            DoOneBaseInfo(selectedObj);
        }

        public override void OnFormLoaded(object sender, System.EventArgs e)
        {
            //如果是通过文本框输入查询过来，并且只有一条数据则自动根据此数据进行选择
            if (PageParams.ContainsKey("isEnter") && PageParams.GetValue<bool>("isEnter"))
            {
                // Auto-selection happens only when "isEnter" is present and true and the grid
                // holds exactly one row; with 0 or 2 or more rows the user picks by hand.
                if (grid.DataSource.Count == 1)
                    DoOneBaseInfo((IHashObject)grid.DataSource[0]);
            }
        }

    }
}
