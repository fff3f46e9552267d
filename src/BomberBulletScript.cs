using UnityEngine;

/// <summary>
/// Shell of the Alliance bomber (prefab BomberBullet) and of the Starship (StarshipBullet). It
/// homes on its target and bursts on the first enemy ship it reaches: that ship takes the direct
/// damage, and an ExplosiveDamagePrefab (ExplosionScript) deals explodeDamage to every enemy ship
/// within explodeRadius, the target included, as a rocket's blast does.
/// A peer's copy (isRemoteBullet) only shows the burst.
/// </summary>
public class BomberBulletScript : BulletScript
{
	public float explodeDamage;
	public float explodeRadius;

	protected override void hit(ShipScript hit, ShipScript firingShip) {
		base.hit(hit, firingShip);

		Instantiate(Resources.Load("ExplosionSmall"), transform.position, transform.rotation);
		if (firingPlayer != null) {
			firingPlayer.main.sfxScript.Play("BomberHit", transform.position);
		}

		if (isRemoteBullet || firingShip == null || explodeDamage <= 0 || explodeRadius <= 0) {
			return;
		}
		GameObject go = (GameObject)Instantiate(Resources.Load("ExplosiveDamagePrefab"), transform.position, transform.rotation);
		ExplosionScript ex = go.GetComponent<ExplosionScript>();
		ex.explosionDamage = explodeDamage;
		ex.firingShip = firingShip;
		ex.player = firingPlayer;
		go.collider.GetComponent<SphereCollider>().radius = explodeRadius;
	}
}
