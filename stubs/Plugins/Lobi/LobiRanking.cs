// Stand-in for the Lobi ranking API (not the real library): keeps every score sent, per ranking and
// account, in the service's store (LobiService: $KII_DATA/lobi.json), and answers rankings from them (best score per account in the asked period,
// highest first) through the caller's named callback on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Kayac.Lobi.SDK
{
	public static class LobiRankingAPIBridge
	{
		public enum RankingRange
		{
			Today,
			Week,
			LastWeek,
			All
		}

		/// <summary>Where the cursor counts from: the top of the ranking or the player's own row.</summary>
		public enum RankingCursorOrigin
		{
			Head,
			Self
		}

		/// <summary>Keeps the score for this device's account; without an account nothing is kept and the
		/// answer is a failure.</summary>
		public static void SendRanking(string gameObjectName, string callbackMethodName, string rankingId, long score)
		{
			lock (LobiService.Gate) {
				LobiService.Store store = LobiService.Load();
				LobiService.User self = LobiService.Self(store);
				if (self == null) {
					LobiService.AnswerSuccess(gameObjectName, callbackMethodName, false);
					return;
				}
				List<LobiService.Sent> list;
				if (!store.rankings.TryGetValue(rankingId, out list)) store.rankings[rankingId] = list = new List<LobiService.Sent>();
				list.Add(new LobiService.Sent { uid = self.uid, score = score, at = DateTime.Now });
				LobiService.Save(store);
			}
			LobiService.AnswerSuccess(gameObjectName, callbackMethodName, true);
		}

		/// <summary>Answers "orders": limit rows starting cursor-1 rows after the origin (the first row, or the
		/// player's own row), each with uid, name, icon, rank, score and is_self as strings; "self_order"
		/// when the player has a score in the period.</summary>
		public static void GetRanking(string gameObjectName, string callbackMethodName, string rankingId, RankingRange range, RankingCursorOrigin origin, int cursor, int limit)
		{
			DateTime from, to;
			Period(range, DateTime.Now, out from, out to);
			LobiService.Store store;
			LobiService.User self;
			lock (LobiService.Gate) {
				store = LobiService.Load();
				self = LobiService.Self(store);
			}
			List<LobiService.Sent> sent;
			store.rankings.TryGetValue(rankingId, out sent);
			List<LobiService.Sent> best = (sent ?? new List<LobiService.Sent>())
				.Where(s => s.at >= from && s.at < to)
				.GroupBy(s => s.uid)
				.Select(g => g.OrderByDescending(s => s.score).ThenBy(s => s.at).First())
				.OrderByDescending(s => s.score).ThenBy(s => s.at)
				.ToList();

			List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
			int selfIndex = -1, rank = 0;
			for (int i = 0; i < best.Count; i++) {
				// Equal scores share a rank: 100, 90, 90, 80 rank 1, 2, 2, 4.
				if (i == 0 || best[i].score != best[i - 1].score) rank = i + 1;
				LobiService.User user = store.users[best[i].uid];
				bool isSelf = self != null && user.uid == self.uid;
				if (isSelf) selfIndex = i;
				rows.Add(new Dictionary<string, object> {
					{ "uid", user.uid }, { "name", user.name }, { "icon", user.icon },
					{ "rank", rank.ToString() }, { "score", best[i].score.ToString() }, { "is_self", isSelf ? "1" : "0" }
				});
			}

			Dictionary<string, object> result = new Dictionary<string, object>();
			List<object> orders = new List<object>();
			int start = (origin == RankingCursorOrigin.Self ? selfIndex : 0) + Math.Max(cursor, 1) - 1;
			if (origin == RankingCursorOrigin.Head || selfIndex >= 0) {
				for (int i = Math.Max(start, 0); i < rows.Count && i < start + limit; i++) orders.Add(rows[i]);
			}
			result["orders"] = orders;
			if (selfIndex >= 0) result["self_order"] = rows[selfIndex];
			LobiService.Answer(gameObjectName, callbackMethodName, result);
		}

		/// <summary>Today: since local midnight. Week: since this Monday. LastWeek: the Monday-to-Monday week
		/// before. All: everything.</summary>
		static void Period(RankingRange range, DateTime now, out DateTime from, out DateTime to)
		{
			DateTime monday = now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7));
			switch (range) {
			case RankingRange.Today: from = now.Date; to = DateTime.MaxValue; break;
			case RankingRange.Week: from = monday; to = DateTime.MaxValue; break;
			case RankingRange.LastWeek: from = monday.AddDays(-7); to = monday; break;
			default: from = DateTime.MinValue; to = DateTime.MaxValue; break;
			}
		}
	}
}
