<?xml version="1.0" encoding="utf-8"?>
<!-- 银行代发数据导出 (IndustryTradeClient.WAManage.Report.GZExportBankForm / GZExportBankAction; opened by GZExportBankMenu) -->
<Form>
  <DropDownEdit Name="ddePeriod" />
  <RadioButtonList Name="rblSymbol" />
  <ListBox Name="lbLeft" />
  <Button Name="__button1" />
  <Button Name="__button2" />
  <Button Name="btnR2L" />
  <Button Name="btnR2LAll" />
  <ListBox Name="lbRight" />
  <Button Name="__button3" />
</Form>
