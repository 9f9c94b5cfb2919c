/*
 * Holds the DDL for the tables behind custom reports, xw_SelfDataType, xw_SelfData, messages and
 * attachments. Each method pairs a table name with a statement array, the table creation first and
 * any index statements after it. It passes both, with the caller's DbHelper, to
 * LogModuleDDL.CheckCreateTable. CustomReportConfigService calls CreateCustomReport before it
 * touches xw_CustomReport.
 */
#region

using System;
using Galbenia.Web.Script;
using Galbenia.Web.Common;

#endregion

namespace Galbenia.XiWa.Script
{
    internal static class XWTableManager
    {
        /// <summary>
        /// The columns match the statements in CustomReportConfigService, which reads and writes
        /// ProcedureName, Caption and ReportInfo by name; ReportInfo is nText, so it has no
        /// practical length limit.
        /// </summary>
        public static void CreateCustomReport(DbHelper dbHelper)
        {
            string tableName = "xw_CustomReport";
            string[] tableDDL = new string[]{@"CREATE TABLE  xw_CustomReport 
            (
                [ID] [int] primary key not Null,    
                [ProcedureName] [NVarChar](100),    
                [Caption]   [NVarChar](1000),       
                [ReportInfo]   nText                
            )"};
            LogModuleDDL.CheckCreateTable(dbHelper, tableName, tableDDL);
        }

        /// <summary>
        /// Rows get an IDENTITY _Id, and Deleted is NOT NULL with a default of 0, so an insert that
        /// leaves it out stores 0.
        /// </summary>
        public static void CreateSelfDataType(DbHelper dbHelper)
        {
            string tableName = "xw_SelfDataType";
            string[] tableDDL = new string[]{@"CREATE TABLE xw_SelfDataType 
            (
              _Id              INT IDENTITY primary key,
              Name             VARCHAR(100),
              Deleted          BIT NOT NULL DEFAULT 0 
            )"};
            LogModuleDDL.CheckCreateTable(dbHelper, tableName, tableDDL);
        }

        /// <summary>
        /// DataTypeId is required, while level, SonNum, SonCount and Deleted fall back to 0 when an
        /// insert leaves them out; XiWaMaxNumber may stay null.
        /// </summary>
        public static void CreateSelfData(DbHelper dbHelper)
        {
            string tableName = "xw_SelfData";
            string[] tableDDL = new string[]{@"CREATE TABLE xw_SelfData           
            (
              _Id              INT IDENTITY primary key,
              DataTypeId       INT NOT NULL,               
              TypeId           VARCHAR(50),
              ParTypeId        VARCHAR(50),
              [level]          INT NOT NULL DEFAULT 0,
              SonNum           INT NOT NULL DEFAULT 0,
              SonCount         INT NOT NULL DEFAULT 0,
              FullName         VARCHAR(500),
              UserCode         VARCHAR(500),
              PyCode           VARCHAR(500),
              Field1           VARCHAR(500),
              Field2           VARCHAR(500),
              Field3           VARCHAR(500),
              Field4           VARCHAR(500),
              Deleted          BIT NOT NULL DEFAULT 0,     
              XiWaMaxNumber    int NULL,                   
            )"};
            LogModuleDDL.CheckCreateTable(dbHelper, tableName, tableDDL);
        }

        public static void CreateMessage(DbHelper dbHelper)
        {
            string tableName = "xw_Message";
            // ReceiverId and SendDate are required, SenderId may be null and IsNew starts at 1.
            // The two index statements first look in sysindexes, so running the array again skips
            // indexes that already exist.
            string[] tableDDL = new string[]{@"CREATE TABLE xw_Message                        
            (
              _Id        INT IDENTITY primary key,
              SenderId   VARCHAR(100) ,                    
              ReceiverId VARCHAR(100) NOT NULL,          
              SendDate   DATETIME NOT NULL,                
              Message    VARCHAR(4000),                    
              IsNew      BIT NOT NULL DEFAULT 1,           
              Deleted    BIT NOT NULL DEFAULT 0            
            )", @"IF NOT EXISTS (SELECT * FROM dbo.sysindexes WHERE id = OBJECT_ID(N'[dbo].[xw_Message]') AND name = N'Ixw_Message_SenderId')
	        CREATE INDEX Ixw_Message_SenderId ON xw_Message(SenderId) ", @"IF NOT EXISTS (SELECT * FROM dbo.sysindexes WHERE id = OBJECT_ID(N'[dbo].[xw_Message]') AND name = N'Ixw_Message_ReceiverId')	
	        CREATE INDEX Ixw_Message_ReceiverId ON xw_Message(ReceiverId) "};
            LogModuleDDL.CheckCreateTable(dbHelper, tableName, tableDDL);
        }

        public static void CreateAttachment(DbHelper dbHelper)
        {
            string tableName = "xw_Attachment";
            // Content, CreationTime and LastModifiedTime are NOT NULL without defaults, so inserts
            // must supply them. The three guarded statements index OwnerId, OwnerGuid and
            // CreationTime.
            string[] tableDDL = new string[]{@"CREATE TABLE xw_Attachment                     
            (
              _Id  INT IDENTITY primary key,
              Guid UNIQUEIDENTIFIER,                       
              OwnerGuid UNIQUEIDENTIFIER,                  
              OwnerId int,                               
              Content IMAGE NOT NULL,
              Filename varchar (255),                      
              Comment varchar (255),                       
              CreationTime datetime NOT NULL,              
              LastModifiedTime datetime NOT NULL,          
              Deleted    BIT NOT NULL DEFAULT 0           
            )", @"IF NOT EXISTS (SELECT * FROM dbo.sysindexes WHERE id = OBJECT_ID(N'[dbo].[xw_Attachment]') AND name = N'Ixw_Attachment')
	        CREATE INDEX Ixw_Attachment ON xw_Attachment(OwnerId)", @"IF NOT EXISTS (SELECT * FROM dbo.sysindexes WHERE id = OBJECT_ID(N'[dbo].[xw_Attachment]') AND name = N'Ixw_Attachment_OwnerGuid')
	        CREATE INDEX Ixw_Attachment_OwnerGuid ON xw_Attachment(OwnerGuid)", @"IF NOT EXISTS (SELECT * FROM dbo.sysindexes WHERE id = OBJECT_ID(N'[dbo].[xw_Attachment]') AND name = N'Ixw_Attachment_CreationDate')
	        CREATE INDEX Ixw_Attachment_CreationDate ON xw_Attachment(CreationTime)"};
            LogModuleDDL.CheckCreateTable(dbHelper, tableName, tableDDL);
        }
    }
}
