using System.Collections.Generic;
using Carpa.Collections;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.DalteLin;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Xunit;

namespace Tests.ClientParts
{
	public class ClientCommonLibraryTests
	{
		// A query page's condition label: the period first, hidden-label text before the captioned items.
		[Fact]
		public void QueryConditionLabelPutsPeriodFirst()
		{
			List<QueryFields> fields = new List<QueryFields>
			{
				new QueryFields { labelQueryType = LabelQueryType.Standard, label = "仓库", value = "001", text = "A" },
				new QueryFields { labelQueryType = LabelQueryType.HideLabel, text = "X" },
				new QueryFields { labelQueryType = LabelQueryType.BeginDate, text = "B" },
				new QueryFields { labelQueryType = LabelQueryType.EndDate, text = "E" },
				new QueryFields { labelQueryType = LabelQueryType.Standard, label = "客户", value = CommonFunc.DefaultTypeValue, text = "all" },
			};

			Assert.Equal("B--E  X  仓库：A", CommonFunc.GetQueryCond(fields));
		}

		// Printed amounts in capitals: the print job calls GetUpper with the amount alone.
		[Fact]
		public void AmountInCapitalsDropsZeroPlaces()
		{
			Assert.StartsWith("壹仟零伍元伍角", Func.GetUpper(1005.5m));
			Assert.Equal("负壹拾元整", Func.GetUpper(-10m));
			Assert.Equal("壹元壹角贰分", Func.GetUpper(1.12345678901m));
		}

		// Formula columns: a result past the cap keeps its sign; a bracket written against a number is an error.
		[Fact]
		public void FormulaCapKeepsSignAndJoinedBracketIsError()
		{
			bool isError = false;
			Assert.Equal("-100000000", Function.GetFormulaValue("0-300000000", ref isError, false));
			Assert.False(isError);
			Function.GetFormulaValue("2(3)", ref isError, false);
			Assert.True(isError);
		}

		// Profit analysis: the nearest lower code is found when it is the first item.
		[Fact]
		public void NearestLowerCodeFoundInFirstItem()
		{
			DalteLinData data = new DalteLinData();
			data.Add();
			data.ItemNumber[0] = "3";
			Assert.Equal(0, data.NearItemsNumber("5", true));
		}

		// Bill calculators ask whether a column is one of several by name.
		[Fact]
		public void CheckExistsTakesTheNamesAsArguments()
		{
			Assert.True(AppUtils.CheckExists("pfullname", "pusercode", "pfullname"));
			Assert.False(AppUtils.CheckExists("ptypeid", "pusercode", "pfullname"));
		}

		// An opening settlement bill (204): a new base quantity gives the total and the unsettled
		// amount at the new quantity.
		[Fact]
		public void SettleBillBaseQuantityRecomputesTheTotalsFromTheNewQuantity()
		{
			DataGrid grid = new DataGrid();
			NumberColumn baseqty = new NumberColumn { DataField = "baseqty" };
			baseqty.Change += BillIniSettleCalc.GridColumnChange;
			grid.Columns.Add(baseqty);
			grid.Columns.Add(new NumberColumn { DataField = "price", DecimalScale = 4 });
			grid.DataSource = new List<object>
			{
				new HashObject(new[] { "unit", "qty", "baseqty", "price", "total", "settletotal", "unitrate1", "unitrate2" },
					new object[] { 1, 2d, 2d, 10d, 20d, 5d, 1d, 1d })
			};

			baseqty.SetValue(0, 3d);

			IHashObject row = grid.GetRowData(0);
			Assert.Equal(3d, row.GetValue<double>("qty"));
			Assert.Equal(30d, row.GetValue<double>("total"));
			Assert.Equal(25d, row.GetValue<double>("unsettletotal"));
		}

		// A plug-in's bill hook, registered for its vchtype, takes over the formulas it names; other bills keep their own.
		[Fact]
		public void BillHookTakesOverFormulaOfItsBillOnly()
		{
			HashObject row = new HashObject();
			row["vchtype"] = 11;
			row["typename"] = typeof(QtyFormulaHook).AssemblyQualifiedName;
			GlobalStaticParams.IniAllBillHook(new Carpa.Collections.ArrayList { row });

			Assert.True(HookObject.HookBillFormulaTakeOverControl(11, 0, null, "qty"));
			Assert.False(HookObject.HookBillFormulaTakeOverControl(11, 0, null, "price"));
			Assert.False(HookObject.HookBillFormulaTakeOverControl(34, 0, null, "qty"));
		}

		// A plug-in's bill hook hands back the data of the bill it builds and the price it picks; bills without a hook keep their own.
		[Fact]
		public void BillHookGivesBuildDataAndPriceOfItsBillOnly()
		{
			HashObject row = new HashObject();
			row["vchtype"] = 34;
			row["typename"] = typeof(BuildPriceHook).AssemblyQualifiedName;
			GlobalStaticParams.IniAllBillHook(new Carpa.Collections.ArrayList { row });

			IHashObject data;
			Assert.True(HookObject.HookBillBuildBillGetData(34, 7, 11, 0, out data));
			Assert.Equal(7, data.GetValue<int>("vchcode"));
			Assert.False(HookObject.HookBillBuildBillGetData(11, 7, 34, 0, out data));
			Assert.Null(data);

			Assert.Equal(9.5, HookObject.HookBillSelectPrice(new TBills { vchtype = 34 }, 10));
			Assert.Equal(10, HookObject.HookBillSelectPrice(new TBills { vchtype = 11 }, 10));
		}
	}

	public class BuildPriceHook
	{
		public bool HookBillBuildBillGetData(int vchcode, int dvchtype, int billType, out IHashObject data)
		{
			data = new HashObject();
			data["vchcode"] = vchcode;
			return true;
		}

		public double HookBillSelectPrice(TBills bills, double price)
		{
			return price * 0.95;
		}
	}

	public class QtyFormulaHook
	{
		public bool HookBillFormulaTakeOverControl(int billType, CMXWGrid grid, string columnName)
		{
			return columnName == "qty";
		}
	}
}
