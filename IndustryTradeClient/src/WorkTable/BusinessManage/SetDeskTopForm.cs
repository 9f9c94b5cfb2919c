/*
 * The class wires a desktop setup form to SetDeskTopAction. On one side, a module tree drives a
 * grid of entries, and selected entries are moved into the useSelectModule list with select,
 * select-all, delete and delete-all buttons. Two labels act as up and down controls for that list.
 * On the other side, an icon, a name and a path field back add, modify and delete buttons for
 * custom programs. InitializeAction fetches the named controls, casts Action and then subscribes
 * every handler, including ones on unnamed buttons and labels.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using CommonClient;

namespace IndustryTradeClient.WorkTable.BusinessManage
{
    public class SetDeskTopForm: Form
    {
        internal TreeView  moduleTree;
        /// <summary>
        /// hPanel1, hPanel2 and hSpacer are fetched into fields but receive no handlers here.
        /// </summary>
        internal HPanel hPanel1;
        internal XWGrid rightGrid;
        internal HPanel hPanel2;
        internal ImageButton SoftIcon;
        internal TextEdit edtFullName;
        internal TextEdit editPatch;
        internal Button AddSoft;
        internal Button ModSoft;
        internal Button DelSoft;
        internal HSpacer hSpacer;
        internal ListBox useSelectModule;

        #region - InitializeAction -----------------------------------------------------------
        protected override void InitializeAction()
        {
            this.moduleTree = this.GetControl<TreeView>("moduleTree");
            this.hPanel1 = this.GetControl<HPanel>("hPanel1");
            this.rightGrid = this.GetControl<XWGrid>("rightGrid");
            this.hPanel2 = this.GetControl<HPanel>("hPanel2");
            this.SoftIcon = this.GetControl<ImageButton>("SoftIcon");
            this.edtFullName = this.GetControl<TextEdit>("edtFullName");
            this.editPatch = this.GetControl<TextEdit>("editPatch");
            this.AddSoft = this.GetControl<Button>("AddSoft");
            this.ModSoft = this.GetControl<Button>("ModSoft");
            this.DelSoft = this.GetControl<Button>("DelSoft");
            this.hSpacer = this.GetControl<HSpacer>("hSpacer");
            this.useSelectModule = this.GetControl<ListBox>("useSelectModule");
            SetDeskTopAction action = (SetDeskTopAction)this.Action;
            this.moduleTree.SelectionChanged += new EventHandler(action.OnTvRightChanged);
            // Double-clicking a grid row runs the same DoSelectClick as __button2, so both add the
            // current entry the same way.
            this.rightGrid.RowDoubleClick += new EventHandler(action.DoSelectClick);
            this.GetControl<Button>("__button1").Click += new EventHandler(action.DoAllSelectClick);
            this.GetControl<Button>("__button2").Click += new EventHandler(action.DoSelectClick);
            // DoDelClick is also hooked to the list's DoubleClick below, so the button and a
            // double-click on an entry behave alike.
            this.GetControl<Button>("__button3").Click += new EventHandler(action.DoDelClick);
            this.GetControl<Button>("__button4").Click += new EventHandler(action.DoAllDelClick);
            this.GetControl<Button>("__button5").Click += new EventHandler(action.DoIconClick);
            this.GetControl<Button>("__button6").Click += new EventHandler(action.DoOpenPatch);
            this.AddSoft.Click += new EventHandler(action.DoAddSoftClick);
            this.ModSoft.Click += new EventHandler(action.DoModSoftClick);
            this.DelSoft.Click += new EventHandler(action.DoDelSoftClick);
            // Click and Change both call DoUseListClick, so the handler runs on a click and again
            // when the selection changes. It may therefore run twice for one click.
            this.useSelectModule.Click += new EventHandler(action.DoUseListClick);
            this.useSelectModule.Change += new EventHandler(action.DoUseListClick);
            this.useSelectModule.DoubleClick +=new EventHandler(action.DoDelClick);
            // Labels serve as clickable controls here. __label1 calls DoUpClick and __label2 calls
            // DoDownClick, to move items in the list.
            this.GetControl<Label>("__label1").Click += new EventHandler(action.DoUpClick);
            this.GetControl<Label>("__label2").Click += new EventHandler(action.DoDownClick);
            // Saving and closing also sit on unnamed buttons. Their generated names must match the
            // markup, or GetControl will not find them.
            this.GetControl<Button>("__button7").Click += new EventHandler(action.DoSaveClick);
            this.GetControl<Button>("__button8").Click += new EventHandler(action.DoCloseClick);


        }
        #endregion - InitializeAction -

    }
}
