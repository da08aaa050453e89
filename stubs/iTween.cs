// Stand-in for the iTween tweening plug-in: MoveTo, ScaleFrom, PunchScale and ValueTo run
// linearly over their time, frame by frame, and call their onupdate and oncomplete actions.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Easing is always linear here and any easetype argument is ignored, and a punch rises and falls
/// once along a sine arc; the iTween library eases with easeOutExpo by default and shakes a punch
/// with a decaying curve.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
	}

	private string m_Type;
	private Hashtable m_Args;
	private float m_Elapsed;
	private Vector3 m_From;
	private Vector3 m_To;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		bool isLocal = args.ContainsKey("isLocal") && (bool)args["isLocal"];
		Launch(target, "move", args, isLocal ? target.transform.localPosition : target.transform.position, (Vector3)args["position"]);
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Vector3 scale = target.transform.localScale;
		target.transform.localScale = (Vector3)args["scale"];
		Launch(target, "scale", args, (Vector3)args["scale"], scale);
	}

	public static void PunchScale(GameObject target, Hashtable args)
	{
		Vector3 scale = target.transform.localScale;
		Launch(target, "punch", args, scale, scale + new Vector3(0, (float)args["y"], 0));
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, "value", args, new Vector3((float)args["from"], 0, 0), new Vector3((float)args["to"], 0, 0));
	}

	private static void Launch(GameObject target, string type, Hashtable args, Vector3 from, Vector3 to)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_Type = type;
		tween.m_Args = args;
		tween.m_From = from;
		tween.m_To = to;
	}

	private float Arg(string key, float defaultValue)
	{
		return m_Args.ContainsKey(key) ? (float)m_Args[key] : defaultValue;
	}

	void Update()
	{
		m_Elapsed += Time.deltaTime;
		float t = (m_Elapsed - Arg("delay", 0)) / Arg("time", 1.0f);
		if (t < 0) {
			return;
		}
		t = Math.Min(t, 1.0f);
		Vector3 value = m_From + (m_To - m_From) * (m_Type == "punch" ? (float)Math.Sin(t * Math.PI) : t);
		if (m_Type == "move") {
			if (m_Args.ContainsKey("isLocal") && (bool)m_Args["isLocal"]) {
				transform.localPosition = value;
			} else {
				transform.position = value;
			}
		} else if (m_Type != "value") {
			transform.localScale = value;
		}
		if (m_Args.ContainsKey("onupdate")) {
			((Action)m_Args["onupdate"])();
		}
		if (t >= 1.0f) {
			Destroy(this);
			if (m_Args.ContainsKey("oncomplete")) {
				((Action)m_Args["oncomplete"])();
			}
		}
	}
}
