/*
 * Adds two commands to UiConsole when the component starts: one sets
 * TutorialManager.mIgnoreCompletedCheck from its first argument, and the other calls
 * ProductData.ResetTutorial.
 */
using UnityEngine;

public class TutorialMgrConsole : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		UiConsole.AddCommand(new CompletedCheck());
		UiConsole.AddCommand(new ResetData());
	}
	
	private class CompletedCheck: UiConsole.Command {
		public CompletedCheck() : base("Tutorial Completed Check") {
		}
		
		public override string Help() {
			return "Tutorial Completed Check 1/0";
		}

		public override void Execute(string[] args) {
			// The flag is cleared first, so a missing argument, or any value other than "1" such
			// as "0" or "true", leaves it false.
			TutorialManager.mIgnoreCompletedCheck = false;
			if ((args != null) && (args.Length > 0)) {
				if (args[0] == "1") {
					TutorialManager.mIgnoreCompletedCheck = true;
				}
			}			
			UiConsole.WriteLine("---- Tutorial Completed Check siwtched to " + TutorialManager.mIgnoreCompletedCheck );
		}
	}
	
	private class ResetData: UiConsole.Command {
		public ResetData() : base("Tutorial Completed Reset") {
		}
		
		public override string Help() {
			return "Tutorial Completed Reset";
		}

		public override void Execute(string[] args) {
			ProductData.ResetTutorial();
			UiConsole.WriteLine("---- Tutorial Completion Data reseted " );
		}
	}		
}
