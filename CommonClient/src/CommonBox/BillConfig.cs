/*
 * Shows the bill configuration rows for one mode and lets the user tick rows in or out before
 * saving them back. BillConfigAction loads the rows through the service for the lMode form
 * parameter. It keeps each row's selected flag (0 or 1) and its mark selectedchar ("√" or empty)
 * in step, and keeps the select-all checkbox matching the rows. OK saves the whole list under the
 * same mode and closes the form.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using CommonServer.CommonBox.Proxy;
using ClientCommonLibrary.Common;
using System.Collections;

namespace CommonClient.CommonBox
{
    /// <summary>
    /// Binds the grid, checkbox and buttons by their GAML names and routes their events to the
    /// BillConfigAction held in Action.
    /// </summary>
    public class BillConfigForm : Form
    {
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        internal CheckBox chkSelected;
        internal Button btnOK;
        internal Button btnClose;

        #region 雺
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            grid = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            chkSelected = GetControl<CheckBox>("chkSelected");
            btnOK = GetControl<Button>("btnOK");
            btnClose = GetControl<Button>("btnClose");

            BillConfigAction __bindObject = (BillConfigAction)Action;
            grid.RowDoubleClick += __bindObject.DoOnRowDoubleClick;
            chkSelected.Click += __bindObject.DoClick;
            btnOK.Click += __bindObject.btnOKClick;
            btnClose.Click += __bindObject.BtnCloseClick;
        }
        #endregion
    }
    
    public class BillConfigAction : PageAction<BillConfigForm, BillConfigServiceProxy>
    {
        #region 瘠
        /// <summary>
        /// Static, so the mode is shared by every instance; Initialize overwrites it from
        /// FormParams and btnOKClick saves under it.
        /// </summary>
        public static int lmode = 0;
        #endregion

        #region 讷腁
        public BillConfigAction(BillConfigForm form)
            : base(form)
        {
        }

        public BillConfigAction()
            : base()
        {
        }
        #endregion

        #region 钡腖膄
        protected override BillConfigForm CreateForm()
        {
            return GamlReader.LoadForm<BillConfigForm>("CommonBox/BillConfig.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            lmode = FormParams.GetValue<int>("lMode");
            bind(lmode);
            Form.grid.AllowReorder = false;
        }

        void bind(int lmode)
        {
            // Rows arrive in a callback; the checkbox is set only after the grid has its data,
            // because CheckAllSelected reads the grid rows.
            Service.GetConfig("R", lmode, 0, 0, delegate(IList result)
            {
                Form.grid.DataSource = result;
                Form.chkSelected.IsChecked = CheckAllSelected();
            });
        }

        /// <summary>
        /// True unless some row has an empty selectedchar; null rows are skipped, and an empty grid
        /// counts as all selected.
        /// </summary>
        private bool CheckAllSelected()
        {
            bool isAllSelected = true;
            for (int i = 0; i < Form.grid.RowCount; i++)
            {
                IHashObject row = Form.grid.CMGetRowData(i);
                if (row == null)
                    continue;
                if (row.GetValue<string>("selectedchar") == "")
                {
                    isAllSelected = false;
                    break;
                }
            }
            return isAllSelected;
        }

        internal void DoOnRowDoubleClick(object sender, System.EventArgs e)
        {
            int selIndex = Form.grid.SelectedRowIndex;

            IHashObject hobj = Form.grid.SelectedRowData;

            // Toggles the double-clicked row: selected 1 becomes 0 with an empty mark, any other
            // value becomes 1 with "√"; the row is then written back and the checkbox recomputed.
            if (AppUtils.ToInt32(hobj["selected"]) == 1)
            {
                hobj["selectedchar"] = ""; hobj["selected"] = 0;
            }
            else
            {
                hobj["selectedchar"] = "√"; hobj["selected"] = 1;
            }
            Form.grid.ModifyRowData(selIndex, hobj, true);

            Form.chkSelected.IsChecked = CheckAllSelected();
        }
        #endregion

        #region 航厒綴聆杅
        internal void btnSelectAllClick(object sender, System.EventArgs e)
        {
            DoAll(0);
        }

        /// <summary>
        /// An argument of 1 clears every row; any other value ticks every row. Assigning the same
        /// list to DataSource again makes the grid show the changed values.
        /// </summary>
        private void DoAll(int selected)
        {
            IList ls = Form.grid.DataSource;
            for (Int32 selIndex = 0; selIndex < Form.grid.RowCount; selIndex++)
            {
                IHashObject hobj = (IHashObject)ls[selIndex];
                if (selected == 1)
                {
                    hobj["selectedchar"] = ""; hobj["selected"] = 0;
                }

                else
                {
                    hobj["selectedchar"] = "√"; hobj["selected"] = 1;
                }
            }
            Form.grid.DataSource = ls;
        }

        internal void btnClearAllClick(object sender, System.EventArgs e)
        {
            DoAll(1);
        }

        internal void btnOKClick(object sender, System.EventArgs e)
        {
            IList ls = Form.grid.DataSource;
            // Saves every row, ticked or not, under the current lmode; a false result goes to
            // UIUtils.CheckError with the save-failed message, ahead of DoOk in the same callback.
            Service.SaveConfig(ls, lmode, delegate(bool result)
            {
                UIUtils.CheckError(!result, "保存失败！");
                Form.DoOk();
            });

        }

        internal void BtnCloseClick(object sender, System.EventArgs e)
        {
            Form.Close();
        }




        #endregion

        internal void DoClick(object sender, System.EventArgs e)
        {
            // Checking the box ticks all rows through DoAll(0); unchecking clears them through
            // DoAll(1).
            if (Form.chkSelected.IsChecked)
                DoAll(0);
            else
                DoAll(1);
        }
    }

}
