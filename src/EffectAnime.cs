/*
 * Parents the effect to a target one unit below its origin and plays a sound. It then rises until
 * its local y passes MaxY and is destroyed; from -1 to 10 at spd 2 that takes 5.5 s.
 */
using UnityEngine;

public class EffectAnime : MonoBehaviour
{
    int frame = 0;
    float spd = 2;
    int MaxY = 10;
    public void StartAnime(Transform target)
    {
        transform.SetParent(target);
        transform.localPosition = Vector3.zero - Vector3.up;
        SoundManager.Instance.PlaySe("Holy (2)");
    }

    void FixedUpdate()
    {
        transform.localPosition += Vector3.up * Time.deltaTime * spd;
        if (transform.localPosition.y > MaxY)
        {
            enabled = false;
            Destroy(gameObject);
        }
    }
}
