<?xml version="1.0" encoding="utf-8"?>
<!-- 发布公告 (IndustryTradeClient.WorkTable.BusinessManage.Announcement.AnnouncementIssueForm / AnnouncementIssueAction; opened by the announcement pages and TaskReportBillMenu) -->
<Form Title="发布公告">
  <VPanel Name="panl1">
    <TextEdit Name="txtTitle" />
    <DropDownEdit Name="drpType" />
    <VPanel Name="bbsLevelPanel">
      <HPanel Name="radLevel" />
    </VPanel>
    <HPanel Name="panl2">
      <Editor Name="txtContent" />
      <Label Name="lblAttach" />
      <FileList Name="attachs" />
    </HPanel>
  </VPanel>
  <CheckBox Name="chkIsVote" />
  <HPanel Name="votePanel">
    <VBlock Name="itemsContainer" />
    <Button Name="btnAddItem" />
    <Button Name="btnDeleteItem" />
    <DateEdit Name="txtEndDate" />
    <CheckBox Name="chkIsMulti" />
    <NumberEdit Name="txtMaxMultiCount" />
    <CheckBox Name="chkIsShowDetail" />
    <CheckBox Name="chkIsPublic" />
  </HPanel>
  <Button Name="btnIssue" />
  <Button Name="btnClose" />
</Form>
