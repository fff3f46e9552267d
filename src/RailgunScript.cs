/*
 * Railgun bullet hit that damages the struck ship and can push it back along the bullet's forward
 * direction, mirroring the push to peers when networked.
 */
using UnityEngine;

public class RailgunScript : BulletScript {

	public float knockBackAmount;
	public float knockBackDelay;
	public GameObject model;
	
	protected override void hit(ShipScript hit, ShipScript firingShip) {
		if(hit == null || firingShip == null) {
			return;
		}
		
		// Remote copies skip damage and knockback, so each effect comes only from the local
		// bullet.
		if(!isRemoteBullet) {
			hit.damage(damage, false);
			
			if(knockBackAmount > 0) {
				hit.KnockBack(knockBackAmount, knockBackDelay, transform.TransformDirection(Vector3.forward));
				if(Network.isClient || Network.isServer) {
					hit.player.remote_knockback(hit.shipId, knockBackAmount, knockBackDelay, transform.TransformDirection(Vector3.forward));
				}
			}
		}
	}
}
