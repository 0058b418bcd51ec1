/*
 * Moves a networked homing projectile that chases the player at index FollowingID in
 * GameFrame.players and deals damage on contact. On Awake it takes the first empty slot in
 * GameFrame.projectiles. While flying, FixedUpdate steers toward the living target; once the
 * target is gone or dead, it steers toward the target's last recorded position and
 * network-destroys itself on arrival. Hits are resolved only on the server, which applies the
 * damage and sends the new health to the other peers.
 */
using UnityEngine;

public class ProjectileBehaviour : MonoBehaviour 
{
	private GameFrame _game;
	private Vector2 LastTarget;



	public bool flying;

	public int FollowingID = -1;

	private Animator anim;
	public float Speed;
	public float Damage;
    public int OwnerID;

    public bool Rotatable = true;

	
	void Awake()
	{
		anim = transform.GetComponent<Animator>();
		_game = GameObject.Find ("GM").GetComponent<GameFrame>();
		// If every slot is taken, the projectile runs without being registered.
		for (int i = 0; i <= _game.projectiles.Length-1;i++)
		{
			if (_game.projectiles[i] == null)
			{
				_game.projectiles[i] = this.gameObject;
				break;
			}
		}
	}

	void LoadProjectile(int follow, float speed, float damage)
	{
		FollowingID = follow;
		Damage = damage;
		flying = true;
		Speed = speed;
	}
	
	void FixedUpdate () 
	{
		if (gameObject != null)
		{
            if (flying)
            {
                Vector2 dir = Vector2.zero;

                if (_game.players[FollowingID] == null)
                {
                    // Aims from a point 0.5 to the right of the projectile; once that point is
                    // within 0.1 of LastTarget, buffered RPCs for this view are removed and the
                    // object is destroyed on all peers.
                    dir = (LastTarget - new Vector2(transform.position.x + 0.5f, transform.position.y));
                    GetComponent<Rigidbody2D>().velocity = dir.normalized * Speed;
                    if (dir.magnitude < 0.1f)
                    {
                        Network.RemoveRPCs(GetComponent<NetworkView>().viewID);
                        Network.Destroy(GetComponent<NetworkView>().viewID);
                    }
                }
                else if (_game.players[FollowingID].GetComponent<GameBodyVars>().Dead)
                {
                    dir = (LastTarget - new Vector2(transform.position.x + 0.5f, transform.position.y));
                    GetComponent<Rigidbody2D>().velocity = dir.normalized * Speed;
                    if (dir.magnitude < 0.1f)
                    {
                        Network.RemoveRPCs(GetComponent<NetworkView>().viewID);
                        Network.Destroy(GetComponent<NetworkView>().viewID);
                    }
                }
                else
                {
                    float a = _game.players[FollowingID].transform.position.x - transform.position.x;
                    // Aims 0.5 above the target's position, while LastTarget records the unshifted
                    // position.
                    float b = _game.players[FollowingID].transform.position.y - transform.position.y + 0.5f;
                    LastTarget = new Vector2(_game.players[FollowingID].transform.position.x, _game.players[FollowingID].transform.position.y);
                    dir = new Vector2(a, b);
                    GetComponent<Rigidbody2D>().velocity = dir.normalized * Speed;
                }
                if (Rotatable)
                {
                    // Atan2(x, y) measures from +y clockwise, so -dRot + 90 gives the usual angle
                    // from +x: direction (1, 0) gives 0 degrees and (0, 1) gives 90.
                    float dRot = Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg;

                    transform.Find("BasicSprite").transform.rotation = Quaternion.Euler((new Vector3(0, 0, -dRot + 90)));
                }
            }
        }

        
	}

	void OnTriggerEnter2D(Collider2D other)
	{
        if (flying)
        {
            if (Network.isServer)
            {
                if (other.tag == "Player")
                {
                    // Only the followed player is hit: the collider's grandparent must be that
                    // player's object, so other players pass through.
                    if (other.transform.parent.transform.parent.gameObject == _game.players[FollowingID].gameObject)
                    {
                        other.transform.parent.transform.parent.GetComponent<GameBodyVars>().ReceiveDamage(Damage, 0, OwnerID);
                        GameObject.Find("GM").GetComponent<NetWorkSyncher>().GetComponent<NetworkView>().RPC("SetTargetHealth", RPCMode.Others, FollowingID, other.transform.parent.transform.parent.GetComponent<GameBodyVars>().health);
                        transform.Find("BasicSprite").GetComponent<Animator>().SetTrigger("Die");
                        // Clearing flying stops the steering and prevents a second hit.
                        flying = false;
                        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    }
                }
            }
        }
	}
}
