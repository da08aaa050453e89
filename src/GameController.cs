/*
 * Drives the game scene through the base controller's fade callbacks. Awake loads save data and
 * hides the UI, camera and background. For both the first play and a retry, the fade-out callbacks
 * show them and send GameStartState to Nut, and the fade-in callbacks send GameStart. Closing the
 * pause menu goes on to Nut, and the retry and title fades stop the result music. Share texts for
 * each network are built from game messages, the stored clear time and the class name Nut gives
 * for it. Clear times are stored as integer thousandths and divided by scoreRate for display.
 */
using UnityEngine;

public class GameController : GameControllerBase
{
	// Use this for initialization
	void Awake () {
		BaseInstance = this;
		
		// This is loaded in Awake so save_field holds stored values before any score or share text
		// reads it.
		CustomSaveData.Load();
		
		// These stay hidden until a fade-out callback runs GameStartState, which turns all three
		// back on.
		GameUIRoot.SetActive(false);
		StageCamera.SetActive(false);
		BackGround.SetActive(false);
	}
	
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public GameObject GameUIRoot;
	public GameObject StageCamera;
	public GameObject Nut;
	public GameObject BackGround;
	
	public void GameStartState()
	{
		StageCamera.SetActive(true);
		GameUIRoot.SetActive(true);
		BackGround.SetActive(true);
		// Nut gets this by SendMessage, so it needs a method with exactly this name.
		Nut.SendMessage("GameStartState");
	}
	public void GameStart()
	{
		Nut.SendMessage("GameStart");
	}
	
	public void GameClear()
	{
		// Only the UI is hidden on clear, and the camera and background stay active.
		GameUIRoot.SetActive(false);
	}
	
	//シーン生成時に呼び出されます
	protected override void OnCompleteGameStartFadeOut()
	{
		//生成したシーンの演出を開始します
		GameStartState();
	}
	
	//シーンの演出が完了時に呼び出されます
	protected override void OnCompleteGameStartFadeIn()
	{
		//演出が終わったので、ゲームをスタートします
		GameStart();
	}
	
	//リトライシーン生成時に呼び出されます
	protected override void OnCompleteRetryFadeOut()
	{
		//生成したシーンの演出を開始します
		GameStartState();
	}
	
	//リトライシーンの演出が完了時に呼び出されます
	protected override void OnCompleteRetryFadeIn()
	{
		//演出が終わったので、ゲームをスタートします
		GameStart();
	}
	
	//開いているポップアップを閉じるボタンが押された時に呼び出される
	protected override void OnRequestClosePauseMenu()
	{
		// Pausing is undone on Nut, which MenuButton put into pause with SetPauseStatus.
		Nut.SendMessage("ReleasePauseStatus");
	}

	//リトライメニューの演出開始時に呼び出されます
	protected override void OnRequestRetryFadeStart()
	{
		App.Sound.StopBGM("RESULT", 0.4f, SoundManager.SOUND_KIND.BGM_00);
	}
	
	//タイトルメニューの演出開始時に呼び出されます
	protected override void OnRequestTitleFadeStart()
	{
		App.Sound.StopBGM("RESULT", 0.4f, SoundManager.SOUND_KIND.BGM_00);
	}

	protected override void OnRequestCreateTwitterMessage()
	{
		m_TwitterMessage = App.UI.GetGameMessage(Message.Game_msg.COMMON_SNS_MSG) + GetAppUrl() + App.UI.GetGameMessage(Message.Game_msg.SNS_HASH_TAG);
	}
	protected override void OnRequestCreateResultTwitterMessage()
	{
		// The result text runs: intro, formatted record, middle text, class name, closing text,
		// app URL, then hash tag.
		m_TwitterMessage = App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_00_MSG) + GetNewRecord() + App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_01_MSG) + GetClass() + App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_02_MSG) + GetAppUrl() + App.UI.GetGameMessage(Message.Game_msg.SNS_HASH_TAG);
	}

	protected override void OnRequestCreateLineMessage()
	{
		m_LineMessage = App.UI.GetGameMessage(Message.Game_msg.COMMON_SNS_MSG) + App.UI.GetCommonMessage(Message.Common_msg.BR) + GetAppUrl();
	}
	protected override void OnRequestCreateResultLineMessage()
	{
		m_LineMessage = App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_00_MSG) + GetNewRecord() + App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_01_MSG) + GetClass() + App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_02_MSG) + App.UI.GetCommonMessage(Message.Common_msg.BR) + GetAppUrl();
	}

	protected override void OnRequestCreateFacebookInfo()
	{
		// Both Facebook builders set the same title and link, and only Description differs.
		Facebook.LinkName = App.UI.GetGameMessage(Message.Game_msg.GAME_TITLE);
		Facebook.Description = App.UI.GetGameMessage(Message.Game_msg.COMMON_SNS_MSG);
		Facebook.LinkURL = App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
	}
	//Faceblookの投稿情報
	protected override void OnRequestCreateResultFacebookInfo(){
		Facebook.LinkName = App.UI.GetGameMessage(Message.Game_msg.GAME_TITLE);
		Facebook.Description = App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_00_MSG) + GetNewRecord() + App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_01_MSG) + GetClass() + App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_02_MSG);
		Facebook.LinkURL = App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
	}

	protected override void OnRequestCreateGooglePlusMessage()
	{
		m_GooglePlusMessage = App.UI.GetGameMessage(Message.Game_msg.COMMON_SNS_MSG) + App.UI.GetCommonMessage(Message.Common_msg.BR) + GetAppUrl();
	}
	protected override void OnRequestCreateResultGooglePlusMessage()
	{
		m_GooglePlusMessage = App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_00_MSG) + GetNewRecord() + App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_01_MSG) + GetClass() + App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_02_MSG) + App.UI.GetCommonMessage(Message.Common_msg.BR) + GetAppUrl();
	}

	protected override void OnRequestCreateMyHighScore()
	{
		// The stored integer is decoded, so 12345 becomes "12.345".
		RankingHighScore = OnRequestDecordRankingRecieveData(CustomSaveData.save_field.highScoreClearTime);
	}

	private string GetClass()
	{
		// This turns integer thousandths into seconds: 12345 / 1000f gives 12.345, which Nut maps
		// to a class name.
		float clearTime = OnRequestEncordRankingSendData() / scoreRate;
		return Nut.GetComponent<Nut>().GetClassList(clearTime);
	}

	private string GetNewRecord()
	{
		// The value is encoded and then decoded again, which gives the stored record as a
		// three-decimal string.
		return OnRequestDecordRankingRecieveData(OnRequestEncordRankingSendData());
	}

	protected override int OnRequestEncordRankingSendData()
	{
		return CustomSaveData.save_field.highScoreClearTime;
	}
	protected override string OnRequestDecordRankingRecieveData(int data)
	{
		// This divides as a float because scoreRate is a float, then formats to three decimals, so
		// 999999 shows as "999.999".
		return (data / scoreRate).ToString("0.000");
	}
	
	private float scoreRate = 1000.0f; // (扱う時間が小数点第三位までのため)
	
	
	private string GetAppUrl()
	{
		// The Android URL is the link used for every network here.
		return App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
	}
}
