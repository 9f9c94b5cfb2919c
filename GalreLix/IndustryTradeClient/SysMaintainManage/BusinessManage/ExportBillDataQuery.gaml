<?xml version="1.0" encoding="utf-8"?>
<!-- 业务单据导出 (IndustryTradeClient.SysMaintainManage.BusinessManage.ExportBillDataQueryForm / ExportBillDataQueryAction; opened by ExportBillDataMenu) -->
<Form>
  <HiddenField Name="retRecords" />
  <DateEdit Name="beginDate" />
  <DateEdit Name="endDate" />
  <DropDownEdit Name="lblVchType" />
  <XWSelectorEdit Name="btnBtype" />
  <XWSelectorEdit Name="btnEtype" />
  <XWSelectorEdit Name="btnDtype" />
  <XWSelectorEdit Name="btnKtype" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
