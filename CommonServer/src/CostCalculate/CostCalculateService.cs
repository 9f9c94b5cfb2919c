/*
 * Serves the cost-calculation page. Initialize places the product id and name from the page
 * parameters into Context as formDataSource, defaulting to "00000" and an empty name. The web
 * methods read and write system values and period state through CommonFunc.
 */
using System.Data;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;


namespace CommonServer.CostCalculate
{
    public class CostCalculateService : PageService
    {
        private const int MOVE = 0;
        private const int SINGLE = 3;
        private const int MONTH = 4;
        public override void Initialize()
        {
            base.Initialize();
            Context["formDataSource"] = GetPtypeInfo(PageParams);
        }

        private HashObject GetPtypeInfo(IHashObject PageParams)
        {
            HashObject ptypeDataSource = new HashObject();
            ptypeDataSource["ptypeid"] = PageParams.GetValue<string>("PTypeId", "00000");
            ptypeDataSource["pfullname"] = PageParams.GetValue<string>("PFullName", "");
            return ptypeDataSource;
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetSysValue(string Name)
        {
            return CommonFunc.GetSysValue(Name);
        }

        [WebMethod]
        public void SetSysValue(string Value)
        {
            // Always writes under the fixed name "CostCalc", while GetSysValue reads whatever name
            // the caller passes.
            CommonFunc.SetSysValue("CostCalc", Value);
        }

        [NeedSyncProxy]
        [WebMethod]
        public int GetJxcPeriod()
        {
            return CommonFunc.GetJxcPeriod1();
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool CheckIniOver()
        {
            return CommonFunc.CheckIniOver();
        }

        
    }
}
