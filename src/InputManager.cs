/*
 * Turns a single-finger drag into movement of the main character through UnitControlManager. Init
 * registers the static Instance, caches the manager, sets hold to true and precomputes the
 * pixel-to-world scales. Update does nothing until IsHold is set false. Each frame, TouchProcess
 * latches onto the first new touch unless TouchUI is set. It turns that finger's motion since the
 * previous frame into a move value, reports IDLE on a held or lifted finger, then asks the manager
 * to move the background. InputProcess maps arrow or WASD keys and Z to the same manager calls.
 */
using UnityEngine;

/// <summary>
/// 유닛 인풋 처리 매니저
/// </summary>
public class InputManager : MonoBehaviour
{
    /// <summary>
    /// While true, Update returns at once and no touch is read; Init sets it to true.
    /// </summary>
    bool bHold = false;
    public bool IsHold
    {
        get { return bHold; }
        set { bHold = value; }
    }

    /// <summary>
    /// When true, a newly begun touch cannot become the steering finger; a finger already latched
    /// keeps steering.
    /// </summary>
    bool touchUI = false;
    public bool TouchUI
    {
        get { return touchUI; }
        set { touchUI = value; }
    }

    /// <summary>
    /// fingerId of the steering touch, or -1 when no finger is latched.
    /// </summary>
    int currentTouchID = -1;
    public int CurrentTouchID
    {
        get { return currentTouchID; }
        set { currentTouchID = value; }
    }

    /// <summary>
    /// Set in Init and cleared in Release, so Instance is null before Init and after Release.
    /// </summary>
    static InputManager instance = null;
    public static InputManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Shared across frames; each branch overwrites the components it reports.
    /// </summary>
    Vector3 moveValue;

    UnitControlManager unitControlManagerInstance;

    public void Init()
    {
		instance = this;
        bHold = true;
        touchUI = false;
        currentTouchID = -1;

        if (unitControlManagerInstance == null)
        {
            unitControlManagerInstance = UnitControlManager.Instance;
        }

		// Scale from screen pixels to a space 480 units wide: on a 960-pixel-wide screen, dtWidth
		// = 480/960 = 0.5, so a 10-pixel drag moves 5 units.
		dtWidth = ( 1f / Screen.width ) * 480;
		// The height scale divides 480 by the tk2d camera aspect. For 960×640 with aspect 1.5 the
		// height is 320 units, and 320/640 = 0.5, the same as the width scale.
		dtHeight = ( 1f / Screen.height ) * ( 480 / ( tk2dCamera.Instance.camera.aspect ) );
	}
	
	float keyboardMoveSpeed = 10.0f;

    /// <summary>
    /// 인풋 처리.
    /// </summary>
    private void InputProcess()
    {
        if (unitControlManagerInstance == null)
        {
            return;
        }

        moveValue.x = 0;
        moveValue.y = 0;

        // IDLE is reported first each frame, so the character stops when no key is held. Later
        // keys override it, and the up/down calls also carry any x set by left/right.
        unitControlManagerInstance.ChangeMainCharacterMove(eCharacterMoveType.IDLE, moveValue);

        if (Input.GetKey("left") || Input.GetKey(KeyCode.A))
        {
            moveValue.x = -keyboardMoveSpeed;
            unitControlManagerInstance.ChangeMainCharacterMove(eCharacterMoveType.LEFT, moveValue);
        }

        if (Input.GetKey("right") || Input.GetKey(KeyCode.D))
        {
            moveValue.x = keyboardMoveSpeed;
            unitControlManagerInstance.ChangeMainCharacterMove(eCharacterMoveType.RIGHT, moveValue);
        }

        if (Input.GetKey("up") || Input.GetKey(KeyCode.W))
        {
            moveValue.y = keyboardMoveSpeed;
            unitControlManagerInstance.ChangeMainCharacterMove(eCharacterMoveType.UP, moveValue);
        }

        if (Input.GetKey("down") || Input.GetKey(KeyCode.S))
        {
            moveValue.y = -keyboardMoveSpeed;
            unitControlManagerInstance.ChangeMainCharacterMove(eCharacterMoveType.DOWN, moveValue);
        }

        // Z toggles attack once per key press, not continuously while held.
        if (Input.GetKeyDown("z"))
        {
            if (unitControlManagerInstance.MainCharacter.IsAttack)
            {
                unitControlManagerInstance.MainCharacter.SetAttack(false);
            }
            else
            {
                unitControlManagerInstance.MainCharacter.SetAttack(true);
            }
        }

        unitControlManagerInstance.GameBackgroundMove();
    }

	float dtWidth;
	float dtHeight;
	
	Vector3 prevPosition;

    /// <summary>
    /// 터치 사용했을때 처리 한다.
    /// </summary>
	private void TouchProcess()
	{
        if (unitControlManagerInstance == null)
        {
            return;
        }

		Touch[] arrayTouch = Input.touches;
		
		for( int i = 0; i < arrayTouch.Length; ++i )
		{
			// Only a touch that begins while no finger is latched can take over; other fingers are
			// ignored until the latched one ends.
			if( currentTouchID == -1 && arrayTouch[ i ].phase == TouchPhase.Began )
			{
				if( touchUI )
				{
					continue;
				}
                // 사용 가능한 터치 ID 를 찾으면 기억 해둔다
				currentTouchID = arrayTouch[ i ].fingerId;
				
				// Stores the touch-down point so the first Moved delta is measured from there.
				prevPosition = arrayTouch[ i ].position;
			}
            // 사용하던 터치
			else if( currentTouchID == arrayTouch[ i ].fingerId )
			{
				if( arrayTouch[ i ].phase == TouchPhase.Moved )
				{
					Vector2 prev = prevPosition;
					
					// The delta is in pixels since the last processed position, not since
					// touch-down.
					Vector2 delta = arrayTouch[ i ].position - prev;

					moveValue.x = delta.x * dtWidth;
					moveValue.y = delta.y * dtHeight;

					prevPosition = arrayTouch[ i ].position;

					// The move type is chosen from x alone, so a purely vertical drag (x = 0) is
					// reported as LEFT, with y still in moveValue.
					if (moveValue.x > 0)
					{
                        unitControlManagerInstance.ChangeMainCharacterMove(eCharacterMoveType.RIGHT, moveValue);
					}
					else
					{
                        unitControlManagerInstance.ChangeMainCharacterMove(eCharacterMoveType.LEFT, moveValue);
					}
				}
				else if( arrayTouch[ i ].phase == TouchPhase.Ended || arrayTouch[ i ].phase == TouchPhase.Canceled )
				{
					// 터치에서 떼면 ID를 해제 한다.
					currentTouchID = -1;
                    // Ending or cancelling releases the latch so the next new touch can steer.
                    moveValue = Vector3.zero;
                    unitControlManagerInstance.ChangeMainCharacterMove(eCharacterMoveType.IDLE, moveValue);
                    prevPosition = arrayTouch[i].position;
				}
				else if (arrayTouch[i].phase == TouchPhase.Stationary)
				{
                    moveValue = Vector3.zero;
                    unitControlManagerInstance.ChangeMainCharacterMove(eCharacterMoveType.IDLE, moveValue);
				}

				// Scanning stops once the latched finger has been handled.
				break;
			}
		}

        // The background is moved every frame the manager exists, whether or not a touch was
        // handled.
        unitControlManagerInstance.GameBackgroundMove();
	}

    /// <summary>
    /// 인풋 매니저 정리함.
    /// </summary>
    public void Release()
    {
		instance = null;
    }

    /// <summary>
    /// 업데이트.
    /// </summary>
    void Update()
    {
        if (bHold)
        {
            return;
        }

        if (Input.touches.Length > 0) TouchProcess(); else InputProcess();
    }
}
