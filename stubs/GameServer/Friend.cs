// The game server's stand-in: friends (Popup_Friend, AccountManager.Visit). The other players and the new player's first
// friend lists are seeded from <data>/friend.json; every reply carries the player's lists as the User JSON's "Friend" node
// (User.setFriendList): Friend, FriendRequest (asked by the player), FriendRequested (asking the player), FriendRecommand.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	const int MedalPresentSeconds = 86400;   // a friend gets one medal from the player a day

	JObject friendSeed;
	int friendOwner;                         // the player (No) whom the lists below belong to
	Dictionary<int, JObject> friendOthers;   // the other players by No
	List<int> friendNos, friendRequests, friendRequested;
	int friendDailyRequests, friendDailyDeletes;

	void AddFriendHandlers()
	{
		handlers.Add("game_friend/friend_list.php", p => FriendReply(Get(p, "is_invite_data") == "1"));
		handlers.Add("game_friend/friend_search.php", FriendSearch);
		handlers.Add("game_friend/friend_request.php", FriendRequest);
		handlers.Add("game_friend/friend_accept.php", FriendAccept);
		handlers.Add("game_friend/friend_delete.php", FriendDelete);
		handlers.Add("game_friend/friend_medal.php", FriendMedal);
		handlers.Add("game_friend/friend_visit.php", FriendVisit);
	}

	static long FriendClock() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

	// a new player starts from the seed's lists
	void FriendState()
	{
		if (friendSeed != null && friendOwner == (int)user["No"]) return;
		friendSeed = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "friend.json")));
		friendOwner = (int)user["No"];
		friendOthers = new Dictionary<int, JObject>();
		foreach (JObject o in friendSeed["players"])
		{
			var other = (JObject)o.DeepClone();
			other["LastConnect"] = FriendClock() - (long)other["ago"];
			other.Remove("ago");
			other["PresentMedalTime"] = 0;
			friendOthers[(int)other["No"]] = other;
		}
		friendNos = friendSeed["friends"].Select(t => (int)t).ToList();
		friendRequests = friendSeed["request"].Select(t => (int)t).ToList();
		friendRequested = friendSeed["requested"].Select(t => (int)t).ToList();
		friendDailyRequests = friendDailyDeletes = 0;
	}

	int FriendLimit(string key) { return (int)friendSeed[key]; }

	// what a friend list shows of a player (the visit shows the whole player)
	JObject FriendView(int no)
	{
		JObject o = friendOthers[no];
		return new JObject { { "No", o["No"] }, { "Nick", o["Nick"] }, { "UniqueCode", o["UniqueCode"] }, { "Level", o["Level"].DeepClone() },
			{ "LastConnect", o["LastConnect"] }, { "PresentMedalTime", o["PresentMedalTime"] }, { "Friendly", o["Friendly"] } };
	}

	JArray FriendViews(IEnumerable<int> nos) { return new JArray(nos.Select(n => (JToken)FriendView(n))); }

	JObject FriendReply(bool invite = false, string error = null)
	{
		FriendState();
		var node = new JObject {
			{ "Friend", FriendViews(friendNos) }, { "FriendRequest", FriendViews(friendRequests) }, { "FriendRequested", FriendViews(friendRequested) },
			{ "FriendRecommand", FriendViews(friendOthers.Keys.Where(n => !friendNos.Contains(n) && !friendRequests.Contains(n) && !friendRequested.Contains(n))) },
			{ "DailyDeleteCount", friendDailyDeletes }, { "DailyRequestCount", friendDailyRequests } };
		var reply = new JObject { { "Friend", node } };
		if (invite) reply["Invite"] = new JObject { { "Url", "http://127.0.0.1/invite/" + user["UniqueCode"] }, { "InviteCount", 0 }, { "AvailableCash", 0 }, { "ReceivedCash", 0 } };
		if (error != null) reply["error"] = error;
		return reply;
	}

	int FriendNo(Dictionary<string, string> p)
	{
		int no;
		return int.TryParse(Get(p, "friend_no"), out no) ? no : 0;
	}

	// friend_nick: other players whose nickname holds the text -> "FriendSearch"
	JObject FriendSearch(Dictionary<string, string> p)
	{
		FriendState();
		string nick = (Get(p, "friend_nick") ?? "").Trim();
		List<int> found = friendOthers.Values.Where(o => nick.Length > 0 && ((string)o["Nick"]).IndexOf(nick, StringComparison.OrdinalIgnoreCase) >= 0).Select(o => (int)o["No"]).ToList();
		if (found.Count == 0) return new JObject { { "error", "user_null" } };
		JObject reply = FriendReply();
		reply["Friend"]["FriendSearch"] = FriendViews(found);
		return reply;
	}

	// friend_no: the player asks another player to be friends
	JObject FriendRequest(Dictionary<string, string> p)
	{
		FriendState();
		int no = FriendNo(p);
		if (!friendOthers.ContainsKey(no)) return FriendReply(false, "user_null");
		if (friendNos.Contains(no) || friendRequests.Contains(no)) return FriendReply(false, "request_already_add");
		if (friendRequested.Contains(no)) return FriendReply(false, "already_requested_accept");
		if (friendDailyRequests >= FriendLimit("daily_request")) return FriendReply(false, "request_daily_max");
		if (friendNos.Count + friendRequests.Count >= FriendLimit("max")) return FriendReply(false, "request_friend_max");
		friendRequests.Add(no);
		friendDailyRequests++;
		return FriendReply();
	}

	// friend_no: the player accepts a request made to them
	JObject FriendAccept(Dictionary<string, string> p)
	{
		FriendState();
		int no = FriendNo(p);
		if (!friendRequested.Contains(no)) return FriendReply(false, "accept_already_remove");
		if (friendNos.Count >= FriendLimit("max")) return FriendReply(false, "accept_friend_max");
		friendRequested.Remove(no);
		friendNos.Add(no);
		return FriendReply();
	}

	// friend_no + friend_status (Cell_Friend.ENUM_FRIEND_CELL_TYPE): 0 ends a friendship, 1 takes back a request, 2 refuses one
	JObject FriendDelete(Dictionary<string, string> p)
	{
		FriendState();
		int no = FriendNo(p);
		switch (Get(p, "friend_status"))
		{
			case "0":
				if (!friendNos.Contains(no)) return FriendReply(false, "already_request_accept");
				if (friendDailyDeletes >= FriendLimit("daily_delete")) return FriendReply(false, "delete_daily_max");
				friendNos.Remove(no);
				friendDailyDeletes++;
				break;
			case "1":
				if (!friendRequests.Remove(no)) return FriendReply(false, "already_request_accept");
				break;
			case "2":
				if (!friendRequested.Remove(no)) return FriendReply(false, "already_requested_accept");
				break;
		}
		return FriendReply();
	}

	// friend_no: a JSON array of friends' numbers, each given a medal unless they had one from the player within the day
	JObject FriendMedal(Dictionary<string, string> p)
	{
		FriendState();
		JArray nos;
		try { nos = JArray.Parse(Get(p, "friend_no") ?? "[]"); }
		catch (Newtonsoft.Json.JsonException) { nos = new JArray(); }
		int given = 0;
		foreach (JToken t in nos)
		{
			int no;
			if (!int.TryParse(t.ToString(), out no) || !friendNos.Contains(no) || (long)friendOthers[no]["PresentMedalTime"] > FriendClock()) continue;
			friendOthers[no]["PresentMedalTime"] = FriendClock() + MedalPresentSeconds;
			given++;
		}
		return FriendReply(false, given == 0 ? "already_present_medal" : null);
	}

	// target_user_no: the friend's lobby -> "visit_user", the friend as the User JSON
	JObject FriendVisit(Dictionary<string, string> p)
	{
		FriendState();
		int no;
		if (!int.TryParse(Get(p, "target_user_no"), out no) || !friendNos.Contains(no)) return new JObject { { "error", "user_null" } };
		return new JObject { { "visit_user", friendOthers[no].DeepClone() } };
	}
}
