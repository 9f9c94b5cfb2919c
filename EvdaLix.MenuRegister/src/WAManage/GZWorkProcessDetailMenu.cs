/*
 * Opens GZWorkProcessDetail.gaml with PeriodQueryCondition and LoadMenu's trailing false. Unlike
 * GZPieceWorkQueryMenu it sets no SelectIndex, so the condition is built from TBasicParams exactly
 * as constructed.
 */
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.WAManage
{
    public class GZWorkProcessDetailMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams _TBasicParams = new TBasicParams();
            
            ReportQueryCondition _ReportQueryCondition = new ReportQueryCondition(_TBasicParams);

            MenuFunc.LoadMenu(_ReportQueryCondition.PeriodQueryCondition(), string.Format("{0}/WAManage/Report/GZWorkProcessDetail.gaml", CommonProduct.ProductName), parameters.LoadParams, false);
        }
    }
}
