<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SystemInfo.IniConfigForm / IniConfigAction; opened by its own page; the service gives dataSource) -->
<Form>
  <HiddenField Name="startdate" />
  <CMTitleLable Name="lbltitle" />
  <VPanel Name="vp1" />
  <TextEdit Name="companyFullName" />
  <TextEdit Name="companyName" />
  <TextEdit Name="address" />
  <TextEdit Name="tel" />
  <TextEdit Name="legalMan" />
  <TextEdit Name="faxNo" />
  <TextEdit Name="postCode" />
  <TextEdit Name="taxNo" />
  <TextEdit Name="bankAndTaxNo" />
  <TextEdit Name="unitMemo" />
  <VPanel Name="vp2" />
  <DropDownEdit Name="ddlHy" />
  <Button Name="btnPreviewAtype" />
  <DropDownEdit Name="ddlCost" />
  <RadioButtonList Name="grgTypeList" />
  <VPanel Name="vp3" />
  <CMXWGrid Name="grdCodeLength" />
  <VPanel Name="vp4" />
  <SpinEdit Name="edtYear" />
  <DropDownEdit Name="edtMonth" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <DateColumn Name="dateColumn1" />
    <DateColumn Name="dateColumn2" />
    <NumberColumn Name="numberColumn1" />
    <DateColumn DataField="startdate" />
    <DateColumn DataField="enddate" />
  </CMXWGrid>
  <Button Name="btnPrev" />
  <Button Name="btnNext" />
  <Button Name="btnFinish" />
</Form>
