/*
 * Deactivates its game object once the one-shot effect on it has finished playing. Each enable
 * arms a flag. The next Update takes the longest non-looping duration from the attached particle
 * system and sprite animator and schedules OnStop. OnStop stops and resets both, notifies the
 * effect manager once and hides the object.
 */
using UnityEngine;

public class HFAutoRelease : MonoBehaviour {

	private	ParticleSystem	particleSystem = null;

	private	tk2dSpriteAnimator	spriteSystem = null;

	private	bool			run = false;

	void Awake() {
		this.particleSystem = this.GetComponent<ParticleSystem>();
		this.spriteSystem = this.GetComponent<tk2dSpriteAnimator>();
	}

	void OnEnable() {
		this.run = true;
	}

	void Update() {

		if (this.run) {

			// Stays zero when both components loop or are absent, so OnStop is scheduled with no
			// delay.
			float playTime = 0.0f;

			if (this.particleSystem != null) {

				if (this.particleSystem.loop == false) {

					playTime = this.particleSystem.duration;
				}
			}

			if (this.spriteSystem != null) {

				if (this.spriteSystem.CurrentClip != null) {

					if (this.spriteSystem.CurrentClip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Loop &&
					    this.spriteSystem.CurrentClip.wrapMode != tk2dSpriteAnimationClip.WrapMode.LoopSection &&
					    this.spriteSystem.CurrentClip.wrapMode != tk2dSpriteAnimationClip.WrapMode.RandomLoop) {

						// Clip length in seconds is frame count over frame rate; 24 frames at 12
						// fps gives 2.
						float duration = this.spriteSystem.CurrentClip.frames.Length / this.spriteSystem.CurrentClip.fps;

						if (playTime < duration) {

							playTime = duration;
						}
					}
				}
			}

			this.Invoke("OnStop", playTime);
			this.run = false;
		}
	}

	void OnStop() {

		// Keeps the effect manager from being notified twice when both components are present.
		bool isReset = false;

		if (this.particleSystem != null) {

			this.particleSystem.Stop();
			this.particleSystem.Clear();
			isReset = true;

			HFEffectManager.Instance.GetAutoReleaseEffect(this.name);
		}

		if (this.spriteSystem != null) {

			this.spriteSystem.StopAndResetFrame();

			if (isReset == false) {

				HFEffectManager.Instance.GetAutoReleaseEffect(this.name);
			}
		}

		this.gameObject.SetActive(false);
	}

}
