// The game server's stand-in: one player kept in memory (seeded from <data>/user.json), the design data served from
// <data>/info_db_0..2.sql (and info_db_N_<job>.sql beside them), and the handlers of the API paths the client calls at
// the start and in the lobby; each job's handlers are in a file of their own (partial class, an Add...Handlers method).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

partial class Game
{
	const int GuestType = 4;           // GameManager.ENUM_LOGIN_PLATFORM.GUEST
	const int NickMaxLength = 10;      // GameManager.GameNickNameLimit
	const int InfoVersion = 1;

	readonly string dataDir;
	readonly JObject seed;             // the User JSON of data/user.json (its "user_key" is the seeded account's login key)
	readonly Dictionary<string, Func<Dictionary<string, string>, JObject>> handlers;
	readonly HashSet<string> nicks = new HashSet<string>();   // nicknames in use
	JObject user;                      // the player, as the User JSON the client reads (User.setJsonData)
	string userKey;
	int nextNo;

	public Game(string dataDir)
	{
		this.dataDir = dataDir;
		seed = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "user.json")));
		user = (JObject)seed.DeepClone();
		userKey = (string)user["user_key"];
		user.Remove("user_key");
		nextNo = (int)user["No"] + 1;
		if (!string.IsNullOrEmpty((string)user["Nick"])) nicks.Add((string)user["Nick"]);

		handlers = new Dictionary<string, Func<Dictionary<string, string>, JObject>>
		{
			{ "gamedata/check_version.php", p => new JObject() },                          // no "update": the version is current
			{ "gamedata/load_info_db.php", LoadInfoDb },
			{ "gamedata/access_terms.php", AccessTerms },
			{ "game_user/user_login.php", Login },
			{ "game_user/user_nickname.php", Nickname },
			{ "game_user/user_status.php", Status },
			{ "game_user/user_check_id.php", CheckId },
			{ "game_user/user_platform_link.php", PlatformLink },
		};
		foreach (System.Reflection.MethodInfo add in GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
			if (add.Name.StartsWith("Add") && add.Name.EndsWith("Handlers")) add.Invoke(this, null);
	}

	public JObject Handle(string api, Dictionary<string, string> p)
	{
		Func<Dictionary<string, string>, JObject> handler;
		if (!handlers.TryGetValue(api, out handler))
		{
			Console.Error.WriteLine("unhandled: " + api);
			return new JObject { { "rs", -1 } };   // the client's data-error message (NetworkManager: default case)
		}
		// after the login every call carries the user number and token it was given (NetworkManager: "un", "token")
		if (!api.StartsWith("gamedata/") && api != "game_user/user_login.php" && api != "game_user/user_drop_cancel.php"
			&& (Get(p, "un") != (string)user["No"] || string.IsNullOrEmpty(Get(p, "token")) || Get(p, "token") != (string)user["Token"]))
			return new JObject { { "rs", -3 } };
		return SaveScenario(p, handler(p));
	}

	static string Get(Dictionary<string, string> p, string key)
	{
		string value;
		return p.TryGetValue(key, out value) ? value : null;
	}

	static string NewKey() { return Guid.NewGuid().ToString("N"); }

	#region design data
	// info_no N -> data/info_db_N.sql and data/info_db_N_*.sql, one {"table", "sql"} per CREATE TABLE block (DBManager.setInfoData drops and replaces each);
	// no tables when the client's updatedTime is not older than the files
	JObject LoadInfoDb(Dictionary<string, string> p)
	{
		string[] paths = Directory.GetFiles(dataDir, "info_db_" + Get(p, "info_no") + "*.sql");
		Array.Sort(paths, StringComparer.Ordinal);
		var tables = new JArray();
		long updated = 0;
		foreach (string path in paths)
			updated = Math.Max(updated, new DateTimeOffset(File.GetLastWriteTimeUtc(path)).ToUnixTimeSeconds());
		long clientTime;
		if (!long.TryParse(Get(p, "updatedTime"), out clientTime) || clientTime < updated)
			foreach (string path in paths)
				foreach (KeyValuePair<string, string> table in SplitTables(File.ReadAllText(path)))
					tables.Add(new JObject { { "table", table.Key }, { "sql", table.Value } });
		if (paths.Length == 0)
			Console.Error.WriteLine("no design data part: " + Get(p, "info_no"));
		return new JObject { { "info_db", tables }, { "updatedTime", updated }, { "info_version", InfoVersion } };
	}

	static readonly Regex CreateTable = new Regex(@"^\s*CREATE\s+TABLE\s+(?:IF\s+NOT\s+EXISTS\s+)?(\w+)", RegexOptions.IgnoreCase);

	// a table's block runs from its CREATE TABLE line (with the comment lines just above it) to the next one
	static List<KeyValuePair<string, string>> SplitTables(string sql)
	{
		var list = new List<KeyValuePair<string, string>>();
		string name = null;
		var block = new StringBuilder();
		var comments = new StringBuilder();
		foreach (string line in sql.Replace("\r", "").Split('\n'))
		{
			if (line.TrimStart().StartsWith("--") || line.Trim().Length == 0)
			{
				comments.Append(line).Append('\n');
				continue;
			}
			Match m = CreateTable.Match(line);
			if (m.Success)
			{
				if (name != null) list.Add(new KeyValuePair<string, string>(name, block.ToString()));
				name = m.Groups[1].Value;
				block.Length = 0;
			}
			if (name != null) block.Append(comments).Append(line).Append('\n');
			comments.Length = 0;
		}
		if (name != null) list.Add(new KeyValuePair<string, string>(name, block.ToString()));
		return list;
	}

	// access_terms[0] = [personal, service, update date] (in the request's "lang"), access_terms[1] = the terms' time; only when newer than the client's AccessTime
	JObject AccessTerms(Dictionary<string, string> p)
	{
		JObject terms = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "access_terms.json")));
		int accessTime;
		int.TryParse(Get(p, "AccessTime"), out accessTime);
		if (accessTime >= (int)terms["time"])
			return new JObject();
		JToken texts = terms[Get(p, "lang") ?? ""] ?? terms;   // the request's language, else English
		return new JObject { { "access_terms", new JArray(
			new JArray(texts["personal_comment"], texts["service_comment"], terms["update_date"]), terms["time"]) } };
	}
	#endregion

	#region user
	// user_key + user_type: the known key logs the player in again; an empty key (new guest) or an unknown one makes a new
	// player from the seed with no nickname. The reply is the User JSON at the root (with the player's arena, Arena.cs),
	// plus "user_key" for guests.
	JObject Login(Dictionary<string, string> p)
	{
		string key = Get(p, "user_key");
		if (string.IsNullOrEmpty(key) || key != userKey)
		{
			user = (JObject)seed.DeepClone();
			user.Remove("user_key");
			int no = nextNo++;
			user["No"] = no;
			user["UniqueCode"] = "U" + no.ToString("D7");
			user["Nick"] = "";
			userKey = string.IsNullOrEmpty(key) ? NewKey() : key;
		}
		user["Token"] = NewKey();
		DailyLogin();   // the day's attendance and daily quests (Mail.cs)
		MyArena();      // User.setLegend adds to the arena's entries

		JObject reply = (JObject)user.DeepClone();
		if (Get(p, "user_type") == GuestType.ToString())
			reply["user_key"] = userKey;
		return reply;
	}

	// user_nick: sets the nickname; "error" as Popup_UserNickName reads it for an empty/too long or a taken one
	JObject Nickname(Dictionary<string, string> p)
	{
		string nick = (Get(p, "user_nick") ?? "").Trim();
		string old = (string)user["Nick"];
		if (nick.Length == 0 || nick.Length > NickMaxLength)
			return new JObject { { "error", "nick_count" } };
		if (nick != old && nicks.Contains(nick))
			return new JObject { { "error", "duplicate_nick" } };
		if (!string.IsNullOrEmpty(old)) nicks.Remove(old);
		nicks.Add(nick);
		user["Nick"] = nick;
		return new JObject { { "Nick", nick } };
	}

	// the lobby's refresh: resources and the mail/friend update counters
	JObject Status(Dictionary<string, string> p)
	{
		return new JObject { { "Resource", user["Resource"].DeepClone() }, { "StatusCount", user["StatusCount"].DeepClone() } };
	}

	// Popup_Setting: is there an account for this platform key? -> "user_info" = [nick, level]
	JObject CheckId(Dictionary<string, string> p)
	{
		if (Get(p, "user_key") != userKey)
			return new JObject();
		return new JObject { { "user_info", new JArray(user["Nick"], user["Level"]["Level"]) } };
	}

	// Popup_Setting: links the player to the platform key (which then logs in to this player)
	JObject PlatformLink(Dictionary<string, string> p)
	{
		string key = Get(p, "user_key");
		if (string.IsNullOrEmpty(key) || key == userKey)
			return new JObject { { "error", "already_link_account" } };
		userKey = key;
		return new JObject();
	}
	#endregion
}
