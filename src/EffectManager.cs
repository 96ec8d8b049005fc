using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class EffectManager {
	
	private static ParticleSystem currentEffect;

	private static GameObject currentEffectGO = null;

	/// <summary>
	/// Plays the effect.
	/// </summary>
	/// <returns>The time that the effect last.</returns>
	/// <param name="effectPrefab">Effect prefab.</param>
	/// <param name="target">Target.</param>
	public static float PlayEffect(GameObject effectPrefab, GameObject target, float time = 0.0f, bool loop = false) {

		// Instatiate based on the prefab of the effect passed for parameter
		currentEffectGO = (GameObject) Object.Instantiate(effectPrefab);
		currentEffectGO.name = effectPrefab.name;

		// Setting the effect to be child of the target
		currentEffectGO.transform.parent = target.transform;

		// checking the customized position of the effect based on the object
		currentEffectGO.transform.localPosition = effectPrefab.transform.position;

		// checking if the rotation was customized in prefab
		currentEffectGO.transform.localRotation = effectPrefab.transform.localRotation;

		// getting the effect component
		return SetAndPlay(currentEffectGO, time, loop);
	}

	/// <summary>
	/// Plays the unparented effect.
	/// </summary>
	/// <returns>The unparented effect.</returns>
	/// <param name="effectPrefab">Effect prefab.</param>
	/// <param name="target">Target.</param>
	public static float PlayUnparentedEffect(GameObject effectPrefab, GameObject target) {
		// Instantiate
		currentEffectGO = (GameObject)Object.Instantiate(effectPrefab, target.transform.position, target.transform.rotation);
		currentEffectGO.transform.position += effectPrefab.transform.position;
		currentEffectGO.name = effectPrefab.name;

		// getting the effect component
		return SetAndPlay(currentEffectGO);
	}

	/// <summary>
	/// Plays the unparented effect.
	/// </summary>
	/// <returns>The unparented effect.</returns>
	/// <param name="effectPrefab">Effect prefab.</param>
	/// <param name="pos">Position of the particle system.</param>
	public static float PlayUnparentedEffect(GameObject effectPrefab, Vector3 pos) {
		// Instantiate
		currentEffectGO = (GameObject)Object.Instantiate(effectPrefab, pos, effectPrefab.transform.rotation);
		currentEffectGO.transform.position += effectPrefab.transform.position;
		currentEffectGO.name = effectPrefab.name;

		// getting the effect component
		return SetAndPlay(currentEffectGO);
	}

	/// <summary>
	/// Schedules the destruction of the effect instance unless it loops,
	/// and returns the duration of its particle system.
	/// </summary>
	/// <param name="currentEffectGO">Effect instance.</param>
	/// <param name="time">Time before destruction, or zero for the effect duration.</param>
	/// <param name="loop">Whether the effect loops.</param>
	private static float SetAndPlay(GameObject currentEffectGO, float time = 0.0f, bool loop = false) {

		// getting the reference to the object
		currentEffect = currentEffectGO.GetComponent<ParticleSystem>();
		if (currentEffect != null) {
			// getting the info if is a looped effect or not
			if (loop == false) {
				// checking if it has an specific time to destroy
				if (time != 0) {
					Object.Destroy(currentEffectGO, time);
				}
				// destroying the instance based on its duration
				else {
					Object.Destroy(currentEffectGO, currentEffect.duration );
				}
			}
			return currentEffect.duration;
		}
		return 0.0f;
	}

	private static float SetAndPlay(GameObject currentEffectGO, GameObject parentGO) {
		
		// getting the  animation component
		currentEffect = currentEffectGO.GetComponent<ParticleSystem>();
		if (currentEffect != null) {
			
			// destroying the instance based on its duration
			Object.Destroy(currentEffectGO, currentEffect.duration);

			//destroying the parent GO
			Object.Destroy(parentGO, currentEffect.duration);

			return currentEffect.duration;
		}
		return 0.0f;
	}

	/// <summary>
	/// Determines if an effect is playing the specified prefab target.
	/// </summary>
	/// <returns><c>true</c> if in effect playing prefab target; otherwise, <c>false</c>.</returns>
	/// <param name="prefab">Prefab.</param>
	/// <param name="target">Target.</param>
	public static bool IsEffectPlaying(GameObject prefab, GameObject target) {
		// Checks every children inside the target gameobject
		Stack<Transform> stack = new Stack<Transform>();
		stack.Push(target.transform);
		while (stack.Count != 0) {
			Transform top = stack.Pop();
			// If the prefab name is the same as the activated effect, return true
			if (prefab.name == top.gameObject.name) {
				return true;
			}
			foreach (Transform children in top) {
				stack.Push(children);
			}
		}
		return false;
	}
}
