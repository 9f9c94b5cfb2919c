<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Selector.SelectUnitForm / SelectUnitAction; opened by its own page; the service gives dataSource) -->
<Form>
  <CMTitleLable Name="lbTitle" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="btnSelected" />
</Form>
