/*
 * Drives a unit's Rigidbody2D toward a point stored in defaultBodyVars. GoTo records the target
 * and arms movement. Each Update first refreshes that target from the followed player, if there is
 * one, then CheckMove accelerates the body toward it and snaps it into place once it is close.
 * Movement state lives in defaultBodyVars (Go, CheckingX/Y, CurrentSpeed, FollowID, Moveable), so
 * skill scripts can stop or redirect the unit by writing those fields. The body is non-kinematic
 * only while it is moving.
 */
using UnityEngine;

public class ObjectMovingRules : MonoBehaviour
{
    PlayerVariables playerVars;
    defaultBodyVars bodyVars;
    private GameFrame _gameFrame;
    private GameBodyVars _game;
    private Transform _hitbox;


    [SerializeField]
    float CurrentAngle;


    void Awake()
    {
        _gameFrame = GameObject.Find("GM").GetComponent<GameFrame>();
        _game = gameObject.GetComponent<GameBodyVars>();

        playerVars = gameObject.GetComponent<PlayerVariables>();
        bodyVars = gameObject.GetComponent<defaultBodyVars>();
    }

    void Start()
    {
        _hitbox = transform.Find("FullBlackCircle");
    }

    void CheckFollow()
    {
        if (bodyVars.FollowID >= 0)
        {
            GoTo(_gameFrame.players[bodyVars.FollowID].transform.position.x, _gameFrame.players[bodyVars.FollowID].transform.position.y);
        }
    }

    public void SetFollowID(int ID)
    {
        bodyVars.FollowID = ID;
    }

    /// <summary>
    /// Within 0.1 units the target counts as reached: the body glides there over 0.1 seconds with
    /// iTween and stops instead of starting physics movement.
    /// </summary>
    [RPC]
    public void GoTo(float _x, float _y)
    {
        if (bodyVars.FollowID >= 0)
        {
        }
        else
        {
            CurrentAngle = 0;
        }
        bodyVars.CheckingX = _x;
        bodyVars.CheckingY = _y;

        float a = bodyVars.CheckingX - transform.position.x;
        float b = bodyVars.CheckingY - transform.position.y;

        Vector2 direction = new Vector2(a, b);

        if (direction.magnitude > 0.1f)
        {
            bodyVars.CheckForTP = true;
            bodyVars.Go = 1;
        }
        else
        {

            iTween.MoveTo(gameObject, new Vector3(bodyVars.CheckingX, bodyVars.CheckingY, gameObject.transform.position.z), 0.1f);
            bodyVars.CurrentSpeed = 0f;
            bodyVars.Go = 0;
        }
    }

    /// <summary>
    /// Pushes angles out of the band around zero with hysteresis: with CurrentAngle 0, -5 becomes
    /// -20 and sets CurrentAngle to 10; then 15 becomes 20 and sets it back to -10.
    /// </summary>
    float GetAngle(float deg)
    {
        if (deg < 0f + CurrentAngle && deg > -20f)
        {
            deg = -20f;
            CurrentAngle = 10f;
        }
        if (deg >= 0f + CurrentAngle && deg < 20f)
        {
            deg = 20f;
            CurrentAngle = -10f;
        }

        return deg;
    }

    /// <summary>
    /// Corrects drift against a given position only when it is off by 1.5 units or more, gliding
    /// there over 0.5 seconds; the z of both positions is ignored.
    /// </summary>
    public void CheckForPosition(Vector3 vec)
    {
        if (Vector2.Distance(vec, transform.position) >= 1.5f)
        {
            iTween.MoveTo(gameObject, new Vector3(vec.x, vec.y, gameObject.transform.position.z), 0.5f);
        }
    }

    void CheckMove()
    {

        if (bodyVars.Go == 1)
        {

            float a = bodyVars.CheckingX - transform.position.x;
            float b = bodyVars.CheckingY - transform.position.y;

            Vector2 vec = new Vector2(a, b);

            if (bodyVars.Moveable)
            {
                GetComponent<Rigidbody2D>().isKinematic = false;

                // Speed grows by Accelerator on every Update call and is capped at MaxSpeed plus
                // SpeedBonus; with Accelerator 0.5, MaxSpeed 3 and SpeedBonus 1 it goes 0.5, 1.0,
                // and so on, holding at 4 from the eighth frame.
                bodyVars.CurrentSpeed += bodyVars.Accelerator;

                if (bodyVars.CurrentSpeed > (bodyVars.MaxSpeed + bodyVars.SpeedBonus))
                {
                    bodyVars.CurrentSpeed = bodyVars.MaxSpeed + bodyVars.SpeedBonus;
                }

                GetComponent<Rigidbody2D>().velocity = vec.normalized * bodyVars.CurrentSpeed;

                bodyVars.SideLeft = GetComponent<Rigidbody2D>().velocity.x < 0;
            }
            else
            {
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                bodyVars.CurrentSpeed = 0;
            }

            if (bodyVars.CheckForTP)
            {
                if (new Vector2(a, b).magnitude < 0.1f)
                {
                    CurrentAngle = 0f;
                    bodyVars.Go = 0;
                    bodyVars.CheckForTP = false;
                    iTween.MoveTo(gameObject, new Vector3(bodyVars.CheckingX, bodyVars.CheckingY, gameObject.transform.position.z), 0.1f);
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    bodyVars.CurrentSpeed = 0f;
                }
            }
        }
        else
        {
            // With Go not equal to 1 the body turns kinematic, so forces and collisions no longer
            // move it.
            GetComponent<Rigidbody2D>().isKinematic = true;
            bodyVars.CurrentSpeed = 0;
        }



    }

    public void Stop()
    {
        bodyVars.Go = 0;
        bodyVars.CheckForTP = false;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        bodyVars.CurrentSpeed = 0f;
        GetComponent<Rigidbody2D>().isKinematic = true;
    }

    void Update()
    {
        CheckFollow();
        CheckMove();
	}
}
