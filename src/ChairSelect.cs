/*
 * Holds one SitObject reference set in the inspector.
 */
using UnityEngine;

using Opsive.ThirdPersonController;

//ClubChair重複を避けるためにスクリプトを変更
public class ChairSelect : MonoBehaviour
{
    public SitObject ClubChair;
}
