/*
 * Moves a dropped item on each late update along one of two routes chosen by dropType. CURVE plays
 * a stored path as offsets from the item's start position. SWIMMING drifts in a machine-rotated
 * direction whose downward speed depends on a start height. BeginState resolves the item, its
 * mover, the speed and the route data, and DoLateUpdate then advances the route unless the game
 * timer is paused. Only SWIMMING ever marks the action finished.
 */
using UnityEngine;

using System;
using FSM;
 
public class DropAction : CustomAction
{
    public HashCodePair unitKey;

    StateMachine machine;
    Item itemUnit;
    MovableObject mover;

    float currentTime;

    public Vector3 startPosition = Vector3.zero;

    public enum DropType
    {
        CURVE = 0,
        SWIMMING = 1,
    }
    public DropType dropType;
    public HashCodePair startPosKey;	
    public HashCodePair moveSpeedKey;
    public float moveSpeed;

    #region CURVE DROP
    Path path;
    Vector3[] pathPoint;
    float pathLength;
    float currentDistance;
    float distanceT;
    int prevT;

    private Vector3 curPos = Vector3.zero;
    private Vector3 startPos = Vector3.zero;
    #endregion

    #region SWIMMING DROP
    public Vector3 moveDirection = Vector3.zero;
    public float limitX;
    public float limitY;
    public float limitZ;
    private Vector3 machineDirection;

    float maxSpeedY = -1.5f;
    float minSpeedY = -0.2f;
    #endregion

    int course;
    string[] pathNameR = { "DropR1", "DropR2", "DropR3" };
    string[] pathNameL = { "DropL1", "DropL2", "DropL3" };

    int nameRandom = 0;

    public override void BeginState()
    {
        base.BeginState();
        prevT = -1;

        machine = parentState.parentGroup.parentMachine;

        // When the key is 0, itemUnit keeps the value stored by an earlier BeginState.
        if (unitKey.hashKey != 0)
        {
            itemUnit = machine.GetMonoValue(unitKey.hashKey) as Item;
        }

        if (itemUnit == null)
        {
            return;
        }

        mover = itemUnit.mover;

        if (mover == null)
        {
            return;
        }

        if (UnitControlManager.Instance.MainCharacter == null)
		{
            return;
		}

        if (mover.gameObject.activeInHierarchy == false)
        {
            mover.gameObject.SetActive(true);
        }

        if (moveSpeedKey.hashKey != 0)
        {
            moveSpeed = machine.GetFloatValue(moveSpeedKey.hashKey);
        }
        // A missing or non-positive speed falls back to 1.5.
        if (moveSpeed <= 0f)
        {
            moveSpeed = 1.5f;
        }

        // startPosition is the main character's position unless startPosKey supplies a Vector3;
        // only SWIMMING uses it, to set the fall speed.
        startPosition = UnitControlManager.Instance.MainCharacter.transform.position;
        if (startPosKey.hashKey != 0)
        {
            startPosition = (Vector3)(machine.GetObjectValue(startPosKey.hashKey));
        }
        currentTime = 0f;
        switch (dropType)
        {
            case DropType.CURVE:
                {

                    startPos = mover.transform.position;
                    course = UnityEngine.Random.Range(0, 3);
                    string pathName;
                    // Items left of x 100 take a right-hand path and items right of x 380 a
                    // left-hand one. In between, Random.Range(1, 3) returns 1 or 2, which picks
                    // either side evenly. course then picks one of the three paths in that set.
                    if (startPos.x < 100f)
                    {
                        pathName = pathNameR[course];                           
                    }
                    else if (startPos.x > 380f)
                    {
                        pathName = pathNameL[course];
                    }
                    else
                    {
                        nameRandom = UnityEngine.Random.Range(1, 3);

                        if (nameRandom == 1)
                        {
                            pathName = pathNameR[course];
                        }
                        else
                        {
                            pathName = pathNameL[course];
                        }                            
                        
                    }

                    path = GetObjectValue(EnemyType.MACHINE, pathName.GetHashCode()) as Path;
                    pathPoint = path.transPos;
                    pathLength = path.pathLength;
                    currentDistance = 0f;

                    SetFinish(false);
                }
                break;
            case DropType.SWIMMING:
                {
                    machineDirection = machine.transform.rotation * moveDirection;
                    
                    maxSpeedY = -1.5f;
                    minSpeedY = -0.2f;
                    SetDropSpeed();
                }
                break;
        }

        SetFinish(false);
    }

    private void CurveDrop()
    {
        // Distance grows by moveSpeed times smoothed delta time. Past the path length, percent is
        // held at 0.9999, so the item keeps its final point and the CURVE route never finishes on
        // its own.
        distanceT = moveSpeed * GameTimer.smoothDeltaTime;
        currentDistance += distanceT;

        float percent = currentDistance / pathLength;

        if (percent > 1f)
        {
            percent = 0.9999f;
        }

        int idx = Util.GetPathIndex(pathPoint.Length, percent);
        // The item is repositioned only when the path index differs from the one used last frame.
        if (idx == prevT)
        {
            return;
        }
        prevT = idx;
        curPos = Vector3.zero;
        curPos = pathPoint[idx];
        // Path points are offsets from the item's position at BeginState; for example, point (10,
        // -50, 0) with start (200, 600, 0) gives (210, 550, 0).
        curPos += startPos;
        mover.SetTranslatePos(curPos);
    }

    private void SetDropSpeed()
    {
        // Fall speed scales with start height: y / 800 times -1.5, rounded to two decimals, then
        // clamped to [-1.5, -0.2]. For example, y 400 gives -0.75; y 100 gives -0.1875, which
        // rounds to -0.19 and is clamped to -0.2; y 1200 gives -2.25, which is clamped to -1.5.
        float speedY = Mathf.Round(startPosition.y / 800f * maxSpeedY * 100.0f) / 100.0f;

        machineDirection.y = speedY;

        if (machineDirection.y < maxSpeedY)
        {
            machineDirection.y = maxSpeedY;
        }
        if (machineDirection.y > minSpeedY)
        {
            machineDirection.y = minSpeedY;
        }
        
    }

    private void SwimmingDrop()
    {
        Vector3 position = mover.transform.position;
        Vector3 moveMent = machineDirection * GameTimer.smoothDeltaTime * moveSpeed;

        // Only the x axis ends the drift. Once the item is past limitX in its direction of travel,
        // the action finishes without moving further.
        if (machineDirection.x < 0f && position.x < limitX)
        {
            SetFinish(true);
            return;
        }

        if (machineDirection.x > 0f && position.x > limitX)
        {
            SetFinish(true);
            return;
        }
        
        mover.MovePosition(moveMent);
    }
    
    public override void DoLateUpdate()
    {
        // Paused frames skip both the base update and the movement.
        if (GameTimer.Pause) { return; }

        base.DoLateUpdate();

        switch (dropType)
        {
            case DropType.CURVE:
                {
                    CurveDrop();
                }
                break;
            case DropType.SWIMMING:
                {
                    SwimmingDrop();
                }
                break;
        }
    }

    public override void EndState()
    {
        base.EndState();
        currentTime = 0f;
        path = null;
    }
}
