<?xml version="1.0" encoding="utf-8"?>
<!-- 年结存 (IndustryTradeClient.SysMaintainManage.BusinessManage.YearCloseForm / YearCloseAction; opened by YearCloseMenu and CheckOutAction) -->
<Form Title="年结存">
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <CMTitleLable Name="title" />
  <HPanel Name="index1">
    <Label Name="name1" />
    <Image Name="image1" />
  </HPanel>
  <HPanel Name="index2">
    <Label Name="name2" />
    <Image Name="image2" />
  </HPanel>
  <VSpacer Name="space1" />
  <HPanel Name="index3">
    <Label Name="name3" />
    <Image Name="image3" />
  </HPanel>
  <PageControl Name="pgMain">
    <TabPage>
      <VPanel Name="Check">
        <HPanel Name="pnlCalcCost">
          <Label Name="lblCalcCost" />
          <Image Name="imgCalcCost" />
        </HPanel>
      </VPanel>
    </TabPage>
    <TabPage>
      <VPanel Name="backup">
        <TextEdit Name="inputFilerName" />
        <VPanel Name="newName">
          <TextEdit Name="inputName" />
        </VPanel>
      </VPanel>
    </TabPage>
    <TabPage>
      <VPanel Name="yearClose">
        <DropDownEdit Name="ddlApp">
          <ListItem Text="不清除" Value="0" />
          <ListItem Text="清除已完成的" Value="1" />
          <ListItem Text="清除未完成的" Value="2" />
          <ListItem Text="全部清除" Value="3" />
        </DropDownEdit>
        <DropDownEdit Name="ddlTast">
          <ListItem Text="不清除" Value="0" />
          <ListItem Text="清除已完成的" Value="1" />
          <ListItem Text="清除未完成的" Value="2" />
          <ListItem Text="全部清除" Value="3" />
        </DropDownEdit>
        <DropDownEdit Name="ddlInfo">
          <ListItem Text="不清除" Value="0" />
          <ListItem Text="清除已读的" Value="1" />
          <ListItem Text="清除未读的" Value="2" />
          <ListItem Text="全部清除" Value="3" />
        </DropDownEdit>
        <DropDownEdit Name="ddlCalendar">
          <ListItem Text="不清除" Value="0" />
          <ListItem Text="清除已完成的" Value="1" />
          <ListItem Text="清除未完成的" Value="2" />
          <ListItem Text="全部清除" Value="3" />
        </DropDownEdit>
      </VPanel>
    </TabPage>
  </PageControl>
  <Button Name="btnHelp" />
  <Button Name="btnCheck" />
  <Button Name="btnLast" />
  <Button Name="btnNext" />
  <CloseButton Name="btnCancel1" />
</Form>
