/*
 * KillObjects destroys the objects held in a and b and sets c to true.
 */
using UnityEngine;

public class PersonalBubbleManager : MonoBehaviour
{
    public GameObject a;
    public GameObject b;
    public bool c;



    public void KillObjects()
    {
        Destroy(a);
        Destroy(b);
        c = true;
    }

}
