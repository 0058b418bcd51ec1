/*
 * Keeps a character's layered sprite model in step with the mood and sex values on the same
 * object's defaultBodyVars, and applies look choices to named child parts. Awake caches the
 * animated root by child path, and every other method walks further named children from it, so the
 * hierarchy names must match exactly. Update polls defaultBodyVars each frame and pushes only
 * changed values into the snout and eye Animators, and the Trigger methods do the same on demand.
 * The Change methods swap sprites from ManesDatabase.global or toggle wing and horn renderers, and
 * SetColors tints the materials.
 */
using UnityEngine;

public class CharacterColorManager : MonoBehaviour {
    /// <summary>
    /// Root for all part lookups, assigned in Awake, so Change and SetColors calls made before
    /// Awake has run would fail on a null reference.
    /// </summary>
    Transform CharPrefab;
    /// <summary>
    /// Last Male value sent to the Animators. It starts false, so nothing is sent until
    /// defaultBodyVars.Male differs from it.
    /// </summary>
    bool CurrentSex;
    public int Race;
    /// <summary>
    /// Last eye and snout moods sent to the Animators. Both start at 0, so a mood of 0 is only sent
    /// after some other mood has been sent.
    /// </summary>
    int eyeMood;
    int snoutMood;
    /// <summary>
    /// SetColors copies the Eye color here.
    /// </summary>
    public Color MagicColor; // for effect script

    [SerializeField]
    GameObject snout;
    [SerializeField]
    GameObject eye;

	// Use this for initialization
	void Awake () {
        // Transform.Find returns null for a missing child, so a missing "CharacterPrefab" makes
        // the chained Find throw here.
        CharPrefab = transform.Find("CharacterPrefab").Find("CharacterPrefabAnim");
	}

    public void TriggerSnoutAnim()
    {
		// The Mood value is sent only when it has changed, but the FinishMood reset below runs on
		// every call.
		if (GetComponent<defaultBodyVars>().snoutMood!=snoutMood)
		{
			snoutMood = GetComponent<defaultBodyVars>().snoutMood;
			snout.GetComponent<Animator>().SetInteger("Mood",snoutMood);

		}
        // Clears a FinishMood trigger that was set but not yet used by the snout Animator.
        snout.GetComponent<Animator>().ResetTrigger("FinishMood");
    }
    public void TriggerEyeAnim()
    {
        // Same check as in Update. Calling it pushes a mood change at once instead of on the next
        // frame.
        if (GetComponent<defaultBodyVars>().eyeMood != eyeMood)
        {
            eyeMood = GetComponent<defaultBodyVars>().eyeMood;
            eye.GetComponent<Animator>().SetInteger("CurrentMood", eyeMood);

        }
    }
    public void CancelEyeAnim()
    {
    }
	
	// Update is called once per frame
	void Update () {
		// The eye Animator takes its mood as "CurrentMood" and the snout as "Mood", so the
		// parameter names differ per Animator.
		if (GetComponent<defaultBodyVars>().eyeMood!=eyeMood)
        {
            eyeMood = GetComponent<defaultBodyVars>().eyeMood;
            eye.GetComponent<Animator>().SetInteger("CurrentMood", eyeMood);

        }

        if (GetComponent<defaultBodyVars>().snoutMood != snoutMood)
        {
            snoutMood = GetComponent<defaultBodyVars>().snoutMood;
            snout.GetComponent<Animator>().SetInteger("Mood",snoutMood);
        }

        // One cached value drives both Animators, so Male is always sent to the snout and the eye
        // together.
        if (GetComponent<defaultBodyVars>().Male != CurrentSex)
        {
            CurrentSex = GetComponent<defaultBodyVars>().Male;
            snout.GetComponent<Animator>().SetBool("Male", GetComponent<defaultBodyVars>().Male);
            eye.GetComponent<Animator>().SetBool("Male", GetComponent<defaultBodyVars>().Male);
        }
    }

    public void ChangeCM(int index)
    {
        // The index goes straight into MarkSprites, so a value outside the array throws.
        CharPrefab.Find("Cutiemark").GetComponent<SpriteRenderer>().sprite = ManesDatabase.global.MarkSprites[index];
    }

    public void ChangeMane(int index)
    {
        // ManeSprites holds two sprites per mane (main at index*2, sub at index*2+1) and
        // BackSprites one per mane. For example, index 3 uses ManeSprites 6 and 7 and BackSprites
        // 3.
        CharPrefab.Find("Ear").Find("Main").Find("Mane").GetComponent<SpriteRenderer>().sprite = ManesDatabase.global.ManeSprites[index * 2];
        CharPrefab.Find("Ear").Find("Main").Find("Mane").Find("ManeSub").GetComponent<SpriteRenderer>().sprite = ManesDatabase.global.ManeSprites[index * 2 + 1];
        CharPrefab.Find("Ear").Find("Main").Find("Mane").Find("ManeSubBack").GetComponent<SpriteRenderer>().sprite = ManesDatabase.global.BackSprites[index];
    }

    public void ChangeTail(int index)
    {
        // Tail sprites are paired the same way: index 2 uses TailSprites 4 for TailMain and 5 for
        // TailSub.
        CharPrefab.Find("Tail").Find("TailMain").GetComponent<SpriteRenderer>().sprite = ManesDatabase.global.TailSprites[index * 2];
        CharPrefab.Find("Tail").Find("TailSub").GetComponent<SpriteRenderer>().sprite = ManesDatabase.global.TailSprites[index * 2 + 1];
    }
    

    public void ChangeRace(int race)
    {
        // Race is stored even for values other than 1 to 3. Those values match no case and leave
        // the wing and horn renderers as they were.
        Race = race;
        // Race 1 shows both horns and hides the wing, race 2 shows the wing and hides the horns,
        // and race 3 hides all three.
        switch (race) // меняем видимость коорелирующих частей тела 
        {
            case 1: CharPrefab.Find("Wing").GetComponent<Renderer>().enabled=false; CharPrefab.Find("Ear").Find("Main").Find("Horn_0").GetComponent<Renderer>().enabled = true; CharPrefab.Find("Ear").Find("Main").Find("Horn_1").GetComponent<Renderer>().enabled = true; break;
            case 2: CharPrefab.Find("Wing").GetComponent<Renderer>().enabled = true; CharPrefab.Find("Ear").Find("Main").Find("Horn_0").GetComponent<Renderer>().enabled = false; CharPrefab.Find("Ear").Find("Main").Find("Horn_1").GetComponent<Renderer>().enabled = false; break;
            case 3: CharPrefab.Find("Wing").GetComponent<Renderer>().enabled = false; CharPrefab.Find("Ear").Find("Main").Find("Horn_0").GetComponent<Renderer>().enabled = false; CharPrefab.Find("Ear").Find("Main").Find("Horn_1").GetComponent<Renderer>().enabled = false; break;
        }
    }

    /// <summary>
    /// Renderer.material gives each renderer its own material instance, so these tints affect only
    /// this character. Mane2 goes to the sub parts, and Horn_0 takes the Mane color while Horn_1
    /// takes Coat.
    /// </summary>
    public void SetColors(Color Mane, Color Coat, Color Eye, Color Mane2) // применяет цвета на модельку
    {
        MagicColor = Eye;
        CharPrefab.Find("secondbackleg").GetComponent<Renderer>().material.color = Coat;
        CharPrefab.Find("Tail").Find("TailMain").GetComponent<Renderer>().material.color = Mane;
        CharPrefab.Find("Tail").Find("TailSub").GetComponent<Renderer>().material.color = Mane2;
        CharPrefab.Find("Ear").Find("Main").Find("Mane").GetComponent<Renderer>().material.color = Mane;
        CharPrefab.Find("Ear").Find("Main").Find("Mane").Find("ManeSub").GetComponent<Renderer>().material.color = Mane2;
        CharPrefab.Find("Ear").Find("Main").Find("Eye").Find("EyeColor").GetComponent<Renderer>().material.color = Eye;
        CharPrefab.Find("Ear").Find("Main").Find("Eye").Find("EyeSuperBack").GetComponent<Renderer>().material.color = Coat;
        CharPrefab.Find("Ear").Find("Main").Find("Eye").Find("EyeSmalLLashes").GetComponent<Renderer>().material.color = Coat;
        CharPrefab.Find("Ear").Find("Main").Find("Eye").Find("EyeLashes").GetComponent<Renderer>().material.color = Coat;
        CharPrefab.Find("Ear").Find("Main").Find("Face").GetComponent<Renderer>().material.color = Coat;
        CharPrefab.GetComponent<Renderer>().material.color = Coat;
        CharPrefab.Find("Ear").Find("Main").Find("Ear").GetComponent<Renderer>().material.color = Coat;
        CharPrefab.Find("BackLeg").GetComponent<Renderer>().material.color = Coat;
        CharPrefab.Find("Ear").Find("Main").Find("Horn_0").GetComponent<Renderer>().material.color = Mane;
        CharPrefab.Find("Ear").Find("Main").Find("Horn_1").GetComponent<Renderer>().material.color = Coat;
        CharPrefab.Find("Ear").Find("Main").Find("Snout").GetComponent<Renderer>().material.color = Coat;
        CharPrefab.Find("Wing").GetComponent<Renderer>().material.color = Coat;
    }
    
}
