using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static BootTests;

/// <summary>
/// The battle (GameController and its modules): a practice chosen through the start and played to its result, left
/// untouched, or retired; then the rules it rests on: how a touch is graded, damage, slip damage, a status effect, a charge skill.
/// </summary>
[Collection("Engine")]
public class BattleTests
{
	/// <summary>A new user's way through the start to a practice on the free song 曲1 at Simple: the Play mode list (a tap on
	/// the side entry steps it, a tap on the middle one opens it), the shop link (the free song bought), the song's artist
	/// folder, the song, the level and the start.</summary>
	internal static readonly string[] ToPractice = {
		"wait 60", "tap PracticeMode", "tap PracticeMode", "wait MusicListModule",
		"tap MusicListModule", "tap アーティスト1", "wait 120", "tap 曲1", "tap BUY", "tap NO",
		"wait MusicListModule", "tap BaughtItem", "tap BaughtItem", "wait 600", "tap Triangle", "tap MusicListModule",
		"tap SIMPLE", "wait 600", "tap PlayStart" };

	/// <summary>A new user, with auto play set or not, through the start to a practice of 曲1 at Simple, as it starts.</summary>
	static void Practice(bool autoPlay)
	{
		BootTests.Install();
		BootTests.Launch();
		BootTests.NewUser(); // its tutorial battle left untouched
		UnityEngine.Object.FindObjectOfType<SceneController>().isAutoPlay = autoPlay; // as GAME_AUTOPLAY=1 sets it
		Do(ToPractice);
		Assert.True(Until(() => mResource.Game.isSet() && mResource.Game.state == GameData.GameState.PLAYING, 6000), "the game did not start");
		Assert.Equal(GameData.GameMode.Practice, mResource.Game.mode);
		Assert.Equal("M0000002", mResource.Game.music.ID);
		Assert.Equal(GameData.GameLevel.Simple, mResource.Game.gameLevel);
	}

	/// <summary>
	/// A practice to its end, with auto play (SceneController.isAutoPlay, from GAME_AUTOPLAY): the chain through the start
	/// builds the practice, mAutoController touches the notes, the result window's CLOSE leads to the result page, and the
	/// battle's log is saved in the Kii store. The result's links, tapped as soon as they show: its
	/// ScoreRanking button opens the song's score ranking with the score, the player's own; its thumb opens the song's
	/// page, whose Ranking and ScoreRanking open. The ranking service keeps the score: at the next start, which opens the page
	/// left (the score ranking), the ranking shows it still as the player's own.
	/// </summary>
	[Fact]
	public void AnAutoPlayedPracticeChosenByTapsEndsOnTheResultPageWhoseRankingsKeepItsScore()
	{
		Practice(true);
		Do("wait ShareResult");
		Assert.True(mResource.Game.battle.numPerfect > 0);
		Assert.Equal(0, mResource.Game.battle.numMiss); // the last note of each lane is judged like the others
		Do("tap CLOSE");
		string buckets = Path.Combine(Environment.GetEnvironmentVariable("KII_DATA"), "buckets");
		Assert.True(Until(() => Pages() != null && Pages().nowPage is GameResultMD && Directory.GetFiles(buckets, "*.BattleLogList.json").Length > 0, 3000), "no saved result");
		Assert.Contains(mResource.User.ID, File.ReadAllText(Directory.GetFiles(buckets, "*.BattleLogList.json").Single()));
		string score = (long)mResource.Game.battle.playPoint + " pt";
		Do("tap ScoreRanking");
		MenuPagesTests.Shown<OtherMusicScoreRankingMD>();
		Do("wait " + score, "wait YOU");
		Do("back");
		MenuPagesTests.Shown<GameResultMD>();
		Do("tap 0000_ThumbButton");
		MenuPagesTests.Shown<OtherMusicMD>();
		Do("tap Ranking");
		MenuPagesTests.Shown<OtherMusicRankingMD>();
		Do("back", "tap ScoreRanking", "wait " + score);

		BootTests.Close();
		BootTests.Launch();
		Do("wait TouchToStart", "wait 300", "tap TouchToStart");
		MenuPagesTests.Shown<OtherMusicScoreRankingMD>();
		Do("wait " + score, "wait YOU");
		BootTests.Close();
	}

	/// <summary>A battle left untouched runs to its end, every note missed, and its result page follows.</summary>
	[Fact]
	public void AnUntouchedBattleEndsOnItsResultWithEveryNoteMissed()
	{
		Practice(false);
		Do("wait ScoreRanking");
		Assert.True(mResource.Game.battle.numMiss > 0);
		Assert.Equal(0, mResource.Game.battle.numFantastic + mResource.Game.battle.numPerfect + mResource.Game.battle.numGreat + mResource.Game.battle.numGood);
		Assert.IsType<GameResultMD>(Pages().nowPage);
		BootTests.Close();
	}

	/// <summary>The pause menu's Finish (a practice's retire), confirmed, ends the battle early and returns to the Play page
	/// (a battle played on ends on its result page).</summary>
	[Fact]
	public void RetiringFromThePauseMenuEndsTheBattleEarly()
	{
		Practice(false);
		Do("wait TouchControl", "wait 60", "tap PauseIcon", "tap Finish", "tap YES");
		Assert.True(Until(() => Pages() != null && Pages().nowPage is PlayMD, 3000), "the battle did not end");
		Assert.Null(UnityEngine.Object.FindObjectOfType<GameController>());
		BootTests.Close();
	}

	/// <summary>
	/// A touch is graded by its distance from the note's time within the note's window: on time is Perfect,
	/// then Great, Good, at the window's edge a Miss; further off it grades nothing.
	/// </summary>
	[Fact]
	public void ATouchIsGradedByItsDistanceFromTheNote()
	{
		float window = Setting.Game.JudgeOutTime;
		Func<float, GameData.PlayPoint> grade = ticks => GameData.chkPlay(MusicScoreData.judgeTiming(ticks, window));

		Assert.Equal(GameData.PlayPoint.Perfect, grade(0));
		Assert.Equal(GameData.PlayPoint.Perfect, grade(16));
		Assert.Equal(GameData.PlayPoint.Great, grade(window * 0.3f));
		Assert.Equal(GameData.PlayPoint.Good, grade(window * 0.7f));
		Assert.Equal(GameData.PlayPoint.Miss, grade(window));
		Assert.Equal(GameData.PlayPoint.None, grade(window * 2));
	}

	/// <summary>
	/// A hit does the attack (times ten, times the adjustments) within five percent either way, never more than
	/// the cap; an attack too small to count does one point at most.
	/// </summary>
	[Fact]
	public void DamageIsTheScaledAttackWithinFivePercentAndNeverAboveTheCap()
	{
		mRandom random = new mRandom();
		for (int i = 0; i < 200; i++) {
			float full = GameScoreModule.calcDamage(random, 1000, 1f, 1f, 1f, 1f, Setting.Game.MaxDamage);
			Assert.InRange(full, 95f * Setting.Game.DamageAdjust, 105f * Setting.Game.DamageAdjust);
			float doubled = GameScoreModule.calcDamage(random, 1000, 2f, 1f, 1f, 1f, Setting.Game.MaxDamage);
			Assert.InRange(doubled, 190f * Setting.Game.DamageAdjust, 210f * Setting.Game.DamageAdjust);
			Assert.InRange(GameScoreModule.calcDamage(random, 1000, 1f, 1f, 1f, 1f, 50), 47.5f, 52.5f);
			Assert.InRange(GameScoreModule.calcDamage(random, 0, 1f, 1f, 1f, 1f, Setting.Game.MaxDamage), 0f, 1f);
		}
	}

	/// <summary>
	/// Slip damage is a share of the maximum life spread over the ticks: poison takes it, bad poison takes more,
	/// bless gives life back.
	/// </summary>
	[Fact]
	public void PoisonDrainsAShareOfTheMaximumLifeAndBlessGivesLifeBack()
	{
		float slip = GameScoreModule.calcBaseSlipDamage(1000f, 10);
		Assert.Equal(1000f * Setting.Game.SlipDamageAdjust / 10, slip);

		float poison = GameScoreModule.calcSlipDamage(slip, mParams.StatusEffect.Poison, 1f);
		float badPoison = GameScoreModule.calcSlipDamage(slip, mParams.StatusEffect.BadPoison, 1f);
		float bless = GameScoreModule.calcSlipDamage(slip, mParams.StatusEffect.Bless, 1f);
		Assert.Equal(-slip, poison);
		Assert.True(badPoison < poison);
		Assert.True(bless > 0);
		Assert.Equal(0f, GameScoreModule.calcSlipDamage(slip, mParams.StatusEffect.AtkUp, 1f));
	}

	/// <summary>
	/// A defence against an element on the opponent (50 %, one use) halves the first hit of that element and is
	/// used up by it; other elements pass untouched.
	/// </summary>
	[Fact]
	public void AnElementDefenceHalvesThatElementsHitUntilItsUsesRunOut()
	{
		int n = Enum.GetValues(typeof(mParams.StatusEffect)).Length;
		var me = new CharaData.StatusEffectValue[n];
		var enemy = new CharaData.StatusEffectValue[n];
		var meAbility = new CharaData.StatusEffectValue[n];
		var enemyAbility = new CharaData.StatusEffectValue[n];
		enemy[(int)mParams.StatusEffect.LightDEF] = new CharaData.StatusEffectValue(0, 50, 1);

		Assert.Equal(100f, GameStatusEffectModule.GetStatusEffectDamage(me, enemy, meAbility, enemyAbility, 100f, mParams.Attribution.Dark));
		Assert.Equal(50f, GameStatusEffectModule.GetStatusEffectDamage(me, enemy, meAbility, enemyAbility, 100f, mParams.Attribution.Light));
		Assert.False(enemy[(int)mParams.StatusEffect.LightDEF].isActive);
		Assert.Equal(100f, GameStatusEffectModule.GetStatusEffectDamage(me, enemy, meAbility, enemyAbility, 100f, mParams.Attribution.Light));
	}

	/// <summary>
	/// A charge skill fills with points up to its cost and is ready to fire only once they reach it; firing resets it.
	/// </summary>
	[Fact]
	public void AChargeSkillIsReadyOnlyOnceItsPointsReachItsCost()
	{
		EngineLoop.Reset();
		GameObject host = new GameObject("mResource");
		host.SetActive(false);
		mResource.Instance = host.AddComponent<mResource>();
		mResource.Instance.scene = host.AddComponent<SceneController>();
		Setting.Skill.Add(System.IO.File.ReadAllText(System.IO.Path.Combine(BootTests.Root(), "Resources", "Data", "SkillData.csv")));
		string id = Setting.Skill.Data.First(s => s.Value.skill.cost > 1).Key;
		float cost = Setting.Skill.Data[id].skill.cost;

		var skill = new EquipmentData.SkillData(null, "U", id, 0);
		skill.addPoint(cost - 1);
		Assert.False(skill.isReadySet());
		Assert.False(skill.isStanby());
		skill.addPoint(cost);
		Assert.Equal(cost, skill.point);
		Assert.True(skill.isReadySet());
		Assert.True(skill.isStanby());
		skill.resetPoint();
		Assert.Equal(0f, skill.point);
		Assert.False(skill.isStanby());
		EngineLoop.Reset();
	}
}
