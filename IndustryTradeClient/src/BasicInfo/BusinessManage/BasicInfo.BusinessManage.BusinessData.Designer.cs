using System;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.BasicInfo.BusinessManage {
   public partial class SetATypeForm : Form  {
      [System.Diagnostics.DebuggerNonUserCode]
      protected override void InitializeAction() {
         Button btnAddAll;
         Button btnAddOne;
         Button btnDelOne;
         Button btnDelAll;
         this.currType = base.GetControl<HiddenField>("currType");
         this.currSelectAtype = base.GetControl<RadioButtonList>("currSelectAtype");
         this.notSelectAtype = base.GetControl<ListBox>("notSelectAtype");
         btnAddAll = base.GetControl<Button>("__button1");
         btnAddOne = base.GetControl<Button>("__button2");
         btnDelOne = base.GetControl<Button>("__button3");
         btnDelAll = base.GetControl<Button>("__button4");
         this.useSelectAtype = base.GetControl<ListBox>("useSelectAtype");
         this.btnSave = base.GetControl<Button>("btnSave");
         SetATypeAction action = (SetATypeAction)this.Action;
         this.currSelectAtype.Change += new EventHandler(action.DoCurrChange);
         btnAddAll.Click += new EventHandler(action.DoAddAllAtypeClick);
         btnAddOne.Click += new EventHandler(action.DoAddUseSelectClick);
         btnDelOne.Click += new EventHandler(action.DoDelUseSelectClick);
         btnDelAll.Click += new EventHandler(action.DoDelAllSelectClick);
         this.btnSave.Click += new EventHandler(action.DoSaveClick);
      }
      
      /// <summary>
      /// currType 的接口实现
      /// </summary>
      internal HiddenField currType;
      
      /// <summary>
      /// currSelectAtype 的接口实现
      /// </summary>
      internal RadioButtonList currSelectAtype;
      
      /// <summary>
      /// notSelectAtype 的接口实现
      /// </summary>
      internal ListBox notSelectAtype;
      
      /// <summary>
      /// useSelectAtype 的接口实现
      /// </summary>
      internal ListBox useSelectAtype;
      
      /// <summary>
      /// btnSave 的接口实现
      /// </summary>
      internal Button btnSave;
   }
}
