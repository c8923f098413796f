/*
 * Runs a looping horizontal carousel. Create builds one slide entry with the child objects,
 * parent, speed and a table of wrap positions. Init builds the pilot entry from the pilot
 * manager's info objects, and SelectObject picks the active entry by mode. SetSlide jumps the
 * parent straight to a target x, while SetSlideDir only records a direction and a target for
 * SlideMoveUpdate, which is called each frame to ease the parent toward it. While moving, children
 * that pass the first or last wrap position are shifted by the last value, so the list appears
 * endless. Per-mode state lives in two-slot arrays indexed by the selected mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlideMove : MonoBehaviour
{
	[System.Serializable]
	public class BaseSlideMove
	{
		public GameObject[] obj;
		public GameObject parentObj;
		public float objSpeed;

		public int[] valuePos;
	}

	public int pilotLength;
	public int partsLength;
	public int pilotSpeed;
	public int partsSpeed;

	public enum SELECTMODE
	{
		PILOT,
		PARTS,
        TOTAL
	};

	public List<BaseSlideMove> obj;
	BaseSlideMove baseObj;

	/// <summary>
	/// Index into the two-slot arrays below. PILOT uses slot 0 and PARTS slot 1.
	/// </summary>
	int selectIndex;

	Vector3[] vecObjLocalPos = new Vector3[2];
	Vector3[] vecObjReachPos = new Vector3[2];

	bool[] pilotLMove = new bool[2];
	bool[] pilotRMove = new bool[2];

	/// <summary>
	/// Requires MainMenuScene and its pilot manager to exist, with at least as many info entries as
	/// character table rows.
	/// </summary>
	public void Init(SELECTMODE select)
	{
		if (this.obj == null)
		{
			this.obj = new List<BaseSlideMove>();
		}

		int pilots = DataManager.Instance.dataTable.st_character.Count;
		PilotManager pilotManager = MainMenuScene.Instance.pilotManager;
		 
		GameObject[] pilotObj = new GameObject[pilots];

		for (int i = 0; i < pilots; i++)
		{
			pilotObj[i] = pilotManager.InfoDataList[i].infoData.gameObject;
		}

        Create(pilots, pilotManager.gameObject, this.pilotLength, pilotSpeed, pilotObj);

        SelectObject(select);
	}

    /// <summary>
    /// Wrap positions have count-1 slots. For example, with count 5 and length 100: slot 0 = -100,
    /// slot 1 = 250, slot 2 = 250 + 150 = 400, and the last slot = 5 * 100 = 500. The last value is
    /// also the distance a child is shifted when it wraps.
    /// </summary>
    public void Create(int count, GameObject parentObj, int length, int speed, params GameObject[] args)
	{
		int pilots = count;
		BaseSlideMove obj = new BaseSlideMove();
		obj.obj = new GameObject[pilots];

		try
		{
			// With count 0 the array size is -1, which throws. The exception is logged and
			// rethrown, so the entry is never added.
			obj.valuePos = new int[pilots - 1];
		}
		catch
		{
			// DB error.
			Debug.Log("Character DataTable None");
			throw;
		}
		obj.parentObj = parentObj;
		obj.objSpeed = speed;
		
		for (int i = 0; i < pilots; i++)
		{
			obj.obj[i] = args[i];
			
			if (i < obj.valuePos.Length)
			{
				// The first-slot test comes before the last-slot test. With count 2, the single
				// slot therefore gets -length.
				if (i == 0)
				{
                    obj.valuePos[i] = -length;
				}
				else if (i == obj.valuePos.Length - 1)
				{
					obj.valuePos[i] = pilots * length;
				}
				else
				{
					if (i > 1)
					{
						obj.valuePos[i] = obj.valuePos[i - 1] + length + (int)(length * 0.5f);
					}
					else
					{
						obj.valuePos[i] = length * 2 + (int)(length * 0.5f);
					}
				}
			}
		}
		
		this.obj.Add(obj);
	}

	/// <summary>
	/// Only PILOT and PARTS assign baseObj. Any other value keeps the previous entry while still
	/// changing selectIndex.
	/// </summary>
	public void SelectObject(SELECTMODE select)
	{
		selectIndex = (int)select;

		switch (select)
		{
			case SELECTMODE.PILOT:
                baseObj = obj[0];
				break;
            case SELECTMODE.PARTS:
                baseObj = obj[1];
                break;
		}		
	}

	/// <summary>
	/// Moves the parent instantly to reachPos and wraps any child left of the first wrap position.
	/// Unlike the per-frame path, it only checks the left side.
	/// </summary>
	public void SetSlide(float reachPos)
	{
		vecObjReachPos[selectIndex].x = reachPos;
		vecObjLocalPos[selectIndex] = baseObj.parentObj.transform.localPosition;
		
		Vector3 vecReach = new Vector3(vecObjReachPos[selectIndex].x, vecObjLocalPos[selectIndex].y, vecObjLocalPos[selectIndex].z);
		baseObj.parentObj.transform.localPosition = vecReach;

		for(int i = 0 ; i < baseObj.obj.Length ; ++i)
		{
            Vector3 vecPilot = baseObj.obj[i].transform.position;
			// Children are compared by world x against wrap values, so the wrap table is in world
			// units.
			int valueIndex = baseObj.valuePos.Length - 1;

			if (vecPilot.x < baseObj.valuePos[0])
			{
				baseObj.obj[i].transform.position = new Vector3(vecPilot.x + baseObj.valuePos[valueIndex], vecPilot.y, vecPilot.z);
			}
		}
	}

	/// <summary>
	/// Only records intent. Movement happens in the following SlideMoveUpdate calls.
	/// </summary>
	public void SetSlideDir(bool right, float reachPos)
	{
		pilotRMove[selectIndex] = right;
		pilotLMove[selectIndex] = !right;
		vecObjReachPos[selectIndex].x = reachPos;
	}
	
	public void SlideMoveUpdate()
	{
		if (baseObj == null)
		{
			return;
		}

		// The position is captured before this frame's move, so the snap tests below use the
		// pre-move x.
		vecObjLocalPos[selectIndex] = baseObj.parentObj.transform.localPosition;
		
		Vector3 vecReach = new Vector3(vecObjReachPos[selectIndex].x, vecObjLocalPos[selectIndex].y, vecObjLocalPos[selectIndex].z);
        		
		if (pilotLMove[selectIndex])
		{
			Vector3 vecNonMove = vecObjLocalPos[selectIndex] - vecReach;		
            // Each frame covers a fraction of the remaining gap, which eases out. For example, a
            // gap of 100 with delta 0.02 and speed 10 moves 20 this frame.
            baseObj.parentObj.transform.localPosition -= vecNonMove * GameTimer.smoothDeltaTime * baseObj.objSpeed;

            // 이동후 위치 초과시 강제 이동 및 scroll 중지
            if (vecObjLocalPos[selectIndex].x < vecObjReachPos[selectIndex].x + 1.0f)
			{
                baseObj.parentObj.transform.localPosition = vecReach;
                pilotLMove[selectIndex] = false;
			}
		}
		else if (pilotRMove[selectIndex])
		{
            Vector3 vecNonMove = vecReach - vecObjLocalPos[selectIndex];
            baseObj.parentObj.transform.localPosition += vecNonMove * GameTimer.smoothDeltaTime * baseObj.objSpeed;

            // 이동후 위치 초과시 강제 이동 및 scroll 중지
            if (vecObjLocalPos[selectIndex].x > vecObjReachPos[selectIndex].x - 1.0f)
			{
                baseObj.parentObj.transform.localPosition = vecReach;
                pilotRMove[selectIndex] = false;
			}
		}

		// Children wrap only while a move is in progress. Left moves wrap on the first value and
		// right moves on the last.
		if (pilotLMove[selectIndex] || pilotRMove[selectIndex])
		{
			for (int i = 0; i < baseObj.obj.Length; i++)
			{
                Vector3 vecPilot = baseObj.obj[i].transform.position;
				int valueIndex = baseObj.valuePos.Length - 1;

                // 스크롤 바의 끝에 도달했을 때 이동 시킨다. 첫 Position과 마지막 Position을 비교한다.
                // 왼쪽에서 오른쪽으로 특정 지점을 지났을 때 리스트 왼쪽 끝으로 이동
				if (baseObj.obj[i].transform.position.x < baseObj.valuePos[0] && pilotLMove[selectIndex])
				{
					baseObj.obj[i].transform.position = new Vector3(vecPilot.x + baseObj.valuePos[valueIndex], vecPilot.y, vecPilot.z);
				}

                // 오른쪽에서 왼쪽으로 특정 지점을 지났을 때 리스트 오른쪽 끝으로 이동
                if (baseObj.obj[i].transform.position.x > baseObj.valuePos[valueIndex] && pilotRMove[selectIndex])
				{
                    baseObj.obj[i].transform.position = new Vector3(vecPilot.x - baseObj.valuePos[valueIndex], vecPilot.y, vecPilot.z);
				}
			}
		}
	}
}
