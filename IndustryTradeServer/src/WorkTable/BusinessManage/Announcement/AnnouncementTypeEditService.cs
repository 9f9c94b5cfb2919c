/*
 * Serves the page that adds or edits an announcement category. Initialize sets the title for mode
 * 'A' (add) or 'M' (modify). In modify mode it loads the category by id and fails when none is
 * found, and any other mode throws. Save hands the parameters to AnnoucementDb.
 */
using System;
using System.Data;
using System.Web;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace IndustryTradeServer.WorkTable.BusinessManage.Announcement
{
    public class AnnouncementTypeEditService : PageService
    {
       
        public override void Initialize()
        {
            base.Initialize();
            char mode = PageParams.GetValue<char>("mode");
            DataRow item = null;
            if (mode == 'A')
            {
                Context["Title"] = "添加栏目";
            }
            else if (mode == 'M')
            {
                Context["Title"] = "修改栏目";
                int id = PageParams.GetValue<int>("id", 0);
                // A missing or zero id leaves item null, so the check below reports that the
                // category cannot be found.
                if (id > 0)
                {
                    item = AnnoucementDb.GetAnnouncementTypeById(id);
                    Context["TypeInfo"] = item;
                }
                CommonFunc.CheckError(item == null, "找不到指定的栏目,可能已经被删除。");
            }
            else throw new Exception("传入的参数有误。");
        }

        [WebMethod, NeedSyncProxy]
        public void Save(IHashObject param)
        {
             AnnoucementDb.SaveAnnouncementTypeInfo(param);
        }
       

    }
}
