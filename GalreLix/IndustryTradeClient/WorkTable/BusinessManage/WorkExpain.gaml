<?xml version="1.0" encoding="utf-8"?>
<!-- 工作说明 (IndustryTradeClient.WorkTable.BusinessManage.WorkExpainForm / WorkExpainAction; opened by its own page) -->
<Form>
  <GridBlock Name="gBlock" />
  <Image Name="backImage" />
  <Image Name="image1" />
  <Image Name="image2" />
  <Image Name="image3" />
  <Image Name="image4" />
</Form>
