/*
 * Runs a dress-up screen for two characters, 0 and 1. It instantiates clothing bodies, faces,
 * hair, glasses and hair accessories on demand and caches each one in a [character, item] table,
 * so that switching items only re-parents and toggles objects that already exist. The face hangs
 * under the body's humanoid head bone, and hair, glasses and accessories hang under the face, each
 * moved to a hand-tuned local offset chosen by item index, face index or prefab name. Colour edits
 * all go through one EditingMate material that the Check, Change and EditingMaterialSet methods
 * select, and each edit is stored as a palette index that GetChangeColor turns into a colour. Save
 * and Load keep these selections with Easy Save keys prefixed by character and slot, while unlock
 * flags are kept under global keys. MakeTPC_Ready detaches both faces, then each MakeTPC call
 * builds a "Player" prefab, re-attaches a face and recolours it, and the manager destroys itself
 * after the second call.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// Keeps per-character state in six-element arrays indexed by CharaNum, but ChangeGender only ever
/// moves CharaNum between 0 and 1, so only the first two entries change during normal use.
/// </summary>
public class CharaMakeManager : MonoBehaviour
{
	/// <summary>
	/// Static access point for other managers, assigned in Awake; if several instances wake, the
	/// last one assigned is the one stored.
	/// </summary>
	public static CharaMakeManager Instance;

	//着せ替え番号

	public int CharaNum = 1;

    [SerializeField]
    public GameObject CanvasPlayMovieUnlock;


    /// <summary>
    /// Resources paths of character 0's clothing prefabs, where the array position is the clothing
    /// number; an empty string marks a clothing number with no prefab. MakeTPC swaps every "Make"
    /// for "Player" to load the playable variant of the same outfit.
    /// </summary>
    string[] ClothStrBoy= new string[]{
		"CharaMakeBoy/Boku(Make",
		"",
		"CharaMakeBoy/swim_otoko(Make",
		"CharaMakeBoy/enji_otoko (Make",
		"CharaMakeBoy/costume_dog(Make",
		"CharaMakeBoy/cosutume_cat(Make",
		"CharaMakeBoy/sentai_otoko(Make",
		"CharaMakeBoy/MobMan_Hakutyou2(Make",
		"",
		"",
		"",
		"",
		"CharaMakeBoy/taxido_otoko(Make",
		"",
		"CharaMakeBoy/Boku_Body_ShifukuT(Make",
		"CharaMakeBoy/otoko_shifuku_tanpan(Make",
		"",
		"CharaMakeBoy/Boku_YukataBodyOnly(Make",
		"CharaMakeBoy/Boku_BodyGakuran(Make"
	};
	/// <summary>
	/// Resources paths for character 1, copied into row 1 of ClothStrs; entries 4 and 5 load the
	/// same prefabs from the CharaMakeBoy folder as character 0's list.
	/// </summary>
	string[] ClothStrGirl = new string[] {
		"CharaMakeGirl/tamakiItokoBody(Make",
		"CharaMakeGirl/MobGirlGymCloth(Make",
		"CharaMakeGirl/Girl_SwimSchool(Make",
		"CharaMakeGirl/2_enji_f(Make",
		"CharaMakeBoy/costume_dog(Make",
		"CharaMakeBoy/cosutume_cat(Make",
		"CharaMakeGirl/2_sentai(Make",
		"CharaMakeGirl/MobGirl_Hakutyou(Make",
		"CharaMakeGirl/MobGirl_Nurse (Make",
		"",
		"",
		"",
		"CharaMakeGirl/2_sifuku_red_onepi 1 (Make",
		"CharaMakeGirl/2_sifuku_white_brausu (Make",
		"CharaMakeGirl/MobGirl_Weding2 (Make",
		"CharaMakeGirl/tamakiYukataBody(Make",
		"CharaMakeGirl/tamakiItokoSailor(Make"
	};
	/// <summary>
	/// Display names per character; Start and ChangeGender pass them through Localize.FindName into
	/// the input field, SetName overwrites the current one, and Save and Load store it under the
	/// character's key prefix.
	/// </summary>
	[SerializeField]
	public string[] Cname = new string[] {
		"Taiga Yuki",
		"Rina Tamaki"
	};
	/// <summary>
	/// Per-character flag that SetName raises once the player has typed a name; it is saved and
	/// loaded next to the name.
	/// </summary>
	public bool[] CnameChange = new bool[2];
	/// <summary>
	/// Resource paths indexed [character, clothing number], filled in Awake from the two lists
	/// above (19 and 17 entries); the remaining columns up to 30 stay null.
	/// </summary>
	string[,] ClothStrs = new string[2,30];

	//髪
	[SerializeField]
	public List<ValueList> Hair = new List<ValueList>(6);
	/// <summary>
	/// Wraps one prefab array per character so the Inspector can edit what is really a jagged
	/// array; callers read Hair[CharaNum].List[index] or Face[CharaNum].List[index] as the prefab
	/// to instantiate.
	/// </summary>
	[System.Serializable]
	public class ValueList
	{
		/// <summary>
		/// The 30 empty slots here are only a default; Inspector data or the constructor argument
		/// replaces the whole array.
		/// </summary>
		public GameObject[] List = new GameObject[30];
		/// <summary>
		/// Stores the given array as it is, so later changes through either reference show in both.
		/// </summary>
		public ValueList(GameObject[] list)
		{
			List = list;
		}
	}
	//顔
	[SerializeField]
	public List<ValueList> Face = new List<ValueList>(6);
	//服
	[SerializeField]
	public List<ValueList> Clothing = new List<ValueList>(6);
	//服TPC
	[SerializeField]
	public List<ValueList> ClothingTPC = new List<ValueList>(6);
	//髪
	[SerializeField]
	public List<GameObject> HairAcce = new List<GameObject>();
	//眼鏡
	[SerializeField]
	public List<GameObject> Glasses = new List<GameObject>();



	/// <summary>
	/// Clothing number currently worn by each character; it is also the column used in the clothing
	/// colour tables and in MateUVOffsetNum, and it is written only after the old body has been
	/// hidden.
	/// </summary>
	[HideInInspector]
	public int[] ClothNum = new int[6];
	int[] FaceNum = new int[6];
	int[] HairNum = new int[6];
	/// <summary>
	/// Last palette index chosen for hair while the canvas is open; Load replaces the whole array
	/// when the key exists.
	/// </summary>
	int[] HairColor = new int[6];
	int[] GlassesNum = new int[6];
	int[] HairAcceNum = new int[6];
	int[] AcceNum = new int[6];
	/// <summary>
	/// Eye colour choice per character, 0 to 10, as interpreted by ChangeEyeMate; Load replaces the
	/// whole array and replays the entry of the loaded character.
	/// </summary>
	int[] EyeColorNum = new int[6];

	/// <summary>
	/// Up to three sub-objects of the current clothing (hair accessory, mask, body accessory),
	/// taken from its MaterialChangeColorInfo and refilled by ClothOptionPosSet; Start reallocates
	/// the array, so Inspector values are dropped.
	/// </summary>
	[SerializeField]
	public GameObject[] ClothOption = new GameObject[3];
	/// <summary>
	/// Humanoid head bone used to find where a face is attached on any clothing body.
	/// </summary>
	HumanBodyBones HeadBone = HumanBodyBones.Head;
	/// <summary>
	/// Faces that MakeTPC_Ready detached, indexed by character, with their local position, scale
	/// and rotation saved at the moment of detaching so MakeTPC can restore them under the new
	/// body's head bone.
	/// </summary>
	public GameObject[] FaceTPC = new GameObject[10];
	Vector3[] FaceTPCPos = new Vector3[10];
	Vector3[] FaceTPCScale = new Vector3[10];
	Quaternion[] FaceTPCQ = new Quaternion[10];

	public GameObject[] Character;
	public GameObject[] JetPack;

	/// <summary>
	/// Cache of instantiated clothing bodies indexed [character, clothing number]; each body is
	/// created once and after that only shown or hidden.
	/// </summary>
	GameObject[,] ClothingI = new GameObject[6, 50];
	/// <summary>
	/// Cache of instantiated faces [character, face number]; each one is renamed "face" when
	/// created.
	/// </summary>
	GameObject[,] FaceI = new GameObject[6, 50];
	[HideInInspector]
	public GameObject[,] HairI = new GameObject[6, 50];
	[HideInInspector]
	public GameObject[,] GlassesI = new GameObject[6, 50];
	[HideInInspector]
	public GameObject[,] HairAcceI = new GameObject[6, 50];
	/// <summary>
	/// The "pupil" child of the current face; EditingMaterialSetEye reads its material, so it is
	/// looked up again each time the face or character changes.
	/// </summary>
	public GameObject Eye;

	/// <summary>
	/// Colour tables indexed [item number, material slot] that hold palette indices for
	/// GetChangeColor, where -1 means not chosen yet. Start allocates 30 rows for clothing and hair
	/// and 20 rows for glasses and accessories, each with 3 slots, and Load may swap in saved
	/// arrays.
	/// </summary>
	public int[,] ClothMateColorBoy;
	public int[,] ClothMateColorGirl;
	public int[,] HairMateColorBoy;
	public int[,] HairMateColorGirl;
	public int[,] GlassMateColor;
	public int[,] AcceMateColor;

	/// <summary>
	/// Fallback face position used by FacePosSet when the clothing name matches none of its cases.
	/// </summary>
	Vector3 HeadPos;

	/// <summary>
	/// Material array of whichever item was last picked for editing; ChangeEditingMaterial picks
	/// from it, and ChangeColor checks its length to decide which clothing slot records the colour.
	/// </summary>
	Material[] m_Mate;
	/// <summary>
	/// The only material that ChangeColor and ChangeEyeMate write to, so one of the selection
	/// methods must set it before either runs.
	/// </summary>
	Material EditingMate;

	/// <summary>
	/// Colour palette panel, hidden whenever the current item has no material to edit or uses
	/// texture offsets instead.
	/// </summary>
	[SerializeField]
	GameObject ScrollViewColor;
	/// <summary>
	/// Button shown instead of the palette when the clothing's MaterialChangeColorInfo lists
	/// texture offsets.
	/// </summary>
	[SerializeField]
	GameObject ButtonUVOffset;
	/// <summary>
	/// Chosen texture offset index per [character, clothing number]; ClothUVOffsetSet advances it
	/// and ClothUVOffsetApply re-applies it.
	/// </summary>
	int[,] MateUVOffsetNum = new int[10, 30];

	/// <summary>
	/// Pair of buttons that switch editing between the first and second material; the button that
	/// is not interactable marks the material being edited, and ChangeColor reads ButtonMate1's
	/// state to choose the colour slot.
	/// </summary>
	[SerializeField]
	GameObject ButtonMate1;
	[SerializeField]
	GameObject ButtonMate2;

	/// <summary>
	/// Panel that ShowEyeMate toggles for the eye colour choices.
	/// </summary>
	[SerializeField]
	GameObject ScrollViewEyeMate;

	[SerializeField]
	Transform HideTarget;
	/// <summary>
	/// Camera look-at targets per character for the face view and the body view, indexed by
	/// CharaNum.
	/// </summary>
	[SerializeField]
	Transform[] CameraTargetFace;
	[SerializeField]
	Transform[] CameraTargetBody;
	/// <summary>
	/// Cleared in Update whenever the pointer is outside the rotation area.
	/// </summary>
	float MouseXpre = 0f;
	/// <summary>
	/// Head bone of the current body, set by GetCharaHeadTrm and used by MakeBaseChara; MakeTPC
	/// declares a local variable with the same name, which hides this field inside that method.
	/// </summary>
	Transform Headtrm;


	/// <summary>
	/// Unlock flags where true means locked; Awake replaces all of them with fresh arrays, so
	/// values set in the Inspector are overwritten, and LoadUnLock may then replace them with saved
	/// ones.
	/// </summary>
	[SerializeField]
	bool[] LockHairGirl;
	[SerializeField]
	bool[] LockHairBoy;
	[SerializeField]
	bool[] LockClothingGirl;
	[SerializeField]
	bool[] LockFaceGirl;
	[SerializeField]
	bool[] LockFaceBoy;
	[SerializeField]
	bool[] LockClothingBoy;
	[SerializeField]
	bool[] LockHairAcce;
	[SerializeField]
	bool[] LockGlasses;

	/// <summary>
	/// Character that was on screen when MakeTPC_Ready began; if it was not character 0, the
	/// detached face of character 0 is hidden.
	/// </summary>
	int StartCharaNum;
	/// <summary>
	/// Clothing materials captured by MakeTPC_Ready (at most two per character) and recoloured by
	/// MakeTPC; each call of MakeTPC_Ready appends to them again.
	/// </summary>
	List<Material> ClothMateBoy = new List<Material>();
	List<Material> ClothMateGirl = new List<Material>();

	/// <summary>
	/// Counts MakeTPC calls; when the count reaches MakeTPCDestroyMax, which is 2 (one call per
	/// character), the manager destroys its own GameObject.
	/// </summary>
	int MakeTPCDestroyCnt = 0;
	int MakeTPCDestroyMax = 2;

	/// <summary>
	/// Tells ChangeColor which table records the chosen index; None makes it infer the kind from
	/// the open canvas.
	/// </summary>
	public enum Type
	{
		None,
		Cloth,
		Face,
		Hair,
		Glasses,
		HairAcce
	}

	/// <summary>
	/// Kinds of ability description, matching the Setumei panels that CheckClothAbility and
	/// AbilitySetumeiReset toggle on the canvas.
	/// </summary>
	public enum Setumei
	{
		SpecialAttack,
		NoWeapons,
		AttackPower,
		JumpPower,
		MoveSpeed,
		LifeUp
	}

	/// <summary>
	/// Runs before Start: publishes the instance, copies clothing paths into ClothStrs and builds
	/// default unlock flags; Start then depends on ClothStrs being filled.
	/// </summary>
	void Awake()
	{
		Instance = this;
		// Resets the global time scale to normal speed, so animation and tweens run even if an
		// earlier screen had paused time.
		Time.timeScale = 1f;

		//とりあえず
		for (int i = 0; i < ClothStrBoy.GetLength(0);i++)
		{
			// Row 0 takes the 19 entries of character 0's list and row 1 the 17 entries of
			// character 1's list; both fit the 30 columns.
			ClothStrs[0,i] = ClothStrBoy[i];
		}
		for (int i = 0; i < ClothStrGirl.GetLength(0); i++)
		{
			ClothStrs[1,i] = ClothStrGirl[i];
		}

		// Hair, face, accessory and glasses arrays get 20 entries and the clothing arrays get 30;
		// these lengths bound the indices that GetisLock and Unlock accept before an index error.
		LockHairGirl = new bool[20];
		LockHairBoy = new bool[20];
		LockClothingGirl = new bool[30];
		LockFaceGirl = new bool[20];
		LockFaceBoy = new bool[20];
		LockClothingBoy = new bool[30];
		LockHairAcce = new bool[20];
		LockGlasses = new bool[20];

		// Runs over the 20 entries of LockHairGirl, so clothing entries 20 to 29 are not visited
		// and keep their default false (unlocked); the face arrays are not written at all and stay
		// all false.
		for (int i = 0; i < LockHairGirl.GetLength(0); i++)
        {
			// Index 0 is open for every category.
			if (i == 0)
            {
				LockHairGirl[i] = false;
				LockHairBoy[i] = false;
				LockClothingGirl[i] = false;
				LockClothingBoy[i] = false;
				LockHairAcce[i] = false;
				LockGlasses[i] = false;
			}
			else if(i == 1)
            {
				LockHairGirl[i] = false;
				LockHairBoy[i] = false;
				LockClothingGirl[i] = false;
				LockClothingBoy[i] = false;
				// Index 1 is open for hair and clothing but locked for accessories and glasses.
				LockHairAcce[i] = true;
				LockGlasses[i] = true;
			}
			else
			{
				// Every index from 2 up starts locked until an Unlock method or saved flags open
				// it.
				LockHairGirl[i] = true;
				LockHairBoy[i] = true;
				LockClothingGirl[i] = true;
				LockClothingBoy[i] = true;
				LockHairAcce[i] = true;
				LockGlasses[i] = true;
			}
		}

		for (int i = 0; i < MateUVOffsetNum.GetLength(0); i++)
		{
			for (int j = 0; j < MateUVOffsetNum.GetLength(1); j++)
			{
				MateUVOffsetNum[i, j] = 0;
			}
		}
	}
	// Use this for initialization
	void Start()
	{
		// Keeps this manager's GameObject alive across scene loads, which MakeTPC relies on when
		// it builds characters for the next scene.
		DontDestroyOnLoad(this);
		//色
		ClothMateColorBoy = new int[30, 3];
		ClothMateColorGirl = new int[30, 3];
		HairMateColorBoy = new int[30, 3];
		HairMateColorGirl = new int[30, 3];
		AcceMateColor = new int[20, 3];
		GlassMateColor = new int[20, 3];

		for (int i = 0; i < ClothMateColorBoy.GetLength(0); i++)
		{
			for (int j = 0; j < ClothMateColorBoy.GetLength(1); j++)
			{
				ClothMateColorBoy[i, j] = -1;
			}
		}
		for (int i = 0; i < ClothMateColorGirl.GetLength(0); i++)
		{
			for (int j = 0; j < ClothMateColorGirl.GetLength(1); j++)
			{
				ClothMateColorGirl[i, j] = -1;
			}
		}
		for (int i = 0; i < HairMateColorBoy.GetLength(0); i++)
		{
			for (int j = 0; j < HairMateColorBoy.GetLength(1); j++)
			{
				HairMateColorBoy[i, j] = -1;
			}
		}
		for (int i = 0; i < HairMateColorGirl.GetLength(0); i++)
		{
			for (int j = 0; j < HairMateColorGirl.GetLength(1); j++)
			{
				HairMateColorGirl[i, j] = -1;
			}
		}

		for (int i = 0; i < AcceMateColor.GetLength(0); i++)
		{
			for (int j = 0; j < AcceMateColor.GetLength(1); j++)
			{
				AcceMateColor[i, j] = -1;
			}
		}
		for (int i = 0; i < GlassMateColor.GetLength(0); i++)
		{
			for (int j = 0; j < GlassMateColor.GetLength(1); j++)
			{
				GlassMateColor[i, j] = -1;
			}
		}



		// Fresh arrays drop any Inspector values; ClothOptionPosSet and MakeTPC_Ready fill them
		// later.
		ClothOption = new GameObject[3];
		FaceTPC = new GameObject[10];


		// Builds the default rig for the current character first, because Load replays saved
		// choices through the Change methods, which need existing face and hair objects; without a
		// save, only the hair start colour is seeded.
		MakeBaseChara();
		if (!Load(CharaNum))
		{
			SetAllBeginColor();
		}

		// The canvas manager is null-checked here and in most methods because this manager also
		// runs where that canvas is absent.
		if (CharaMakeCanvasManager.Instance != null)
		{
			CharaMakeCanvasManager.Instance.ShowCloth();
			CharaMakeCanvasManager.Instance.ButtonRefresh("Cloth", CharaNum);
		}


		if(InputManager.Instance != null)
        {
			// Shows the localized form of the current character's name in the name input field.
			InputManager.Instance.inputField.text = Localize.Instance.FindName(Cname[CharaNum]);
        }
	}

	/// <summary>
	/// Builds the default body, face and hair for CharaNum and links them as body head bone, then
	/// face, then hair. The body is loaded from path 0 of the character's row but cached under
	/// ClothNum[CharaNum], which is 0 for a character not yet loaded; face and hair use entry 0 of
	/// their prefab lists in the same way.
	/// </summary>
	void MakeBaseChara()
	{
		if (ClothingI[CharaNum, ClothNum[CharaNum]] == null)
		{
			// Spawned at the origin with no rotation and made active, so GetCharaHeadTrm can read
			// the head bone straight away.
			ClothingI[CharaNum, ClothNum[CharaNum]] = Instantiate(Resources.Load(ClothStrs[CharaNum, 0])) as GameObject;
			ClothingI[CharaNum, ClothNum[CharaNum]].transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
			ClothingI[CharaNum, ClothNum[CharaNum]].SetActive(true);
		}

		// Must run after the body exists and before the face is parented, since it sets Headtrm.
		GetCharaHeadTrm();

		if (FaceI[CharaNum, FaceNum[CharaNum]] == null)
		{
			FaceI[CharaNum, FaceNum[CharaNum]] = Instantiate(Face[CharaNum].List[0]);
			FaceI[CharaNum, FaceNum[CharaNum]].name = "face";
		}
		// Re-parented even when the face was cached, so an existing face follows the current body.
		FaceI[CharaNum, FaceNum[CharaNum]].transform.SetParent(Headtrm);

		if (HairI[CharaNum, HairNum[CharaNum]] == null)
		{
			HairI[CharaNum, HairNum[CharaNum]] = Instantiate(Hair[CharaNum].List[0]);
		}
		// Hair is parented to the face, so hair moves with any later face move and is carried
		// along when ChangeClothing moves the face.
		HairI[CharaNum, HairNum[CharaNum]].transform.SetParent(FaceI[CharaNum, FaceNum[CharaNum]].transform);

		// FacePosSet takes the clothing number because face offsets depend on the outfit;
		// HairPosSet then places hair relative to the face.
		FacePosSet(ClothNum[CharaNum]);
		HairPosSet(HairNum[CharaNum]);
		FaceI[CharaNum, FaceNum[CharaNum]].SetActive(true);
		HairI[CharaNum, HairNum[CharaNum]].SetActive(true);

		// Every face prefab needs a direct child named "pupil"; Find returns null otherwise and
		// reading gameObject then throws.
		Eye = FaceI[CharaNum, FaceNum[CharaNum]].transform.Find("pupil").gameObject;
	}

	/// <summary>
	/// Seeds the current hair's row in the hair colour table of the current character from
	/// MaterialChangeColorInfo.StartColorNum, but only while slot 0 of that row is -1, so colours
	/// the player chose are never overwritten. StartColorNum is copied entry by entry into a row of
	/// 3 slots.
	/// </summary>
	void HairSetBeginColor()
    {
		if (CharaNum == 0 && HairMateColorBoy[HairNum[CharaNum], 0] == -1)
		{
			var MaterialInfo = HairI[CharaNum, HairNum[CharaNum]].GetComponent<MaterialChangeColorInfo>();
			if (MaterialInfo != null)
			{
				MaterialInfo.SetStartColor();
				for (int i = 0; i < MaterialInfo.StartColorNum.GetLength(0); i++)
				{
					HairMateColorBoy[HairNum[CharaNum], i] = MaterialInfo.StartColorNum[i];
				}
			}
		}
		if (CharaNum == 1 && HairMateColorGirl[HairNum[CharaNum], 0] == -1)
		{
			var MaterialInfo = HairI[CharaNum, HairNum[CharaNum]].GetComponent<MaterialChangeColorInfo>();
			if (MaterialInfo != null)
			{
				MaterialInfo.SetStartColor();
				for (int i = 0; i < MaterialInfo.StartColorNum.GetLength(0); i++)
				{
					HairMateColorGirl[HairNum[CharaNum], i] = MaterialInfo.StartColorNum[i];
				}
			}
		}
	}

	/// <summary>
	/// Stores the typed name for the current character and marks it as changed; it is only
	/// persisted when Save runs.
	/// </summary>
	public void SetName(string str)
	{
		Cname[CharaNum] = str;
		CnameChange[CharaNum] = true;
	}

	/// <summary>
	/// Shows the banner ad only while the dress-up canvas exists; OnDisable hides it under the same
	/// condition.
	/// </summary>
	private void OnEnable()
	{
		if (CharaMakeCanvasManager.Instance != null && AdmobManager.Instance != null)
		{
			AdmobManager.Instance.AdmobBannerShow();
		}
	}

    private void OnDisable()
    {
		if (CharaMakeCanvasManager.Instance != null && AdmobManager.Instance != null)
		{
			AdmobManager.Instance.AdmobBannerHide();
		}
	}

    /// <summary>
    /// Only the hair start colour is seeded when a character has no save; clothing start colours
    /// are seeded in ChangeClothing the first time a body is selected.
    /// </summary>
    void SetAllBeginColor()
	{
		//髪の色
		HairSetBeginColor();
	}


	/// <summary>
	/// Hides the current body, flips CharaNum 0 to 1 or 1 to 0, builds and loads the other
	/// character the first time it is shown, then refreshes camera, material buttons, open panels,
	/// pupil reference, colour window, name field and second material button. Example: CharaNum 1
	/// becomes 2, which is above 1 and wraps to 0.
	/// </summary>
	public void ChangeGender()
	{
		//消す
		ClothingI[CharaNum, ClothNum[CharaNum]].SetActive(false);
			CharaNum++;
			if (CharaNum > 1)
			{
				CharaNum = 0;
			}
		// A null body here means this character has never been built, so this branch runs only
		// once per character.
		if (ClothingI[CharaNum, ClothNum[CharaNum]] == null)
		{
			//作る
			MakeBaseChara();
			if (!Load(CharaNum))
			{
				SetAllBeginColor();
			}
		}
		//キャラ表示
		ClothingI[CharaNum, ClothNum[CharaNum]].SetActive(true);

		// Frames the body when the clothing canvas is open and the face for every other canvas.
		if (CharaMakeCanvasManager.Instance != null)
		{
			if (CharaMakeCanvasManager.Instance.isActiveCanvasCloth())
			{
				CameraTargetToBody();
			}
			else
			{
				CameraTargetToFace();
			}
		}

		//ボタン拡張パネル初期化
		if(CharaMakeCanvasManager.Instance != null)
        {
			if(CharaMakeCanvasManager.Instance.isActiveCanvasHair())
            {
				// Selects the hair material and shows its panel, since the hair canvas stays open
				// across the switch.
				EditingMaterialSetHair(true);
			}
        }

		//着せ替えキャンバスの表示更新
		if (CharaMakeCanvasManager.Instance != null)
		{
			if (CharaMakeCanvasManager.Instance.isActiveCanvasCloth())
			{
				CharaMakeCanvasManager.Instance.ShowCloth();
			}
			if (CharaMakeCanvasManager.Instance.isActiveCanvasHair())
			{
				CharaMakeCanvasManager.Instance.ShowHair();
			}
		}

		// Looked up again because the other character has its own face and pupil.
		Eye = FaceI[CharaNum, FaceNum[CharaNum]].transform.Find("pupil").gameObject;

		if (CharaMakeCanvasManager.Instance != null)
		{
			// ClothColorWindowRedraw itself checks which canvas is open before touching clothing
			// panels.
			ClothColorWindowRedraw();
		}

		if (InputManager.Instance != null)
		{
			InputManager.Instance.inputField.text = Localize.Instance.FindName(Cname[CharaNum]);
		}

		// Makes the second material button clickable again, which ChangeEditingMaterial reads as
		// "first material being edited".
		if (ButtonMate2 != null)
		{
			ButtonMate2.GetComponent<Button>().interactable = true;
		}
	}

	//TitlePlayer
	public void MakeTPC_Ready()
	{
		// Captures both characters' faces and current clothing materials so MakeTPC can rebuild
		// them on new bodies. Character 0's face is built first if missing, which leaves CharaNum
		// at 0 with that body hidden; character 1's face is read directly and must already exist.
		if (AdmobManager.Instance != null)
		{
			AdmobManager.Instance.AdmobBannerHide();
		}

		// Recorded before CharaNum may be changed below.
		StartCharaNum = CharaNum;

		//TPC服
		int cn = 0;
		// A null face means character 0 has never been built.
		if (FaceI[cn, FaceNum[cn]] == null)
		{
			CharaNum = 0;
			MakeBaseChara();
			ClothingI[CharaNum, ClothNum[CharaNum]].SetActive(false);
		}

		// Local position, rotation and scale are saved before detaching, because detaching from
		// the head bone changes the local values.
		FaceTPC[cn] = FaceI[cn, FaceNum[cn]];
		FaceTPCPos[cn] = FaceI[cn, FaceNum[cn]].transform.localPosition;
		FaceTPCQ[cn] = FaceI[cn, FaceNum[cn]].transform.localRotation;
		FaceTPCScale[cn] = FaceI[cn, FaceNum[cn]].transform.localScale;
		// Detached to the scene root, because DontDestroyOnLoad only keeps root objects, and this
		// face must survive the body it came from.
		FaceTPC[cn].transform.SetParent(null);
		// Character 0's face stays visible only if it was the character on screen.
		if (StartCharaNum != cn)
        {
			FaceTPC[cn].SetActive(false);
        }
		
		DontDestroyOnLoad(FaceTPC[cn]);

		// Always true at this point, since cn was set to 0; up to the first two clothing materials
		// are captured.
		if (cn == 0)
		{
			MaterialChangeColorInfo boyInfo;
			boyInfo = ClothingI[cn, ClothNum[cn]].GetComponent<MaterialChangeColorInfo>();
			if (boyInfo != null)
			{
				if (boyInfo.m_mate != null)
				{
					if (boyInfo.m_mate != null && boyInfo.m_mate.GetLength(0) > 0)
					{
						ClothMateBoy.Add(boyInfo.m_mate[0]);
						if (boyInfo.m_mate.GetLength(0) > 1)
						{
							ClothMateBoy.Add(boyInfo.m_mate[1]);
						}
					}
				}
			}
		}


		// Moves on to character 1, which is handled the same way except that its face is always
		// left visible.
		cn++;
		MaterialChangeColorInfo girlInfo;
		girlInfo = ClothingI[cn, ClothNum[cn]].GetComponent<MaterialChangeColorInfo>();
		if (girlInfo != null)
		{
			if (girlInfo.m_mate != null)
			{
				if (girlInfo.m_mate != null && girlInfo.m_mate.GetLength(0) > 0)
				{
					ClothMateGirl.Add(girlInfo.m_mate[0]);
					if (girlInfo.m_mate.GetLength(0) > 1)
					{
						ClothMateGirl.Add(girlInfo.m_mate[1]);
					}
				}
			}
		}

		FaceTPC[cn] = FaceI[cn, FaceNum[cn]];
		FaceTPCPos[cn] = FaceI[cn, FaceNum[cn]].transform.localPosition;
		FaceTPCQ[cn] = FaceI[cn, FaceNum[cn]].transform.localRotation;
		FaceTPCScale[cn] = FaceI[cn, FaceNum[cn]].transform.localScale;
		FaceTPC[cn].transform.SetParent(null);
		DontDestroyOnLoad(FaceTPC[cn]);

	}
	/// <summary>
	/// Builds the playable body for character cnum after MakeTPC_Ready. The path is the clothing
	/// path with every "Make" replaced by "Player": "CharaMakeBoy/swim_otoko(Make" becomes
	/// "CharaPlayerBoy/swim_otoko(Player", folder included. Status is copied from
	/// SystemManager.ChangeCharacter[cnum], the saved face goes under the new head bone, colours
	/// and texture offset are applied, and the body is registered with CharaMakeTPCManager.
	/// </summary>
	public void MakeTPC(int cnum)
	{
		//Destroyサイクルを管理
		MakeTPCDestroyCnt++;

		//Charaはまるごと		
		GameObject cha = Instantiate(Resources.Load(ClothStrs[cnum,ClothNum[cnum]].Replace("Make","Player"), typeof(GameObject))) as GameObject;

		//ステータスがわりと必要
		cha.GetComponent<CharacterStatus>().DeepCopy(SystemManager.Instance.ChangeCharacter[cnum].GetComponent<CharacterStatus>(), false, false);

		// Kept across scene loads like the detached faces.
		DontDestroyOnLoad(cha);
		cha.SetActive(true);

		//顔部分
		Transform Headtrm = cha.GetComponent<Animator>().GetBoneTransform(HeadBone);

		// Restores the local transform saved in MakeTPC_Ready, so the face sits on the new body as
		// it did on the dress-up body.
		FaceTPC[cnum].SetActive(true);
		FaceTPC[cnum].transform.SetParent(Headtrm);
		FaceTPC[cnum].transform.localPosition = FaceTPCPos[cnum];
		FaceTPC[cnum].transform.localRotation = FaceTPCQ[cnum];
		FaceTPC[cnum].transform.localScale = FaceTPCScale[cnum];

		//色
		if (cnum == 0)
		{
			// Material list position i is also the colour slot, so slot 0 colours the first
			// captured material and slot 1 the second; the row is the character's current clothing
			// number.
			for (int i = 0; i < ClothMateBoy.Count; i++)
			{
				if (ClothMateColorBoy[ClothNum[cnum], i] != -1)
				{
					ClothMateBoy[i].SetColor("_Color", GetChangeColor(ClothMateColorBoy[ClothNum[cnum], i]));
				}
			}
		}
		
		if (cnum == 1)
		{
			for (int i = 0; i < ClothMateGirl.Count; i++)
			{
				if (ClothMateColorGirl[ClothNum[cnum], i] != -1)
				{
					ClothMateGirl[i].SetColor("_Color", GetChangeColor(ClothMateColorGirl[ClothNum[cnum], i]));
				}
			}
		}

		// Texture offsets are set through this body's own MaterialChangeColorInfo with the index
		// stored for the current clothing.
		ClothUVOffsetApply(cnum, cha);

        CharaMakeTPCManager.Instance.Characters [cnum] = cha;

		// After the second call (one per character) the count equals the maximum of 2 and this
		// manager removes its own GameObject.
		if (MakeTPCDestroyCnt == MakeTPCDestroyMax)
        {
			Object.Destroy(this.gameObject);
        }
	}

	/// <summary>
	/// Writes every per-character array whole under keys like "_Chara1_Slot0FaceNum" (cnum 1, Slot
	/// 0), so entries of the other character are saved too; Load reads only entry cnum. Clothing
	/// and hair colours come from the table of the character being saved, while accessory, glasses
	/// and texture offset tables are shared and saved under each character's prefix.
	/// </summary>
	public void Save(int cnum)
	{
		var prefix = GetKeyOption(cnum);
        ES3.Save(prefix + "FaceNum", FaceNum);
        ES3.Save(prefix + "ClothNum", ClothNum);
        ES3.Save(prefix + "HairNum", HairNum);
        ES3.Save(prefix + "HairColor", HairColor);
        ES3.Save(prefix + "GlassesNum", GlassesNum);
        ES3.Save(prefix + "HairAcceNum", HairAcceNum);
		ES3.Save(prefix + "AcceNum", AcceNum);
        ES3.Save(prefix + "EyeColorNum", EyeColorNum);

		if (cnum == 0)
			ES3.Save(prefix + "ClothMateColor", ClothMateColorBoy);
		if (cnum == 1)
			ES3.Save(prefix + "ClothMateColor", ClothMateColorGirl);
		ES3.Save(prefix + "AcceMateColor", AcceMateColor);
		ES3.Save(prefix + "GlassMateColor", GlassMateColor);
		if (cnum == 0)
			ES3.Save(prefix + "HairMateColor", HairMateColorBoy);
		if (cnum == 1)
			ES3.Save(prefix + "HairMateColor", HairMateColorGirl);
		ES3.Save(prefix + "MateUVOffsetNum",MateUVOffsetNum);

		ES3.Save(prefix + "Cname", Cname[cnum]);
		ES3.Save(prefix + "CnameChange", CnameChange[cnum]);

		// Unlock flags are global and are written on every Save as well as on every Unlock.
		SaveUnlock();

	}
    /// <summary>
    /// Returns false when no FaceNum key exists for this character and slot, so the caller seeds
    /// default colours instead. Otherwise it reads the saved arrays and replays them through
    /// ChangeHair, ChangeGlasses, ChangeHairAcce, ChangeEyeMate, ChangeFace and ChangeClothing, so
    /// objects are built, parented and placed as if the player had picked them.
    /// </summary>
    public bool Load(int cnum)
    {
        var prefix = GetKeyOption(cnum);
        var key = prefix + "FaceNum";
        if (!ES3.KeyExists(key))
        {
            return false;
        }

        // Read into a local rather than FaceNum, because ChangeFace compares against the current
        // index and updates FaceNum itself.
        int[] savedFaceNum = ES3.Load<int[]>(key);

        key = prefix + "ClothNum";
        int[] savedClothNum = null;
        if (ES3.KeyExists(key))
        {
            savedClothNum = ES3.Load<int[]>(key);
        }

        key = prefix + "HairNum";
        int[] savedHairNum = null;
        if (ES3.KeyExists(key))
        {
            savedHairNum = ES3.Load<int[]>(key);
        }
        //髪の色
        key = prefix + "HairColor";
		// Hair colour and eye colour indices are assigned straight to the fields; the other
		// indices go through the Change methods below.
		if (ES3.KeyExists(key))
		{
			HairColor = ES3.Load<int[]>(key);
		}

		key = prefix + "GlassesNum";
        int[] savedGlassesNum = null;
        if (ES3.KeyExists(key))
        {
            savedGlassesNum = ES3.Load<int[]>(key);
        }

        key = prefix + "HairAcceNum";
        int[] savedHairAcceNum = null;
        if (ES3.KeyExists(key))
        {
            savedHairAcceNum = ES3.Load<int[]>(key);
        }

        key = prefix + "EyeColorNum";
        if (ES3.KeyExists(key))
        {
			EyeColorNum = ES3.Load<int[]>(key);
		}

		//衣装のマテリアル
		key = prefix + "ClothMateColor";
        // Loaded only into the table of the character being loaded, since Save writes that
        // character's own table under its prefix.
        if (cnum ==0 && ES3.KeyExists(key))
        {
			ClothMateColorBoy = ES3.Load<int[,]>(key);
		}
		if (cnum == 1 && ES3.KeyExists(key))
		{
			ClothMateColorGirl = ES3.Load<int[,]>(key);
		}
		key = prefix + "HairMateColor";
		if (cnum == 0 && ES3.KeyExists(key))
		{
			HairMateColorBoy = ES3.Load<int[,]>(key);
		}
		if (cnum == 1 && ES3.KeyExists(key))
		{
			HairMateColorGirl = ES3.Load<int[,]>(key);
		}

		// The shared texture offset table is only loaded when character 1 is loaded.
		if (cnum == 1)
		{
			key = prefix + "MateUVOffsetNum";
			if (ES3.KeyExists(key))
			{
				MateUVOffsetNum = ES3.Load<int[,]>(key);
			}
        }
		
		key = prefix + "AcceMateColor";
		if (ES3.KeyExists(key))
		{
			AcceMateColor = ES3.Load<int[,]>(key);
		}
		key = prefix + "GlassMateColor";
		if (ES3.KeyExists(key))
		{
			GlassMateColor = ES3.Load<int[,]>(key);
		}

		key = prefix + "Cname";
		if (ES3.KeyExists(key))
		{
			Cname[cnum] = ES3.Load<string>(key);
		}
		key = prefix + "CnameChange";
		if (ES3.KeyExists(key))
		{
			CnameChange[cnum] = ES3.Load<bool>(key);
		}



		// ChangeHair returns at once when the saved index equals the current one, leaving the hair
		// already built by MakeBaseChara in place.
		if (savedHairNum != null)
			{
				ChangeHair(savedHairNum[cnum]);
			}

			// Points EditingMate at the hair material so that ChangeColor, given the hair type,
			// recolours the hair.
			EditingMaterialSetHair(false);
			if (cnum == 0)
            {
				// Slot 0 of the hair row holds the colour; -1 means no colour was ever chosen, so
				// the prefab's own colour stays.
				if (HairMateColorBoy[savedHairNum[cnum], 0] != -1)
				{
					ChangeColor(HairMateColorBoy[savedHairNum[cnum], 0], Type.Hair);
				}
			}
			else if (cnum == 1)
			{
				if (HairMateColorGirl[savedHairNum[cnum], 0] != -1)
				{
					ChangeColor(HairMateColorGirl[savedHairNum[cnum], 0], Type.Hair);
				}
			}

		// EditingMate is cleared first so the check after ChangeGlasses shows whether the glasses
		// set a material; ChangeGlasses sets it only when ButtonMate1 exists and the glasses have
		// materials, and leaves it null when the index was already current.
		if (savedGlassesNum != null)
			{
				EditingMate = null;
				ChangeGlasses(savedGlassesNum[cnum]);
				if (EditingMate != null)
				{
					// ChangeColor returns immediately for -1, so glasses never coloured keep their
					// prefab colour.
					ChangeColor(GlassMateColor[savedGlassesNum[cnum], 0], Type.Glasses);
				}
			}
            else
            {
				// With no saved glasses, asks for index 0; this does nothing when index 0 is
				// already current.
				ChangeGlasses(0);
			}
		if (savedHairAcceNum != null)
			{
				EditingMate = null;
				ChangeHairAcce(savedHairAcceNum[cnum]);
				if (EditingMate != null)
				{
					ChangeColor(AcceMateColor[savedHairAcceNum[cnum], 0], Type.HairAcce);
				}
			}
			else
			{
				ChangeHairAcce(0);
			}

				// SetMate true selects the pupil material first, so the saved hue is written to
				// the eye and not to the last edited material.
				ChangeEyeMate(EyeColorNum[cnum],true);

			// Skipped when the saved face is already current, because ChangeFace with an unchanged
			// index takes the current face as the old face and detaches and hides it.
			if (savedFaceNum[cnum] != FaceNum[cnum])
			{
				ChangeFace(savedFaceNum[cnum]);
			}
			if (savedClothNum != null)
			{
				// With Refresh false, ChangeClothing returns early when this clothing is already
				// worn, so the material, ability, colour and offset steps below are called
				// directly to cover that case too.
				ChangeClothing(savedClothNum[cnum], false);
				CheckClothingMate(savedClothNum[cnum]);
				CheckClothAbility(savedClothNum[cnum]);
				// ClothColorSet uses the character's current ClothNum as the colour row, which
				// ChangeClothing has just updated.
				ClothColorSet(savedClothNum[cnum], cnum);
				//反映
				ClothUVOffsetApply(cnum, ClothingI[cnum, savedClothNum[cnum]]);
			}

			// Global unlock flags are reloaded on every successful Load.
			LoadUnLock();



		return true;
    }


	/// <summary>
	/// Slot part of every save key, for example "_Slot0".
	/// </summary>
	public string SlotStr()
	{
		return "_Slot" + Slot;
	}

	int Slot = 0;
	/// <summary>
	/// Prefix for all per-character keys; character 1 in slot 0 gives "_Chara1_Slot0".
	/// </summary>
	string GetKeyOption(int Cnum)
	{
		return "_Chara" + Cnum + SlotStr();
	}

	/// <summary>
	/// Activates the current body and its Animator before asking for the head bone, and stores the
	/// bone in Headtrm for MakeBaseChara.
	/// </summary>
	public void GetCharaHeadTrm()
	{
		if (!ClothingI[CharaNum, ClothNum[CharaNum]].activeSelf)
		{
			ClothingI[CharaNum, ClothNum[CharaNum]].SetActive(true);
		}

		Animator anim = ClothingI[CharaNum, ClothNum[CharaNum]].GetComponent<Animator>();
		anim.enabled = true;
		Headtrm = anim.GetBoneTransform(HeadBone);
	}

	//髪
	public bool CanChangeHairCloth()
	{

		// Instantiated objects keep the prefab name plus "(Clone)", so substring checks on names
		// still work; any name containing "sentai" refuses the change with the "buis" sound effect
		// and a two-second message.
		if (ClothingI[CharaNum, ClothNum[CharaNum]].name.IndexOf("sentai") >= 0)
		{
			SoundManager.Instance.PlaySe("buis");
			if (CanvasSystemMassageManager.Instance != null)
			{
				CanvasSystemMassageManager.Instance.Show("Can not equip", 2f);
			}
			return false;
		}
		return true;
	}

	//眼鏡
	public bool CanChangeGlassesCloth()
    {
		if (ClothingI[CharaNum, ClothNum[CharaNum]].name.IndexOf("sentai") >= 0)
		{
			SoundManager.Instance.PlaySe("buis");
			if (CanvasSystemMassageManager.Instance != null)
			{
				CanvasSystemMassageManager.Instance.Show("Can not equip", 2f);
			}
			return false;
		}
		return true;
    }

	//アクセサリ
	public bool CanChangeAcceCloth()
    {
		// Accessories are refused for clothing whose name contains "sentai" or "enji".
		if (ClothingI[CharaNum, ClothNum[CharaNum]].name.IndexOf("sentai") >= 0
		|| ClothingI[CharaNum, ClothNum[CharaNum]].name.IndexOf("enji") >= 0)
		{
			SoundManager.Instance.PlaySe("buis");
			if (CanvasSystemMassageManager.Instance != null)
			{
				CanvasSystemMassageManager.Instance.Show("Can not equip", 2f);
			}
			return false;
		}
		return true;

	}
	//衣装変更
	public void ChangeClothing(int clnum, bool Refresh = false)
	{
		// Returns when the clothing is already worn unless Refresh is true. Otherwise it builds
		// the body if needed, selects its material, moves face and hair onto it, places face and
		// options, hides the old body, sets ClothNum, updates ability panels, seeds start colours
		// once and re-applies the texture offset.
		if (clnum == ClothNum[CharaNum] && !Refresh)
		{
			return;
		}

		if(ClothingI[CharaNum, clnum] == null)
        {
			// Loaded with an explicit GameObject type; the dog and cat outfits are scaled to 0.87
			// for character 1 only, and only when first created.
			ClothingI[CharaNum, clnum] = Instantiate(Resources.Load(ClothStrs[CharaNum, clnum], typeof(GameObject))) as GameObject;
			//犬と猫が大きいの調整
			if (ClothingI[CharaNum, clnum].name.IndexOf("_dog") > 0
				|| ClothingI[CharaNum, clnum].name.IndexOf("_cat") > 0)
			{
				if (CharaNum == 1)
				{
					ClothingI[CharaNum, clnum].transform.localScale = new Vector3(0.87f, 0.87f, 0.87f);
				}
			}

		}

		
		// Runs before ClothNum changes; it points EditingMate at the new clothing's first material
		// and sets up material buttons, palette and offset button.
		CheckClothingMate(clnum);

		ClothingI[CharaNum, clnum].SetActive(true);
		// The new body is activated before its head bone is read; the face moves under that bone
		// with rotation and scale reset, and hair follows because it is the face's child.
		Transform trm = ClothingI[CharaNum, clnum].GetComponent<Animator>().GetBoneTransform(HeadBone);

		//FACE
		FaceI[CharaNum, FaceNum[CharaNum]].transform.SetParent(trm);
		FaceI[CharaNum, FaceNum[CharaNum]].transform.localRotation = Quaternion.Euler(0, 0, 0);
		FaceI[CharaNum, FaceNum[CharaNum]].transform.localScale = Vector3.one;

		//髪
		HairI[CharaNum, HairNum[CharaNum]].SetActive(true);

		// Both placements are keyed by the new clothing number, because they read the new body's
		// name.
		FacePosSet(clnum);
		ClothOptionPosSet(clnum);

		// ClothNum still holds the old clothing here, so this hides the previous body; the order
		// matters because ClothNum is overwritten below.
		ClothingI[CharaNum, ClothNum[CharaNum]].SetActive(false);

		//新しい服のほうを現在のものと同じ場所に配置する
		ClothingI[CharaNum, clnum].transform.position = ClothingI[CharaNum, ClothNum[CharaNum]].transform.position;
		ClothingI[CharaNum, clnum].transform.rotation = Quaternion.identity;
		if (ClothingI[CharaNum, clnum].name.IndexOf("2_enji") >= 0)
		{
			ClothingI[CharaNum, clnum].transform.position = new Vector3(0f, 0.08f, 0f);
			ClothingI[CharaNum, clnum].transform.localScale = new Vector3(0.84f, 0.84f, 0.84f);
		}
		else
		{
			ClothingI[CharaNum, clnum].transform.position = new Vector3(0f, 0f, 0f);
		}
		// From here on ClothNum points at the new clothing, which the colour row lookups below
		// depend on.
		ClothNum[CharaNum] = clnum;
		CheckClothAbility(clnum);


		//最初の値設定：最初の一回のみ
		if (CharaNum == 0 && ClothMateColorBoy[ClothNum[CharaNum], 0] == -1)
        {
			// Start colours are copied into the clothing colour row only the first time this
			// clothing is worn (slot 0 still -1), so later visits keep the player's colours.
			var MaterialInfo = ClothingI[CharaNum, clnum].GetComponent<MaterialChangeColorInfo>();
			if(MaterialInfo != null)
            {
				MaterialInfo.SetStartColor();
				for (int i = 0; i < MaterialInfo.StartColorNum.GetLength(0); i++)
				{
					ClothMateColorBoy[ClothNum[CharaNum], i] = MaterialInfo.StartColorNum[i];
				}
			}
        }
		if (CharaNum == 1 && ClothMateColorGirl[ClothNum[CharaNum], 0] == -1)
		{
			var MaterialInfo = ClothingI[CharaNum, clnum].GetComponent<MaterialChangeColorInfo>();
			if (MaterialInfo != null)
			{
				MaterialInfo.SetStartColor();
				for (int i = 0; i < MaterialInfo.StartColorNum.GetLength(0); i++)
				{
					ClothMateColorGirl[ClothNum[CharaNum], i] = MaterialInfo.StartColorNum[i];
				}
			}
		}


		//テクスチャ配置のオフセット
		ClothUVOffsetApply(CharaNum, ClothingI[CharaNum, clnum]);
	}


	//能力紹介を全部リセット・・・
	public void CheckClothAbility(int clnum)
	{
        // Every ability panel is hidden first, then the ones matching the clothing name are shown;
        // with no canvas nothing else happens.
        AbilitySetumeiReset();

        if (CharaMakeCanvasManager.Instance == null)
        {
			return;
		}


		// Name rules: "sentai" shows AttackPower, "Hakutyo" (also inside "Hakutyou") shows
		// SpecialAttack and NoWeapons, and "taxido" shows PistolUp.
		if (ClothingI[CharaNum, clnum].name.IndexOf("sentai") >= 0)
		{
			CharaMakeCanvasManager.Instance.Setumei_AttackPower.SetActive(true);
		}
		//各種無限化
		if (ClothingI[CharaNum, clnum].name.IndexOf("Hakutyo") >= 0)
		{
			CharaMakeCanvasManager.Instance.Setumei_SpecialAttack.SetActive(true);
			CharaMakeCanvasManager.Instance.Setumei_NoWeapons.SetActive(true);
		}
		//拳銃強化
		if (ClothingI[CharaNum, clnum].name.IndexOf("taxido") >= 0)
		{
			CharaMakeCanvasManager.Instance.Setumei_PistolUp.SetActive(true);
		}
	}

	/// <summary>
	/// Makes the clothing's first material the editing target and shows one or two material
	/// buttons. Clothing with texture offsets gets the offset button and a hidden palette and
	/// returns early; other clothing gets the palette. If the component or its materials are
	/// missing, only the material buttons are hidden, and EditingMate keeps its previous value.
	/// </summary>
	public void CheckClothingMate(int clnum)
	{
		//カラーウィンドウのオブジェクトが削除されている場合は確認しない
		if (ScrollViewColor != null)
		{
			//一度消しとく
			ScrollViewColor.SetActive(false);
		}

		//服にマテリアルチェンジコンポーネントがついてない場合は何かおかしい
		var MaterialInfo = ClothingI[CharaNum, clnum].GetComponent<MaterialChangeColorInfo>();
		if (MaterialInfo != null)
		{
			if (MaterialInfo.m_mate != null)
			{
				if (MaterialInfo.m_mate != null && MaterialInfo.m_mate.GetLength(0) > 0)
				{
					EditingMate = MaterialInfo.m_mate[0];
					// m_Mate is what ChangeEditingMaterial indexes and what ChangeColor checks for
					// a second material.
					m_Mate = MaterialInfo.m_mate;

					//第二マテがあるなら表示する
					if (MaterialInfo.m_mate.GetLength(0) > 1)
					{
						//拡張パネル表示
						if (ButtonMate1 != null)
						{
							ButtonMate1.SetActive(true);
						}
						if (ButtonMate1 != null)
						{
							// The first button is disabled and the second enabled, which
							// ChangeColor reads as "first material is being edited".
							ButtonMate1.GetComponent<Button>().interactable = false;
						}
						if (ButtonMate2 != null)
						{
							ButtonMate2.SetActive(true);
						}
						if (ButtonMate2 != null)
						{
							ButtonMate2.GetComponent<Button>().interactable = true;
						}
					}
					else
					{
						//拡張パネル非表示
						if (ButtonMate1 != null)
						{
							ButtonMate1.SetActive(false);
						}
						if (ButtonMate2 != null)
						{
							ButtonMate2.SetActive(false);
						}

					}
					//ボタンオフセット表示
					if (ButtonUVOffset != null)
					{
						// Offset-based clothing switches texture variants instead of colours, so
						// the palette is hidden and all material buttons with it.
						if (MaterialInfo.Offsets != null && MaterialInfo.Offsets.GetLength(0) > 0)
						{
							ShowColor(false);
							ButtonUVOffset.SetActive(true);
							return;
						}
						ButtonUVOffset.SetActive(false);
					}
					//カラーウィンドウのオブジェクトが削除されている場合は確認しない
					if (ScrollViewColor != null)
					{
						//表示
						ScrollViewColor.SetActive(true);
					}
				}
				else
				{
					//拡張パネル非表示
					if (ButtonMate1 != null)
					{
						ButtonMate1.SetActive(false);
					}
					if (ButtonMate2 != null)
					{
						ButtonMate2.SetActive(false);
					}
				}
			}
			else
			{
				//拡張パネル非表示
				if (ButtonMate1 != null)
				{
					ButtonMate1.SetActive(false);
				}
				if (ButtonMate2 != null)
				{
					ButtonMate2.SetActive(false);
				}
			}
		}
        else
        {
			//拡張パネル非表示
			if (ButtonMate1 != null)
			{
				ButtonMate1.SetActive(false);
			}
			if (ButtonMate2 != null)
			{
				ButtonMate2.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Applies stored colour indices to every material of clothing clnum that has a _Color
	/// property, where material i takes slot i of the character's current clothing row.
	/// Offset-based clothing is left untouched.
	/// </summary>
	public void ClothColorSet(int clnum,int cnum)
	{
		//色をつける
		var MaterialInfo = ClothingI[cnum, clnum].GetComponent<MaterialChangeColorInfo>();
		if (MaterialInfo != null)
        {
			if (MaterialInfo.m_mate != null)
			{
				if (MaterialInfo.m_mate != null && MaterialInfo.m_mate.GetLength(0) > 0)
				{
					if (MaterialInfo.Offsets != null && MaterialInfo.Offsets.GetLength(0) > 0)
					{
					}
					else {
						for (int i = 0; i < MaterialInfo.m_mate.GetLength(0); i++)
						{
							if (MaterialInfo.m_mate[i].HasProperty("_Color"))
							{
								if (cnum == 0)
								{
									MaterialInfo.m_mate[i].SetColor("_Color", GetChangeColor(ClothMateColorBoy[ClothNum[cnum], i]));
								}
								if (cnum == 1)
								{
									MaterialInfo.m_mate[i].SetColor("_Color", GetChangeColor(ClothMateColorGirl[ClothNum[cnum], i]));
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Button handler that advances the texture variant of the clothing now worn.
	/// </summary>
	public void ChangeMaterialUVOffset()
    {
		ClothUVOffsetSet(CharaNum, ClothNum[CharaNum]);
	}
	/// <summary>
	/// Advances the stored offset index and wraps it: with 3 offsets the index goes 0, 1, 2, 0. It
	/// then writes that offset to _MainTex of every material of the clothing, and the index stays
	/// in MateUVOffsetNum for later re-applying.
	/// </summary>
	public void ClothUVOffsetSet(int cnum, int clnum)
    {
		//オフセット切り替え
		var MaterialInfo = ClothingI[cnum, clnum].GetComponent<MaterialChangeColorInfo>();
		if (MaterialInfo != null)
		{
			if (MaterialInfo.m_mate != null)
			{
				if (MaterialInfo.m_mate != null && MaterialInfo.m_mate.GetLength(0) > 0)
				{
					if (MaterialInfo.Offsets != null && MaterialInfo.Offsets.GetLength(0) <= 0)
					{
						return;
					}

					MateUVOffsetNum[cnum, clnum]++;
					if (MateUVOffsetNum[cnum, clnum] > MaterialInfo.Offsets.GetLength(0) - 1)
					{
						MateUVOffsetNum[cnum, clnum] = 0;
					}

					for (int i = 0; i < MaterialInfo.m_mate.GetLength(0); i++)
					{
						MaterialInfo.m_mate[i].SetTextureOffset("_MainTex", MaterialInfo.Offsets[MateUVOffsetNum[cnum, clnum]]);
					}
				}
			}
		}
	}
	//着せ替え再設定
	public void ClothUVOffsetApply(int cnum, GameObject ClothObj)
	{
		//オフセット切り替え
		var MaterialInfo = ClothObj.GetComponent<MaterialChangeColorInfo>();
		// Re-applies a stored offset without advancing it, using the object passed in but the row
		// of ClothNum[cnum]; clothing with no offsets, null or empty, is left alone.
		if (MaterialInfo != null)
		{
			if (MaterialInfo.m_mate != null)
			{
				if (MaterialInfo.m_mate != null && MaterialInfo.m_mate.GetLength(0) > 0)
				{
					if (MaterialInfo.Offsets == null)
					{
						return;
					}
					if (MaterialInfo.Offsets != null && MaterialInfo.Offsets.GetLength(0) <= 0)
					{
						return;
					}

					
					for (int i = 0; i < MaterialInfo.m_mate.GetLength(0); i++)
					{
						MaterialInfo.m_mate[i].SetTextureOffset("_MainTex", MaterialInfo.Offsets[MateUVOffsetNum[cnum, ClothNum[cnum]]]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears the three option slots, refills them from the clothing's MaterialChangeColorInfo,
	/// then applies fixed offsets for character 0 wearing "ninja" or "enji" clothing, with a second
	/// set for face 1. Ninja clothing must provide both a hair accessory and a mask, and enji
	/// clothing a hair accessory, because those slots are read without a null check.
	/// </summary>
	public void ClothOptionPosSet(int clnum)
	{
		string Clname = ClothingI[CharaNum, clnum].name;

		//初期化
		ClothOption[0] = null;
		ClothOption[1] = null;
		ClothOption[2] = null;

		MaterialChangeColorInfo mat = ClothingI[CharaNum, clnum].GetComponent<MaterialChangeColorInfo>();
		if (mat != null)
		{
			if (mat.HairAcce != null)
			{
				ClothOption[0] = mat.HairAcce;
			}		
			if (mat.Mask != null)
			{
				ClothOption[1] = mat.Mask;
			}
			if (mat.BodyAcce != null)
			{
				ClothOption[2] = mat.BodyAcce;
			}

			//忍者君（男）
			if (Clname.IndexOf("ninja") >= 0 && CharaNum == 0)
			{
				ClothOption[0].transform.localPosition = new Vector3(0f, 0.0738f, 0.0393f);
				ClothOption[0].transform.localScale = new Vector3(1f, 1f, 1f);
				ClothOption[1].transform.localPosition = new Vector3(0f, -0.0543f, 0.1051f);
				ClothOption[1].transform.localScale = new Vector3(1.03f, 1f, 1f);

				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					ClothOption[0].transform.localPosition = new Vector3(0f, 0.0803f, 0.0306f);
					ClothOption[0].transform.localScale = new Vector3(1.1f, 1.2f, 1.2f);

					ClothOption[1].transform.localPosition = new Vector3(0f, -0.072f, 0.1204f);
					ClothOption[1].transform.localScale = new Vector3(1.12f, 1f,0.9f);
				}
			}

			//江戸切り男の子
			if (Clname.IndexOf("enji") >= 0 && CharaNum == 0)
			{
				ClothOption[0].transform.localPosition = new Vector3(0f, 0.1056f, -0.001f);
				ClothOption[0].transform.localScale = new Vector3(1.054f, 1.057f, 1.12f);

				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					ClothOption[0].transform.localPosition = new Vector3(0f, 0.1132f, 0f);
				}
			}
		}
	}

	/// <summary>
	/// Swaps the hair for index hnum. With rtn true (the default) it returns when that hair is
	/// already worn, and false forces the swap. The new hair takes the old hair's parent (the
	/// face), the old hair is detached and hidden, the new one is placed, and its first material
	/// becomes the editing target if ButtonMate1 exists.
	/// </summary>
	public void ChangeHair(int hnum, bool rtn = true)
	{
		if (hnum == HairNum[CharaNum] && rtn)
		{
			return;
		}

		if (HairI[CharaNum, hnum] == null)
		{
			HairI[CharaNum, hnum] = Instantiate(Hair[CharaNum].List[hnum]);
		}

		HairI[CharaNum, hnum].SetActive(true);
		// The parent is taken from the old hair, so this has to happen before the old hair is
		// detached just below.
		HairI[CharaNum, hnum].transform.SetParent(HairI[CharaNum, HairNum[CharaNum]].transform.parent);
		HairI[CharaNum, hnum].transform.localPosition = Vector3.zero;
		HairI[CharaNum, hnum].transform.localRotation = Quaternion.Euler(0, 0, 0);
		HairI[CharaNum, hnum].transform.localScale = new Vector3(1,1,1);

		HairI[CharaNum, HairNum[CharaNum]].transform.SetParent(null);
		HairI[CharaNum, HairNum[CharaNum]].SetActive(false);

		HairPosSet(hnum);

		// Updated after HairPosSet, which places by the hnum argument, not by HairNum.
		HairNum[CharaNum] = hnum;


		MaterialChangeColorInfo mat = HairI[CharaNum, hnum].GetComponent<MaterialChangeColorInfo>();
		if (mat != null)
		{
			if (ButtonMate1 != null)
			{
				if (mat.m_mate != null && mat.m_mate.GetLength(0) > 0)
				{
					EditingMate = mat.m_mate[0];
					m_Mate = mat.m_mate;

					//第二マテがあるなら表示する
					if (mat.m_mate.GetLength(0) > 1)
					{
						//拡張パネル表示
						ButtonMate1.SetActive(true);
						ButtonMate1.GetComponent<Button>().interactable = false;
						ButtonMate2.SetActive(true);

						if (ButtonMate2 != null)
                        {
							ButtonMate2.GetComponent<Button>().interactable = true;
						}
					}
					else
					{
						//拡張パネル非表示
						ButtonMate1.SetActive(false);
						ButtonMate2.SetActive(false);
					}
					ScrollViewColor.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Returns when the index is already worn. An empty prefab slot removes the glasses: the old
	/// ones are detached and hidden, the index becomes 0 and the palette is hidden. Otherwise the
	/// glasses are built if needed, put on the face, placed by GlassesPosSet and their material
	/// becomes the editing target.
	/// </summary>
	public void ChangeGlasses(int gnum)
	{
		if (gnum == GlassesNum[CharaNum])
		{
			return;
		}

		// May be null when the current index has never been instantiated, for example at the
		// start.
		var oldGlasses = GlassesI[CharaNum, GlassesNum[CharaNum]];

        if (Glasses[gnum] == null)
        {
			if(oldGlasses != null)
            {
				oldGlasses.transform.SetParent(null);
				oldGlasses.SetActive(false);
			}
			GlassesNum[CharaNum] = 0;
            ShowColor(false);
            return;
        }
		if (GlassesI[CharaNum, gnum] == null)
		{
			GlassesI[CharaNum, gnum] = Instantiate(Glasses[gnum]);
		}

		var glasses = GlassesI[CharaNum, gnum];
		glasses.SetActive(true);
		// Glasses belong to the face, so ChangeFace moves them to a new face and they follow face
		// offsets.
		glasses.transform.SetParent(FaceI[CharaNum, FaceNum[CharaNum]].transform);
		glasses.transform.localPosition = Vector3.zero;
		glasses.transform.localRotation = Quaternion.Euler(0, 0, 0);
		glasses.transform.localScale = new Vector3(1, 1, 1);

		if (oldGlasses != null)
		{
			oldGlasses.transform.SetParent(null);
			oldGlasses.SetActive(false);
		}

		GlassesPosSet(gnum);

		GlassesNum[CharaNum] = gnum;

		MaterialChangeColorInfo mat = glasses.GetComponent<MaterialChangeColorInfo>();
		if (mat != null)
		{
			if (ButtonMate1 != null)
			{
				if (mat.m_mate != null && mat.m_mate.GetLength(0) > 0)
				{
					EditingMate = mat.m_mate[0];
					m_Mate = mat.m_mate;

					//第二マテがあるなら表示する
					if (mat.m_mate.GetLength(0) > 1)
					{
						//拡張パネル表示
						ButtonMate1.SetActive(true);
						ButtonMate1.GetComponent<Button>().interactable = false;
						ButtonMate2.SetActive(true);

						if (ButtonMate2 != null)
						{
							ButtonMate2.GetComponent<Button>().interactable = true;
						}
					}
					else
					{
						//拡張パネル非表示
						ButtonMate1.SetActive(false);
						ButtonMate2.SetActive(false);
					}
					ScrollViewColor.SetActive(true);
				}
			}

		}
		else if (ButtonMate1 != null)
		{
			ScrollViewColor.SetActive(false);
		}
	}

	//キャラクター別の調整：GlassesPosSet
	public void GlassesPosSet(int gnum)
	{
		// Resets only position, then applies per-index offsets, where later blocks override
		// earlier ones for the same index. Example: character 1 with face 1 and glasses 7 first
		// gets (0, 0.0305, 0.1059) from the 2 to 8 block, the index 7 block only covers character
		// 0, and the final block sets (0, 0.049, 0.11).
		if (Glasses[gnum] == null)
		{
			return;
		}

		GameObject obj = GlassesI[CharaNum, gnum];
		obj.transform.localPosition = new Vector3(0, 0, 0);

		// Indices 1 and 9 use offsets near y -1.71 and keep the rotation set by ChangeGlasses.
		if (gnum == 1 || gnum == 9)
		{
			//ゴーグル
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0f, -1.711f, 0f);
				obj.transform.localScale = new Vector3(1f, 1f, 1f);

				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					//イケメン
					obj.transform.localPosition = new Vector3(0f, -1.711f, 0.015f);
					obj.transform.localScale = new Vector3(1.1f, 1f, 1f);
				}
				if (FaceNum[CharaNum] == 2)
				{
					//管理人
					obj.transform.localPosition = new Vector3(0f, -1.7041f, 0);
				}
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0, -1.7125f, -0.006f);
				obj.transform.localScale = new Vector3(0.9f, 1f, 1f);

				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					//イケメン
					obj.transform.localPosition = new Vector3(0, -1.696f, -0.023f);
					obj.transform.localScale = new Vector3(1, 1, 1);
				}
			}
		}
		//丸メガネサイズ調整
		if (gnum >= 2 && gnum < 9)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0f, 0.04f, 0.124f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.34f, 0.34f, 0.34f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					//イケメン
					obj.transform.localPosition = new Vector3(0f, 0.0333f, 0.1444f);
					obj.transform.localScale = new Vector3(0.36f, 0.34f, 0.34f);
				}
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0, 0.0305f, 0.1268f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.34f, 0.34f, 0.34f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					//イケメン
					obj.transform.localPosition = new Vector3(0, 0.0305f, 0.1059f);
				}
			}
		}

		if (gnum == 4)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0, 0.0465f, 0.1268f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.33f, 0.33f, 0.33f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					//イケメン
					obj.transform.localPosition = new Vector3(0, 0.036f, 0.1466f);
					obj.transform.localScale = new Vector3(0.36f, 0.33f, 0.33f);
				}
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0f, 0.0364f, 0.1268f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.33f, 0.33f, 0.33f);
			}
			if (CharaNum == 1 && FaceNum[CharaNum] == 1)
			{
				obj.transform.localPosition = new Vector3(0f, 0.0578f, 0.12f);
				obj.transform.localScale = new Vector3(0.36f, 0.33f, 0.33f);
			}
		}

		//サイズと距離
		if (gnum == 5)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0, 0.0424f, 0.1059f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.33f, 0.33f, 0.33f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					//イケメン
					obj.transform.localPosition = new Vector3(0, 0.036f, 0.1147f);
					obj.transform.localScale = new Vector3(0.365f, 0.33f, 0.33f);
				}
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0, 0.0305f, 0.1059f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.33f, 0.33f, 0.33f);
				//顔の種類によって補正をかける
				if (CharaNum == 1 && FaceNum[CharaNum] == 1)
				{
					//イケメン
					obj.transform.localPosition = new Vector3(0, 0.049f, 0.1f);
				}
			}
		}
		//サングラス
		if (gnum == 6)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0, 0.0458f, 0.12f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.33f, 0.33f, 0.33f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					//イケメン
					obj.transform.localPosition = new Vector3(0, 0.036f, 0.13f);
					obj.transform.localScale = new Vector3(0.365f, 0.33f, 0.33f);
				}
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0, 0.04f, 0.12f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.33f, 0.33f, 0.33f);
				//顔の種類によって補正をかける
				if (CharaNum == 1 && FaceNum[CharaNum] == 1)
				{
					//イケメン
					obj.transform.localPosition = new Vector3(0, 0.06f, 0.11f);
					obj.transform.localScale = new Vector3(0.34f, 0.33f, 0.33f);
				}
			}
		}
		//平眼鏡
		if (gnum == 7)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0, 0.045f, 0.124f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.34f, 0.34f, 0.34f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					//イケメン
					obj.transform.localPosition = new Vector3(0f, 0.04f, 0.15f);
					obj.transform.localScale = new Vector3(0.365f, 0.34f, 0.34f);
				}
			}
		}

		//細眼鏡
		if (gnum == 8)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0, 0.0451f, 0.14f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.34f, 0.34f, 0.34f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					//イケメン
					obj.transform.localPosition = new Vector3(0f, 0.04f, 0.15f);
					obj.transform.localScale = new Vector3(0.365f, 0.34f, 0.34f);
				}
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0f, 0.04f, 0.141f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.34f, 0.34f, 0.34f);
			}
			if (CharaNum == 1 && FaceNum[CharaNum] == 1)
			{
				obj.transform.localPosition = new Vector3(0, 0.055f, 0.12f);
				obj.transform.localScale = new Vector3(0.35f, 0.34f, 0.34f);
			}
		}

		if (gnum == 2 || gnum == 3 || gnum == 7)
		{
			if (CharaNum == 1 && FaceNum[CharaNum] == 1)
			{
				obj.transform.localPosition = new Vector3(0, 0.049f, 0.11f);
			}
		}

	}


	//目の色ぬりかえ設定変更
	public void ChangeEyeMate(int emnum, bool SetMate= true)
	{
		//一致する眼を指定（初期化しない）
		if (SetMate)
		{
			// Unless SetMate is false, the pupil material becomes the editing target first; with
			// false, whatever material EditingMate already holds is changed.
			EditingMaterialSetEye();
		}

		// Indices 1 to 10 set _Hue, _Sat and _Val on shaders that have _Hue; 6 to 10 repeat the
		// hues of 1 to 5 with _Val 2, except 7, which uses hue 227 and _Sat 2. Index 0 or any
		// other number changes no material, and the index is recorded in every case.
		if(emnum == 1)
		{
			if (EditingMate.HasProperty("_Hue"))
			{
				EditingMate.SetFloat("_Hue", 162f);
				EditingMate.SetFloat("_Sat", 1f);
				EditingMate.SetFloat("_Val", 1f);
			}

		}

		if (emnum == 2)
		{
			if (EditingMate.HasProperty("_Hue"))
			{
				EditingMate.SetFloat("_Hue", 200f);
				EditingMate.SetFloat("_Sat", 1f);
				EditingMate.SetFloat("_Val", 1f);
			}
		}
		if (emnum == 3)
		{
			if (EditingMate.HasProperty("_Hue"))
			{
				EditingMate.SetFloat("_Hue", 270f);
				EditingMate.SetFloat("_Sat", 1f);
				EditingMate.SetFloat("_Val", 1f);
			}
		}
		if (emnum == 4)
		{
			if (EditingMate.HasProperty("_Hue"))
			{
				EditingMate.SetFloat("_Hue", 0f);
				EditingMate.SetFloat("_Sat", 1f);
				EditingMate.SetFloat("_Val", 1f);
			}
		}
		if (emnum == 5)
		{
			if (EditingMate.HasProperty("_Hue"))
			{
				EditingMate.SetFloat("_Hue", 82f);
				EditingMate.SetFloat("_Sat", 1f);
				EditingMate.SetFloat("_Val", 1f);
			}
		}
		if (emnum == 6)
		{
			if (EditingMate.HasProperty("_Hue"))
			{
				EditingMate.SetFloat("_Hue", 162f);
				EditingMate.SetFloat("_Sat", 1f);
				EditingMate.SetFloat("_Val", 2f);
			}
		}
		if (emnum == 7)
		{
			if (EditingMate.HasProperty("_Hue"))
			{
				EditingMate.SetFloat("_Hue", 227f);
				EditingMate.SetFloat("_Sat", 2f);
				EditingMate.SetFloat("_Val", 2f);
			}
		}
		if (emnum == 8)
		{
			if (EditingMate.HasProperty("_Hue"))
			{
				EditingMate.SetFloat("_Hue", 270f);
				EditingMate.SetFloat("_Sat", 1f);
				EditingMate.SetFloat("_Val", 2f);
			}
		}
		if (emnum == 9)
		{
			if (EditingMate.HasProperty("_Hue"))
			{
				EditingMate.SetFloat("_Hue", 0f);
				EditingMate.SetFloat("_Sat", 1f);
				EditingMate.SetFloat("_Val", 2f);
			}
		}
		if (emnum == 10)
		{
			if (EditingMate.HasProperty("_Hue"))
			{
				EditingMate.SetFloat("_Hue", 82f);
				EditingMate.SetFloat("_Sat", 1f);
				EditingMate.SetFloat("_Val", 2f);
			}
		}
		// Stored for the current character, so Save keeps it even when the material had no _Hue
		// property.
		EyeColorNum[CharaNum] = emnum;
	}


	/// <summary>
	/// Follows the same steps as ChangeGlasses: returns on an unchanged index, clears the accessory
	/// for an empty prefab slot, otherwise builds, parents to the face, places with HairAccePosSet
	/// and selects its material.
	/// </summary>
	public void ChangeHairAcce(int hanum)
	{
		if (hanum == HairAcceNum[CharaNum])
		{
			return;
		}

		var oldAcce = HairAcceI[CharaNum, HairAcceNum[CharaNum]];

		if (HairAcce[hanum] == null)
		{
			if (oldAcce != null)
			{
				oldAcce.transform.SetParent(null);
				oldAcce.SetActive(false);
			}
			HairAcceNum[CharaNum] = 0;
            ShowColor(false);
            return;
		}
		if (HairAcceI[CharaNum, hanum] == null)
		{
			HairAcceI[CharaNum, hanum] = Instantiate(HairAcce[hanum]);
		}

		var HairAcc = HairAcceI[CharaNum, hanum];
		HairAcc.SetActive(true);
		HairAcc.transform.SetParent(FaceI[CharaNum, FaceNum[CharaNum]].transform);
		HairAcc.transform.localPosition = Vector3.zero;
		HairAcc.transform.localRotation = Quaternion.Euler(0, 0, 0);
		HairAcc.transform.localScale = new Vector3(1, 1, 1);

		if (oldAcce != null)
		{
			oldAcce.transform.SetParent(null);
			oldAcce.SetActive(false);
		}

		HairAccePosSet(hanum);

		HairAcceNum[CharaNum] = hanum;


		MaterialChangeColorInfo mat = HairAcc.GetComponent<MaterialChangeColorInfo>();
		if (mat != null)
		{
			if (ButtonMate1 != null)
			{
				if (mat.m_mate != null && mat.m_mate.GetLength(0) > 0)
				{
					EditingMate = mat.m_mate[0];
					m_Mate = mat.m_mate;

					//第二マテがあるなら表示する
					if (mat.m_mate.GetLength(0) > 1)
					{
						//拡張パネル表示
						ButtonMate1.SetActive(true);
						ButtonMate1.GetComponent<Button>().interactable = false;
						ButtonMate2.SetActive(true);

						if (ButtonMate2 != null)
						{
							ButtonMate2.GetComponent<Button>().interactable = true;
						}
					}
					else
					{
						//拡張パネル非表示
						ButtonMate1.SetActive(false);
						ButtonMate2.SetActive(false);
					}
					ScrollViewColor.SetActive(true);
				}
			}

		}
		else if(ButtonMate1 != null)
        {
			ScrollViewColor.SetActive(false);
		}
	}

	//キャラクター別の調整
	public void HairAccePosSet(int hanum)
	{
		// Index 0 means no accessory. For other indices the offsets are picked by prefab-name
		// substrings, and a name matching several tests gets the values of the last test that
		// matches.
		if (hanum == 0)
		{
			return;
		}

		GameObject obj = HairAcceI[CharaNum, hanum];

		//Mugiwara帽子
		//Fix済
		if (obj.name.IndexOf("Mugiwara") >= 0)
		{
			// Base values apply to both characters, and most accessories override them only for
			// character 1 with face 1.
			obj.transform.localPosition = new Vector3(0.2307f, 0.1708f, 0.2848f);
			obj.transform.localRotation = Quaternion.Euler(7.65f, 180, 0);
			obj.transform.localScale = new Vector3(0.31f, 0.31f, 0.31f);

			//顔の種類によって補正をかける
			if (CharaNum == 1 && FaceNum[CharaNum] == 1)
			{
				obj.transform.localPosition = new Vector3(0.248f, 0.18f, 0.293f);
				obj.transform.localScale = new Vector3(0.33f, 0.36f, 0.35f);
			}
		}

		//Hirahiraスカーフ
		if (obj.name.IndexOf("HirahiraBlue") >= 0)
		{
			obj.transform.localPosition = new Vector3(-0.288f, 0.09f, -0.3f);
			obj.transform.localScale = new Vector3(0.32f, 0.32f, 0.32f);
			//顔の種類によって補正をかける
			if (CharaNum == 1 && FaceNum[CharaNum] == 1)
			{
				obj.transform.localPosition = new Vector3(-0.281f, 0.114f, -0.354f);
				obj.transform.localScale = new Vector3(0.31f, 0.335f, 0.35f);
			}
		}

		//ネコミミ（共用）
		if (obj.name.IndexOf("_HairCat") >= 0)
		{
			obj.transform.localPosition = new Vector3(-0.0584f, 0.1639f, 0.1387f);
			obj.transform.localRotation = Quaternion.Euler(7.6f, 27.59f, 0);
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			//顔の種類によって補正をかける
			if (CharaNum == 1 && FaceNum[CharaNum] == 1)
			{
				obj.transform.localPosition = new Vector3(-0.0607f, 0.17f, 0.1342f);
			}
		}
		//薔薇アクセサリ
		//Fix済
		if (obj.name.IndexOf("RoseBlue") >= 0)
		{
			obj.transform.localPosition = new Vector3(-0.007f, 0.08f, 0.013f);
			obj.transform.localRotation = Quaternion.Euler(7.6f, 180, 0);
			obj.transform.localScale = new Vector3(1, 1, 1);
			//顔の種類によって補正をかける
			if (CharaNum == 1 && FaceNum[CharaNum] == 1)
			{
				obj.transform.localPosition =
				new Vector3(-0.007f, 0.139f, -0.037f);
				obj.transform.localScale = new Vector3(1f, 1.1f, 1.1f);
			}
		}
		//朝顔アクセサリ
		//Fix済
		if (obj.name.IndexOf("Asagao") >= 0)
		{
			obj.transform.localPosition = new Vector3(-0.0068f, 0.1197f, 0.035f);
			obj.transform.localRotation = Quaternion.Euler(7.6f, 180, 0);
			obj.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
			//顔の種類によって補正をかける
			if (CharaNum == 1 && FaceNum[CharaNum] == 1)
			{
				obj.transform.localPosition =
				new Vector3(-0.003f, 0.131f, 0.012f);
				obj.transform.localScale = new Vector3(0.36f, 0.36f, 0.37f);
			}
		}
		//天狗
		//FIx済
		if (obj.name.IndexOf("_Hane") >= 0)
		{
			obj.transform.localPosition = new Vector3(-0.0068f, 0.1401f, 0.0528f);
			obj.transform.localRotation = Quaternion.Euler(7.6f, 180, 0);
			obj.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
			//顔の種類によって補正をかける
			if (CharaNum == 1 && FaceNum[CharaNum] == 1)
			{
				obj.transform.localPosition = new Vector3(-0.007f, 0.167f, 0.004f);
				obj.transform.localScale = new Vector3(0.36f, 0.36f, 0.37f);
			}

		}
		//猫耳（共用）
		//FIx済
		if (obj.name.IndexOf("CatEar") >= 0)
		{
			obj.transform.localPosition = new Vector3(0f, 0.189f, 0.04f);
			obj.transform.localRotation = Quaternion.Euler(0, 180, 0);
			obj.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
			//顔の種類によって補正をかける
			if (CharaNum == 1 && FaceNum[CharaNum] == 1)
			{
				obj.transform.localPosition = new Vector3(0f, 0.195f, 0f);

			}
			// Cat ears are the one accessory with a separate position for character 0.
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0f, 0.16f, 0.05f);
			}
		}
	}

	//顔ぬりかえ設定変更
	public void FacePosSet(int clnum)
	{
		// Places the current face for clothing clnum. Scale starts at 1, 0.96 for face 1, and 1.05
		// for character 1 whatever the face. Clothing 0 is chosen by index and all other clothing
		// by the first matching name substring, with HeadPos as the fallback. Example: character
		// 1, face 1, clothing 0 gives scale 1.05 and position (0, 0.015, 0.034).
		string Clname = ClothingI[CharaNum, clnum].name;
		GameObject faceObj = FaceI[CharaNum, FaceNum[CharaNum]];

		faceObj.transform.localScale = new Vector3(1,1,1);
		//顔の種類によって補正をかける
		if (FaceNum[CharaNum] == 1)
		{
			faceObj.transform.localScale = new Vector3(0.96f,0.96f,0.96f);
        }
		//JK系
		if (CharaNum == 1)
		{
			faceObj.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
		}


			// Clothing 0 is matched by index, not by name, and the other branches form an else-if
			// chain, so only the first name test that matches applies.
			if (clnum == 0)
		{
			//Fix済み
			if (CharaNum == 0 && FaceNum[CharaNum] != 1)
			{
				faceObj.transform.localPosition = new Vector3(0, -0.03f, -0.007f);
			}
			//顔の種類によって補正をかける
			if (CharaNum == 0 && FaceNum[CharaNum] == 1)
			{
				faceObj.transform.localPosition = new Vector3(0, -0.022f, -0.016f);
			}
			//Fix済み
			if (CharaNum == 1 && FaceNum[CharaNum] == 0)
			{
				faceObj.transform.localPosition = new Vector3(0, 0.037f, 0.0121f);
			}
			//顔の種類によって補正をかける
			if (CharaNum == 1 && FaceNum[CharaNum] == 1)
			{
				faceObj.transform.localPosition = new Vector3(0, 0.015f, 0.034f);
			}
		}
		else if (Clname.IndexOf("Gakuran") >= 0)
		{
			//Fix済み
			if (CharaNum == 0 && FaceNum[CharaNum] != 1)
			{
				faceObj.transform.localPosition = new Vector3(0f, -0.03f, -0.023f);
			}
			//顔の種類によって補正をかける
			if (CharaNum == 0 && FaceNum[CharaNum] == 1)
			{
				faceObj.transform.localPosition = new Vector3(0f, -0.022f, -0.023f);
			}
		}
		else if (Clname.IndexOf("Jaji") >= 0 || Clname.IndexOf("Gym") >= 0)
		{
			//Fix済み
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new
				Vector3(0, -0.018f, -0.0206f);
			}
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0, 0.045f, -0.0062f);
			}
			//顔の種類によって補正をかける
			if (CharaNum == 1 && FaceNum[CharaNum] == 1)
			{
				faceObj.transform.localPosition = new Vector3(0, 0.028f, 0.008f);
			}
		}
		else if (Clname.IndexOf("swim") >= 0 || Clname.IndexOf("Swim") >= 0)
		{
			//Fix済み
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new Vector3(0f, -0.003f, 0f);
				faceObj.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
			}
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new
				Vector3(0f, 0.0336f, -0.0062f);
			}
		}
		else if (Clname.IndexOf("enji") >= 0)
		{
			//Fix済み
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new Vector3(0f, 0.0195f, 0);
			}
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0, -0.0127f, 0.0053f);
				if (FaceNum[CharaNum] == 1)
				{
					faceObj.transform.localPosition = new Vector3(0, -0.03f, 0.0332f);
				}
			}
		}
		else if (Clname.IndexOf("dog") >= 0)
		{
			//ドッグ
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new Vector3(0, 0.03f, 0.02f);
			}
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0, 0.016f, 0.032f);
			}
			//顔の種類によって補正をかける
			if (CharaNum == 1 && FaceNum[CharaNum] == 1)
			{
				faceObj.transform.localPosition = new Vector3(0, 0.016f, 0.043f);
			}
		}
		else if (Clname.IndexOf("cat") >= 0)
		{
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new Vector3(0, 0.016f, 0.02f);
			}
			//顔の種類によって補正をかける
			if (CharaNum == 0 && FaceNum[CharaNum] == 1)
			{
				faceObj.transform.localPosition = new Vector3(0, -0.022f, 0.02f);
				faceObj.transform.localScale = new Vector3(0.95f,0.95f,0.95f);
			}
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0, -0.029f, 0.015f);
			}
			//顔の種類によって補正をかける
			if (CharaNum == 1 && FaceNum[CharaNum] == 1)
			{
				faceObj.transform.localPosition = new Vector3(0, -0.029f, 0.015f);
			}
		}
		else if (Clname.IndexOf("sentai") >= 0)
		{
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new Vector3(0, 0.049f, 0f);
				faceObj.transform.localScale = new Vector3(0.57f, 0.55f, 0.52f);
			}
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0f, -0.009f, 0);
				faceObj.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
				// Character 1's hair is hidden in "sentai" clothing; CanChangeHairCloth refuses
				// hair changes for the same clothing.
				HairI[CharaNum, HairNum[CharaNum]].SetActive(false);

				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					faceObj.transform.localPosition = new Vector3(0f, -0.0265f, 0.0086f);
				}
			}
		}
		else if (Clname.IndexOf("Hakutyo") >= 0)
		{
			//Fix済み
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new Vector3(0f, -0.016f, 0);
			}
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0f, 0.0336f, -0.0062f);
			}
		}
		else if (Clname.IndexOf("Nurse") >= 0)
		{
			//Fix済み
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new Vector3(0f, -0.016f, 0);
			}
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0f, 0.0336f, -0.0062f);
			}
		}
		else if (Clname.IndexOf("kick") >= 0)
		{
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new Vector3(0, -0.01f, 0f);
				faceObj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			}
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0f, 0f, 0f);
				faceObj.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
				if (FaceNum[CharaNum] == 1)
				{
					faceObj.transform.localPosition = new Vector3(0f, -0.013f, 0.015f);
				}
			}
		}
		else if (Clname.IndexOf("kyudo") >= 0)
		{
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new Vector3(0f, 0.015f, 0.013f);
			}
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0, -0.02f, 0f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					faceObj.transform.localPosition = new
					Vector3(0f, -0.027f, 0.025f);
				}
			}
		}
		else if (Clname.IndexOf("taxido") >= 0)
		{
			//けん銃
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new Vector3(0, 0, 0.0119f);
				faceObj.transform.localScale = new Vector3(0.91f,0.91f,0.91f);

				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					faceObj.transform.localPosition = new Vector3(0f, 0.01f, 0.012f);
					faceObj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
				}
			}
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0f, -0.02f, 0f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					faceObj.transform.localPosition = new Vector3(0f, -0.027f, 0.025f);
				}
			}
		}
		else if (Clname.IndexOf("yoroi") >= 0)
		{
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new Vector3(0f, 0.014f, 0.0053f);
			}
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0f, -0.02f, 0f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					faceObj.transform.localPosition = new
					Vector3(0f, -0.027f, 0.025f);
				}
			}
		}
		else if (Clname.IndexOf("ninja") >= 0 || Clname.IndexOf("kunoichi") >= 0)
		{
			//忍者
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new Vector3(0, 0f, 0);
				faceObj.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0, 0.015f, 0f);
				faceObj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			}
		}
		else if (Clname.IndexOf("KyukyuTai") >= 0)
		{
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new Vector3(0, -0.042f, -0.015f);
			}
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0f, -0.02f, 0.02f);
				if (FaceNum[CharaNum] == 1)
				{
					faceObj.transform.localPosition = new Vector3(0f, -0.027f, 0.025f);
				}
			}
		}
		else if (Clname.IndexOf("white_brausu") >= 0)
		{
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0, -0.0148f, 0.03f);
				if (FaceNum[CharaNum] == 1)
				{
					faceObj.transform.localPosition = new Vector3(0f, -0.036f, 0.0356f);
				}
			}
		}
		else if (Clname.IndexOf("red_onepi") >= 0)
		{
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0, -0.021f, 0.03f);
				if (FaceNum[CharaNum] == 1)
				{
					faceObj.transform.localPosition = new Vector3(0f, -0.0432f, 0.039f);
				}
			}
		}
		else if (Clname.IndexOf("shifuku_tanpan") >= 0)
		{
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new Vector3(0, -0.007f, -0.007f);
				faceObj.transform.localScale = new Vector3(0.97f,0.97f,0.97f);
			}
		}
		else if (Clname.IndexOf("Boku_Body_ShifukuT") >= 0)
		{
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new Vector3(0, -0.03f, 0f);
				faceObj.transform.localScale = new Vector3(1, 1, 1);
			}
		}
		else if (Clname.IndexOf("shifuku_jacket") >= 0)
		{
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new Vector3(0, 0.0165f, 0f);
				faceObj.transform.localScale = new Vector3(0.97f, 0.97f, 0.97f);
			}
		}
		else if (Clname.IndexOf("Weding") >= 0)
		{
			//花嫁
			GameObject HairAcce = null;
			// The wedding dress carries its own hair accessory in MaterialChangeColorInfo, and it
			// is placed together with the face for character 1.
			if (ClothingI[CharaNum, clnum].GetComponent<MaterialChangeColorInfo>().HairAcce != null)
			{
				HairAcce = ClothingI[CharaNum, clnum].GetComponent<MaterialChangeColorInfo>().HairAcce;
			}
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0, 0.044f, 0f);
				faceObj.transform.localScale = new Vector3(1.05f,1.05f,1.05f);

				HairAcce.transform.localPosition = new Vector3(0f, -0.236f, -0.035f);

				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					faceObj.transform.localPosition = new Vector3(0f, 0.036f, 0f);
					faceObj.transform.localScale = new Vector3(1f, 1f, 1f);

					HairAcce.transform.localPosition = new Vector3(0, -0.224f, -0.039f);
				}
			}
		}
		else if (Clname.IndexOf("Yukata") >= 0)
		{
			//浴衣
			//Fix済み
			if (CharaNum == 0)
			{
				faceObj.transform.localPosition = new Vector3(0, -0.04f, 0f);
				faceObj.transform.localScale = new Vector3(1.05f,1.05f,1.05f);
			}
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0, 0.06f, 0);
				faceObj.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					faceObj.transform.localPosition = new Vector3(0f, 0.031f, 0.02f);
					faceObj.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
				}
			}
		}
		else if (Clname.IndexOf("Sailor") >= 0)
        {
			if (CharaNum == 1)
			{
				faceObj.transform.localPosition = new Vector3(0,0.045f , -0.01f);
				faceObj.transform.localScale = new Vector3(1.12f, 1.12f, 1.12f);

				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					faceObj.transform.localPosition = new Vector3(0f, 0.027f, 0.02f);
					faceObj.transform.localScale = new Vector3(1.09f, 1.09f, 1.09f);
				}
			}

		}
		else
		{
			//Fix済み
			faceObj.transform.localPosition = HeadPos;
		}
	}

	//キャラクター別の調整（HairPosSet）
	public void HairPosSet(int hnum)
	{

		// Resets hair to zero position, no rotation and unit scale, then applies offsets per hair
		// index, per character and per face. Indices above 17, and character 1 with hair 6 and any
		// face other than 1, keep the reset values.
		GameObject obj = HairI[CharaNum, hnum];
		//初期化
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
		obj.transform.localScale = new Vector3(1, 1, 1);

		if (hnum == 0)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0, -0.001f, 0);
				obj.transform.localScale = new Vector3(1f, 1f, 1f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new
					Vector3(0f, -0.005f, -0.001f);
					obj.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
				}
				if (FaceNum[CharaNum] == 2)
				{
					obj.transform.localPosition = new Vector3(0, 0.005f, -0f);
				}
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(-0.003f, 0.0538f, -0.0041f);
				obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
				obj.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new Vector3(-0.003f, 0.0783f, -0.0351f);
					obj.transform.localScale = new Vector3(1, 1, 1);
				}
			}
		}
		if (hnum == 1)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0, -0.006f, 0);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new
					Vector3(0f, -0.007f, 0f);
					obj.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
				}
				if (FaceNum[CharaNum] == 2)
				{
					obj.transform.localPosition = new Vector3(0, 0f, -0f);
				}
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0f, 0.027f, 0.0121f);
				obj.transform.localRotation = Quaternion.Euler(0, 0f, 0);
				obj.transform.localScale = new Vector3(0.92f, 0.92f, 0.92f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new
					Vector3(0f, 0.0418f, -0.0243f);
					obj.transform.localScale = new Vector3(1f, 1f, 1f);
				}
			}
		}
		if (hnum == 2)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0, 0.017f, 0);
				obj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new
					Vector3(0f, 0.017f, 0f);
					obj.transform.localScale = new Vector3(1f, 0.9f, 1f);
				}
				if (FaceNum[CharaNum] == 2)
				{
					obj.transform.localPosition = new
					Vector3(0, 0.022f, -0f);
				}
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0, 0.021f, 0.029f);
				obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
				obj.transform.localScale = new Vector3(1.05f, 1f, 1f);

				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new Vector3(0f, 0.041f, 0.0011f);
					obj.transform.localScale = new Vector3(1.1f, 1.02f, 1.05f);
				}
			}
		}
		if (hnum == 3)
		{
			if (CharaNum == 0)
			{
				// Hair 3 to 8 on character 0 are turned 180 degrees and scaled near 0.35 to 0.4.
				obj.transform.localPosition = new Vector3(0.0031f, -0.0307f, 0.0148f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.35f, 0.37f, 0.37f);

				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new Vector3(0.005f, -0.04f, 0.0148f);
					obj.transform.localScale = new
					Vector3(0.39f, 0.4f, 0.41f);
				}
				if (FaceNum[CharaNum] == 2)
				{
					obj.transform.localPosition = new Vector3(0.0031f, -0.0302f, 0.0148f);
				}
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(-0.011f, 0.005f, 0f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.36f, 0.37f, 0.37f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new
					Vector3(-0.011f, 0.024f, -0.021f);
					obj.transform.localScale = new Vector3(0.37f, 0.37f, 0.37f);
				}
			}
		}
		if (hnum == 4)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0f, -0.0607f, 0.018f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.35f, 0.39f, 0.39f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new Vector3(0f, -0.0657f, 0.0316f);
					obj.transform.localScale = new Vector3(0.37f, 0.42f, 0.45f);
				}
				if (FaceNum[CharaNum] == 2)
				{
					obj.transform.localPosition = new Vector3(0, -0.051f, 0.018f);
				}
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0f, -0.009f, 0.0096f);
				obj.transform.localRotation = Quaternion.Euler(0, 0f, 0);
				obj.transform.localScale = new Vector3(0.93f, 0.94f, 0.92f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new
					Vector3(0f, 0.01f, -0.01f);
					obj.transform.localScale = new Vector3(1f, 1f, 1f);
				}
			}
		}
		if (hnum == 5)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0f, -0.034f, 0.0309f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.36f, 0.35f, 0.35f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new Vector3(0f, -0.058f, 0.043f);
					obj.transform.localScale = new
					Vector3(0.38f, 0.41f, 0.42f);
				}
				if (FaceNum[CharaNum] == 2)
				{
					obj.transform.localPosition = new Vector3(0f, -0.034f, 0.031f);
					obj.transform.localScale = new
					Vector3(0.36f, 0.37f, 0.355f);
				}
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0f, 0.0905f, 0f);
				obj.transform.localRotation = Quaternion.Euler(0, 0f, 0);
				obj.transform.localScale = new Vector3(1f, 1f, 1f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new
					Vector3(0f, 0.115f, -0.01f);
					obj.transform.localScale = new Vector3(1f, 1f, 1f);
				}
			}
		}
		if (hnum == 6)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0f, -0.0771f, 0.037f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.34f, 0.36f, 0.37f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new Vector3(0.0018f, -0.106f, 0.0559f);
					obj.transform.localScale = new
					Vector3(0.36f, 0.4f, 0.45f);
				}
				if (FaceNum[CharaNum] == 2)
				{
					obj.transform.localPosition = new Vector3(0, -0.0766f, 0.037f);
				}
			}
			if (CharaNum == 1)
			{
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new
					Vector3(0f, 0.022f, -0.022f);
					obj.transform.localScale = new Vector3(1f, 1f, 1f);
				}
			}
		}
		if (hnum == 7)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0f, -0.011f, 0.0333f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.36f, 0.39f, 0.36f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new
					Vector3(0f, -0.0398f, 0.0502f);
					obj.transform.localScale = new
					Vector3(0.4f, 0.45f, 0.48f);
				}
				if (FaceNum[CharaNum] == 2)
				{
					obj.transform.localPosition = new Vector3(0f, -0.006f, 0.0333f);
				}
			}
			if (CharaNum == 1)
			{
				// Some character 1 hair uses offsets near y -1.3 to -1.7 on the face, unlike the
				// near-zero values of the others.
				obj.transform.localPosition = new Vector3(0f, -1.593f, 0f);
				obj.transform.localRotation = Quaternion.Euler(0, 0f, 0);
				obj.transform.localScale = new Vector3(0.94f, 0.94f, 0.94f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new Vector3(0f, -1.676f, -0.021f);
					obj.transform.localScale = new Vector3(1f, 1f, 1f);
				}
			}
		}
		if (hnum == 8)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0f, -0.025f, 0.018f);
				obj.transform.localRotation = Quaternion.Euler(0, 180f, 0);
				obj.transform.localScale = new Vector3(0.38f, 0.39f, 0.39f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new
					Vector3(0f, -0.042f, 0.0262f);
					obj.transform.localScale = new
					Vector3(0.4f, 0.43f, 0.49f);
				}
				if (FaceNum[CharaNum] == 2)
				{
					obj.transform.localPosition = new Vector3(0, -0.02f, 0.0151f);
					obj.transform.localScale = new Vector3(0.38f, 0.39f, 0.39f);
				}
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0f, -0.012f, 0f);
				obj.transform.localRotation = Quaternion.Euler(0, 0f, 0);
				obj.transform.localScale = new Vector3(1f, 1f, 1f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new
					Vector3(0f, 0.0032f, -0.01f);
					obj.transform.localScale = new Vector3(1f, 1f, 1f);
				}
			}
		}
		if (hnum == 9)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0f, -0.016f, 0);
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0, -0.1f, 0f);
				obj.transform.localRotation = Quaternion.Euler(0, 0f, 0);
				obj.transform.localScale = new Vector3(1f, 1f, 1f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new Vector3(0f, -0.0729f, -0.01f);
					obj.transform.localScale = new Vector3(1.1f, 1f, 1.1f);
				}
			}
		}
		if (hnum == 10)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0f, -0.016f, 0);
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0f, -0.023f, 0.004f);
				obj.transform.localRotation = Quaternion.Euler(0, 0f, 0);
				obj.transform.localScale = new Vector3(1f, 1f, 0.95f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new
					Vector3(0f, -0.0064f, -0.0381f);
					obj.transform.localScale = new Vector3(1.02f, 1f, 1f);
				}
			}
		}
		if (hnum == 11)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0f, -0.016f, 0);
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0, 0.007f, -0.005f);
				obj.transform.localRotation = Quaternion.Euler(0, 0f, 0);
				obj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new Vector3(0f, 0f, -0.037f);
					obj.transform.localScale = new Vector3(1f, 1f, 1f);
				}
			}
		}
		if (hnum == 12)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0f, -0.016f, 0);
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0, 0.028f, -0.01f);
				obj.transform.localRotation = Quaternion.Euler(0, 0f, 0);
				obj.transform.localScale = new Vector3(0.93f, 1.01f, 0.9f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new
					Vector3(0f, 0.058f, -0.0384f);
					obj.transform.localScale = new
					Vector3(1f, 1.01f, 1f);
				}
			}
		}
		if (hnum == 13)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0f, -0.016f, 0);
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0f, -0.021f, -0.001f);
				obj.transform.localRotation = Quaternion.Euler(0, 0f, 0);
				obj.transform.localScale = new Vector3(0.9f, 1f, 0.9f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new
					Vector3(0f, -0.005f, -0.01f);
					obj.transform.localScale = new Vector3(0.9f, 1f, 0.9f);
				}
			}
		}
		if (hnum == 14)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0f, -0.016f, 0);
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0, 0.003f, 0.057f);
				obj.transform.localRotation = Quaternion.Euler(0, 0f, 0);
				obj.transform.localScale = new Vector3(1f, 1f, 1f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new Vector3(0, 0.03f, 0.0241f);
					obj.transform.localScale = new Vector3(1.02f, 1.01f, 1.05f);
				}
			}
		}
		if (hnum == 15)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0f, -0.016f, 0);
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0f, -1.323f, 0.07f);
				obj.transform.localRotation = Quaternion.Euler(0, 0f, 0);
				obj.transform.localScale = new Vector3(1f, 1f, 1f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new
					Vector3(0f, -1.295f, 0.04f);
					obj.transform.localScale = new Vector3(1f, 1f, 1f);
				}
			}
		}
		if (hnum == 16)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0f, -0.016f, 0);
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0f, -1.32f, 0.044f);
				obj.transform.localRotation = Quaternion.Euler(0, 0f, 0);
				obj.transform.localScale = new Vector3(1f, 1f, 1f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new
					Vector3(0f, -1.292f, 0.038f);
					obj.transform.localScale = new Vector3(1.1f, 1f, 1f);
				}
			}
		}
		if (hnum == 17)
		{
			if (CharaNum == 0)
			{
				obj.transform.localPosition = new Vector3(0f, -0.016f, 0);
			}
			if (CharaNum == 1)
			{
				obj.transform.localPosition = new Vector3(0, -1.28f, 0.04f);
				obj.transform.localScale = new Vector3(0.95f, 1f, 0.97f);
				//顔の種類によって補正をかける
				if (FaceNum[CharaNum] == 1)
				{
					obj.transform.localPosition = new Vector3(0f, -1.253f, 0f);
					obj.transform.localScale = new Vector3(0.95f, 1f, 1.1f);
				}
			}
		}
	}

	//顔の種類の変更
	public void ChangeFace(int fi = -1)
	{
		// With fi -1, moves to the next face and wraps: with 3 faces, index 2 becomes 3, which is
		// above 2, so it wraps to 0. The new face replaces the old one under the same parent;
		// hair, accessory and glasses move onto it; the pupil reference and FaceNum are updated;
		// the children are placed again; and the face is placed last.
		int faceI = fi;
		GameObject[] Faces = Face[CharaNum].List;
		//ボタンから変更する場合
		if (faceI == -1)
		{
			faceI = FaceNum[CharaNum] + 1;
		}
		//折り返し
		if (faceI > Faces.GetLength(0) - 1)
		{
			faceI = 0;
		}

		// The old face is detached and hidden below, not destroyed, so it stays cached for reuse.
		GameObject oldFace = FaceI[CharaNum, FaceNum[CharaNum]];//切り離されてSetActive(false)で終了

		if (FaceI[CharaNum, faceI] == null)
		{
			FaceI[CharaNum, faceI] = Instantiate(Face[CharaNum].List[faceI]);
			FaceI[CharaNum, faceI].name = "face";
		}

		GameObject face = FaceI[CharaNum, faceI];
		face.SetActive(true);
		// Read before the old face is detached, so the new face starts at the same local position.
		Vector3 oldPos = oldFace.transform.localPosition;

		face.transform.SetParent(oldFace.transform.parent);
		face.transform.localPosition = oldPos;
		face.transform.localRotation = Quaternion.Euler(0, 0, 0);
		face.transform.localScale = new Vector3(1, 1, 1);

		oldFace.transform.SetParent(null);
		oldFace.SetActive(false);

		//髪の毛
		HairI[CharaNum, HairNum[CharaNum]].transform.SetParent(face.transform);

		//ヘアアクセサリ

		if (HairAcceI[CharaNum, HairAcceNum[CharaNum]] != null)
		{
			HairAcceI[CharaNum, HairAcceNum[CharaNum]].transform.SetParent(face.transform);
		}
		//眼鏡


		if (GlassesI[CharaNum, GlassesNum[CharaNum]] != null)
		{
			GlassesI[CharaNum, GlassesNum[CharaNum]].transform.SetParent(face.transform);
		}
		Eye = face.transform.Find("pupil").gameObject;

		// Set before the placement calls below, because they all read FaceNum.
		FaceNum[CharaNum] = faceI;

		HairPosSet(HairNum[CharaNum]);
		HairAccePosSet(HairAcceNum[CharaNum]);
		GlassesPosSet(GlassesNum[CharaNum]);

		// The palette is hidden after a face change, because the editing target may still point at
		// another item's material.
		if (CharaMakeCanvasManager.Instance != null)
		{
			ScrollViewColor.SetActive(false);
		}

		//TP顔対応のためこっちに
		if (faceI == 0)
		{
			if (CharaNum == 0)
			{
				face.transform.localPosition = new Vector3(0f, -0.016f, 0);
			}
			if (CharaNum == 1)
			{
				face.transform.localPosition = new Vector3(-0.003f, 0.0431f, -0.005f);
				face.transform.localRotation = Quaternion.Euler(0, 0, 0);
				face.transform.localScale = new Vector3(1f, 1f, 1f);
			}
		}
		if (faceI == 1)
		{
			if (CharaNum == 0)
			{
				face.transform.localPosition = new Vector3(0f, -0.016f, 0);
			}
			if (CharaNum == 1)
			{
				face.transform.localPosition = new Vector3(0f, 0.027f, 0.0121f);
				face.transform.localRotation = Quaternion.Euler(0, 0f, 0);
				face.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
			}
		}

		//顔テクスチャの表情に合わせて位置を設定する
		FacePosSet(ClothNum[CharaNum]);
	}


	/// <summary>
	/// Maps a palette index to a colour; any index not listed, including 0, -1 and 6 to 10, gives
	/// black. Groups of ten run dark to light: 1 to 5 greys, then reds, oranges, yellows, greens,
	/// teals, blues and purples, then 76 to 87 muted tones. Example: 14 gives (255, 0, 0)/255,
	/// which is pure red.
	/// </summary>
	public Color GetChangeColor(int i)
	{
		Color c = new Color(0, 0, 0);

		if (i == 1) c = ColorTrim(30, 30, 30);
		if (i == 2) c = ColorTrim(68, 68, 68);
		if (i == 3) c = ColorTrim(126, 126, 126);
		if (i == 4) c = ColorTrim(174, 174, 174);
		if (i == 5) c = ColorTrim(238, 238, 238);

		if (i == 11) c = ColorTrim(88, 0, 0);
		if (i == 12) c = ColorTrim(128, 0, 0);
		if (i == 13) c = ColorTrim(191, 0, 0);
		if (i == 14) c = ColorTrim(255, 0, 0);
		if (i == 15) c = ColorTrim(255, 182, 182);

		if (i == 21) c = ColorTrim(64, 22, 0);
		if (i == 22) c = ColorTrim(101, 36, 0);
		if (i == 23) c = ColorTrim(182, 64, 0);
		if (i == 24) c = ColorTrim(255, 111, 0);
		if (i == 25) c = ColorTrim(255, 176, 133);

		if (i == 31) c = ColorTrim(64, 57, 0);
		if (i == 32) c = ColorTrim(100, 101, 0);
		if (i == 33) c = ColorTrim(179, 182, 0);
		if (i == 34) c = ColorTrim(241, 255, 0);
		if (i == 35) c = ColorTrim(244, 255, 137);

		if (i == 41) c = ColorTrim(10, 64, 0);
		if (i == 42) c = ColorTrim(8, 101, 0);
		if (i == 43) c = ColorTrim(14, 182, 0);
		if (i == 44) c = ColorTrim(9, 255, 0);
		if (i == 45) c = ColorTrim(137, 255, 138);

		if (i == 51) c = ColorTrim(0, 64, 53);
		if (i == 52) c = ColorTrim(0, 101, 84);
		if (i == 53) c = ColorTrim(0, 182, 114);
		if (i == 54) c = ColorTrim(0, 255, 171);
		if (i == 55) c = ColorTrim(137, 255, 191);

		if (i == 61) c = ColorTrim(0, 37, 64);
		if (i == 62) c = ColorTrim(0, 43, 101);
		if (i == 63) c = ColorTrim(0, 99, 182);
		if (i == 64) c = ColorTrim(0, 128, 255);
		if (i == 65) c = ColorTrim(137, 226, 255);

		if (i == 71) c = ColorTrim(31, 0, 64);
		if (i == 72) c = ColorTrim(58, 0, 101);
		if (i == 73) c = ColorTrim(119, 0, 182);
		if (i == 74) c = ColorTrim(157, 0, 255);
		if (i == 75) c = ColorTrim(229, 137, 255);
		if (i == 76) c = ColorTrim(221,86,86);
		if (i == 77) c = ColorTrim(218,144,88);
		if (i == 78) c = ColorTrim(200,200,112);
		if (i == 79) c = ColorTrim(100,200,100);
		if (i == 80) c = ColorTrim(110,160,210);
		if (i == 81) c = ColorTrim(160,100,200);
		if (i == 82) c = ColorTrim(140,70,70);
		if (i == 83) c = ColorTrim(150,120,70);
		if (i == 84) c = ColorTrim(150,150,80);
		if (i == 85) c = ColorTrim(80,150,80);
		if (i == 86) c = ColorTrim(80,110,150);
		if (i == 87) c = ColorTrim(100,65,130);

		return c;
	}

	/// <summary>
	/// Turns 0 to 255 channel values into Unity's 0 to 1 range; 128 becomes about 0.502.
	/// </summary>
	private Color ColorTrim(int rr, int gg, int bb)
	{
		return new Color(rr / 255f, gg / 255f, bb / 255f);
	}

	/// <summary>
	/// Colours EditingMate with palette index i and, while the canvas exists, records i in the
	/// table for the item type. Index -1 does nothing. With Type.None the type comes from the open
	/// canvas, and later checks win: Cloth over Hair over HairAcce over Glasses.
	/// </summary>
	public void ChangeColor(int i, Type type = Type.None, Material mate = null)
	{
		//変更無し
		if (i == -1)
		{
			return;
		}

		Color c = GetChangeColor(i);

		if (CharaMakeCanvasManager.Instance != null && type == Type.None)
		{
			if (CharaMakeCanvasManager.Instance.isActiveCanvasGlasses())
			{
				type = Type.Glasses;
			}
			if (CharaMakeCanvasManager.Instance.isActiveCanvasAcce())
			{
				type = Type.HairAcce;
			}
			//何を変更してるか
			if (CharaMakeCanvasManager.Instance.isActiveCanvasHair())
			{
				type = Type.Hair;
			}
			if (CharaMakeCanvasManager.Instance.isActiveCanvasCloth())
			{
				type = Type.Cloth;
			}
		}

		// EditingMate must already point at a material; only its _Color property changes, and the
		// colour is applied even where no table records it.
		if (EditingMate.HasProperty("_Color"))
		{
			EditingMate.SetColor("_Color", c);
		}

		//メイン画面での保存
		if (CharaMakeCanvasManager.Instance != null)
		{
			if (type == Type.Glasses)
			{
				GlassMateColor[GlassesNum[CharaNum], 0] = i;
			}
			if (type == Type.HairAcce)
			{
				AcceMateColor[HairAcceNum[CharaNum], 0] = i;
			}
			//ヘア
			if (type == Type.Hair)
			{
				HairColor[CharaNum] = i;

				if (CharaNum == 0)
				{
					HairMateColorBoy[HairNum[CharaNum], 0] = i;
				}
				if (CharaNum == 1)
				{
					HairMateColorGirl[HairNum[CharaNum], 0] = i;
				}
			}
			//服装
			if (type == Type.Cloth)
			{
				// For clothing with two or more materials, a disabled ButtonMate1 means the first
				// material is being edited and the index goes to slot 0; otherwise it goes to slot
				// 1.
				if (m_Mate.GetLength(0) > 1)
				{
					if (!ButtonMate1.GetComponent<Button>().interactable)
					{
						if (CharaNum == 0)
						{
							ClothMateColorBoy[ClothNum[CharaNum], 0] = i;
						}
						if (CharaNum == 1)
						{
							ClothMateColorGirl[ClothNum[CharaNum], 0] = i;
						}
					}
					else {
						if (CharaNum == 0)
						{
							ClothMateColorBoy[ClothNum[CharaNum], 1] = i;
						}
						if (CharaNum == 1)
						{
							ClothMateColorGirl[ClothNum[CharaNum], 1] = i;
						}
					}

				}
				else
				{
					if (CharaNum == 0)
					{
						ClothMateColorBoy[ClothNum[CharaNum], 0] = i;
					}
					if (CharaNum == 1)
					{
						ClothMateColorGirl[ClothNum[CharaNum], 0] = i;
					}
				}
			}
		}
	}

	/// <summary>
	/// Makes material mnum of the last selected item the editing target and disables the button for
	/// that material, so ChangeColor writes to the matching slot.
	/// </summary>
	public void ChangeEditingMaterial(int mnum)
	{
		EditingMate = m_Mate[mnum];
		if (mnum == 0)
		{
			ButtonMate1.GetComponent<Button>().interactable = false;
			ButtonMate2.GetComponent<Button>().interactable = true;
		}
		if (mnum == 1)
		{
			ButtonMate1.GetComponent<Button>().interactable = true;
			ButtonMate2.GetComponent<Button>().interactable = false;

		}
	}

	// Update is called once per frame
	void Update()
	{
		// Nothing happens before the body cache for the current character holds clothing 0.
		if (Clothing == null || ClothingI[CharaNum, 0] == null)
			return;

		// A touch over UI belongs to the UI, so the model is not rotated.
		if (Input.touchCount > 0)
		{
			if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
			{
				return;
			}
		}



		// The horizontal mouse delta is clamped to [-10, 10], so one fast swipe turns the model by
		// at most 10 degrees per frame.
		float MouseX = Input.GetAxis("Mouse X");
		
		if (MouseX <= -10)
        {
			MouseX = -10f;
        }
		if (MouseX >= 10)
        {
			MouseX = 10f;
        }

		//キャンバスでマウスが上にない時にのみ回転
		if (Screen.width / 3 < Input.mousePosition.x)
		{
			MouseXpre = 0f;
			return;
		}

		// Turns only around Y while the left button is held, subtracting the clamped delta from
		// the current angle.
		if (Input.GetMouseButton(0) && MouseX != 0 && MouseX >= -10 && MouseX <= 10)
		{
			ClothingI[CharaNum, ClothNum[CharaNum]].transform.rotation = Quaternion.Euler(
				ClothingI[CharaNum, ClothNum[CharaNum]].transform.eulerAngles.x
				, ClothingI[CharaNum, ClothNum[CharaNum]].transform.eulerAngles.y - MouseX
				, ClothingI[CharaNum, ClothNum[CharaNum]].transform.eulerAngles.z
				);
		}

	}

	//色ウィンドウの表示
	public void ShowColor(bool bl)
	{
		// Hiding the palette also hides both material buttons, so a hidden palette never leaves a
		// material switch on screen.
		if(ScrollViewColor == null)
        {
			return;
        }

		ScrollViewColor.SetActive(bl);
		if (!bl)
		{
			ButtonMate1.SetActive(false);
			ButtonMate2.SetActive(false);
		}
	}
	public void ShowEyeMate(bool bl)
	{
		ScrollViewEyeMate.SetActive(bl);
	}

	//メインの方で
	public void EditingMaterialSetHair(bool bl)
	{
		// Makes the current hair's first material the editing target. bl true also shows the
		// palette and the material buttons when there are two or more materials; Load passes
		// false, which hides the buttons.
		var MaterialInfo = HairI[CharaNum, HairNum[CharaNum]].GetComponent<MaterialChangeColorInfo>();
		if (MaterialInfo != null && MaterialInfo.m_mate != null && MaterialInfo.m_mate.GetLength(0) > 0)
		{
			EditingMate = MaterialInfo.m_mate[0];
			m_Mate = MaterialInfo.m_mate;
			if (MaterialInfo.m_mate.GetLength(0) > 1 && bl && ButtonMate1 != null)
			{

				ButtonMate1.SetActive(true);
				ButtonMate1.GetComponent<Button>().interactable = false;
				ButtonMate2.SetActive(true);
				ButtonMate2.GetComponent<Button>().interactable = true;
			}
			else if (ButtonMate1 != null)
			{

				ButtonMate1.SetActive(false);
				ButtonMate2.SetActive(false);
			}
			if (bl && ButtonMate1 != null)
			{
				ScrollViewColor.SetActive(true);
			}
		}
	}

	//目
	public void EditingMaterialSetEye()
	{
		// Makes the first material of the pupil's MaterialChangeColorInfo the editing target,
		// which ChangeEyeMate then recolours.
		var MaterialInfo = Eye.GetComponent<MaterialChangeColorInfo>();
		if (MaterialInfo != null && MaterialInfo.m_mate != null && MaterialInfo.m_mate.GetLength(0) > 0)
		{
			EditingMate = MaterialInfo.m_mate[0];
			m_Mate = MaterialInfo.m_mate;
			if (ButtonMate1 != null)
            {
				if (MaterialInfo.m_mate.GetLength(0) > 1)
				{
					ButtonMate1.SetActive(true);
					ButtonMate1.GetComponent<Button>().interactable = false;
					ButtonMate2.SetActive(true);
				}
				else
				{
					ButtonMate1.SetActive(false);
					ButtonMate2.SetActive(false);
				}
			}

		}
	}

	/// <summary>
	/// Points the main camera's CameraLookAtTargetFreeze at the given transform with the given
	/// speed and enables it.
	/// </summary>
	public void CameraChangeLookatTarget(Transform tfm, float speed = 0.8f, Vector3? zoomOffset = null)
	{
		if (zoomOffset == null)
		{
			zoomOffset = new Vector3(0, 0, 0);
		}

		CameraLookAtTargetFreeze camScr = Camera.main.GetComponent<CameraLookAtTargetFreeze>();
		camScr.target = tfm;
		camScr.speed = speed;
		camScr.enabled = true;
	}

	public void CameraTargetToFace()
    {
		// Both camera helpers pass speed 5 and pick the target for the current character.
		CameraChangeLookatTarget(CameraTargetFace[CharaNum],5f,new Vector3(0f,0.23f,3f));
	}
	public void CameraTargetToBody()
	{
		CameraChangeLookatTarget(CameraTargetBody[CharaNum], 5f, new Vector3(0f, 0.23f, 3f));
	}


	public void AbilitySetumeiReset()
    {
		// Hides every ability description panel; CheckClothAbility calls this before showing the
		// ones that fit.
		if (CharaMakeCanvasManager.Instance != null)
		{
			CharaMakeCanvasManager.Instance.Setumei_SpecialAttack.SetActive(false);
			CharaMakeCanvasManager.Instance.Setumei_NoWeapons.SetActive(false);
			CharaMakeCanvasManager.Instance.Setumei_AttackPower.SetActive(false);
			CharaMakeCanvasManager.Instance.Setumei_JumpPower.SetActive(false);
			CharaMakeCanvasManager.Instance.Setumei_MoveSpeed.SetActive(false);
			CharaMakeCanvasManager.Instance.Setumei_PistolUp.SetActive(false);
		}
	}

	public bool GetisLockHair(int num)
    {
		// Character 0 reads the boy arrays and any other value reads the girl arrays; an index
		// beyond the array length throws.
		if (CharaNum == 0)
			return LockHairBoy[num];
		
		return LockHairGirl[num];
    }
	public bool GetisLockCloth(int num)
	{
		if (CharaNum == 0)
			return LockClothingBoy[num];

		return LockClothingGirl[num];
	}

	public bool GetisLockGlasses(int num)
	{
		return LockGlasses[num];
	}
	public bool GetisLockAcce(int num)
	{
		return LockHairAcce[num];
	}

	/// <summary>
	/// Unlocks one hair index for the current character, refreshes the ad markers on the canvas,
	/// which must exist here, and saves all unlock flags at once.
	/// </summary>
	public void UnlockHair(int num)
    {
		if (CharaNum == 0)
		{
			LockHairBoy[num] = false;
		}
		if(CharaNum == 1)
        {
			LockHairGirl[num] = false;
		}
		CharaMakeCanvasManager.Instance.BUttonAdsMarkRefresh("Hair", CharaNum);

		SaveUnlock();
	}
	public void UnlockCloth(int num)
	{
		if (CharaNum == 0)
		{
			LockClothingBoy[num] = false;
		}
		if (CharaNum == 1)
		{
			LockClothingGirl[num] = false;
		}
		CharaMakeCanvasManager.Instance.BUttonAdsMarkRefresh("Cloth", CharaNum);

		SaveUnlock();
	}
	public void UnlockGlasses(int num)
    {
			// Glasses and accessory flags are shared by both characters.
			LockGlasses[num] = false;
		CharaMakeCanvasManager.Instance.BUttonAdsMarkRefresh("Glasses", CharaNum);

		SaveUnlock();
	}
	public void UnlockAcce(int num)
    {
			LockHairAcce[num] = false;
			CharaMakeCanvasManager.Instance.BUttonAdsMarkRefresh("Acce", CharaNum);

		SaveUnlock();
	}

    public void SaveUnlock()
    {
        // Keys have no character or slot prefix, so unlocks apply to every save slot.
        ES3.Save("LockClothingBoy", LockClothingBoy);
        ES3.Save("LockClothingGirl", LockClothingGirl);
        ES3.Save("LockHairBoy", LockHairBoy);
        ES3.Save("LockHairGirl", LockHairGirl);
        ES3.Save("LockGlasses", LockGlasses);
        ES3.Save("LockHairAcce", LockHairAcce);
    }
	public void LoadUnLock()
    {
        // Each saved array replaces its field with its saved length; a missing key keeps the Awake
        // default.
        string s = "LockHairGirl";
        if (ES3.KeyExists(s))
        {
            LockHairGirl = ES3.Load<bool[]>(s);
        }        
        s = "LockHairBoy";
        if (ES3.KeyExists(s))
        {
            LockHairBoy = ES3.Load<bool[]>(s);
        }        
        s = "LockClothingBoy";
        if (ES3.KeyExists(s))
        {
            LockClothingBoy = ES3.Load<bool[]>(s);
        }        
        s = "LockClothingGirl";
        if (ES3.KeyExists(s))
        {
            LockClothingGirl = ES3.Load<bool[]>(s);
        }


        s = "LockHairAcce";
        if (ES3.KeyExists(s))
        {
            LockHairAcce = ES3.Load<bool[]>(s);
        }

        s = "LockGlasses";
        if (ES3.KeyExists(s))
        {
            LockGlasses = ES3.Load<bool[]>(s);
        }

    }

	public void ClothColorWindowRedraw()
    {
		// Needs the canvas to exist; while clothing is open it refreshes the material panel and
		// ability panels, then shows the offset button instead of the palette when the clothing
		// has offsets.
		if (CharaMakeCanvasManager.Instance.isActiveCanvasCloth())
		{
			this.CheckClothingMate(ClothNum[CharaNum]);
			this.CheckClothAbility(ClothNum[CharaNum]);


			var MaterialInfo = ClothingI[CharaNum, ClothNum[CharaNum]].GetComponent<MaterialChangeColorInfo>();
			if (MaterialInfo != null && MaterialInfo.Offsets != null && MaterialInfo.Offsets.GetLength(0) > 0)
			{
				ShowColor(false);
				ButtonUVOffset.SetActive(true);
				return;
			}
			ButtonUVOffset.SetActive(false);

		}
		else {
			AbilitySetumeiReset();
		}
	}

	//眼鏡色変更
	public void CheckGlassesMate()
	{
		// Glasses index 0 counts as none, so the palette is hidden; otherwise the worn glasses'
		// materials are handed to ColorWindowRefresh.
		if (GlassesNum[CharaNum] == 0)
		{
			//戻す
			ScrollViewColor.SetActive(false);
			return;
		}

		ColorWindowRefresh(GlassesI[CharaNum, GlassesNum[CharaNum]].GetComponent<MaterialChangeColorInfo>());
	}
	//アクセサリー色変更
	public void CheckAcceMate()
	{
		if (HairAcceNum[CharaNum] == 0)
		{
			//戻す
			ScrollViewColor.SetActive(false);
			return;
		}
		ColorWindowRefresh(HairAcceI[CharaNum, HairAcceNum[CharaNum]].GetComponent<MaterialChangeColorInfo>());
	}

	/// <summary>
	/// Makes the item's first material the editing target and shows the palette with one or two
	/// material buttons; with no component it hides the palette. Nothing changes unless ButtonMate1
	/// exists.
	/// </summary>
	public void ColorWindowRefresh(MaterialChangeColorInfo mInfo)
	{
		if (mInfo != null)
		{
			if (ButtonMate1 != null)
			{
				if (mInfo.m_mate != null && mInfo.m_mate.GetLength(0) > 0)
				{
					EditingMate = mInfo.m_mate[0];
					m_Mate = mInfo.m_mate;

					//第二マテがあるなら表示する
					if (mInfo.m_mate.GetLength(0) > 1)
					{
						//拡張パネル表示
						ButtonMate1.SetActive(true);
						ButtonMate1.GetComponent<Button>().interactable = false;
						ButtonMate2.SetActive(true);

						if (ButtonMate2 != null)
						{
							ButtonMate2.GetComponent<Button>().interactable = true;
						}
					}
					else
					{
						//拡張パネル非表示
						ButtonMate1.SetActive(false);
						ButtonMate2.SetActive(false);
					}
					ScrollViewColor.SetActive(true);
				}
			}

		}
		else if (ButtonMate1 != null)
		{
			ScrollViewColor.SetActive(false);
		}
	}

	/// <summary>
	/// Calls to these helpers are dropped from builds unless UNITY_EDITOR or DEVELOPMENT_BUILD is
	/// defined.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR"), System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
	void DebugLog(object message)
	{
		Debug.Log(message);
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR"), System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
	void DebugLogError(object message)
	{
		Debug.LogError(message);
	}
}
