/*
 * Draws one screen per GUI pass, chosen by m_Screen, or the pause menu over it, and turns presses
 * into calls on GameControllerBase.BaseInstance, which calls back here to switch screens. Awake
 * loads the two message tables that captions and labels are read from. Fade drives a timer from
 * Update: at fadeTime it clears the screen and popup and calls the first callback, and at twice
 * fadeTime it calls the second. OnGUI draws nothing meanwhile.
 */
using UnityEngine;
using System;

/// <summary>
/// The framework's screens, drawn with GUI: title, result, ranking and the pause menu popup, with
/// the fades between them. Messages come from Resources/Message, one "KEY&lt;TAB&gt;text" a line.
/// </summary>
public class UIManager : MonoBehaviour
{
	/// <summary>
	/// While IsOpen is true, OnGUI draws only the menu; its back button or a fade's midpoint closes
	/// it.
	/// </summary>
	public class Popup
	{
		public bool IsOpen;

		public void Open()
		{
			IsOpen = true;
		}
	}

	enum SCREEN
	{
		NONE,
		TITLE,
		RESULT,
		RANKING_ENTRY,
		RANKING,
	}

	public Popup PauseMenu = new Popup();
	public float fadeTime = 0.5f;

	private string[] m_GameMsg;
	private string[] m_CommonMsg;
	private SCREEN m_Screen = SCREEN.TITLE;
	/// <summary>
	/// Where the ranking's Back and Cancel return to.
	/// </summary>
	private SCREEN m_RankingReturnScreen;
	private string m_ResultTime;
	private string m_ResultClass;
	private bool m_ResultNewRecord;
	private string m_UserName = string.Empty;
	private bool m_UserNameError;
	private string m_HighScore;
	private string[] m_RankingRows;
	/// <summary>
	/// Seconds into the running fade; below 0 when none runs.
	/// </summary>
	private float m_FadeTimer = -1.0f;
	private bool m_FadedOut;
	private Action m_OnFadeOut;
	private Action m_OnFadeIn;
	private int m_Line;

	void Awake()
	{
		m_GameMsg = LoadMessage("Message/Game_msg", typeof(Message.Game_msg));
		m_CommonMsg = LoadMessage("Message/Common_msg", typeof(Message.Common_msg));
	}

	private string[] LoadMessage(string path, Type keys)
	{
		// One slot per enum value, indexed by that value; keys with no line in the file stay null.
		string[] messages = new string[Enum.GetValues(keys).Length];
		TextAsset text = (TextAsset)Resources.Load(path);
		foreach (string line in text.text.Split('\n')) {
			// Lines without exactly one tab, such as blank ones, are skipped; an unknown key makes
			// Enum.Parse throw.
			string[] pair = line.TrimEnd('\r').Split('\t');
			if (pair.Length == 2) {
				messages[(int)Enum.Parse(keys, pair[0])] = pair[1].Replace("\\n", "\n");
			}
		}
		return messages;
	}

	public string GetGameMessage(Message.Game_msg key)
	{
		return m_GameMsg[(int)key];
	}

	public string GetCommonMessage(Message.Common_msg key)
	{
		return m_CommonMsg[(int)key];
	}

	/// <summary>
	/// Fades out over fadeTime, hides the screen and the popup, calls onFadeOut, fades back in
	/// and calls onFadeIn. Either may be null.
	/// </summary>
	public void Fade(Action onFadeOut, Action onFadeIn)
	{
		// A second call mid-fade restarts the timer and replaces both callbacks; the earlier ones
		// are never called.
		m_FadeTimer = 0.0f;
		m_FadedOut = false;
		m_OnFadeOut = onFadeOut;
		m_OnFadeIn = onFadeIn;
	}

	public void ShowTitle()
	{
		m_Screen = SCREEN.TITLE;
	}

	public void CreateResult(string time, string className, bool isNewRecord)
	{
		m_ResultTime = time;
		m_ResultClass = className;
		m_ResultNewRecord = isNewRecord;
		m_Screen = SCREEN.RESULT;
	}

	public void OpenRankingEntry()
	{
		ShowRanking(SCREEN.RANKING_ENTRY);
	}

	public void OpenRanking(string highScore, string[] rows)
	{
		m_HighScore = highScore;
		m_RankingRows = rows;
		ShowRanking(SCREEN.RANKING);
	}

	private void ShowRanking(SCREEN screen)
	{
		// Only title and result are kept, so the entry screen's OK, which leads on to the list,
		// still returns to where the player began: title, entry, OK, ranking, then Back ends on
		// the title.
		if (m_Screen == SCREEN.TITLE || m_Screen == SCREEN.RESULT) {
			m_RankingReturnScreen = m_Screen;
		}
		m_Screen = screen;
	}

	void Update()
	{
		if (m_FadeTimer < 0) {
			return;
		}
		m_FadeTimer += Time.deltaTime;
		// With fadeTime 0.5, the midpoint runs once the timer reaches 0.5 and the end runs at 1.0.
		// m_FadedOut keeps the midpoint to one run, and a long frame can run both in one Update,
		// midpoint first.
		if (!m_FadedOut && m_FadeTimer >= fadeTime) {
			m_FadedOut = true;
			// The screen stays NONE unless onFadeOut sets one, as ToTitle does through ShowTitle.
			m_Screen = SCREEN.NONE;
			PauseMenu.IsOpen = false;
			if (m_OnFadeOut != null) {
				m_OnFadeOut();
			}
		}
		if (m_FadeTimer >= fadeTime * 2) {
			// Cleared before onFadeIn, so a Fade started from that callback is not cancelled.
			m_FadeTimer = -1.0f;
			if (m_OnFadeIn != null) {
				m_OnFadeIn();
			}
		}
	}

	void OnGUI()
	{
		// Nothing can be pressed during a fade.
		if (m_FadeTimer >= 0) {
			return;
		}
		GameControllerBase game = GameControllerBase.BaseInstance;
		m_Line = 0;
		if (PauseMenu.IsOpen) {
			Label(GetCommonMessage(Message.Common_msg.MENU));
			if (Button(Message.Common_msg.WEBVIEW_BACK)) {
				PauseMenu.IsOpen = false;
				game.ClosePauseMenu();
			}
			if (Button(Message.Common_msg.RETRY)) {
				game.Retry();
			}
			if (Button(Message.Common_msg.TO_TITLE)) {
				game.ToTitle();
			}
			return;
		}
		switch (m_Screen) {
		case SCREEN.TITLE:
			Label(GetGameMessage(Message.Game_msg.GAME_TITLE));
			if (Button(Message.Common_msg.GAMESTART)) {
				game.GameStartFade();
			}
			if (Button(Message.Common_msg.RANKING)) {
				game.Ranking();
			}
			ShareButtons(game, false);
			break;
		case SCREEN.RESULT:
			Label(m_ResultTime);
			Label(m_ResultClass);
			if (m_ResultNewRecord) {
				Label("NEW RECORD");
			}
			if (Button(Message.Common_msg.RETRY)) {
				game.Retry();
			}
			if (Button(Message.Common_msg.TO_TITLE)) {
				game.ToTitle();
			}
			if (Button(Message.Common_msg.RANKING)) {
				game.Ranking();
			}
			ShareButtons(game, true);
			break;
		case SCREEN.RANKING_ENTRY:
			Label(GetCommonMessage(Message.Common_msg.REGISTER_RANKING_CAPTION));
			if (m_UserNameError) {
				Label(GetCommonMessage(Message.Common_msg.RANKING_USER_NAME_ERROR_MESSAGE));
			}
			m_UserName = GUI.TextField(NextLine(), m_UserName);
			if (Button(Message.Common_msg.BUTTON_OK)) {
				// A name of only spaces sets the error, which shows from the next pass on. A good
				// name is saved trimmed, so game.Ranking finds it and opens the list.
				m_UserNameError = m_UserName.Trim().Length == 0;
				if (!m_UserNameError) {
					PlayerPrefs.SetString(GameControllerBase.RANKING_NAME_KEY, m_UserName.Trim());
					PlayerPrefs.Save();
					game.Ranking();
				}
			}
			if (Button(Message.Common_msg.BUTTON_CANCEL)) {
				m_UserNameError = false;
				m_Screen = m_RankingReturnScreen;
			}
			break;
		case SCREEN.RANKING:
			Label(GetCommonMessage(Message.Common_msg.RANKING));
			Label(GetCommonMessage(Message.Common_msg.BEST_SCORE) + " " + m_HighScore);
			foreach (string row in m_RankingRows) {
				Label(row);
			}
			if (Button(Message.Common_msg.WEBVIEW_BACK)) {
				m_Screen = m_RankingReturnScreen;
			}
			break;
		}
	}

	private void ShareButtons(GameControllerBase game, bool isResult)
	{
		// One button per SNS value in enum order, captioned from SNS_CAPTION at that value, so a
		// new value needs a caption at the same index.
		foreach (GameControllerBase.SNS sns in Enum.GetValues(typeof(GameControllerBase.SNS))) {
			if (GUI.Button(NextLine(), GameControllerBase.SNS_CAPTION[(int)sns])) {
				game.Share(sns, isResult);
			}
		}
	}

	/// <summary>
	/// Returns the row at m_Line and then advances it: the first widget of a pass is at y 80, the
	/// fourth at 260.
	/// </summary>
	private Rect NextLine()
	{
		// Laid out for a 480x800 screen, one 60 px line a widget.
		return new Rect(40, 80 + 60 * m_Line++, 400, 50);
	}

	private void Label(string text)
	{
		GUI.Label(NextLine(), text);
	}

	private bool Button(Message.Common_msg caption)
	{
		return GUI.Button(NextLine(), GetCommonMessage(caption));
	}
}
