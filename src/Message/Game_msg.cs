/*
 * Lists message identifiers for game text, from the title through the class entries to the
 * social-sharing and store strings.
 */
using UnityEngine;

namespace Message
{
	public enum Game_msg
	{
		/// <summary>
		/// GAME_TITLE is fixed at 0, so each later member is one more than the one before it.
		/// </summary>
		GAME_TITLE = 0,	
		CLASS_000,
		CLASS_001,
		CLASS_002,
		CLASS_003,
		CLASS_004,
		CLASS_005,
		CLASS_006,
		CLASS_007,
		CLASS_008,
		CLASS_009,
		CLASS_010,
		CLASS_011,
		CLASS_012,
		CLASS_013,
		CLASS_014,
		CLASS_015,
		CLASS_016,
		CLASS_017,
		CLASS_018,
		CLASS_019,
		CLASS_020,
		CLASS_021,
		CLASS_022,
		CLASS_023,
		CLASS_024,
		CLASS_025,
		CLASS_026,
		CLASS_027,
		CLASS_028,
		CLASS_029,
		CLASS_030,
		CLASS_031,
		CLASS_032,
		CLASS_033,
		CLASS_034,
		CLASS_035,
		SNS_HASH_TAG,
		ANDROID_URL,
		APPSTORE_URL,
		COMMON_SNS_MSG,
		RESULT_SNS_00_MSG,
		RESULT_SNS_01_MSG,
		RESULT_SNS_02_MSG,
		/// <summary>
		/// MAX_NUM comes after the last message, so its value, 44, equals the number of messages
		/// before it.
		/// </summary>
		MAX_NUM
	}
}
