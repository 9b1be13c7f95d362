// Stand-in for the web service's account editing, random nicks and head pictures.
public partial class GameServer
{
	// Uploaded head pictures by picName ("<uid>_<n>", n = the account's CustomHead at upload).
	public readonly Dictionary<string, byte[]> Heads = new();

	// arr7: 1 account name, 2 nick, 3 head, 6 signature, 7 password hash, 8 sex; arr8 the new value.
	[Web("REG_UPDATE_URL")]
	object EditUser(WebRequest r)
	{
		Account a = Accounts.GetValueOrDefault(int.Parse(r["arr1"]));
		string v = r["arr8"], err = a == null || a.PwdHash != r["arr3"] ? "wrong password"
			: r["arr7"] == "1" && FindAccount(v) is Account o && o != a ? "account name already taken" : null;
		if (err == null)
			switch (r["arr7"])
			{
				case "1": a.Name = v.ToLowerInvariant(); break;
				case "2": a.Nick = v; break;
				case "3": a.Head = byte.Parse(v); break;
				case "6": a.Sign = v; break;
				case "7": a.PwdHash = v; break;
				case "8": a.Sex = byte.Parse(v); break;
			}
		return Json(new { arr0 = "1", arr1 = r["arr1"], result = err == null ? "0" : "1", msg = err ?? "", arr7 = r["arr7"], arr8 = v });
	}

	// Five nicks that no account has, by sex (arr7).
	[Web("URL_Randomnick")]
	object RandomNick(WebRequest r) => Json(new
	{
		ret = Enumerable.Range(0, 5).Select(_ => (r["arr7"] == "2" ? "Lady" : "Lord") + Random.Shared.Next(1000, 10000))
			.Where(n => Accounts.Values.All(a => a.Nick != n)).ToArray()
	});

	[Web("URL_UplpadHead")]
	object UploadHead(WebRequest r)
	{
		Account a = Accounts.GetValueOrDefault(int.Parse(r["uid"]));
		if (a == null || a.PwdHash != r["pwdmd5"] || !r.Files.TryGetValue("pic", out byte[] pic))
			return Json(new { result = "1", msg = "upload refused", picName = "" });
		string name = a.Uid + "_" + ++a.CustomHead;
		Heads[name] = pic;
		return Json(new { result = "0", msg = "", picName = name });
	}

	[Web("URL_USERHEAD")]
	object HeadPicture(WebRequest r) => Heads.GetValueOrDefault(r["head"] ?? "");
}
