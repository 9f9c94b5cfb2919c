/*
 * Adds extra read-only text columns to a bill grid that show details of a staff record and of a
 * department record. Each column starts hidden but can still be turned on in reports and in the
 * column designer. The three virtual methods each append a fixed run of columns to grid.Columns,
 * and also record each column's data field in grid.AllDefaultHideColumn. The two staff methods
 * prefix every caption with the bill column's sysCaption and differ only in that the second uses
 * data fields ending in 2. The department method uses fixed captions, and the grid passed in is
 * the only state any of them changes.
 */
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Browser;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Bills.BillSelector;
using ClientCommonLibrary.Common;
using CommonServer.Bills.Proxy;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient;
using CommonClient.Common;

namespace CommonClient.Bills
{
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>, BillForm
        where TForm : Form
        where TService : BillParentServiceProxy
    {
        #region 基础资料

        /// <summary>
        /// Appends twelve columns in the order of the blocks below, so their position in
        /// grid.Columns follows that order. billColumn is read only for sysCaption, which becomes
        /// the prefix of both Caption and ReportField: with sysCaption "经手人" the first caption
        /// reads "经手人助记码". string.Format renders a null sysCaption as an empty string, which leaves
        /// just "助记码". Nothing checks for columns already on the grid, so calling this twice on one
        /// grid adds all twelve again with the same data fields.
        /// </summary>
        protected virtual void AddEtypeColumns(CMXWGrid grid, BillColumn billColumn)
        {
       

            // Mnemonic code column. Every block in this file sets the same flags: read-only,
            // hidden at first, still offered to reports and the designer, and with its initial
            // configuration and visibility saved. Besides setting IsVisible to false, each block
            // records the column's field in AllDefaultHideColumn, so the grid keeps its own list
            // of columns that start hidden.
            TextColumn textColumn = new TextColumn();
            textColumn.DataField = "enamepy";
            textColumn.Caption = string.Format("{0}助记码", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}助记码", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);



            // Birth date column. The textColumn variable is reused from block to block, but each
            // block assigns a new TextColumn before setting properties. Without that new instance,
            // these assignments would overwrite the column already added to the grid.
            textColumn = new TextColumn();
            textColumn.DataField = "ebirthday";
            textColumn.Caption = string.Format("{0}出生日期", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}出生日期", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);



            // Department the staff record belongs to, read from edepartment. It is separate from
            // the two columns that AddDtypeColumns adds from the department record's own dnamepy
            // and dcomment fields.
            textColumn = new TextColumn();
            textColumn.DataField = "edepartment";
            textColumn.Caption = string.Format("{0}所在部门", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}所在部门", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);




            // Phone column. Caption and ReportField are built from the same format string, so the
            // heading in the grid and the field name offered to reports stay identical.
            textColumn = new TextColumn();
            textColumn.DataField = "etel";
            textColumn.Caption = string.Format("{0}电话", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}电话", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);




            // Address column, hidden and read-only like the rest. A user can show it through the
            // designer because DesignVisible is true.
            textColumn = new TextColumn();
            textColumn.DataField = "eaddress";
            textColumn.Caption = string.Format("{0}地址", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}地址", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);




            // Bank account column. ReportVisible is true even though IsVisible is false, so the
            // field can appear in a report while the grid column stays hidden.
            textColumn = new TextColumn();
            textColumn.DataField = "eaccount";
            textColumn.Caption = string.Format("{0}银行账号", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}银行账号", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);




            // Sex column, bound to esex.
            textColumn = new TextColumn();
            textColumn.DataField = "esex";
            textColumn.Caption = string.Format("{0}性别", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}性别", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);




            // Hire date column, bound to eondutydate.
            textColumn = new TextColumn();
            textColumn.DataField = "eondutydate";
            textColumn.Caption = string.Format("{0}入职日期", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}入职日期", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);




            // Comment column for the staff record. It differs from the department comment column,
            // which uses dcomment and a fixed caption.
            textColumn = new TextColumn();
            textColumn.DataField = "ecomment";
            textColumn.Caption = string.Format("{0}备注", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}备注", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);



            // Education column, bound to eeducation.
            textColumn = new TextColumn();
            textColumn.DataField = "eeducation";
            textColumn.Caption = string.Format("{0}学历", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}学历", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);




            // ID card column, bound to eid.
            textColumn = new TextColumn();
            textColumn.DataField = "eid";
            textColumn.Caption = string.Format("{0}身份证", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}身份证", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);




            // Native place column, the last of the twelve. It therefore sits after the other staff
            // columns in grid.Columns.
            textColumn = new TextColumn();
            textColumn.DataField = "ebirthplace";
            textColumn.Caption = string.Format("{0}籍贯", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}籍贯", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);




        }
        /// <summary>
        /// Adds the same twelve columns as AddEtypeColumns, with the same caption suffixes and in
        /// the same order, but every data field ends in 2 (enamepy2, etel2 and so on). Because the
        /// fields differ, both methods can run on one grid, giving 24 columns and 24
        /// AllDefaultHideColumn entries with no field repeated. If both calls get bill columns with
        /// the same sysCaption, the two sets show identical captions and differ only by data field.
        /// </summary>
        protected virtual void AddEtype2Columns(CMXWGrid grid, BillColumn billColumn)
        {
            // Mnemonic code column for the second staff set. It uses the same flags as every other
            // block, so it too starts hidden.
            TextColumn textColumn = new TextColumn();
            textColumn.DataField = "enamepy2";
            textColumn.Caption = string.Format("{0}助记码", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}助记码", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);



            // Birth date for the second set. With sysCaption "审核人" the caption reads "审核人出生日期".
            textColumn = new TextColumn();
            textColumn.DataField = "ebirthday2";
            textColumn.Caption = string.Format("{0}出生日期", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}出生日期", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);



            // Department of the second staff record, read from edepartment2.
            textColumn = new TextColumn();
            textColumn.DataField = "edepartment2";
            textColumn.Caption = string.Format("{0}所在部门", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}所在部门", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);




            // Phone column for the second set, bound to etel2.
            textColumn = new TextColumn();
            textColumn.DataField = "etel2";
            textColumn.Caption = string.Format("{0}电话", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}电话", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);




            // Address column for the second set, bound to eaddress2.
            textColumn = new TextColumn();
            textColumn.DataField = "eaddress2";
            textColumn.Caption = string.Format("{0}地址", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}地址", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);




            // Bank account column for the second set. Like the first set, it is visible to reports
            // but hidden in the grid at first.
            textColumn = new TextColumn();
            textColumn.DataField = "eaccount2";
            textColumn.Caption = string.Format("{0}银行账号", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}银行账号", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);




            // Sex column for the second set, bound to esex2.
            textColumn = new TextColumn();
            textColumn.DataField = "esex2";
            textColumn.Caption = string.Format("{0}性别", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}性别", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);




            // Hire date column for the second set, bound to eondutydate2.
            textColumn = new TextColumn();
            textColumn.DataField = "eondutydate2";
            textColumn.Caption = string.Format("{0}入职日期", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}入职日期", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);




            // Comment column for the second set, bound to ecomment2.
            textColumn = new TextColumn();
            textColumn.DataField = "ecomment2";
            textColumn.Caption = string.Format("{0}备注", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}备注", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);



            // Education column for the second set, bound to eeducation2.
            textColumn = new TextColumn();
            textColumn.DataField = "eeducation2";
            textColumn.Caption = string.Format("{0}学历", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}学历", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);




            // ID card column for the second set, bound to eid2.
            textColumn = new TextColumn();
            textColumn.DataField = "eid2";
            textColumn.Caption = string.Format("{0}身份证", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}身份证", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);




            // Native place column for the second set. It is the last of these twelve, so it
            // follows the other eleven in grid.Columns.
            textColumn = new TextColumn();
            textColumn.DataField = "ebirthplace2";
            textColumn.Caption = string.Format("{0}籍贯", billColumn.sysCaption);
            textColumn.ReportField = string.Format("{0}籍贯", billColumn.sysCaption);
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);







        }
        /// <summary>
        /// Adds two hidden columns from the department record: its mnemonic code and its comment.
        /// Unlike the staff methods, this one takes no BillColumn, so the captions are fixed
        /// strings that start with 部门 rather than a caller-supplied prefix. Calling it on two grids
        /// gives both the same headings; calling it twice on one grid adds the pair again under the
        /// same data fields.
        /// </summary>
        protected virtual void AddDtypeColumns(CMXWGrid grid)
        {

            // Department mnemonic code, bound to dnamepy. Its caption "部门助记码" is also used as the
            // report field name.
            TextColumn textColumn = new TextColumn();
            textColumn.DataField = "dnamepy";
            textColumn.Caption = "部门助记码";
            textColumn.ReportField = "部门助记码";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);

            // Department comment, bound to dcomment. It is added last, so it follows dnamepy in
            // the grid's column order.
            textColumn = new TextColumn();
            textColumn.DataField = "dcomment";
            textColumn.Caption = "部门备注";
            textColumn.ReportField = "部门备注";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
        }

        #endregion
    }
}
