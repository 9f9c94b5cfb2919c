<?xml version="1.0" encoding="utf-8"?>
<!-- 生产物料选择 (CommonClient.Selector.ScGoodsInfoForm / ScGoodsInfoAction; opened by its own page; the service gives dataSource) -->
<Form>
  <HiddenField Name="retRecords" />
  <XWSelectorEdit Name="edtPtype" />
  <CheckBox Name="chkInputQty" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <MultiSelectColumn Name="multiSelectColumn1" />
  </CMXWGrid>
  <Button Name="__button1" />
</Form>
