using UnityEngine;

public partial class BattleBullet
{
	/// <summary>
	/// Where the beam of bullet hitobj meets the reflecting wall, and the angle it leaves at. The
	/// beam runs along the bullet's up axis from its position; the wall is a line through its
	/// position along its right axis. The point is given in the local space of hitobj's parent,
	/// where the linked bullet is placed; the angle is a Z rotation in degrees.
	/// </summary>
	private void BulletConectParam( BattleBulletReflect hitwall, BattleBullet hitobj, out Vector3 refpos, out float refang ) {
		Transform beam = hitobj.transform;
		Vector3 dir = beam.up;
		Vector3 normal = hitwall.transform.up;
		float dot = Vector3.Dot( dir, normal );
		Vector3 point = hitwall.transform.position;
		// A beam along the wall never meets it; the wall's own position stands in.
		if ( dot != 0.0f ) {
			point = beam.position + dir * ( Vector3.Dot( hitwall.transform.position - beam.position, normal ) / dot );
		}
		refpos = ( beam.parent != null ) ? beam.parent.InverseTransformPoint( point ) : point;
		refpos.z = beam.localPosition.z;
		Vector3 reflect = dir - normal * ( 2.0f * dot );
		refang = Mathf.Atan2( -reflect.x, reflect.y ) * Mathf.Rad2Deg;
	}
}
