<?xml version="1.0" encoding="utf-8"?>
<!-- 存货售价设置导入窗口的逻辑 (IndustryTradeClient.BasicInfo.BusinessManage.WJSalePriceImportForm / WJSalePriceImportAction; opened by its own page) -->
<Form>
  <ButtonEdit Name="edit" />
  <Label Name="lblHint" />
  <Button Name="btnOK" />
  <CloseButton Name="btnCancel" />
</Form>
