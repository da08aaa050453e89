/*
 * Runs one timed round of a swipe game in which horizontal swipes on the nut spin it and drive a
 * bolt assembly downward until the bolt's end is reached or the time limit passes. The touch
 * callbacks feed Swipe and the combo logic, which change the shared signed speed m_Speed. Update
 * turns that speed into nut rotation, bolt and parallax background movement, bolt color, effects
 * and sound, then damps it. Depth is read as the negated world y of the bolt assembly and compared
 * with the slow and space bands cached in Awake. clearFlag blocks play both before the countdown
 * ends and after a clear or time-up, while pauseFlag freezes Update and input. A round goes
 * GameStartState to reset, GameStart to show the guide or countdown, then ClearStage or
 * TimeUpStage, and finally CreateResult, which scores and saves.
 */
using UnityEngine;
using System;

public class Nut : MonoBehaviour {
	
	public GameController GameControl;
	private GameObject Bolt;
	private GameObject BackGround;
	private GameObject TimerText;
	private GameObject ReadyGo;
	private GameObject BestScore;
	private GameObject TimeUp;
	private GameObject ComboCounter;
	private GameObject NiceSwipe;
	private GameObject GoodCombo;
	private GameObject GoodCombo2;
	private GameObject GreatCombo;
	private GameObject BadSwipe1;
	private GameObject BadSwipe2;
	private GameObject StartGuide;
	private GameObject Face;
	private GameObject Pointer;
	private GameObject Pointer2;
	private Camera StageCamera;
	private GameObject GameUIRoot;
	private Light SunFlare;
	
	//ステージ上各オブジェクトへのアクセス
	private GameObject FirstBolt;
	private GameObject SecondBolt;
	private GameObject SlowBolt;
	private GameObject LastBolt;
	private GameObject fac_01;
	private GameObject fac_02;
	private GameObject fac_03;
	private GameObject mt_01;
	private GameObject mt_02;
	private GameObject mt_03;
	private GameObject cloud_01;
	private GameObject cloud_02;
	private GameObject sky_01;
	private GameObject sky_02;
	private GameObject star;
	
	
	/// <summary>
	/// True whenever swipes must not count: from Awake until UpdateCleaFlag ends the countdown, and
	/// again after ClearStage or TimeUpStage. While it is set, Update only spins the nut, and
	/// Swipe, CombEffect and pausing do nothing.
	/// </summary>
	private bool clearFlag;
	private bool pauseFlag;
	private bool firstTimeFlag;
	private bool playingRotateSEFlag;
	
	/// <summary>
	/// Signed spin speed. Rightward swipes subtract from it, so negative values drive the bolt down
	/// toward the clear depth and positive values push it back up toward its start, where it is
	/// clamped.
	/// </summary>
	private float m_Speed;
	private float m_InitRedColor;
	private float m_InitGreenColor;
	private Vector3 m_InitComboScale;
	private Vector3 m_InitNiceSwipeScale;
	private float m_BoltLength;
	private float m_SlowAreaStartY;
	private float m_SlowAreaEndY;
	private float m_SpaceAreaStartY;
	private float m_SpaceAreaEndY;
	/// <summary>
	/// Seconds since play began, advanced only in unpaused Update frames after the countdown. The
	/// display deadlines below are absolute values on this clock.
	/// </summary>
	private float m_Timer;
	/// <summary>
	/// Deadlines on the m_Timer clock: advice hides once the timer passes m_AdviceMessageDispTime,
	/// the nut shows the broken-combo tint while the timer is below m_BrokeComboDispTime, and
	/// GreatCombo hides past m_GreatComboDispTime.
	/// </summary>
	private float m_AdviceMessageDispTime;
	private float m_BrokeComboDispTime;
	private float m_GreatComboDispTime;
	/// <summary>
	/// Consecutive good swipes, reset to zero by a bad release or by comboEnableTIme passing since
	/// m_LastComboTime.
	/// </summary>
	private int m_CombCount;
	/// <summary>
	/// Bad releases since the last combo. GameStartState seeds it with 1 and CombEffect resets it
	/// to 0; advice appears once it reaches adviceDispCount.
	/// </summary>
	private int m_BadSwipeCount;
	private float m_LastComboTime;
	private Quaternion m_InitStageCameraRotation;
	private float m_ColorAreaLength;
	private Vector2 m_StartTouchPos;
	private float m_StartTouchTime;
	/// <summary>
	/// Handle returned by PlaySE for the looping rotation sound, later passed to SetVolume and
	/// PauseSE.
	/// </summary>
	private int m_RotateSE;
	
	//背景座標初期値
	private float m_fac_01_StartY;
	private float m_fac_02_StartY;
	private float m_fac_03_StartY;
	private float m_mt_01_StartY;
	private float m_mt_02_StartY;
	private float m_mt_03_StartY;
	private float m_cloud_01_StartY;
	private float m_cloud_02_StartY;
	private float m_sky_01_StartY;
	private float m_sky_02_StartY;
	private float m_star_StartY;
	
	//デバッグ用フラグ
	private bool m_DebugFlag = false;
	
	/// <summary>
	/// Rank table read by GetClassList and exposed through the ClassList property.
	/// </summary>
	[SerializeField]
	private ClassList m_ClassList;
	
	///////////////////////////////////////////////////////////////////////
	//バランス調整用
	public int swipeAddBaseRate = 36;
	/// <summary>
	/// Cap in degrees per frame on the nut's yaw step in RotateNut.
	/// </summary>
	public int maxRotateSpeed = 40;
	/// <summary>
	/// Per-frame multiplier on m_Speed. At 0.98, a speed of -30 falls to about -20 after 20 frames,
	/// because 0.98^20 is about 0.67.
	/// </summary>
	public float dampingCoefficient = 0.98f;
	public float smokeEffectRate = 0.09f;
	public float somkeStartSpeed = 30;
	public float smallFireStartSpeed = 20;
	public float middleFireStartSpeed = 40;
	public float fireEffectRate = 0.1f;
	public float changeColorStartSpeed = 20;
	public float changeColorSpeedRate = 100;
	public float pointerWorldZPosition = 1;
	public float stageCameraZPosition = 9;
	/// <summary>
	/// Divisors that turn m_Speed into a per-frame bolt step: a speed of -30 moves 0.05 units
	/// normally but only 0.0075 in the slow band.
	/// </summary>
	public float addHeightNormalRate = 600;
	public float addHeightSlowRate = 4000;
	/// <summary>
	/// Minimum negative speed magnitude MoveBolt needs to carry the bolt through the thin band just
	/// above the space area.
	/// </summary>
	public float spaceAreaNeedSpeed = 20;
	public float comboEnableTIme = 1.2f;
	public float timeOutLimit = 100;
	public float badSwipeMessageDispTime = 1.4f;
	public float brokeComboMessageDispTime = 0.5f;
	/// <summary>
	/// Good-swipe thresholds in screen pixels: the swipe must travel more than 280 to the right
	/// while straying less than 23.5 vertically.
	/// </summary>
	public float comboAreaWidth = 280;
	public float comboAreaHeight = 23.5f;
	public float comboSEStartPitch = 0.85f;
	public float comboSEAddPitch = 0.5f;
	public float comboSEMaxPitch = 2.0f;
	public float startGuideDispTime = 2.5f;
	public float rotateSoundStartSpeed = 4;
	public float noComboSwipeRate = 1.4f;
	public float spaceAreaSwipeRate = 7;
	public float slowAreaRejectRate = 1.6f;
	public int adviceDispCount = 3;
	///////////////////////////////////////////////////////////////////////
	
		
	void Awake ()
	{
		
		// Caches every scene object by hierarchy path once. GameObject.Find returns null for a
		// renamed or missing object, so the following member access fails here rather than during
		// play.
		GameControl = GameObject.Find ("Game/GameController").GetComponent<GameController> ();
		Bolt = GameObject.Find ("Stage/BoltSet");
		BackGround = GameObject.Find ("BackGroundSet/BackGround");
		GameUIRoot = GameObject.Find ("Game/GameUIRoot");
		TimerText = GameObject.Find ("Game/GameUIRoot/Panel Game/Timer");
		ReadyGo = GameObject.Find ("Game/GameUIRoot/Panel Game/ReadyGo");
		BestScore = GameObject.Find ("Game/GameUIRoot/Panel Game/BestScore");
		TimeUp = GameObject.Find ("Game/GameUIRoot/Panel Game/TimeUp");
		ComboCounter = GameObject.Find ("Game/GameUIRoot/Panel Game/Combo");
		NiceSwipe = GameObject.Find("Game/GameUIRoot/Panel Game/NiceSwipe");
		Face = GameObject.Find ("Stage/NutSet/NutFace");
		Pointer = GameObject.Find("Stage/Pointer");
		Pointer2 = GameObject.Find("Stage/Pointer2");
		StageCamera = GameObject.Find ("Stage/StageCamera").GetComponent<Camera> ();
		SunFlare = GameObject.Find("Stage/Flare").GetComponent<Light>();
		StartGuide = GameObject.Find("Game/GameUIRoot/Panel Game/NutMessage/StartGUide");
		GoodCombo = GameObject.Find("Game/GameUIRoot/Panel Game/Good");
		GoodCombo2 = GameObject.Find("Game/GameUIRoot/Panel Game/Good2");
		GreatCombo = GameObject.Find("Game/GameUIRoot/Panel Game/Great");
		BadSwipe1 = GameObject.Find("Game/GameUIRoot/Panel Game/NutMessage/BadSwipe1");
		BadSwipe2 = GameObject.Find("Game/GameUIRoot/Panel Game/NutMessage/BadSwipe2");
		
		FirstBolt = Bolt.transform.FindChild("Bolt0").FindChild("Bolt0_Last").gameObject;
		SecondBolt = Bolt.transform.FindChild("Bolt1").FindChild("Bolt1_1").gameObject;
		SlowBolt = Bolt.transform.FindChild ("Bolt2").gameObject;
		LastBolt = Bolt.transform.FindChild("Bolt3").FindChild("Bolt3_Last").gameObject;
		// Keeps the nut material's starting red and green so GameStartState can restore the color
		// after combos tint it.
		m_InitRedColor = this.transform.renderer.material.color.r;
		m_InitGreenColor = this.transform.renderer.material.color.g;
		m_InitComboScale = ComboCounter.transform.localScale;
		m_InitNiceSwipeScale = NiceSwipe.transform.localScale;
		m_InitStageCameraRotation = StageCamera.transform.localRotation;
		// Depth at which the round is cleared: the last bolt piece's local y plus its y scale,
		// compared against the negated world y of the assembly.
		m_BoltLength = LastBolt.transform.localPosition.y + LastBolt.transform.localScale.y;
		// The slow band runs from the slow bolt's y minus its scale minus 0.4 up to its y plus
		// half its scale. The space band spans from the first bolt's top to the second bolt's
		// bottom, with both edges shifted by -0.4.
		m_SlowAreaStartY = SlowBolt.transform.localPosition.y - SlowBolt.transform.localScale.y - 0.4f;
		m_SlowAreaEndY = SlowBolt.transform.localPosition.y + SlowBolt.transform.localScale.y / 2;
		m_SpaceAreaStartY = FirstBolt.transform.localPosition.y + FirstBolt.transform.localScale.y - 0.4f;
		m_SpaceAreaEndY = SecondBolt.transform.localPosition.y - SecondBolt.transform.localScale.y - 0.4f;
		// Four color bands of this length cover the first 4 of the 4.3 lengths that make up the
		// bolt, and any depth beyond 3 lengths stays in the last band.
		m_ColorAreaLength = m_BoltLength / 4.3f;
		
		fac_01 = BackGround.transform.FindChild("fac_01").gameObject;
		fac_02 = BackGround.transform.FindChild("fac_02").gameObject;
		fac_03 = BackGround.transform.FindChild("fac_03").gameObject;
		mt_01 = BackGround.transform.FindChild("mt_01").gameObject;
		mt_02 = BackGround.transform.FindChild("mt_02").gameObject;
		mt_03 = BackGround.transform.FindChild("mt_03").gameObject;
		cloud_01 = BackGround.transform.FindChild("cloud_01").gameObject;
		cloud_02 = BackGround.transform.FindChild("cloud_02").gameObject;
		sky_01 = BackGround.transform.FindChild("sky_01").gameObject;
		sky_02 = BackGround.transform.FindChild("sky_02").gameObject;
		star = BackGround.transform.FindChild("star").gameObject;
		
		// Start heights of each background layer, restored by ResetPosition because MoveBackGround
		// only ever adds offsets.
		m_fac_01_StartY = fac_01.transform.localPosition.y;
		m_fac_02_StartY = fac_02.transform.localPosition.y;
		m_fac_03_StartY = fac_03.transform.localPosition.y;
		m_mt_01_StartY = mt_01.transform.localPosition.y;
		m_mt_02_StartY = mt_02.transform.localPosition.y;
		m_mt_03_StartY = mt_03.transform.localPosition.y;
		m_cloud_01_StartY = cloud_01.transform.localPosition.y;
		m_cloud_02_StartY = cloud_02.transform.localPosition.y;
		m_sky_01_StartY = sky_01.transform.localPosition.y;
		m_sky_02_StartY = sky_02.transform.localPosition.y;
		m_star_StartY = star.transform.localPosition.y;
		
		// All HUD pieces start hidden and clearFlag starts set, so until a round is started Update
		// does nothing but spin the nut.
		TimerText.SetActive(false);
		ReadyGo.SetActive(false);
		BestScore.SetActive(false);
		TimeUp.SetActive(false);
		ComboCounter.SetActive(false);
		GoodCombo.SetActive(false);
		GoodCombo2.SetActive(false);
		GreatCombo.SetActive(false);
		NiceSwipe.SetActive(false);
		Face.SetActive(false);
		Pointer.SetActive(false);
		Pointer2.SetActive(false);
		StartGuide.SetActive(false);
		BadSwipe1.SetActive(false);
		BadSwipe2.SetActive(false);
		clearFlag = true;
		pauseFlag = false;
		firstTimeFlag = true;
	}
	
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	/// <summary>
	/// Draws the debug toggle only when Property.debugMenu is on. The layout assumes a 480x800
	/// screen and is scaled, so on a 960x1600 screen the button rect is (0, 296, 192, 96).
	/// </summary>
	void OnGUI() {
		if (!Property.debugMenu) {
			return;
		}
		
		float scalex = Screen.width / 480.0f;	//画面の幅を480pxと想定する
		float scaley = Screen.height / 800.0f;  //画面の高さを800pxと想定する
		
		if( GUI.Button(new Rect(0, 148 * scaley, 96 * scalex, 48 * scaley), m_DebugFlag ? "Debug" : "Normal")) {
			// 通常/デバッグ切り替え
			m_DebugFlag = !m_DebugFlag;
		}
	}
	
	
	/// <summary>
	/// Resets the round: stops all sound, puts the stage back at its start positions, zeroes
	/// counters and deadlines, and shows only the timer and nut face. It leaves clearFlag set, so
	/// play stays blocked until the countdown started by GameStart ends.
	/// </summary>
	void GameStartState ()
	{
		
		App.Sound.StopAll ();
		ResetPosition ();
		m_Timer = 0;
		m_Speed = 0;
		m_CombCount = 0;
		// Starts at 1 rather than 0, so advice appears on the third straight bad release of a
		// round, whereas after a combo (which resets it to 0) it takes the fourth.
		m_BadSwipeCount = 1;
		m_LastComboTime = 0;
		m_AdviceMessageDispTime = 0;
		m_BrokeComboDispTime = 0;
		m_GreatComboDispTime = 0;
		clearFlag = true;
		pauseFlag = false;
		
		GameUIRoot.SetActive (true);
		TimerText.SetActive (true);
		ReadyGo.SetActive (false);
		BestScore.SetActive (false);
		TimeUp.SetActive (false);
		ComboCounter.SetActive (false);
		GoodCombo.SetActive (false);
		GoodCombo2.SetActive (false);
		GreatCombo.SetActive (false);
		NiceSwipe.SetActive (false);
		Face.SetActive (true);
		Pointer.SetActive (false);
		Pointer2.SetActive (false);
		StartGuide.SetActive(false);
		BadSwipe1.SetActive(false);
		BadSwipe2.SetActive(false);
		
		this.transform.renderer.material.color = new Color (m_InitRedColor, m_InitGreenColor, m_InitGreenColor, this.transform.renderer.material.color.a);
		// Recolors the bolt for the reset position so the previous round's color does not linger.
		ChangeBoltColor ();
		SunFlare.intensity = 0.0f;
		
		exSpriteFont TimerLabel = TimerText.GetComponent<exSpriteFont> ();
		TimerLabel.text = m_Timer.ToString ("0.000");
		
		exSprite Face1 = Face.transform.FindChild("Face1").GetComponent<exSprite>();
		Face1.SetSprite (Face1.atlas, Face1.atlas.GetIndexByName ("face01"), false);
		
		exSprite Face2 = Face.transform.FindChild("Face2").GetComponent<exSprite>();
		Face2.SetSprite (Face1.atlas, Face1.atlas.GetIndexByName ("face01"), false);
		
		ComboCounter.transform.localScale = m_InitComboScale;
		NiceSwipe.transform.localScale = m_InitNiceSwipeScale;
		
		// Removes any object tagged Effect that is still alive, such as leftovers from the
		// previous round.
		GameObject[] Effects = GameObject.FindGameObjectsWithTag ("Effect");
		foreach (GameObject Effect in Effects) {
			
			Destroy (Effect);
		}
	}
	
	/// <summary>
	/// On the first call the start guide shows for startGuideDispTime seconds before the countdown,
	/// and DispStartGuide clears firstTimeFlag so later rounds go straight to DispReadyGo. Stopping
	/// the rotation sound and clearing playingRotateSEFlag lets RotateNut start the loop afresh.
	/// </summary>
	void GameStart() {
		if (firstTimeFlag)
		{
			DispStartGuide();
			Invoke("DispReadyGo", startGuideDispTime);
		}
		else {
			DispReadyGo();
		}
		
		App.Sound.PlayBGM("GAME_00", 0.0f, SoundManager.SOUND_KIND.BGM_00);
		playingRotateSEFlag = false;
		App.Sound.StopSE("ROTATE", 0.0f);
	}
	
	void DispStartGuide() {
		StartGuide.SetActive(true);
		firstTimeFlag = false;
	}
	
	/// <summary>
	/// Per-frame driver. While paused nothing moves; while clearFlag is set only the nut spins.
	/// During play it rotates the nut, spawns effects, moves the bolt, damps m_Speed and advances
	/// the timer, then checks for a clear, combo expiry, display deadlines, time-up and the Escape
	/// key.
	/// </summary>
	void Update ()
	{
		if (pauseFlag) {
			return;
		}
		if (clearFlag) {
			if (Bolt.transform.position.y <= -m_BoltLength)
			{
				// After a clear, once ClearStage's tween lifts the nut above y 15, the camera
				// turns to follow it and the flare light is kept on its position.
				if (this.transform.position.y > 15)
				{
					StageCamera.transform.LookAt (this.transform);
					SunFlare.transform.position = this.transform.position;
				}
			}
			RotateNut ();
			return;
		}
				
		//もう１週のように高速で回転している時はフリックを受け付けない。
		if (m_Speed > 0.0f)
		{
			// Positive speed pushes the bolt up. Once the bolt is back at its top it cannot go
			// higher, so any leftover positive speed is discarded instead of spinning the nut
			// further.
			if (Bolt.transform.position.y >= 0)
			{
				m_Speed = 0.0f;
			}
		}
		RotateNut ();
		AddEffect ();
		MoveBolt ();
		
		// Damping happens after movement, so a swipe's full speed is used for one frame before it
		// decays.
		m_Speed *= dampingCoefficient;
		
		// Snaps small speeds to zero so the exponential decay ends. For example, -1.02 damps to
		// -0.9996 and is zeroed in the same frame.
		if (System.Math.Abs(m_Speed) < 1.0d) {
			m_Speed = 0.0f;
		}
		
		m_Timer += Time.deltaTime;
		exSpriteFont TimerLabel = TimerText.GetComponent<exSpriteFont> ();
		TimerLabel.text = m_Timer.ToString ("0.000");
		
		// The clear check runs after the timer update, so the frame that reaches the bolt's end
		// counts toward the recorded time.
		if (Bolt.transform.position.y <= -m_BoltLength)
		{
			ClearStage ();
			return;
		}
		
		// A combo lapses when comboEnableTIme seconds pass without another good swipe. For
		// example, a combo at 10.0 s is dropped on the first frame after 11.2 s.
		if (m_CombCount > 0) { 
			if (m_Timer - m_LastComboTime > comboEnableTIme)
			{
				NiceSwipe.SetActive(false);
				ComboCounter.SetActive(false);
				m_CombCount = 0;
			}
		}
		if (m_AdviceMessageDispTime < m_Timer) {
			BadSwipe1.SetActive(false);
			BadSwipe2.SetActive(false);
		}
		if (m_Timer > m_GreatComboDispTime) {
			GreatCombo.SetActive(false);
		}
		////////////////////////////////////////////
		//タイムアップによるクリアフラグを評価する
		if (m_Timer > timeOutLimit)
		{
			// Time-up sets clearFlag, so it fires only once and later frames take the clearFlag
			// branch.
			TimeUpStage();
		}
		
		if (Input.GetKeyUp (KeyCode.Escape)) {
			SetPauseStatus ();
		}
	}
	
	//煙や火のエフェクトを作る
	void AddEffect ()
	{
		//回転速度の大きさにより煙の出現頻度に変化を持たせる
		if (isSlowArea() && System.Math.Abs(m_Speed) > somkeStartSpeed) {
			// Smoke appears only inside the slow band and above somkeStartSpeed. Each frame has a
			// smokeEffectRate chance (about 9 frames in 100 at the defaults), and each clone is
			// destroyed after 5 seconds.
			if (UnityEngine.Random.value < smokeEffectRate) {
				UnityEngine.Object clone = Instantiate (Resources.Load ("Prefabs/Effect/Smoke"), this.transform.position, this.transform.rotation);
				Destroy (clone, 5);
			}
		}
		
		//回転速度の大きさにより火の出現頻度に変化を持たせる
		if (System.Math.Abs(m_Speed) > smallFireStartSpeed && System.Math.Abs(m_Speed) < middleFireStartSpeed) {
			// Fire size follows speed: small fire between smallFireStartSpeed and
			// middleFireStartSpeed, middle fire above that. A speed of exactly
			// middleFireStartSpeed spawns neither.
			if (UnityEngine.Random.value < fireEffectRate) {
				UnityEngine.Object FireClone = Instantiate (Resources.Load ("Prefabs/Effect/SmallFire"), this.transform.position + Vector3.up * 0.5f, this.transform.rotation);
				Destroy (FireClone, 1.5f);
			}
		} else if (System.Math.Abs(m_Speed) > middleFireStartSpeed) {
			if (UnityEngine.Random.value < fireEffectRate) {
				UnityEngine.Object FireClone = Instantiate (Resources.Load ("Prefabs/Effect/MiddleFire"), this.transform.position + Vector3.up * 0.5f, this.transform.rotation);
				Destroy (FireClone, 1.5f);
			}
		}
		
		//ナットの色をここで再評価する
		string faceName = Parameter.GetNutFace(m_Speed);
		
		// For brokeComboMessageDispTime after a broken combo, the nut turns light blue and shows
		// the bad face, overriding both the speed-based face and the combo color.
		if (m_BrokeComboDispTime > m_Timer) {
			this.transform.renderer.material.color = new Color (0.5f, 0.5f, 1.0f, 1.0f);
			faceName = "faceBad";
		}
		else {
			this.transform.renderer.material.color = Parameter.GetNutColor(m_CombCount);
		}
		
		// 顔の取得
		exSprite Face1 = Face.transform.FindChild("Face1").GetComponent<exSprite>();
		// Both face sprites are set from Face1's atlas every frame, so they always show the same
		// face name.
		Face1.SetSprite (Face1.atlas, Face1.atlas.GetIndexByName (faceName), false);
		
		exSprite Face2 = Face.transform.FindChild("Face2").GetComponent<exSprite>();
		Face2.SetSprite (Face1.atlas, Face1.atlas.GetIndexByName (faceName), false);
	}
	
	//ナット(ボルト)ステージの初期化
	void ResetPosition ()
	{
		// Restores only the y of each background layer and keeps x and z, since scrolling moves
		// layers vertically only.
		fac_01.transform.localPosition = new Vector3 (fac_01.transform.localPosition.x, m_fac_01_StartY, fac_01.transform.localPosition.z);
		fac_02.transform.localPosition = new Vector3 (fac_02.transform.localPosition.x, m_fac_02_StartY, fac_02.transform.localPosition.z);
		fac_03.transform.localPosition = new Vector3 (fac_03.transform.localPosition.x, m_fac_03_StartY, fac_03.transform.localPosition.z);
		mt_01.transform.localPosition = new Vector3 (mt_01.transform.localPosition.x, m_mt_01_StartY, mt_01.transform.localPosition.z);
		mt_02.transform.localPosition = new Vector3 (mt_02.transform.localPosition.x, m_mt_02_StartY, mt_02.transform.localPosition.z);
		mt_03.transform.localPosition = new Vector3 (mt_03.transform.localPosition.x, m_mt_03_StartY, mt_03.transform.localPosition.z);
		cloud_01.transform.localPosition = new Vector3 (cloud_01.transform.localPosition.x, m_cloud_01_StartY, cloud_01.transform.localPosition.z);
		cloud_02.transform.localPosition = new Vector3 (cloud_02.transform.localPosition.x, m_cloud_02_StartY, cloud_02.transform.localPosition.z);
		sky_01.transform.localPosition = new Vector3 (sky_01.transform.localPosition.x, m_sky_01_StartY, sky_01.transform.localPosition.z);
		sky_02.transform.localPosition = new Vector3 (sky_02.transform.localPosition.x, m_sky_02_StartY, sky_02.transform.localPosition.z);
		star.transform.localPosition = new Vector3 (star.transform.localPosition.x, m_star_StartY, star.transform.localPosition.z);
		
		BackGround.transform.localPosition = Vector3.zero;
		Bolt.transform.localPosition = Vector3.zero + Vector3.down * 0.2f;
		// The nut's parent is zeroed too, which undoes ClearStage's lift tween and all accumulated
		// spin.
		this.gameObject.transform.parent.transform.localPosition = Vector3.zero;
		this.gameObject.transform.parent.transform.eulerAngles = Vector3.zero;
		StageCamera.transform.localRotation = m_InitStageCameraRotation;
	}
	
	// 回転速度を調整する
	void RotateNut ()
	{
		// 回転速度の補正値
		const float Rate = 2.0f;
		
		// 加減速後の実際の回転角
		float correctedSpeed = m_Speed * Rate;
		
		// Yaw per frame is twice m_Speed, clamped to ±maxRotateSpeed degrees. For example, m_Speed
		// -15 turns -30 degrees, while -25 would give -50 and is capped at -40.
		if (correctedSpeed < -maxRotateSpeed) {
			correctedSpeed = -maxRotateSpeed;
		}
		else if (correctedSpeed > maxRotateSpeed) {
			correctedSpeed = maxRotateSpeed;
		}
		
		this.gameObject.transform.parent.transform.eulerAngles += new Vector3 (0,
		                                                correctedSpeed,
		                                                0);

		
		// 回転音の調整
		// 回転速度の絶対値
		float abs_speed = System.Math.Abs(m_Speed);
		
		// 回転速度が一定値以下になったら鳴らすのを止める
		if (playingRotateSEFlag && abs_speed < rotateSoundStartSpeed) {
			// The loop sound starts above rotateSoundStartSpeed and fades out over 0.5 s below it.
			// A speed of exactly that value changes nothing.
			playingRotateSEFlag = false;
			App.Sound.StopSE("ROTATE", 0.5f);
		}
		// まわってないときにもならしている場合は鳴らす!
		else if (!playingRotateSEFlag && abs_speed > rotateSoundStartSpeed) {
			m_RotateSE = App.Sound.PlaySE("ROTATE", 0.1f, 0.3f, true);
			playingRotateSEFlag = true;
		}
		
		// While the loop plays, its volume is recomputed from the absolute speed every frame.
		if (playingRotateSEFlag) {
			float vol = Parameter.GetRotateVolume(abs_speed);
			App.Sound.SetVolume(m_RotateSE, vol);
		}
	}
	
	//一連のボルトを垂直移動させる
	void MoveBolt ()
	{
		
		//スペースエリア付近では文字盤を浮遊させるような感じで移動させる
		//ボルトの回転も遅くして読みやすくする
		if (isAroundSpaceArea () && m_Speed < 0 && m_Speed > -spaceAreaNeedSpeed) {
			// In the thin band just above the space area, a negative speed slower than
			// spaceAreaNeedSpeed leaves the bolt where it is. The nut still spins, but the bolt
			// cannot enter the space area until m_Speed reaches -20 or faster.
			return;
		}
		
		// Both area flags are read before moving, so the slow-band exit check at the end can
		// compare the old and new positions.
		bool isSlowAreaFlag = isSlowArea ();
		bool isSpaceAreaFlag = isSpaceArea ();
		
		// Per-frame height step. For example, m_Speed -30 gives -0.05 outside the slow band and
		// -0.0075 inside it.
		float addHeightValue = m_Speed / (isSlowAreaFlag ? addHeightSlowRate : addHeightNormalRate); //ナット(ボルト)を下がらせる用
		float addHeightValueForUp = addHeightValue;	//ナット(ボルト)を上がらせる用
		
		if (isSpaceAreaFlag) {
			//二回転目と三回転目の境目までボルトは移動させない
			addHeightValueForUp = 0.0f;
		}
		
		Bolt.transform.position += new Vector3 (0.0f, addHeightValueForUp, 0.0f);
		
		// A step that would carry the bolt above its top plays the collision sound and is cut off
		// by the snap to zero below.
		if(Bolt.transform.position.y > 0.0f) {
			App.Sound.PlaySE("COLLISION", -1.0f, 0.0f, false);
		}
		
		//ボルトが最初の画面内に戻ってくる時はいきおいをボルトの初期値にして移動終了
		if (Bolt.transform.position.y >= 0) {
			Bolt.transform.position = new Vector3 (0.0f, 0.0f, 0.0f);
		}
		
		// Inside the space area the first step was zero; the bolt then moves by -a/2 and by
		// (a+0.04)*3, where a is the step. With a = -0.05 that is +0.025 and then -0.03, a net
		// descent of 0.005. A step weaker than -0.04 makes the second term positive and lifts the
		// bolt.
		if (isSpaceAreaFlag) {
			//スペース圏内の場合
			Bolt.transform.position -= new Vector3 (0.0f, addHeightValue / 2.0f, 0.0f);
			// The background gets matching offsets, so its parallax follows the bolt's motion
			// through the space area.
			MoveBackGround (-addHeightValue / 2.0f);
			//一瞬ナットが下がるように見せる(ナットが入るところが画面内に映らないので...)
			Bolt.transform.position += new Vector3 (0.0f, (addHeightValue + 0.04f) * 3.0f, 0.0f);
			// If that lifts the bolt above the space start, it is pinned at that edge. The edge
			// lies in the band checked by isAroundSpaceArea, so moving on again requires
			// spaceAreaNeedSpeed.
			if (Bolt.transform.position.y > -m_SpaceAreaStartY) {
				Bolt.transform.position = new Vector3 (0.0f, -m_SpaceAreaStartY, 0.0f);
				MoveBackGround (-addHeightValue);
			} else {
				MoveBackGround ((addHeightValue + 0.04f) * 3.0f);
			}
		} else {
			//画面を移動させる
			MoveBackGround (addHeightValue);
		}
		// Recolors after every move, because the color depends only on the bolt's height.
		ChangeBoltColor ();
		
		//減速域を下から上に抜けた場合
		if (isSlowAreaFlag && !isSlowArea () && m_Speed < 0) {
			// Leaving the slow band with negative speed multiplies that speed by
			// slowAreaRejectRate; for example, -25 becomes -40.
			m_Speed *= slowAreaRejectRate;
		}
		
	}
	
	/// <summary>
	/// Ends a round that ran past timeOutLimit. It shows the bad face, freezes speed, pins the
	/// timer at the limit so the result shows exactly that time, and hides the HUD except TimeUp.
	/// After 2.5 s it hides the UI root and builds the result.
	/// </summary>
	void TimeUpStage() {
		//顔を失敗顔に書き換える
		exSprite Face1 = Face.transform.FindChild("Face1").GetComponent<exSprite>();
		Face1.SetSprite (Face1.atlas, Face1.atlas.GetIndexByName ("faceBad"), false);
		exSprite Face2 = Face.transform.FindChild("Face2").GetComponent<exSprite>();
		Face2.SetSprite (Face1.atlas, Face1.atlas.GetIndexByName ("faceBad"), false);
		
		m_Speed = 0;
		m_Timer = timeOutLimit;
		clearFlag = true;
		
		TimerText.SetActive (false);
		ReadyGo.SetActive (false);
		BestScore.SetActive (false);
		ComboCounter.SetActive (false);
		GoodCombo.SetActive (false);
		GoodCombo2.SetActive (false);
		GreatCombo.SetActive (false);
		NiceSwipe.SetActive (false);
		TimeUp.SetActive (true);
		
		// TimeUp grows from zero over 0.5 s. When the tween finishes, unused assets are unloaded
		// and the game music fades out over one second.
		iTween.ScaleFrom (TimeUp, iTween.Hash
					  (
						"scale", Vector3.zero, 
						"isLocal", true, 
						"time", 0.5f,
						"easetype", iTween.EaseType.linear,
						"oncomplete", new Action(delegate()
		                {
							Resources.UnloadUnusedAssets ();
							App.Sound.StopBGM("GAME_00", 1.0f, SoundManager.SOUND_KIND.BGM_00);
						})
						
						)
					  );
		
		Invoke ("HideGameUIRoot", 2.5f);
		Invoke ("CreateResult", 2.5f);
	}
	
	
	/// <summary>
	/// Plays the launch: the nut's parent flies 300 units up over two seconds and the background
	/// drops 400 in half a second. Setting clearFlag sends Update to its clear branch, where the
	/// camera follows the nut, and the result is built two seconds later.
	/// </summary>
	void ClearStage() {
		iTween.MoveTo (this.gameObject.transform.parent.gameObject, iTween.Hash(
															  "position", new Vector3 (0.0f, this.transform.localPosition.y + 300.0f, this.transform.localPosition.z), 
																"isLocal", true, 
																"time", 2.0f,
																"easetype", iTween.EaseType.linear
													  ));
		
		//sunflareのサイズを徐々に大きくし画面全体を白くする
		iTween.ValueTo (this.gameObject, iTween.Hash("from", 0.0f, 
												   "to", 5.0f,
												   "delay", 0.8f,
												   "onupdate", new Action(
												   	delegate()
													{
														// The tweened value itself is not used. Intensity
														// rises by 0.13 on each update callback after the
														// 0.8 s delay, so the final brightness depends on
														// how many frames the tween lasts.
														SunFlare.intensity += 0.13f;
													}
												   )
											     ));
		
		App.Sound.PlaySE("LAUNCH", -1.0f, 0.0f, false);						  
		iTween.MoveTo(BackGround, iTween.Hash (
															  "position", new Vector3 (BackGround.transform.localPosition.x, BackGround.transform.localPosition.y - 400.0f, BackGround.transform.localPosition.z), 
																"isLocal", true, 
																"time", 0.5f,
																"easetype", iTween.EaseType.linear
													  ));
		clearFlag = true;
		
		GameUIRoot.SetActive (false);
		Resources.UnloadUnusedAssets ();
		App.Sound.StopBGM("GAME_00", 1.0f, SoundManager.SOUND_KIND.BGM_00);
		App.Sound.StopSE("ROTATE", 1.0f);
		Invoke ("CreateResult", 2.0f);
	}
	
	void CreateResult() {
		
		// Rounds the time up to whole milliseconds before storing or showing it. For example,
		// 12.3451 s becomes 12346 ms and is shown as 12.346 sec.
		int clearTimeMsec = (int)Mathf.Ceil(m_Timer * 1000);
		float clearTimeSec = clearTimeMsec / 1000.0f;
		
		bool isNewRecord = false;
		// Stops counting once past RESULT_COUNT_MAX, so the review prompt triggers a single time
		// once the count reaches it.
		if (CustomSaveData.save_field.resultCount <= CustomSaveData.RESULT_COUNT_MAX) {
			CustomSaveData.save_field.resultCount++;
		}
		// Once the count reaches RESULT_COUNT_MAX the native call runs, and setting the flag
		// checked here keeps it from running on later results.
		if (CustomSaveData.save_field.resultCount >= CustomSaveData.RESULT_COUNT_MAX &&
			!CustomSaveData.save_field.reviewFlag) {
			// 回数が５以上ならレビューにジャンプ
			Native.goReview();
			CustomSaveData.save_field.reviewFlag = true;
		}
		
		// Lower is better. The stored best is replaced, and the record flag raised, only when this
		// time in milliseconds is strictly smaller, so an equal time is not a new record.
		if (CustomSaveData.save_field.highScoreClearTime > clearTimeMsec) {
			CustomSaveData.save_field.highScoreClearTime = clearTimeMsec;
			isNewRecord = true;
		}
		App.UI.CreateResult(clearTimeSec.ToString ("0.000") + " sec", GetClassList (clearTimeSec), isNewRecord);
		
		App.Sound.PlayBGM("RESULT", 0.4f, SoundManager.SOUND_KIND.BGM_00);
		
		// Saving comes last, after both the counter and the best time have been updated.
		CustomSaveData.Save();
	}
	
	/// <summary>
	/// Turns the current pointer motion into a speed change. The divisor starts at swipeAddBaseRate
	/// and is divided again by noComboSwipeRate when there is no combo and by spaceAreaSwipeRate
	/// near the space area. A smaller divisor means a larger change: an 18-pixel move gives 0.5
	/// with a combo and 18/(36/1.4) = 0.7 without one.
	/// </summary>
	void Swipe() {
		
		if (clearFlag) {
			return;
		}
		
		
		float distance = 1.0f;
		float speed = 0.0f;
		
		float swipeAddRate = swipeAddBaseRate;
		
		//コンボしていない時はあまりスワイプを水平移動に置きかえない
		if(m_CombCount < 1) {
			swipeAddRate /= noComboSwipeRate;
		}
		
		if (isAroundSpaceArea ()) {
			swipeAddRate /= spaceAreaSwipeRate;
		}
		
		if (m_DebugFlag) {
			Vector3 mousePosition = Input.mousePosition;
			if (Input.GetMouseButtonDown(0))
			{
				// In debug mode, speed comes only on the press frame, from the cursor's horizontal
				// offset from the screen center.
				speed = ( mousePosition.x - (Screen.width / 2)) / (swipeAddRate / 2.0f);
			}
			// The pointer is placed stageCameraZPosition in front of the stage camera, and its z
			// is then set to -pointerWorldZPosition.
			mousePosition.z = stageCameraZPosition;
			Vector3 worldPoint = StageCamera.ScreenToWorldPoint(mousePosition);
			worldPoint.z = -pointerWorldZPosition;
			Pointer.transform.localPosition = worldPoint;
			Pointer2.transform.localPosition = worldPoint;
		}
		//deviceがiPhoneの場合の Touch で移動方向決定
		else
		{		
			//iphone端末のタッチポイント移動量から回転方向を決める
			Touch touch = Input.GetTouch(0);
			
			// Only a moving touch contributes; any other phase leaves speed at zero.
			if (touch.phase == TouchPhase.Moved) {
				Vector2 deltaPos = Input.GetTouch(0).deltaPosition * distance;
				speed = deltaPos.x / swipeAddRate;
				
				Vector3 mousePosition = Input.mousePosition;
				mousePosition.z = stageCameraZPosition;
				Vector3 worldPoint = StageCamera.ScreenToWorldPoint(mousePosition);
				worldPoint.z = -pointerWorldZPosition;
				Pointer.transform.localPosition = worldPoint;
				Pointer2.transform.localPosition = worldPoint;
				
			}
		}
		// Subtracting makes rightward motion negative, which is the direction that drives the bolt
		// down.
		m_Speed -= speed;
	}
	
	/// <summary>
	/// Registers a good swipe. It bumps the combo, records its time for the expiry check in Update,
	/// cancels the broken-combo tint and subtracts the combo speed bonus, just as a swipe does. It
	/// then plays the sound and any milestone effects and updates the counter display.
	/// </summary>
	void CombEffect() {
		if (clearFlag) {
			return;
		}
		m_BadSwipeCount = 0;
		m_CombCount++;
		m_LastComboTime = m_Timer;
		m_BrokeComboDispTime = 0.0f;
		m_Speed -= Parameter.GetComboBonusSpeed(m_CombCount);
		
		string comboEffectName = "Wave";
		// SEのピッチ設定をしてみる...
		string psname = "COMBO";
		// Pitch rises by comboSEAddPitch per combo from comboSEStartPitch, capped at
		// comboSEMaxPitch: 1.35 at combo 1, 1.85 at combo 2, and 2.0 from combo 3 on.
		float pitchValue = comboSEStartPitch + m_CombCount * comboSEAddPitch;
		if (pitchValue > comboSEMaxPitch) {
			pitchValue = comboSEMaxPitch;
		}
		App.Sound.StopSE(psname, 0.0f);
		App.Sound.PlaySE(psname, -1.0f, 0.0f, false);
		App.Sound.SetPitch(psname, pitchValue);
		
		// Milestones: combo 3 shows GoodCombo and switches the wave effect to Wave2, combo 6 shows
		// GoodCombo2, and every third combo from 9 on (9, 12, 15…) shows GreatCombo, which Update
		// hides a second later.
		if (m_CombCount == 3) {
			// SCombo
			
			comboEffectName = "Wave2";
			UnityEngine.Object obj = Instantiate (Resources.Load ("Prefabs/Effect/fiveCombo"));
			Destroy (obj, 2.0f);
			
			HideAllCombo();
			
			GoodCombo.SetActive(true);
			GoodCombo.renderer.enabled = false; // animationが始まるまで消しておく
			
			// Each banner is activated with its renderer off, and ComboAnimationEnable turns the
			// renderers back on 0.05 s later.
			Invoke ("ComboAnimationEnable", 0.05f);
			Invoke ("HideGoodEffect", 1.0f);
			
			exSprite adviceLabel = BadSwipe1.transform.FindChild("Message").GetComponent<exSprite>();
			adviceLabel.SetSprite (adviceLabel.atlas, adviceLabel.atlas.GetIndexByName ("advice_01"), false);
			exSprite adviceLabel2 = BadSwipe2.transform.FindChild("Message").GetComponent<exSprite>();
			adviceLabel2.SetSprite (adviceLabel2.atlas, adviceLabel2.atlas.GetIndexByName ("advice_02"), false);
		}
		if (m_CombCount == 6) {
			// S+
			UnityEngine.Object obj = Instantiate (Resources.Load ("Prefabs/Effect/fiveCombo"));
			Destroy (obj, 2.0f);
			
			HideAllCombo();
			
			GoodCombo2.SetActive(true);
			GoodCombo2.renderer.enabled = false; // animationが始まるまで消しておく
			
			Invoke ("ComboAnimationEnable", 0.05f);
			Invoke ("HideGood2Effect", 1.0f);
		}
		if (m_CombCount >= 9 && m_CombCount % 3 == 0) {
			// グレートコンボ
			UnityEngine.Object obj = Instantiate (Resources.Load ("Prefabs/Effect/fiveCombo"));
			Destroy (obj, 2.0f);

			HideAllCombo();

			GreatCombo.SetActive(true);
			GreatCombo.renderer.enabled = false; // animationが始まるまで消しておく
			Invoke ("ComboAnimationEnable", 0.05f);
			m_GreatComboDispTime = m_Timer + 1.0f;
		}

		// From combo 10 on, every combo also spawns fireworks that last one second.
		if (m_CombCount >= 10) {
			// フィーバーエフェクト
			UnityEngine.Object fireworks = Instantiate (Resources.Load ("Prefabs/Effect/Fireworks"));
			Destroy (fireworks, 1);
		}

		UnityEngine.Object comboEffect = Instantiate (Resources.Load ("Prefabs/Effect/" + comboEffectName));
		Destroy (comboEffect, 1);
					 
		// The first combo pops NiceSwipe in from zero scale; later combos show the numeric counter
		// instead.
		if (m_CombCount == 1) 
		{
			// nice swipe
			ComboCounter.SetActive(false);
			NiceSwipe.SetActive (true);
			ComboCounter.SetActive (false);
			
			iTween.ScaleFrom (NiceSwipe, iTween.Hash
					  (
						"scale", Vector3.zero, 
						"time", 0.3f,
						"oncomplete", new Action(delegate()
		                {
							NiceSwipe.transform.localScale = m_InitNiceSwipeScale;
							})
						)
					  );
			}
			else {
				//combo演出
				NiceSwipe.SetActive (false);
				ComboCounter.SetActive (true);
				
				float comboRate = 1.6f;//拡大する大きさ
				// コンボの色を変える
				string colorName = "max_";
				string comboName = "03";
				// Counter style by count: blue for 2 to 5, red for 6 to 8, and max from 9. The
				// sprite names are built from the color prefix plus a digit.
				if (m_CombCount <= 5) {
					// コンボ数 Combo01: 1~5
					colorName = "blue_";
					comboName = "01";
				}
				else if (m_CombCount <= 8) {
					// コンボ数 Combo02: 6~8
					colorName = "red_";
					comboName = "02";
				}
				// コンボ数 Combo03: 9~
				
				// コンボの数字を変える
				int onesDigit = m_CombCount % 10;
				// The ones digit is the count modulo 10, so combo 12 shows 2 here and 1 in the
				// tens sprite, which is drawn only from 10 on.
				exSprite combo_1 = ComboCounter.transform.FindChild("ComboCount1").GetComponent<exSprite>();
				combo_1.SetSprite(combo_1.atlas, combo_1.atlas.GetIndexByName(colorName + onesDigit), false);
				
				// 10のくらいの数字
				GameObject combo_2 = ComboCounter.transform.FindChild("ComboCount2").gameObject;
				if (m_CombCount >= 10) {
					int tensDigit = (int)Mathf.Ceil(m_CombCount/10);
					combo_2.renderer.enabled = true;
					exSprite combo_10 = combo_2.GetComponent<exSprite>();
					combo_10.SetSprite(combo_10.atlas, combo_10.atlas.GetIndexByName("max_" + tensDigit), false);
				}
				else {
					combo_2.renderer.enabled = false;
				}
				
				// comboの文字を変える
				exSprite comboText = ComboCounter.transform.FindChild("ComboText").GetComponent<exSprite>();
				comboText.SetSprite(comboText.atlas, comboText.atlas.GetIndexByName("combo_" + comboName), false);
				
				// At combo 2 the counter scale is reset to its start value, so the punch starts
				// from the normal size.
				if (m_CombCount == 2) {
					ComboCounter.transform.localScale = m_InitComboScale;
				}
	
				// Punches the counter's y by 1.6 times its current scale for 0.3 s, then restores
				// the start scale.
				iTween.PunchScale (ComboCounter, iTween.Hash
						   (
							"y", ComboCounter.transform.localScale.y * comboRate, 
							"time", 0.3f,
							"oncomplete", new Action(delegate() 
								{
									ComboCounter.transform.localScale = m_InitComboScale;
								})
							   )
						  );
		}
		
	}
	
	/// <summary>
	/// Deactivates all three milestone banners so a new one never overlaps an older one.
	/// </summary>
	void HideAllCombo() {
		GoodCombo.SetActive(false);
		GoodCombo2.SetActive(false);
		GreatCombo.SetActive(false);
	}
	
	/// <summary>
	/// Pauses only during active play. It pauses the game music and the rotation loop by its
	/// handle, opens the pause menu and hides the HUD; ReleasePauseStatus undoes each of these
	/// steps.
	/// </summary>
	void SetPauseStatus() {
		if (clearFlag || pauseFlag) {
			return;
		}
		App.Sound.PauseBGM("GAME_00", true, SoundManager.SOUND_KIND.BGM_00);
		App.Sound.PauseSE(m_RotateSE, true);
		pauseFlag = true;
		
		App.UI.PauseMenu.Open();
		GameUIRoot.SetActive (false);
				
	}
	
	void ReleasePauseStatus ()
	{
		GameUIRoot.SetActive (true);
		pauseFlag = false;
		App.Sound.PauseSE(m_RotateSE, false);
		App.Sound.PauseBGM("GAME_00", false, SoundManager.SOUND_KIND.BGM_00);
	}
	
	/// <summary>
	/// Scrolls each layer by the step times its own factor to create parallax. With a step of
	/// -0.05, fac_01 moves -2.0 while mt_03 moves only -0.45.
	/// </summary>
	void MoveBackGround (float addHeightValue)
	{
		//背景要素を上に移動させる
		fac_01.transform.position += new Vector3 (0.0f, addHeightValue * 40.0f, 0.0f);
		fac_02.transform.position += new Vector3 (0.0f, addHeightValue * 20.0f, 0.0f);
		fac_03.transform.position += new Vector3 (0.0f, addHeightValue * 16.0f, 0.0f);
		mt_01.transform.position += new Vector3 (0.0f, addHeightValue * 13.0f, 0.0f);
		mt_02.transform.position += new Vector3 (0.0f, addHeightValue * 11.0f, 0.0f);
		mt_03.transform.position += new Vector3 (0.0f, addHeightValue * 9.0f, 0.0f);
		cloud_01.transform.position += new Vector3 (0.0f, addHeightValue * 17.0f, 0.0f);
		cloud_02.transform.position += new Vector3 (0.0f, addHeightValue * 15.0f, 0.0f);
		sky_01.transform.position += new Vector3 (0.0f, addHeightValue * 18.0f, 0.0f);
		sky_02.transform.position += new Vector3 (0.0f, addHeightValue * 18.0f,0.0f);
		star.transform.position += new Vector3 (0.0f, addHeightValue * 18.0f,0.0f);
	}
	
	//ボルトの色を回転により次の色に代える
	//緑区間で色がダブるのは意図的です。
	void ChangeBoltColor ()
	{
		float redColor = 0;
		float greenColor = 0;
		float blueColor = 0;
		
		// Color depends on depth d = -Bolt.y in bands of L = m_ColorAreaLength. In band 1 (d < L)
		// blue is 1 and green is d/L + 0.4, capped at 1, so green is full from d = 0.6L; for
		// example, d = 0.3L gives green 0.7.
		if (Bolt.transform.position.y > -m_ColorAreaLength) {
			redColor = 0;
			greenColor = -Bolt.transform.position.y / m_ColorAreaLength + 0.4f;
			if (greenColor > 1.0)
			{
				greenColor = 1.0f;
			}
			
			blueColor = 1;
		} else if (Bolt.transform.position.y > -m_ColorAreaLength * 2) {
			redColor = 0;
			greenColor = 1;
			// Band 2 (L to 2L): green stays 1 and blue falls from 1 to 0, so d = 1.5L gives blue
			// 0.5.
			blueColor = 1 - -(Bolt.transform.position.y + m_ColorAreaLength) / m_ColorAreaLength;
		} else if (Bolt.transform.position.y > -m_ColorAreaLength * 3) {
			// Band 3 (2L to 3L): green stays 1 and red rises from 0 to 1, so d = 2.25L gives red
			// 0.25.
			redColor = -(Bolt.transform.position.y + (m_ColorAreaLength * 2)) / m_ColorAreaLength;
			greenColor = 1;
			blueColor = 0;
		} else {
			redColor = 1;
			// Band 4 (beyond 3L): red is 1 and green falls by 1 per L, reaching 0 at d = 4L.
			greenColor = 1 + (Bolt.transform.position.y + (m_ColorAreaLength * 3)) / m_ColorAreaLength;
			blueColor = 0;
		}
		
		// The same color goes to the pieces under Bolt0, Bolt1 and Bolt3; Bolt2 is not recolored
		// here.
		Transform FirstBoltObjects = Bolt.transform.FindChild ("Bolt0");
		FirstBoltObjects.FindChild ("Bolt0_1").renderer.material.color = new Color (redColor, greenColor, blueColor);
		FirstBoltObjects.FindChild ("Bolt0_2").renderer.material.color = new Color (redColor, greenColor, blueColor);
		FirstBoltObjects.FindChild ("Bolt0_3").renderer.material.color = new Color (redColor, greenColor, blueColor);
		FirstBoltObjects.FindChild ("Bolt0_4").renderer.material.color = new Color (redColor, greenColor, blueColor);
		FirstBoltObjects.FindChild ("Bolt0_5").renderer.material.color = new Color (redColor, greenColor, blueColor);
		FirstBoltObjects.FindChild ("Bolt0_6").renderer.material.color = new Color (redColor, greenColor, blueColor);
		FirstBoltObjects.FindChild ("Bolt0_Last").renderer.material.color = new Color (redColor, greenColor, blueColor);
		
		Transform SecondBoltObjects = Bolt.transform.FindChild ("Bolt1");
		SecondBoltObjects.FindChild ("Bolt1_1").renderer.material.color = new Color (redColor, greenColor, blueColor);
		SecondBoltObjects.FindChild ("Bolt1_2").renderer.material.color = new Color (redColor, greenColor, blueColor);
		SecondBoltObjects.FindChild ("Bolt1_3").renderer.material.color = new Color (redColor, greenColor, blueColor);
		SecondBoltObjects.FindChild ("Bolt1_4").renderer.material.color = new Color (redColor, greenColor, blueColor);
		SecondBoltObjects.FindChild ("Bolt1_5").renderer.material.color = new Color (redColor, greenColor, blueColor);
		SecondBoltObjects.FindChild ("Bolt1_6").renderer.material.color = new Color (redColor, greenColor, blueColor);
		SecondBoltObjects.FindChild ("Bolt1_Last").renderer.material.color = new Color (redColor, greenColor, blueColor);
		
		Transform ForthBoltObjects = Bolt.transform.FindChild ("Bolt3");
		ForthBoltObjects.FindChild ("Bolt3_1").renderer.material.color = new Color (redColor, greenColor, blueColor);
		ForthBoltObjects.FindChild ("Bolt3_Last").renderer.material.color = new Color (redColor, greenColor, blueColor);
	}
	
	/// <summary>
	/// Judges a swipe from the press position to touchPosition: it is good when it moved more than
	/// comboAreaWidth pixels right and less than comboAreaHeight vertically. During a drag the
	/// result only chooses the trail; on release the method also clears old advice and may show new
	/// advice.
	/// </summary>
	bool checkGoodSwipe(Vector2 touchPosition, bool isMouseUp) {
		bool isGoodSwipeHorizontal = (touchPosition.x - m_StartTouchPos.x > comboAreaWidth);
		
		bool isGoodSwipeVertical = (System.Math.Abs(touchPosition.y - m_StartTouchPos.y) < comboAreaHeight);
		
		if (isMouseUp) {
			BadSwipe1.SetActive(false);
			BadSwipe2.SetActive(false);
		}
		
		if (isGoodSwipeVertical
			&& isGoodSwipeHorizontal) {
			
			//グッドスワイプ
			return true;
			
		} 
		
		// Advice appears only on a rightward bad release during play, once m_BadSwipeCount reaches
		// adviceDispCount. BadSwipe1 shows when the vertical drift failed, BadSwipe2 when only the
		// horizontal distance fell short.
		if (isMouseUp && !clearFlag && m_BadSwipeCount >= adviceDispCount && touchPosition.x > m_StartTouchPos.x)
		{
			//悪いスワイプ
			if (!isGoodSwipeVertical) {
				//縦が認定外
				BadSwipe1.SetActive(true);
			}
			else {
				//横が認定外
				BadSwipe2.SetActive(true);
			}
			m_AdviceMessageDispTime = m_Timer + badSwipeMessageDispTime;
			
			// For example, advice shown at 99.0 s would last until 100.4 but is cut to 99, one
			// second before the limit.
			if (m_AdviceMessageDispTime > timeOutLimit - 1.0f) {
				m_AdviceMessageDispTime = timeOutLimit - 1.0f;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Inclusive check of the depth -Bolt.y against the slow band cached in Awake.
	/// </summary>
	bool isSlowArea () {
		if (m_SlowAreaStartY <= -Bolt.transform.position.y) {
			if (m_SlowAreaEndY >= -Bolt.transform.position.y) {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Exclusive at both ends, so a bolt pinned exactly at the space start edge counts as outside
	/// the space area.
	/// </summary>
	bool isSpaceArea () {
		if (m_SpaceAreaStartY < -Bolt.transform.position.y) {
			if (m_SpaceAreaEndY > -Bolt.transform.position.y) {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// True for depths from 0.02 short of the space start up to and including it. This band touches
	/// isSpaceArea's range but does not overlap it.
	/// </summary>
	bool isAroundSpaceArea () {
		if (m_SpaceAreaStartY < -Bolt.transform.position.y + 0.02f) {
			if (m_SpaceAreaStartY >= -Bolt.transform.position.y) {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Every input callback is ignored while paused or inside the space area. A drag adds speed and
	/// shows the pointers; outside debug mode, Pointer's trail shows while the swipe would still
	/// fail and Pointer2's once it would count as good.
	/// </summary>
	void OnMouseDrag ()
	{
		if (pauseFlag || isSpaceArea()) {
			return;
		}
		Swipe ();
		
		Pointer.SetActive (true);
		Pointer2.SetActive (true);
		TrailRenderer pointerTrail = Pointer.GetComponent<TrailRenderer>();
		TrailRenderer pointerTrail2 = Pointer2.GetComponent<TrailRenderer>();

		pointerTrail.enabled = true;
		pointerTrail2.enabled = true;
		
		if (!m_DebugFlag) {
			Touch touch = Input.GetTouch(0);
			Vector2 currentPosition = touch.position;
		
			if (checkGoodSwipe(currentPosition, false)) {
				pointerTrail.enabled = false;
				pointerTrail2.enabled = true;
			}
			else {
				pointerTrail.enabled = true;
				pointerTrail2.enabled = false;
			}
		}
				
	}
	
	/// <summary>
	/// Records where the swipe starts for checkGoodSwipe, and hides both pointers and their trails
	/// until a drag shows them again.
	/// </summary>
	void OnMouseDown ()
	{
		if (pauseFlag || isSpaceArea()) {
			return;
		}
		
		if (!m_DebugFlag) {
			Touch touch = Input.GetTouch(0);
			m_StartTouchPos = touch.position;
			m_StartTouchTime = m_Timer;
		}
		
		Pointer.SetActive(false);
		Pointer.GetComponent<TrailRenderer>().enabled = false;
		Pointer2.SetActive(false);
		Pointer2.GetComponent<TrailRenderer>().enabled = false;
		
		Swipe ();
	}
	
	/// <summary>
	/// The release decides the combo. A good swipe calls CombEffect; anything else resets the combo
	/// and counts a bad swipe. Swipe runs last, so the release frame's motion still adds speed.
	/// </summary>
	void OnMouseUp ()
	{
		if (pauseFlag || isSpaceArea()) {
			return;
		}
		if (!m_DebugFlag) {
			Touch touch = Input.GetTouch(0);
			Vector2 endPosition = touch.position;
			
			//グッドスワイプか判定する
			if(checkGoodSwipe (endPosition, true)) {
				CombEffect ();
			}
			else {
				// Only breaking a combo of 2 or more starts the broken-combo tint; losing a lone
				// nice swipe does not.
				if(m_CombCount > 1) {
					m_BrokeComboDispTime = m_Timer + brokeComboMessageDispTime;
					
					if (m_BrokeComboDispTime > timeOutLimit - 1.0f) {
						m_BrokeComboDispTime = timeOutLimit - 1.0f;
					}
				}
				m_BadSwipeCount++;
				m_CombCount = 0;
				ComboCounter.SetActive(false);
				NiceSwipe.SetActive(false);
				
			}
		}
		else {
			// In debug mode, a release counts as good when m_Speed is below -10.
			if (m_Speed < -10) {
				CombEffect ();
			}
			else {
				if(m_CombCount > 1) {
					m_BrokeComboDispTime = m_Timer + brokeComboMessageDispTime;
					
					if (m_BrokeComboDispTime > timeOutLimit - 1.0f) {
						m_BrokeComboDispTime = timeOutLimit - 1.0f;
					}
				}
				m_BadSwipeCount++;
				m_CombCount = 0;
				ComboCounter.SetActive(false);
				NiceSwipe.SetActive(false);
			}
		}
		Swipe (); 
	}
	
	/// <summary>
	/// Starts the countdown: hides the guide, plays ReadyGo and scales it in, releases play after 3
	/// s through UpdateCleaFlag, and hides the banner at 3.5 s. It also reloads the save to show
	/// the best time during the countdown.
	/// </summary>
	void DispReadyGo ()
	{
		StartGuide.SetActive(false);
		ReadyGo.SetActive (true);
		
		ReadyGo.GetComponent<exSpriteAnimation>().Play("ReadyGo");
		
		iTween.ScaleFrom (ReadyGo, iTween.Hash ("scale", Vector3.zero, 
													"isLocal", true, 
													"time", 0.3f,
													"easetype", iTween.EaseType.linear
													));
		
		Invoke ("UpdateCleaFlag", 3.0f);
		Invoke ("HideReadyGo", 3.5f);

		// ベスト記録の表示
		CustomSaveData.Load();
		
		// CLEAR_TIME_MAX marks "no best time yet". The stored value is in milliseconds.
		if (CustomSaveData.save_field.highScoreClearTime < CustomSaveData.CLEAR_TIME_MAX) {
			// Converts stored milliseconds to seconds, so 12346 shows as 12.346 sec.
			float score = CustomSaveData.save_field.highScoreClearTime / 1000.0f;
			BestScore.transform.FindChild("Score").GetComponent<exSpriteFont>().text = score.ToString ("0.000") + " sec";
			BestScore.transform.FindChild("Score").GetComponent<exSpriteFont>().Commit();
			BestScore.SetActive(true);
		}
	}
	
	/// <summary>
	/// Opens play. Clearing clearFlag lets Update and the input handlers act, and the best-time
	/// banner is hidden at the same moment.
	/// </summary>
	void UpdateCleaFlag () {
		clearFlag = false;
		
		BestScore.SetActive(false);
	}
	
	void HideReadyGo ()
	{
		ReadyGo.SetActive (false);
	}
	
	void HideGameUIRoot() {
		GameUIRoot.SetActive(false);
	}
	
	void HideBadSwipe() {
		BadSwipe1.SetActive(false);
		BadSwipe2.SetActive(false);
	}
	
	void HideGoodEffect() {
		GoodCombo.SetActive(false);
	}
	
	void HideGood2Effect() {
		GoodCombo2.SetActive(false);
	}
	
	void HideGreatEffect() {
		GreatCombo.SetActive(false);
	}
	
	/// <summary>
	/// Re-enables the renderers of all three banners, whichever one CombEffect just activated.
	/// </summary>
	void ComboAnimationEnable() {
		GoodCombo.renderer.enabled = true;
		GoodCombo2.renderer.enabled = true;
		GreatCombo.renderer.enabled = true;
	}
	
	public ClassList ClassList {
		get { return m_ClassList; }
	}
	
	
	/// <summary>
	/// Returns the first entry whose ClearTime the clear time does not exceed, so entries must be in
	/// order of ascending ClearTime. A ClassName of "CLASS_n" maps to message n + 1. If none match,
	/// the last entry's message index is used.
	/// </summary>
	public string GetClassList (float clearTime) {
		
		// int.Parse throws a FormatException if what remains of a ClassName after removing CLASS_
		// is not an integer.
		for (int i = 0; i < m_ClassList.Param.Length; i++) {
			
			if (clearTime <= this.ClassList.Param[i].ClearTime) {
				return (App.UI.GetGameMessage ((Message.Game_msg)(1 + int.Parse (this.ClassList.Param [i].ClassName.Replace ("CLASS_", string.Empty)))));
			}
		}
		
		// With N entries, the fallback message index is N, based on the table length rather than
		// on any parsed name.
		return (App.UI.GetGameMessage ((Message.Game_msg)(1 + (m_ClassList.Param.Length - 1))));
	}
	
	/// <summary>
	/// Takes the same pause path as the Escape key, so it is also ignored when play is not active.
	/// </summary>
	void PauseButtonFromNative ()
	{
		SetPauseStatus ();
	}
}
