// The game server's stand-in: the resource download of the intro (Intro_Animation.requestResourcesData). The resources are
// the zip files of <data>/resource/, named <resource_version>.zip (data/ has none, so nothing is offered; a test's copy
// may add one). load_game_resource.php offers each one newer than the client's resource_version as
// [game_version, resource_version, no, size, url]; the client fetches the url (a plain GET, answered by Program with the
// file's bytes), unzips it into its storage and keeps the version, so the next start is offered nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

partial class Game
{
	public string Url;   // the server's own address (Program), where the resources are fetched

	void AddResourceHandlers()
	{
		handlers.Add("gamedata/load_game_resource.php", LoadGameResource);
	}

	JObject LoadGameResource(Dictionary<string, string> p)
	{
		int have;
		if (!int.TryParse(Get(p, "resource_version"), out have)) have = -1;
		var resources = new JArray();
		string dir = Path.Combine(dataDir, "resource");
		if (Directory.Exists(dir))
			foreach (FileInfo zip in new DirectoryInfo(dir).GetFiles("*.zip").OrderBy(f => f.Name, StringComparer.Ordinal))
			{
				int version;
				if (int.TryParse(Path.GetFileNameWithoutExtension(zip.Name), out version) && version > have)
					resources.Add(new JArray(1, version, version, zip.Length, Url + "resource/" + zip.Name));
			}
		return new JObject { { "resources", resources } };
	}

	/// <summary>A resource file's bytes (GET resource/&lt;name&gt;), null when there is none.</summary>
	public byte[] Resource(string name)
	{
		string path = Path.Combine(Path.Combine(dataDir, "resource"), Path.GetFileName(name));
		return File.Exists(path) ? File.ReadAllBytes(path) : null;
	}
}
