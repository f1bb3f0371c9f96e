/*
 * Handles UI events for the title, character-make and in-game screens. Most handlers play a click
 * sound and then pass the request to a scene singleton such as SystemManager, CharaMakeManager,
 * SaveGameManager or FadeManager. Most of these calls have no null check, so those instances must
 * exist in the current scene. Unlocking takes two calls: a ButtonShowUnlock method opens an
 * ad-unlock canvas with an item type and index, then ButtonUnlock or ButtonPlayMovieAndUnLock
 * applies the unlock inside the SochoSdk video callback. Starting a game works the same way:
 * Button_ShowCanvasVideoAd stores a choice on CanvasPlayVideoAd, and Button_PlayAdsWindowOnStart
 * reads it back. The component's child Text label and its parent Canvas hold the state that toggle
 * buttons and window closing rely on.
 */
using UnityEngine;

//-- UI --//
using UnityEngine.UI;

//-- Odin --//
using Sirenix.OdinInspector;

using DG.Tweening;

public class ButtonSetting : MonoBehaviour {
	/// <summary>
	/// Label that ShadowAngle uses both to store and to show its step counter, so it must always
	/// hold an integer string.
	/// </summary>
	[SerializeField]
	private Text m_text;

	void PlayButtonSound(){
		SoundManager.Instance.PlaySe( "itemmodesem" );
	}
	void PlayButtonSoundEnter(){
		SoundManager.Instance.PlaySe( "se_button_enter" );
	}

	/// <summary>
	/// Leaving settings also saves all volume levels, so slider changes made in the menu are kept.
	/// </summary>
	public void OnClickBack(){
		PlayButtonSound ();

		SystemManager.Instance.SettingBack();
		SoundManager.Instance.SaveVolumeAll();
	}

	public void OnClickSystem(){
		PlayButtonSound ();

		SystemManager.Instance.ShowSystemSetting();
	}

	public void OnClickGameSetting(){
		PlayButtonSound ();

		SystemManager.Instance.ShowGameSetting();
		SoundManager.Instance.SaveVolumeAll();
		CanvasSystemMassageManager.Instance.gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides the ad banner only when an AdmobManager exists, closes game settings, and then opens
	/// the status screen for SystemManager.m_Character.
	/// </summary>
	public void OnClickStatus(){
		PlayButtonSound ();

		if (AdmobManager.Instance != null) {
			AdmobManager.Instance.AdmobBannerHide();
		}
		SystemManager.Instance.HideGameSetting();
		StatusManager.Instance.ShowStatus(SystemManager.Instance.m_Character);
		SoundManager.Instance.SaveVolumeAll();
		CanvasSystemMassageManager.Instance.gameObject.SetActive(false);
	}

	public void OnClickTrophy(){
		PlayButtonSound ();

		if (AdmobManager.Instance != null) {
			AdmobManager.Instance.AdmobBannerHide();
		}
		SystemManager.Instance.HideGameSetting();
		CanvasTrophyManager.Instance.Show();
		SoundManager.Instance.SaveVolumeAll();
		CanvasSystemMassageManager.Instance.gameObject.SetActive(false);
	}

	/// <summary>
	/// Every warp handler follows the same two steps: move to a warp point stored on SystemManager,
	/// then close the settings menu with SettingBack.
	/// </summary>
	public void OnClickWarpSchlGate(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointSchlGate );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpSchlEntrance(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointSchlEntrance );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpSchl2F(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointSchl2F );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpSchl3F(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointSchl3F );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpSchlOkujou(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointSchlOkujou );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpSchlGym(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointSchlGym );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpSchlGround(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointSchlGround );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpSchlPool(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointSchlPool );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpConvenienceStore(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointConvenienceStore );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpHome(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointHome );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpHomeBoy(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointHomeBoy );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpCafe1(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointCafe1 );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpCakeShop(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointCakeShop );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpSakumaCorporation(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointSakumaCorporation );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpHospital(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointHospital );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpKoban(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointKoban );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpSushi(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointSushi );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpPark1(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointPark1 );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpYuenchi(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointYuenchi );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpTekkoujo(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointTekkoujo );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpCarRepairShop(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointCarRepairShop );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpHarbor(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointHarbor );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpChapel(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointChapel );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpMomogumi(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointMomogumi );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpYuhodo(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointYuhodo );
		SystemManager.Instance.SettingBack();
	}
	public void OnClickWarpJinja(){
		PlayButtonSound ();

		SystemManager.Instance.Warp( SystemManager.Instance.WarpPointJinja );
		SystemManager.Instance.SettingBack();
	}

	/// <summary>
	/// Maps dropdown index 0–4 to far clip distances 50, 70, 100, 140 and 210. Any other index
	/// leaves the camera unchanged.
	/// </summary>
	public void OnDropdownChanged_CameraFar( int vl ){
		PlayButtonSound ();

		if( vl == 0 ){
			Camera.main.farClipPlane = 50f;
		}
		if( vl == 1 ){
			Camera.main.farClipPlane = 70f;
		}
		if( vl == 2 ){
			Camera.main.farClipPlane = 100f;
		}
		if( vl == 3 ){
			Camera.main.farClipPlane = 140f;
		}
		if( vl == 4 ){
			Camera.main.farClipPlane = 210f;
		}
	}

	/// <summary>
	/// Advances game time, then resets the static SystemManager.FrameCnt to 0 before raising the AI
	/// time-update flag.
	/// </summary>
	public void OnClickNextTime(){
		PlayButtonSound ();

		SystemManager.Instance.NextTime ();
		SystemManager.FrameCnt = 0;
		SystemManager.Instance.AItime_UpdateFlagON ();
	}

	public void OnClickCharaChange(int CharaNum){
		
		PlayButtonSoundEnter ();

		SystemManager.Instance.ChangeSelectCharacter (CharaNum);
	}

	public void OnClick_StudentsMinus(){
		PlayButtonSound ();

		StudentManager.Instance.StudentsMinus ();

	}
	public void OnClick_StudentsPlus(){
		PlayButtonSound ();

		StudentManager.Instance.StudentsPlus ();

	}

	/// <summary>
	/// Turns off the mob characters, the other main characters and the AI created by
	/// YakuzaEventManager, all in one press.
	/// </summary>
	public void OnClick_CharaOFF(int CharaNum){

		PlayButtonSound ();

		SystemManager.Instance.CharaOff_MobAll ();
		SystemManager.Instance.CharaOff_OtherMain ();
		YakuzaEventManager.Instance.DestroyAI ();
	}
	/// <summary>
	/// These group toggles flip this button's own label and pass the resulting on/off state to
	/// SystemManager.
	/// </summary>
	public void OnClick_CharaBoysOFF(int CharaNum){

		PlayButtonSound ();

		SystemManager.Instance.CharaOff_Boys (ButtonTextReplaceONOFF ());
	}
	public void OnClick_CharaGirlsOFF(int CharaNum){
		PlayButtonSound ();

		SystemManager.Instance.CharaOff_Girls (ButtonTextReplaceONOFF ());		
	}
	public void OnClick_CharaTeacherOFF(int CharaNum){
		PlayButtonSound ();

		SystemManager.Instance.CharaOff_Teachers (ButtonTextReplaceONOFF ());
	}
	public void OnClick_CharaClerkOFF(int CharaNum){
		PlayButtonSound ();

		SystemManager.Instance.CharaOff_Clerks (ButtonTextReplaceONOFF ());		
	}
	public void OnClick_CharaPoliceOFF(int CharaNum){
		PlayButtonSound ();

		SystemManager.Instance.CharaOff_Police (ButtonTextReplaceONOFF ());
	}
	public void CharaEnemyOFF(){
		PlayButtonSound ();

		SystemManager.Instance.CharaOff_Enemy (ButtonTextReplaceONOFF ());
	}

	/// <summary>
	/// The new state is also stored on SystemSettingManager.CarON so the settings screen matches
	/// the cars.
	/// </summary>
	public void OnClick_CarOFF(int CharaNum){
		PlayButtonSound ();

		bool carOn =ButtonTextReplaceONOFF ();
		SystemManager.Instance.CarOff ( carOn );

		SystemSettingManager.Instance.CarON = carOn;
	}

	/// <summary>
	/// Flips the first Text found in this object or its children between ON and OFF and returns
	/// true when the result is ON. "OFF" counts only when it appears after index 0; for example,
	/// "Cars OFF" becomes "Cars ON" and returns true. It also plays the click sound.
	/// </summary>
	private bool ButtonTextReplaceONOFF(){
		PlayButtonSound ();

		Text label = this.GetComponentInChildren<Text>();
		if( label.text.IndexOf("OFF") >0 ){
			label.text = label.text.Replace( "OFF", "ON" );
			return true;
		}else{
			label.text = label.text.Replace( "ON", "OFF" );
			return false;
		}
	}

	/// <summary>
	/// Switches character if Unlock_Chara[cnum] is set. Otherwise it opens the ad-unlock canvas
	/// with this index, and ButtonPlayMovieAndUnLock later reads the index back from that manager's
	/// UnlockNum.
	/// </summary>
	public void ButtonShowUnlockCharaChange(int cnum){
		if (SaveGameManager.Instance.Unlock_Chara [cnum]) {
			OnClickCharaChange(cnum);
		} else {
			PlayButtonSound ();

			CanvasAdsUnlockManager.Instance.gameObject.SetActive(true);
			CanvasAdsUnlockManager.Instance.SetUnlockItem(CanvasAdsUnlockManager.Type.CharaChange , cnum);
		}
	}

	public void ButtonPlayMovieAndUnLock(){
		// Runs after the video as a callback. The reward call happens only when the character was
		// still locked, then the flag is set, saved and the unlock list redrawn.
		SochoSdk.PlayVideo(()=>{
			PlayButtonSoundEnter ();
			int unlockNum = CanvasAdsUnlockManager.Instance.UnlockNum;

			CloseThisWindow ();

			if (!SaveGameManager.Instance.Unlock_Chara [unlockNum]) {
				AdsManager.Instance.PlayMovieReward (-1f);
			}
			SaveGameManager.Instance.Unlock_Chara [unlockNum] = true;
			SaveGameManager.Instance.SaveUnlockChara ();
			CanvasGameSettingManager.Instance.UnlockRedraw ();
		});
	}

	/// <summary>
	/// Fog comes back only when SystemManager.FogBU is set; otherwise the current fog setting is
	/// kept.
	/// </summary>
	public void ButtonCloseRadar(){
		MapCamera.Instance.Show( false );

		if( SystemManager.Instance.FogBU ){
			RenderSettings.fog = true;
		}
	}

	public void OnClick_CarRepair(int CarNum){
		PlayButtonSound ();

		CarManager.Instance.ResetMyCars( CarNum );

	}

	/// <summary>
	/// Steps the far clip one level nearer on the ladder 280→210→140→100→70→50 using &gt;=
	/// thresholds, so any value in between also drops. For example, 150 becomes 100, and values
	/// below 70 stay as they are.
	/// </summary>
	public void OnClick_FarNear(){
		PlayButtonSound ();

		if( Camera.main.farClipPlane >=280f ){
			Camera.main.farClipPlane = 210f;
		}else{
			if( Camera.main.farClipPlane >=210f ){
				Camera.main.farClipPlane = 140f;
			}else{
				if( Camera.main.farClipPlane >=140f ){
					Camera.main.farClipPlane = 100f;
				}else{
					if( Camera.main.farClipPlane >=100f ){
						Camera.main.farClipPlane = 70f;
					}else{
						if( Camera.main.farClipPlane >=70f ){
							Camera.main.farClipPlane = 50f;
						}
					}
				}
			}
		}

		if (SystemSettingManager.Instance != null) {
			SystemSettingManager.Instance.SetFarClip( Camera.main.farClipPlane );
		}
	}
	/// <summary>
	/// Steps one level farther, up to 280, but only when the current value exactly equals a ladder
	/// value. A value such as 150, or the top value 280, stays unchanged.
	/// </summary>
	public void OnClick_FarAway(){
		PlayButtonSound ();

		if( Camera.main.farClipPlane ==50f ){
			Camera.main.farClipPlane = 70f;
		}else{
			if( Camera.main.farClipPlane ==70f ){
				Camera.main.farClipPlane = 100f;
			}else{
				if( Camera.main.farClipPlane ==100f ){
					Camera.main.farClipPlane = 140f;
				}else{
					if( Camera.main.farClipPlane ==140f ){
						Camera.main.farClipPlane = 210f;
					}else{
						if( Camera.main.farClipPlane ==210f ){
							Camera.main.farClipPlane = 280f;
						}
					}
				}
			}
		}

		if (SystemSettingManager.Instance != null) {
			SystemSettingManager.Instance.SetFarClip( Camera.main.farClipPlane );
		}

	}

	/// <summary>
	/// Switches between English and Chinese and writes the new language into this button's label.
	/// </summary>
	public void ButtonChangeLanguage(){
		PlayButtonSound ();

		if(Localize.Instance.CurrentLanguage == "English"){
			Localize.Instance.CurrentLanguage = "Chinese";
		}else{
			Localize.Instance.CurrentLanguage = "English";
		}
		GetComponentInChildren<UnityEngine.UI.Text>().text = "Language:" + Localize.Instance.CurrentLanguage;

		// Turning the canvas off and on again makes Unity run OnDisable and OnEnable on its
		// children so they redraw in the new language. On the title screen, where SystemManager is
		// absent, TitleManager's system canvas is used instead.
		if (SystemManager.Instance != null) {
			Canvas parentCanvas = GetComponentInParent<Canvas>();
			parentCanvas.gameObject.SetActive (false);
			parentCanvas.gameObject.SetActive (true);
		} else {
			TitleManager.Instance.CanvasSystem.SetActive (false);
			TitleManager.Instance.CanvasSystem.SetActive (true);
		}

		if (CanvasUIRedrawManager.Instance != null) {
			CanvasUIRedrawManager.Instance.RedrawUILocalize ();
		}
	}

	public void ButtonHelp(){
		// A timeScale of 0 stops scaled time while help is shown.
		Time.timeScale = 0f;
		CanvasHelpManager.Instance.Show ();
	}

	public void ButtonPlayMovieAndRespawn(){
		// Runs in the video callback: closes this window, then respawns the player, restores the
		// control canvas and repairs the car.
		SochoSdk.PlayVideo(()=>{
			CloseThisWindow ();
			AdsManager.Instance.PlayMovieReward (1f);
			SystemManager.Instance.RespawnPlayer ();
			SystemManager.Instance.SousaCanvasActive( true );
			SystemManager.Instance.CarRepair ();
		});
	}

	public void ButtonBackToTitleOnCanvasPlayAds(){
		CloseThisWindow ();
		ButtonTitle ();
	}

	/// <summary>
	/// GetComponentInParent also searches this object, so the nearest Canvas above or at this
	/// button is the one that gets deactivated.
	/// </summary>
	public void CloseThisWindow(){

		Canvas parentCanvas = GetComponentInParent<Canvas>();
		parentCanvas.gameObject.SetActive (false);
	}

	public void CloseThisWindow_AndShowTPC(){
		CloseThisWindow ();

		SystemManager.Instance.SousaCanvasActive( true );
	}

	public void ButtonChangeHair(){

		PlayButtonSound ();
		CharaMakeCanvasManager.Instance.ShowHair ();
	}
	public void ButtonChangeCloth(){
		PlayButtonSound ();
		CharaMakeCanvasManager.Instance.ShowCloth ();
	}
	public void ButtonChangeAcce(){
		PlayButtonSound ();
		CharaMakeCanvasManager.Instance.ShowAcce ();
	}
	public void ButtonChangeGlasses(){
		PlayButtonSound ();
		CharaMakeCanvasManager.Instance.ShowGlasses ();
	}

	public void ButtonChangeEye(){
		PlayButtonSound ();

		CharaMakeCanvasManager.Instance.ShowEye ();
	}
	public void ButtonChangeFace(){
		PlayButtonSound ();
		CharaMakeManager.Instance.ChangeFace (-1);
	}

	/// <summary>
	/// The Debug.Log line queries the lock state a second time. An unlocked cloth is applied at
	/// once; a locked one opens the unlock canvas with type Cloth and this index.
	/// </summary>
	public void ButtonShowUnlockCloth(int i){
		Debug.Log ("CharaMakeManager.Instance.GetisLockCloth(" + i +")" + CharaMakeManager.Instance.GetisLockCloth (i));

		if (!CharaMakeManager.Instance.GetisLockCloth (i)) {
			ButtonChangeCloth (i);
		} else {
			PlayButtonSound ();

			CharaMakeManager.Instance.CanvasPlayMovieUnlock.SetActive (true);
			CharaMakeManager.Instance.CanvasPlayMovieUnlock.GetComponent<CanvasAdsUnlockManager>().SetUnlockItem( CanvasAdsUnlockManager.Type.Cloth , i);
		}
	}

	/// <summary>
	/// Does nothing when CharaMakeManager says hair can't be changed at the moment; otherwise it
	/// works like ButtonShowUnlockCloth.
	/// </summary>
	public void ButtonShowUnlockHair(int i){

		if (!CharaMakeManager.Instance.CanChangeHairCloth()) {
			return;
		}

		Debug.Log ("CharaMakeManager.Instance.GetisLockHair(" + i +")" + CharaMakeManager.Instance.GetisLockHair (i));
		if (!CharaMakeManager.Instance.GetisLockHair (i)) {
			ButtonChangeHair (i);
		} else {
			PlayButtonSound ();

			CharaMakeManager.Instance.CanvasPlayMovieUnlock.SetActive (true);
			CharaMakeManager.Instance.CanvasPlayMovieUnlock.GetComponent<CanvasAdsUnlockManager>().SetUnlockItem( CanvasAdsUnlockManager.Type.Hair , i);
		}
	}

	public void ButtonShowUnlockGlasses(int i){

		if (!CharaMakeManager.Instance.CanChangeGlassesCloth()) {
			return;
		}

		Debug.Log ("CharaMakeManager.Instance.GetisLockGlasses(" + i +")" + CharaMakeManager.Instance.GetisLockGlasses (i));
		if (!CharaMakeManager.Instance.GetisLockGlasses (i)) {
			ButtonChangeGlasses (i);
		} else {
			PlayButtonSound ();

			CharaMakeManager.Instance.CanvasPlayMovieUnlock.SetActive (true);
			CharaMakeManager.Instance.CanvasPlayMovieUnlock.GetComponent<CanvasAdsUnlockManager>().SetUnlockItem( CanvasAdsUnlockManager.Type.Glasses , i);
		}
	}

	public void ButtonShowUnlockAcce(int i){

		if (!CharaMakeManager.Instance.CanChangeAcceCloth()) {
			return;
		}

		Debug.Log ("CharaMakeManager.Instance.GetisLockAcce(" + i +")" + CharaMakeManager.Instance.GetisLockAcce (i));
		if (!CharaMakeManager.Instance.GetisLockAcce (i)) {
			ButtonChangeHairAcce (i);
		} else {
			PlayButtonSound ();

			CharaMakeManager.Instance.CanvasPlayMovieUnlock.SetActive (true);
			CharaMakeManager.Instance.CanvasPlayMovieUnlock.GetComponent<CanvasAdsUnlockManager>().SetUnlockItem( CanvasAdsUnlockManager.Type.Acce , i);
		}
	}

	public void ButtonUnlock(){
		// Runs in the video callback. It reads the type and index from the unlock canvas, hides
		// it, then unlocks and applies the matching cloth, accessory, glasses or hair item.
		SochoSdk.PlayVideo(()=>{
			CanvasAdsUnlockManager cls = CharaMakeManager.Instance.CanvasPlayMovieUnlock.GetComponent<CanvasAdsUnlockManager>();
	
			PlayButtonSoundEnter ();

			AdsManager.Instance.PlayMovieReward (-1f);

			CharaMakeManager.Instance.CanvasPlayMovieUnlock.SetActive (false);

			int unlockNum = cls.UnlockNum;
			if (cls.Unlocktype == CanvasAdsUnlockManager.Type.Cloth) {
				CharaMakeManager.Instance.UnlockCloth (unlockNum);
				ButtonChangeCloth (unlockNum);
			}
			if (cls.Unlocktype == CanvasAdsUnlockManager.Type.Acce) {
				CharaMakeManager.Instance.UnlockAcce (unlockNum);
				ButtonChangeHairAcce (unlockNum);
			}
			if (cls.Unlocktype == CanvasAdsUnlockManager.Type.Glasses) {
				CharaMakeManager.Instance.UnlockGlasses (unlockNum);
				ButtonChangeGlasses (unlockNum);
			}
			if (cls.Unlocktype == CanvasAdsUnlockManager.Type.Hair) {
				CharaMakeManager.Instance.UnlockHair (unlockNum);
				ButtonChangeHair (unlockNum);
			}
		});
	}

	/// <summary>
	/// Rejects steps that would move the speed outside 0.01–1, then rounds to two decimals. For
	/// example, 0.5 + 0.05 gives 55 / 100 = 0.55. The Y speed is passed on unchanged.
	/// </summary>
	public void Button_CameraXSpeedSet( float step ){
		if( (SaveGameManager.Instance.CameraSpeedX +step < 0.01f) ||
			(SaveGameManager.Instance.CameraSpeedX +step > 1f) ){
			return;
		}

		float speed = Mathf.RoundToInt( (SaveGameManager.Instance.CameraSpeedX +step) *100f);
		speed = speed /100f;

		SystemManager.Instance.CameraSpeedSet( speed ,SaveGameManager.Instance.CameraSpeedY );
	}
	public void Button_CameraYSpeedSet( float step ){
		if( (SaveGameManager.Instance.CameraSpeedY +step < 0.01f) ||
			(SaveGameManager.Instance.CameraSpeedY +step > 1f) ){
			return;
		}

		float speed = Mathf.RoundToInt( (SaveGameManager.Instance.CameraSpeedY +step) *100f);
		speed = speed /100f;

		SystemManager.Instance.CameraSpeedSet( SaveGameManager.Instance.CameraSpeedX ,speed );
	}
	/// <summary>
	/// Does not set speeds directly: it calls CF2_LookJoySickONOFF with the current state of the
	/// look-joystick toggle.
	/// </summary>
	public void Button_CameraSpeedReset(){

		SystemManager.Instance.CF2_LookJoySickONOFF (SystemSettingManager.Instance.LookJoyStickToggle.isOn);

	}

	public void ButtonChangeCloth(int i){

		PlayButtonSound ();

		Debug.Log ("Button i=" + i);
		CharaMakeManager.Instance.ChangeClothing (i, false);
	}
	public void ButtonChangeHair(int i){

		PlayButtonSound ();

		Debug.Log ("Button i=" + i);
		CharaMakeManager.Instance.ChangeHair (i, true);
	}
	public void ButtonChangeGlasses(int i){

		PlayButtonSound ();

		Debug.Log ("Button i=" + i);
		CharaMakeManager.Instance.ChangeGlasses (i);
	}
	public void ButtonChangeHairAcce(int i){

		PlayButtonSound ();

		Debug.Log ("Button i=" + i);
		CharaMakeManager.Instance.ChangeHairAcce (i);
	}
	public void ButtonChangeColor(int i){

		PlayButtonSound ();

		Debug.Log ("Button i=" + i);
		// Passes Type.None and null as the extra arguments to ChangeColor.
		CharaMakeManager.Instance.ChangeColor (i, CharaMakeManager.Type.None , null );
	}
	public void ButtonChangeEyeMate(int i){

		PlayButtonSound ();

		Debug.Log ("Button i=" + i);
		CharaMakeManager.Instance.ChangeEyeMate (i ,true );
	}

	public void ButtonChangeEditingMaterial(int i){
		PlayButtonSound ();

		Debug.Log ("Button i=" + i);
		CharaMakeManager.Instance.ChangeEditingMaterial (i );
	}
	public void ButtonChangeUVOffset(){
		PlayButtonSound ();

		CharaMakeManager.Instance.ChangeMaterialUVOffset ();
	}

	public void ButtonAvator(){
		PlayButtonSoundEnter ();

		FadeManager.Instance.LoadScene("CharaMake", 0.5f);
	}

	/// <summary>
	/// LoadFlag false, when a LoadGameManager exists, marks this as a new game before the
	/// LoadGameLaunch scene loads.
	/// </summary>
	public void ButtonStart(){

		if (LoadGameManager.Instance != null) {
			LoadGameManager.Instance.LoadFlag = false;
		}
		PlayButtonSoundEnter ();
		FadeManager.Instance.LoadScene( "LoadGameLaunch" ,0.5f);
	}

	public void ButtonStartFromCharaMake(){
		if (LoadGameManager.Instance != null) {
			LoadGameManager.Instance.LoadFlag = true;
		}

		PlayButtonSoundEnter ();

		// Saves slots 0 and 1 and prepares the player character before the scene change, with
		// LoadFlag set to true.
		CharaMakeManager.Instance.Save (0);
		CharaMakeManager.Instance.Save (1);

		CharaMakeManager.Instance.MakeTPC_Ready ();

		FadeManager.Instance.LoadScene( "Launch" ,0.5f);
	}

	public void ButtonChangeGender(){
		PlayButtonSound ();

		CharaMakeManager.Instance.ChangeGender( );
	}

	public void ButtonBackToTitleOnSystenSetting(){
		PlayButtonSound ();

		CanvasBackToTitle.Instance.gameObject.SetActive (true);
	}

	public void ButtonTitle(){
		PlayButtonSoundEnter ();

		SystemManager.Instance.Title ();
	}
	public void ButtonTitleOnCharaMake() {
		PlayButtonSoundEnter ();

		// Saves come before Destroy because they are called on the same CharaMakeManager object.
		CharaMakeManager.Instance.Save (0);
		CharaMakeManager.Instance.Save (1);

		FadeManager.Instance.LoadScene( "Title" , 1f );

		Destroy (CharaMakeManager.Instance.gameObject);
	}

	public void ButtonOpenURL(string url){
		PlayButtonSoundEnter ();

		URLManager.Instance.OpenURL (url);
	}
	/// <summary>
	/// Opens the store listing URL hard-coded here.
	/// </summary>
	public void ButtonReview(){
		string url = "https://play.google.com/store/apps/details?id=jp.dorrira.ssimulator";
		ButtonOpenURL (url);
	}
	public void ButtonOpenURLBugReport(string url){

		// Appends the app identifier, version, a fixed free flag, and "&lang=eng" only when the
		// current language contains "English". The url argument must end where the identifier
		// value belongs, for example "…id=" + identifier + "&ver=" + version + "&free=free".
		string language = "";

		if (SingletonMonoBehaviour<Localize>.Instance.CurrentLanguage.IndexOf ("English") >= 0) {
			language = "&lang=eng";
		}

		url = url + Application.identifier + "&ver=" + Application.version + "&free=free" + language;

		ButtonOpenURL (url);
	}

	public void ButtonShowSystemSettingOnTitle(bool bl){
		TitleManager.Instance.ShowSystemSetting (bl);
	}

	public void ButtonSave1Game() {
		PlayButtonSoundEnter ();

		SaveGameManager.Instance.Save(false);
	}

	public void ButtonLoad1GameOnTitle(){
		PlayButtonSoundEnter ();

		// Selects slot 0 and flags a load when a LoadGameManager exists. The scene loads either
		// way.
		if (LoadGameManager.Instance != null) {
			LoadGameManager.Instance.LoadSlot = 0;
			LoadGameManager.Instance.LoadFlag = true;
		}
		FadeManager.Instance.LoadScene( "LoadGameLaunch" , 1f );
	}

	//--ButtonNewGamePlayAds
	public void ButtonNewGamePlayAds(){
		AdsManager.Instance.PlayMovieReward (1f);
		ButtonStart ();
	}
	//--ButtonLoadGameTitlePlayAds
	public void ButtonLoadGameTitlePlayAds(){
		AdsManager.Instance.PlayMovieReward (1f);
		ButtonLoad1GameOnTitle ();
	}
	//--ButtonLoadGameAvatorPlayAds
	public void ButtonLoadGameAvatorPlayAds(){
		AdsManager.Instance.PlayMovieReward (-1f);
		ButtonStartFromCharaMake ();
	}

	/// <summary>
	/// Reads back the choice stored by Button_ShowCanvasVideoAd: 0 starts a new game, 1 loads the
	/// saved game, and 2 starts from character make.
	/// </summary>
	public void Button_PlayAdsWindowOnStart(){
		int pushed = CanvasPlayVideoAd.Instance.GetInt ();
		if (pushed == 0) {

			// On the first launch with no saved data, marks Started, saves it through ES3 so it
			// persists, and asks for joystick setup.
			if (SettingManager.Instance.Saved.GetLength (0) <= 0 && !SettingManager.Instance.Started) {
				SettingManager.Instance.Started = true;
				ES3.Save<bool>( "Started" , SettingManager.Instance.Started );
				SettingManager.Instance.JoystickSetFlag = true;
			}
		
			ButtonNewGamePlayAds ();
		}
		if (pushed == 1) {
			ButtonLoadGameTitlePlayAds ();
		}
		if (pushed == 2) {
			ButtonLoadGameAvatorPlayAds ();
		}
	}

	/// <summary>
	/// Choice 0 on a first launch with no saves also shows the joystick selection canvas before the
	/// ad window opens.
	/// </summary>
	public void Button_ShowCanvasVideoAd(int i){
		SochoSdk.Instance.ShowBigNativeBottom ();

		if (i == 0 && SettingManager.Instance.Saved.GetLength (0) <= 0 && !SettingManager.Instance.Started) {
			CanvasJoystickManager.Instance.gameObject.SetActive (true);
		}

		CanvasPlayVideoAd.Instance.SetInt (i);
		CanvasPlayVideoAd.Instance.gameObject.SetActive (true);
	}

	public void ButtonUnlockGame(int num){
		if (num == 1) {
		}
	}

	public void TestMeshMachi(){
		SystemManager.Instance.Mesh_Machi.SetActive( !SystemManager.Instance.Mesh_Machi.activeSelf );
	}
	public void TestMeshSchool(){
		SystemManager.Instance.Mesh_School.SetActive( !SystemManager.Instance.Mesh_School.activeSelf );
	}

	/// <summary>
	/// Advances the step stored in m_text from 0 to 8, wrapping back to 0, and turns the main light
	/// to that step's yaw. Step 0 uses yaw -19.2. For example, text "3" becomes step 4 with yaw
	/// 140.
	/// </summary>
	public void ShadowAngle(){
		int step = int.Parse (m_text.text);

		step++;
		if (step > 8) {
			step = 0;
		}

		float pitch = 33.16f;
		float yaw = -19.2f;
		float roll = 0f;

		if (step == 1) {
			yaw = 20f;
		}
		if (step == 2) {
			yaw = 60f;
		}
		if (step == 3) {
			yaw = 100f;
		}
		if (step == 4) {
			yaw = 140f;
		}
		if (step == 5) {
			yaw = 180f;
		}
		if (step == 6) {
			yaw = 240f;
		}
		if (step == 7) {
			yaw = 280f;
		}
		if (step == 8) {
			yaw = 320f;
		}

		SystemManager.Instance.m_light.transform.rotation = Quaternion.Euler (pitch ,yaw ,roll );

		m_text.text = step.ToString();
	}

	public void Help_PrevPage(){
		CanvasHelpManager.Instance.PrevPage ();
	}
	public void Help_NextPage(){
		CanvasHelpManager.Instance.NextPage ();
	}

	public void SetResolution(int reso){
		ResolutionManager.Instance.SetResolution (reso);
	}

	/// <summary>
	/// Both joystick choices store the choice on SettingManager and close the selection canvas.
	/// </summary>
	public void CanvasJoystickSlide(){
		SettingManager.Instance.JoystickON = false;
		CanvasJoystickManager.Instance.gameObject.SetActive (false);
	}
	public void CanvasJoystickJoy(){
		SettingManager.Instance.JoystickON = true;
		CanvasJoystickManager.Instance.gameObject.SetActive (false);
	}
}
