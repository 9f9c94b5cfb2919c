/*
 * Builds read-only text columns that start hidden on the grid and adds them to a CMXWGrid: two for
 * the anamepy and acomment fields, and thirteen for the b-prefixed fields. Every column follows
 * the same steps. It sets a data field and gives the caption and report field the same text. It
 * marks the column visible in reports and in the designer but hidden on screen, records the field
 * in the grid's default-hidden list, and then appends the column. The second method puts the
 * caller's BillColumn sysCaption in front of each caption, so the same fields can carry different
 * labels. Both methods are virtual, so derived bill actions can override them.
 */
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Bills.BillSelector;
using CommonServer.Bills.Proxy;
using Galbenia.Windows.Controls;

namespace CommonClient.Bills
{
    /// <summary>
    /// 标准业务单据
    /// </summary>
    /// <typeparam name="TForm">窗体类型</typeparam>
    /// <typeparam name="TService">服务代理类型</typeparam>
    public abstract partial class BillParentAction<TForm, TService>
        : PageAction<TForm, TService>,
            BillForm,
            ISelectorParentForm,
            IPrintReportInterceptor,
            IPrintReportCheckRight,
            IBillCheckColumnCanModify,
            IPrintGetPtypeImage,
            ICheckKRight,
            ICheckFormCanOpen
        where TForm : Form
        where TService : BillParentServiceProxy
    {
        #region 操作科目汇总表属性
        /// <summary>
        /// anamepy,acomment
        /// </summary>
        protected virtual void AddAtypeColumns(CMXWGrid grid)
        {
            // The first column uses the fully qualified TextColumn name; the later ones use the
            // short name, and it must stay assignable to this variable's type.
            Galbenia.Windows.Controls.TextColumn col = new Galbenia.Windows.Controls.TextColumn();
            // DataField names the bound field and is also the key written to AllDefaultHideColumn
            // below, so a renamed field must be changed in one place only, on this property.
            col.DataField = "anamepy";
            // Caption and ReportField hold the same text, so the on-screen header and the report
            // label match.
            col.Caption = "科目助记码";
            col.ReportField = "科目助记码";
            // ReportVisible is true while IsVisible is false, so the column can print on reports
            // even though the grid does not show it at first.
            col.ReportVisible = true;
            // Read-only, so users cannot edit these values in the grid.
            col.IsReadOnly = true;

            // The column starts hidden, but DesignVisible keeps it in the designer so a user can
            // choose to show it.
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            // Listing the field in AllDefaultHideColumn agrees with IsVisible being false; the two
            // settings are made together on every column in this file.
            grid.AllDefaultHideColumn.Add(col.DataField);
            // The column is added only after all of its properties are set.
            grid.Columns.Add(col);


            // The col variable is reused; the earlier column is still held by grid.Columns, so
            // only the local reference moves on.
            col = new TextColumn();
            col.DataField = "acomment";
            col.Caption = "科目备注";
            col.ReportField = "科目备注";
            col.ReportVisible = true;
            col.IsReadOnly = true;

            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            // The field is registered in the default-hidden list before the column is added, in
            // the same order as for the first column.
            grid.AllDefaultHideColumn.Add(col.DataField);
            grid.Columns.Add(col);
        }
        #endregion

        #region 操作物流往来单位查询属性和三者汇总表属性
        /// <summary>
        /// bname,bnamepy,btelandaddress,bmophone,bfax,bemail,bpostcode,bbankandacount,bbankaccounts ,bperson, btaxnumber, bcomment, battnid, btaxregnum
        /// </summary>
        protected virtual void AddBtypeColumns(CMXWGrid grid, BillColumn billColumn)
        {
            // billColumn is dereferenced for every caption, so a null argument throws on the first
            // caption before any column is added.
            Galbenia.Windows.Controls.TextColumn col = new Galbenia.Windows.Controls.TextColumn();
            col.DataField = "bname";
            // A sysCaption of "甲" gives the caption and report field "甲简名"; an empty sysCaption
            // leaves just the suffix.
            col.Caption = billColumn.sysCaption + "简名";
            col.ReportField = billColumn.sysCaption + "简名";
            col.ReportVisible = true;
            col.IsReadOnly = true;

            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            // After this Add the grid holds the first unit column; the steps below repeat the same
            // pattern for each further field.
            grid.Columns.Add(col);


            // Each caption repeats sysCaption plus its own suffix, so a change to the prefix rule
            // has to be made in every block.
            col = new TextColumn();
            col.DataField = "bnamepy";
            col.Caption = billColumn.sysCaption + "助记码";
            col.ReportField = billColumn.sysCaption + "助记码";
            col.ReportVisible = true;
            col.IsReadOnly = true;

            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            grid.Columns.Add(col);


            // Like every other field here, btelandaddress is read-only and hidden by default.
            col = new TextColumn();
            col.DataField = "btelandaddress";
            col.Caption = billColumn.sysCaption + "地址";
            col.ReportField = billColumn.sysCaption + "地址";
            col.ReportVisible = true;
            col.IsReadOnly = true;

            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            grid.Columns.Add(col);


            col = new TextColumn();
            col.DataField = "bmophone";
            col.Caption = billColumn.sysCaption + "电话";
            col.ReportField = billColumn.sysCaption + "电话";
            col.ReportVisible = true;
            col.IsReadOnly = true;

            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            grid.Columns.Add(col);


            // The bfax column has the same report and designer flags as its neighbours, so it can
            // print without being shown.
            col = new TextColumn();
            col.DataField = "bfax";
            col.Caption = billColumn.sysCaption + "传真";
            col.ReportField = billColumn.sysCaption + "传真";
            col.ReportVisible = true;
            col.IsReadOnly = true;

            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            grid.Columns.Add(col);


            col = new TextColumn();
            col.DataField = "bemail";
            col.Caption = billColumn.sysCaption + "电子信箱";
            col.ReportField = billColumn.sysCaption + "电子信箱";
            col.ReportVisible = true;
            col.IsReadOnly = true;

            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            grid.Columns.Add(col);


            col = new TextColumn();
            col.DataField = "bpostcode";
            col.Caption = billColumn.sysCaption + "邮编";
            col.ReportField = billColumn.sysCaption + "邮编";
            col.ReportVisible = true;
            col.IsReadOnly = true;

            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            grid.Columns.Add(col);


            // The field name bbankandacount is kept exactly as spelled, because it must match the
            // data source's column name.
            col = new TextColumn();
            col.DataField = "bbankandacount";
            col.Caption = billColumn.sysCaption + "开户银行";
            col.ReportField = billColumn.sysCaption + "开户银行";
            col.ReportVisible = true;
            col.IsReadOnly = true;

            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            grid.Columns.Add(col);


            // bbankaccounts is a separate field from bbankandacount, with its own caption suffix.
            col = new TextColumn();
            col.DataField = "bbankaccounts";
            col.Caption = billColumn.sysCaption + "开户行账号";
            col.ReportField = billColumn.sysCaption + "开户行账号";
            col.ReportVisible = true;
            col.IsReadOnly = true;

            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            grid.Columns.Add(col);


            // The caption and report label are built from the same expression, so they cannot
            // differ.
            col = new TextColumn();
            col.DataField = "bperson";
            col.Caption = billColumn.sysCaption + "联系人";
            col.ReportField = billColumn.sysCaption + "联系人";
            col.ReportVisible = true;
            col.IsReadOnly = true;

            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            grid.Columns.Add(col);


            // btaxnumber and btaxregnum further down are separate fields with separate captions.
            col = new TextColumn();
            col.DataField = "btaxnumber";
            col.Caption = billColumn.sysCaption + "税号";
            col.ReportField = billColumn.sysCaption + "税号";
            col.ReportVisible = true;
            col.IsReadOnly = true;

            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            grid.Columns.Add(col);


            col = new TextColumn();
            col.DataField = "bcomment";
            col.Caption = billColumn.sysCaption + "备注";
            col.ReportField = billColumn.sysCaption + "备注";
            col.ReportVisible = true;
            col.IsReadOnly = true;

            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            grid.Columns.Add(col);


            // battnid follows the same sequence: set properties, register it as hidden, then add
            // it.
            col = new TextColumn();
            col.DataField = "battnid";
            col.Caption = billColumn.sysCaption + "联系人证件号";
            col.ReportField = billColumn.sysCaption + "联系人证件号";
            col.ReportVisible = true;
            col.IsReadOnly = true;

            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(col.DataField);
            grid.Columns.Add(col);


            // btaxregnum is the last of the thirteen unit columns, so it appears after all the
            // others in grid.Columns.
            col = new TextColumn();
            col.DataField = "btaxregnum";
            col.Caption = billColumn.sysCaption + "税务登记号";
            col.ReportField = billColumn.sysCaption + "税务登记号";
            col.ReportVisible = true;
            col.IsReadOnly = true;

            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
            // This is the last hidden-field registration in the method; the matching Add below
            // completes the set.
            grid.AllDefaultHideColumn.Add(col.DataField);
            // Each call adds another full set of columns; nothing here checks whether grid.Columns
            // already holds these fields.
            grid.Columns.Add(col);
        }
        #endregion
    }
}
