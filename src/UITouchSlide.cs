/*
 * Turns a held mouse button or touch over a collider into a swipe direction that other code reads
 * through SlideDirection. Each LateUpdate casts a ray from uiCamera. A press that starts over
 * slidBoxCollider or touchBoxCollider records its start point, and once the offset passes
 * dragValue pixels a direction is set and the press ends.
 */
using UnityEngine;

public class UITouchSlide : MonoBehaviour 
{
	public enum Direction
	{
		NONE,
		UP,
		DOWN,
		LEFT,
		RIGHT,
		TOUCH,
	}

	public BoxCollider slidBoxCollider;
    public BoxCollider touchBoxCollider;

    public Camera uiCamera;
    public float dragValue = 2.0f;
    
    private Direction slideDirection;
    private Vector3 startPos;
    private bool press;
		
		
	/// <summary>
	/// Setting a direction also ends any press in progress, so a reader can consume a swipe, and
	/// the next swipe needs a fresh press.
	/// </summary>
	public Direction SlideDirection
	{
		get 
		{
			return slideDirection;
		}
		set
		{
			slideDirection = value;
			press = false;
		}
	}
	
	void LateUpdate()
	{
		MouseProcess();
	}

	private void MouseProcess()
	{
		if(Input.GetMouseButton(0) == true)
		{
			Vector3 mousePosition = Input.mousePosition;
			Ray ray = uiCamera.ScreenPointToRay(mousePosition);
			RaycastHit hitInfo;
			// Hits up to 1000 units on every layer except DUMMY_COLLISION. While the button is
			// held, a ray that misses or hits another collider changes nothing.
			if(Physics.Raycast(ray, out hitInfo, 1000, ~(1<<LayerMask.NameToLayer("DUMMY_COLLISION"))) == true)
			{
				if(hitInfo.collider == slidBoxCollider)
				{
					if(press == false && Input.GetMouseButtonDown(0) == true)
					{
						press = true;
						startPos = mousePosition;
					}
					else if(press == true)
					{
                        
						// Horizontal is tested before vertical, so with dragValue 2 an offset of
						// (-5, 10) gives LEFT. Once press is cleared, the next held frame falls to
						// the NONE branch, so a swipe stays set for one frame.
						mousePosition -= startPos;
						if(mousePosition.x < -dragValue)
						{
							slideDirection = Direction.LEFT;
							press = false;
						}
						else if(mousePosition.x > dragValue)
						{
							slideDirection = Direction.RIGHT;
							press = false;
						}
						else if(mousePosition.y > dragValue)
						{
							slideDirection = Direction.UP;
							press = false;
						}
						else if(mousePosition.y < -dragValue)
						{
							slideDirection = Direction.DOWN;
							press = false;
						}
					}
					else if(press == false)
					{
						slideDirection = Direction.NONE;
					}
				}
                else if(touchBoxCollider!=null && hitInfo.collider == touchBoxCollider)
				{
					if(press == false && Input.GetMouseButtonDown(0) == true)
					{
						press = true;
						startPos = mousePosition;
					}
					else if(press == true)
					{
                        // While the offset stays within dragValue, the touch collider reports
                        // TOUCH on every held frame.
                        slideDirection = Direction.TOUCH;
						mousePosition -= startPos;
						if(mousePosition.x < -dragValue)
						{
							slideDirection = Direction.LEFT;
							press = false;
						}
						else if(mousePosition.x > dragValue)
						{
							slideDirection = Direction.RIGHT;
							press = false;
						}
						else if(mousePosition.y > dragValue)
						{
							slideDirection = Direction.UP;
							press = false;
						}
						else if(mousePosition.y < -dragValue)
						{
							slideDirection = Direction.DOWN;
							press = false;
						}
					}
					else if(press == false)
					{
						slideDirection = Direction.NONE;
					}
				}
			}
		}
        else if(press == false)
        {
            slideDirection = Direction.NONE;
        }
        else
        {
            // When an active press is released, only press is cleared. A pending TOUCH therefore
            // stays set until the next frame resets it to NONE.
            press = false;
        }
	}
    /// <summary>
    /// Needs MainMenuScene.Instance and its slot view to exist.
    /// </summary>
    private void OnCharacterInfoPopup()
    {
        MainMenuScene.Instance.lowerViewManager.slotView.CharacterInfoView();
    }
}
