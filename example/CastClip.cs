/*
 * The start's part of the cast clip, which Unity's animation would play: when a unit's animator
 * starts the cast animation (AnimationToStart 2), the clip keys SubAnimManager.Loaded at its end,
 * after CastTime, unless the cast is cancelled first.
 */
using UnityEngine;

public class CastClip : MonoBehaviour
{
	public const float CastTime = 0.5f;
	private float endsAt = -1;

	void LateUpdate()
	{
		Animator anim = GetComponent<Animator>();
		if (anim.IsSet("Cancel")) { anim.ResetTrigger("Cancel"); endsAt = -1; }
		if (anim.IsSet("StartAnimation"))
		{
			anim.ResetTrigger("StartAnimation");
			endsAt = anim.GetInteger("AnimationToStart") == 2 ? Time.time + CastTime : -1;
		}
		if (endsAt >= 0 && Time.time >= endsAt - 1e-4f)
		{
			endsAt = -1;
			GetComponent<SubAnimManager>().Loaded = true;
		}
	}
}
