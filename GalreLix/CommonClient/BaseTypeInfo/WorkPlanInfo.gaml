<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BaseTypeInfo.WorkPlanInfoForm / WorkPlanInfoAction -->
<Form>
  <DateEdit Name="InputDate" />
  <ButtonEdit Name="txtNumber" />
  <XWSelectorEdit Name="edtPtype" />
  <XWSelectorEdit Name="__xWSelectorEdit1" />
  <DateEdit Name="__dateEdit1" />
  <XWSelectorEdit Name="edtSummary" />
  <CMXWGrid Name="grid">
    <SelectorColumn Name="__卍grid卍selectorColumn1" />
    <SelectorColumn Name="__卍grid卍selectorColumn2" />
    <XWSelectorColumn Name="__卍grid卍xWSelectorColumn1" />
    <XWSelectorColumn Name="__卍grid卍xWSelectorColumn2" />
    <XWSelectorColumn Name="__卍grid卍xWSelectorColumn3" />
    <XWSelectorColumn Name="__卍grid卍xWSelectorColumn4" />
    <XWSelectorColumn Name="__卍grid卍xWSelectorColumn5" />
    <XWSelectorColumn Name="__卍grid卍xWSelectorColumn6" />
    <XWNumberColumn Name="__卍grid卍xWNumberColumn1" />
    <XWSelectorColumn Name="__卍grid卍xWSelectorColumn7" />
    <XWSelectorColumn Name="__卍grid卍xWSelectorColumn8" />
    <XWSelectorColumn Name="__卍grid卍xWSelectorColumn9" />
    <XWSelectorColumn Name="__卍grid卍xWSelectorColumn10" />
  </CMXWGrid>
  <Button Name="btnOK" />
  <Button Name="btnQuit" />
</Form>
