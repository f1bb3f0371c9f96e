/*
 * Drives one AudioSource from UI events. It is paused at start, and OnCallMusicPlay plays on
 * "play" and stops on "stop", ignoring any other string or an unassigned source.
 */
using UnityEngine;

///
/// 音楽プラグインのon/off操作用コンポーネント.
///
namespace UnityChan
{
	public class MusicStarter : MonoBehaviour
	{
		public AudioSource refAudioSource;	//音楽プレイヤーの制御用コンポーネントへの参照.
	
		///
		/// 初期化
		///
		void Start ()
		{
			if ( refAudioSource ) refAudioSource.Pause ();
		}
		
		///
		/// ボタンイベントトリガー
		/// "play"/"stop"の2つの用途でコールされる.
		public void OnCallMusicPlay (string str)
		{
			if (str == "play")
			{
				if ( refAudioSource ) refAudioSource.Play ();
			}
			else if(str == "stop")
			{
				if ( refAudioSource ) refAudioSource.Stop();
			}
		}
	}
}
