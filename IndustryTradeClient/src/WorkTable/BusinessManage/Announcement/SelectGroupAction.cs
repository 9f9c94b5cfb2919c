/*
 * Backs a dialog for picking groups from a grid. OnOkClick copies the grid's selected items into
 * the form's selectValue and then finishes with DoOk, so a caller can read the choice from there.
 * OnCelClick closes the dialog without setting selectValue.
 */
using System;
using IndustryTradeClient.WorkTable.BusinessManage.Announcement;
using IndustryTradeServer.WorkTable.BusinessManage.Announcement.Proxy;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;
using System.Windows;
using System.Windows.Controls;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
    /// <summary>
    /// 选择部门 页面行为。
    /// </summary>
    public class SelectGroupAction : PageAction<SelectGroupForm, SelectGroupServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        internal void OnOkClick(object sender, EventArgs e)
        {
            // The value is set before DoOk, so anything reacting to the dialog finishing already
            // sees the chosen rows.
            this.Form.selectValue.Value = this.Form.grid.SelectedItems;
            this.Form.DoOk();
        }

        internal void OnCelClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        public SelectGroupAction(SelectGroupForm form) : base(form) { }

        public SelectGroupAction() { }

        protected override SelectGroupForm CreateForm()
        {
            // Loads the form from SelectGroup.gaml when none is passed to the constructor.
            return GamlReader.LoadForm<SelectGroupForm>("WorkTable/BusinessManage/Announcement/SelectGroup.gaml");
        }
    }
}
