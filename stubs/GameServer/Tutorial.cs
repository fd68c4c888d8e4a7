// The game server's stand-in: the guide tutorials. The player's finished tutorials are the User JSON "Tutorial" (tutorial
// numbers, User.setTutorial). A tutorial that asks the server (TutorialManager.ResuestTutorialNetwork, user_tutorial.php)
// carries its number as user_tutorial_no (TutorialManager.CheckNetworkTutorialData): it is saved as finished, and the reply
// hands the new number back (the client adds each number of a reply's "Tutorial" once, so one already saved is not sent).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	void AddTutorialHandlers()
	{
		handlers.Add("game_user/user_tutorial.php", SaveTutorial);
	}

	JObject SaveTutorial(Dictionary<string, string> p)
	{
		string no = Get(p, "user_tutorial_no");
		if (user["Tutorial"] == null) user["Tutorial"] = new JArray();
		JArray done = (JArray)user["Tutorial"];
		if (string.IsNullOrEmpty(no) || done.Any(t => (string)t == no))
			return new JObject();
		done.Add(no);
		return new JObject { { "Tutorial", new JArray(no) } };
	}
}
