/*
 * Grid window setup that looks up a grid and its operation tools. It routes the form's Loaded
 * event, the filter, locate and refresh events of the tools, and the grid's row double-click to an
 * ARAPWarning1Action. Finally it installs a client script that reshapes the toolbar and sends grid
 * operations back to the page action.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;


namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
    /// <summary>
    /// 表单窗口
    /// </summary>
    public class ARAPWarning1Form : Form
    {
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
        protected override void InitializeAction()
        {
            // 获取由 XAML 解析器创建的内部控件的实例
            
            this.GridOperation = base.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = base.GetControl<CMXWGrid>("grid");

            // 为内部控件设置事件或操作的绑定
            ARAPWarning1Action action = this.Action as ARAPWarning1Action;
            this.Loaded += new EventHandler(action.OnFormLoaded);
            this.GridOperation.GridFilterClick += new EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new EventHandler(action.DoGridRefresh);
            this.grid.RowDoubleClick += new EventHandler(action.DoRowDoubleClick);

            // 执行窗体脚本
            this.Script = @"var form = Page.Form; var bar = Page.GetControl('HPButton'); var querycontainer = Page.GetControl('queryContainer'); var operation = Page.GetControl('GridOperation'); bar.refreshButton.style.borderRight = ''; Page.Loaded.Add(function() { form.style.width = '100%'; bar.queryButton.style.display = 'none'; bar.refineButton.style.display = 'none'; bar.addedButton.style.display = 'none'; if ( Page.PageAction.isAutoQuery ) { Page.PageAction.DoQuery(); } }); operation.appendClick = function(){ Page.PageAction.SendOperation( 'append', operation.recordid.value ); }; operation.modifyClick = function(){ Page.PageAction.SendOperation( 'modify', operation.recordid.value ); }; operation.copyClick = function(){ Page.PageAction.SendOperation( 'copy', operation.recordid.value ); }; operation.deleteClick = function(){ Page.PageAction.SendOperation( 'delete', operation.recordid.value ); }; operation.exactClick = function(){ form.RunCommand( 'Print Excel' ); }; operation.printClick = function(){ form.RunCommand( 'Print' ); }; querycontainer.parentNode.style.display = 'none'; operation.style.height = '26px';";
        }
    }
}
