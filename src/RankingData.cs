/*
 * Holds one ranking entry: a numeric rank, plus name, score and record as strings.
 */
using UnityEngine;

#region ネット側
public struct RankingData{
	public int rank;
	public string name;
	public string score;
	public string track_record;
}
#endregion
