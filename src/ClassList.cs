/*
 * A serializable table of entries, each pairing a class name with a clear time, read through
 * Param.
 */
using UnityEngine;

internal class ClassListImporterUtil
{
	public static readonly string KEY_WORD = "???????????????";
}

public class ClassList : DataClassBase
{
	[System.Serializable]
	public class InnerClass
	{
		[SerializeField]
		string m_ClassName = string.Empty;

		[SerializeField]
		float m_ClearTime;

		public string ClassName{
			get{ return m_ClassName; }
			set{ m_ClassName = value; }
		}
		public float ClearTime{
			get{ return m_ClearTime; }
			set{ m_ClearTime = value; }
		}
	}
	[SerializeField]
	private InnerClass[] m_Param = null;
	public InnerClass[] Param { get { return m_Param; } }
}
