<?xml version="1.0" encoding="utf-8"?>
<!-- 系统框架性界面 (IndustryTradeClient.SystemInfo.MainWindowForm / MainWindowAction, Client.config's IndustryTrade.MainWindow);
     funcVBlock holds only the section buttons that MainWindowAction gives a Tag -->
<Form>
  <GridBlock Name="gridBlock">
    <GridBlock Name="topBlock1">
      <Image Name="topImage1" />
      <Image Name="logoImage" />
      <Image Name="topImage2" />
      <Run Name="topRun" />
    </GridBlock>
    <VBlock Name="leftVBlock">
      <Image Name="leftImage1" />
      <Image Name="navImage1" />
      <VBlock Name="funcVBlock">
        <Image Name="buyImage" />
        <Image Name="saleImage" />
        <Image Name="stockImage" />
        <Image Name="conImage" />
        <Image Name="expenseImage" />
        <Image Name="storeImage" />
        <Image Name="cashiImage" />
        <Image Name="guidImage" />
        <Image Name="basisImage" />
        <Image Name="sysImage" />
      </VBlock>
      <Image Name="bookImage" />
      <Image Name="payImage" />
      <Image Name="fixImage" />
      <Image Name="updateImage" />
      <Image Name="navImage3" />
      <Image Name="navImage2" />
    </VBlock>
    <VBlock Name="childVBlock">
      <Image Name="childImage1" />
      <HPanel Name="childPanel">
        <Run Name="childRun" />
      </HPanel>
      <HBlock Name="repVBlock">
        <Image Name="repImage1" />
        <Label Name="repLabel" />
        <Run Name="repRun" />
      </HBlock>
    </VBlock>
    <GridBlock Name="bottomBlock">
      <Image Name="bottomImage" />
      <Image Name="xxtImage" />
      <Label Name="__label1" Text="工作中心" />
      <Label Name="__label2" Text="数据中心" />
      <Label Name="__label3" Text="流水账" />
    </GridBlock>
  </GridBlock>
  <PopupMenu Name="pomDataCenter">
    <MenuItem Text="客户数据中心" />
    <MenuItem Text="客户明细数据中心" />
    <MenuItem Text="供应商数据中心" />
    <MenuItem Text="供应商明细数据中心" />
    <MenuItem Text="存货数据中心" />
    <MenuItem Text="存货明细数据中心" />
  </PopupMenu>
  <PopupMenu Name="pomWaterAccount">
    <MenuItem Text="时间段流水账" />
    <MenuItem Text="客户流水账" />
    <MenuItem Text="供应商流水账" />
    <MenuItem Text="仓库流水账" />
    <MenuItem Text="部门流水账" />
    <MenuItem Text="职员流水账" />
  </PopupMenu>
</Form>
