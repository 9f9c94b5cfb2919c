/*
 * Backs a registration page for the Dog unit. On page load it fetches the previously saved
 * registration record through DogClass and exposes it, with the dogNumber page parameter, in
 * Context. UpRegInfo copies the posted form fields into a TRegisterInfo, passes it by reference to
 * DogClass.RegisterUser and returns the errorCode and errorMsg that call leaves in it.
 */
using System.Runtime.InteropServices;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Dog;

namespace CommonServer.Dog
{
    public class UPRegInfoService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            //加载上一次保存的注册信息
            TRegisterInfo InpRegInfo = new TRegisterInfo();
            // The five choice fields are seeded with -1 before the record is passed by ref, so
            // Context["FormData"] holds -1 in any of them the lookup leaves untouched.
            InpRegInfo.KnownWay = -1;               //企业得知门户渠道
            InpRegInfo.HasWebSite = -1;             //企业是否有网站
            InpRegInfo.PcCount = -1;                //企业有几台电脑
            InpRegInfo.ContactPosition = -1;        //企业对接联系人岗位
            InpRegInfo.HasChild = -1;               //企业是否提供母婴类商品
            DogClass.GetLastRegisterInfo(ref InpRegInfo);

            Context["FormData"] = InpRegInfo;
            // dogNumber is copied straight from the page parameters into the page context.
            Context["dogNumber"] = PageParams.GetValue<string>("dogNumber");
        }

        [WebMethod]
        public IHashObject UpRegInfo(IHashObject param)
        {
            TRegisterInfo tr = new TRegisterInfo();

            // size records the marshalled unmanaged size of TRegisterInfo, taken from
            // Marshal.SizeOf before any field is filled.
            tr.size = Marshal.SizeOf(tr);
            tr.CardNumber = param.GetValue<string>("CardNumber");
            tr.Industry = param.GetValue<string>("Industry");
            tr.ProductTrade = param.GetValue<string>("ProductTrade");
            tr.AgentCode = param.GetValue<string>("AgentCode");
            tr.OtherInfoSize = 1024;
            tr.OtherInfo = param.GetValue<string>("OtherInfo");
            tr.CompanyName = param.GetValue<string>("CompanyName");
            tr.Provice = param.GetValue<string>("Provice");
            tr.City = param.GetValue<string>("City");
            tr.Address = param.GetValue<string>("Address");
            tr.ContactPerson = param.GetValue<string>("ContactPerson");
            tr.Mobile = param.GetValue<string>("Mobile");
            tr.Tel = param.GetValue<string>("Tel");
            tr.Tel2 = param.GetValue<string>("Tel2");
            tr.Tel3 = param.GetValue<string>("Tel3");
            tr.PostCode = param.GetValue<string>("PostCode");
            tr.Email = param.GetValue<string>("Email");
            tr.KnownWay = param.GetValue<int>("KnownWay");
            tr.HasWebSite = param.GetValue<int>("HasWebSite");
            tr.PcCount = param.GetValue<int>("PcCount");
            tr.ContactPosition = param.GetValue<int>("ContactPosition");
            tr.HasChild = param.GetValue<int>("HasChild");
            tr.Fax = param.GetValue<string>("Fax");
            
            // RegisterUser takes the record by ref, and its outcome is read back only from
            // tr.errorCode and tr.errorMsg, not from a return value.
            DogClass.RegisterUser(ref tr);

            // The reply hash has exactly two keys, errorCode and errorMsg.
            IHashObject hr = new HashObject();
            hr["errorCode"] = tr.errorCode;
            hr["errorMsg"] = tr.errorMsg;
            return hr;
        }
    }
}
