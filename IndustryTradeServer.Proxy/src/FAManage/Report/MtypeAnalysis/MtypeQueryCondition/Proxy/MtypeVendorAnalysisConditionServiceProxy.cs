/*
 * Extends the vendor condition proxy with a check of whether an account has assistant accounting,
 * in callback and direct-return forms. Both overloads call _AddClassMessage with the same fixed
 * path string and only then call Invoke.
 */
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.Proxy
{
    public class MtypeVendorAnalysisConditionServiceProxy : MtypeAnalysisConditionParentServiceProxy
    {
        public MtypeVendorAnalysisConditionServiceProxy()
            : base( "IndustryTradeServer/IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeQueryCondition.MtypeVendorAnalysisConditionService.ajax" )
        {}

        /// <summary>
        /// 判断科目有无辅助核算
        /// </summary>
        /// <param name="atypeId">科目ID</param>
        public void CheckAtypeAssistant( string atypeId, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess )
        {
            // The same literal appears in both overloads, so if the path has to change, both
            // copies must change together.
            _AddClassMessage("FAManage/Report/MtypeAnalysis/MtypeQueryCondition/MtypeVendorAnalysisConditionService.cs");
            this.Invoke<bool>( "CheckAtypeAssistant", new Carpa.Collections.HashObject( new string[]{
        	"atypeId"}, new object []{
        	atypeId}), onSuccess, null );
        }

        /// <summary>
        /// 判断科目有无辅助核算
        /// </summary>
        /// <param name="atypeId">科目ID</param>
        public bool CheckAtypeAssistant( string atypeId )
        {
            // Same order as the callback overload: the message call first, then the call whose
            // bool is returned.
            _AddClassMessage("FAManage/Report/MtypeAnalysis/MtypeQueryCondition/MtypeVendorAnalysisConditionService.cs");
            return this.Invoke<bool>( "CheckAtypeAssistant", new Carpa.Collections.HashObject( new string[]{
        	"atypeId"}, new object []{
        	atypeId}));
        }
    }
}
