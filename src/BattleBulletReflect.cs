/*
 * Passes an enemy bullet that enters this trigger, together with this reflector, to the bullet's
 * BulletConnect; Start caches this component's hash code.
 */
using UnityEngine;

public class BattleBulletReflect : DWBehaviour 
{
	public int hashe;
	
	void OnTriggerEnter( Collider other )
	{
		//敵の弾を弾いた
		if( other.gameObject.CompareTag("BulletEnemy") ){
			BattleBullet bullet = other.GetComponentInParent<BattleBullet>();
			bullet.BulletConnect( this, bullet );
		}
	}
	
	void Start()
	{
		hashe = this.GetHashCode();
	}
}
