/*
 * Stun applied to the parent body. Use raises the body's stun counter, plays its Bash reaction and
 * starts a timer; each timer lowers the counter when it ends. Movement is given back only when the
 * last overlapping stun ends.
 */
using System.Collections;
using UnityEngine;

public class BuffStun : MonoBehaviour
{
    private defaultBodyVars DefaultBodyVars;
    private GameBodyVars GameVars;

    //вешается на причину стана
    public BuffStun()
    {
    }

    void Start()
    {
        DefaultBodyVars = transform.parent.GetComponent<defaultBodyVars>();
        GameVars = transform.parent.GetComponent<GameBodyVars>();
    }

    IEnumerator Timer(float time)
    {
        yield return new WaitForSeconds(time);
        // The count is floored at 0, so an extra decrement cannot leave it negative.
        GameVars.NumOfStuns--;
        if (GameVars.NumOfStuns <= 0)
        {
            GameVars.NumOfStuns = 0;
            DefaultBodyVars.Moveable = true;
        }
    }

    /// <summary>
    /// Needs Start to have run first, since GameVars is taken from the parent there.
    /// </summary>
    public void Use(float time)
    {
        GameVars.NumOfStuns++;
        GameVars.Bash();
        StartCoroutine(Timer(time));
    }

	void FixedUpdate()
    {

	}
}
