/*
 * Declares the controls of a list form as internal fields: hidden fields, print and toolbar
 * buttons, a condition label, grid tools and a grid. No member here looks them up or attaches
 * event handlers. The public parameterless constructor runs only the base Form constructor.
 */
namespace IndustryTradeClient.CAManage.IniData
{
    #region Using Directives

    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;

    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Extensions;
    using Galbenia.Windows.Controls.Primitives;

    using Grasp.IndustryTrade.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    #endregion

    public class IniArApForm : Galbenia.Windows.Controls.Form
    {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Galbenia.Windows.Controls.HiddenField hidIni;
        internal Galbenia.Windows.Controls.HiddenField CMSQ;
        /// <summary>
        /// Neither the constructor nor any other member of this class assigns these fields, so they
        /// stay null unless something outside the class sets them.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetail;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        public IniArApForm()
        {
        }
    }
}
