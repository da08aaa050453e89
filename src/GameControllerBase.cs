using UnityEngine;

/// <summary>
/// The framework's side of the game controller: the entry points that the UI calls, and the hooks
/// that a game overrides to build its scenes, its sharing texts and its ranking data.
/// </summary>
public class GameControllerBase : MonoBehaviour
{
	public enum SNS
	{
		TWITTER,
		LINE,
		FACEBOOK,
		GOOGLE_PLUS,
	}

	public static readonly string[] SNS_CAPTION = { "Twitter", "LINE", "Facebook", "Google+" };

	public class FacebookInfo
	{
		public string LinkName;
		public string Description;
		public string LinkURL;
	}

	/// <summary>
	/// PlayerPrefs key of the name shown on the ranking.
	/// </summary>
	public const string RANKING_NAME_KEY = "RankingUserName";

	public static GameControllerBase BaseInstance;

	protected string m_TwitterMessage;
	protected string m_LineMessage;
	protected string m_GooglePlusMessage;
	protected FacebookInfo Facebook = new FacebookInfo();
	protected string RankingHighScore;

	public void GameStartFade()
	{
		App.UI.Fade(OnCompleteGameStartFadeOut, OnCompleteGameStartFadeIn);
	}

	public void Retry()
	{
		OnRequestRetryFadeStart();
		App.UI.Fade(OnCompleteRetryFadeOut, OnCompleteRetryFadeIn);
	}

	public void ToTitle()
	{
		OnRequestTitleFadeStart();
		App.UI.Fade(App.UI.ShowTitle, null);
	}

	public void ClosePauseMenu()
	{
		OnRequestClosePauseMenu();
	}

	/// <summary>
	/// Hands the common text (from the title) or the result's text to the native post.
	/// </summary>
	public void Share(SNS sns, bool isResult)
	{
		switch (sns) {
		case SNS.TWITTER:
			if (isResult) OnRequestCreateResultTwitterMessage(); else OnRequestCreateTwitterMessage();
			Native.postTwitter(m_TwitterMessage);
			break;
		case SNS.LINE:
			if (isResult) OnRequestCreateResultLineMessage(); else OnRequestCreateLineMessage();
			Native.postLine(m_LineMessage);
			break;
		case SNS.FACEBOOK:
			if (isResult) OnRequestCreateResultFacebookInfo(); else OnRequestCreateFacebookInfo();
			Native.postFacebook(Facebook.LinkName, Facebook.Description, Facebook.LinkURL);
			break;
		case SNS.GOOGLE_PLUS:
			if (isResult) OnRequestCreateResultGooglePlusMessage(); else OnRequestCreateGooglePlusMessage();
			Native.postGooglePlus(m_GooglePlusMessage);
			break;
		}
	}

	/// <summary>
	/// Asks for a name the first time; then sends the best time and shows the ranked list.
	/// </summary>
	public void Ranking()
	{
		string name = PlayerPrefs.GetString(RANKING_NAME_KEY, string.Empty);
		if (name == string.Empty) {
			App.UI.OpenRankingEntry();
			return;
		}
		RankingData[] list = RankingServer.Send(name, OnRequestEncordRankingSendData());
		string[] rows = new string[list.Length];
		for (int i = 0; i < list.Length; i++) {
			rows[i] = list[i].rank + " " + list[i].name + " " + OnRequestDecordRankingRecieveData(int.Parse(list[i].score));
		}
		OnRequestCreateMyHighScore();
		App.UI.OpenRanking(RankingHighScore, rows);
	}

	protected virtual void OnCompleteGameStartFadeOut() {}
	protected virtual void OnCompleteGameStartFadeIn() {}
	protected virtual void OnCompleteRetryFadeOut() {}
	protected virtual void OnCompleteRetryFadeIn() {}
	protected virtual void OnRequestClosePauseMenu() {}
	protected virtual void OnRequestRetryFadeStart() {}
	protected virtual void OnRequestTitleFadeStart() {}
	protected virtual void OnRequestCreateTwitterMessage() {}
	protected virtual void OnRequestCreateResultTwitterMessage() {}
	protected virtual void OnRequestCreateLineMessage() {}
	protected virtual void OnRequestCreateResultLineMessage() {}
	protected virtual void OnRequestCreateFacebookInfo() {}
	protected virtual void OnRequestCreateResultFacebookInfo() {}
	protected virtual void OnRequestCreateGooglePlusMessage() {}
	protected virtual void OnRequestCreateResultGooglePlusMessage() {}
	protected virtual void OnRequestCreateMyHighScore() {}
	protected virtual int OnRequestEncordRankingSendData() { return 0; }
	protected virtual string OnRequestDecordRankingRecieveData(int data) { return data.ToString(); }
}
