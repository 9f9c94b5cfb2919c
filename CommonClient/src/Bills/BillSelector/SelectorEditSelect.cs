/*
 * Connects one edit box to the shared selector routines. Most Do...EditSelected methods pass the
 * held edit and option list to the matching static SelectorIntf call, so which kind of record is
 * picked depends only on the method the caller invokes. The edit and options are set in a
 * constructor and shared by every call. Nothing here reads or changes the edit's value directly.
 */
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Selector;

namespace CommonClient.Bills.BillSelector
{
    /// <summary>
    /// 编辑框内的选择功能(底层核心选择类为:SelectorIntf)
    /// </summary>
    public class SelectorEditSelect
    {
        private SelectorEdit selEdit = new SelectorEdit();
        /// <summary>
        /// Used as is by the one-argument constructor, so its selections run with BillSum as the
        /// only option.
        /// </summary>
        private List<BaseSelectOption> selectOptions = new List<BaseSelectOption>()
                                                           {
                                                               BaseSelectOption.BillSum
                                                           };
        /// <summary>
        /// Keeps the BillSum-only default option list.
        /// </summary>
        public SelectorEditSelect(SelectorEdit selEdit)
        {
            this.selEdit = selEdit;
        }

        /// <summary>
        /// Replaces the default with the caller's list by reference, so changes the caller later
        /// makes to that list reach every later selection.
        /// </summary>
        public SelectorEditSelect(SelectorEdit selEdit, List<BaseSelectOption> selectOptions)
        {
            this.selEdit = selEdit;
            this.selectOptions = selectOptions;
        }

        /// <summary>
        /// Same pattern as the other forwarding methods: only the SelectorIntf routine differs,
        /// while the edit and options passed stay the same.
        /// </summary>
        public void DoPtypeEditSelected()
        {
            SelectorIntf.SelectPtype(selEdit, selectOptions);
        }

        public void DoAtypeEditSelected()
        {
            SelectorIntf.SelectAtype(selEdit, selectOptions);
        }

        public void DoKtypeEditSelected()
        {
            SelectorIntf.SelectKtype(selEdit, selectOptions);
        }

        public void DoEtypeEditSelected()
        {
            SelectorIntf.SelectEtype(selEdit, selectOptions);
        }

        public void DoBtypeEditSelected()
        {
            SelectorIntf.SelectBtype(selEdit, selectOptions);
        }

        public void DoBStypeEditSelected()
        {
            SelectorIntf.SelectBStype(selEdit, selectOptions);
        }

        public void DoBCtypeEditSelected()
        {
            SelectorIntf.SelectBCtype(selEdit, selectOptions);
        }

        public void DoBWtypeEditSelected()
        {
            SelectorIntf.SelectBWtype(selEdit, selectOptions);
        }

        public void DoVchTypeEditSelected()
        {
            SelectorIntf.SelectVchtype(selEdit, selectOptions);
        }

        public void DoRtypeEditSelected()
        {
            SelectorIntf.SelectRtype(selEdit, selectOptions);
        }

        public void DoSummaryEditSelected()
        {

        }

        public void DoUserDefinedEditSelected()
        {

        }

        public void DoGPtypeEditselected()
        {
            SelectorIntf.SelectGPtype(selEdit, selectOptions);
        }

        public void DoDtypeEditSelected()
        {
            SelectorIntf.SelectDtype(selEdit, selectOptions);
        }

        public void DoWtypeEditSelected()
        {
            SelectorIntf.SelectWtype(selEdit, selectOptions);
        }

        public void DoQtypeEditSelected()
        {
            SelectorIntf.SelectQtype(selEdit, selectOptions);
        }

        public void DoJtypeEditSelected()
        {
            SelectorIntf.SelectJtype(selEdit, selectOptions);
        }

        public void DoBilltypeEditSelected()
        {
            SelectorIntf.SelectBilltype(selEdit, selectOptions);
        }
    }
}
