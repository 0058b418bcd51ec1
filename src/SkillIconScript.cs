/*
 * Awake caches the Animator at IconLevelPlacement/Iconlevel. RefreshIcon puts _icon on the
 * SkillBackground sprite. RefreshSkillNums passes the level and type to the Animator.
 */
using UnityEngine;

public class SkillIconScript : MonoBehaviour {

    public Sprite _icon;
    public int type;
    public int ID;

    private Animator anim;

    void Awake()
    {
        anim = transform.Find("IconLevelPlacement").transform.Find("Iconlevel").GetComponent<Animator>();
    }

    public void RefreshIcon()
    {
        transform.Find("SkillBackground").GetComponent<SpriteRenderer>().sprite = _icon;
    }
    public void RefreshSkillNums(int lvl)
    {
        anim.SetInteger("LevelNum", lvl);
        anim.SetInteger("Type", type);
    }
    void Update()
    {
    }
}
