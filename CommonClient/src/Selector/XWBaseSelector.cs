/*
 * Base for the base-info selectors, adding Enter-versus-button bookkeeping on top of XWSelector.
 * DoEnterPress sets FEnterPress and marks the edit's SelectorPageParams with isFilter, isEnter and
 * Enterflag. DoButtonClick asks the subclass for page parameters, keeps or clears the filter flags
 * according to Enterflag, resets Enterflag and stores the parameters on the edit before calling
 * the base. Subclasses supply the parameters by overriding RequirePageParams, and
 * DoSelectorSelected here copies the first returned record's id and name into the edit.
 */
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;


namespace CommonClient.Selector
{
    public abstract class XWBaseSelector : XWSelector
    {
        private int billType;
        protected PageAction action;
        private AfterSelectorEnterPress abu;
        /// <summary>
        /// Optional callback that runs at the end of DoEnterPress. It receives the owning edit, the
        /// event args and the Enter lookup result.
        /// </summary>
        public AfterSelectorEnterPress AfterEnterPress
        {
            get { return abu; }
            set { abu = value; }
        }

        public int BillType
        {
            get { return billType; }
            set { billType = value; }
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Set after base.Initialize, so any value the base assigns is overwritten.
            DefaultAutoFocusNext = true;
        }

        /// <summary>
        /// Subclasses return the BasicType they select, and Unknow is the fallback.
        /// </summary>
        protected virtual BasicType RequireBaseInfoType()
        {
            return BasicType.Unknow;
        }

        protected virtual HashObject RequirePageParams()
        {
            return null;
        }

        protected virtual IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return null;
        }

        protected override void DoEnterPress(EnterPressEventArgs e)
        {
            // Set first, so a following RequirePageParams records an Enter-started selection in
            // AutoFocusNext.
            FEnterPress = true;
            var result = doSelectorEnterPress(e, RequireBaseInfoType());
            // Enterflag true makes the next DoButtonClick keep isFilter and isEnter instead of
            // clearing them.
            OwningEdit.SelectorPageParams["isFilter"] = true;
            OwningEdit.SelectorPageParams["isEnter"] = true;
            OwningEdit.SelectorPageParams["Enterflag"] = true;
            // The callback is skipped when none is assigned, and it runs only after the flags are
            // set.
            if (AfterEnterPress != null)
            {
                this.AfterEnterPress(OwningEdit, e, result);
            }
        }

        public override void EnterPressCancel()
        {
            // Clears the Enter mark, so a later selection is not treated as Enter-started.
            FEnterPress = false;
        }


        private IHashObject doSelectorEnterPress(EnterPressEventArgs e, BasicType baseInfoType)
        {
            return null;
        }

        protected override void DoButtonClick()
        {
            // Called while FEnterPress still holds its old value, so subclasses can copy it into
            // AutoFocusNext before it is cleared on the next line.
            var pageParams = RequirePageParams();

            FEnterPress = false;
            // For example, Enter then the button leaves Enterflag true, so isFilter and isEnter
            // stay true. A later button click alone finds Enterflag false and sets both to false.
            if (pageParams.GetValue<bool>("Enterflag", false) == false)
            {
                pageParams["isFilter"] = false;
                pageParams["isEnter"] = false;
            }
            // Reset so the Enter marking affects only one button click.
            pageParams["Enterflag"] = false;
            OwningEdit.SelectorPageParams = pageParams;
            base.DoButtonClick();
        }

        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            var retRecords = (HiddenField)e.Form.FindControl("retRecords");
            if (retRecords != null)
            {
                // Only the first returned record is copied. Unlike the subclasses, this version
                // sets neither Tag nor Records.
                OwningEdit.Value = ((List<BaseInfo>)retRecords.Value)[0].TypeId;
                OwningEdit.Text = ((List<BaseInfo>)retRecords.Value)[0].FullName;
            }

            if (OwningGrid == null && !string.IsNullOrEmpty(OwningEdit.DisplayField))
                OwningEdit.Form.DataController.SetValue(OwningEdit.DisplayField, OwningEdit.Text);

            var SelectorPageParams = (HashObject)OwningEdit.SelectorPageParams;
            // Focus moves on only after an Enter-started selection. It is decided by
            // FocusNextControl on a CMXWSelectorEdit, and by the event's Tag on any other edit.
            if (AppUtils.ToBoolean(SelectorPageParams["AutoFocusNext"]))
            {
                if (this.OwningEdit is Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit)
                    e.FocusNext = (this.OwningEdit as Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit).FocusNextControl;
                else
                    e.FocusNext = AppUtils.ToBoolean(e.Tag);
            }
            else
                e.FocusNext = false;
            return retRecords;
        }
        /// <summary>
        /// True between an Enter press and the next DoButtonClick or EnterPressCancel.
        /// </summary>
        protected bool FEnterPress = false;
    }
}
