// The game server's stand-in: guilds (game_guild/*). The guilds are seeded from data/guild.json; their members are other
// players kept as the few User JSON fields the guild screens read ({No, Nick, Level, guild_class}) plus the player's own
// entry {No, guild_class}. The player's side is its User JSON "UserGuild" {"user_guild"} and "GuildAttend" [attended today,
// day]. Design data: INFO_CLIENT GuildCreateCost, INFO_GUILD_DONATION, INFO_GUILD_POINT, INFO_GUILD_ATTEND (data/info_db_*.sql).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	const int GuildMaxMembers = 30;     // GuildManager.SetGuildMemberCount: "{count}/30"
	const int GuildRequestMax = 5;      // user_request_max: a player asks to join at most 5 guilds
	const int GuildNameMax = 12;

	JArray guilds;                      // data/guild.json "guilds", with "members" and "requests" (user numbers)
	JArray guildPlayers;                // data/guild.json "players": players in no guild who ask to join one
	string attendDate;                  // the day of the player's last guild attendance

	void AddGuildHandlers()
	{
		JObject guildSeed = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "guild.json")));
		guilds = (JArray)guildSeed["guilds"];
		guildPlayers = (JArray)guildSeed["players"] ?? new JArray();
		handlers.Add("game_guild/guild_lobby.php", GuildEnter);
		handlers.Add("game_guild/guild_info.php", p => MyGuild() == null ? GuildError("already_guild_drop") : GuildReply(MyGuild()));
		handlers.Add("game_guild/guild_top_list.php", p => GuildList(guilds, Get(p, "top_type") == "1"));
		handlers.Add("game_guild/guild_search.php", p => GuildList(guilds.Where(g => ((string)g["guild_name"]).IndexOf(Get(p, "guild_name") ?? "", StringComparison.OrdinalIgnoreCase) >= 0), false));
		handlers.Add("game_guild/guild_request.php", GuildRequest);
		handlers.Add("game_guild/guild_request_cancel.php", GuildRequestCancel);
		handlers.Add("game_guild/guild_user_list.php", p => FindGuild(p) == null ? GuildError("guild_drop") : new JObject { { "guild_top", GuildMembers(FindGuild(p)) } });
		handlers.Add("game_guild/guild_make_name_check.php", p => GuildNameError(Get(p, "guild_name")) ?? new JObject());
		handlers.Add("game_guild/guild_make.php", GuildMake);
		handlers.Add("game_guild/guild_donation.php", GuildDonate);
		handlers.Add("game_shop/item_buy_piece.php", BuyPiece);
		handlers.Add("game_guild/guild_notice.php", p => GuildMasterDo(p, 2, g => g["guild_notice"] = (Get(p, "guild_notice") ?? "").Trim(), "guild_no_write"));
		handlers.Add("game_guild/guild_emblem_change.php", p => GuildMasterDo(p, 1, g => g["emblem"] = new JArray(int.Parse(Get(p, "emblem_no")), int.Parse(Get(p, "emblem_shape_no")), int.Parse(Get(p, "emblem_color_no")))));
		handlers.Add("game_guild/guild_closed.php", GuildClose);
		handlers.Add("game_guild/guild_closed_cancel.php", p => (bool)(MyGuild() ?? new JObject { { "guild_closed", true } })["guild_closed"] ? GuildMasterDo(p, 1, g => { g["guild_closed"] = false; g.Remove("closed_date"); g.Remove("votes"); }) : GuildError("none_guild_closing"));
		handlers.Add("game_guild/guild_closed_vote.php", GuildCloseVote);
		handlers.Add("game_guild/guild_boss_change.php", p => GuildMasterDo(p, 1, g => { MyMember(g)["guild_class"] = 3; GuildTarget(p, g)["guild_class"] = 1; }));
		handlers.Add("game_guild/guild_requested_user_list.php", p => { JObject r = GuildMasterDo(p, 2, g => { }); if (r["error"] == null) r["guild_requested"] = new JArray(MyGuild()["requests"].Select(n => (int)n == UserNo ? MemberJson(new JObject { { "No", UserNo } }, MyGuild()) : GuildPlayer((int)n))); return r; });
		handlers.Add("game_guild/guild_request_accept.php", p => GuildAnswer(p, "accept_user_no", true));
		handlers.Add("game_guild/guild_request_reject.php", p => GuildAnswer(p, "reject_user_no", false));
		handlers.Add("game_guild/guild_sub_boss_promote.php", p => GuildMasterDo(p, 1, g => GuildTarget(p, g)["guild_class"] = 2));
		handlers.Add("game_guild/guild_sub_boss_demote.php", p => GuildMasterDo(p, 1, g => GuildTarget(p, g)["guild_class"] = 3));
		handlers.Add("game_guild/guild_compulsion_drop.php", p => GuildMasterDo(p, 2, g => GuildTarget(p, g, "drop_user_no").Remove()));
		handlers.Add("game_guild/guild_drop.php", GuildLeave);
		handlers.Add("game_guild/guild_nantoo_in.php", p => MyGuild() == null ? GuildError("already_guild_drop") : new JObject { { "nantoo_status", NantooPhase(MyGuild()) } });
		handlers.Add("game_guild/guild_nantoo_request_list.php", p => GuildNantooList());
		handlers.Add("game_guild/guild_nantoo_insert.php", p => { if (MyGuild() == null) return GuildError("already_guild_drop"); CreatureTeam(p); return GuildNantooList(); });
	}

	static JObject GuildError(string error) { return new JObject { { "error", error } }; }

	int UserNo { get { return (int)user["No"]; } }

	JObject FindGuild(Dictionary<string, string> p) { return (JObject)guilds.FirstOrDefault(g => (string)g["guild_no"] == Get(p, "guild_no")); }

	/// <summary>The guild number of the player with this user number, or null (for the chat).</summary>
	public string GuildOf(string no) { JToken g = guilds.FirstOrDefault(o => o["members"].Any(m => (string)m["No"] == no)); return g == null ? null : (string)g["guild_no"]; }

	JObject MyGuild() { return (JObject)guilds.FirstOrDefault(g => g["members"].Any(m => (int)m["No"] == UserNo)); }

	JObject MyUserGuild()
	{
		if (user["UserGuild"] == null) user["UserGuild"] = new JObject { { "user_guild", new JObject { { "guild_no", 0 }, { "guild_class", 0 } } } };
		return (JObject)user["UserGuild"]["user_guild"];
	}

	// an INFO_CLIENT row of data/info_db_0.sql
	string ClientValue(string name) { return (string)DesignRows("INFO_CLIENT").First(r => (string)r[0] == name)[1]; }

	// the guild as Guild.setJsonData reads it: rank by points, member count and master from the members
	JObject GuildJson(JObject g)
	{
		var json = (JObject)g.DeepClone();
		json.Remove("members");
		json.Remove("requests");
		json.Remove("nantoo");
		json["guild_rank"] = guilds.Count(o => (int)o["guild_point"] > (int)g["guild_point"] || (int)o["guild_point"] == (int)g["guild_point"] && (int)o["guild_no"] < (int)g["guild_no"]) + 1;
		json["guild_member_count"] = g["members"].Count();
		json["guild_master_no"] = g["members"].First(m => (int)m["guild_class"] == 1)["No"];
		return json;
	}

	// a member as User.setJsonData reads it (the player's own entry from the player)
	JObject MemberJson(JToken m, JObject g)
	{
		bool me = (int)m["No"] == UserNo;
		JObject guildUser = me ? (JObject)MyUserGuild().DeepClone() : new JObject { { "guild_no", g["guild_no"] }, { "guild_class", m["guild_class"] } };
		return new JObject { { "No", m["No"] }, { "Nick", me ? user["Nick"] : m["Nick"] }, { "Level", new JObject { { "Level", me ? user["Level"]["Level"] : m["Level"]["Level"] } } },
			{ "UserGuild", new JObject { { "user_guild", guildUser } } } };
	}

	// the members, master first, then by class and level
	JArray GuildMembers(JObject g)
	{
		return new JArray(g["members"].Select(m => MemberJson(m, g)).OrderBy(m => (int)m["UserGuild"]["user_guild"]["guild_class"]).ThenByDescending(m => (int)m["Level"]["Level"]));
	}

	JObject GuildReply(JObject g)
	{
		MyUserGuild()["guild_no"] = g["guild_no"];
		MyUserGuild()["guild_class"] = MyMember(g)["guild_class"];
		JArray members = GuildMembers(g);
		var reply = new JObject {
			{ "UserGuild", new JObject { { "guild", GuildJson(g) }, { "user_guild", MyUserGuild().DeepClone() } } },
			{ "guild_top", members },
			{ "guild_master_user", members.First(m => (int)m["No"] == (int)g["members"].First(x => (int)x["guild_class"] == 1)["No"]) },
		};
		if (g["closed_date"] != null) reply["guild_closed_date"] = g["closed_date"];
		return reply;
	}

	// guild_list (by points, or by great battle rank), their masters, and the guilds the player asked to join
	JObject GuildList(IEnumerable<JToken> list, bool battleRank)
	{
		var shown = list.Cast<JObject>().Select(GuildJson).OrderBy(g => battleRank ? ((int)g["guild_nantoo_rank"] == 0 ? int.MaxValue : (int)g["guild_nantoo_rank"]) : (int)g["guild_rank"]).ToList();
		var asked = guilds.Cast<JObject>().Where(g => g["requests"].Any(n => (int)n == UserNo)).ToList();
		return new JObject {
			{ "guild_list", new JArray(shown) },
			{ "guild_master_user_list", new JArray(shown.Select(g => GuildMembers(guilds.Cast<JObject>().First(o => (int)o["guild_no"] == (int)g["guild_no"]))[0])) },
			{ "guild_request_list", new JArray(asked.Select(GuildJson)) },
			{ "guild_request_master_user_list", new JArray(asked.Select(g => GuildMembers(g)[0])) },
		};
	}

	// the guild lobby: not in a guild -> nothing (the client offers to join or make one); else the guild, and the day's
	// attendance on the first visit of the day: the next day's INFO_GUILD_ATTEND reward of the guild's grade
	JObject GuildEnter(Dictionary<string, string> p)
	{
		JObject g = MyGuild();
		if (g == null && user["GuildBan"] != null)   // removed from a guild: its notice, once
		{
			var banned = new JObject { { "compulsion_drop", user["GuildBan"] } };
			user.Remove("GuildBan");
			return banned;
		}
		if (g == null) return new JObject { { "UserGuild", new JObject { { "user_guild", MyUserGuild().DeepClone() } } } };
		JObject reply = GuildReply(g);
		if (g["closed_date"] != null && (int)MyMember(g)["guild_class"] != 1 && (g["votes"] == null || g["votes"][UserNo.ToString()] == null))
			reply["guild_closed_vote"] = Math.Max(0, (int)Math.Ceiling((DateTime.Parse((string)g["closed_date"]) - DateTime.Now).TotalDays));
		string today = DateTime.UtcNow.ToString("yyyy-MM-dd");
		if (attendDate != today)
		{
			attendDate = today;
			var rewards = DesignRows("INFO_GUILD_ATTEND").Where(r => (int)r[1] == (int)g["guild_grade"]).OrderBy(r => (int)r[0]).ToList();
			int day = user["GuildAttend"] == null ? 1 : (int)user["GuildAttend"][1] % Math.Max(1, rewards.Count) + 1;
			user["GuildAttend"] = new JArray(true, day);
			if (day <= rewards.Count)
			{
				var changed = new HashSet<int>();
				GiveReward(JArray.Parse((string)rewards[day - 1][2]), new JArray(), changed);
				reply.Merge(RewardReply(new JArray(), changed));
				((JObject)reply["Bag"]).Remove("Drop");
			}
		}
		else if (user["GuildAttend"] != null) user["GuildAttend"][0] = false;
		reply["GuildAttend"] = user["GuildAttend"].DeepClone();
		return reply;
	}

	// guild_no: the player asks to join (the guild's master accepts or rejects)
	JObject GuildRequest(Dictionary<string, string> p)
	{
		JObject g = FindGuild(p);
		if (g == null) return GuildError("guild_drop");
		if (MyGuild() != null) return GuildError("guild_already_join");
		if (g["requests"].Any(n => (int)n == UserNo)) return GuildError("guild_already_request");
		if (g["members"].Count() >= GuildMaxMembers) return GuildError("guild_requested_max");
		if (guilds.Count(o => o["requests"].Any(n => (int)n == UserNo)) >= GuildRequestMax) return GuildError("user_request_max");
		((JArray)g["requests"]).Add(UserNo);
		return new JObject();
	}

	JObject GuildRequestCancel(Dictionary<string, string> p)
	{
		JObject g = FindGuild(p);
		if (g == null) return GuildError("guild_drop");
		JToken asked = g["requests"].FirstOrDefault(n => (int)n == UserNo);
		if (asked != null) asked.Remove();
		return new JObject();
	}

	// Cell_GuildCreate's errors for a guild name, or null
	string GuildNameProblem(string name)
	{
		name = (name ?? "").Trim();
		if (MyGuild() != null) return "already_guild_join";
		if (name.Length < 2 || name.Length > GuildNameMax) return "name_count";
		if (!name.All(c => char.IsLetterOrDigit(c) || c == ' ')) return "name_pattern";
		if (guilds.Any(g => string.Equals((string)g["guild_name"], name, StringComparison.OrdinalIgnoreCase))) return "duplicate_name";
		return null;
	}

	JObject GuildNameError(string name) { string error = GuildNameProblem(name); return error == null ? null : GuildError(error); }

	// guild_name, guild_emblem_no, guild_emblem_shape_no, guild_emblem_color_no, guild_main_region_no, guild_sub_region_no:
	// GuildCreateCost gold is spent, the player becomes the master of a new guild and its asks to join other guilds end
	JObject GuildMake(Dictionary<string, string> p)
	{
		JObject error = GuildNameError(Get(p, "guild_name"));
		if (error != null) return error;
		int cost = int.Parse(ClientValue("GuildCreateCost"));
		JObject res = (JObject)user["Resource"];
		if ((int)res["Gold"] < cost) return new JObject { { "rs", 1 } };
		res["Gold"] = (int)res["Gold"] - cost;
		foreach (JToken asked in guilds.SelectMany(g => g["requests"]).Where(n => (int)n == UserNo).ToList()) asked.Remove();
		var guild = new JObject {
			{ "guild_no", guilds.Max(g => (int)g["guild_no"]) + 1 }, { "guild_name", Get(p, "guild_name").Trim() }, { "guild_notice", "" },
			{ "guild_grade", 1 }, { "guild_point", 0 }, { "guild_coin", 0 }, { "guild_nantoo_rank", 0 },
			{ "region_main", int.Parse(Get(p, "guild_main_region_no") ?? "1") }, { "region_sub", int.Parse(Get(p, "guild_sub_region_no") ?? "1") },
			{ "emblem", new JArray(int.Parse(Get(p, "guild_emblem_no") ?? "1"), int.Parse(Get(p, "guild_emblem_shape_no") ?? "1"), int.Parse(Get(p, "guild_emblem_color_no") ?? "1")) },
			{ "guild_closed", false },
			{ "members", new JArray(new JObject { { "No", UserNo }, { "guild_class", 1 } }) }, { "requests", new JArray() },
		};
		guilds.Add(guild);
		JObject ug = MyUserGuild();
		ug["guild_class"] = 1;
		ug["donation"] = new JArray(0, 0, 0);
		JObject reply = GuildEnter(p);
		reply["Resource"] = res.DeepClone();
		return reply;
	}

	// donation_no (1 gold, 2 medal, 3 cash), donation_count: whole INFO_GUILD_DONATION units (donation_min), at most
	// donation_max a day; the guild gets a point and a coin a unit and rises a grade at INFO_GUILD_POINT's points
	JObject GuildDonate(Dictionary<string, string> p)
	{
		JObject g = MyGuild();
		if (g == null) return GuildError("already_guild_drop");
		int no, count;
		int.TryParse(Get(p, "donation_no"), out no);
		int.TryParse(Get(p, "donation_count"), out count);
		JArray row = DesignRows("INFO_GUILD_DONATION").FirstOrDefault(r => (int)r[0] == no);
		JObject ug = MyUserGuild();
		if (ug["donation"] == null) ug["donation"] = new JArray(0, 0, 0);
		if (row == null || count <= 0 || count % (int)row[1] != 0 || (int)ug["donation"][no - 1] + count > (int)row[2])
			return new JObject { { "rs", RsNoReward } };
		string resource = new[] { "Gold", "Medal", "Cash" }[no - 1];
		JObject res = (JObject)user["Resource"];
		if ((int)res[resource] < count) return new JObject { { "rs", new[] { 1, 3, 2 }[no - 1] } };
		res[resource] = (int)res[resource] - count;
		ug["donation"][no - 1] = (int)ug["donation"][no - 1] + count;
		g["guild_point"] = (int)g["guild_point"] + count / (int)row[1];
		g["guild_coin"] = (int)g["guild_coin"] + count / (int)row[1];
		foreach (JArray grade in DesignRows("INFO_GUILD_POINT").OrderBy(r => (int)r[0]))
			if ((int)grade[0] == (int)g["guild_grade"] + 1 && (int)g["guild_point"] >= (int)grade[1]) g["guild_grade"] = grade[0];
		JObject reply = GuildReply(g);
		reply["Resource"] = res.DeepClone();
		return reply;
	}

	// a guild shop product (INFO_GUILD_SHOP) bought count times for its guild coin price: the guild's grade allows
	// guild_grade_count of it; a piece box gives item_param creature pieces a box. User "GuildShop" [[item_no, bought]]
	JObject BuyGuildShopItem(int no, int count)
	{
		JObject g = MyGuild();
		JArray row = DesignRows("INFO_GUILD_SHOP").First(r => (int)r[2] == no), item = DesignRows("INFO_ITEM").First(r => (int)r[0] == no);
		if (g == null || count == 0 || (string)item[4] != "CREATURE_PIECE_BOX") return new JObject { { "rs", RsNoProduct } };
		JArray grades = JArray.Parse((string)row[3]);
		if (user["GuildShop"] == null) user["GuildShop"] = new JArray();
		JToken bought = user["GuildShop"].FirstOrDefault(b => (int)b[0] == no);
		if (bought == null) ((JArray)user["GuildShop"]).Add(bought = new JArray(no, 0));
		if ((int)bought[1] + count > (int)grades[Math.Min((int)g["guild_grade"], grades.Count) - 1]) return new JObject { { "rs", RsNoProduct } };
		JObject res = (JObject)user["Resource"];
		int price = (int)JObject.Parse((string)item[3])["default"][1] * count;
		if ((int)res["GuildCoin"] < price) return new JObject { { "rs", RsItemLeak } };
		res["GuildCoin"] = (int)res["GuildCoin"] - price;
		bought[1] = (int)bought[1] + count;
		AddPieces(CreaturePieceItem, (int)item[6] * count);
		return new JObject { { "Resource", res.DeepClone() }, { "Piece", user["Piece"].DeepClone() }, { "GuildShop", user["GuildShop"].DeepClone() } };
	}

	int CreaturePieceItem { get { return (int)DesignRows("INFO_ITEM").First(r => (string)r[4] == "CREATURE_PIECE")[0]; } }

	// User "Piece" {item_no: count}
	void AddPieces(int itemNo, int count)
	{
		if (user["Piece"] == null) user["Piece"] = new JObject();
		user["Piece"][itemNo.ToString()] = (int)(user["Piece"][itemNo.ToString()] ?? 0) + count;
	}

	// piece_no, piece_count: INFO_PIECE piece_need_count creature pieces a time make its creature (into the bag)
	JObject BuyPiece(Dictionary<string, string> p)
	{
		int no, count;
		int.TryParse(Get(p, "piece_no"), out no);
		int.TryParse(Get(p, "piece_count"), out count);
		JArray piece = DesignRows("INFO_PIECE").FirstOrDefault(r => (int)r[0] == no);
		if (piece == null || (string)piece[1] != "CREATURE" || (int)piece[4] != 1 || count < 1) return new JObject { { "rs", RsNoProduct } };
		int need = (int)piece[3] * count;
		if ((int)(user["Piece"]?[CreaturePieceItem.ToString()] ?? 0) < need) return new JObject { { "rs", RsItemLeak } };
		JObject bag = (JObject)user["Bag"];
		var creatures = (JArray)bag["Creatures"];
		if (creatures.Count + count > (int)bag["CreatureMax"]) return new JObject { { "rs", RsCreatureFull } };
		AddPieces(CreaturePieceItem, -need);
		var given = new JArray();
		var drop = new JArray();
		for (int i = 0; i < count; i++)
		{
			int tag = creatures.Select(c => (int)c[1]).DefaultIfEmpty(0).Max() + 1;
			var creature = new JArray(true, tag, piece[2], 1, 0, 0, 0, 0, 0, new JObject(), new JArray(1), 0, 0, 0, 0, 100);
			creatures.Add(creature);
			given.Add(creature.DeepClone());
			drop.Add(new JArray("CREATURE", tag, 1));
		}
		return new JObject { { "Piece", user["Piece"].DeepClone() }, { "Bag", new JObject { { "Creatures", given }, { "Drop", drop } } } };
	}

	JToken MyMember(JObject g) { return g["members"].First(m => (int)m["No"] == UserNo); }

	// the member the request names (target_user_no), or null
	JToken GuildTarget(Dictionary<string, string> p, JObject g, string key = "target_user_no") { return g["members"].FirstOrDefault(m => (string)m["No"] == Get(p, key) && (int)m["No"] != UserNo); }

	// a player outside the guilds who asks to join one (data/guild.json "players"), as User JSON
	JObject GuildPlayer(int no)
	{
		JToken pl = guildPlayers.First(x => (int)x["No"] == no);
		return new JObject { { "No", no }, { "Nick", pl["Nick"] }, { "Level", pl["Level"].DeepClone() }, { "UserGuild", new JObject { { "user_guild", new JObject { { "guild_no", 0 }, { "guild_class", 0 } } } } } };
	}

	// what a master (class 1) or also a sub-master (2) may do to the player's guild: no guild -> already_guild_drop, a lower
	// class -> the given error; a target member that is not there -> already_target_guild_drop; then the guild's reply
	JObject GuildMasterDo(Dictionary<string, string> p, int maxClass, Action<JObject> change, string classError = "no_guild_boss")
	{
		JObject g = MyGuild();
		if (g == null) return GuildError("already_guild_drop");
		if ((int)MyMember(g)["guild_class"] > maxClass) return GuildError(classError);
		if ((Get(p, "target_user_no") ?? Get(p, "drop_user_no")) != null && GuildTarget(p, g, Get(p, "target_user_no") != null ? "target_user_no" : "drop_user_no") == null)
			return GuildError("already_target_guild_drop");
		change(g);
		return GuildReply(g);
	}

	// the master asks to close the guild: a guild of the master alone ends at once; else it closes in 7 days unless the
	// members vote it down (guild_closed_vote) or the master takes it back (guild_closed_cancel)
	JObject GuildClose(Dictionary<string, string> p)
	{
		JObject g = MyGuild();
		if (g == null) return GuildError("already_guild_drop");
		if ((int)MyMember(g)["guild_class"] != 1) return GuildError("no_guild_boss");
		if (g["members"].Count() == 1)
		{
			g.Remove();
			MyUserGuild()["guild_no"] = 0;
			MyUserGuild()["guild_class"] = 0;
			return new JObject();
		}
		g["guild_closed"] = true;
		g["closed_date"] = DateTime.Now.AddDays(7).ToString("yyyy-MM-dd HH:mm:ss");
		g["votes"] = new JObject();
		return GuildReply(g);
	}

	// is_agree: a member's vote on closing the guild; when half the members or more are against, it stays
	JObject GuildCloseVote(Dictionary<string, string> p)
	{
		JObject g = MyGuild();
		if (g == null || g["closed_date"] == null) return GuildError("none_guild_closing");
		g["votes"][UserNo.ToString()] = Get(p, "is_agree") == "1";
		if (g["votes"].Values().Count(v => !(bool)v) * 2 >= g["members"].Count())
		{
			g["guild_closed"] = false;
			g.Remove("closed_date");
			g.Remove("votes");
		}
		return GuildReply(g);
	}

	// the master or a sub-master answers a player who asked to join: accepted, the player becomes a member (the guild has room)
	JObject GuildAnswer(Dictionary<string, string> p, string key, bool accept)
	{
		JObject g = MyGuild();
		if (g == null) return GuildError("already_guild_drop");
		if ((int)MyMember(g)["guild_class"] > 2) return GuildError("guild_no_carry");
		JToken asked = g["requests"].FirstOrDefault(n => (string)n == Get(p, key));
		if (asked == null) return GuildError("guild_already_cancel");
		if (accept && g["members"].Count() >= GuildMaxMembers) return GuildError("guild_user_max");
		asked.Remove();
		if (accept)
		{
			JObject pl = GuildPlayer((int)asked);
			((JArray)g["members"]).Add(new JObject { { "No", pl["No"] }, { "Nick", pl["Nick"] }, { "Level", pl["Level"] }, { "guild_class", 3 } });
		}
		return GuildReply(g);
	}

	// the player leaves the guild (the master hands it over or closes it instead)
	JObject GuildLeave(Dictionary<string, string> p)
	{
		JObject g = MyGuild();
		if (g == null) return GuildError("already_guild_drop");
		if ((int)MyMember(g)["guild_class"] == 1) return GuildError("guild_boss");
		MyMember(g).Remove();
		MyUserGuild()["guild_no"] = 0;
		MyUserGuild()["guild_class"] = 0;
		return new JObject();
	}

	// the great battle's sign-up (while the guild has no rival, GuildBattle.cs; it ends Sunday night): the members whose defender squad
	// (creature team GUILD_NANTOO_DEFENDER, type 9) has a creature, with their squads
	JObject GuildNantooList()
	{
		JObject g = MyGuild();
		if (g == null) return GuildError("already_guild_drop");
		var squad = new JArray(((JArray)user["Bag"]["Creatures"]).Where(c => c[9] is JObject && c[9]["9"] != null).Select(c => c.DeepClone()));
		JObject me = MemberJson(MyMember(g), g);
		me["Bag"] = new JObject { { "Creatures", squad } };
		DateTime end = DateTime.Now.Date.AddDays(((int)DayOfWeek.Sunday - (int)DateTime.Now.DayOfWeek + 7) % 7 + 1).AddSeconds(-1);
		return new JObject { { "guild_defence_list", squad.Count > 0 ? new JArray(me) : new JArray() }, { "guild_request_end_time", end.ToString("yyyy-MM-dd HH:mm:ss") } };
	}
}
