// The game server's stand-in: what the settings and the lobby's coupon button call. The terms' second view
// (gamedata/setting_access_terms) answers in the client's language. A coupon (game_coupon/coupon_use) of
// data/coupon.json "codes" sends its rewards to the player's mailbox once per player ("MailDrop": what was mailed).
// A dropped account (user_drop) is deleted DropDays later; until then its login answers rs -5 with that date, and
// user_drop_cancel (sent from that answer, before any login, so with no token) brings it back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	const int CouponMailType = 3;        // INFO_MAIL: the coupon's mail text
	const long MailExpire = 1999999999;
	const int RsUserDropped = -5;        // NetworkManager: MessageUserDropError2, then user_drop_cancel
	const int DropDays = 7;

	readonly Dictionary<string, string> drops = new Dictionary<string, string>();   // user_no -> the date it is deleted
	readonly HashSet<string> usedCoupons = new HashSet<string>();   // "user_no code"

	void AddSettingHandlers()
	{
		handlers.Add("game_coupon/coupon_use.php", CouponUse);
		handlers.Add("gamedata/setting_access_terms.php", SettingAccessTerms);
		handlers.Add("game_user/user_drop.php", p => { drops[(string)user["No"]] = DateTime.UtcNow.AddDays(DropDays).ToString("yyyy-MM-dd"); return new JObject(); });
		handlers.Add("game_user/user_drop_cancel.php", p => drops.Remove(Get(p, "drop_user_no") ?? "") ? new JObject() : new JObject { { "rs", -1 } });
		Func<Dictionary<string, string>, JObject> login = handlers["game_user/user_login.php"];
		handlers["game_user/user_login.php"] = p => DroppedLogin(p) ?? login(p);
	}

	// UpdateDate: the date of the terms the client holds in its language; the terms in the request's "lang" when they differ
	JObject SettingAccessTerms(Dictionary<string, string> p)
	{
		if (Get(p, "UpdateDate") == (string)JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "access_terms.json")))["update_date"])
			return new JObject();
		return AccessTerms(new Dictionary<string, string> { { "lang", Get(p, "lang") } });
	}

	// the login of a dropped account: rs -5, its deletion date and number
	JObject DroppedLogin(Dictionary<string, string> p)
	{
		string date;
		if (Get(p, "user_key") != userKey || !drops.TryGetValue((string)user["No"], out date))
			return null;
		return new JObject { { "rs", RsUserDropped }, { "drop_date", date }, { "drop_user_no", user["No"] } };
	}

	// coupon_key: a known code not used by this player yet -> one mail per reward; else "error" as Popup_Coupon reads it
	JObject CouponUse(Dictionary<string, string> p)
	{
		string code = Get(p, "coupon_key") ?? "";
		JToken rewards = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "coupon.json")))["codes"][code];
		if (rewards == null)
			return new JObject { { "error", "coupon_key_error" } };
		if (!usedCoupons.Add((string)user["No"] + " " + code))
			return new JObject { { "error", "coupon_already_used" } };
		var mails = new JArray();
		foreach (JToken reward in rewards)
		{
			int no = Mails.Select(m => (int)m[1]).DefaultIfEmpty(0).Max() + 1;
			var mail = new JArray(true, no, 0, reward.DeepClone(), MailExpire, CouponMailType, new JArray());
			Mails.Add(mail);
			mails.Add(mail.DeepClone());
		}
		return new JObject { { "Bag", new JObject { { "MailDrop", rewards.DeepClone() } } }, { "Mail", MailReply(mails, new JArray()) } };
	}
}
