<?xml version="1.0" encoding="utf-8"?>
<!-- 账表打印 (IndustryTradeClient.FAManage.BusinessManage.AtypePrintSelectForm / AtypePrintSelectAction; opened by AtypePrintSelectMenu) -->
<Form>
  <DropDownEdit Name="ddYear" />
  <RadioButtonList Name="rList" />
  <CMXWGrid Name="MainGrid" />
  <Label Name="lShowTip" />
  <XWPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <Button Name="btnSelectAtype" />
  <Button Name="btnOk" />
  <Button Name="__button1" />
</Form>
