/*
 * Maps a character ID and a room to a SitObject. IDs come in six blocks of 16 (1–16, 17–32, up to
 * 81–96). GetID gives the position within a block, 0–15, which indexes the per-room arrays. The
 * classroom uses GetIDClassroomChair instead, which keeps the ID but adds 4 per block after the
 * first. Example: ID 20 gives OngakuChair[3] but ClassroomChair[24].
 */
using UnityEngine;

using Opsive.ThirdPersonController;
using DG.Tweening;

public class ChairManager : MonoBehaviour
{
    public SitObject[] ClassroomChair;
    public SitObject[] OngakuChair;
    public SitObject[] RikaChair;
    public SitObject[] KateikaChair;
    public SitObject[] TosyoChair;
    public SitObject[] BijutsuChair;
    public SitObject[] PCChair;
    public SitObject[] SeitokaiChair;

    public static ChairManager Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Rooms not tested here return null.
    /// </summary>
    public SitObject IDCheck(int IDnum, CharacterAI.Room room)
    {
        int xID = GetID(IDnum);

        //音楽室
        if (room == CharacterAI.Room.Ongaku)
        {
            return OngakuChair[xID];
        }

        if (room == CharacterAI.Room.Bijutsu) return BijutsuChair[xID];
        if (room == CharacterAI.Room.Rika) return RikaChair[xID];
        if (room == CharacterAI.Room.Kateika) return KateikaChair[xID];
        if (room == CharacterAI.Room.Tosyo) return TosyoChair[xID];
        if (room == CharacterAI.Room.PC) return PCChair[xID];

        //教室
        if (room == CharacterAI.Room.Classroom)
        {
            Debug.Log("ClassroomChair.GetLength(0) " + ClassroomChair.GetLength(0) + " IDnum=" + IDnum + " GetIDClassroomChair(IDnum) " + GetIDClassroomChair(IDnum));
            // Uses the spaced classroom index, not xID.
            return ClassroomChair[GetIDClassroomChair(IDnum)];
        }

        return null;
    }

    /// <summary>
    /// Block starts land at 1, 21, 41, 61, 81 and 101, leaving indices 17–20, 37–40 and so on
    /// unused. ID 96 maps to 116, so ClassroomChair needs at least 117 entries.
    /// </summary>
    public int GetIDClassroomChair(int IDnum)
    {
        if (IDnum >= 17 && IDnum < 33)
        {
            IDnum += 4;
        }
        else if (IDnum >= 33 && IDnum < 49)
        {
            IDnum += 8;
        }
        else if (IDnum >= 49 && IDnum < 65)
        {
            IDnum += 12;
        }
        else if (IDnum >= 65 && IDnum < 81)
        {
            IDnum += 16;
        }
        else if (IDnum >= 81 && IDnum < 97)
        {
            IDnum += 20;
        }
        return IDnum;
    }

    /// <summary>
    /// IDs outside 1–96 pass through unchanged, e.g. 0 stays 0 and 100 stays 100.
    /// </summary>
    public int GetID(int IDnum)
    {
        if (IDnum >= 1 && IDnum < 17)
        {
            IDnum -= 1;
        }
        else if(IDnum >= 17 && IDnum < 33)
        {
            IDnum -= 17;
        }
        else if (IDnum >= 33 && IDnum < 49)
        {
            IDnum -= 33;
        }
        else if (IDnum >= 49 && IDnum < 65)
        {
            IDnum -= 49;
        }
        else if(IDnum >= 65 && IDnum < 81)
        {
            IDnum -= 65;
        }
        else if(IDnum >= 81 && IDnum < 97)
        {
            IDnum -= 81;
        }
        return IDnum;
    }
}
