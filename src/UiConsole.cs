using System.Collections.Generic;

/// <summary>
/// The debug console: commands registered by name (AddCommand); WriteLine logs a line of its output.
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
}
