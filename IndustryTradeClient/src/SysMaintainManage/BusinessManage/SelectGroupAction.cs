/*
 * Backs the group-selection page, whose form is built from its gaml layout. OK copies the grid's
 * selected items into the form's selectValue and then closes with OK; cancel only closes, leaving
 * selectValue untouched.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using ClientCommonLibrary.Common;


namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
	public class SelectGroupAction:PageAction<SelectGroupForm,SelectGroupServiceProxy>
	{
		#region AOP
		
		public override void Initialize()
		{
			base.Initialize();
		}
		#endregion
        #region 绑定事件
        internal void OnOkClick(object sender, System.EventArgs e)
        {
            // The selected grid items are handed back through selectValue before OK closes the
            // form.
            Form.selectValue.Value = Form.grid.SelectedItems;
            Form.DoOk();
        }

        /// <summary>
        /// Unlike OnOkClick, this never writes selectValue, so a cancelled page hands back no
        /// selection.
        /// </summary>
        internal void OnCelClick(object sender, System.EventArgs e)
        {
            Form.Close();
        }

        #endregion ;
        
		#region 构造函数
		public SelectGroupAction(SelectGroupForm form):base(form)
		{
		}

		public SelectGroupAction()
		{
		}

		/// <summary>
		/// Builds the form from the gaml layout at the given path.
		/// </summary>
		protected override SelectGroupForm CreateForm()
		{
			return Galbenia.Windows.Gaml.GamlReader.LoadForm<SelectGroupForm>
                ("SysMaintainManage/BusinessManage/SelectGroup.gaml");
		}
		#endregion
	}
}
