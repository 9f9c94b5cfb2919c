<?xml version="1.0" encoding="utf-8"?>
<!-- 单据检查提示 (CommonClient.Message.BillBatchMessageForm / BillBatchMessageAction) -->
<Form>
  <Image Name="imgIcon" />
  <HPanel Name="gridPanel" />
  <PageControl Name="MsgPageControl">
    <TabPage Name="TabMsg" TabIndex="0">
      <CMXWGrid Name="MsgGrid" />
    </TabPage>
    <TabPage Name="TabStockMsg" TabIndex="1">
      <CMXWGrid Name="StockQtyGrid" />
    </TabPage>
    <TabPage Name="TabCommissionMsg" TabIndex="2">
      <CMXWGrid Name="CommissionQtyGrid" />
    </TabPage>
    <TabPage Name="TabFactStockMsg" TabIndex="3">
      <CMXWGrid Name="FactStockQtyGrid" />
    </TabPage>
    <TabPage Name="TabProduceStockMsg" TabIndex="4">
      <CMXWGrid Name="ProduceStockQtyGrid" />
    </TabPage>
    <TabPage Name="TabConsignStockMsg" TabIndex="5">
      <CMXWGrid Name="ConsignStockQtyGrid" />
    </TabPage>
    <TabPage Name="TabSerialNoMsg" TabIndex="6">
      <CMXWGrid Name="SerialNoGrid" />
    </TabPage>
    <TabPage Name="TabFactSerialNoMsg" TabIndex="7">
      <CMXWGrid Name="FactSerialNoGrid" />
    </TabPage>
  </PageControl>
  <CheckBox Name="cbShowModaless" />
  <Button Name="btnOk" />
  <Button Name="btnClose" />
</Form>
