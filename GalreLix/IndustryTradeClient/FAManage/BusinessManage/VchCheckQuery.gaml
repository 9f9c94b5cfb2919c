<?xml version="1.0" encoding="utf-8"?>
<!-- 审核 (IndustryTradeClient.FAManage.BusinessManage.VchCheckQueryForm / VchCheckQueryAction; opened by VchCheckMenu) -->
<Form>
  <DateEdit Name="dateBegin" />
  <DateEdit Name="dateEnd" />
  <CheckBox Name="chkCheck" />
  <OkButton Name="__okButton1" />
</Form>
