using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// Local battle log of colosseum games. Each entry (StatusData) carries the game time
/// (mResource.Time.seek) at which it was written: the start of each character (setInitLog), the
/// start and end of each of its notes (setStartLog, setEndLog), and each note result, combo skill
/// and harmony (setLog, setLogCombo, setLogHarmony). saveData keeps the log in ZDatabase under
/// "PlayLogData"; init of a restarted game reads it back in time order. Between start and stop,
/// Update replays the entries whose time has come, in order: a result (with its point), combo or harmony is put in
/// the note's network slot (fullScore.mdata[n].net[networkNum]) the way a received one is, and the
/// game takes it from there. A watched game (offline automatic play) replays instead the log of the battle it watches,
/// which that battle's save put on its Play View entry (GameData.saveToServer), read from the entry's URI (automaticID).
/// </summary>
public class mLocalNetworkManager
{
	public enum ComboType {
		Enemy,
		Fever
	}

	public enum LogType {
		Init,
		Start,
		End,
		Score,
		Combo,
		Harmony
	}

	/// <summary>
	/// One log entry. n is the note's index in the full score, num the character's own index of it;
	/// fields that do not belong to the entry's type keep their defaults.
	/// </summary>
	public class StatusData
	{
		public float time;
		public LogType type;
		public string id;
		public int n;
		public int num;
		public int teamNum;
		public mParams.Attribution attribution;
		public float score;
		public GameData.FantasticEffect fantastic;
		public int combo;
		public int fcombo;
		public mParams.StatusEffect freeEffect;
		public string supportFlickID;
		public bool paralysis;
		public bool seal;
		public int runner;
		public float crytical = 1f;
		public GameData.HarmonyEffect harmony;
		public ComboType comboType;
		public string skillID;
		public float point;
		public float perfPoint;
		public GameScoreEffect.DamageEffectType damageType;
	}

	public List<StatusData> statusData = new List<StatusData>();
	public int statusSeq;
	private List<StatusData> playData = new List<StatusData>();

	private Dictionary<string, CharaData> charas = new Dictionary<string, CharaData>();
	private bool isStart;

	#region Control
	/// <summary>
	/// Takes the characters of the game (their networkNum places the replayed entries). A restart
	/// reads the saved log back, sorted by time, and replays it; otherwise the log starts empty. A watched game replays the watched log.
	/// </summary>
	public void init(CharaData me, CharaData enemy, CharaData[] mes, CharaData[] enemies, bool isRestart)
	{
		charas.Clear();
		List<CharaData> all = new List<CharaData>() { me, enemy };
		if (mes != null) all.AddRange(mes);
		if (enemies != null) all.AddRange(enemies);
		foreach (CharaData chara in all) {
			if (chara != null) charas[chara.ID] = chara;
		}
		isStart = false;
		statusSeq = 0;
		statusData = isRestart ? loadData() : new List<StatusData>();
		playData = mResource.Game.isAutomatic == GameData.AutomaticMode.Offline ?
			toData(KiiWrapperObject.CreateByUri(new Uri(mResource.Game.automaticID)).GetString("PlayLogData")) : new List<StatusData>(statusData);
	}

	public void start()
	{
		isStart = true;
	}

	public void stop()
	{
		isStart = false;
	}

	/// <summary>
	/// Replays, in order, every entry not yet replayed whose time the game has reached.
	/// </summary>
	public void Update()
	{
		if (!isStart) return;
		while (statusSeq < playData.Count && playData[statusSeq].time <= mResource.Time.seek) {
			replay(playData[statusSeq]);
			statusSeq++;
		}
	}

	private void replay(StatusData data)
	{
		CharaData chara;
		if (data.type < LogType.Score || data.id == null || !charas.TryGetValue(data.id, out chara)) return;
		if (!mResource.Game.fullScore.isSet() || data.n < 0 || data.n >= mResource.Game.fullScore.mdata.Count) return;
		MusicScoreData.NetworkData[] net = mResource.Game.fullScore.mdata[data.n].net;
		if (net == null || chara.networkNum < 0 || chara.networkNum >= net.Length) return;
		MusicScoreData.NetworkData slot = net[chara.networkNum];

		if (data.type == LogType.Score) {
			// A result already in the slot (received or replayed) is kept.
			if (slot.isScoreSet) return;
			slot.score = data.score;
			slot.fantasticEffect = data.fantastic;
			slot.comboNum = data.combo;
			slot.fcomboNum = data.fcombo;
			slot.freeEffect = data.freeEffect;
			slot.SupportFlickID = data.supportFlickID;
			slot.Paralysis = data.paralysis;
			slot.Seal = data.seal;
			slot.runner = data.runner;
			slot.crytical = data.crytical;
			slot.harmonyEffect = data.harmony;
			slot.isScoreSet = true;
			// The note's point, as a received one (mNetworkController.RecvPoint).
			slot.point = data.point;
			slot.perfPoint = data.perfPoint;
			slot.damageType = data.damageType;
			slot.isPointSet = true;
		} else if (data.type == LogType.Combo) {
			if (data.comboType == ComboType.Fever) slot.isFever = true;
			else slot.isCombo = data.combo;
		} else {
			slot.harmonyEffect = data.harmony;
		}
	}
	#endregion

	#region Save
	public void saveData()
	{
		ZDatabase.instance.WriteEnc(mUtil.sha256("PlayLogData"), logText());
	}

	/// <summary>
	/// The log as saveData keeps it, an entry a line.
	/// </summary>
	public string logText()
	{
		return string.Join("\n", statusData.Select(d => toLine(d)).ToArray());
	}

	public void clearData()
	{
		statusData.Clear();
		statusSeq = 0;
		ZDatabase.instance.RemoveField(mUtil.sha256("PlayLogData"));
	}

	/// <summary>
	/// The saved log, sorted by time; entries of the same time keep the order they were written in.
	/// </summary>
	private List<StatusData> loadData()
	{
		return toData(ZDatabase.instance.ReadEncString(mUtil.sha256("PlayLogData")));
	}

	private static List<StatusData> toData(string text)
	{
		if (string.IsNullOrEmpty(text)) return new List<StatusData>();
		return text.Split('\n').Select(line => fromLine(line)).OrderBy(d => d.time).ToList();
	}

	/// <summary>
	/// One entry as a line of tab-separated fields: numbers in invariant culture, flags as 1 or 0,
	/// enums as their numbers.
	/// </summary>
	private static string toLine(StatusData d)
	{
		object[] values = {
			d.time, (int)d.type, d.id, d.n, d.num, d.teamNum, (int)d.attribution, d.score, (int)d.fantastic,
			d.combo, d.fcombo, (int)d.freeEffect, d.supportFlickID, d.paralysis ? 1 : 0, d.seal ? 1 : 0,
			d.runner, d.crytical, (int)d.harmony, (int)d.comboType, d.skillID, d.point, d.perfPoint, (int)d.damageType
		};
		return string.Join("\t", values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)).ToArray());
	}

	private static StatusData fromLine(string line)
	{
		string[] f = line.Split('\t');
		Func<int, int> i = k => int.Parse(f[k], CultureInfo.InvariantCulture);
		Func<int, float> r = k => float.Parse(f[k], CultureInfo.InvariantCulture);
		StatusData d = new StatusData();
		d.time = r(0);
		d.type = (LogType)i(1);
		d.id = f[2];
		d.n = i(3);
		d.num = i(4);
		d.teamNum = i(5);
		d.attribution = (mParams.Attribution)i(6);
		d.score = r(7);
		d.fantastic = (GameData.FantasticEffect)i(8);
		d.combo = i(9);
		d.fcombo = i(10);
		d.freeEffect = (mParams.StatusEffect)i(11);
		d.supportFlickID = f[12].Length > 0 ? f[12] : null;
		d.paralysis = i(13) > 0;
		d.seal = i(14) > 0;
		d.runner = i(15);
		d.crytical = r(16);
		d.harmony = (GameData.HarmonyEffect)i(17);
		d.comboType = (ComboType)i(18);
		d.skillID = f[19].Length > 0 ? f[19] : null;
		d.point = r(20);
		d.perfPoint = r(21);
		d.damageType = (GameScoreEffect.DamageEffectType)i(22);
		return d;
	}
	#endregion

	#region Log
	/// <summary>
	/// A new entry of this type stamped with the game time, added to the log.
	/// </summary>
	private StatusData add(LogType type, string id, int n, int teamNum)
	{
		StatusData data = new StatusData();
		data.time = mResource.Time.seek;
		data.type = type;
		data.id = id;
		data.n = n;
		data.teamNum = teamNum;
		statusData.Add(data);
		return data;
	}

	private static IEnumerator written()
	{
		yield break;
	}

	public void setInitLog(string userId)
	{
		add(LogType.Init, userId, -1, 0);
	}

	public void setStartLog(string userId, int itemFullNum, int n)
	{
		add(LogType.Start, userId, itemFullNum, 0).num = n;
	}

	public void setEndLog(string userId, int itemFullNum, int n)
	{
		add(LogType.End, userId, itemFullNum, 0).num = n;
	}

	/// <summary>
	/// The result of chara's note n (full-score index). The entry is written at the call; the
	/// coroutine given back has nothing left to do.
	/// </summary>
	public IEnumerator setLog(int n, int teamNum, mParams.Attribution attribution, CharaData chara, CharaData leader, GameScoreModule.ScoreData scoreData, EquipmentData.SkillData skillData, int combo, int fcombo, mParams.StatusEffect freeEffect, string supportFlickID, bool paralysis, bool seal, int runner, float crytical, GameData.HarmonyEffect harmony)
	{
		StatusData data = add(LogType.Score, chara.ID, n, teamNum);
		data.attribution = attribution;
		data.score = scoreData.score;
		data.fantastic = scoreData.fantastic;
		data.combo = combo;
		data.fcombo = fcombo;
		data.freeEffect = freeEffect;
		data.supportFlickID = supportFlickID;
		data.paralysis = paralysis;
		data.seal = seal;
		data.runner = runner;
		data.crytical = crytical;
		data.harmony = harmony;
		data.skillID = skillData != null ? skillData.ID : null;
		data.point = scoreData.point;
		data.perfPoint = scoreData.perfPoint;
		data.damageType = scoreData.damageType;
		return written();
	}

	/// <summary>
	/// A combo skill (Enemy: the combo count that fired it) or a fever skill of chara on note n.
	/// </summary>
	public IEnumerator setLogCombo(int n, ComboType comboType, int teamNum, mParams.Attribution attribution, CharaData chara, CharaData leader, List<EquipmentData.SkillData> skills, int combo, bool paralysis, bool seal, GameData.HarmonyEffect harmony)
	{
		StatusData data = add(LogType.Combo, chara.ID, n, teamNum);
		data.comboType = comboType;
		data.attribution = attribution;
		data.combo = combo;
		data.paralysis = paralysis;
		data.seal = seal;
		data.harmony = harmony;
		if (skills != null) data.skillID = string.Join(",", skills.Select(s => s.ID).ToArray());
		return written();
	}

	public IEnumerator setLogHarmony(int n, int teamNum, mParams.Attribution attribution, CharaData chara, CharaData leader, GameData.HarmonyEffect harmony)
	{
		StatusData data = add(LogType.Harmony, chara.ID, n, teamNum);
		data.attribution = attribution;
		data.harmony = harmony;
		return written();
	}
	#endregion
}
