// Stand-in for the Unity player: the race's result panels (table, profit, banner).
using galveLix;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Under GameMenu/Panel: ResultTable (share preview, share, Everyplay, next), ResultProfit (rows of
		/// winnings; double, charge, retire, next) and ResultBanner (remove ads, next). The paparazzo whose picture the table shares is GameMenu's prefab (the
		/// race scene's).
		/// </summary>
		public static void ResultPanels(Transform panel)
		{
			Transform table = Build.Closed(Build.UI("ResultTable", panel, typeof(ResultTable))).transform;
			var resultTable = table.GetComponent<ResultTable>();
			foreach (string share in new[] { "TwitterButton", "ShareButton" })
			{
				ResultButton(table, "Navigation/" + share, resultTable, "tweetButtonClick");
				Transform preview = Build.Path(table, "Navigation/" + share + "/Preview/ShareItemRenderer");
				preview.gameObject.AddComponent<WinnerShareItemRenderer>();
				Build.Path(preview, "RawImage").gameObject.AddComponent<RawImage>();
			}
			ResultButton(table, "Navigation/EveryplayButton", resultTable, "everyplayButtonClick");
			ResultButton(table, "Navigation/NextButton", resultTable, "nextButtonClick");

			Transform profit = Build.Closed(Build.UI("ResultProfit", panel, typeof(ResultProfit))).transform;
			var resultProfit = profit.GetComponent<ResultProfit>();
			// The winnings (at most six), the total and the x1.5 total.
			resultProfit.rows = new ResultItemRenderer[8];
			for (int i = 0; i < resultProfit.rows.Length; i++)
			{
				Transform row = Build.Path(profit, "Table/Row_" + (i + 1));
				Build.Label(row, "Content/NameText");
				Build.Label(row, "Content/DescText");
				Build.Label(row, "Content/ValueText");
				Build.Picture(row, "Active");
				resultProfit.rows[i] = row.gameObject.AddComponent<ResultItemRenderer>();
			}
			ResultButton(profit, "Navigation/DoubleButton", resultProfit, "doubleButtonClick");
			Build.Picture(profit, "Navigation/ChargeButton");
			ResultButton(profit, "Navigation/RetireButton", resultProfit, "replayButtonClick");
			ResultButton(profit, "Navigation/NextButton", resultProfit, "nextButtonClick");

			Transform banner = Build.Closed(Build.UI("ResultBanner", panel, typeof(ResultBanner))).transform;
			var resultBanner = banner.GetComponent<ResultBanner>();
			ResultButton(banner, "Navigation/RemoveAdsButton", resultBanner, "removeAdsButtonClick");
			ResultButton(banner, "Navigation/NextButton", resultBanner, "nextButtonClick");
		}

		/// <summary>A result button that springs open with its Active highlight.</summary>
		private static void ResultButton(Transform parent, string path, Component target, string method)
		{
			Button button = Build.Button(parent, path, target, method);
			Build.Picture(button.transform, "Active");
			button.gameObject.AddComponent<ResultButtonAnimator>();
		}
	}
}
