using System.Data;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.StockManage.Report
{
public class SetStocksWarnService : PageService
{
	public override void Initialize()
	{
		base.Initialize();
		Context["FormCaption"] = "库存总仓报警设置";
        Context["dataSource"] = GetDataFromDB();
	}

    [WebMethod]
    public DataTable GetDataFromDB()//获取数据
    {
        using (DbHelper dbHelper = AppUtils.CreateDBHelper())
        {
            return OperationReportProc.P_Xiwa_PkuCunWarn(dbHelper);
        }
    }

    [WebMethod]
    public int SetStocksWarn(string ptypeid, string ktypeid, double warnup, double warndown)
    {
        object[] param = new object[4];
        int i = 0;
        param[i++] = ptypeid;
        param[i++] = ktypeid;
        param[i++] = warnup;
        param[i++] = warndown;

        int nRet = OperationReportProc.P_Jxc_InsertWarn(param);
        CommonFunc.CheckError(nRet == -2106, "保存失败");
        CommonFunc.CheckError(nRet == -100, "该存货已经被分类或删除，请重新选择存货。");
        return nRet;
    }
    [WebMethod]
    public DataTable SaveData(string xml)
    {
        using (DbHelper dbHelper = AppUtils.CreateDBHelper())
        {
            dbHelper.AddParameter("@PTypeXML", xml);
            return dbHelper.ExecuteProcedure("P_JXC_SavePtypeWarn");
        }
    }
    /// <summary>
    /// 导入存货建议销量信息
    /// </summary>
    [WebMethod]
    public DataTable ImportSafeQty(string xml)
    {
        using (DbHelper dbHelper = AppUtils.CreateDBHelper())
        {
            dbHelper.AddParameter("@PTypeXML", xml);
            return dbHelper.ExecuteProcedure("P_JXC_ImportPtypeSaleQty");
        }
    }
}
}
