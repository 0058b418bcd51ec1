/*
 * Static connection settings, an id starting at -99, a start position and a body, shared across
 * scenes.
 */
using UnityEngine;

public class StaticNetInfo : MonoBehaviour {

    public static string ip = "203.0.113.10";
    public static int port = 27016;
    public static int id = -99;


    public static Vector3 InitialPosition;

    public static GameObject ourBody;

}
