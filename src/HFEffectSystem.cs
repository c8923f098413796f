/*
 * Data types that describe a named effect as lists of particle-system and tk2d sprite-animator
 * templates, plus the Effect record HFEffectManager uses for one played instance. Each subsystem's
 * Create clones its template at the template's position with identity rotation and copies the
 * template's name onto the clone, dropping Unity's clone suffix, because the manager keys
 * auto-release queues by that name. Create also records the index it was called with.
 */
using System.Collections.Generic;
using UnityEngine;

#region Tk2dAnimation subsystem
[System.Serializable]
public class HFSpriteSystem
{
	public tk2dSpriteAnimator spriteAnimator;
	private int myIndex = -1;

	public tk2dSpriteAnimator Create(int iIndex)
	{
		myIndex = iIndex;

		// A null template returns null, but only after myIndex has been updated.
		if (spriteAnimator == null)
			return null;

		GameObject spriteObj =
			Object.Instantiate(spriteAnimator.gameObject
				, spriteAnimator.transform.position
				, Quaternion.identity) as GameObject;

		spriteObj.name = spriteAnimator.gameObject.name;
		return spriteObj.GetComponent<tk2dSpriteAnimator>();
	}

	public int GetIndex()
	{
		return myIndex;
	}
}
#endregion

#region Particle subsystem
[System.Serializable]
public class HFParticleSystem
{
	public ParticleSystem particleSystem;
	private int myIndex = -1;

	public void OnStop()
	{
		//	빈 함수~
	}

	public GameObject Create(int iIndex)
	{
		myIndex = iIndex;

		if (particleSystem == null)
			return null;

		GameObject particleObj =
			Object.Instantiate(particleSystem.gameObject
				, particleSystem.transform.position
				, Quaternion.identity) as GameObject;

		particleObj.name = particleSystem.gameObject.name;
		return particleObj;
	}

	public int GetIndex()
	{
		return myIndex;
	}
}
#endregion

#region effectSystem
[System.Serializable]
public class HFEffectSystem
{
	public string effectName;
	public List<HFParticleSystem> hfParticleSystems;
	public List<HFSpriteSystem> hfSpriteSystems;
}
#endregion

public class Effect
{
	public HFEffectSystem result;
	public GameObject particle;
	public tk2dSpriteAnimator sprite;
	public bool autoRelease;
	public Transform inParent;
	public Vector3 pos;
	public Vector3 rotate;
	public Vector3 scale;
}
