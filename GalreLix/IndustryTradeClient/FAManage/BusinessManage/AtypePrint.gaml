<?xml version="1.0" encoding="utf-8"?>
<!-- 账簿打印 (IndustryTradeClient.FAManage.BusinessManage.AtypePrintForm / AtypePrintAction; opened by its own page) -->
<Form>
  <VPanel Name="checkListBox1" />
  <Label Name="atypeNameLabel" />
  <Button Name="atypeSelect" />
  <Label Name="printNextLabel" />
  <Label Name="printBeforeLabel" />
  <Label Name="everyPageRowLabel" />
  <Label Name="hasPrintPageLabel" />
  <Label Name="printNextTotalLabel" />
  <Label Name="printBeforeTotalLabel" />
  <Label Name="printPageCountLabel" />
  <NumberEdit Name="nBeging" />
  <NumberEdit Name="nEnd" />
  <XWPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <Button Name="bReady" />
  <Button Name="bConfig" />
  <Button Name="bCancel" />
  <CMXWGrid Name="grid" />
</Form>
