/*
 * Blows a sideways wind on the spring bones listed by the SpringManager on the same object,
 * writing one shared force to all of them each frame.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////
///                                                                     ///
///  髪やスカートに自動的にランダムなパーリンノイズによる風を適用する   ///
///                                                                     ///
///////////////////////////////////////////////////////////////////////////
namespace UnityChan
{
	public class RandomWind : MonoBehaviour 
	{
		private SpringBone[] springBones;	//自分自身に含まれている SpringBone スクリプトをキャッシュしておく配列

		public bool isWindActive = true; 	//風を適用させる場合は true を入れる（設定はインスペクター上から）
	
		/// <summary>
		/// This needs a SpringManager on this object, and if SpringManager later replaces its
		/// array, the change is not seen.
		/// </summary>
		void Start()
		{
			//このスクリプト自体がアタッチされているゲームオブジェクトの SpringManager スクリプトの springBones配列情報をキャッシュさせる
			springBones = GetComponent<SpringManager>().springBones;
		}
		
		void Update()
		{
			//SpringBone.springForce 用の一時的な変数
			Vector3 tmpWindVector = Vector3.zero;

			// Perlin noise sampled along Time.time changes smoothly, so the x force drifts between
			// about 0 and 0.005.
			if( isWindActive )
			{
				//パーリンノイズによる風力の方向ベクトル
				tmpWindVector = new Vector3( Mathf.PerlinNoise( Time.time, 0 )* 0.005f, 0.0f, 0.0f ); 
			}

			//上に宣言したものを強制的に springBones配列情報に放り込んでいる
			for( int i = 0; i < springBones.Length; i++)
			{
				// Forces are written even when wind is off, so turning it off resets every bone to
				// zero force.
				springBones[i].springForce = tmpWindVector; 
			}
		}
	}
}
