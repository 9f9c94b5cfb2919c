<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.StockManage.Report.PriceFollowEditForm / PriceFollowEditAction; opened by its own page) -->
<Form>
  <VPanel Name="vpanel" />
  <XWSelectorEdit Name="btype" />
  <XWSelectorEdit Name="ptype" />
  <PageControl Name="pcMain" />
  <TabPage Name="tabpagebase" />
  <NumberEdit Name="edtCostPrice" />
  <NumberEdit Name="edtSalePrice" />
  <NumberEdit Name="edtCostDiscount" />
  <NumberEdit Name="edtSaleDiscount" />
  <TabPage Name="tabpagefz1" />
  <NumberEdit Name="edtCostPrice1" />
  <NumberEdit Name="edtSalePrice1" />
  <NumberEdit Name="edtCostDiscount1" />
  <NumberEdit Name="edtSaleDiscount1" />
  <TabPage Name="tabpagefz2" />
  <NumberEdit Name="edtCostPrice2" />
  <NumberEdit Name="edtSalePrice2" />
  <NumberEdit Name="edtCostDiscount2" />
  <NumberEdit Name="edtSaleDiscount2" />
  <Button Name="sure" />
  <CloseButton Name="btnColse" />
</Form>
