/*
 * Keeps plug-in registration records in table T_Gbl_PlugInRegInfoCom on the database of a
 * configured connection string. The constructor reads that connection string and runs CreateTable,
 * which creates the table and its MachineId column when absent, so later calls rely on the schema
 * already existing. AddRegInfo inserts or updates a row for main version "BS" and the current
 * machine. GetMobile reads the mobile registered for a file on this machine, and CheckPlugInHasReg
 * tests whether a mobile and file pair is registered. Inputs go through PlugInEncrypt before they
 * are stored or compared, and GetMobile reverses the mobile with PlugInDecrypt.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using Galbenia.Web.Script;
using ServerCommonLibrary.PlugIn;

#region 机打合包
namespace ServerCommonLibrary.Des
{
    public class PlugInPubRegInfoCom
    {
        private String FConnStr = "";

        public PlugInPubRegInfoCom()
        {
            // If no connection string of this name is configured, the indexer yields null and the
            // constructor fails with an exception before any table work.
            FConnStr = ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString();
            CreateTable();
        }

        private void CreateTable()
        {
            using (DbHelper dbHelper = new DbHelper(FConnStr, true))
            {
                // The table is created only when it is absent, so this can run on every
                // instantiation.
                const string SqlState = @"if not exists (select 1 from dbo.sysobjects where id = object_id(N'[dbo].T_Gbl_PlugInRegInfoCom') and OBJECTPROPERTY(id, N'IsUserTable') = 1)
                                 Begin 
	                                 Create Table [dbo].T_Gbl_PlugInRegInfoCom 
	                                 ( 
                                         MainVersion nVarchar(10), 
                                         General tinyint,
                                         MachineId nVarchar(200),
		                                 DogNo	nVarchar(100), 
                                         Mobile nVarchar(100),
		                                 FileName nVarchar(200), 
		                                 KeyNo nVarchar(1000),
                                         LimitDay nVarchar(200)
	                                 ) 
                                 End";
                dbHelper.ExecuteNonQuerySQL(SqlState);

                // Adds MachineId to tables created without it; the new column starts as NULL in
                // existing rows.
                const String SqlMachine = @"IF NOT EXISTS(SELECT * FROM syscolumns WHERE NAME = 'MachineId' AND [id] = object_id('T_Gbl_PlugInRegInfoCom'))
	                                ALTER TABLE T_Gbl_PlugInRegInfoCom ADD MachineId nVarchar(200)";
                dbHelper.ExecuteNonQuerySQL(SqlMachine);

                // Only BS rows whose MachineId is the empty string are updated, because NULL
                // values do not match = ''. The machine id is passed as read from
                // PlugInOnlineRegManage, with no encryption call here.
                const String SqlUpdateData = @"Update T_Gbl_PlugInRegInfoCom Set MachineId = @MachineId Where MainVersion = 'BS' and MachineId = ''";
                dbHelper.AddParameter("@MachineId", PlugInOnlineRegManage.PlugInMachineId);
                dbHelper.ExecuteNonQuerySQL(SqlUpdateData);
            }
        }

        public void AddRegInfo(int AGeneral, String ADogNo, String AMobile, String AFileName, String AKeyNo)
        { // 添加注册信息

            using (DbHelper dbHelper = new DbHelper(FConnStr, true))
            {
                // LimitDay records today's date as yyyy-MM-dd in encrypted form, and it is written
                // only when a new row is inserted.
                String vLimitDay = PlugInEncrypt.EncryptDay(DateTime.Now.ToString("yyyy-MM-dd"));
                String vDogNo = PlugInEncrypt.EncryptDogNo(ADogNo);
                String vMobile = PlugInEncrypt.EncryptMobile(AMobile);
                String vFileName = PlugInEncrypt.EncryptFileName(AFileName);
                String vMachineId = PlugInEncrypt.EncryptDogNo(PlugInOnlineRegManage.PlugInMachineId);

                // Only general keys (AGeneral == 1) are encrypted; any other key number is stored
                // as passed.
                if (AGeneral == 1)
                    AKeyNo = PlugInEncrypt.EncryptGeneralKeyNo(AKeyNo);

                // The row key is main version, machine id, mobile and file name. An existing row
                // only has KeyNo and General changed, so its DogNo and LimitDay stay as first
                // inserted.
                const String SqlState = @"if not exists(Select 1 From T_Gbl_PlugInRegInfoCom Where MainVersion = @MainVersion and MachineId = @MachineId and Mobile = @Mobile and FileName = @FileName)
                                  Insert Into T_Gbl_PlugInRegInfoCom(MainVersion, General, DogNo, Mobile, FileName, KeyNo, LimitDay, MachineId) Values(@MainVersion, @General, @DogNo, @Mobile, @FileName, @KeyNo, @LimitDay, @MachineId) 
                                Else 
                                  Update T_Gbl_PlugInRegInfoCom Set KeyNo = @KeyNo, General = @General Where MainVersion = @MainVersion and MachineId = @MachineId and Mobile = @Mobile and FileName = @FileName";

                dbHelper.AddParameter("@MainVersion", "BS");
                dbHelper.AddParameter("@General", AGeneral);
                dbHelper.AddParameter("@DogNo", vDogNo);
                dbHelper.AddParameter("@Mobile", vMobile);
                dbHelper.AddParameter("@FileName", vFileName);
                dbHelper.AddParameter("@KeyNo", AKeyNo);
                dbHelper.AddParameter("@LimitDay", vLimitDay);
                dbHelper.AddParameter("@MachineId", vMachineId);
                dbHelper.ExecuteNonQuerySQL(SqlState);
            }
        }

        public String GetMobile(String ADogNo, String AFileName)
        {
            using (DbHelper dbHelper = new DbHelper(FConnStr, true))
            {
                String vFileName = PlugInEncrypt.EncryptFileName(AFileName);
                String vMachineId = PlugInEncrypt.EncryptDogNo(PlugInOnlineRegManage.PlugInMachineId);

                // The Else branch returns an empty string when no row matches. If several mobiles
                // match, the query sets no order, so which one is returned is not fixed.
                const String SqlState = @"if exists(Select 1 From T_Gbl_PlugInRegInfoCom Where MainVersion = @MainVersion and MachineId = @MachineId and FileName = @FileName)
                                  Select Mobile From T_Gbl_PlugInRegInfoCom Where MainVersion = @MainVersion and MachineId = @MachineId and FileName = @FileName
                               Else 
                                  Select '' as Mobile";

                dbHelper.AddParameter("@MainVersion", "BS");
                dbHelper.AddParameter("@MachineId", vMachineId);
                dbHelper.AddParameter("@FileName", vFileName);
                String vResult = dbHelper.ExecuteScalerSQL(SqlState).ToString();
                // An empty result skips decryption and is returned as is.
                if (!String.IsNullOrEmpty(vResult))
                    vResult = PlugInDecrypt.DecryptMobile(vResult);

                return vResult;
            }
        }

        public bool CheckPlugInHasReg(String ADogNo, String AMobile, String AFileName, String APubDllFileKey)
        { // 对比公司版插件是否注册
            using (DbHelper dbHelper = new DbHelper(FConnStr, true))
            {
                String vMobile = PlugInEncrypt.EncryptMobile(AMobile);
                String vFileName = PlugInEncrypt.EncryptFileName(AFileName);
                String vMachineId = PlugInEncrypt.EncryptDogNo(PlugInOnlineRegManage.PlugInMachineId);

                // Only main version, machine id, mobile and file name take part in the match.
                const String SqlState = @"if exists(Select 1 From T_Gbl_PlugInRegInfoCom Where MainVersion = @MainVersion and MachineId = @MachineId and Mobile = @Mobile and FileName = @FileName)
                                     Select 1 
                                  Else 
                                     Select 0";

                dbHelper.AddParameter("@MainVersion", "BS");
                dbHelper.AddParameter("@MachineId", vMachineId);
                dbHelper.AddParameter("@Mobile", vMobile);
                dbHelper.AddParameter("@FileName", vFileName);
                Int32 vResult = dbHelper.ExecuteIntSQL(SqlState);

                // The query yields 1 or 0, which maps to true or false.
                if (vResult == 0)
                    return false;
                else
                    return true;
            }
        }
    }
}
#endregion
