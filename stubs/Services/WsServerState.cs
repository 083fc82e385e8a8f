// Stands in for the game web server's database: accounts, children (avatar, currency, items),
// tokens and app installs, kept in <persistentDataPath>/server/ServerState.json, read at each call
// and written at each change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class WsServerState
{
	public class Account
	{
		public string UserID;
		public string ParentID;			// a child's parent; null for a parent or a guest
		public string UserName;			// a parent's e-mail, a child's or guest's name
		public string Password;
		public string Name;				// the player name given at a parent's registration
		public bool Activated = true;	// false: the parent logs in as not yet authorized
		public bool Deleted;			// true: the parent's account was deleted; its log-in is refused
		public string Gender;
		public string BirthDate;		// yyyy-MM-dd
		public AvatarData Avatar;
		public int Currency;
		public int[] Inventory;			// the store items a child owns
		public bool Member;				// a parent's membership subscription, which its children share
	}

	public class Install
	{
		public string InstallID;
		public List<int> Delivered = new List<int>();	// marketing messages already pushed
	}

	public List<Account> Accounts = new List<Account>();
	public Dictionary<string, string> Tokens = new Dictionary<string, string>();	// api token -> UserID
	public List<Install> Installs = new List<Install>();
	public int NextAvatarID = 1;

	public static readonly JsonSerializerOptions pJson = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, PropertyNameCaseInsensitive = true };

	public static string GetPath(string inFileName)
	{
		return Path.Combine(Application.persistentDataPath, "server", inFileName);
	}

	public static T ReadFile<T>(string inFileName) where T : class
	{
		string lPath = GetPath(inFileName);
		return File.Exists(lPath) ? JsonSerializer.Deserialize<T>(File.ReadAllText(lPath), pJson) : null;
	}

	public static void WriteFile(string inFileName, object inData)
	{
		string lPath = GetPath(inFileName);
		Directory.CreateDirectory(Path.GetDirectoryName(lPath));
		File.WriteAllText(lPath, JsonSerializer.Serialize(inData, inData.GetType(), pJson));
	}

	public static WsServerState Load()
	{
		return ReadFile<WsServerState>("ServerState.json") ?? new WsServerState();
	}

	public void Save()
	{
		WriteFile("ServerState.json", this);
	}

	public Account FindByID(string inUserID)
	{
		return inUserID == null ? null : Accounts.Find(a => a.UserID == inUserID);
	}

	public Account FindParent(string inEmail)
	{
		return Accounts.Find(a => a.ParentID == null && a.Password != null && string.Equals(a.UserName, inEmail, System.StringComparison.OrdinalIgnoreCase));
	}

	public Account FindByToken(string inToken)
	{
		string lUserID;
		return inToken != null && Tokens.TryGetValue(inToken, out lUserID) ? FindByID(lUserID) : null;
	}

	public string IssueToken(Account inAccount)
	{
		string lToken = System.Guid.NewGuid().ToString("N");
		Tokens[lToken] = inAccount.UserID;
		return lToken;
	}

	public Account AddAccount(string inParentID, string inUserName)
	{
		Account lAccount = new Account { UserID = System.Guid.NewGuid().ToString(), ParentID = inParentID, UserName = inUserName };
		Accounts.Add(lAccount);
		return lAccount;
	}
}
