// The game server's stand-in: the chat part, for what src/SocketIO/ChatManager.cs emits and reads (one JSON event per line both
// ways, see stubs/SocketIO/SocketMonoInstance.cs):
//   ["join", {user_no, user_nick}] -> ["join", {channel}]                   (everyone starts in channel "1")
//   ["msg", {msg}]                  -> ["msg", {channel, type: 0, user_no, user_nick, msg}] to everyone in the channel, sender included
//   ["channel", {channel}]          -> ["channel", {channel}]; channel null when it is not a number 1..999
//   ["guild"]                       -> ["guild", {guild_no}], or ["guild_null"] when the player has no guild
//   ["guild_msg", {msg}]            -> ["guild_msg", {type: 0, user_no, user_nick, msg}] to the connected members of the sender's
//                                      guild, sender included (GuildOf, the game's guilds); ["guild_null"] to a sender with none
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

class Chat
{
	class Member
	{
		public LineStream Conn;
		public string No = "", Nick = "", Channel = "1";
	}

	readonly List<Member> members = new List<Member>();
	public Func<string, string> GuildOf = no => null;   // a user number's guild number, or null

	/// <summary>Serves one chat connection until it closes; first is the line already read.</summary>
	public void Serve(LineStream conn, string first)
	{
		var me = new Member { Conn = conn };
		lock (members) members.Add(me);
		try
		{
			for (string line = first; line != null; line = conn.ReadLine())
			{
				JArray ev;
				try { ev = JArray.Parse(line); }
				catch (JsonException) { continue; }
				if (ev.Count > 0)
					Handle(me, (string)ev[0], (ev.Count > 1 ? ev[1] as JObject : null) ?? new JObject());
			}
		}
		finally { lock (members) members.Remove(me); }
	}

	void Handle(Member me, string name, JObject data)
	{
		switch (name)
		{
			case "join":
				lock (members) { me.No = (string)data["user_no"] ?? ""; me.Nick = (string)data["user_nick"] ?? ""; }
				Send(me, "join", new JObject { { "channel", me.Channel } });
				break;
			case "msg":
				var msg = new JObject { { "channel", me.Channel }, { "type", 0 }, { "user_no", me.No }, { "user_nick", me.Nick }, { "msg", (string)data["msg"] ?? "" } };
				List<Member> to;
				lock (members) to = members.FindAll(m => m.Channel == me.Channel);
				foreach (Member m in to) Send(m, "msg", msg);
				break;
			case "channel":
				int n;
				if (int.TryParse(((string)data["channel"] ?? "").Trim(), out n) && n >= 1 && n <= 999)
				{
					lock (members) me.Channel = n.ToString();
					Send(me, "channel", new JObject { { "channel", me.Channel } });
				}
				else
					Send(me, "channel", new JObject { { "channel", null } });
				break;
			case "guild":
				string guild = GuildOf(me.No);
				if (guild == null) Send(me, "guild_null", new JObject());
				else Send(me, "guild", new JObject { { "guild_no", guild } });
				break;
			case "guild_msg":
				string mine = GuildOf(me.No);
				if (mine == null) { Send(me, "guild_null", new JObject()); break; }
				var guildMsg = new JObject { { "type", 0 }, { "user_no", me.No }, { "user_nick", me.Nick }, { "msg", (string)data["msg"] ?? "" } };
				List<Member> guildMembers;
				lock (members) guildMembers = members.FindAll(m => m.No != "" && GuildOf(m.No) == mine);
				foreach (Member m in guildMembers) Send(m, "guild_msg", guildMsg);
				break;
			default:
				Console.Error.WriteLine("chat: unhandled " + name);
				break;
		}
	}

	static void Send(Member m, string name, JToken data)
	{
		try { m.Conn.Write(Encoding.UTF8.GetBytes(new JArray(name, data).ToString(Formatting.None) + "\n")); }
		catch (Exception) { }
	}
}
