// The game server's stand-in: the mailbox (game_mail/*), the quests (game_quest/*) and the daily attendance at login. The mails are the player's
// User JSON "Mail" (seeded from data/user.json), the quests' progress its "Quest" [[quest_no, count, step]], the quests'
// design the INFO_QUEST rows of data/info_db_*.sql. A reward goes into "Resource" (GOLD, CASH) or the bag (MATERIAL, EQUIP)
// and comes back as the bag's "Drop", which the client shows as got.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	const int RsNoReward = -10;       // the mail or quest reward is not there (the client shows MessageDataError)
	const int RsEquipFull = 6;      // NetworkManager: MessageBagFull

	void AddMailHandlers()
	{
		handlers.Add("game_mail/mail_list.php", MailList);
		handlers.Add("game_mail/mail_receive.php", MailReceive);
		handlers.Add("game_quest/quest_complete.php", QuestComplete);
	}

	JArray Mails { get { return (JArray)user["Mail"]["MailList"]; } }

	static JObject MailReply(JArray mails, JArray removed)
	{
		return new JObject { { "UserList", new JArray() }, { "MailList", mails }, { "RemoveMailList", removed } };
	}

	// ignore_mail_tags: the mails the client holds; the reply has the others, and the held ones that are gone
	JObject MailList(Dictionary<string, string> p)
	{
		var held = JArray.Parse(Get(p, "ignore_mail_tags") ?? "[]").Select(t => (int)t).ToList();
		var mails = new JArray(Mails.Where(m => !held.Contains((int)m[1])).Select(m => m.DeepClone()));
		var gone = new JArray(held.Where(no => !Mails.Any(m => (int)m[1] == no)));
		return new JObject { { "Mail", MailReply(mails, gone) } };
	}

	// mail_tag: [mail_no, ...]; every one must be in the mailbox, its reward goes to the player and the mail is removed
	JObject MailReceive(Dictionary<string, string> p)
	{
		var tags = JArray.Parse(Get(p, "mail_tag") ?? "[]").Select(t => (int)t).Distinct().ToList();
		var mails = tags.Select(no => Mails.FirstOrDefault(m => (int)m[1] == no)).ToList();
		if (tags.Count == 0 || mails.Contains(null))
			return new JObject { { "rs", RsNoReward } };
		int equips = mails.Where(m => RewardType(m[3]) == "EQUIP").Sum(m => (int)m[3][2]);
		if (equips > 0 && ((JArray)user["Bag"]["Equips"]).Count + equips > (int)user["Bag"]["EquipMax"])
			return new JObject { { "rs", RsEquipFull } };

		var drop = new JArray();
		var changed = new HashSet<int>();
		foreach (JToken mail in mails)
		{
			GiveReward((JArray)mail[3], drop, changed);
			mail.Remove();
		}
		JObject reply = RewardReply(drop, changed);
		reply["Mail"] = MailReply(new JArray(), new JArray(tags));
		return reply;
	}

	// quest_no: [quest_no, ...]; each quest must be cleared at its step: its step's reward goes to the player, the step moves on
	JObject QuestComplete(Dictionary<string, string> p)
	{
		var nos = JArray.Parse(Get(p, "quest_no") ?? "[]").Select(t => (int)t).Distinct().ToList();
		if (nos.Count == 0 || user["Quest"] == null)
			return new JObject { { "rs", RsNoReward } };
		var drop = new JArray();
		var changed = new HashSet<int>();
		var quests = new JArray();
		foreach (int no in nos)
		{
			JArray row = QuestRow(no);
			JToken progress = user["Quest"].FirstOrDefault(q => (int)q[0] == no);
			if (row == null || progress == null)
				return new JObject { { "rs", RsNoReward } };
			bool repeat = (string)row[5] == "REPEAT";   // quest_detail_type
			var counts = JArray.Parse((string)row[7]).Select(c => (int)c).ToList();
			var rewards = JArray.Parse((string)row[9]);
			int step = (int)progress[2];
			if (!repeat && step >= counts.Count || (int)progress[1] < NeedCount(counts, step, repeat))
				return new JObject { { "rs", RsNoReward } };
			GiveReward((JArray)rewards[repeat ? step % rewards.Count : Math.Min(step, rewards.Count - 1)], drop, changed);
			progress[2] = step + 1;
			quests.Add(progress.DeepClone());
		}
		JObject reply = RewardReply(drop, changed);
		reply["Quest"] = quests;
		return reply;
	}

	// the count to reach at this step (Quest.getAllQuestCount): the steps' counts added up, round after round for a repeat quest
	static int NeedCount(List<int> counts, int step, bool repeat)
	{
		if (!repeat) return counts.Take(step + 1).Sum();
		return counts.Sum() * (step / counts.Count) + counts.Take(step % counts.Count + 1).Sum();
	}

	// a reward ["ITEM"/"EQUIP", item_no, count]: GOLD/CASH to the resources, MATERIAL to the bag's count, EQUIP as new equipment
	void GiveReward(JArray reward, JArray drop, HashSet<int> changedMaterials)
	{
		int no = (int)reward[1], count = (int)reward[2];
		JObject res = (JObject)user["Resource"], bag = (JObject)user["Bag"];
		switch (RewardType(reward))
		{
			case "GOLD": res["Gold"] = (int)res["Gold"] + count; break;
			case "CASH": res["Cash"] = (int)res["Cash"] + count; break;
			case "EQUIP":
				var equips = (JArray)bag["Equips"];
				for (int i = 0; i < count; i++)
				{
					int tag = equips.Select(e => (int)e[1]).DefaultIfEmpty(0).Max() + 1;
					equips.Add(new JArray(true, tag, no, new JArray((object)new JArray(0, 0)), new JArray(), 0, 0, 0, 0));   // main option [[index, grade]]
					drop.Add(new JArray("EQUIP", tag, 1));
				}
				return;
			default:
				var materials = (JArray)bag["Materials"];
				JToken have = materials.FirstOrDefault(m => (int)m[0] == no);
				if (have == null) materials.Add(have = new JArray(no, 0));
				have[1] = (int)have[1] + count;
				changedMaterials.Add(no);
				break;
		}
		drop.Add(new JArray("ITEM", no, count));
	}

	JObject RewardReply(JArray drop, HashSet<int> changedMaterials)
	{
		JObject bag = (JObject)user["Bag"];
		return new JObject {
			{ "Resource", user["Resource"].DeepClone() },
			{ "Bag", new JObject {
				{ "Materials", new JArray(((JArray)bag["Materials"]).Where(m => changedMaterials.Contains((int)m[0])).Select(m => m.DeepClone())) },
				{ "Equips", new JArray(((JArray)bag["Equips"]).Where(e => drop.Any(d => (string)d[0] == "EQUIP" && (int)d[1] == (int)e[1])).Select(e => e.DeepClone())) },
				{ "Drop", drop } } },
		};
	}

	// the item_type of a reward's item (INFO_ITEM), "EQUIP" for an ["EQUIP", ...] reward
	string RewardType(JToken reward)
	{
		if ((string)reward[0] == "EQUIP") return "EQUIP";
		JArray row = DesignRows("INFO_ITEM").FirstOrDefault(r => (int)r[0] == (int)reward[1]);
		return row == null ? "ITEM" : (string)row[4];
	}

	JArray QuestRow(int no) { return DesignRows("INFO_QUEST").FirstOrDefault(r => (int)r[0] == no); }

	string loginDay;   // the player and the day of the last login that was the first of its day

	// the first login of a day: the daily quests start again and the login quests count it; the attendance gives the next
	// day's INFO_ATTEND reward (round the table again after the last) and "Attend" is [given at this login, day]
	void DailyLogin()
	{
		string day = user["No"] + " " + DateTime.UtcNow.ToString("yyyy-MM-dd");
		if (loginDay == day)
		{
			if (user["Attend"] != null) user["Attend"][0] = false;
			return;
		}
		loginDay = day;
		foreach (JToken progress in user["Quest"] ?? new JArray())
			if (QuestRow((int)progress[0]) != null && (string)QuestRow((int)progress[0])[5] == "DAILY")
			{
				progress[1] = 0;
				progress[2] = 0;
			}
		CountQuests("LOGIN", 1);
		var rewards = DesignRows("INFO_ATTEND").OrderBy(r => (int)r[0]).ToList();
		if (rewards.Count == 0) return;
		int next = user["Attend"] == null ? 1 : (int)user["Attend"][1] % rewards.Count + 1;
		user["Attend"] = new JArray(true, next);
		GiveReward(JArray.Parse((string)rewards[next - 1][1]), new JArray(), new HashSet<int>());
	}

	// the player's quests of a target type (INFO_QUEST quest_target_type: STAGE_CLEAR, USER_LEVEL, LOGIN, SUMMON) count an
	// action: count more, or (reach) the count reached; the changed progress [quest_no, count, step] for the reply's "Quest"
	JArray CountQuests(string target, int count, bool reach = false)
	{
		var quests = new JArray();
		foreach (JArray row in DesignRows("INFO_QUEST").Where(q => (string)q[6] == target))
			foreach (JToken progress in (user["Quest"] ?? new JArray()).Where(q => (int)q[0] == (int)row[0]))
			{
				progress[1] = reach ? count : (int)progress[1] + count;
				quests.Add(progress.DeepClone());
			}
		return quests;
	}

	// the rows of a design table (InfoRows) as arrays in column order, numbers as numbers
	IEnumerable<JArray> DesignRows(string table)
	{
		double number;
		return InfoRows(table).Select(r => new JArray(r.Values.Select(v => v == null ? JValue.CreateNull()
			: double.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number) && !v.StartsWith("0") | v == "0" ? JToken.Parse(v) : new JValue(v))));
	}
}
