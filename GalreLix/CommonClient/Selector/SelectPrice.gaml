<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Selector.SelectPriceForm / SelectPriceAction; opened by its own page; the service gives dataSource) -->
<Form>
  <HiddenField Name="param" />
  <HiddenField Name="data" />
  <Label Name="lblpfullname" />
  <Label Name="lblEndDate" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="__button1" />
  <Button Name="__button2" />
  <Button Name="__button3" />
</Form>
