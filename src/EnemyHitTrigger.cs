/*
 * Tracks up to six characters inside the trigger of a Player-tagged object in three parallel
 * arrays of object, CharacterStatus name and tag. Entries are packed from index 0, hits holds the
 * count, and Enter is true while any are held. Exits remove an entry with a left shift. Once a
 * friend has been recorded, an entering enemy removes every non-enemy entry.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class EnemyHitTrigger : MonoBehaviour
{
    public bool Enter = false;
    public int hits = 0;
    public bool FriendTarget = false;

    public GameObject[] Enemy = new GameObject[6];
    public string[] EnemyName = new string[6] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, };
    public string[] EnemyTag = new string[6] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, };

    void OnTriggerEnter(Collider collider)
    {
        // Runs only when this object's own tag is Player.
        if (tag != "Player") { return; }

        if (collider.tag == "Character 1" || collider.tag == "Character 2" ||
        collider.tag == "Enemy")
        {
            // When all six slots are full the newcomer is not stored, though Enter is still set.
            if (hits < Enemy.GetLength(0))
            {
                Enemy[hits] = collider.gameObject;
                // The entering object must carry a CharacterStatus component to supply the name.
                EnemyName[hits] = Enemy[hits].GetComponent<CharacterStatus>().Name;
                EnemyTag[hits] = collider.gameObject.tag;

                //すでにフレンドを検出した状態で敵タグを認識したら敵味方非表示して配列ずらし
                if (FriendTarget && collider.tag == "Enemy")
                {
                    // The new enemy sits at index hits and is not yet counted, so DeleteFriendNum
                    // scans only older entries and their shifts move the enemy down. For example,
                    // with [F] and E entering: E goes to slot 1, F is deleted, E shifts to slot 0
                    // and hits falls to 0, then rises to 1.
                    DeleteFriendNum();
                }

                if (collider.tag != "Enemy")
                {
                    FriendTarget = true;
                }

                if (hits < Enemy.GetLength(0))
                {
                    hits++;
                }
            }
            Enter = true;
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (tag != "Player") { return; }

        if (collider.tag == "Character 1" || collider.tag == "Character 2" ||
        collider.tag == "Enemy")
        {
            string name = collider.gameObject.GetComponent<CharacterStatus>().Name;

            for (int i = 0; i < Enemy.GetLength(0); i++)
            {
                if (Enemy[i] == collider.gameObject)
                {
                    DeleteHitEnemy(i);
                    break;
                }
            }
        }
    }

    public void DeleteHitEnemy(int i)
    {
        EnemyName[i] = string.Empty;
        Enemy[i] = null;
        EnemyTag[i] = string.Empty;
        // Moves each later entry one slot left and empties its old slot; deleting index 1 from
        // [A,B,C] gives [A,C,empty] with hits 2.
        for (int n = i; n < Enemy.GetLength(0) - 1; n++)
        {
            if (n + 1 > Enemy.GetLength(0) - 1)
            {
                break;
            }
            EnemyName[n] = EnemyName[n + 1];
            Enemy[n] = Enemy[n + 1];
            EnemyTag[n] = EnemyTag[n + 1];

            EnemyName[n + 1] = string.Empty;
            Enemy[n + 1] = null;
            EnemyTag[n + 1] = string.Empty;
        }

        hits--;
        if (hits <= 0)
        {
            hits = 0;
            Enter = false;
        }
    }

    void DeleteFriendNum()
    {
        // Only the stored entries are checked (empty slots would lower hits), and the entry
        // shifted into n is checked again.
        for (int n = 0; n < hits; n++)
        {
            if (EnemyTag[n] != "Enemy")
            {
                DeleteHitEnemy(n--);
            }
        }
    }

    public void DeleteAll()
    {
        for (int i = 0; i < Enemy.GetLength(0); i++)
        {
            EnemyName[i] = string.Empty;
            Enemy[i] = null;
            EnemyTag[i] = string.Empty;
        }
        // FriendTarget is cleared only here.
        FriendTarget = false;
        hits = 0;
        Enter = false;
    }

}
