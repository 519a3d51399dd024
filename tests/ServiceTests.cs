/*
 * Checks store purchases, rewarded ads, local notifications, and the main menu's sign-in, share,
 * back, exit and play buttons. Results are read from static fields on the service classes, such as
 * unlocked achievements, scheduled notifications and shown dialogs. Switches such as paysForTests,
 * Advertisement.ready and Advertisement.result are static and reset in finally blocks, so other
 * tests see their defaults.
 */
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ServiceTests {
	const string Menu = "MainMenuController";

	[Fact]
	public void ShopShowsPricesAndCreditsOnlyAPaidPurchase() {
		Game.Open("MainMenu");
		// The item's label is read from its first Text child.
		Assert.Equal("5000 crystals for USD 4.99", Game.Obj("coin.5000").GetComponentInChildren<Text>().text);
		// Without paysForTests the purchase fails: the fail message shows and the balance stays at
		// 1000.
		Game.Send(Menu, "StoreBuyItem", "coin.5000");
		Assert.Equal(GameValue.buyFailMessage, Game.Get<Text>("PurchasePopupText").text);
		Assert.Equal(1000, PlayerPrefs.GetInt("UmbraCoin"));
		StandardPurchasingModule.paysForTests = true;
		try { Game.Send(Menu, "StoreBuyItem", "coin.5000"); }
		finally { StandardPurchasingModule.paysForTests = false; }
		// Only the paid attempt credits coins, 1000 + 5000 = 6000, and CoinsText shows the same
		// total.
		Assert.Equal(6000, PlayerPrefs.GetInt("UmbraCoin"));
		Assert.Equal("6000", Game.Get<Text>("CoinsText").text);
		Assert.Equal("Thank you\nPlease take your 5000 crystal", Game.Get<Text>("PurchasePopupText").text);
	}

	[Fact]
	public void AFinishedAdPaysItsPrize_ASkippedOneOnlySaysSo_NoAdHidesTheButton() {
		Game.Open("Level0102");
		try {
			Game.Send(GameValue.gameMenuController, "ShowRewardedAd");
			Assert.Equal(1000 + GameValue.adsCoinPrize, PlayerPrefs.GetInt("UmbraCoin"));
			Assert.Equal(GameValue.videoAdsFinishMessage, Game.Get<Text>("VideoPopupText").text);
			// After a finished ad the button is gone.
			Assert.Null(Game.Obj("VideoAdsButton"));
			Advertisement.result = ShowResult.Skipped;
			Game.Send(GameValue.gameMenuController, "ShowRewardedAd");
			// 1250 is the balance after the first prize, so a skipped ad pays nothing and only
			// changes the message.
			Assert.Equal(1250, PlayerPrefs.GetInt("UmbraCoin"));
			Assert.Equal(GameValue.videoAdsFailMessage, Game.Get<Text>("VideoPopupText").text);

			// A fresh Open brings the button back. With no ad ready, CheckAds removes it.
			Game.Open("Level0102");
			Advertisement.ready = false;
			Game.Send(GameValue.gameMenuController, "CheckAds");
			Assert.Null(Game.Obj("VideoAdsButton"));
		} finally {
			Advertisement.ready = true;
			Advertisement.result = ShowResult.Finished;
		}
	}

	[Fact]
	public void NotificationsAreSetOnPauseAndCancelledOnResume_NoneWithTheSettingOff() {
		Game.Open("MainMenu");
		Engine.Pause(true);
		// Pausing schedules notifications under the keys 1, 7 and 30, and resuming cancels them
		// all.
		Assert.Equal(new[] { 1, 7, 30 }, LocalNotification.scheduled.Keys);
		Engine.Pause(false);
		Assert.Empty(LocalNotification.scheduled);
		PlayerPrefs.SetInt("notification", 0);
		// Sync reads the notification setting again. With it at 0, pausing schedules nothing.
		LocalNotificationManager.Sync();
		Engine.Pause(true);
		Assert.Empty(LocalNotification.scheduled);
		// The engine is resumed so it does not stay paused.
		Engine.Pause(false);
	}

	[Fact]
	public void MenuButtonsSignInAndOutShareAPngGoBackExitAndPlayTheCinematic() {
		Game.Open("MainMenu");
		Game.Send(Menu, "Logout");
		Assert.False(PlayGamesPlatform.Instance.signedIn);
		// ToggleGoogle flips a setting: after the first toggle Login does not sign in, and after
		// the second it does.
		Game.Send(Menu, "ToggleGoogle");
		Game.Send(Menu, "Login");
		Assert.False(PlayGamesPlatform.Instance.signedIn);
		Game.Send(Menu, "ToggleGoogle");
		Game.Send(Menu, "Login");
		Assert.True(PlayGamesPlatform.Instance.signedIn);

		string png = net.agasper.unitysharingplugin.Sharing.GetImagePath();
		// The file is deleted first, so the check reads the one ShareScreenshoot writes. Its first
		// four bytes must be the PNG signature.
		File.Delete(png);
		Game.Send(Menu, "ShareScreenshoot");
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png)[..4]);
		Assert.True(net.agasper.unitysharingplugin.Sharing.shared[^1].withImage);

		Game.Send(Menu, "SetBackKeyAction", "Base Layer.ChapterSelectToMainMenu");
		Input.Back();
		Engine.Frame();
		Assert.Equal("Base Layer.ChapterSelectToMainMenu", Game.State(Menu, "Base Layer"));
		// After ExitApp sets Application.quitting, the play button still runs: it fades to white
		// and then loads Cinematic.
		Game.Send(Menu, "ExitApp");
		Assert.True(Application.quitting);
		Game.Send(Menu, "MainMenuPlayButton");
		Assert.Equal("Fader.ScreenWhiteFadeIn", Game.State(Menu, "Fader"));
		Assert.True(Game.Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Cinematic"));
	}
}
