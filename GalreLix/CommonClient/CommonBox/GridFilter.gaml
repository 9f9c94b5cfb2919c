<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.CommonBox.GridFilterForm / GridFilterAction -->
<Form>
  <XWGrid Name="MainGrid">
    <DropDownColumn Name="__卍MainGrid卍dropDownColumn1" />
    <DropDownColumn Name="__卍MainGrid卍dropDownColumn2" />
  </XWGrid>
  <Button Name="__button1" />
  <Button Name="__button2" />
  <Button Name="__button3" />
  <Button Name="__button4" />
</Form>
