<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.StockManage.Report.GatherSetForm / GatherSetAction; opened by WellSaleStockAction) -->
<Form>
  <HiddenField Name="retRecords" />
  <RadioButton Name="radiobutton1" />
  <VPanel Name="panel1" />
  <RadioButtonList Name="rdlist" />
  <Label Name="lb1" />
  <NumberEdit Name="num1" />
  <Label Name="lb2" />
  <RadioButton Name="radiobutton2" />
  <HPanel Name="panel2" />
  <Label Name="lb3" />
  <NumberEdit Name="num2 " />
  <Button Name="__button1" />
</Form>
