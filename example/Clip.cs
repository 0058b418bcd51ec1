/*
 * The start's part of the animation clips that key something at their end, which Unity's animation
 * would play: when its trigger starts the clip, its end, Length seconds later, does what the clip
 * keys, unless the animator is cancelled first.
 */
using UnityEngine;

public abstract class Clip : MonoBehaviour
{
	private float endsAt = -1;

	protected abstract string Trigger { get; }
	protected abstract float Length { get; }
	protected virtual bool Plays(Animator anim) { return true; }
	protected abstract void End();

	void LateUpdate()
	{
		Animator anim = GetComponent<Animator>();
		if (anim.IsSet("Cancel")) { anim.ResetTrigger("Cancel"); endsAt = -1; }
		if (anim.IsSet(Trigger))
		{
			anim.ResetTrigger(Trigger);
			endsAt = Plays(anim) ? Time.time + Length : -1;
		}
		if (endsAt >= 0 && Time.time >= endsAt - 1e-4f)
		{
			endsAt = -1;
			End();
		}
	}
}

// The cast clip: when a unit's animator starts the cast animation (AnimationToStart 2), it keys
// SubAnimManager.Loaded at its end, after CastTime.
public class CastClip : Clip
{
	public const float CastTime = 0.5f;

	protected override string Trigger { get { return "StartAnimation"; } }
	protected override float Length { get { return CastTime; } }
	protected override bool Plays(Animator anim) { return anim.GetInteger("AnimationToStart") == 2; }
	protected override void End() { GetComponent<SubAnimManager>().Loaded = true; }
}

// A projectile's "Die" clip: its end calls CasterForInvis._Destroy, which removes the projectile.
public class DieClip : Clip
{
	protected override string Trigger { get { return "Die"; } }
	protected override float Length { get { return 0.5f; } }
	protected override void End() { GetComponent<CasterForInvis>()._Destroy(); }
}
