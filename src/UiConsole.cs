using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The debug console: commands registered by name (AddCommand); WriteLine logs a line of its output. Tab shows or
/// hides it; Return runs the line typed in TxtCommand: the command with the longest name that starts the line, given
/// the words after its name.
/// </summary>
public class UiConsole : UiInterface
{
	public abstract class Command
	{
		public string mName;

		public Command(string inName)
		{
			mName = inName;
		}

		public virtual string Help()
		{
			return mName;
		}

		public abstract void Execute(string[] args);
	}

	static List<Command> mCommands = new List<Command>();

	public static void AddCommand(Command inCommand)
	{
		mCommands.RemoveAll(c => c.mName == inCommand.mName);
		mCommands.Add(inCommand);
	}

	public static void WriteLine(string inLine)
	{
		UtDebug.Log(inLine);
	}

	public override void Update()
	{
		base.Update();
		if (Input.GetKeyUp(KeyCode.Tab))
			SetVisibility(!_Visible);
		UiItem lLine = FindItem("TxtCommand");
		if (_Visible && lLine != null && Input.GetKeyUp(KeyCode.Return))
		{
			Execute(lLine.GetText());
			lLine.SetText("");
		}
	}

	public static void Execute(string inLine)
	{
		Command lFound = null;
		foreach (Command c in mCommands)
			if ((inLine == c.mName || inLine.StartsWith(c.mName + " ")) && (lFound == null || c.mName.Length > lFound.mName.Length))
				lFound = c;
		if (lFound == null)
		{
			WriteLine("Unknown command: " + inLine);
			return;
		}
		lFound.Execute(inLine.Substring(lFound.mName.Length).Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries));
	}
}
