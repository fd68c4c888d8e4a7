// The game server's stand-in: what the settings and the lobby's coupon button call. A coupon (game_coupon/coupon_use)
// of data/coupon.json "codes" sends its rewards to the player's mailbox once per player ("MailDrop": what was mailed).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	const int CouponMailType = 3;        // INFO_MAIL: the coupon's mail text
	const long MailExpire = 1999999999;

	readonly HashSet<string> usedCoupons = new HashSet<string>();   // "user_no code"

	void AddSettingHandlers()
	{
		handlers.Add("game_coupon/coupon_use.php", CouponUse);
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
