/*
 * Creates the game's objects in their parent-child layout, hands the scripts the objects they
 * need, and only then activates the three roots, so each script's Awake finds its fields set. Make
 * places each object under its parent at a local height and gives it a Renderer. Sprite adds an
 * exSprite and picks its image by name from the atlas that component already holds.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// Unity's part: builds the game's scene as the editor would load it, with the objects that the
/// scripts look up or are handed in the inspector, then wakes it.
/// </summary>
public static class Scene
{
	public static void Build()
	{
		// Active from the start, so its Awake runs at once and App.UI and App.Sound exist before
		// any game script wakes.
		new GameObject("App").AddComponent<App>();

		GameObject game = Make("Game", null, 0);
		GameObject stage = Make("Stage", null, 0);
		GameObject backGroundSet = Make("BackGroundSet", null, 0);
		// Roots wake only once every object and field is in place, as when a scene loads.
		game.SetActive(false);
		stage.SetActive(false);
		backGroundSet.SetActive(false);

		GameObject controller = Make("GameController", game, 0);
		GameObject uiRoot = Make("GameUIRoot", game, 0);
		GameObject panel = Make("Panel Game", uiRoot, 0);
		Make("Timer", panel, 0).AddComponent<exSpriteFont>();
		Sprite(Make("ReadyGo", panel, 0), "ready_go").gameObject.AddComponent<exSpriteAnimation>();
		Make("Score", Make("BestScore", panel, 0), 0).AddComponent<exSpriteFont>();
		Sprite(Make("TimeUp", panel, 0), "time_up");
		GameObject combo = Make("Combo", panel, 0);
		Sprite(Make("ComboCount1", combo, 0), "blue_0");
		Sprite(Make("ComboCount2", combo, 0), "max_1");
		Sprite(Make("ComboText", combo, 0), "combo_01");
		Sprite(Make("NiceSwipe", panel, 0), "nice_swipe");
		Sprite(Make("Good", panel, 0), "good");
		Sprite(Make("Good2", panel, 0), "good2");
		Sprite(Make("Great", panel, 0), "great");
		GameObject message = Make("NutMessage", panel, 0);
		Sprite(Make("StartGUide", message, 0), "start_guide");
		Sprite(Make("Message", Make("BadSwipe1", message, 0), 0), "advice_01");
		Sprite(Make("Message", Make("BadSwipe2", message, 0), 0), "advice_02");
		GameObject menuButton = Make("MenuButton", panel, 0);
		Sprite(menuButton, "menu");

		GameObject stageCamera = Make("StageCamera", stage, 0);
		stageCamera.AddComponent<Camera>();
		Make("Flare", stage, 0).AddComponent<Light>();
		Make("Pointer", stage, 0).AddComponent<TrailRenderer>();
		Make("Pointer2", stage, 0).AddComponent<TrailRenderer>();
		GameObject nutSet = Make("NutSet", stage, 0);
		GameObject nut = Make("Nut", nutSet, 0);
		GameObject face = Make("NutFace", nutSet, 0);
		Sprite(Make("Face1", face, 0), "face01");
		Sprite(Make("Face2", face, 0), "face01");

		// The bolt set, in climb distance: the first bolt ends at 3, the space band runs from
		// 3.6 to 4.0, the slow band from 9.6 to 10.75, and the top is 16.
		GameObject boltSet = Make("BoltSet", stage, 0);
		GameObject bolt0 = Make("Bolt0", boltSet, 0);
		for (int i = 1; i <= 6; i++) {
			// Pieces 0.4 apart: i = 1 gives 0.4 and i = 6 gives 2.4, local to Bolt0 at 0.
			Make("Bolt0_" + i, bolt0, i * 0.4f);
		}
		Make("Bolt0_Last", bolt0, 3.0f);
		GameObject bolt1 = Make("Bolt1", boltSet, 0);
		for (int i = 1; i <= 6; i++) {
			// i = 1 gives 5.4 and i = 6 gives 10.4, local to Bolt1 at 0.
			Make("Bolt1_" + i, bolt1, 4.4f + i);
		}
		Make("Bolt1_Last", bolt1, 7.4f);
		Make("Bolt2", boltSet, 10.5f).transform.localScale = new Vector3(1, 0.5f, 1);
		GameObject bolt3 = Make("Bolt3", boltSet, 0);
		Make("Bolt3_1", bolt3, 12.0f);
		Make("Bolt3_Last", bolt3, 15.0f);

		GameObject backGround = Make("BackGround", backGroundSet, 0);
		string[] scenery = { "fac_01", "fac_02", "fac_03", "mt_01", "mt_02", "mt_03", "cloud_01", "cloud_02", "sky_01", "sky_02", "star" };
		for (int i = 0; i < scenery.Length; i++) {
			// Pieces 2 apart in array order: fac_01 at 0, and star, the eleventh, at 20.
			Make(scenery[i], backGround, i * 2.0f);
		}

		// The inspector's fields.
		GameController gameController = controller.AddComponent<GameController>();
		gameController.GameUIRoot = uiRoot;
		gameController.StageCamera = stageCamera;
		gameController.Nut = nut;
		gameController.BackGround = backGround;
		// MenuButton and GameController share the Nut object. All these scripts are added under
		// inactive roots, so none has woken yet.
		menuButton.AddComponent<MenuButton>().Nut = nut;
		Nut nutScript = nut.AddComponent<Nut>();
		// If m_ClassList is renamed, GetField returns null and SetValue throws a
		// NullReferenceException.
		typeof(Nut).GetField("m_ClassList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(nutScript, Resources.Load("ClassList", typeof(ClassList)));

		// Game goes first, so its scripts wake before those under Stage and BackGroundSet.
		game.SetActive(true);
		stage.SetActive(true);
		backGroundSet.SetActive(true);
	}

	private static GameObject Make(string name, GameObject parent, float y)
	{
		GameObject obj = new GameObject(name);
		if (parent != null) {
			obj.transform.parent = parent.transform;
		}
		// Set after parenting, so y counts from the parent; only for roots is it the world height.
		obj.transform.localPosition = new Vector3(0, y, 0);
		obj.AddComponent<Renderer>();
		return obj;
	}

	private static exSprite Sprite(GameObject obj, string spriteName)
	{
		exSprite sprite = obj.AddComponent<exSprite>();
		// No atlas is assigned here: the index is looked up in whatever atlas the new exSprite
		// already refers to.
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(spriteName), false);
		return sprite;
	}
}
