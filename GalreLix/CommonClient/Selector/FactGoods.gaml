<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Selector.FactGoodsForm / FactGoodsAction; opened by its own page; the service gives dataSource) -->
<Form>
  <HiddenField Name="retRecords" />
  <XWSelectorEdit Name="edtPtype" />
  <CheckBox Name="chkInputQty" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <MultiSelectColumn Name="multiSelectColumn1" />
    <XWNumberColumn Name="xWNumberColumn1" />
  </CMXWGrid>
  <Button Name="__button1" />
</Form>
