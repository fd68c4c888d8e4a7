// The game server's stand-in: the guild great battle's play (game_guild/guild_nantoo_battle_*). A guild's battle is its
// "nantoo" in data/guild.json {target: the rival guild's number, end: when the battle ends, point: the badges it took
// (w_point), win, lose: its past battles}; the rival is the guild it names or the guild that names it. No rival: the
// sign-up (guild_nantoo_in "request", Guild.cs); a rival, before the end: "play"; after it: "result". The fighters are
// the members with a defender squad (creature team type 9: the player's bag, another member's "Creatures"); a fighter's
// "nantoo" {a_count attacks left, d_life badges left, b_time busy until, b_status 1 busy, b_user its attacker}.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	const int NantooAttacks = 2;        // a fighter's attacks
	const int NantooBadges = 2;         // a fighter's badges (Popup_GuildGreatBattle: two)
	const int NantooMinutes = 3;        // the ready screen's time, then the battle's (SceneControlGuildGreatBattle: 3:00)
	const int NantooWinPoint = 2;       // guild points for the winner's guild (user_reward / target_reward [0])
	const int NantooCoin = 10;          // the attacker's guild coins (Popup_GuildGreatBattleReady: +10)
	static readonly int[] NantooEndCoins = { 10, 20, 30 };   // the battle's guild coins: lost, draw, won
	const string NoTime = "0000-00-00 00:00:00";

	JToken nantooTarget;                // the member the player fights, from the ready screen to the result

	void AddGuildBattleHandlers()
	{
		handlers.Add("game_guild/guild_nantoo_battle_status.php", p => NantooPlay(p, g => NantooStatus(g, Get(p, "is_battle_list") == "1")));
		handlers.Add("game_guild/guild_nantoo_battle_start.php", NantooStart);
		handlers.Add("game_guild/guild_nantoo_battle_clear.php", p => NantooPlay(p, g => { NantooFree(); return new JObject(); }));
		handlers.Add("game_guild/guild_nantoo_battle_fight.php", NantooFight);
		handlers.Add("game_guild/guild_nantoo_battle_result.php", NantooResult);
		handlers.Add("game_guild/guild_nantoo_battle_end.php", NantooEnd);
	}

	JObject NantooRival(JObject g)
	{
		if (g == null) return null;
		return (JObject)guilds.FirstOrDefault(o => (int)o["guild_no"] == (int)(g["nantoo"]?["target"] ?? 0) || (int)(o["nantoo"]?["target"] ?? 0) == (int)g["guild_no"]);
	}

	DateTime NantooEndTime(JObject g) { return DateTime.Parse((string)(g["nantoo"]?["end"] ?? NantooRival(g)["nantoo"]["end"])); }

	// the player's guild's phase (guild_nantoo_in)
	string NantooPhase(JObject g) { return NantooRival(g) == null ? "request" : DateTime.Now < NantooEndTime(g) ? "play" : "result"; }

	// a handler of the play: no guild -> already_guild_drop, not playing -> no_battle_status
	JObject NantooPlay(Dictionary<string, string> p, Func<JObject, JObject> play)
	{
		JObject g = MyGuild();
		if (g == null) return GuildError("already_guild_drop");
		return NantooPhase(g) == "play" ? play(g) : GuildError("no_battle_status");
	}

	// a member's defender squad
	JArray NantooSquad(JToken m)
	{
		JToken creatures = (int)m["No"] == UserNo ? user["Bag"]["Creatures"] : m["Creatures"] ?? new JArray();
		return new JArray(creatures.Where(c => c[9] is JObject && c[9]["9"] != null).Select(c => c.DeepClone()));
	}

	JObject NantooRecord(JToken m)
	{
		if (m["nantoo"] == null) m["nantoo"] = new JObject();
		JObject r = (JObject)m["nantoo"];
		foreach (var start in new JObject { { "a_count", NantooAttacks }, { "d_life", NantooBadges }, { "b_time", NoTime }, { "b_status", 0 } })
			if (r[start.Key] == null) r[start.Key] = start.Value;
		if ((int)r["b_status"] == 1 && DateTime.Parse((string)r["b_time"]) <= DateTime.Now) r["b_status"] = 0;   // its battle's time is over
		return r;
	}

	// a guild's side of the battle: the guild, its fighters' records and (is_battle_list) the fighters as User JSON
	JObject NantooSide(JObject g, bool list)
	{
		var fighters = g["members"].Where(m => NantooSquad(m).Count > 0).ToList();
		JObject n = (JObject)g["nantoo"] ?? new JObject();
		var side = new JObject {
			{ "guild_nantoo", new JObject { { "g_no", g["guild_no"] }, { "w_point", n["point"] ?? 0 }, { "g_name", g["guild_name"] }, { "g_grade", g["guild_grade"] },
				{ "g_a_battle_win", n["win"] ?? 0 }, { "g_a_battle_lose", n["lose"] ?? 0 }, { "g_emblem_no", g["emblem"][0] }, { "g_emblem_shape_no", g["emblem"][1] },
				{ "g_emblem_color_no", g["emblem"][2] }, { "weak_point", 0 } } },
			{ "user_guild_nantoo", new JArray(fighters.Select(m => { JObject r = (JObject)NantooRecord(m).DeepClone(); r["user_no"] = m["No"]; return r; })) },
		};
		if (list)
			side["battle_list"] = new JArray(fighters.Select(m => {
				JObject u = MemberJson(m, g);
				u["UserGuild"]["guild"] = GuildJson(g);
				u["Bag"] = new JObject { { "Creatures", NantooSquad(m) } };
				return u;
			}));
		return side;
	}

	// battle_status 1 (fighting) with its end, the player's guild and the rival's
	JObject NantooStatus(JObject g, bool list)
	{
		return new JObject { { "battle_status", 1 }, { "guild_battle_end_time", NantooEndTime(g).ToString("yyyy-MM-dd HH:mm:ss") },
			{ "user_nantoo", NantooSide(g, list) }, { "target_nantoo", NantooSide(NantooRival(g), list) } };
	}

	// battle_target_no, a fighter of the rival guild: the player (a fighter with an attack left) holds them for the ready screen's time
	JObject NantooStart(Dictionary<string, string> p)
	{
		return NantooPlay(p, g => {
			JToken target = NantooRival(g)["members"].FirstOrDefault(m => (string)m["No"] == Get(p, "battle_target_no") && NantooSquad(m).Count > 0);
			if (target == null) return GuildError("no_battle_status");
			if (NantooSquad(MyMember(g)).Count == 0 || (int)NantooRecord(MyMember(g))["a_count"] <= 0) return GuildError("battle_attack_count_leak");
			JObject r = NantooRecord(target);
			if ((int)r["b_status"] == 1 && (int)r["b_user"] != UserNo) return GuildError("already_battle_user");
			NantooFree();
			r["b_status"] = 1;
			r["b_user"] = UserNo;
			r["b_time"] = DateTime.Now.AddMinutes(NantooMinutes).ToString("yyyy-MM-dd HH:mm:ss");
			nantooTarget = target;
			return new JObject { { "nantoo_wait_time", r["b_time"] } };
		});
	}

	// the rival the player holds is free again
	void NantooFree()
	{
		if (nantooTarget != null && (int)(nantooTarget["nantoo"]["b_user"] ?? 0) == UserNo) nantooTarget["nantoo"]["b_status"] = 0;
		nantooTarget = null;
	}

	// the fight begins: one of the player's attacks is spent, the rival held for the battle's time
	JObject NantooFight(Dictionary<string, string> p)
	{
		return NantooPlay(p, g => {
			if (nantooTarget == null || (int)NantooRecord(nantooTarget)["b_status"] == 0) return GuildError("battle_time_out");
			JObject mine = NantooRecord(MyMember(g));
			mine["a_count"] = (int)mine["a_count"] - 1;
			nantooTarget["nantoo"]["b_time"] = DateTime.Now.AddMinutes(NantooMinutes).ToString("yyyy-MM-dd HH:mm:ss");
			return new JObject();
		});
	}

	// is_win (1 won): the winner takes one of the loser's badges (status 1; 2: the loser had none left) for its guild's
	// points (w_point) and NantooWinPoint guild points; the attacker gets NantooCoin guild coins; the rival is free again
	JObject NantooResult(Dictionary<string, string> p)
	{
		JObject g = MyGuild();
		if (g == null || nantooTarget == null) return GuildError("no_battle_status");
		bool win = Get(p, "is_win") == "1";
		JObject rival = NantooRival(g), mine = NantooRecord(MyMember(g)), theirs = NantooRecord(nantooTarget);
		JObject loser = win ? theirs : mine, winnerGuild = win ? g : rival;
		int taken = (int)loser["d_life"] > 0 ? 1 : 0;
		loser["d_life"] = (int)loser["d_life"] - taken;
		if (winnerGuild["nantoo"] == null) winnerGuild["nantoo"] = new JObject();
		winnerGuild["nantoo"]["point"] = (int)(winnerGuild["nantoo"]["point"] ?? 0) + taken;
		winnerGuild["guild_point"] = (int)winnerGuild["guild_point"] + NantooWinPoint;
		JObject res = (JObject)user["Resource"];
		res["GuildCoin"] = (int)res["GuildCoin"] + NantooCoin;
		NantooFree();
		JObject me = (JObject)mine.DeepClone();
		me["status"] = taken == 1 ? 1 : 2;
		return new JObject { { "user_guild_nantoo", me }, { "target_guild_nantoo", theirs.DeepClone() },
			{ "user_reward", win ? new JArray(NantooWinPoint, taken) : new JArray(0, 0) }, { "target_reward", win ? new JArray(0, 0) : new JArray(NantooWinPoint, taken) },
			{ "Resource", res.DeepClone() } };
	}

	// after the battle: its result by the badges taken (1 won, 0 draw, -1 lost), both guilds and their fighters, and on the
	// first look the result's guild coins (NantooEndCoins, the GUILD_COIN item); no_battle_record for one who did not fight
	JObject NantooEnd(Dictionary<string, string> p)
	{
		JObject g = MyGuild();
		if (g == null) return GuildError("already_guild_drop");
		JObject rival = NantooRival(g);
		if (rival == null || NantooSquad(MyMember(g)).Count == 0) return GuildError("no_battle_record");
		int result = Math.Sign((int)(g["nantoo"]?["point"] ?? 0) - (int)(rival["nantoo"]?["point"] ?? 0));
		JObject mine = NantooRecord(MyMember(g)), res = (JObject)user["Resource"];
		var reward = new JArray();
		if (mine["rewarded"] == null)
		{
			mine["rewarded"] = true;
			res["GuildCoin"] = (int)res["GuildCoin"] + NantooEndCoins[result + 1];
			reward.Add(new JArray("ITEM", DesignRows("INFO_ITEM").First(r => (string)r[4] == "GUILD_COIN")[0], NantooEndCoins[result + 1]));
		}
		return new JObject { { "battle_result", result }, { "nantoo_reward", reward }, { "Resource", res.DeepClone() },
			{ "user_nantoo", NantooSide(g, true) }, { "target_nantoo", NantooSide(rival, true) } };
	}
}
