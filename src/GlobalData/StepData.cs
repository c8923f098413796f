/*
 * Stores the current main menu step; StepClear resets it to NONE and leaves inMainMenuStep
 * untouched.
 */
namespace GlobalData
{

	public class StepData {

		public MAINMENU_STEP mainMenuStep;

		public IN_MAINMENU_STEP inMainMenuStep;

		public void SaveMainMenuStep(MAINMENU_STEP step) {
			mainMenuStep = step;
		}

		public void StepClear() {
			mainMenuStep = MAINMENU_STEP.NONE;
		}
	}

}
