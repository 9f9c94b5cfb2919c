<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.CommonBox.CurrentGoodsStockForm / CurrentGoodsStockAction -->
<Form>
  <CMToolButton Name="btnOK" />
  <CMToolButton Name="btnClose" />
  <CMXWGrid Name="grid" />
</Form>
