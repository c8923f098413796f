/*
 * Global pause switch and cached frame time. Setting Pause freezes or restores Time.timeScale and
 * notifies the input, unit control and popup managers when they exist. Update copies Time.time
 * into a static that StateGroup reads for its timers.
 */
using UnityEngine;

public class GameTimer : MonoBehaviour {
    static bool pause;

    public static bool Pause
    {
        get
        {
            return pause;
        }
        set
        {
            pause = value;

            if (value)
            {
                Time.timeScale = 0;

                if (InputManager.Instance != null)
                {
                    // Pausing sets the touch ID to -1 and switches the main character to IDLE with
                    // a zero vector.
                    InputManager.Instance.CurrentTouchID = -1;
                }

                if (UnitControlManager.Instance != null)
                {
                    UnitControlManager.Instance.ChangeMainCharacterMove(eCharacterMoveType.IDLE, Vector3.zero);
                }
            }
            else
            {
                Time.timeScale = 1;
                if (PopupManager.Instance != null)
                {
                    PopupManager.Instance.ShowBlockBox(false, PopupManager.POPUPTYPE.NONE);
                }
            }

            // 스킬 쿨타임 적용 시간 정지
            if (UnitControlManager.Instance != null)
            {
                UnitControlManager.Instance.SetSkillCoolTimePuse(value);
            }
        }
    }

    public static float smoothDeltaTime;
	public static float time = 0;

	void Update () {
		smoothDeltaTime = Time.smoothDeltaTime;
		// Time.time stops advancing at timeScale 0, so this value also stands still while the game
		// is paused.
		time = Time.time;
	}
}
