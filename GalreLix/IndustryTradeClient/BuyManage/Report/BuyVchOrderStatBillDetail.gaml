<?xml version="1.0" encoding="utf-8"?>
<!-- 采购订单明细表 (IndustryTradeClient.BuyManage.Report.BuyVchOrderStatBillDetailForm / BuyVchOrderStatBillDetailAction; opened by BuyVchOrderStatBillDetailMenu, BuyVchOrderStatAction, VirtualStoreStateAction; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="unit1" />
    <TextColumn DataField="btypeothercode" />
    <XWBaseInfoColumn DataField="btypeid" />
    <XWBaseInfoColumn DataField="etypeid" />
  </CMXWGrid>
</Form>
