/*
 * Adds up movement requests during the frame and applies them once in LateUpdate, through the
 * CharacterController when one is present, otherwise by shifting localPosition.
 */
using UnityEngine;

public class MovableObject : MonoBehaviour
{
	CharacterController controller;
	NavMeshAgent navAgent;
	Vector3 translatePos = Vector3.zero;

	void Awake()
	{
		controller = GetComponent<CharacterController>();
	}

	public void SetTranslatePos( Vector3 pos)
	{
		// Moves at once, bypassing both the accumulator and the controller.
		transform.localPosition = pos;
	}

	public void SetMovePosition( Vector3 pos)
	{
		translatePos = pos;
	}
	
	public void MovePosition( Vector3 pos)
	{
		translatePos += pos;
	}
	
	void LateUpdate()
	{
		if( translatePos == Vector3.zero)
		{
			return;
		}
		
		if( controller != null)
		{
			controller.Move( translatePos);
		}
		else
		{
			transform.localPosition += translatePos;
		}
		
		translatePos = Vector3.zero;
	}
}
