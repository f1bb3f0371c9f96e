/*
 * Holds a radius for spring-bone collisions and draws it as a green wire sphere when selected.
 */
using UnityEngine;

//	SpringBoneとの衝突判定
namespace UnityChan
	{
	public class SpringCollider : MonoBehaviour
	{
		public float radius = 0.5f;
	
//		コライダーのギズモ表示
		void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere (transform.position, radius);	
		}
	}
}
