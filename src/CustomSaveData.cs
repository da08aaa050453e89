/*
 * Keeps one static SaveField for the game. Load replaces it only when SaveData returns a non-null
 * value and otherwise keeps the defaults. Save writes it back, and both methods return true
 * whatever happens.
 */
using UnityEngine;

public static class CustomSaveData
{
	[System.Serializable]
	public class SaveField
	{
		public bool[] magazineInvite = new bool[MAGZINE_INVITE_MAX];
		public int resultCount=0;
		
		public bool reviewFlag=false;
		
		/// <summary>
		/// The default is CLEAR_TIME_MAX, which the controller divides by 1000 and shows as
		/// 999.999.
		/// </summary>
		public int highScoreClearTime=CLEAR_TIME_MAX;
		
		public SaveField() {
			for(int i=0; i<MAGZINE_INVITE_MAX; ++i){
				magazineInvite[i] = false;
			}
		}
	}

	public const int MAGZINE_INVITE_MAX = 10;
	
	public const int RESULT_COUNT_MAX = 5;
	
	public const int CLEAR_TIME_MAX = 999999;
	
	public static SaveField save_field = new SaveField(); 
	
	public static bool Save()
	{
		SaveData.Save(save_field);
		return true;
	}
	
	public static bool Load()
	{
		SaveField value = SaveData.Load<SaveField>();
		if(value != null){
			save_field = value;
		}
		return true;
	}
}
