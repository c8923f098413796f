/*
 * Plays named effects built from HFEffectSystem definitions and pools the spawned particle and
 * tk2d sprite objects for reuse. Init indexes the definitions by name. PlayEffect then takes an
 * idle Effect from the sleep pool, or makes a new one, and either builds it at once or queues it
 * for LateUpdate, where CreateEffectObj clones, places and starts its objects. StopEffect and
 * GetAutoReleaseEffect return Effects to the sleep pool, and PrepareParticleEffect fills that pool
 * ahead of time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HFEffectManager : MonoBehaviour
{
	public List<HFEffectSystem> hfEffectSystems;

	/// <summary>
	/// Maps effectName to its definition and is filled by Init; when two entries share a name, the
	/// later list entry wins.
	/// </summary>
	private Dictionary<string, HFEffectSystem>
		dicHfEffect = new Dictionary<string, HFEffectSystem>();

	private Queue<Effect> playEffectQue = new Queue<Effect>();

	/// <summary>
	/// Effects started with autoRelease wait here, oldest first, keyed by the hash of the spawned
	/// object's name until GetAutoReleaseEffect moves them to the sleep pool.
	/// </summary>
	private Dictionary<int, Queue<Effect>> autoReleaseEffectDic
		= new Dictionary<int, Queue<Effect>>();

	/// <summary>
	/// Idle Effects keyed by the hash of effectName; a reused Effect keeps the particle or sprite
	/// object it already created.
	/// </summary>
	private Dictionary<int, Queue<Effect>> sleepEffectDic
		= new Dictionary<int, Queue<Effect>>();

	private float startPlayTime = 0;
	private float currentPlayTime = 0;
	private float delayTime = 20000;
	private Effect currentEffect = null;

	public static HFEffectManager Instance { get; private set; }

	private void Awake()
	{
		// The first instance becomes the singleton; a later one destroys only this component and
		// leaves its GameObject in place.
		if (Instance == null)
			Instance = this;
		else
			Destroy(this);
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// Must run before PlayEffect or PrepareParticleEffect, because both look definitions up in
	/// dicHfEffect. It also forgets queued and pooled Effects without touching their objects.
	/// </summary>
	public void Init()
	{
		if (hfEffectSystems == null)
			return;

		for (int i = 0, max = hfEffectSystems.Count; i < max; i++)
		{
			if (hfEffectSystems[i] == null) continue;

			dicHfEffect[hfEffectSystems[i].effectName] = hfEffectSystems[i];
		}

		playEffectQue.Clear();
		autoReleaseEffectDic.Clear();
		sleepEffectDic.Clear();
		startPlayTime = 0;
		currentPlayTime = 0;
		currentEffect = null;
	}

	/// <summary>
	/// Coroutine that pre-creates stopped, inactive copies of each non-null particle entry, count
	/// times, and pools them, waiting a frame after each. For example, count 3 with two entries
	/// pools six Effects over nine yields. An unregistered name throws from the dictionary indexer.
	/// </summary>
	public IEnumerator PrepareParticleEffect(string name, int count)
	{
		if (hfEffectSystems == null)
			yield break;

		if (count <= 0)
			yield break;

		Effect effect = new Effect();
		effect.result = dicHfEffect[name];

		int arrayCount = effect.result.hfParticleSystems.Count;

		for (int i = 0; i < count; i++)
		{
			for (int j = 0; j < arrayCount; j++)
			{
				if (effect.result.hfParticleSystems[j] == null) continue;

				effect = new Effect();
				effect.result = dicHfEffect[name];
				effect.particle = effect.result.hfParticleSystems[j].Create(j);
				effect.particle.particleSystem.Stop();
				effect.particle.particleSystem.Clear();
				effect.particle.SetActive(false);
				SetSleepEffect(effect);
				yield return 0;
			}
			yield return 0;
		}
	}

	public Effect PlayEffect(string name
		, bool autoRelease
		, Transform inParent
		, Vector3 pos
		, Vector3 rotate
		, Vector3 scale
		, bool createImmediately = false)
	{
		if (hfEffectSystems == null)
		{
			return null;
		}
		if (!dicHfEffect.ContainsKey(name))
		{
			Debug.Log("PlayEffect() : " + name + " is not found~~!!");
			return null;
		}

		// A pooled Effect for this name is reused when one exists; otherwise a blank one gets its
		// objects built in CreateEffectObj.
		Effect effect = GetSleepEffect(name);
		if (effect == null)
		{
			effect = new Effect();
			effect.result = dicHfEffect[name];
			effect.particle = null;
			effect.sprite = null;
		}

		effect.autoRelease = autoRelease;
		effect.inParent = inParent;
		effect.pos = pos;
		effect.rotate = rotate;
		effect.scale = scale;

		// Without createImmediately, the Effect waits in playEffectQue until the next LateUpdate,
		// but the returned handle can already be passed to StopEffect.
		if (createImmediately)
		{
			CreateEffectObj(effect);
		}
		else
		{
			playEffectQue.Enqueue(effect);
		}

		return effect;
	}

	/// <summary>
	/// Detaching from the parent keeps the pooled object alive if that parent is later destroyed;
	/// the Effect then joins the sleep pool for reuse by name.
	/// </summary>
	public void StopEffect(Effect effect)
	{
		if (effect == null)
			return;

		if (effect.particle != null)
		{
			effect.particle.transform.parent = null;
			effect.particle.particleSystem.Stop();
			effect.particle.SetActive(false);
		}

		if (effect.sprite != null)
		{
			effect.sprite.transform.parent = null;
			effect.sprite.Stop();
			effect.sprite.gameObject.SetActive(false);
		}

		SetSleepEffect(effect);
	}

	private void CreateEffectObj(Effect effect)
	{
		if (effect == null)
		{
			Debug.Log("CreateEffectObj() = effect is null");
			return;
		}

		// Only the first entry with a usable template creates effect.particle; later entries find
		// it set and just re-place and replay that same object, and sprites follow the same rule.
		int arrayCount = effect.result.hfParticleSystems.Count;

		for (int i = 0; i < arrayCount; i++)
		{
			if (effect.result.hfParticleSystems[i] == null) continue;
			if (effect.result.hfParticleSystems[i].particleSystem == null) continue;

			if (effect.particle == null)
			{
				effect.particle =
					effect.result.hfParticleSystems[i].Create(i);
			}

			if (effect.particle != null)
			{
				effect.particle.transform.parent = effect.inParent;
				effect.particle.transform.position = effect.pos;

				// With a parent, the object snaps to the parent's origin and pos is ignored.
				if (effect.particle.transform.parent != null)
				{
					effect.particle.transform.localPosition = Vector3.zero;
				}
				// Resetting to identity before Rotate makes rotate act as absolute Euler angles
				// instead of adding to a reused object's old rotation.
				effect.particle.transform.rotation = Quaternion.identity;
				effect.particle.transform.Rotate(effect.rotate);
				effect.particle.transform.localScale = effect.scale;
				effect.particle.SetActive(true);
				effect.particle.particleSystem.Play();
			}
		}

		arrayCount = effect.result.hfSpriteSystems.Count;

		for (int i = 0; i < arrayCount; i++)
		{
			if (effect.result.hfSpriteSystems[i] == null) continue;

			if (effect.sprite == null)
			{
				effect.sprite =
					effect.result.hfSpriteSystems[i].Create(i);
			}
			effect.sprite.transform.parent = effect.inParent;
			effect.sprite.transform.position = effect.pos;
			if (effect.sprite.transform.parent != null)
			{
				effect.sprite.transform.localPosition = Vector3.zero;
			}
			effect.sprite.transform.rotation = Quaternion.identity;
			effect.sprite.transform.Rotate(effect.rotate);
			effect.sprite.transform.localScale = effect.scale;
			effect.sprite.gameObject.SetActive(true);
			effect.sprite.Play();
		}

		if (effect.autoRelease)
		{
			if (effect.particle != null)
			{
				SetAutoReleaseEffect(effect.particle.name, effect);
			}
			else if (effect.sprite != null)
			{
				SetAutoReleaseEffect(effect.sprite.name, effect);
			}
		}
	}

	private void SetAutoReleaseEffect(string name, Effect effect)
	{
		int key = name.GetHashCode();

		if (autoReleaseEffectDic == null)
		{
			autoReleaseEffectDic = new Dictionary<int, Queue<Effect>>();
		}

		if (!autoReleaseEffectDic.ContainsKey(key))
		{
			autoReleaseEffectDic.Add(key, new Queue<Effect>());
		}

		//	리스트에 대고~
		autoReleaseEffectDic[key].Enqueue(effect);
	}

	/// <summary>
	/// Moves the oldest auto-release Effect registered under this object name into the sleep pool;
	/// a missing or empty queue is ignored.
	/// </summary>
	public void GetAutoReleaseEffect(string name)
	{
		if (autoReleaseEffectDic == null)
			return;

		int key = name.GetHashCode();

		if (!autoReleaseEffectDic.ContainsKey(key))
			return;

		if (autoReleaseEffectDic[key] == null)
			return;

		if (autoReleaseEffectDic[key].Count <= 0)
			return;

		SetSleepEffect(autoReleaseEffectDic[key].Dequeue());
	}

	public void SetSleepEffect(Effect effect)
	{
		int key = effect.result.effectName.GetHashCode();

		if (sleepEffectDic == null)
		{
			sleepEffectDic = new Dictionary<int, Queue<Effect>>();
		}

		if (!sleepEffectDic.ContainsKey(key))
		{
			sleepEffectDic.Add(key, new Queue<Effect>());
		}

		//	리스트에 대고~
		sleepEffectDic[key].Enqueue(effect);
	}

	private Effect GetSleepEffect(string name)
	{
		if (sleepEffectDic == null)
			return null;

		int key = name.GetHashCode();

		if (!sleepEffectDic.ContainsKey(key))
			return null;

		if (sleepEffectDic[key] == null)
			return null;

		if (sleepEffectDic[key].Count <= 0)
			return null;

		return sleepEffectDic[key].Dequeue();
	}

	/// <summary>
	/// Sets the queue and both dictionaries to null without destroying any effect GameObjects.
	/// Afterwards LateUpdate returns at once, and SetAutoReleaseEffect and SetSleepEffect rebuild
	/// their dictionaries lazily.
	/// </summary>
	public void ReleaseAll()
	{
		if (playEffectQue != null)
		{
			playEffectQue.Clear();
			playEffectQue = null;
		}

		if (autoReleaseEffectDic != null)
		{
			Dictionary<int, Queue<Effect>>.ValueCollection valueCollection =
				autoReleaseEffectDic.Values;
			foreach (Queue<Effect> autoReleaseEffectList in valueCollection)
			{
				autoReleaseEffectList.Clear();
			}
			autoReleaseEffectDic.Clear();
			autoReleaseEffectDic = null;
		}

		if (sleepEffectDic != null)
		{
			Dictionary<int, Queue<Effect>>.ValueCollection valueCollection =
				sleepEffectDic.Values;
			foreach (Queue<Effect> sleepEffectList in valueCollection)
			{
				sleepEffectList.Clear();
			}
			sleepEffectDic.Clear();
			sleepEffectDic = null;
		}
	}

	void LateUpdate()
	{
		if (playEffectQue == null)
			return;

		if (playEffectQue.Count <= 0)
			return;

		// Both readings come from Time.smoothDeltaTime within the same frame, so their difference
		// stays zero and the loop runs until the queue is empty.
		startPlayTime = Time.smoothDeltaTime;

		while (true)
		{
			if (playEffectQue.Count <= 0)
				break;

			currentPlayTime = Time.smoothDeltaTime;
			if (currentPlayTime - startPlayTime > delayTime)
				break;

			currentEffect = playEffectQue.Dequeue();
			if (currentEffect != null)
			{
				CreateEffectObj(currentEffect);
			}
		}
	}
}
