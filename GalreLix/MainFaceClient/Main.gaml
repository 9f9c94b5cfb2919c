<?xml version="1.0" encoding="utf-8"?>
<!-- 主页面 (MainFaceClient.MainForm / MainAction) -->
<Form>
  <GridBlock Name="mainBlcok">
    <Image Name="backImage" />
    <Image Name="sign" />
    <HiddenField Name="CurrentUserId" Value="${CurrentUserId}" />
    <HiddenField Name="CurrentPubDBName" Value="${CurrentPubDBName}" />
    <VBlock Name="mainVblock">
      <MenuBar Name="menuBar" />
      <TopNavigationBar Name="topBar" />
      <HBlock Name="hBlock">
        <LeftNavigationBar Name="leftBar" />
        <Image Name="barSj" />
        <MDIPanel Name="mdi" />
      </HBlock>
      <HPanel Name="hRightPanel">
        <Label Name="jxcPeriod" />
        <Label Name="lPeriod" />
        <HPanel Name="MessagePanel">
          <Image Name="__image1" />
        </HPanel>
        <HPanel Name="FeedbackPanel">
          <Image Name="__image2" />
        </HPanel>
        <Image Name="__image3" />
        <Label Name="__label1" />
        <HPanel Name="CallPanel">
          <Image Name="callImage" />
        </HPanel>
        <Label Name="dogCount" />
      </HPanel>
    </VBlock>
  </GridBlock>
  <PopupMenu Name="pMenu" />
  <PopupMenu Name="mdiMenu">
    <MenuItem Name="meCloseActive" />
    <MenuItem Name="meCloseOther" />
    <MenuItem Name="meCloseAll" />
  </PopupMenu>
</Form>
