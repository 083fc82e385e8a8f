/*
 * Registers a console command named "Tutorial Reset" when this component starts; running it prints
 * a notice and resets tutorial play status through ProductData.
 */
using UnityEngine;

public class TutorialConsole : MonoBehaviour
{
        void Start()
        {
       		UiConsole.AddCommand(new ResetTutorials());
        }   
        
        private class ResetTutorials : UiConsole.Command
		{
			public ResetTutorials() : base("Tutorial Reset") { }
			public override string Help() { return "Tutorial Reset"; }
			
			/// <summary>
			/// Any arguments are ignored, and the notice is written before the reset runs.
			/// </summary>
			public override void Execute(string[] args)
			{
				UiConsole.WriteLine("--- Tutorial play status reset.");
                ProductData.ResetTutorial();
			}
		}
}
