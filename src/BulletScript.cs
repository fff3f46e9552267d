using UnityEngine;

/// <summary>
/// Base of the projectiles fired at a target ship. hit() applies the damage; a remote copy of a
/// networked shot only shows the bullet, since the owner's copy deals the damage.
/// </summary>
public class BulletScript : MonoBehaviour
{
	public float damage;
	public ShipScript target;
	public ShipScript firingShip;
	public float speed;
	public bool isRemoteBullet;

	protected virtual void hit(ShipScript hit, ShipScript firingShip) {
		if (hit == null || firingShip == null) return;
		if (!isRemoteBullet) {
			hit.damage(damage, false);
		}
	}
}
