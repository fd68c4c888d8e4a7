/*
 * Scripted client sessions drive the settings popup and the lobby's coupon button against a fresh
 * GameServerProcess, and each test asserts on the labels in the screen dumps that Screens cuts out
 * of the output. Most tests start with StartTests.NewGuest and add clicks. The sound test reuses
 * one save folder across two runs of the client to show the switches persist. The deletion test
 * instead logs in through the platform login, and the language test logs out and back in before
 * reading the settings again.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Settings (Popup_Setting from the lobby's navigation): account info, the sound switches kept in the client's tables, language,
/// account delete, support links; the lobby's coupon button.</summary>
public class SettingTests
{
	// the text of each "screen" of an output, from its last popup on (the lobby's own labels come before)
	static string[] Screens(string output)
	{
		// Skip(1) drops the text before the first dump, so index 0 is the first "screen" command
		// of the whole run, shared login steps included; cutting at "\n> " drops the echo of the
		// commands that follow.
		return output.Split(new[] { "> screen" }, System.StringSplitOptions.None).Skip(1).Select(s => s.Split(new[] { "\n> " }, System.StringSplitOptions.None)[0]).ToArray();
	}

	[Fact]
	public void The_player_sees_the_account_turns_the_sounds_off_and_on_and_closes_settings()
	{
		using (var server = new GameServerProcess())
		{
			// Each switch is toggled once, then only the background one again, so the dumps show
			// on/on, off/off and on/off: a click flips only its own switch.
			string[] screens = Screens(GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"click SettingBtn", "screen",
				"click BgSoundCheckBtn/CheckBtn", "click EffectSoundCheckBtn/CheckBtn", "screen",
				"click BgSoundCheckBtn/CheckBtn", "screen",
				"click ExitBtn", "wait 2", "screen" }).ToArray()));
			// Cutting from the popup onward keeps the lobby's own labels underneath from matching.
			string open = screens[1].Substring(screens[1].IndexOf("popup: Popup_Setting"));
			Assert.Contains("UniqueCodeLabel: U0000002", open);
			Assert.Contains("OsLinkLabel: Not linked", open);
			Assert.Contains("BgSoundCheckBtn: on", open);
			Assert.Contains("EffectSoundCheckBtn: on", open);
			Assert.Contains("BgSoundCheckBtn: off", screens[2]);
			Assert.Contains("EffectSoundCheckBtn: off", screens[2]);
			Assert.Contains("BgSoundCheckBtn: on", screens[3]);
			Assert.Contains("EffectSoundCheckBtn: off", screens[3]);
			Assert.Contains("scene: GameScene / LobbyScene", screens[4]);
			Assert.DoesNotContain("Popup_Setting", screens[4]);
		}
	}

	[Fact]
	public void The_sound_switches_are_kept_for_the_next_start_of_the_client()
	{
		// A unique temporary folder lets the second run read the tables the first run stored, and
		// the finally block removes it even when an assertion fails.
		string save = Path.Combine(Path.GetTempPath(), "game-save-" + System.Guid.NewGuid().ToString("N"));
		try
		{
			using (var server = new GameServerProcess())
			{
				GameRun.Example(save, server, StartTests.NewGuest.Concat(new[] { "click SettingBtn", "click EffectSoundCheckBtn/CheckBtn" }).ToArray());
				// This run begins at requestDataUser without the guest steps, so the switch states
				// it shows can only come from the kept save folder.
				string again = Screens(GameRun.Example(save, server, "call Intro_Animation.requestDataUser", "wait 5", "click SettingBtn", "screen"))[0];
				Assert.Contains("popup: Popup_Setting", again);
				Assert.Contains("EffectSoundCheckBtn: off", again);
				Assert.Contains("BgSoundCheckBtn: on", again);
			}
		}
		finally { if (Directory.Exists(save)) Directory.Delete(save, true); }
	}

	// data/coupon.json: WELCOMEKNIGHT mails Gems 50 and Gold 1000, once a player; the seeded mailbox holds 4 mails
	[Fact]
	public void A_coupon_from_the_lobby_mails_its_reward_once_and_other_codes_are_refused()
	{
		using (var server = new GameServerProcess())
		{
			string[] screens = Screens(GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"click CouponBtnObj", "type Popup_Coupon WELCOMEKNIGHT", "click Popup_Coupon/ConfirmBtn", "screen",
				"call Popup_ItemGet.onClickExit", "click CouponBtnObj", "type Popup_Coupon WELCOMEKNIGHT", "click Popup_Coupon/ConfirmBtn", "screen",
				"call Popup_Message.onClickExit", "click CouponBtnObj", "type Popup_Coupon NOSUCHCODE", "click Popup_Coupon/ConfirmBtn", "screen",
				"call Popup_Message.onClickExit", "click MailBtn", "wait 2", "screen" }).ToArray()));
			string got = screens[1].Substring(screens[1].IndexOf("popup: Popup_ItemGet"));
			Assert.Contains("MailLabel: Sent to your mailbox", got);
			Assert.Contains("ItemNameLabel: Gems", got);
			Assert.Contains("ItemNameLabel: Gold", got);
			Assert.Contains("MessageLabel: This coupon has already been used.", screens[2]);
			Assert.DoesNotContain("Popup_ItemGet", screens[2]);
			Assert.Contains("MessageLabel: This coupon code is not valid.", screens[3]);
			Assert.DoesNotContain("Popup_Coupon", screens[3]);
			// The seeded 4 mails plus the coupon's two give 6; the repeated code and the unknown
			// one add nothing.
			Assert.Contains("MailCountLabel: 6/100", screens[4]);
			Assert.Contains("DetailLabel: Coupon reward: Gems", screens[4]);
			Assert.Contains("DetailLabel: Coupon reward: Gold", screens[4]);
		}
	}

	// the leave button is off for guests: a platform player leaves, and the next login offers to cancel (declined: logged out)
	[Fact]
	public void A_dropped_account_logs_in_only_after_its_deletion_is_cancelled()
	{
		using (var server = new GameServerProcess())
		{
			// The run drops the account and confirms. It then declines the cancel offer at the
			// next login and stays at the intro. It logs in again and confirms the cancel, and a
			// last login reaches the lobby.
			string[] screens = Screens(GameRun.Example(server, new[] { "click AgreeButton", "call Intro_Animation.requestDataUser" }.Concat(StartTests.NewGuest.Skip(4)).Concat(new[] {
				"click SettingBtn", "click DropBtn", "screen", "call Popup_Confirm.onClickConfirm", "wait 3",
				"click OsLoginBtn", "wait 3", "screen", "click CancelButton", "wait 3",
				"click OsLoginBtn", "wait 3", "call Popup_Message.onClickConfirm", "screen",
				"call Popup_Message.onClickExit", "click OsLoginBtn", "wait 5", "screen" }).ToArray()));
			Assert.Contains("MessageLabel: Delete this account?", screens[1]);
			Assert.Contains("scene: IntroScene", screens[2]);
			// The expected date is computed when the test runs: the current UTC date plus 7 days,
			// as yyyy-MM-dd.
			Assert.Contains("MessageLabel: This account will be deleted on " + System.DateTime.UtcNow.AddDays(7).ToString("yyyy-MM-dd"), screens[2]);
			Assert.Contains("MessageLabel: The deletion was cancelled.", screens[3]);
			Assert.Contains("scene: GameScene / LobbyScene", screens[4]);
			Assert.Contains("UserNickLabel: Hero", screens[4]);
		}
	}

	// INFO_CLIENT ServiceCenterUrl (in the web view, with the player's code), OnPlayWebHomeUrl (English: the browser)
	[Fact]
	public void Support_community_and_copy_code_reach_the_web_view_the_browser_and_the_clipboard()
	{
		using (var server = new GameServerProcess())
		{
			string[] screens = Screens(GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"click SettingBtn", "click UniqueCodeCopyBtn", "screen", "call Popup_Message.onClickExit", "click ServiceCenterBtn", "click CafeBtn", "screen" }).ToArray()));
			Assert.Contains("MessageLabel: Your user code was copied.", screens[1]);
			Assert.Contains("clipboard: U0000002", screens[1]);
			// Only the address's start and the uc and gv parameters are checked, so the os value
			// and any other parameters are left free.
			Assert.Contains("web view: https://support.example.com/?os=", screens[2]);
			Assert.Contains("&uc=U0000002&gv=1.3.8&", screens[2]);
			Assert.Contains("browser: https://community.example.com/en", screens[2]);
		}
	}

	// the second language's button (ph): the game logs out, and the start, the settings and the terms (asked for again) are in Filipino
	[Fact]
	public void A_language_chosen_in_settings_gives_the_start_settings_and_terms_in_that_language()
	{
		using (var server = new GameServerProcess())
		{
			// LangBtns5 asks first. Confirming logs out to the intro, and requestDataUser logs the
			// same player back in, so the later dumps show the new language.
			string[] screens = Screens(GameRun.Example(server, StartTests.NewGuest.Concat(new[] {
				"click SettingBtn", "click LangBtns5", "screen", "call Popup_Message.onClickConfirm", "wait 3", "screen",
				"call Intro_Animation.requestDataUser", "wait 5", "click SettingBtn", "click AccessTermBtn", "wait 2", "screen" }).ToArray()));
			Assert.Contains("MessageLabel: The game logs out to change the language. Continue?", screens[1]);
			Assert.Contains("scene: IntroScene", screens[2]);
			Assert.Contains("ProgressLabel: Pindutin para magsimula bilang guest", screens[2]);
			string settings = screens[3].Substring(screens[3].IndexOf("popup: Popup_Setting"));
			Assert.Contains("TitleLabel: Mga Setting", settings);
			Assert.Contains("OsLinkLabel: Hindi naka-link", settings);
			// The terms popup is opened from the settings after the new login, so its label shows
			// the chosen language as well.
			Assert.Contains("PersonalLabel: Personal na impormasyon:", screens[3].Substring(screens[3].IndexOf("popup: Popup_AccessTerms")));
		}
	}
}
