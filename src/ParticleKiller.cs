/*
 * Destroys its own GameObject once its ParticleSystem is no longer alive, checking once per frame
 * from a coroutine started in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParticleKiller : MonoBehaviour
{

	private ParticleSystem ps;

	void Start()
	{
		// Without a ParticleSystem on this object no coroutine starts, and the object is never
		// removed by this script.
		if (transform.GetComponent<ParticleSystem>())
		{
			ps = transform.GetComponent<ParticleSystem>();
		}
		if (ps)
		{
			StartCoroutine(Kill());
		}
	}

	IEnumerator Kill()
	{
		while (ps)
		{
            if (ps.IsAlive() == false)
			{
				Destroy(this.gameObject);
			}
			
			yield return null;
		}

		yield return null;
		yield break;
    }
}
