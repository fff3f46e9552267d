using UnityEngine;

/// <summary>
/// Bomber and Starship shell: besides its direct damage it explodes for explodeDamage within
/// explodeRadius.
/// </summary>
public class BomberBulletScript : BulletScript
{
	public float explodeDamage;
	public float explodeRadius;
}
