/*
 * Looks up a grid block and a background image by name when the form initializes. It casts no
 * action and subscribes no events, so the form has no behaviour of its own.
 */
namespace IndustryTradeClient.SystemInfo
{
    using System.Windows;
    using System.Windows.Controls;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls;
    using ClientCommonLibrary;

    public class PerformanceViewForm : Form
    {
        internal GridBlock gridBlock;
        internal Galbenia.Windows.Controls.Image backImage;

        public PerformanceViewForm()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            gridBlock = GetControl<GridBlock>("gridBlock");
            backImage = GetControl<Galbenia.Windows.Controls.Image>("backImage");
        }
    }
}
