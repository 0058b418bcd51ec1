/*
 * Lets units share one hover target: mouse events on this child's collider write the parent's ID
 * into MMOControls.ChosenID, where -1 means nothing is chosen, and switch the parent's name text
 * between states 0 and 2.
 */
using UnityEngine;

public class MouseOverScript : MonoBehaviour
{
    public enum HoverState
    {
        HOVER,
        NONE
    }

    public GameObject hoveredGO;
    public HoverState hover_state = HoverState.NONE;
    private defaultBodyVars _defBody;
    private MMOControls _controls;

    private Color initialColor;

    void Awake()
    {
        _defBody = transform.parent.GetComponent<defaultBodyVars>();
        _controls = GameObject.Find("_controls").GetComponent<MMOControls>();
    }

    void SetNameState(int state)
    {
        transform.parent.GetComponent<GameBodyVars>()._NameText.GetComponent<TextText>().ChangeState(state);
    }

    void Start()
    {
        initialColor = transform.Find("CharacterPrefabAnim").GetComponent<Renderer>().material.color;
        SetNameState(0);
    }

    void OnMouseEnter()
    {
        SetNameState(2);
        _controls.ChosenID = _defBody.ID ;
    }


    /// <summary>
    /// Runs every frame while hovered, so it reclaims ChosenID after any unit's exit resets it to
    /// -1, and shows state 0 while an overlapping unit holds it.
    /// </summary>
    void OnMouseOver()
    {
        if (_controls.ChosenID == -1)
        {
            SetNameState(2);
            _controls.ChosenID = _defBody.ID ;
        }

        if (_controls.ChosenID != _defBody.ID )
        {
            SetNameState(0);
        }

    }

    void OnMouseExit()
    {
        SetNameState(0);
        _controls.ChosenID = -1;
    }
}
