using UnityEngine;

namespace JetPackFireN
{
    /// <summary>
    /// The jet pack's exhaust: flames (child effects) and their sound, on while flying. The Fly
    /// ability switches it.
    /// </summary>
    public class JetPackFire : MonoBehaviour
    {
        // Flame objects; all children when left empty.
        [SerializeField] private GameObject[] FireObjs = new GameObject[0];
        [SerializeField] private AudioSource FireSound;

        void Awake()
        {
            if (FireObjs.Length == 0)
            {
                FireObjs = new GameObject[transform.childCount];
                for (int i = 0; i < FireObjs.Length; i++)
                {
                    FireObjs[i] = transform.GetChild(i).gameObject;
                }
            }
            SetFire(false);
        }

        public void FireON()
        {
            SetFire(true);
        }

        public void FireOFF()
        {
            SetFire(false);
        }

        public void SetFire(bool on)
        {
            for (int i = 0; i < FireObjs.Length; i++)
            {
                if (FireObjs[i] != null)
                {
                    FireObjs[i].SetActive(on);
                }
            }
            if (FireSound != null)
            {
                if (on && !FireSound.isPlaying) FireSound.Play();
                if (!on) FireSound.Stop();
            }
        }
    }
}
