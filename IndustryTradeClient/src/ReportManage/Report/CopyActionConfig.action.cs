/*
 * Drives a dialog where the user picks a document type from a list: a click, Enter, double-click
 * or OK maps the selected row's index to a numeric code held in vchtype. OK and double-click then
 * pass that code back through FormParams["SelectVchType"] and close with DoOk. When the main
 * version is not "GM", DoLoad appends one extra row, and ListItemClick switches to the longer code
 * table to cover it.
 */
using System;
using System.Windows.Input;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.ReportManage.Report.Proxy;

namespace IndustryTradeClient.ReportManage.Report
{
   public class CopyActionConfigAction : PageAction<CopyActionConfigForm, CopyActionConfigServiceProxy>
   {
      /// <summary>
      /// Stays 0 until a row is mapped, and BtnOkClick treats 0 as nothing chosen.
      /// </summary>
      int vchtype = 0;
      #region 初始化
         public override void Initialize()
         {
            base.Initialize();
            Form.vchlist.KeyDown += vchlist_KeyDown;
         }

        void vchlist_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter acts as OK; with no row selected, OK runs on the last stored code, or reports
            // an error if none was ever set.
            if (e.Key == Key.Enter)
            {
                if (Form.vchlist.SelectedIndex != -1)
                    ListItemClick(sender, e);
                BtnOkClick(sender, e);

            }

        }
      #endregion
      #region 方法

        internal void BtnOkClick(object sender, EventArgs e)
        {
            ListItemClick(sender, e);
            if (vchtype == 0)
            {
                CommonFunc.ThrowErrorMsg("请选择一种单据类型。");
            }
            else
            {
                FormParams["SelectVchType"] = vchtype;
                Form.DoOk();
            }
        }

        internal void BtnCancelClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// Unlike BtnOkClick, this path has no zero check on vchtype.
        /// </summary>
        internal void DblClick(object sender, EventArgs e)
        {
            ListItemClick(sender, e);
            FormParams["SelectVchType"] = vchtype;
            Form.DoOk();
        }

        internal void ListItemClick(object sender, EventArgs e)
        {
            int selectedItem= Form.vchlist.SelectedIndex;
            if (selectedItem == -1) return;
            // Row i maps to entry i, so row 3 gives 14; idx2 adds 150 at position 11.
            int[] idx = new int[] { 6, 9, 11, 14, 25, 26, 30, 34, 45, 140, 141 };
            int[] idx2 = new int[] { 6, 9, 11, 14, 25, 26, 30, 34, 45, 140, 141,150};
            if (VersionSystem.PubMainVersion=="GM")
            {
                vchtype = idx[selectedItem];
            }
            else
            {
                vchtype = idx2[selectedItem];
              
            }

        }

        internal void DoLoad(object sender, EventArgs e)
        {

            // The appended row is the one matched by the last entry of idx2.
            if (VersionSystem.PubMainVersion!="GM")
            {
                ListItem listItem = new ListItem();
                listItem.Text = "采购订单";
                Form.vchlist.Items.Add(listItem);
            }
           



        }

      #endregion
      
      
      public CopyActionConfigAction(CopyActionConfigForm form) : base(form) { }
      public CopyActionConfigAction() { }

      protected override CopyActionConfigForm CreateForm()
      {
         // Loads the dialog layout from its gaml resource.
         return GamlReader.LoadForm<CopyActionConfigForm>("ReportManage/Report/CopyActionConfig.gaml");
      }
   }
}
