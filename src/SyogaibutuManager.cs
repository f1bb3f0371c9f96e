/*
 * Runs an obstacle course in a fixed area. Checked is -1 while the player is outside, 0 once
 * barriers and mines are laid out, and after that the number of checkpoints passed. Update
 * switches between Hide and Refresh by the player's position and, from the first checkpoint on,
 * throws bombs every three seconds. CheckAdd moves the course on and calls Goal after the last
 * checkpoint.
 */
using System.Collections.Generic;
using UnityEngine;
using Opsive.ThirdPersonController;

public class SyogaibutuManager : MonoBehaviour
{
    [SerializeField] GameObject StartTrigger;
    [SerializeField] GameObject[] StartPoint;
    [SerializeField] GameObject[] RandomPoint;
    [SerializeField] GameObject[] Baria;
    [SerializeField] GameObject[] Jirai;
    [SerializeField] GameObject Bomb;
    [SerializeField] GameObject Segway;
    [SerializeField] GameObject[] CheckPoint;
    [SerializeField] Transform[] BombPoint;
    [SerializeField] public int Checked = -1;
    public bool Goaled;
    public static SyogaibutuManager Instance;
    private float bombTimer;
    List<GameObject> Segways = new List<GameObject>();

    void Awake()
    {
        Instance = this;
        ResetObj();
    }
    void ResetObj()
    {
        for (int i = 0; i < Baria.GetLength(0); i++)
        {
            Baria[i].SetActive(false);
        }
        for (int i = 0; i < Jirai.GetLength(0); i++)
        {
            Jirai[i].SetActive(false);
        }
        for (int i = 0; i < CheckPoint.GetLength(0); i++)
        {
            CheckPoint[i].SetActive(false);
        }
    }
    public void Refresh()
    {
        for (int i = 0; i < CheckPoint.GetLength(0); i++)
        {
            CheckPoint[i].SetActive(false);
        }
        for (int i = 0; i < Baria.GetLength(0); i++)
        {
            Baria[i].SetActive(true);
        }
        for (int i = 0; i < Jirai.GetLength(0); i++)
        {
            Jirai[i].SetActive(true);
        }
        Checked = 0;
        Goaled = false;
    }
    public void Hide()
    {
        ResetObj();
        Checked = -1;
        Goaled = false;
    }
    public void CharacterSet(int c,int r)
    {
        var students = StudentManager.Instance.GetStudentsObj(c, r);
        // StartPoint[0] belongs to the player character and the rest to students of the same
        // index, so the student list needs at least as many entries as StartPoint.
        for (int i = 1; i < StartPoint.GetLength(0); i++)
        {
            students[i].GetComponent<RigidbodyCharacterController>().TryStopAllAbilities();
            students[i].transform.SetPositionAndRotation(StartPoint[i].transform.position, StartPoint[i].transform.rotation);
            if (!students[i].activeSelf) students[i].SetActive(true);
        }
        SystemManager.Instance.m_Character.transform
            .SetPositionAndRotation(StartPoint[0].transform.position, StartPoint[0].transform.rotation);
    }

    public void GameStart()
    {
        StartTrigger.SetActive(false);
        Checked = 0;
        // Baria[0] is active only while the characters are placed, and it is off again when
        // GameStart returns.
        Baria[0].SetActive(true);
        CharacterSet(2,2);
        Baria[0].SetActive(false);
    }
    public void End()
    {
        Hide();
        gameObject.SetActive(false);
    }
    void Update()
    {
        Vector3 pos = SystemManager.Instance.m_Character.transform.position;
        // The course area is x from 15 to 232 and z from 207 to 335; leaving it hides the course
        // once, and entering resets it once.
        if (pos.x < 15 || pos.x > 232 || pos.z < 207 || pos.z > 335)
        {
            if (Checked >= 0)
            {
                Debug.Log("Hide "+pos);
                Hide();
            }
        }
        else
        {
            if(Checked < 0)
            {
                Refresh();
            }
        }

        // The timer keeps counting down while Checked is 0 or less, so it is normally already
        // spent when the first checkpoint is passed.
        if (Checked > 0 && bombTimer <= 0)
        {
            BombON();
            bombTimer = 3;
        }
        else
        {
            bombTimer -= Time.deltaTime;
        }
    }
    public void BombON()
    {
        for (int i = 0; i < BombPoint.Length; i++)
        {
            // Bomb points from (Checked-1)*2 to Checked*6 fire: Checked 1 uses 0 to 6, and Checked
            // 2 uses 2 to 12. The return ends the wave at the first point past the range.
            if (((Checked - 1) * 2) <= i)
            {
                if (i > (Checked * 6)) return;
                var grenade = ObjectPool.Spawn(Bomb, BombPoint[i].transform.position, Bomb.transform.localRotation);
                grenade.GetComponent<Grenade>().ApplyThrowForce(BombPoint[i].gameObject, Vector3.up, Vector3.zero);
            }
        }
    }
    public void CheckAdd()
    {
        Checked++;
        // With three checkpoints, the third CheckAdd makes Checked 3 and reaches Goal; before
        // that, the checkpoint at the new index is shown.
        if (Checked >= CheckPoint.GetLength(0))
        {
            Goal();
        }
        else
        {
            CheckPoint[Checked].SetActive(true);
        }
    }
    public void SegwayRide(bool visible)
    {
        // After the goal Checked equals CheckPoint.Length and no checkpoint is left to show.
        if (Checked >= 0 && Checked < CheckPoint.GetLength(0))
        {
            CheckPoint[Checked].SetActive(visible);
        }
    }
    public void Goal()
    {
        Goaled = true;
    }
}
