// Stand-in for the game's ranking server: keeps each name's best (lowest) score in memory and
// returns the list ranked, the lowest first, with the score as text.
using System.Collections.Generic;
using System.Linq;

public static class RankingServer
{
	private static Dictionary<string, int> s_Best = new Dictionary<string, int>();

	public static RankingData[] Send(string name, int score)
	{
		int best;
		if (!s_Best.TryGetValue(name, out best) || score < best) {
			s_Best[name] = score;
		}
		return s_Best.OrderBy(entry => entry.Value).Select((entry, i) => new RankingData { rank = i + 1, name = entry.Key, score = entry.Value.ToString() }).ToArray();
	}
}
