/*
 * Drives the help, news and support web page dialogs the way a player opens them, and checks the
 * address each loads, its title, when its web view shows and what Back does. The nested classes
 * stand for prefab components whose fields are filled before they wake.
 */
using System.Linq;
using UnityEngine;
using VelveRix;
using Xunit;

public class HelpTests
{
	/// <summary>
	/// Every dialog here holds its web view on a child named m_WebView.
	/// </summary>
	static WebView View(CommonWebViewDialog dialog) { return dialog.transform.Find("m_WebView").GetComponent<WebView>(); }

	[Fact]
	public void GlobalMenuHelp_ShowsTheServersHelpPage_InTheWebView()
	{
		MenuStage.Boot();
		var go = new GameObject("Menu");
		// Unity wakes a component only once its object is active, so the list prefab is set on the
		// adapter before the menu's Awake runs.
		go.SetActive(false);
		var menu = go.AddComponent<GlobalMenuMenuDialog>();
		MenuStage.List(menu, "m_Adapter", "Prefabs/Test/TestMenuItem");
		go.SetActive(true);
		menu.SetData();
		// Single fails unless exactly one row carries this title, which is also the title the
		// opened page must show.
		var help = MenuStage.Rows<GlobalMenuMenuListItem.Data>(menu, "m_Adapter").Single(r => TextData.GetText(100008) == r.title);

		// The row's button, as the list shows it.
		var item = new GameObject("Item").AddComponent<GlobalMenuMenuListItem>();
		// Fills the item with row 0's data, as the list would, before its button is pressed.
		TestGame.Click(item, "OnItemShow", 0, help);
		TestGame.Click(item, "OnButtonClick");
		var page = TestGame.Opened<CommonWebViewDialog>();
		Assert.Equal(NetworkSetting.UseNetworkInfo.appUrl + "html/Help/", View(page).Url);
		Assert.Equal(TextData.GetText(100008), MenuStage.Text(page, "m_LabelTitle"));
		Assert.True(EngineLoop.RunUntil(() => View(page).Visible, 10));

		// Closes with the centre button; the wait fails the test if the dialog still reports
		// IsOpening within its limit of 60.
		page.OnButtonClickCenter();
		Assert.True(EngineLoop.RunUntil(() => !page.IsOpening, 60));
	}

	[Fact]
	public void News_OpensTheListOrOneItem_AndBackGoesToThePageThatThePageNamed()
	{
		// The global menu's news entry goes to the Menu scene's news.
		MenuStage.Boot(MenuScene.MenuType.News);
		string index = NetworkSetting.UseNetworkInfo.appUrl + "info/Index/";
		var news = TestGame.Opened<CommonWebViewDialog>();
		Assert.Equal(index, View(news).Url);
		news.OnButtonClickCenter();
		Assert.True(EngineLoop.RunUntil(() => !news.IsOpening, 60));

		// Opens a single news item, id 7, whose address carries that id; its Back button starts
		// disabled.
		AppSceneBase.CommonMenuManager.OpenInfomationDialog(false, false, 7);
		news = TestGame.Opened<CommonWebViewDialog>();
		Assert.Equal(NetworkSetting.UseNetworkInfo.appUrl + "info/Detail/?news_id=7", View(news).Url);
		var back = news.transform.Find("OnCreateLinkButtonNo0").GetComponent<UIButton>();
		Assert.False(back.isEnabled);

		// The page names where Back leads; Back goes there and the dialog stays.
		TestGame.Click(news, "OnWebBackButtonEnable", index);
		Assert.True(back.isEnabled);
		// The No button acts as Back here: it loads the page that was named and disables itself
		// again.
		news.OnButtonClickNo();
		Assert.Equal(index, View(news).Url);
		Assert.False(back.isEnabled);
		Assert.True(news.IsOpen);
	}

	[Fact]
	public void WebView_IsHiddenWhileARequestRuns()
	{
		MenuStage.Boot();
		AppSceneBase.CommonMenuManager.OpenWebViewDialog("Support", URL.SUPPORT);
		var view = View(TestGame.Opened<CommonWebViewDialog>());
		Assert.True(EngineLoop.RunUntil(() => view.Visible, 10));
		string appUrl = NetworkSetting.UseNetworkInfo.appUrl;
		using (var server = new GameServer.Server())
		{
			NetworkSetting.Instance.offlineMode = false;
			// Requests now go to the local server; the view must hide while this one runs and show
			// again once it is answered.
			NetworkSetting.UseNetworkInfo.appUrl = server.Url;
			bool answered = false;
			AppHttpRequest.Send<ResponseData_TitleMaintenance>(APINames.TITLE_MAINTENANCE, new RequestData_TitleMaintenance(), r => answered = true);
			Assert.True(EngineLoop.RunUntil(() => !view.Visible, 10));
			Assert.True(EngineLoop.RunUntil(() => answered && view.Visible, 3000));
		}
		NetworkSetting.UseNetworkInfo.appUrl = appUrl;
	}

	/// <summary>The web page dialog as its prefab gives it: with its three buttons linked.</summary>
	public class Common_InfomationDialog_01 : CommonWebViewDialog
	{
		protected override void Awake()
		{
			// The fields and the three linked buttons are made before base.Awake runs.
			TestGame.Fill(this);
			foreach (string button in new[] { "Yes", "No", "Center" }) TestGame.MadeByLink(this, "OnCreateLinkButton" + button, 0, typeof(UIButton), typeof(UILabel));
			base.Awake();
		}
	}

	public class TestMenuItem : GlobalMenuMenuListItem { void Awake() { TestGame.Fill(this); } }
}
