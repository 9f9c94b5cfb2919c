/*
 * Opens modal picker pages for master data and copies the chosen record back into a SelectorEdit
 * box. Most public methods build a HashObject of page options, which is usually the caller's
 * option list plus a remembered parent id. That id is read from a BaseSelectorAction LastParentId
 * table with "00000" as the fallback, and some methods also add a "modeType" string. Each method
 * then calls PageManager.ShowModal on a .gaml path and subscribes to the modal's Ok event with a
 * closure over the modal, the edit box and any callback. When Ok fires, a private SetEditorValue
 * helper, or an inline handler for document types, reads the page's "retRecords" hidden field. The
 * first record goes into the box, and where a callback was given it receives the full list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Carpa.Collections;
using Galbenia.Windows.Controls;

using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    /// <summary>
    /// Opens the modal master-data pickers. Each overload builds an options table, shows the
    /// matching .gaml page, and on Ok copies the chosen record into the calling edit box. Overloads
    /// that take onSelected also hand the selection to that callback.
    /// </summary>
    public class SelectorIntf
    {
        /// <summary>
        /// Copies the first returned record into the edit box: its TypeId becomes Value and its
        /// FullName becomes Text. The method returns quietly when the form has no "retRecords"
        /// hidden field or when no edit box was given.
        /// </summary>
        private static void SetEditorValue(Form form, SelectorEdit edit)
        {
            // The picker pages hand their result back through a hidden field named "retRecords"
            // that holds a List<BaseInfo>.
            var retRecords = form.FindControl("retRecords") as HiddenField;
            // The guards run in a fixed order: missing field, then missing edit box, then empty
            // list. Any of them ends the handler before anything is written, so the box keeps
            // whatever Value and Text it had before the picker opened.
            if (retRecords == null) return;
            if (edit == null) return;
            // The field's Value must hold a List<BaseInfo>. Any other value turns the as-cast into
            // null, and reading Count then throws a NullReferenceException.
            if ((retRecords.Value as List<BaseInfo>).Count == 0) return;

            // When the page returns several records, for example three, only index 0 reaches the
            // box. The other two are dropped, because this overload has no callback to hand them
            // to.
            edit.Value = (retRecords.Value as List<BaseInfo>)[0].TypeId;
            edit.Text = (retRecords.Value as List<BaseInfo>)[0].FullName;
        }

        /// <summary>
        /// Same as the two-argument form, but also passes the returned list to onSelected. It does
        /// nothing when the form has no "retRecords" field or the list is empty.
        /// </summary>
        private static void SetEditorValue(Form form, SelectorEdit edit, SelectorSelectedEventHandler onSelected)
        {
            // The lookup runs against the modal form that the Ok handler closed over, so the
            // hidden field has to exist on that particular page.
            var retRecords = form.FindControl("retRecords") as HiddenField;
            // A page without a "retRecords" field ends the handler here, so onSelected is not
            // invoked at all in that case, not even with an empty list.
            if (retRecords == null) return;

            // An empty result list returns before anything is written, so neither the edit box nor
            // the callback sees an empty selection.
            if ((retRecords.Value as List<BaseInfo>).Count == 0) return;

            // The edit box is optional here. A caller that only wants the callback can pass null
            // and still receive the selection.
            if (edit != null)
            {
                // The same mapping as the two-argument helper applies, with TypeId to Value and
                // FullName to Text, so boxes filled by either path show a record the same way.
                edit.Value = (retRecords.Value as List<BaseInfo>)[0].TypeId;
                edit.Text = (retRecords.Value as List<BaseInfo>)[0].FullName;
            }

            // The callback receives the whole result list, not just its first entry. The edit box
            // shows only entry [0].
            if (onSelected != null)
                onSelected((System.Collections.Generic.List<BaseInfo>)retRecords.Value);

        }

        #region "BV类型选择"

        /// <summary>
        /// Opens the shared BSelector page in "B" mode with the caller's options and the remembered
        /// "B" branch. On Ok the two-argument helper fills sender, so a null sender means nothing
        /// is written.
        /// </summary>
        public static void SelectBtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            // A fresh table is built on each call, so keys set for one opening never carry over
            // into the next.
            var options = new HashObject();
            // A null option list is replaced by an empty one, so the page always finds a list
            // under SelectOption.
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // "modeType" tells the shared BSelector page which variant of the list to show. The
            // BS, BC and BW overloads open the same page with a different mode.
            options["modeType"] = "B";
            // The picker opens at the branch last visited in this mode. It falls back to "00000"
            // when no branch has been remembered for "B" yet.
            options[BasicSelectOption.ParID] = BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId.ContainsKey("B") ? BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId["B"] : "00000";
            // string.Format with a plain literal and no arguments returns the path unchanged. The
            // modal form it returns is what the Ok handler later searches for "retRecords".
            var modal = PageManager.ShowModal(string.Format("Common/Selector/BSelector.gaml"), options);
            // The lambda captures modal and sender. It is attached only after ShowModal returns,
            // so the selection handling depends on Ok being raised after that point.
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Uses the same page, mode and parent id as the overload above. The Ok handler goes
        /// through the three-argument helper, so onSelected receives the whole list and sender may
        /// be null.
        /// </summary>
        public static void SelectBtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            options["modeType"] = "B";
            options[BasicSelectOption.ParID] = BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId.ContainsKey("B") ? BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId["B"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/BSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }

        /// <summary>
        /// Opens BSelector in "BS" mode. The parent id is looked up under "BS", so this picker
        /// remembers its branch apart from the "B", "BC" and "BW" modes.
        /// </summary>
        public static void SelectBStype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            options["modeType"] = "BS";

            // ContainsKey is checked first, so the indexer is read only for a key that is present.
            // If "BS" holds, say, "00012", the page opens at that branch; with no entry it opens
            // at "00000".
            options[BasicSelectOption.ParID] = BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId.ContainsKey("BS") ? BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId["BS"] : "00000";

            var modal = PageManager.ShowModal(string.Format("Common/Selector/BSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// The caller supplies the whole parameter table, and this overload adds only the mode and
        /// the parent id. Because the indexer is called on selectParams straight away, a null table
        /// throws a NullReferenceException before any page is shown.
        /// </summary>
        public static void SelectBStype(SelectorEdit sender, IHashObject selectParams, SelectorSelectedEventHandler onSelected)
        {
            // The caller's table is modified in place. The mode and parent id written here stay in
            // selectParams after the call.
            selectParams["modeType"] = "BS";

            // This write replaces any ParID that the caller had already put into selectParams, so
            // the remembered "BS" branch, or "00000", always wins.
            selectParams[BasicSelectOption.ParID] = BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId.ContainsKey("BS") ? BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId["BS"] : "00000";

            // The caller's own table object is handed to the page, so any option list the page
            // needs must already be present in it under BasicSelectOption.SelectOption.
            var modal = PageManager.ShowModal(string.Format("Common/Selector/BSelector.gaml"), selectParams);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }

        /// <summary>
        /// Uses the same "BS" setup as the first overload, with the result passed through the
        /// callback-aware helper.
        /// </summary>
        public static void SelectBStype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            options["modeType"] = "BS";
            options[BasicSelectOption.ParID] = BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId.ContainsKey("BS") ? BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId["BS"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/BSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }

        /// <summary>
        /// Opens BSelector in "BC" mode and remembers its branch under the "BC" key. The result
        /// fills sender only.
        /// </summary>
        public static void SelectBCtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            options["modeType"] = "BC";
            // The "BC" key keeps this mode's last branch separate from the other BSelector modes
            // that share the page.
            options[BasicSelectOption.ParID] = BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId.ContainsKey("BC") ? BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId["BC"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/BSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Uses the "BC" mode with a callback. The full result list goes to onSelected, and the
        /// first record goes to sender when sender is given.
        /// </summary>
        public static void SelectBCtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            options["modeType"] = "BC";
            options[BasicSelectOption.ParID] = BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId.ContainsKey("BC") ? BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId["BC"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/BSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }

        /// <summary>
        /// Opens BSelector in "BW" mode, and the branch is looked up under "BW".
        /// </summary>
        public static void SelectBWtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            options["modeType"] = "BW";
            options[BasicSelectOption.ParID] = BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId.ContainsKey("BW") ? BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId["BW"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/BSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Uses the "BW" mode with a callback, so a null sender still lets onSelected receive the
        /// selection.
        /// </summary>
        public static void SelectBWtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            options["modeType"] = "BW";
            options[BasicSelectOption.ParID] = BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId.ContainsKey("BW") ? BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId["BW"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/BSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion

        #region "E类型选择"
        /// <summary>
        /// Opens ESelector with the caller's options and the branch remembered under "E". No
        /// "modeType" is set, because this page is not one of the shared BSelector modes.
        /// </summary>
        public static void SelectEtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // Falls back to "00000" when "E" has no entry yet, for example the first time the
            // picker is opened in a session.
            options[BasicSelectOption.ParID] = BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.ContainsKey("E") ? BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId["E"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/ESelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Uses the same ESelector setup with a callback. onSelected receives the full list only
        /// when at least one record comes back.
        /// </summary>
        public static void SelectEtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            options[BasicSelectOption.ParID] = BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.ContainsKey("E") ? BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId["E"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/ESelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }

        /// <summary>
        /// Takes the caller's parameter table instead of an option list. A null selectParams throws
        /// on the first indexer write.
        /// </summary>
        public static void SelectEtype(SelectorEdit sender, IHashObject selectParams, SelectorSelectedEventHandler onSelected)
        {
            // selectParams is updated directly rather than copied, so the caller's table keeps the
            // parent id afterwards.
            selectParams[BasicSelectOption.ParID] = BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.ContainsKey("E") ? BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId["E"] : "00000";
            // The table passed here is the caller's own object, so the ParID written just above is
            // visible to the page and stays in the caller's table.
            var modal = PageManager.ShowModal(string.Format("Common/Selector/ESelector.gaml"), selectParams);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion

        #region "KA类型选择"
        /// <summary>
        /// Opens KSelector with the caller's options and the branch remembered under "K".
        /// </summary>
        public static void SelectKtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            options[BasicSelectOption.ParID] = BaseSelectorAction<KSelectorForm, KSelectorServiceProxy>.LastParentId.ContainsKey("K") ? BaseSelectorAction<KSelectorForm, KSelectorServiceProxy>.LastParentId["K"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/KSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Uses the same KSelector setup, with the callback-aware helper handling Ok.
        /// </summary>
        public static void SelectKtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            options[BasicSelectOption.ParID] = BaseSelectorAction<KSelectorForm, KSelectorServiceProxy>.LastParentId.ContainsKey("K") ? BaseSelectorAction<KSelectorForm, KSelectorServiceProxy>.LastParentId["K"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/KSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }

        /// <summary>
        /// Opens KSelector with the caller's table, adds only a parent id for the "K" key, and
        /// routes the result through the three-argument helper.
        /// </summary>
        public static void SelectKtype(SelectorEdit sender, IHashObject selectParams, SelectorSelectedEventHandler onSelected)
        {
            selectParams[BasicSelectOption.ParID] = BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId.ContainsKey("K") ? BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId["K"] : "00000";
            // The caller's table object goes straight to the page, so the ParID just written
            // remains in it after the call.
            var modal = PageManager.ShowModal(string.Format("Common/Selector/KSelector.gaml"), selectParams);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion

        #region "P类型选择"

        /// <summary>
        /// Opens PSelector with the caller's options and the branch remembered under "P". The
        /// result fills sender.
        /// </summary>
        public static void SelectPtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            options[BasicSelectOption.ParID] = BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId.ContainsKey("P") ? BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId["P"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/PSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Uses the same PSelector setup with a callback, so the full list of chosen records
        /// reaches onSelected.
        /// </summary>
        public static void SelectPtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            options[BasicSelectOption.ParID] = BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId.ContainsKey("P") ? BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId["P"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/PSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }

        /// <summary>
        /// Takes a ready-made table from the caller. A null selectParams throws before the page
        /// opens.
        /// </summary>
        public static void SelectPtype(SelectorEdit sender, IHashObject selectParams, SelectorSelectedEventHandler onSelected)
        {
            // Any option list the caller wants must already be in selectParams, because this
            // overload adds only ParID and overwrites any ParID already there.
            selectParams[BasicSelectOption.ParID] = BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId.ContainsKey("P") ? BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId["P"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/PSelector.gaml"), selectParams);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion

        #region "VCHTYPE类型选择"

        /// <summary>
        /// Opens VchtypeSelector with the caller's options and the branch remembered under "VCH".
        /// The Ok handler is written inline instead of using SetEditorValue because the record
        /// fields differ.
        /// </summary>
        public static void SelectVchtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // The "VCH" key is also read by SelectBilltype, so a branch remembered under it
            // affects both pickers.
            options[BasicSelectOption.ParID] = BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId.ContainsKey("VCH") ? BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId["VCH"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/VchtypeSelector.gaml"), options);
            // The guards mirror the two-argument helper: a missing field, a null sender or an
            // empty list ends the handler with the box unchanged.
            modal.Ok += (o, e) =>
            {
                var retRecords = modal.FindControl("retRecords") as HiddenField;
                if (retRecords == null) return;
                if (sender == null) return;
                // The field must hold a List<BaseInfo>. Otherwise the as-cast gives null and
                // reading Count throws.
                if ((retRecords.Value as List<BaseInfo>).Count == 0) return;

                // Document types use the VchType fields Vchtype and Name, not TypeId and FullName.
                // The first record is therefore cast to VchType before its values are read.
                sender.Value = ((VchType)(retRecords.Value as List<BaseInfo>)[0]).Vchtype;
                // Each entry must be a VchType. Any other BaseInfo subtype at index 0 makes the
                // cast throw an InvalidCastException while the handler runs.
                sender.Text = ((VchType)(retRecords.Value as List<BaseInfo>)[0]).Name;
            };
        }

        /// <summary>
        /// Opens the same page as the overload above, with a callback. The box is optional, and
        /// onSelected receives the whole list.
        /// </summary>
        public static void SelectVchtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            options[BasicSelectOption.ParID] = BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId.ContainsKey("VCH") ? BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId["VCH"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/VchtypeSelector.gaml"), options);
            modal.Ok += (o, e) =>
            {
                // A page with no "retRecords" field returns here, so neither the box nor the
                // callback is touched.
                var retRecords = modal.FindControl("retRecords") as HiddenField;
                if (retRecords == null) return;
                if ((retRecords.Value as List<BaseInfo>).Count == 0) return;

                // Only the first record is cast to VchType for the box. The list handed to
                // onSelected is passed on as it came from the page.
                if (sender != null)
                {
                    sender.Value = ((VchType)(retRecords.Value as List<BaseInfo>)[0]).Vchtype;
                    sender.Text = ((VchType)(retRecords.Value as List<BaseInfo>)[0]).Name;
                }

                // An empty list returns early, so the first-record reads above and the callback
                // only run when the page returned at least one record.
                if (onSelected != null)
                    onSelected((List<BaseInfo>)retRecords.Value);
            };
        }
        #endregion

        #region "Account类别选择"

        /// <summary>
        /// Opens ASelector with the caller's options and an AddType flag. No parent id is sent, so
        /// the page starts without a remembered branch.
        /// </summary>
        public static void SelectAtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            // The option list is stored first, and AddType is derived from the same caller list on
            // the next line, not from the replacement empty list.
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // AddType is passed to the page as a plain flag. It is true only when the caller's
            // option list contains BaseSelectOption.AddType.
            options[BasicSelectOption.AddType] = selectOption != null && selectOption.Contains(BaseSelectOption.AddType);
            // Both keys are in the table before ShowModal, so the page can read them while it
            // loads.
            var modal = PageManager.ShowModal(string.Format("Common/Selector/ASelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Uses the same ASelector setup with a callback. For example, with selectOption containing
        /// AddType, the page gets AddType = true, and the full result list still reaches
        /// onSelected.
        /// </summary>
        public static void SelectAtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // A null selectOption gives AddType = false, because the && short-circuits before
            // Contains is called.
            options[BasicSelectOption.AddType] = selectOption != null && selectOption.Contains(BaseSelectOption.AddType);
            var modal = PageManager.ShowModal(string.Format("Common/Selector/ASelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }

        /// <summary>
        /// Takes the caller's table instead of an option list, and adds a parent id from the "A"
        /// key. Unlike the list-based overloads, no AddType flag is computed here.
        /// </summary>
        public static void SelectAtype(SelectorEdit sender, IHashObject selectParams, SelectorSelectedEventHandler onSelected)
        {
            // The write goes into the caller's table and replaces any ParID it already held. A
            // null table throws here.
            selectParams[BasicSelectOption.ParID] = BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId.ContainsKey("A") ? BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId["A"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/ASelector.gaml"), selectParams);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }

        /// <summary>
        /// Behaves like the previous overload but also subscribes onClosed to the modal's Closed
        /// event.
        /// </summary>
        public static void SelectAtype(SelectorEdit sender, IHashObject selectParams, SelectorSelectedEventHandler onSelected, EventHandler onClosed)
        {
            selectParams[BasicSelectOption.ParID] = BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId.ContainsKey("A") ? BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId["A"] : "00000";
            // The caller's table goes to the page as the same object, so the ParID written above
            // stays in it.
            var modal = PageManager.ShowModal(string.Format("Common/Selector/ASelector.gaml"), selectParams);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
            // onClosed is attached to Closed, not Ok. It therefore runs whether the user confirms
            // or cancels the picker.
            modal.Closed += onClosed;
        }

        /// <summary>
        /// Its body matches the three-argument IHashObject overload of SelectAtype line for line,
        /// with the same page, the same "A" key and the same Ok handling.
        /// </summary>
        public static void SelectAtype2(SelectorEdit sender, IHashObject selectParams, SelectorSelectedEventHandler onSelected)
        {
            selectParams[BasicSelectOption.ParID] = BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId.ContainsKey("A") ? BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId["A"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/ASelector.gaml"), selectParams);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion

        #region "账户其它属性1选择"

        /// <summary>
        /// Opens RSelector with the caller's options and the branch remembered under "Z".
        /// </summary>
        public static void SelectRtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // The "Z" key is shared with SelectGPtype, so both pickers read the same remembered
            // entry.
            options[BasicSelectOption.ParID] = BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.ContainsKey("Z") ? BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId["Z"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/RSelector.gaml"), options);

            // Uses the two-argument helper, so this overload fills sender only and a null sender
            // leaves the result unused.
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Opens RSelector with a callback. Unlike the overload above, it does not look up the "Z"
        /// key.
        /// </summary>
        public static void SelectRtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // This overload passes no parent id, so the page opens without a remembered branch.
            var modal = PageManager.ShowModal(string.Format("Common/Selector/RSelector.gaml"), options);
            // The three-argument helper lets a caller pass a null sender and still get the list
            // through onSelected.
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }

        #endregion

        #region "账户其它属性2选择"
        /// <summary>
        /// Opens MSelector with the caller's options and the branch remembered under "M".
        /// </summary>
        public static void SelectMtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // Falls back to "00000" when no "M" branch has been stored.
            options[BasicSelectOption.ParID] = BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.ContainsKey("M") ? BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId["M"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/MSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Opens MSelector with a callback and without a parent id, so the page chooses its own
        /// starting branch.
        /// </summary>
        public static void SelectMtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            var modal = PageManager.ShowModal(string.Format("Common/Selector/MSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion

        #region "账户扩展属性1，填单的时候用，选择账户时代入其属性"

        /// <summary>
        /// Opens Custom1Selector, starting from a clone of the box's SelectorPageParams, or an
        /// empty table when it has none. sender is read here without a null check, so this overload
        /// needs a non-null edit box.
        /// </summary>
        public static void SelectCT1(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            // The edit box's own page params are cloned before the selector keys are added. The
            // picker can then receive extra context from the box without those keys being written
            // back into its SelectorPageParams.
            var options = sender.SelectorPageParams == null ? new HashObject() : sender.SelectorPageParams.Clone();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // The option list and the "CT1" parent id are written into the clone. On Ok the first
            // record then fills sender.
            options[BasicSelectOption.ParID] = BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.ContainsKey("CT1") ? BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId["CT1"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/Custom1Selector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Like the overload above, this reads sender.SelectorPageParams at once, so a null sender
        /// throws here even though the helper used on Ok would accept null.
        /// </summary>
        public static void SelectCT1(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            // The params are cloned here as in the other overload, so the box's stored params stay
            // free of the selector keys.
            var options = sender.SelectorPageParams == null ? new HashObject() : sender.SelectorPageParams.Clone();
            // The option list goes into the cloned table. This overload adds no parent id, so the
            // page gets only what the box's params and the option list provide.
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            var modal = PageManager.ShowModal(string.Format("Common/Selector/Custom1Selector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion 结束

        #region "账户扩展属性2，填单的时候用，选择账户时代入其属性"

        /// <summary>
        /// Opens Custom2Selector with a clone of the box's page params plus the caller's options
        /// and the branch remembered under "CT2".
        /// </summary>
        public static void SelectCT2(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            // Cloning keeps the selector keys written below out of the box's stored params. sender
            // must not be null, because its property is read without a check.
            var options = sender.SelectorPageParams == null ? new HashObject() : sender.SelectorPageParams.Clone();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // If the box's params already contained a ParID, this remembered "CT2" value, or
            // "00000", replaces it in the clone.
            options[BasicSelectOption.ParID] = BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.ContainsKey("CT2") ? BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId["CT2"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/Custom2Selector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Uses the same Custom2Selector setup with a callback and no parent id. The box's params
        /// are cloned as in the first overload.
        /// </summary>
        public static void SelectCT2(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            // A box whose SelectorPageParams is null gets a fresh empty table, so the page still
            // receives SelectOption.
            var options = sender.SelectorPageParams == null ? new HashObject() : sender.SelectorPageParams.Clone();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            var modal = PageManager.ShowModal(string.Format("Common/Selector/Custom2Selector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion 结束

        #region "账户扩展属性3，填单的时候用，选择账户时代入其属性"

        /// <summary>
        /// Opens Custom3Selector with a clone of the box's params, the caller's options and the
        /// branch remembered under "CT3".
        /// </summary>
        public static void SelectCT3(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = sender.SelectorPageParams == null ? new HashObject() : sender.SelectorPageParams.Clone();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // The "CT3" lookup falls back to "00000" when no branch has been stored for that key.
            options[BasicSelectOption.ParID] = BaseSelectorAction<Custom3SelectorForm, Custom3SelectorServiceProxy>.LastParentId.ContainsKey("CT3") ? BaseSelectorAction<Custom3SelectorForm, Custom3SelectorServiceProxy>.LastParentId["CT3"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/Custom3Selector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Uses the same Custom3Selector setup with a callback and no parent id. A null sender
        /// throws at the clone step.
        /// </summary>
        public static void SelectCT3(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            // The clone keeps the box's stored params unchanged, so SelectOption written here does
            // not persist on the box.
            var options = sender.SelectorPageParams == null ? new HashObject() : sender.SelectorPageParams.Clone();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            var modal = PageManager.ShowModal(string.Format("Common/Selector/Custom3Selector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion 结束

        #region "账户扩展属性4，填单的时候用，选择账户时代入其属性"

        /// <summary>
        /// Opens Custom4Selector with a clone of the box's params, the caller's options and the
        /// branch remembered under "CT4".
        /// </summary>
        public static void SelectCT4(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = sender.SelectorPageParams == null ? new HashObject() : sender.SelectorPageParams.Clone();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // The "CT4" entry decides the starting branch, with "00000" when none has been stored.
            options[BasicSelectOption.ParID] = BaseSelectorAction<Custom4SelectorForm, Custom4SelectorServiceProxy>.LastParentId.ContainsKey("CT4") ? BaseSelectorAction<Custom4SelectorForm, Custom4SelectorServiceProxy>.LastParentId["CT4"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/Custom4Selector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Uses the same Custom4Selector setup with a callback, with no parent id and the same
        /// non-null requirement on sender.
        /// </summary>
        public static void SelectCT4(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            // Any keys the box carries, such as filters set by the caller, reach the page through
            // this clone.
            var options = sender.SelectorPageParams == null ? new HashObject() : sender.SelectorPageParams.Clone();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            var modal = PageManager.ShowModal(string.Format("Common/Selector/Custom4Selector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion 结束

        #region "自定义属性选择"

        /// <summary>
        /// Opens the UserDefinedSet page in picker mode. The filter string is taken from the "UD1"
        /// entry.
        /// </summary>
        public static void SelectUD(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            // For example, if "UD1" holds "abc", the page opens with FilterStr "abc". With no
            // entry, the empty string is used.
            var options = new HashObject();
            // The user-defined set picker takes a filter string instead of a parent id. It uses
            // the last value remembered under "UD1", or an empty string when nothing has been
            // remembered.
            options[BasicSelectOption.FilterStr] = BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.ContainsKey("UD1") ? BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId["UD1"] : "";
            // IsSelect makes the shared UserDefinedSet page act as a picker.
            options[BasicSelectOption.IsSelect] = true;
            // Only the filter and the IsSelect flag are put into the table before the page is
            // shown.
            var modal = PageManager.ShowModal(string.Format("Common/Selector/UserDefinedSet.gaml"), options);
            // The first selected record fills sender through the same TypeId and FullName mapping
            // as the other pickers.
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Opens the same UserDefinedSet page with a callback. Unlike the overload above, it does
        /// not read the "UD1" entry.
        /// </summary>
        public static void SelectUD(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            // This overload always starts with an empty filter.
            options[BasicSelectOption.FilterStr] = "";
            options[BasicSelectOption.IsSelect] = true;
            // IsSelect is set to true here as well, so both overloads open the page in picker
            // mode.
            var modal = PageManager.ShowModal(string.Format("Common/Selector/UserDefinedSet.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion

        #region "D类型选择"

        /// <summary>
        /// Opens DSelector with the caller's options and the branch remembered under "D".
        /// </summary>
        public static void SelectDtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // Falls back to "00000" when no "D" branch has been stored.
            options[BasicSelectOption.ParID] = BaseSelectorAction<DSelectorForm, DSelectorServiceProxy>.LastParentId.ContainsKey("D") ? BaseSelectorAction<DSelectorForm, DSelectorServiceProxy>.LastParentId["D"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/DSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Uses the same DSelector setup, including the "D" parent id, with the callback-aware
        /// helper on Ok.
        /// </summary>
        public static void SelectDtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            options[BasicSelectOption.ParID] = BaseSelectorAction<DSelectorForm, DSelectorServiceProxy>.LastParentId.ContainsKey("D") ? BaseSelectorAction<DSelectorForm, DSelectorServiceProxy>.LastParentId["D"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/DSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion

        #region "W类型选择"

        /// <summary>
        /// Opens WSelector with the caller's options and the branch remembered under "W".
        /// </summary>
        public static void SelectWtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // The "W" lookup gives the starting branch, or "00000" on first use.
            options[BasicSelectOption.ParID] = BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.ContainsKey("W") ? BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId["W"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/WSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Opens WSelector with a callback. The page receives only the option list.
        /// </summary>
        public static void SelectWtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // No parent id is passed here, unlike the single-callback-free overload.
            var modal = PageManager.ShowModal(string.Format("Common/Selector/WSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion

        #region "Q类型选择"

        /// <summary>
        /// Opens QSelector with the caller's options and the branch remembered under "Q".
        /// </summary>
        public static void SelectQtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // With no "Q" entry the page starts at "00000".
            options[BasicSelectOption.ParID] = BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.ContainsKey("Q") ? BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId["Q"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/QSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Opens QSelector with a callback and no parent id, so only SelectOption reaches the page.
        /// </summary>
        public static void SelectQtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            var modal = PageManager.ShowModal(string.Format("Common/Selector/QSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion

        #region "货币汇率选择"
        /// <summary>
        /// Opens GPSelector with the caller's options, and the first chosen record fills sender.
        /// </summary>
        public static void SelectGPtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // The currency picker starts from the branch remembered under "Z", the same key that
            // SelectRtype reads.
            options[BasicSelectOption.ParID] = BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.ContainsKey("Z") ? BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId["Z"] : "00000";
            // Both keys are set before ShowModal, so the page sees the "Z" branch when it loads.
            var modal = PageManager.ShowModal(string.Format("Common/Selector/GPSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Opens GPSelector with a callback. No parent id is added, so the "Z" entry is not read on
        /// this path.
        /// </summary>
        public static void SelectGPtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            var modal = PageManager.ShowModal(string.Format("Common/Selector/GPSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion

        #region "J类型选择"

        /// <summary>
        /// Opens JSelector with the caller's options and the branch remembered under "J".
        /// </summary>
        public static void SelectJtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // Falls back to "00000" when no "J" branch has been stored.
            options[BasicSelectOption.ParID] = BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.ContainsKey("J") ? BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId["J"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/JSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Opens JSelector with a callback and only the option list.
        /// </summary>
        public static void SelectJtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            var modal = PageManager.ShowModal(string.Format("Common/Selector/JSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion

        #region "单据状态选择"
        /// <summary>
        /// Opens BillSelector with the caller's options and the branch remembered under "VCH".
        /// Unlike SelectVchtype, the result goes through the generic helper and uses TypeId and
        /// FullName.
        /// </summary>
        public static void SelectBilltype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // The bill picker shares the "VCH" remembered branch with the document-type picker.
            options[BasicSelectOption.ParID] = BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId.ContainsKey("VCH") ? BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId["VCH"] : "00000";
            // The first record's TypeId and FullName fill sender on Ok, so no VchType cast is
            // needed here.
            var modal = PageManager.ShowModal(string.Format("Common/Selector/BillSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Uses the same BillSelector setup, including the "VCH" parent id, with the callback-aware
        /// helper.
        /// </summary>
        public static void SelectBilltype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            options[BasicSelectOption.ParID] = BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId.ContainsKey("VCH") ? BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId["VCH"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/BillSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion

        #region "O类型选择"
        /// <summary>
        /// Opens OTypeSelector in "O" mode with the caller's options. The first result fills
        /// sender.
        /// </summary>
        public static void SelectOtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // The O picker is driven by "modeType" alone. No remembered parent id is passed to it.
            options["modeType"] = "O";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/OTypeSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Uses the same OTypeSelector setup with a callback, so a null sender still lets
        /// onSelected receive the list.
        /// </summary>
        public static void SelectOtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            options["modeType"] = "O";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/OTypeSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }

        /// <summary>
        /// Takes the caller's table and adds only the mode. A null selectParams throws on this
        /// first write.
        /// </summary>
        public static void SelectOtype(SelectorEdit sender, IHashObject selectParams, SelectorSelectedEventHandler onSelected)
        {
            // The mode is written into the caller's table, so the "O" value remains there after
            // the call.
            selectParams["modeType"] = "O";
            // No SelectOption or ParID is added on this path, so the page sees exactly what the
            // caller put in the table plus "modeType".
            var modal = PageManager.ShowModal(string.Format("Common/Selector/OTypeSelector.gaml"), selectParams);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }

        /// <summary>
        /// Opens OSelector with the caller's options and the branch remembered under "E". When the
        /// box asks for it, the page opens already filtered to the box's typed text.
        /// </summary>
        public static void SelectOPtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // The OSelector page starts from the branch remembered under "E".
            options[BasicSelectOption.ParID] = BaseSelectorAction<OSelectorForm, OSelectorServiceProxy>.LastParentId.ContainsKey("E") ? BaseSelectorAction<OSelectorForm, OSelectorServiceProxy>.LastParentId["E"] : "00000";

            // Filter mode is switched on only when the edit box itself carries an "isFilter" flag
            // that converts to true. Edit boxes with no page params, or without that key, open the
            // picker unfiltered.
            if (sender != null && sender.SelectorPageParams != null && sender.SelectorPageParams.ContainsKey("isFilter") && AppUtils.ToBoolean(sender.SelectorPageParams["isFilter"]))
            {
                // Three flags are set together, so the page receives "isFilter", "isEnter" and
                // Enterflag as true whenever filtering is requested.
                options["isFilter"] = true;
                options["isEnter"] = true;
                options[BasicSelectOption.Enterflag] = true;
                // The trimmed text typed into the edit box becomes the filter string, so the
                // picker opens already narrowed to what the user entered.
                options[BasicSelectOption.filterStr] = sender.Text.Trim();

                // The flags on the edit box are cleared once they have been copied into the
                // options. The next time this box opens the picker it starts unfiltered, unless
                // the caller sets the flags again.
                sender.SelectorPageParams["isFilter"] = false;
                // These writes go to the box's own SelectorPageParams, not to the options table,
                // which is a separate new table, so the page still sees true.
                sender.SelectorPageParams["isEnter"] = false;
                sender.SelectorPageParams[BasicSelectOption.Enterflag] = false;
            }

            // The page opens only after the flags on the box have been reset, so a second call
            // made while this modal is open would already see them cleared.
            var modal = PageManager.ShowModal(string.Format("Common/Selector/OSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion

        #region "关系类型选择"

        /// <summary>
        /// Opens WGSelector with the caller's options and the branch remembered under "GZ". There
        /// is only the single overload without a callback.
        /// </summary>
        public static void SelectGZtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // Falls back to "00000" when no "GZ" branch has been stored.
            options[BasicSelectOption.ParID] = BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.ContainsKey("GZ") ? BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId["GZ"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/WGSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }
        #endregion

        #region "物流类型选择"
        /// <summary>
        /// Opens WPSelector with the caller's options and the branch remembered under "GX".
        /// </summary>
        public static void SelectGXtype(SelectorEdit sender, List<BaseSelectOption> selectOption)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // The "GX" lookup gives the starting branch, or "00000" when none is stored.
            options[BasicSelectOption.ParID] = BaseSelectorAction<WPSelectorForm, WPSelectorServiceProxy>.LastParentId.ContainsKey("GX") ? BaseSelectorAction<WPSelectorForm, WPSelectorServiceProxy>.LastParentId["GX"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/WPSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Opens WPSelector with a callback, passing the "GX" mode in place of the remembered
        /// branch.
        /// </summary>
        public static void SelectGXtype(SelectorEdit sender, List<BaseSelectOption> selectOption, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.SelectOption] = selectOption != null ? selectOption : new List<BaseSelectOption>();
            // This overload sends the "GX" mode instead of a remembered parent id.
            options["modeType"] = "GX";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/WPSelector.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }

        /// <summary>
        /// Takes the caller's table and adds the "GX" parent id, overwriting any ParID already
        /// there. A null table throws here.
        /// </summary>
        public static void SelectGXtype(SelectorEdit sender, IHashObject selectParams, SelectorSelectedEventHandler onSelected)
        {
            // The remembered "GX" value is written into the caller's table, so it is still present
            // there after the call.
            selectParams[BasicSelectOption.ParID] = BaseSelectorAction<WPSelectorForm, WPSelectorServiceProxy>.LastParentId.ContainsKey("GX") ? BaseSelectorAction<WPSelectorForm, WPSelectorServiceProxy>.LastParentId["GX"] : "00000";
            var modal = PageManager.ShowModal(string.Format("Common/Selector/WPSelector.gaml"), selectParams);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion

        #region "职务类型（POSITION）"
        /// <summary>
        /// 职务选择框
        /// </summary>
        public static void SelectPosition(SelectorEdit sender, IHashObject param)
        {
            // The caller's param table is passed to the page unchanged. No option list or parent
            // id is added.
            var modal = PageManager.ShowModal(string.Format("Common/Selector/PositionSelector.gaml"), param);
            // The first chosen record fills sender through the two-argument helper. If sender is
            // null, the result is read and then discarded.
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// 职务选择框
        /// </summary>
        public static void SelectPosition(SelectorEdit sender, IHashObject param, SelectorSelectedEventHandler onSelected)
        {
            // The caller's table is passed straight to the page, as in the overload above. The
            // result goes to onSelected and, when given, to sender.
            var modal = PageManager.ShowModal(string.Format("Common/Selector/PositionSelector.gaml"), param);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }

        #endregion

        #region "外币合计部分使用"
        /// <summary>
        /// Opens UseForeignCurrency with a single NotTc flag in the table. No option list or parent
        /// id is sent.
        /// </summary>
        public static void SelectForeign(SelectorEdit sender)
        {
            var options = new HashObject();
            // NotTc is always passed as false from both overloads of this picker.
            options[BasicSelectOption.NotTc] = false;
            // On Ok the first record's TypeId and FullName fill sender, the same as for the other
            // pickers.
            var modal = PageManager.ShowModal(string.Format("Common/Selector/UseForeignCurrency.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender); };
        }

        /// <summary>
        /// Builds the same NotTc table as the overload above, with the callback-aware helper on Ok.
        /// </summary>
        public static void SelectForeign(SelectorEdit sender, SelectorSelectedEventHandler onSelected)
        {
            var options = new HashObject();
            options[BasicSelectOption.NotTc] = false;
            var modal = PageManager.ShowModal(string.Format("Common/Selector/UseForeignCurrency.gaml"), options);
            modal.Ok += (o, e) => { SelectorIntf.SetEditorValue(modal, sender, onSelected); };
        }
        #endregion

        #region "摘要弹出框"

        /// <summary>
        /// Opens the SummaryList page for the given summary text. The selection comes back only
        /// through onSelected, and the cancel and close events are forwarded when handlers are
        /// given.
        /// </summary>
        public static void SelectSummary(string summary, SelectorSelectedEventHandler onSelected, EventHandler<System.ComponentModel.CancelEventArgs> onCancel, EventHandler formClosed)
        {
            var options = new HashObject();
            // "BaseMode" is fixed to "JTC" for the summary list.
            options["BaseMode"] = "JTC";
            // The summary is passed as the filter string as is, including null, while isFilter on
            // the next line decides whether the page applies it.
            options[BasicSelectOption.filterStr] = summary;
            // Filter mode is on only for a non-empty summary. A null or empty summary opens the
            // full list.
            options[BasicSelectOption.isFilter] = !string.IsNullOrEmpty(summary);
            var modal = PageManager.ShowModal(string.Format("Common/Selector/SummaryList.gaml"), options);
            modal.Ok += (o, e) =>
            {
                // No edit box is passed here, so the selection reaches the caller only through
                // onSelected.
                SelectorIntf.SetEditorValue(modal, null, onSelected);
            };
            // The cancel and closed handlers are optional, and each is attached only when it is
            // supplied.
            if (onCancel != null)
                modal.Cancel += onCancel;
            // formClosed is subscribed to Closed, so it runs however the dialog ends, whereas
            // onCancel, attached above, is tied to the Cancel event only.
            if (formClosed != null)
                modal.Closed += formClosed;

        }
        #endregion

    }
}
