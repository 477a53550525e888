using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static BootTests;

/// <summary>
/// The battle (GameController and its modules): a practice played through from the confirmation page to the
/// result page, then the rules it rests on: how a touch is graded, damage, slip damage, a status effect, a charge skill.
/// </summary>
[Collection("Engine")]
public class BattleTests
{
	/// <summary>
	/// Job 11 to its end: a new player's practice on the first free song at Simple. The confirmation builds the
	/// game, the game loads the song's score, the player touches each note as it reaches the line, and the
	/// practice is won with every note Perfect; the result window's CLOSE leads to the result page.
	/// </summary>
	[Fact]
	public void APracticeWithEveryNoteTouchedOnTimeIsWonAndEndsOnTheResultPage()
	{
		BootTests.Install();
		BootTests.Launch();
		BootTests.NewUser();
		Assert.True(Until(() => Pages() != null && Pages().nowPage is PlayMD && mResource.Status.chk(Setting.Flag.Control.Enable), 3000));

		// What the song and level pages leave for the confirmation page.
		string song = Setting.Music.Data.First(m => m.Value.music.price == 0 && m.Key != Setting.InitUserData.TutorialMusicID).Key;
		mResource.Mode.set("MusicID", song);
		mResource.Mode.set("VSLevel", (int)GameData.GameLevel.Simple);
		Pages().nowPage.gameObject.SendMessage("setMode", ModeData.Mode.Play_Practice_Confimation);
		Assert.True(Until(() => Pages() != null && Pages().nowPage is PlayPracticeConfimationMD && !Pages().nowPage.isInterrupt && !mResource.Loading.isShow
			&& mResource.Status.chk(Setting.Flag.Control.Enable) && !mResource.Status.anime(), 3000), "no practice confirmation");
		EngineLoop.Run(10);
		Pages().nowPage.gameObject.SendMessage("setStart");

		Assert.True(Until(() => mResource.Game.isSet() && mResource.Game.state == GameData.GameState.PLAYING, 6000), "the game did not start on " + song);
		Assert.Equal(GameData.GameMode.Practice, mResource.Game.mode);
		var notes = mResource.Game.me.score.mdata;
		Assert.NotEmpty(notes);

		// Each note touched where it is when its time comes, and let go on the next frame, until the song ends
		// and the result is shown (a share offer).
		int next = 0;
		bool down = false;
		Func<WindowController> share = () => UnityEngine.Object.FindObjectsOfType<WindowController>().FirstOrDefault(w => w.window is ShareWindow);
		Assert.True(Until(() => {
			if (down) { UICamera.Release(); down = false; }
			else if (next < notes.Count && mResource.Time.tick >= notes[next].tickTiming) down = UICamera.Press(notes[next++].obj.touchArea);
			return share() != null;
		}, 60 * 120), "no result");

		Assert.Equal(notes.Count, next);
		Assert.Equal(notes.Count, mResource.Game.battle.numPerfect);
		Assert.Equal(0, mResource.Game.battle.numMiss);
		Assert.Equal(GameData.GameResult.WIN, mResource.Game.battle.result);

		// The share offer closed as a player does; then the game hands over to the result page.
		Assert.True(Until(() => {
			GenericButton close = share() == null ? null : share().GetComponentsInChildren<GenericButton>().FirstOrDefault(b => b.GetComponentsInChildren<UILabel>().Any(l => l.text == "CLOSE"));
			if (Time.frameCount % 20 == 0 && close != null) UICamera.Click(close.gameObject);
			return Pages() != null && Pages().nowPage is GameResultMD;
		}, 60 * 60), "no result page");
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
