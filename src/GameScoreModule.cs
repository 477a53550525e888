using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

/// <summary>
/// ゲームスコア.
/// </summary>
public class GameScoreModule : mObject {
  public struct ScoreData {
    public bool isSet;
    public float score;
    public GameData.FantasticEffect fantastic;
    public int fcombo;
    public mParams.Target me;
    public GameScoreModule.Type type;
    public float perfPoint;
    public float point;
    public GameScoreEffect.DamageEffectType damageType;
    public bool isSkillMove;

    public ScoreData( float score, mParams.Target me ) {
      this.isSet = false;
      this.fcombo = 0;
      this.score = score;
      this.me = me;
      this.perfPoint = 0;
      this.type = GameScoreModule.Type.Atk;
      this.point = 0;
      this.fantastic = GameData.FantasticEffect.None;
      this.damageType = GameScoreEffect.DamageEffectType.Normal;
      this.isSkillMove = false;
    }
    public ScoreData set( float score, mParams.Target me, GameData.FantasticEffect fantastic, int fcombo ) {
      this.score = score;
      this.me = me;
      this.fantastic = fantastic;
      this.fcombo = fcombo;
      this.isSet = true;
      return this;
    }
  }

  public enum LifeType {
    None,
    Me,
    Enemy
  }

  public enum Type {
    Atk,
    Perf,
    Cure,
    Miss,
    Condition,
    ConditionCure
  }

  //----------------------------------------------------------------------
  //メンバ変数定義.
  //----------------------------------------------------------------------
#if true
  public GameController controller;

  public Transform parent;
  public ThreeDObjectModule ThreeD;

  public float maxScore;
  public float slipDamage;

  /// <summary>
  /// 基礎点.
  /// </summary>
  public int basePoint;

  /// <summary>
  /// リアクションに表示するヘルス操作のタイプ.
  /// </summary>
  public LifeType lifeType;

  public CharaData.PlayBackData playData;

  public bool isShowedLast;
#endif

  //----------------------------------------------------------------------
  //手関数定義.
  //----------------------------------------------------------------------
#if true
  public string ModuleName = "GameScoreModule";

  /// <summary>
  /// 初期化
  /// </summary>
  public static GameScoreModule
  Initialize( ThreeDObjectModule threeD, Transform transform, GameController controller ) {
    GameObject obj = new GameObject();
    GameScoreModule module = obj.AddComponent<GameScoreModule>();

    module.controller = controller;
    module.parent = transform;
    module.ThreeD = threeD;
    module.setFrame();

    return module;
  }

  /// <summary>
  /// 初期化.
  /// </summary>
  public virtual void setFrame() {
    this.isShowedLast = false;
    mLayout.setObject( base.gameObject, Setting.GameCommon.Controller.clone.set( this.ModuleName ).set( this.parent ) );
  }

  public virtual void setContents() {
    this.controller.myGUI.setContents();
    if ( mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust ) {
      this.controller.enemyGUI.setContents();
    }
    this.controller.myImage.setContents();
    if ( mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust ) {
      this.controller.enemyImage.setContents();
    }
    if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
      for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
        this.controller.enemyTeam[cnt1].setContents();
      }
    }
  }

  public virtual void setShow() {
    this.controller.myGUI.setShow();
    if ( mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust ) {
      this.controller.enemyGUI.setShow();
    }
    this.controller.myImage.setShow();
    if ( mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust ) {
      this.controller.enemyImage.setShow();
    }
    if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0 ) {
      for ( int cnt1 = 0; cnt1 < mResource.Game.mes.Length; cnt1++ ) {
        this.controller.myTeam[cnt1].setShow();
      }
    }
    if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
      for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
        this.controller.enemyTeam[cnt1].setShow();
      }
    }

    this.lifeType = LifeType.None;
    mResource.Thread.gameTask = changeWinner( -1, -1, mParams.Target.Test );
  }

  public virtual IEnumerator initProcess() {
    // 自身のデータ作成.
    if ( mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust ) {
      mResource.Game.me.combo = 0;
      mResource.Game.me.fcombo = 0;

      this.basePoint = this.calcBaseScore();
      this.basePoint = (int)(this.basePoint * Setting.Game.AdjustFree);

      mResource.Game.me.setMaxLife( this.calcMaxScore( mResource.Game.me, mResource.Game.mes != null ? mResource.Game.mes.Length + 1 : 1 ) );

      mResource.Game.setCharaQuery( mResource.Game.restartQuery );

      if ( !this.controller.isRestart ) {
        mResource.Game.me.setStatusEffect();
      }
      if ( mResource.Game.mode == GameData.GameMode.Tutorial ) {
        // チュートリアルの時は、状態異常を解除する.
        mResource.Game.me.reset( true );
      }

      // スキル/状態異常を表示させるオブジェクトセット.
      this.controller.skill = GameSkillModule.Initialize( this.controller.transform, this.controller );
      this.controller.specialSkill = SpecialSkillModule.Initialize( this.controller.transform, this.controller );
      
      // 表示フレーム設定.
      this.controller.myGUI = MyGUIModule.Initialize( this.controller.transform, this.controller );
      this.controller.myImage = MyImageModule.Initialize( this.controller.transform, this.controller );
      
      this.controller.scoreEffect = GameScoreEffect.Initialize( this.controller.transform, this.controller );
      this.controller.skillEffect = GameSkillEffect.Initialize( this.controller.transform, this.controller );
      
      yield return this.controller.skill.StartCoroutine( this.controller.skill.initProcess() );
      yield return this.controller.specialSkill.StartCoroutine( this.controller.specialSkill.initProcess() );
      
      if ( !this.controller.isRestart && !mResource.Game.continued ) {
        // 体力の決定.
        mResource.Game.me.setLife( (long)( mResource.Game.me.maxLife * Setting.Game.InitLpPoint ) );
      }
    }
    // 通常対戦の時のデータ作成.
    else {
      mResource.Game.me.combo = 0;
      mResource.Game.me.fcombo = 0;
      mResource.Game.me.feverSkillTimer = 0;
      mResource.Game.me.fantasticlTimer = 0;
      mResource.Game.enemy.combo = 0;
      mResource.Game.enemy.fcombo = 0;
      mResource.Game.enemy.feverSkillTimer = 0;
      mResource.Game.enemy.fantasticlTimer = 0;

      if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0 ) {
        for ( int cnt1 = 0; cnt1 < mResource.Game.mes.Length; cnt1++ ) {
          //僕
          mResource.Game.mes[cnt1].combo = 0;
          mResource.Game.mes[cnt1].fcombo = 0;
          mResource.Game.mes[cnt1].feverSkillTimer = 0;
          mResource.Game.mes[cnt1].fantasticlTimer = 0;
        }
      }
      if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
        for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
          //敵
          mResource.Game.enemies[cnt1].combo = 0;
          mResource.Game.enemies[cnt1].fcombo = 0;
          mResource.Game.enemies[cnt1].feverSkillTimer = 0;
          mResource.Game.enemies[cnt1].fantasticlTimer = 0;
        }
      }

      // 自身のデータ作成.
      if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0 ) {
        for ( int cnt1 = 0; cnt1 < mResource.Game.mes.Length; cnt1++ ) {
          mResource.Game.me.addAbilityEffect( mResource.Game.mes[cnt1], mResource.Game.me.abilityEffect );
        }
      }
      // 相手のデータ作成.
      if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
        for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
          mResource.Game.enemy.addAbilityEffect( mResource.Game.enemies[cnt1], mResource.Game.enemy.abilityEffect );
        }
      }


      mResource.Game.me.setStaminaParams( mResource.Game.battle.nowStamina - mResource.Game.battle.stamina );
      mResource.Game.me.setMaxLife( this.calcMaxScore( mResource.Game.me, mResource.Game.mes != null ? mResource.Game.mes.Length + 1 : 1 ) );
      this.maxScore = mResource.Game.me.maxLife; // HP全回復アイテムのため

      mResource.Game.enemy.setMaxLife( this.calcMaxScore( mResource.Game.enemy, mResource.Game.enemies != null ? mResource.Game.enemies.Length + 1 : 1 ) );
      if ( this.maxScore < mResource.Game.enemy.maxLife ) {
        this.maxScore = mResource.Game.enemy.maxLife;
      }

      // 僕
      if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0 ) {
        for ( int cnt1 = 0; cnt1 < mResource.Game.mes.Length; cnt1++ ) {
          mResource.Game.mes[cnt1].setMaxLife( this.calcMaxScore( mResource.Game.mes[cnt1], mResource.Game.mes != null ? mResource.Game.mes.Length + 1 : 1 ) );
          if ( this.maxScore < mResource.Game.mes[cnt1].maxLife ) {
            this.maxScore = mResource.Game.mes[cnt1].maxLife;
          }
        }
      }

      // 敵
      if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
        for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
          mResource.Game.enemies[cnt1].setMaxLife( this.calcMaxScore( mResource.Game.enemies[cnt1], mResource.Game.enemies != null ? mResource.Game.enemies.Length + 1 : 1 ) );
          if ( this.maxScore < mResource.Game.enemies[cnt1].maxLife ) {
            this.maxScore = mResource.Game.enemies[cnt1].maxLife;
          }
        }
      }

      // 僕
      mResource.Game.me.setMaxLife( this.maxScore * mResource.Game.maxCharaCount ); // HP全回復アイテムのため
      // 敵
      mResource.Game.enemy.setMaxLife( this.maxScore * mResource.Game.maxCharaCount );   // 結果表示のため

      // 僕
      if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0 ) {
        for ( int cnt1 = 0; cnt1 < mResource.Game.mes.Length; cnt1++ ) {
          // 僕
          mResource.Game.mes[cnt1].setMaxLife( this.maxScore * mResource.Game.maxCharaCount ); // HP全回復アイテムのため
        }
      }
      // 敵
      if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
        for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
          // 敵
          mResource.Game.enemies[cnt1].setMaxLife( this.maxScore * mResource.Game.maxCharaCount ); // HP全回復アイテムのため
        }
      }

      if ( mResource.Game.network.isNetwork && !mResource.Game.network.isMaster ) {
        Debug.Log( "SyncLife" );
        while ( !mResource.NetworkController.data.chkMasterProcess( NetworkData.Process.LifeSetting ) ) {
          if ( !mResource.Game.network.isNetwork || mResource.Game.network.isMaster ) {
            break;
          }
          yield return null;
        }
        // チームチェックをする.
        // 敵 0:自分 1:自分の対戦相手 2:味方 3:敵 4:自分のパートナー
        if ( mResource.NetworkController.data.getTeam( mResource.Game.me.ID, -1 ) == 1 ) {
          mResource.Game.me.maxLife = mResource.NetworkController.data.getMaxLife( 1, mResource.Game.me.maxLife );
          mResource.Game.enemy.maxLife = mResource.NetworkController.data.getMaxLife( 2, mResource.Game.enemy.maxLife );
        }
        else {
          mResource.Game.me.maxLife = mResource.NetworkController.data.getMaxLife( 2, mResource.Game.me.maxLife );
          mResource.Game.enemy.maxLife = mResource.NetworkController.data.getMaxLife( 1, mResource.Game.enemy.maxLife );
        }
        mResource.NetworkController.data.setProcess( mResource.Game.isAutomatic == 0 ? mResource.Game.me.ID : mResource.User.ID, NetworkData.Process.LifeSetting );
      }
      if ( mResource.Game.network.isNetwork && mResource.Game.network.isMaster ) {
        mResource.NetworkController.data.setMaxLife( mResource.Game.me.maxLife, mResource.Game.enemy.maxLife );
        mResource.NetworkController.data.setProcess( mResource.Game.isAutomatic == 0 ? mResource.Game.me.ID : mResource.User.ID, NetworkData.Process.LifeSetting );
      }

      // 僕
      if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0 ) {
        mResource.Game.me.setSupportFlick( mResource.Game.me, mResource.Game.mes, -1 );

        for ( int cnt1 = 0; cnt1 < mResource.Game.mes.Length; cnt1++ ) {
          // 僕
          mResource.Game.mes[cnt1].setSupportFlick( mResource.Game.me, mResource.Game.mes, cnt1 );
        }
      }
      // 敵
      if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
        mResource.Game.enemy.setSupportFlick( mResource.Game.enemy, mResource.Game.enemies, -1 );

        for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
          // 敵
          mResource.Game.enemies[cnt1].setSupportFlick( mResource.Game.enemy, mResource.Game.enemies, cnt1 );
        }
      }


      if ( mResource.Game.mode == GameData.GameMode.Tutorial || TutorialController.isTutorial() ) {
        mResource.Game.enemy.perfCalc = ( int )( mResource.Game.me.perfCalc * 0.9f );
      }

      this.slipDamage = GameScoreModule.calcBaseSlipDamage( this.maxScore * mResource.Game.maxCharaCount, mResource.Game.me.score.mdata.Count );

      mResource.Game.setCharaQuery( mResource.Game.restartQuery );

      if ( !this.controller.isRestart ) {
        mResource.Game.me.setStatusEffect();
        mResource.Game.enemy.setStatusEffect();
        // 僕
        if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0 ) {
          for ( int cnt1 = 0; cnt1 < mResource.Game.mes.Length; cnt1++ ) {
            mResource.Game.mes[cnt1].setStatusEffect();
          }
        }

        // 敵
        if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
          for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
            mResource.Game.enemies[cnt1].setStatusEffect();
          }
        }
      }

      if ( mResource.Game.mode == GameData.GameMode.Tutorial ) {
        // チュートリアルのみ、相手の名前をCPUにしておく.
        mResource.Game.enemy.name = "CPU";
      }
      if ( mResource.Game.mode == GameData.GameMode.Tutorial ) {
        // チュートリアルの時は、状態異常を解除する.
        mResource.Game.me.reset( true );
        mResource.Game.enemy.reset( true );
      }

      // スキル/状態異常を表示させるオブジェクトセット.
      this.controller.skill = GameSkillModule.Initialize( this.controller.transform, this.controller );
      this.controller.specialSkill = SpecialSkillModule.Initialize( this.controller.transform, this.controller );

      // 表示フレーム設定.
      this.controller.myGUI = MyGUIModule.Initialize( this.controller.transform, this.controller );
      this.controller.enemyGUI = EnemyGUIModule.Initialize( this.controller.transform, this.controller );

      // 僕
      if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0 ) {
        this.controller.myTeam = new MyTeamModule[mResource.Game.mes.Length];
        for ( int cnt1 = 0; cnt1 < mResource.Game.mes.Length; cnt1++ ) {
          // 僕
          this.controller.myTeam[cnt1] = MyTeamModule.Initialize( cnt1, this.controller.transform, this.controller );
        }
      }
      this.controller.myImage = MyImageModule.Initialize( this.controller.transform, this.controller );

      this.controller.enemyImage = EnemyImageModule.Initialize( -1, this.ThreeD.centerEnemy.transform, this.controller );
      // 敵
      if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
        this.controller.enemyTeam = new EnemyImageModule[mResource.Game.enemies.Length];
        for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
          // 敵
          this.controller.enemyTeam[cnt1] = EnemyImageModule.Initialize( cnt1, this.ThreeD.centerEnemy.transform, this.controller );
        }
      }

      this.controller.scoreEffect = GameScoreEffect.Initialize( this.controller.transform, this.controller );

      this.controller.skillEffect = GameSkillEffect.Initialize( this.controller.transform, this.controller );

      yield return this.controller.skill.StartCoroutine( this.controller.skill.initProcess() );
      yield return this.controller.specialSkill.StartCoroutine( this.controller.specialSkill.initProcess() );

      if ( !this.controller.isRestart && !mResource.Game.continued ) {
        // 体力の決定.
        if ( mResource.Game.wapperMode == GameData.WrapperMode.BattleTower && mResource.Tower.isSet() && mResource.Tower.isContinue ) {
          mResource.Game.me.setLife( (long)( mResource.Game.me.maxLife * mResource.Tower.life ) );
          mResource.Game.enemy.setLife( (long)( mResource.Game.enemy.maxLife * Setting.Game.InitLpPoint ) );
        }
        else {
          mResource.Game.me.setLife( (long)( mResource.Game.me.maxLife * Setting.Game.InitLpPoint ) );
          mResource.Game.enemy.setLife( (long)( mResource.Game.enemy.maxLife * Setting.Game.InitLpPoint ) );
        }
      }
      if ( mResource.Game.continued || mResource.Tower.isContinue ) {
        mResource.Game.me.setMaxLife( mResource.Game.me.maxLife * Setting.Game.ContinueLifeAdjust );
        mResource.Game.enemy.setMaxLife( mResource.Game.enemy.maxLife * Setting.Game.ContinueLifeAdjust );
        if ( mResource.Game.wapperMode == GameData.WrapperMode.BattleTower ) {
          mResource.Game.enemy.setContinueParams( mResource.Tower.continueCount );
        }
        else {
          mResource.Game.enemy.setContinueParams( mResource.Game.continueCount );
        }
      }
    }

    if ( mResource.User.tutorialMode == TutorialController.Mode.Skill ) {
      if ( mResource.User.tutorialModeSeq >= 4 ) {
        mResource.Game.enemy.playLevel = 1;
      }
      else {
        mResource.Game.enemy.playLevel = Setting.Game.StrongPlayLevel;
      }
    }

    this.Started = true;

    this.gameObject.SetActive( false );

    yield break;
  }

  public IEnumerator scoreProcess( int n ) {
    yield return null;
    
    if ( this.controller.retiredStop ) {
      yield break;
    }
    if ( !this.Started ) {
      yield break;
    }
    yield return null;

    float scorePoint = 0;

    if ( !mResource.Game.network.isCalc( mResource.Game.me.ID, n ) ) {
      float wtime = mResource.Time.time + Setting.www.NetworkBufferWaitTime;
      while ( !mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].isScoreSet || !mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].isPointSet || !mResource.Game.me.score.mdata[n].data.me.scoreData.isSet ) {
        if ( !this.Started || ( wtime < mResource.Time.time ) ) {
          mResource.Game.network.unset( mResource.Game.me.ID, n, "scoreProcessMe" );
          yield break;
        }
        yield return null;
      }
    }

    if ( mResource.Game.me.score.mdata[n].data.me.scoreData.score <= 0 ) {
      // Missの処理.
      if ( !mResource.Game.network.isCalc( mResource.Game.me.ID, n ) ) {
        mResource.Game.me.score.mdata[n].data.me.scoreData.me = mParams.getTarget( mParams.Target.Me, mResource.Game.me.score.mdata[n].data.me.scoreData.me );
        mResource.Game.me.score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Miss;
        mResource.Game.me.score.mdata[n].data.me.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].point;
        mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Miss;

        if ( mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0 ) {
          // ライフを設定.
          this.controller.score.setLife( mResource.Game.me.score.mdata[n].data.me.scoreData.type, mResource.Game.me.score.mdata[n].data.me.scoreData.point, n, -1, mParams.Target.Me, mParams.Target.NONE, false );
        }
        else {
          this.controller.score.setDamageStats( mResource.Game.me.score.mdata[n].data.me.scoreData.type, mResource.Game.me.score.mdata[n].data.me.scoreData.point, n, -1, mParams.Target.Me, mParams.Target.NONE );
        }
        // ポイントを設定.
        this.controller.score.setScorePoint( n );


        if ( mResource.Game.isAutomatic != 0 ) {
          // メイン画面のエフェクト.
          this.controller.scoreEffect.damageEffectProcess( n, -1, mParams.Target.Me );
        }
      }
      else {
        if ( mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust ) {
          scorePoint = GameScoreModule.calcScore( this.basePoint, 1f, Setting.Game.GameRankAdjustEnemy[mResource.Game.me.gameLevel] * Setting.Game.MusicRankAdjust[mResource.Game.music.music.music.rank] * Setting.Game.MissAdjustFree[mResource.Game.me.gameLevel] );
        }
        else {
          scorePoint = GameScoreModule.calcMiss( mResource.Random, mResource.Game.me.getParam( mParams.Attribution.Perf, true ), 1f, 1f, 1f, Setting.Game.GameRankAdjustEnemy[mResource.Game.me.gameLevel] * Setting.Game.PlayerRankAdjustEnemy[mResource.Game.enemy.rank] * Setting.Game.MusicRankAdjust[mResource.Game.music.music.music.rank] * Setting.Game.MissAdjust[mResource.Game.me.gameLevel], Setting.Game.MaxDamage );
        }
        yield return null;
        mResource.Game.me.score.mdata[n].data.me.scoreData.me = mParams.getTarget( mParams.Target.Me, mResource.Game.me.score.mdata[n].data.me.scoreData.me );
        mResource.Game.me.score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Miss;
        mResource.Game.me.score.mdata[n].data.me.scoreData.point = scorePoint;
        mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Miss;

        yield return null;
        // ライフを設定.
        this.setLife( mResource.Game.me.score.mdata[n].data.me.scoreData.type, mResource.Game.me.score.mdata[n].data.me.scoreData.point, n, -1, mParams.Target.Me, mParams.Target.NONE, false );
        // ポイントを設定.
        this.controller.score.setScorePoint( n );

        // 通信対戦の時、送る.
        if ( mResource.Game.network.isNetwork && mResource.Game.network.isSend( mResource.Game.me.ID, n ) ) {
          mResource.NetworkController.SendPoint( mResource.Game.me.networkNum, mResource.Game.me.score.mdata[n].itemFullNum, -1, mParams.Target.Me, mResource.Game.me.score.mdata[n].data.me.scoreData.point, mResource.Game.me.score.mdata[n].data.me.scoreData.perfPoint, mResource.Game.me.score.mdata[n].data.me.scoreData.damageType );
        }
        // メイン画面のエフェクト.
        this.controller.scoreEffect.damageEffectProcess( n, -1, mParams.Target.Me );
      }
    }
    else {
      if ( mResource.Game.me.score.mdata[n].attribution == mParams.Attribution.Perf ) {
        // 聖火アイコンの処理.
        if ( !mResource.Game.network.isCalc( mResource.Game.me.ID, n ) ) {
          mResource.Game.me.score.mdata[n].data.me.scoreData.me = mParams.getTarget( mParams.Target.Me, mResource.Game.me.score.mdata[n].data.me.scoreData.me );
          mResource.Game.me.score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Cure;
          mResource.Game.me.score.mdata[n].data.me.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].point;
          mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Cure;

          if ( mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0 ) {
            // ライフを設定.
            this.controller.score.setLife( mResource.Game.me.score.mdata[n].data.me.scoreData.type, Mathf.Round( mResource.Game.me.score.mdata[n].data.me.scoreData.point ), n, -1, mParams.Target.Me, mParams.Target.NONE, false );
          }
          else {
            this.controller.score.setDamageStats( mResource.Game.me.score.mdata[n].data.me.scoreData.type, Mathf.Round( mResource.Game.me.score.mdata[n].data.me.scoreData.point ), n, -1, mParams.Target.Me, mParams.Target.NONE );
          }
          // ポイントを設定.
          this.controller.score.setScorePoint( n );

          if ( mResource.Game.isAutomatic != 0 ) {
            // メイン画面のエフェクト.
            this.controller.scoreEffect.damageEffectProcess( n, -1, mParams.Target.Me );
          }
        }
        else {
          if ( mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust ) {
            scorePoint = GameScoreModule.calcScore( this.basePoint, GameScoreModule.timeSkillTime( this.controller.specialSkill.isCombo, this.controller.specialSkill.isFever ), Setting.Game.FreeBasePoint * GameScoreModule.calcComboCure( mResource.Game.me.combo ) );
          }
          else {
            scorePoint = GameScoreModule.calcPerf( mResource.Random, mResource.Game.me.getParam( mParams.Attribution.Perf, true ), 1f, 1f, 1f, Setting.Game.GameRankAdjustMe[mResource.Game.me.gameLevel] * Setting.Game.PlayerRankAdjustMe[mResource.Game.me.rank] * Setting.Game.MusicRankAdjust[mResource.Game.music.music.music.rank] * (mResource.Game.isSession ? Setting.Game.CureAdjustSession[mResource.Game.me.gameLevel] : Setting.Game.CureAdjust[mResource.Game.me.gameLevel]) * GameScoreModule.calcComboCure( mResource.Game.me.combo ) * GameScoreModule.calcCureAdjust( mResource.Game.me.getLifeBar(), mResource.Game.enemy.getLifeBar(), mResource.Game.me.score.mdata[n] ), Setting.Game.MaxDamage );
          }
          yield return null;

          if ( mResource.Game.me.score.mdata[n].data.me.paralysis ) {
            scorePoint = 0;
          }

          mResource.Game.me.score.mdata[n].data.me.scoreData.me = mParams.getTarget( mParams.Target.Me, mResource.Game.me.score.mdata[n].data.me.scoreData.me );
          mResource.Game.me.score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Cure;
          mResource.Game.me.score.mdata[n].data.me.scoreData.point = scorePoint;
          mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Cure;

          yield return null;
          // ライフを設定.
          if ( mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust ) {
            this.setLife( mResource.Game.me.score.mdata[n].data.me.scoreData.type, Mathf.Round( mResource.Game.me.score.mdata[n].data.me.scoreData.point ), n, -1, mParams.Target.Me, mParams.Target.NONE, false );
          }
          else {
            this.setLife( mResource.Game.me.score.mdata[n].data.me.scoreData.type, Mathf.Round( mResource.Game.me.score.mdata[n].data.me.scoreData.point ), n, -1, mParams.Target.Me, mParams.Target.NONE, false );
          }

          // ポイントを設定.
          this.controller.score.setScorePoint( n );
          
          // 通信対戦の時、送る.
          if ( mResource.Game.network.isNetwork && mResource.Game.network.isSend( mResource.Game.me.ID, n ) ) {
            mResource.NetworkController.SendPoint( mResource.Game.me.networkNum, mResource.Game.me.score.mdata[n].itemFullNum, -1, mParams.Target.Me, mResource.Game.me.score.mdata[n].data.me.scoreData.point, mResource.Game.me.score.mdata[n].data.me.scoreData.perfPoint, mResource.Game.me.score.mdata[n].data.me.scoreData.damageType );
          }
          // メイン画面のエフェクト.
          this.controller.scoreEffect.damageEffectProcess( n, -1, mParams.Target.Me );
        }
      }
      else {
        if ( !mResource.Game.network.isCalc( mResource.Game.me.ID, n ) ) {
          mResource.Game.me.score.mdata[n].data.me.scoreData.me = mParams.getTarget( mParams.Target.Me, mResource.Game.me.score.mdata[n].data.me.scoreData.me );
          mResource.Game.me.score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Perf;
          mResource.Game.me.score.mdata[n].data.me.scoreData.point = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].point;
          mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Normal;
          mResource.Game.me.score.mdata[n].data.me.scoreData.perfPoint = mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].perfPoint;

          if ( mResource.Game.network.isMaster && mResource.Game.isAutomatic == 0 ) {
            // ライフを設定.
            this.controller.score.setLife( mResource.Game.me.score.mdata[n].data.me.scoreData.type, mResource.Game.me.score.mdata[n].data.me.scoreData.perfPoint, n, -1, mParams.Target.Me, mParams.Target.NONE, false );
          }
          else {
            this.controller.score.setDamageStats( mResource.Game.me.score.mdata[n].data.me.scoreData.type, mResource.Game.me.score.mdata[n].data.me.scoreData.perfPoint, n, -1, mParams.Target.Me, mParams.Target.NONE );
          }
          if ( mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust ) {
            // スキルポイントを上げさせつつ、スキルを設定/解除しつつ、チャージさせる.
            this.setChargeNonCalc( n, -1, mParams.Target.Me );
          }
          // ポイントを設定.
          this.controller.score.setScorePoint( n );

          if ( mResource.Game.isAutomatic != 0 ) {
            // メイン画面のエフェクト.
            this.controller.scoreEffect.damageEffectProcess( n, -1, mParams.Target.Me );
          }
        }
        else {
          if ( mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust ) {
            scorePoint = GameScoreModule.calcScore( this.basePoint, mResource.Game.me.score.mdata[n].data.me.scoreData.score * GameScoreModule.timeSkillTime( this.controller.specialSkill.isCombo, this.controller.specialSkill.isFever ), GameScoreModule.calcComboCure( mResource.Game.me.combo ) );
          }
          else {
            scorePoint = GameScoreModule.calcPerf( mResource.Random, mResource.Game.me.getParam( mParams.Attribution.Perf, true ), mResource.Game.me.score.mdata[n].data.me.scoreData.score, 1f, 1f, Setting.Game.GameRankAdjustMe[mResource.Game.me.gameLevel] * Setting.Game.PlayerRankAdjustMe[mResource.Game.me.rank] * Setting.Game.MusicRankAdjust[mResource.Game.music.music.music.rank] * mResource.Game.me.score.getScoreParams() * (mResource.Game.isSession ? Setting.Game.PerfAdjustSession[mResource.Game.me.gameLevel] : Setting.Game.PerfAdjust[mResource.Game.me.gameLevel]) * GameScoreModule.calcComboPerf( mResource.Game.me.combo ), Setting.Game.MaxDamage );
          }
          yield return null;

          if ( mResource.Game.me.score.mdata[n].data.me.paralysis ) {
            scorePoint = 0;
          }

          mResource.Game.me.score.mdata[n].data.me.scoreData.me = mParams.getTarget( mParams.Target.Me, mResource.Game.me.score.mdata[n].data.me.scoreData.me );
          mResource.Game.me.score.mdata[n].data.me.scoreData.type = GameScoreModule.Type.Perf;
          mResource.Game.me.score.mdata[n].data.me.scoreData.perfPoint = Mathf.Round( scorePoint * GameScoreModule.calcPerfAdjust( mResource.Game.me.life, mResource.Game.me.maxLife ) );
          mResource.Game.me.score.mdata[n].data.me.scoreData.point = scorePoint;
          mResource.Game.me.score.mdata[n].data.me.scoreData.damageType = GameScoreEffect.DamageEffectType.Normal;

          yield return null;
          // ライフを設定.
          this.setLife( mResource.Game.me.score.mdata[n].data.me.scoreData.type, mResource.Game.me.score.mdata[n].data.me.scoreData.perfPoint, n, -1, mParams.Target.Me, mParams.Target.NONE, false );
          yield return null;

          if ( mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust ) {
            // スキルポイントを上げさせつつ、スキルを設定/解除しつつ、チャージさせる.
            this.setCharge( n, -1, mParams.Target.Me );
          }
          // ポイントを設定.
          this.controller.score.setScorePoint( n );
          
          // 通信対戦の時、送る.
          if ( mResource.Game.network.isNetwork && mResource.Game.network.isSend( mResource.Game.me.ID, n ) ) {
            mResource.NetworkController.SendPoint( mResource.Game.me.networkNum, mResource.Game.me.score.mdata[n].itemFullNum, -1, mParams.Target.Me, mResource.Game.me.score.mdata[n].data.me.scoreData.point, mResource.Game.me.score.mdata[n].data.me.scoreData.perfPoint, mResource.Game.me.score.mdata[n].data.me.scoreData.damageType );
          }
          // メイン画面のエフェクト.
          this.controller.scoreEffect.damageEffectProcess( n, -1, mParams.Target.Me );
        }
      }

    }

    yield return -1;
  }

  //スコア持ち込み
  public IEnumerator setPlayRecord( int n, int k = -1 ) {
    yield return null;
    
    if ( this.controller.retiredStop ) {
      yield break;
    }
    if ( !this.Started ) {
      yield break;
    }

    if ( k >= 0 ) {
      yield break;
    }

    mResource.Game.playData[( int )mResource.Game.me.gameLevel].set( mResource.Game.me.score.mdata[n].data.me.scoreData.score );

    yield return null;
    
    // マルチ
    this.controller.score.ScoreEnd( n, -1, mParams.Target.Me, true );

    yield return -1;
  }

  //スコア終了
  public void ScoreEnd( int n ) {
    // マルチ
    this.ScoreEnd( n, -1, mParams.Target.Me );

    if ( mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust ) {
      // 相手
      this.ScoreEnd( n, -1, mParams.Target.Enemy );
      // 僕
      if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0 ) {
        for ( int cnt1 = 0; cnt1 < mResource.Game.mes.Length; cnt1++ ) {
          this.ScoreEnd( n, cnt1, mParams.Target.Me );
        }
      }
      // 敵
      if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
        for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
          this.ScoreEnd( n, cnt1, mParams.Target.Enemy );
        }
      }
    }
  }

  public IEnumerator ScoreEndLog(int n, mParams.Target target) { return ScoreEndLog(n, -1, target); }
  public IEnumerator ScoreEndLog( int n, int k, mParams.Target me ) {
    yield return null;

    if ( me == mParams.Target.Me ) {
      if ( k < 0 ) {
        if ( !mResource.Game.me.score.mdata[n].data.me.ProcessEndLog ) {
          mResource.Game.me.score.mdata[n].data.me.ProcessEndLog = true;

          // マルチ
          if ( mResource.Game.isAutomatic != 0 ) {
            mResource.LocalNetworkController.setEndLog( mResource.Game.me.ID, mResource.Game.me.score.mdata[n].itemFullNum, n );
          }

          // ログを吐き出す.
          GameAIModule.OutputLog( n, mResource.Game.me.teamNum, mResource.Game.me.life, mResource.Game.me, mResource.Game.me.score.mdata[n].data.me.scoreData, mResource.Game.me.score.mdata[n].data.me.skillData );
          if ( mResource.NetworkController != null && mResource.LocalNetworkController != null && mResource.Game.network.gMaster ) {
            mResource.Thread.load = mResource.LocalNetworkController.setLog( mResource.Game.me.score.mdata[n].itemFullNum, mResource.Game.me.teamNum, mResource.Game.me.score.mdata[n].attribution, mResource.Game.me, mResource.Game.me, mResource.Game.me.score.mdata[n].data.me.scoreData, mResource.Game.me.score.mdata[n].data.me.skillData,
              mResource.Game.me.score.mdata[n].data.me.combo, mResource.Game.me.score.mdata[n].data.me.fcombo,
              mResource.Game.me.score.mdata[n].data.me.freeStatus,
              mResource.Game.me.score.mdata[n].data.me.supportFlickID,
              mResource.Game.me.score.mdata[n].data.me.paralysis, mResource.Game.me.score.mdata[n].data.me.seal,
              mResource.Game.me.score.mdata[n].data.me.skillRunner,
              mResource.Game.me.score.mdata[n].data.me.damageAdjust,
              mResource.Game.me.score.mdata[n].data.me.harmonyEffect
             );
          }
        }
      }
      else {
        if ( !mResource.Game.mes[k].score.mdata[n].data.me.ProcessEndLog ) {
          mResource.Game.mes[k].score.mdata[n].data.me.ProcessEndLog = true;

          // マルチ
          if ( mResource.Game.isAutomatic != 0 ) {
            mResource.LocalNetworkController.setEndLog( mResource.Game.mes[k].ID, mResource.Game.mes[k].score.mdata[n].itemFullNum, n );
          }

          // ログを吐き出す.
          GameAIModule.OutputLog( n, mResource.Game.mes[k].teamNum, mResource.Game.me.life, mResource.Game.mes[k], mResource.Game.mes[k].score.mdata[n].data.me.scoreData, mResource.Game.mes[k].score.mdata[n].data.me.skillData );
          if ( mResource.NetworkController != null && mResource.LocalNetworkController != null && mResource.Game.network.gMaster ) {
            mResource.Thread.load = mResource.LocalNetworkController.setLog( mResource.Game.mes[k].score.mdata[n].itemFullNum, mResource.Game.mes[k].teamNum, mResource.Game.me.score.mdata[n].attribution, mResource.Game.mes[k], mResource.Game.me, mResource.Game.mes[k].score.mdata[n].data.me.scoreData, mResource.Game.mes[k].score.mdata[n].data.me.skillData,
              mResource.Game.mes[k].score.mdata[n].data.me.combo, mResource.Game.mes[k].score.mdata[n].data.me.fcombo,
              mResource.Game.mes[k].score.mdata[n].data.me.freeStatus,
              mResource.Game.mes[k].score.mdata[n].data.me.supportFlickID,
              mResource.Game.mes[k].score.mdata[n].data.me.paralysis, mResource.Game.mes[k].score.mdata[n].data.me.seal,
              mResource.Game.mes[k].score.mdata[n].data.me.skillRunner,
              mResource.Game.mes[k].score.mdata[n].data.me.damageAdjust,
              mResource.Game.mes[k].score.mdata[n].data.me.harmonyEffect
            );
          }
        }
      }
    }
    else {
      if ( k < 0 ) {
        if ( !mResource.Game.enemy.score.mdata[n].data.enemy.ProcessEndLog ) {
          mResource.Game.enemy.score.mdata[n].data.enemy.ProcessEndLog = true;

          // マルチ
          if ( mResource.Game.isAutomatic != 0 ) {
            mResource.LocalNetworkController.setEndLog( mResource.Game.enemy.ID, mResource.Game.enemy.score.mdata[n].itemFullNum, n );
          }

          // ログを吐き出す.
          GameAIModule.OutputLog( n, mResource.Game.enemy.teamNum, mResource.Game.enemy.life, mResource.Game.enemy, mResource.Game.enemy.score.mdata[n].data.enemy.scoreData, mResource.Game.enemy.score.mdata[n].data.enemy.skillData );
          if ( mResource.NetworkController != null && mResource.LocalNetworkController != null && mResource.Game.network.gMaster ) {
            mResource.Thread.load = mResource.LocalNetworkController.setLog( mResource.Game.enemy.score.mdata[n].itemFullNum, mResource.Game.enemy.teamNum, mResource.Game.enemy.score.mdata[n].attribution, mResource.Game.enemy, mResource.Game.enemy, mResource.Game.enemy.score.mdata[n].data.enemy.scoreData, mResource.Game.enemy.score.mdata[n].data.enemy.skillData,
              mResource.Game.enemy.score.mdata[n].data.enemy.combo, mResource.Game.enemy.score.mdata[n].data.enemy.fcombo,
              mResource.Game.enemy.score.mdata[n].data.enemy.freeStatus,
              mResource.Game.enemy.score.mdata[n].data.enemy.supportFlickID,
              mResource.Game.enemy.score.mdata[n].data.enemy.paralysis, mResource.Game.enemy.score.mdata[n].data.enemy.seal,
              mResource.Game.enemy.score.mdata[n].data.enemy.skillRunner,
              mResource.Game.enemy.score.mdata[n].data.enemy.damageAdjust,
              mResource.Game.enemy.score.mdata[n].data.enemy.harmonyEffect
            );
          }
        }
      }
      else {
        if ( !mResource.Game.enemies[k].score.mdata[n].data.enemy.ProcessEndLog ) {
          mResource.Game.enemies[k].score.mdata[n].data.enemy.ProcessEndLog = true;

          // マルチ
          if ( mResource.Game.isAutomatic != 0 ) {
            mResource.LocalNetworkController.setEndLog( mResource.Game.enemies[k].ID, mResource.Game.enemies[k].score.mdata[n].itemFullNum, n );
          }

          // ログを吐き出す.
          GameAIModule.OutputLog( n, mResource.Game.enemies[k].teamNum, mResource.Game.enemy.life, mResource.Game.enemies[k], mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData, mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData );
          if ( mResource.NetworkController != null && mResource.LocalNetworkController != null && mResource.Game.network.gMaster ) {
            mResource.Thread.load = mResource.LocalNetworkController.setLog( mResource.Game.enemies[k].score.mdata[n].itemFullNum, mResource.Game.enemies[k].teamNum, mResource.Game.enemies[k].score.mdata[n].attribution, mResource.Game.enemies[k], mResource.Game.enemy, mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData, mResource.Game.enemies[k].score.mdata[n].data.enemy.skillData,
              mResource.Game.enemies[k].score.mdata[n].data.enemy.combo, mResource.Game.enemies[k].score.mdata[n].data.enemy.fcombo,
              mResource.Game.enemies[k].score.mdata[n].data.enemy.freeStatus,
              mResource.Game.enemies[k].score.mdata[n].data.enemy.supportFlickID,
              mResource.Game.enemies[k].score.mdata[n].data.enemy.paralysis, mResource.Game.enemies[k].score.mdata[n].data.enemy.seal,
              mResource.Game.enemies[k].score.mdata[n].data.enemy.skillRunner,
              mResource.Game.enemies[k].score.mdata[n].data.enemy.damageAdjust,
              mResource.Game.enemies[k].score.mdata[n].data.enemy.harmonyEffect
            );
          }
        }
      }
    }
  }

  public void ScoreEnd( int n, int k, mParams.Target me, bool isSend = true ) {
    if ( me == mParams.Target.Me ) {
      if ( k < 0 ) {
        if ( !mResource.Game.me.score.mdata[n].data.me.ProcessEnd ) {
          mResource.Game.me.score.mdata[n].data.me.ProcessEnd = true;

          mResource.Thread.load = mResource.Game.me.score.mdata[n].func.me.endLog;

          if ( mResource.Game.network.isNetwork && isSend && mResource.Game.network.isMaster && mResource.Game.network.isSend( mResource.Game.me.ID, n ) ) {
            mResource.NetworkController.SendStatusEffect( mResource.Game.me.networkNum, n, k, mParams.Target.Me );
          }
        }
      }
      else {
        if ( !mResource.Game.mes[k].score.mdata[n].data.me.ProcessEnd ) {
          mResource.Game.mes[k].score.mdata[n].data.me.ProcessEnd = true;
          mResource.Thread.load = mResource.Game.mes[k].score.mdata[n].func.me.endLog;

          if ( mResource.Game.network.isCalc( mResource.Game.mes[k].ID, n ) && isSend && mResource.Game.network.isMaster && mResource.Game.network.isSend( mResource.Game.mes[k].ID, n ) ) {
            mResource.NetworkController.SendStatusEffect( mResource.Game.mes[k].networkNum, n, k, mParams.Target.Me );
          }
        }
      }
    }
    else {
      if ( k < 0 ) {
        if ( !mResource.Game.enemy.score.mdata[n].data.enemy.ProcessEnd ) {
          mResource.Game.enemy.score.mdata[n].data.enemy.ProcessEnd = true;
          mResource.Thread.load = mResource.Game.enemy.score.mdata[n].func.enemy.endLog;

          if ( mResource.Game.network.isCalc( mResource.Game.enemy.ID, n ) && isSend && mResource.Game.network.isMaster && mResource.Game.network.isSend( mResource.Game.enemy.ID, n ) ) {
            mResource.NetworkController.SendStatusEffect( mResource.Game.enemy.networkNum, n, k, mParams.Target.Enemy );
          }
        }
      }
      else {
        if ( !mResource.Game.enemies[k].score.mdata[n].data.enemy.ProcessEnd ) {
          mResource.Game.enemies[k].score.mdata[n].data.enemy.ProcessEnd = true;
          mResource.Thread.load = mResource.Game.enemies[k].score.mdata[n].func.enemy.endLog;

          if ( mResource.Game.network.isCalc( mResource.Game.enemies[k].ID, n ) && isSend && mResource.Game.network.isMaster && mResource.Game.network.isSend( mResource.Game.enemies[k].ID, n ) ) {
            mResource.NetworkController.SendStatusEffect( mResource.Game.enemies[k].networkNum, n, k, mParams.Target.Enemy );
          }
        }
      }
    }

    if ( mResource.Game.me.score.isLast() && !this.isShowedLast && isSend && mResource.Game.mode != GameData.GameMode.Tutorial ) {
      this.isShowedLast = true;
      //最終
      if ( mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust ) {
        mResource.Thread.gameTask = this.controller.scoreEffect.hidden();
        if (mResource.Game.me.getLifeBar() > mResource.Game.enemy.getLifeBar()) {
          mResource.Thread.gameTask = this.controller.specialWindow.endMe;
          if ( this.controller.specialWindowEnemy != null ) {
            mResource.Thread.gameTask = this.controller.specialWindowEnemy.endMe;
          }
        }
        else if (mResource.Game.me.getLifeBar() < mResource.Game.enemy.getLifeBar()) {
          mResource.Thread.gameTask = this.controller.specialWindow.endEnemy;
          if ( this.controller.specialWindowEnemy != null ) {
            mResource.Thread.gameTask = this.controller.specialWindowEnemy.endEnemy;
          }
        }
      }
      else {
        mResource.Thread.gameTask = this.controller.scoreEffect.hidden();
        if (mResource.Game.me.getLifeBar() >= Setting.Game.FreePlayClear) {
          mResource.Thread.gameTask = this.controller.specialWindow.endMe;
          if ( this.controller.specialWindowEnemy != null ) {
            mResource.Thread.gameTask = this.controller.specialWindowEnemy.endMe;
          }
        }
        else {
          mResource.Thread.gameTask = this.controller.specialWindow.endEnemy;
          if ( this.controller.specialWindowEnemy != null ) {
            mResource.Thread.gameTask = this.controller.specialWindowEnemy.endEnemy;
          }
        }
      }
    }
  }

  public void setCharge( int n, int k, mParams.Target me ) {
    if ( me == mParams.Target.Enemy ) {
      if ( k < 0 ) {
        // 敵==============================================================
        mResource.Game.enemy.chargeSkill( mResource.Game.enemy.score.mdata[n].attribution, mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.point * Setting.Game.ChargeAdjust * Setting.Game.AttributionChargeAdjust[mResource.Game.enemy.equipmentAttList[( int )mResource.Game.enemy.score.mdata[n].attribution].Count], mResource.Game.enemy.score.mdata[n].data.enemy.scoreData.fantastic == GameData.FantasticEffect.FullCharge );
      }
      else {
        mResource.Game.enemies[k].chargeSkill( mResource.Game.enemies[k].score.mdata[n].attribution, mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.point * Setting.Game.ChargeAdjust * Setting.Game.AttributionChargeAdjust[mResource.Game.enemies[k].equipmentAttList[( int )mResource.Game.enemies[k].score.mdata[n].attribution].Count], mResource.Game.enemies[k].score.mdata[n].data.enemy.scoreData.fantastic == GameData.FantasticEffect.FullCharge );
      }
    }
    else if ( me == mParams.Target.Me ) {
      if ( k < 0 ) {
        // 僕==============================================================
        mResource.Game.me.chargeSkill( mResource.Game.me.score.mdata[n].attribution, mResource.Game.me.score.mdata[n].data.me.scoreData.point * Setting.Game.ChargeAdjust * Setting.Game.AttributionChargeAdjust[mResource.Game.me.equipmentAttList[( int )mResource.Game.me.score.mdata[n].attribution].Count], mResource.Game.me.score.mdata[n].data.me.scoreData.fantastic == GameData.FantasticEffect.FullCharge );
      }
      else {
        mResource.Game.mes[k].chargeSkill( mResource.Game.mes[k].score.mdata[n].attribution, mResource.Game.mes[k].score.mdata[n].data.me.scoreData.point * Setting.Game.ChargeAdjust * Setting.Game.AttributionChargeAdjust[mResource.Game.mes[k].equipmentAttList[( int )mResource.Game.mes[k].score.mdata[n].attribution].Count], mResource.Game.mes[k].score.mdata[n].data.me.scoreData.fantastic == GameData.FantasticEffect.FullCharge );
      }
    }
  }

  public void setChargeNonCalc( int n, int k, mParams.Target me ) {
    if ( me == mParams.Target.Enemy ) {
      if ( k < 0 ) {
        // 敵==============================================================
        mResource.Game.enemy.setChargeSkill( mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].net[mResource.Game.enemy.networkNum].charge );
      }
      else {
        mResource.Game.enemies[k].setChargeSkill( mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].net[mResource.Game.enemies[k].networkNum].charge );
      }
    }
    else if ( me == mParams.Target.Me ) {
      if ( k < 0 ) {
        // 僕==============================================================
        mResource.Game.me.setChargeSkill( mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].net[mResource.Game.me.networkNum].charge );
      }
      else {
        mResource.Game.mes[k].setChargeSkill( mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].net[mResource.Game.mes[k].networkNum].charge );
      }
    }
  }



  public bool unsetCondition( mParams.StatusEffect cond, mParams.StatusEffectType type, mParams.Target me ) {
    bool ret = false;

    if ( me == mParams.Target.Enemy ) {
      // 敵==============================================================
      if ( cond == mParams.StatusEffect.BuffRemove ) {
        // 全部OFF========================
        foreach ( mParams.StatusEffect cn in mParams.StatusEffectArea[mParams.StatusEffect.Buff] ) {
          if ( mParams.StatusEffectArea[mParams.StatusEffect.ParamBuff].Contains( cn ) ) {
            if ( mResource.Game.enemy.statusEffect[( int )cn] != null && mResource.Game.enemy.statusEffect[( int )cn].isActive && mResource.Game.enemy.statusEffect[( int )cn].count > 0 ) {
              ret = true;
              mResource.Game.enemy.statusEffect[( int )cn].unset();
            }
          }
          else {
            if ( mResource.Game.enemy.statusEffect[( int )cn] != null && mResource.Game.enemy.statusEffect[( int )cn].isActive ) {
              ret = true;
              this.controller.statusEffect.UnsetStatusEffectObject( cn, mParams.Target.Enemy );
              mResource.Game.enemy.statusEffect[( int )cn].unset();
            }
          }
        }
      }
      if ( cond == mParams.StatusEffect.DebuffRemove ) {
        // 全部OFF========================
        foreach ( mParams.StatusEffect cn in mParams.StatusEffectArea[mParams.StatusEffect.DeBuff] ) {
          if ( mParams.StatusEffectArea[mParams.StatusEffect.ParamBuff].Contains( cn ) ) {
            if ( mResource.Game.enemy.statusEffect[( int )cn] != null && mResource.Game.enemy.statusEffect[( int )cn].isActive && mResource.Game.enemy.statusEffect[( int )cn].count < 0 ) {
              ret = true;
              mResource.Game.enemy.statusEffect[( int )cn].unset();
            }
          }
          else {
            if ( mResource.Game.enemy.statusEffect[( int )cn] != null && mResource.Game.enemy.statusEffect[( int )cn].isActive ) {
              ret = true;
              this.controller.statusEffect.UnsetStatusEffectObject( cn, mParams.Target.Enemy );
              mResource.Game.enemy.statusEffect[( int )cn].unset();
            }
          }
        }
      }
      if ( cond == mParams.StatusEffect.ParamBuffRemove ) {
        // 能力のみOFF========================
        foreach ( mParams.StatusEffect cn in mParams.StatusEffectArea[mParams.StatusEffect.Buff] ) {
          if ( mParams.StatusEffectArea[mParams.StatusEffect.ParamBuff].Contains( cn ) ) {
            if ( mResource.Game.enemy.statusEffect[( int )cn] != null && mResource.Game.enemy.statusEffect[( int )cn].isActive && mResource.Game.enemy.statusEffect[( int )cn].count > 0 ) {
              ret = true;
              mResource.Game.enemy.statusEffect[( int )cn].unset();
            }
          }
        }
      }
      if ( cond == mParams.StatusEffect.ParamDebuffRemove ) {
        // 能力のみOFF========================
        foreach ( mParams.StatusEffect cn in mParams.StatusEffectArea[mParams.StatusEffect.DeBuff] ) {
          if ( mParams.StatusEffectArea[mParams.StatusEffect.ParamBuff].Contains( cn ) ) {
            if ( mResource.Game.enemy.statusEffect[( int )cn] != null && mResource.Game.enemy.statusEffect[( int )cn].isActive && mResource.Game.enemy.statusEffect[( int )cn].count < 0 ) {
              ret = true;
              mResource.Game.enemy.statusEffect[( int )cn].unset();
            }
          }
        }
      }

      if ( cond == mParams.StatusEffect.StatusBuffRemove ) {
        // 状態のみOFF========================
        foreach ( mParams.StatusEffect cn in mParams.StatusEffectArea[mParams.StatusEffect.Buff] ) {
          if ( mParams.StatusEffectArea[mParams.StatusEffect.StatusBuff].Contains( cn ) ) {
            if ( mResource.Game.enemy.statusEffect[( int )cn] != null && mResource.Game.enemy.statusEffect[( int )cn].isActive ) {
              ret = true;
              this.controller.statusEffect.UnsetStatusEffectObject( cn, mParams.Target.Enemy );
              mResource.Game.enemy.statusEffect[( int )cn].unset();
            }
          }
        }
      }
      if ( cond == mParams.StatusEffect.StatusDebuffRemove ) {
        // 状態のみOFF========================
        foreach ( mParams.StatusEffect cn in mParams.StatusEffectArea[mParams.StatusEffect.DeBuff] ) {
          if ( mParams.StatusEffectArea[mParams.StatusEffect.StatusDeBuff].Contains( cn ) ) {
            if ( mResource.Game.enemy.statusEffect[( int )cn] != null && mResource.Game.enemy.statusEffect[( int )cn].isActive ) {
              ret = true;
              this.controller.statusEffect.UnsetStatusEffectObject( cn, mParams.Target.Enemy );
              mResource.Game.enemy.statusEffect[( int )cn].unset();
            }
          }
        }
      }
    }
    else {
      // 僕==============================================================
      if ( cond == mParams.StatusEffect.BuffRemove ) {
        // 全部OFF========================
        foreach ( mParams.StatusEffect cn in mParams.StatusEffectArea[mParams.StatusEffect.Buff] ) {
          if ( mParams.StatusEffectArea[mParams.StatusEffect.ParamBuff].Contains( cn ) ) {
            if ( mResource.Game.me.statusEffect[( int )cn] != null && mResource.Game.me.statusEffect[( int )cn].isActive && mResource.Game.me.statusEffect[( int )cn].count > 0 ) {
              ret = true;
              mResource.Game.me.statusEffect[( int )cn].unset();
            }
          }
          else {
            if ( mResource.Game.me.statusEffect[( int )cn] != null && mResource.Game.me.statusEffect[( int )cn].isActive ) {
              ret = true;
              this.controller.statusEffect.UnsetStatusEffectObject( cn, mParams.Target.Me );
              mResource.Game.me.statusEffect[( int )cn].unset();
            }
          }
        }
      }
      if ( cond == mParams.StatusEffect.DebuffRemove ) {
        // 全部OFF========================
        foreach ( mParams.StatusEffect cn in mParams.StatusEffectArea[mParams.StatusEffect.DeBuff] ) {
          if ( mParams.StatusEffectArea[mParams.StatusEffect.ParamBuff].Contains( cn ) ) {
            if ( mResource.Game.me.statusEffect[( int )cn] != null && mResource.Game.me.statusEffect[( int )cn].isActive && mResource.Game.me.statusEffect[( int )cn].count < 0 ) {
              ret = true;
              mResource.Game.me.statusEffect[( int )cn].unset();
            }
          }
          else {
            if ( mResource.Game.me.statusEffect[( int )cn] != null && mResource.Game.me.statusEffect[( int )cn].isActive ) {
              ret = true;
              this.controller.statusEffect.UnsetStatusEffectObject( cn, mParams.Target.Me );
              mResource.Game.me.statusEffect[( int )cn].unset();
            }
          }
        }
      }
      if ( cond == mParams.StatusEffect.ParamBuffRemove ) {
        // 能力のみOFF========================
        foreach ( mParams.StatusEffect cn in mParams.StatusEffectArea[mParams.StatusEffect.Buff] ) {
          if ( mParams.StatusEffectArea[mParams.StatusEffect.ParamBuff].Contains( cn ) ) {
            if ( mResource.Game.me.statusEffect[( int )cn] != null && mResource.Game.me.statusEffect[( int )cn].isActive && mResource.Game.me.statusEffect[( int )cn].count > 0 ) {
              ret = true;
              mResource.Game.me.statusEffect[( int )cn].unset();
            }
          }
        }
      }
      if ( cond == mParams.StatusEffect.ParamDebuffRemove ) {
        // 能力のみOFF========================
        foreach ( mParams.StatusEffect cn in mParams.StatusEffectArea[mParams.StatusEffect.DeBuff] ) {
          if ( mParams.StatusEffectArea[mParams.StatusEffect.ParamBuff].Contains( cn ) ) {
            if ( mResource.Game.me.statusEffect[( int )cn] != null && mResource.Game.me.statusEffect[( int )cn].isActive && mResource.Game.me.statusEffect[( int )cn].count < 0 ) {
              ret = true;
              mResource.Game.me.statusEffect[( int )cn].unset();
            }
          }
        }
      }


      if ( cond == mParams.StatusEffect.StatusBuffRemove ) {
        // 状態のみOFF========================
        foreach ( mParams.StatusEffect cn in mParams.StatusEffectArea[mParams.StatusEffect.Buff] ) {
          if ( mParams.StatusEffectArea[mParams.StatusEffect.StatusBuff].Contains( cn ) ) {
            if ( mResource.Game.me.statusEffect[( int )cn] != null && mResource.Game.me.statusEffect[( int )cn].isActive ) {
              ret = true;
              this.controller.statusEffect.UnsetStatusEffectObject( cn, mParams.Target.Me );
              mResource.Game.me.statusEffect[( int )cn].unset();
            }
          }
        }
      }
      if ( cond == mParams.StatusEffect.StatusDebuffRemove ) {
        // 状態のみOFF========================
        foreach ( mParams.StatusEffect cn in mParams.StatusEffectArea[mParams.StatusEffect.DeBuff] ) {
          if ( mParams.StatusEffectArea[mParams.StatusEffect.StatusDeBuff].Contains( cn ) ) {
            if ( mResource.Game.me.statusEffect[( int )cn] != null && mResource.Game.me.statusEffect[( int )cn].isActive ) {
              ret = true;
              this.controller.statusEffect.UnsetStatusEffectObject( cn, mParams.Target.Me );
              mResource.Game.me.statusEffect[( int )cn].unset();
            }
          }
        }
      }
    }

    return ret;
  }

  public bool setCondition( mParams.StatusEffect cond, int time, int value, int cap, mParams.StatusEffectType type, int k, mParams.Target me, bool adding = false ) {
    // 補正処理
    cond = mParams.normalizeEffect( cond );

    if ( me == mParams.Target.Enemy ) {
      // 敵==============================================================
      mResource.Game.enemy.statusEffect = mParams.updateEffect( cond, mResource.Game.enemy.statusEffect );

      if ( mResource.Game.enemy.statusEffect[( int )cond] != null && mResource.Game.enemy.statusEffect[( int )cond].isActive && mResource.Time.tick < mResource.Game.enemy.statusEffect[( int )cond].time ) {
        if ( type == mParams.StatusEffectType.Buff ) {
          if ( mParams.NonDuplicateStatusEffect.Contains( cond ) ) {
            // 同じ効果は受けない（重複しない.
            mResource.Game.enemy.statusEffect[( int )cond].set( mResource.Time.tick + time, mResource.Game.enemy.statusEffect[( int )cond].value, ( int )0 );
            return false;
          }
          else if ( mParams.CountStatusEffect.Contains( cond ) ) {
            // 時間のみ更新する（カウントを更新しない.
            mResource.Game.enemy.statusEffect[( int )cond].set( mResource.Time.tick + time, mResource.Game.enemy.statusEffect[( int )cond].value, cap );
            return false;
          }
          else {
            if ( mResource.Game.enemy.statusEffect[( int )cond].count == -1 ) {
              mResource.Game.enemy.statusEffect[( int )cond].set( mResource.Time.tick + time, value, ( int )( type == mParams.StatusEffectType.Buff ? 1 : -1 ) );
              return false;
            }
            else {
              if ( cap > System.Math.Abs( mResource.Game.enemy.statusEffect[( int )cond].count ) ) {
                mResource.Game.enemy.statusEffect[( int )cond].set( mResource.Time.tick + time, mParams.upAbilityPercent( mResource.Game.enemy.statusEffect[( int )cond].value, mResource.Game.enemy.statusEffect[( int )cond].value, value ), ( int )( type == mParams.StatusEffectType.Buff ? mResource.Game.enemy.statusEffect[( int )cond].count + 1 : mResource.Game.enemy.statusEffect[( int )cond].count - 1 ) );
                return false;
              }
              else {
                mResource.Game.enemy.statusEffect[( int )cond].set( mResource.Time.tick + time, mResource.Game.enemy.statusEffect[( int )cond].value, mResource.Game.enemy.statusEffect[( int )cond].count );
                return true;
              }
            }
          }
        }
        else {
          if ( mParams.NonDuplicateStatusEffect.Contains( cond ) ) {
            mResource.Game.enemy.statusEffect[( int )cond].set( mResource.Time.tick + time, mResource.Game.enemy.statusEffect[( int )cond].value, ( int )0 );
            return false;
          }
          else if ( mParams.CountStatusEffect.Contains( cond ) ) {
            // 時間のみ更新する（カウントを更新しない.
            mResource.Game.enemy.statusEffect[( int )cond].set( mResource.Time.tick + time, mResource.Game.enemy.statusEffect[( int )cond].value, cap );
            return false;
          }
          else {
            if ( mResource.Game.enemy.statusEffect[( int )cond].count == 1 ) {
              mResource.Game.enemy.statusEffect[( int )cond].set( mResource.Time.tick + time, value, ( int )( type == mParams.StatusEffectType.Buff ? 1 : -1 ) );
              return false;
            }
            else {
              if ( cap > System.Math.Abs( mResource.Game.enemy.statusEffect[( int )cond].count ) ) {
                mResource.Game.enemy.statusEffect[( int )cond].set( mResource.Time.tick + time, mParams.upAbilityPercent( mResource.Game.enemy.statusEffect[( int )cond].value, mResource.Game.enemy.statusEffect[( int )cond].value, value ), ( int )( type == mParams.StatusEffectType.Buff ? mResource.Game.enemy.statusEffect[( int )cond].count + 1 : mResource.Game.enemy.statusEffect[( int )cond].count - 1 ) );
                return false;
              }
              else {
                mResource.Game.enemy.statusEffect[( int )cond].set( mResource.Time.tick + time, mResource.Game.enemy.statusEffect[( int )cond].value, mResource.Game.enemy.statusEffect[( int )cond].count );
                return true;
              }
            }
          }
        }
      }
      else {
        if ( mParams.NonDuplicateStatusEffect.Contains( cond ) ) {
          mResource.Game.enemy.statusEffect[( int )cond].set( mResource.Time.tick + time, mParams.upAbilityPercent( 100, 100, value ), ( int )0 );
          return false;
        }
        else if ( mParams.CountStatusEffect.Contains( cond ) ) {
          // 時間のみ更新する（カウントを更新しない.
          mResource.Game.enemy.statusEffect[( int )cond].set( mResource.Time.tick + time, mParams.upAbilityPercent( 100, 100, value ), cap );
          return false;
        }
        else {
          mResource.Game.enemy.statusEffect[( int )cond].set( mResource.Time.tick + time, mParams.upAbilityPercent( 100, 100, value ), cap == 0 ? 0 : ( int )( type == mParams.StatusEffectType.Buff ? 1 : -1 ) );
          return false;
        }
      }
    }
    else if ( me == mParams.Target.Me ) {
      // 僕==============================================================
      mResource.Game.me.statusEffect = mParams.updateEffect( cond, mResource.Game.me.statusEffect );

      if ( mResource.Game.me.statusEffect[( int )cond] != null && mResource.Game.me.statusEffect[( int )cond].isActive && mResource.Time.tick < mResource.Game.me.statusEffect[( int )cond].time ) {
        if ( type == mParams.StatusEffectType.Buff ) {
          if ( mParams.NonDuplicateStatusEffect.Contains( cond ) ) {
            // 同じ効果は受けない（重複しない.
            mResource.Game.me.statusEffect[( int )cond].set( mResource.Time.tick + time, mResource.Game.me.statusEffect[( int )cond].value, ( int )0 );
            return false;
          }
          else if ( mParams.CountStatusEffect.Contains( cond ) ) {
            // 時間のみ更新する（カウントを更新しない.
            mResource.Game.me.statusEffect[( int )cond].set( mResource.Time.tick + time, mResource.Game.me.statusEffect[( int )cond].value, cap );
            return false;
          }
          else {
            if ( mResource.Game.me.statusEffect[( int )cond].count == -1 ) {
              mResource.Game.me.statusEffect[( int )cond].set( mResource.Time.tick + time, value, ( int )( type == mParams.StatusEffectType.Buff ? 1 : -1 ) );
              return false;
            }
            else {
              if ( cap > System.Math.Abs( mResource.Game.me.statusEffect[( int )cond].count ) ) {
                mResource.Game.me.statusEffect[( int )cond].set( mResource.Time.tick + time, mParams.upAbilityPercent( mResource.Game.me.statusEffect[( int )cond].value, mResource.Game.me.statusEffect[( int )cond].value, value ), ( int )( type == mParams.StatusEffectType.Buff ? mResource.Game.me.statusEffect[( int )cond].count + 1 : mResource.Game.me.statusEffect[( int )cond].count - 1 ) );
                return false;
              }
              else {
                mResource.Game.me.statusEffect[( int )cond].set( mResource.Time.tick + time, mResource.Game.me.statusEffect[( int )cond].value, mResource.Game.me.statusEffect[( int )cond].count );
                return true;
              }
            }
          }
        }
        else {
          if ( mParams.NonDuplicateStatusEffect.Contains( cond ) ) {
            mResource.Game.me.statusEffect[( int )cond].set( mResource.Time.tick + time, mResource.Game.me.statusEffect[( int )cond].value, ( int )0 );
            return false;
          }
          else if ( mParams.CountStatusEffect.Contains( cond ) ) {
            // 時間のみ更新する（カウントを更新しない.
            mResource.Game.me.statusEffect[( int )cond].set( mResource.Time.tick + time, mResource.Game.me.statusEffect[( int )cond].value, cap );
            return false;
          }
          else {
            if ( mResource.Game.me.statusEffect[( int )cond].count == 1 ) {
              mResource.Game.me.statusEffect[( int )cond].set( mResource.Time.tick + time, value, ( int )( type == mParams.StatusEffectType.Buff ? 1 : -1 ) );
              return false;
            }
            else {
              if ( cap > System.Math.Abs( mResource.Game.me.statusEffect[( int )cond].count ) ) {
                mResource.Game.me.statusEffect[( int )cond].set( mResource.Time.tick + time, mParams.upAbilityPercent( mResource.Game.me.statusEffect[( int )cond].value, mResource.Game.me.statusEffect[( int )cond].value, value ), ( int )( type == mParams.StatusEffectType.Buff ? mResource.Game.me.statusEffect[( int )cond].count + 1 : mResource.Game.me.statusEffect[( int )cond].count - 1 ) );
                return false;
              }
              else {
                mResource.Game.me.statusEffect[( int )cond].set( mResource.Time.tick + time, mResource.Game.me.statusEffect[( int )cond].value, mResource.Game.me.statusEffect[( int )cond].count );
                return true;
              }
            }
          }
        }
      }
      else {
        if ( mParams.NonDuplicateStatusEffect.Contains( cond ) ) {
          mResource.Game.me.statusEffect[( int )cond].set( mResource.Time.tick + time, mParams.upAbilityPercent( 100, 100, value ), ( int )0 );
          return false;
        }
        else if ( mParams.CountStatusEffect.Contains( cond ) ) {
          // 時間のみ更新する（カウントを更新しない.
          mResource.Game.me.statusEffect[( int )cond].set( mResource.Time.tick + time, mParams.upAbilityPercent( 100, 100, value ), cap );
          return false;
        }
        else {
          mResource.Game.me.statusEffect[( int )cond].set( mResource.Time.tick + time, mParams.upAbilityPercent( 100, 100, value ), cap == 0 ? 0 : ( int )( type == mParams.StatusEffectType.Buff ? 1 : -1 ) );
          return false;
        }
      }
    }
    return false;
  }

  public void setLife( Type type, float point, int n, int k, mParams.Target me, mParams.Target prevTarget = mParams.Target.NONE, bool adding = false ) {
    if ( me == mParams.Target.Enemy ) {
      if ( type == Type.Cure ) {
        mResource.Game.enemy.damageLife( -point );
      }
      else if ( type == Type.Perf ) {
        mResource.Game.enemy.damageLife( -point );
      }
      else if ( type == Type.Miss ) {
        mResource.Game.enemy.damageLife( point );
      }
      else if ( type == Type.Atk ) {
        this.setDamageStats( type, point, n, k, me, prevTarget );
        mResource.Game.enemy.damageLife( point );
      }
    }
    else if ( me == mParams.Target.Me ) {
      if ( type == Type.Cure ) {
        mResource.Game.me.damageLife( -point );
      }
      else if ( type == Type.Perf ) {
        mResource.Game.me.damageLife( -point );
      }
      else if ( type == Type.Miss ) {
        mResource.Game.me.damageLife( point );
      }
      else if ( type == Type.Atk ) {
        this.setDamageStats( type, point, n, k, me, prevTarget );
        mResource.Game.me.damageLife( point );
      }
    }
  }

  public void setDamageStats( Type type, float point, int n, int k, mParams.Target me, mParams.Target prevTarget = mParams.Target.NONE ) {
    if ( mResource.Game.network.isNetwork && !mResource.Game.network.isMaster ) {
      return;
    }
    if ( me == mParams.Target.Enemy ) {
      if ( type == Type.Atk ) {
        if ( prevTarget != mParams.Target.NONE && me != prevTarget ) {
          if ( point > 0 ) {
            mResource.Game.battle.numDamageToMe += point;
          }
        }
        else {
          if ( point > 0 ) {
            mResource.Game.battle.numDamage += point;
          }
        }
      }
    }
    else if ( me == mParams.Target.Me ) {
      if ( type == Type.Atk ) {
        if ( prevTarget != mParams.Target.NONE && me != prevTarget ) {
          if ( point > 0 ) {
            mResource.Game.battle.numDamage += point;
          }
        }
        else {
          if ( point > 0 ) {
            mResource.Game.battle.numDamageToMe += point;
          }
        }
      }
    }
  }

  public void setScorePoint( int n ) {
    mResource.Game.battle.score = mResource.Game.me.life;
    if ( mResource.Game.battle.numMaxCombo < mResource.Game.me.combo ) {
      mResource.Game.battle.numMaxCombo = mResource.Game.me.combo;
    }
    if ( mResource.Game.me.score.mdata[n].data.me.scoreData.type != GameScoreModule.Type.Miss ) {
      if ( mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust ) {
        mResource.Game.battle.playPoint += mResource.Game.me.score.mdata[n].data.me.scoreData.point;
      }
    }

    if ( GameData.chkPlay( mResource.Game.me.score.mdata[n].data.me.scoreData.score ) == GameData.PlayPoint.Fantastic ) {
      mResource.Game.battle.numFantastic++;
    }
    else if ( GameData.chkPlay( mResource.Game.me.score.mdata[n].data.me.scoreData.score ) == GameData.PlayPoint.Perfect ) {
      mResource.Game.battle.numPerfect++;
    }
    else if ( GameData.chkPlay( mResource.Game.me.score.mdata[n].data.me.scoreData.score ) == GameData.PlayPoint.Great ) {
      mResource.Game.battle.numGreat++;
    }
    else if ( GameData.chkPlay( mResource.Game.me.score.mdata[n].data.me.scoreData.score ) == GameData.PlayPoint.Good ) {
      mResource.Game.battle.numGood++;
    }
    else if ( GameData.chkPlay( mResource.Game.me.score.mdata[n].data.me.scoreData.score ) == GameData.PlayPoint.Miss ) {
      mResource.Game.battle.numMiss++;
    }

    if ( mResource.Game.mode == GameData.GameMode.VS ) {
      mResource.Game.battle.exp = mResource.Game.battle.playPoint / this.maxScore * Setting.Game.AdjustMaxLp;
      mResource.Game.battle.money = mResource.Game.battle.playPoint / this.maxScore * Setting.Game.AdjustMaxLp;
    }
  }

  public void setScorePointEffect( int n ) {

  }

  public IEnumerator changeWinner(int n, mParams.Target target) { return changeWinner(n, -1, target); }
  public IEnumerator changeWinner( int n, int k, mParams.Target me ) {
    yield return null;
    
    if ( this.controller.retiredStop ) {
      yield break;
    }

    if ( mResource.Instance.WaitFrameRate > mUtil.getFPS() ) {
      yield return null;
    }

    if ( this.controller.threeD.blackBackChange.chk() ) {
      if ( me == mParams.Target.Test ) {
        yield break;
      }

      if ( n >= 0 ) {
        // マルチ
        this.controller.score.ScoreEnd( n, k, me );
      }
      else if ( n >= 0 && k < 0 && me == mParams.Target.Enemy ) {
        mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.endScore;
      }
      yield break;
    }
    
    if ( mResource.Game.mode != GameData.GameMode.Practice && mResource.Game.mode != GameData.GameMode.PracticeTutorial && mResource.Game.mode != GameData.GameMode.Adjust ) {
      if ( mResource.Game.me.getLifeBar() > mResource.Game.enemy.getLifeBar() && this.lifeType != LifeType.Me ) {
        this.lifeType = LifeType.Me;
        if ( mResource.Instance.Background.background != null ) {
          this.controller.threeD.blackBackChange.Play( Setting.Game.ThreeD.ChangeAnimationTime, this.controller.threeD.blackBackChange.clone.set( mResource.Instance.Background.background, mResource.Instance.Background.background.color, Setting.Game.ThreeD.BackMe, mTransform.EASETYPE.NONE ) );
        }
      }
      else if ( mResource.Game.me.getLifeBar() < mResource.Game.enemy.getLifeBar() && this.lifeType != LifeType.Enemy ) {
        this.lifeType = LifeType.Enemy;
        if ( mResource.Instance.Background.background != null ) {
          this.controller.threeD.blackBackChange.Play( Setting.Game.ThreeD.ChangeAnimationTime, this.controller.threeD.blackBackChange.clone.set( mResource.Instance.Background.background, mResource.Instance.Background.background.color, Setting.Game.ThreeD.BackEnemy, mTransform.EASETYPE.NONE ) );
        }
      }
      else if ( mResource.Game.me.getLifeBar() == mResource.Game.enemy.getLifeBar() && this.lifeType != LifeType.None ) {
        this.lifeType = LifeType.None;
        if ( mResource.Instance.Background.background != null ) {
          this.controller.threeD.blackBackChange.Play( Setting.Game.ThreeD.ChangeAnimationTime, this.controller.threeD.blackBackChange.clone.set( mResource.Instance.Background.background, mResource.Instance.Background.background.color, Setting.Background.BG.color, mTransform.EASETYPE.NONE ) );
        }
      }
    }
    else {
      if ( mResource.Game.me.getLifeBar() >= Setting.Game.FreePlayClear && this.lifeType != LifeType.Me ) {
        this.lifeType = LifeType.Me;
        if ( mResource.Instance.Background.background != null ) {
          this.controller.threeD.blackBackChange.Play( Setting.Game.ThreeD.ChangeAnimationTime, this.controller.threeD.blackBackChange.clone.set( mResource.Instance.Background.background, mResource.Instance.Background.background.color, Setting.Game.ThreeD.BackMe, mTransform.EASETYPE.NONE ) );
        }
      }
      else if ( mResource.Game.me.getLifeBar() < Setting.Game.FreePlayClear && this.lifeType != LifeType.Enemy ) {
        this.lifeType = LifeType.Enemy;
        if ( mResource.Instance.Background.background != null ) {
          this.controller.threeD.blackBackChange.Play( Setting.Game.ThreeD.ChangeAnimationTime, this.controller.threeD.blackBackChange.clone.set( mResource.Instance.Background.background, mResource.Instance.Background.background.color, Setting.Game.ThreeD.BackEnemy, mTransform.EASETYPE.NONE ) );
        }
      }
    }

    while ( this.controller.threeD.blackBackChange.chk() ) {
      this.controller.threeD.blackBackChange.c();
      yield return null;
    }

    if ( me == mParams.Target.Test ) {
      yield break;
    }
    
    if ( n >= 0 ) {
      // マルチ
      this.controller.score.ScoreEnd( n, k, me );
    }
    else if ( n >= 0 && k < 0 && me == mParams.Target.Enemy ) {
      mResource.Thread.gameTask = mResource.Game.enemy.score.mdata[n].func.enemy.endScore;
    }
    
    yield return -1;
  }
#endif
  //スコア計算
#if true
  public float calcMaxScore( CharaData me, int length ) {
    if ( mResource.Game.mode == GameData.GameMode.Practice || mResource.Game.mode == GameData.GameMode.PracticeTutorial || mResource.Game.mode == GameData.GameMode.Adjust ) {
      return GameScoreModule.calcScore( this.basePoint, 1f, GameScoreModule.calcComboCure( mResource.Game.me.combo ) ) * me.score.mdata.Count * Setting.Game.AdjustMaxLpFree;
    }
    return GameScoreModule.calcPerf( mResource.Random, me.getParam( mParams.Attribution.Perf, true ), 1f, 1f, 1f, Setting.Game.GameRankAdjustMe[me.gameLevel] * Setting.Game.PlayerRankAdjustMe[me.rank] * Setting.Game.MusicRankAdjust[mResource.Game.music.music.music.rank] * me.score.getScoreParams() * Setting.Game.PerfAdjust[me.gameLevel], Setting.Game.MaxDamage ) * me.score.mdata.Count * ( length > 1 ? Setting.Game.AdjustMaxLpSession : Setting.Game.AdjustMaxLp );
  }
  //フリープレイ用基本スコア
  public int calcBaseScore() {
    return ( int )( Setting.Game.FreePlayMaxScore * mResource.Game.fullScore.getScoreParamsFull() );
  }
  //ダメージ計算
  public static float calcDamage( mRandom random, int Attack, float ScoreAdjust,float StatusAdjust, float SkillAdjust, float GameAdjust, int max ) {
    int rnd = random.range( 0, 10000 );
    float point = Attack * 10f * ScoreAdjust * StatusAdjust * SkillAdjust * GameAdjust * Setting.Game.DamageAdjust / 100f;

    if ( point <= 1 ) {
      if ( rnd < 2500 ) {
        return 1f;
      }

      return 0;
    }
    
    point = mUtil.range( point, 0, max );
    //元の点数の最大5％増減の誤差
    point = point - point / 20f + point / 10f * ( rnd / 10000.0f );


    if ( point < 1 ) {
      return 0;
    }

    return point;
  }
  //回復計算
  public static float calcPerf( mRandom random, int Perf, float ScoreAdjust, float StatusAdjust, float SkillAdjust, float GameAdjust, int max ) {
    int rnd = random.range( 0, 10000 );
    float point = Perf * ScoreAdjust * StatusAdjust * SkillAdjust * GameAdjust;

    if ( point <= 1 ) {
      if ( rnd < 2500 ) {
        return 1f;
      }
      
      return 0;
    }

    point = mUtil.range( point, 0, max );
    //元の点数の最大5％増減の誤差
    point = point - point / 20f + point / 10f * ( rnd / 10000.0f );
    if ( point < 1 ) {
      return 0;
    }
    return point;
  }
  public static float calcMiss( mRandom random, int Perf, float ScoreAdjust, float StatusAdjust, float SkillAdjust, float GameAdjust, int max ) {
    int rnd = random.range( 0, 10000 );
    float point = Perf * ScoreAdjust * StatusAdjust * SkillAdjust * GameAdjust;

    if ( point <= 1 ) {
      if ( rnd < 2500 ) {
        return 1f;
      }

      return 0;
    }

    point = mUtil.range( point, 0, max );
    //元の点数の最大5％増減の誤差
    point = point - point / 20f + point / 10f * ( rnd / 10000.0f );

    if ( point < 1 ) {
      return 0;
    }
    return point;
  }
  public static float calcScore( int basePoint, float ScoreAdjust, float GameAdjust ) {
    float point = basePoint * ScoreAdjust * GameAdjust;
    return point;
  }
  public static float calcComboPerf( int combo ) {
    return 1f + Setting.Game.ComboPerfAdjust * mUtil.range( combo, 0, 500 );
  }
  public static float calcComboDamage( int combo ) {
    return 1f + Setting.Game.ComboDamageAdjust * mUtil.range( combo, 0, 500 );
  }
  public static float calcComboCure( int combo ) {
    return 1f + Setting.Game.ComboCureAdjust * mUtil.range( combo, 0, 500 );
  }

  public static float calcPerfAdjust( float life, float maxLife ) {
    return Setting.Game.MinPerformanceAdjust + ( Setting.Game.MaxPerformanceAdjust - Setting.Game.MinPerformanceAdjust ) * ( 1 - life / maxLife );
  }

  public static float calcLPPercent( float life, float elife, float maxLife ) {
    return mUtil.range( 1 + ( elife - life ) / maxLife * Setting.Game.LoseFantasticAdjust, 0.1f, 5f );
  }

  public static float calcBaseSlipDamage( float maxLife, int count ) {
    return maxLife * Setting.Game.SlipDamageAdjust / count;
  }

  public static float calcSlipDamage( float Base, mParams.StatusEffect type, float power ) {
    if ( type == mParams.StatusEffect.Poison ) {
      return -Base * power;
    }
    else if ( type == mParams.StatusEffect.BadPoison ) {
      return -Base * power * Setting.Game.SPSlipDamageAdjust;
    }
    else if ( type == mParams.StatusEffect.Bless ) {
      return Base * power * Setting.Game.SlipCureAdjust;
    }
    return 0;
  }

  public static float calcCureAdjust( float myLife, float enemyLife, MusicScoreData data ) {
    //低HPになると、回復が強化される補正を入れる。
    return mUtil.range( mUtil.range( ( enemyLife - myLife ), 0, 1 ) * Setting.Game.LoseCureAdjust + 1, 1f, 1.5f );
  }

  public static float timeSkillTime( bool isCombo, bool isFever ) {
    float ret = 1;
    if ( isFever ) {
      ret *= Setting.Game.FeverTimeAdjust;
    }
    if ( isCombo ) {
      ret *= Setting.Game.ComboTimeAdjust;
    }
    return ret;
  }

  public static bool calcSuccess( mRandom random, int success ) {
    int rnd = random.range( 0, 10000 );
    if ( rnd < success * 100 ) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Combo数のチェック.
  /// </summary>
  public static int ComboCheck( int n, int k, float score, mParams.Target me ) {
    if ( me == mParams.Target.Me ) {
      if ( k < 0 ) {
        if ( mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].data.me.comboSet ) {
          return 0;
        }
        mResource.Game.me.score.mdata[n].data.me.comboSet = true;

        // Perf
        if ( score > 0 ) {
          return 1;
        }
        else {
          // 全員失敗判定
          // 僕
          bool ret = false;
          if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0 ) {
            for ( int cnt1 = 0; cnt1 < mResource.Game.mes.Length; cnt1++ ) {
              if ( !mResource.Game.mes[cnt1].score.mdata[mResource.Game.mes[cnt1].score.full2num[mResource.Game.me.score.mdata[n].itemFullNum]].data.me.comboSet ) {
                return 0; //比較データ見終わるまで待つ
              }
              else if ( mResource.Game.mes[cnt1].score.mdata[mResource.Game.mes[cnt1].score.full2num[mResource.Game.me.score.mdata[n].itemFullNum]].data.me.scoreData.score > 0 ) { // 僕
                ret = true;
              }
            }

            if ( ret ) {
              return 1; //失敗ならコンボリセット
            }
            else {
              return -1; // 全滅したのでノーコンボ
            }
          }

          if ( ret ) {
            return 1; //失敗ならコンボリセット
          }
          else {
            return -1; // 全滅したのでノーコンボ
          }
        }
      }
      else {
        if ( mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].data.me.comboSet ) {
          return 0;
        }
        mResource.Game.mes[k].score.mdata[n].data.me.comboSet = true;

        // Perf
        if ( score > 0 ) {
          return 1;
        }
        else {
          // 全員失敗判定
          bool ret = false;
          if ( !mResource.Game.me.score.mdata[mResource.Game.me.score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].data.me.comboSet ) {
            return 0; //比較データ見終わるまで待つ
          }
          else if ( mResource.Game.me.score.mdata[mResource.Game.me.score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].data.me.scoreData.score > 0 ) { // 僕
            ret = true;
          }
          
          // 僕
          if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0 ) {
            for ( int cnt1 = 0; cnt1 < mResource.Game.mes.Length; cnt1++ ) {
              if ( k == cnt1 ) {
                continue;
              }
              if ( !mResource.Game.mes[cnt1].score.mdata[mResource.Game.mes[cnt1].score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].data.me.comboSet ) {
                return 0; //比較データ見終わるまで待つ
              }
              else if ( mResource.Game.mes[cnt1].score.mdata[mResource.Game.mes[cnt1].score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].data.me.scoreData.score > 0 ) { // 僕
                ret = true;
              }
            }
            
            if ( ret ) {
              return 1; //失敗ならコンボリセット
            }
            else {
              return -1; // 全滅したのでノーコンボ
            }
          }
          
          if ( ret ) {
            return 1; //失敗ならコンボリセット
          }
          else {
            return -1; // 全滅したのでノーコンボ
          }
        }
      }
    }
    else {
      if ( k < 0 ) {
        // 敵
        if ( mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].data.enemy.comboSet ) {
          return 0;
        }
        mResource.Game.enemy.score.mdata[n].data.enemy.comboSet = true;

        // Perf
        if ( score > 0 ) {
          return 1;
        }
        else {
          // 全員失敗判定
          // 敵
          bool ret = false;
          if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
            for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
              if ( !mResource.Game.enemies[cnt1].score.mdata[mResource.Game.enemies[cnt1].score.full2num[mResource.Game.enemy.score.mdata[n].itemFullNum]].data.enemy.comboSet ) {
                return 0; //比較データ見終わるまで待つ
              }
              else if ( mResource.Game.enemies[cnt1].score.mdata[mResource.Game.enemies[cnt1].score.full2num[mResource.Game.enemy.score.mdata[n].itemFullNum]].data.enemy.scoreData.score > 0 ) { // 敵
                ret = true;
              }
            }

            if ( ret ) {
              return 1; //失敗ならコンボリセット
            }
            else {
              return -1; // 全滅したのでノーコンボ
            }
          }

          if ( ret ) {
            return 1; //失敗ならコンボリセット
          }
          else {
            return -1; // 全滅したのでノーコンボ
          }
        }
      }
      else {
        if ( mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].data.enemy.comboSet ) {
          return 0;
        }
        mResource.Game.enemies[k].score.mdata[n].data.enemy.comboSet = true;
        
        // Perf
        if ( score > 0 ) {
          return 1;
        }
        else {
          // 全員失敗判定
          bool ret = false;
          if ( !mResource.Game.enemy.score.mdata[mResource.Game.enemy.score.full2num[mResource.Game.enemies[k].score.mdata[n].itemFullNum]].data.enemy.comboSet ) {
            return 0; //比較データ見終わるまで待つ
          }
          else if ( mResource.Game.enemy.score.mdata[mResource.Game.enemy.score.full2num[mResource.Game.enemies[k].score.mdata[n].itemFullNum]].data.enemy.scoreData.score > 0 ) { // 敵
            ret = true;
          }
          
          // 敵
          if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
            for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
              if ( k == cnt1 ) {
                continue;
              }
              if ( !mResource.Game.enemies[cnt1].score.mdata[mResource.Game.enemies[cnt1].score.full2num[mResource.Game.enemies[k].score.mdata[n].itemFullNum]].data.enemy.comboSet ) {
                return 0; //比較データ見終わるまで待つ
              }
              else if ( mResource.Game.enemies[cnt1].score.mdata[mResource.Game.enemies[cnt1].score.full2num[mResource.Game.enemies[k].score.mdata[n].itemFullNum]].data.enemy.scoreData.score > 0 ) { // 敵
                ret = true;
              }
            }
            
            if ( ret ) {
              return 1; //失敗ならコンボリセット
            }
            else {
              return -1; // 全滅したのでノーコンボ
            }
          }
          
          if ( ret ) {
            return 1; //失敗ならコンボリセット
          }
          else {
            return -1; // 全滅したのでノーコンボ
          }
        }
      }
    }
  }

  public static int FantasticComboCheck( int n, int k, float score, mParams.Target me ) {
    if ( me == mParams.Target.Me ) {
      if ( k < 0 ) {
        if ( mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].data.me.fcomboSet ) {
          return 0;
        }
        mResource.Game.me.score.mdata[n].data.me.fcomboSet = true;
        
        // Fantastic
        if ( score > 1 ) {
          return 1;
        }
        else {

          // 全員失敗判定
          // 僕
          bool ret = false;
          if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0 ) {
            for ( int cnt1 = 0; cnt1 < mResource.Game.mes.Length; cnt1++ ) {
              if ( !mResource.Game.mes[cnt1].score.mdata[mResource.Game.mes[cnt1].score.full2num[mResource.Game.me.score.mdata[n].itemFullNum]].data.me.fcomboSet ) {
                return 0; //比較データ見終わるまで待つ
              }
              else if ( mResource.Game.mes[cnt1].score.mdata[mResource.Game.mes[cnt1].score.full2num[mResource.Game.me.score.mdata[n].itemFullNum]].data.me.scoreData.score > 1 ) { // 僕
                ret = true;
              }
            }
            if ( ret ) {
              return 1;
            }
            else {
              return -1;
            }
          }
          
          return -1;
        }

      }
      else {
        if ( mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].data.me.fcomboSet ) {
          return 0;
        }
        mResource.Game.mes[k].score.mdata[n].data.me.fcomboSet = true;

        // Fantastic
        if ( score > 1 ) {
          return 1;
        }
        else {

          // 全員失敗判定
          // 僕
          bool ret = false;
          if ( !mResource.Game.me.score.mdata[mResource.Game.me.score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].data.me.fcomboSet ) {
            return 0; //比較データ見終わるまで待つ
          }
          else if ( mResource.Game.me.score.mdata[mResource.Game.me.score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].data.me.scoreData.score > 1 ) { // 僕
            ret = true;
          }
          // 僕
          if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0 ) {
            for ( int cnt1 = 0; cnt1 < mResource.Game.mes.Length; cnt1++ ) {
              if ( k == cnt1 ) {
                continue;
              }
              if ( !mResource.Game.mes[cnt1].score.mdata[mResource.Game.mes[cnt1].score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].data.me.fcomboSet ) {
                return 0; //比較データ見終わるまで待つ
              }
              else if ( mResource.Game.mes[cnt1].score.mdata[mResource.Game.mes[cnt1].score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].data.me.scoreData.score > 1 ) { // 僕
                ret = true;
              }
            }
            if ( ret ) {
              return 1;
            }
            else {
              return -1;
            }
          }
          
          return -1;
        }
      }
    }
    else {
      if ( k < 0 ) { // 敵
        if ( mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].data.enemy.fcomboSet ) {
          return 0;
        }
        mResource.Game.enemy.score.mdata[n].data.enemy.fcomboSet = true;
        
        // Fantastic
        if ( score > 1 ) {
          return 1;
        }
        else {

          // 全員失敗判定
          // 敵
          bool ret = false;
          if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
            for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
              if ( !mResource.Game.enemies[cnt1].score.mdata[mResource.Game.enemies[cnt1].score.full2num[mResource.Game.enemy.score.mdata[n].itemFullNum]].data.enemy.fcomboSet ) {
                return 0; //比較データ見終わるまで待つ
              }
              else if ( mResource.Game.enemies[cnt1].score.mdata[mResource.Game.enemies[cnt1].score.full2num[mResource.Game.enemy.score.mdata[n].itemFullNum]].data.enemy.scoreData.score > 1 ) { // 敵
                ret = true;
              }
            }
            if ( ret ) {
              return 1;
            }
            else {
              return -1;
            }
          }
          
          return -1;
        }
      }
      else {
        if ( mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].data.enemy.fcomboSet ) {
          return 0;
        }
        mResource.Game.enemies[k].score.mdata[n].data.enemy.fcomboSet = true;

        // Fantastic
        if ( score > 1 ) {
          return 1;
        }
        else {

          // 全員失敗判定
          // 敵
          bool ret = false;
          if ( !mResource.Game.enemy.score.mdata[mResource.Game.enemy.score.full2num[mResource.Game.enemies[k].score.mdata[n].itemFullNum]].data.enemy.fcomboSet ) {
            return 0; //比較データ見終わるまで待つ
          }
          else if ( mResource.Game.enemy.score.mdata[mResource.Game.enemy.score.full2num[mResource.Game.enemies[k].score.mdata[n].itemFullNum]].data.enemy.scoreData.score > 1 ) { // 敵
            ret = true;
          }
          // 敵
          if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
            for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
              if ( k == cnt1 ) {
                continue;
              }
              if ( !mResource.Game.enemies[cnt1].score.mdata[mResource.Game.enemies[cnt1].score.full2num[mResource.Game.enemies[k].score.mdata[n].itemFullNum]].data.enemy.fcomboSet ) {
                return 0; //比較データ見終わるまで待つ
              }
              else if ( mResource.Game.enemies[cnt1].score.mdata[mResource.Game.enemies[cnt1].score.full2num[mResource.Game.enemies[k].score.mdata[n].itemFullNum]].data.enemy.scoreData.score > 1 ) { // 敵
                ret = true;
              }
            }
            if ( ret ) {
              return 1;
            }
            else {
              return -1;
            }
          }
          
          return -1;
        }
      }
    }

  }
  
  public static int AllFantasticCheck( int n, int k, float score, mParams.Target me ) {
    if ( me == mParams.Target.Me ) {
      if ( mResource.Game.mes == null || mResource.Game.mes.Length <= 0 ) {
        return -1;
      }
      
      if ( k < 0 ) {
        // まだ全員分終わってなければ待機
        if ( score <= 1 ) {
          // 自分は大目玉じゃない
          // 僕
          if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0 ) {
            for ( int cnt1 = 0; cnt1 < mResource.Game.mes.Length; cnt1++ ) {
              if ( !mResource.Game.mes[cnt1].score.mdata[mResource.Game.mes[cnt1].score.full2num[mResource.Game.me.score.mdata[n].itemFullNum]].data.me.scoreData.isSet ) {
                return 0; //比較データ見終わるまで待つ
              }
            }
            return -1;
          }
          
          return -1;
        }
        else {
          // 自分は大目玉
          // 僕
          bool ret = false;
          
          if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0 ) {
            for ( int cnt1 = 0; cnt1 < mResource.Game.mes.Length; cnt1++ ) {
              if ( !mResource.Game.mes[cnt1].score.mdata[mResource.Game.mes[cnt1].score.full2num[mResource.Game.me.score.mdata[n].itemFullNum]].data.me.scoreData.isSet ) {
                return 0; //比較データ見終わるまで待つ
              }
              else if ( mResource.Game.mes[cnt1].score.mdata[mResource.Game.mes[cnt1].score.full2num[mResource.Game.me.score.mdata[n].itemFullNum]].data.me.scoreData.score <= 1 ) { // 僕
                ret = true;
              }
            }

            if ( ret ) {
              return -1;
            }
            else {
              // att
              if ( mResource.Game.me.score.mdata[n].attribution == mParams.Attribution.Perf ) {
                mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].data.me.harmonyEffect = GameData.HarmonyEffect.Cure;
                return 1;
              }
              if ( mResource.Game.me.score.mdata[n].wapperType == MusicScoreData.WrapperType.WhiteStone ) {
                mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].data.me.harmonyEffect = GameData.HarmonyEffect.FullCharge;
                return 1;
              }
            }
            return -1;
          }
          
          if ( ret ) {
            return -1;
          }
          
          if ( mResource.Game.me.score.mdata[n].attribution == mParams.Attribution.Perf ) {
            mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].data.me.harmonyEffect = GameData.HarmonyEffect.Cure;
            return 1;
          }
          if ( mResource.Game.me.score.mdata[n].wapperType == MusicScoreData.WrapperType.WhiteStone ) {
            mResource.Game.fullScore.mdata[mResource.Game.me.score.mdata[n].itemFullNum].data.me.harmonyEffect = GameData.HarmonyEffect.FullCharge;
            return 1;
          }
          return -1;
        }
      }
      else {
        // まだ全員分終わってなければ待機
        if ( score <= 1 ) {
          // 自分は大目玉じゃない
          // 僕
          if ( !mResource.Game.me.score.mdata[mResource.Game.me.score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].data.me.scoreData.isSet ) {
            return 0; //比較データ見終わるまで待つ
          }
          
          // 僕
          if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0 ) {
            for ( int cnt1 = 0; cnt1 < mResource.Game.mes.Length; cnt1++ ) {
              if ( k == cnt1 ) {
                continue;
              }
              if ( !mResource.Game.mes[cnt1].score.mdata[mResource.Game.mes[cnt1].score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].data.me.scoreData.isSet ) {
                return 0; //比較データ見終わるまで待つ
              }
            }
            return -1;
          }
          
          return -1;
        }
        else {
          // 自分は大目玉
          // 僕
          bool ret = false;
          if ( !mResource.Game.me.score.mdata[mResource.Game.me.score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].data.me.scoreData.isSet ) {
            return 0; //比較データ見終わるまで待つ
          }
          else if ( mResource.Game.me.score.mdata[mResource.Game.me.score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].data.me.scoreData.score <= 1 ) { // 僕
            ret = true;
          }
          
          // 僕
          if ( mResource.Game.mes != null && mResource.Game.mes.Length > 0 ) {
            for ( int cnt1 = 0; cnt1 < mResource.Game.mes.Length; cnt1++ ) {
              if ( k == cnt1 ) {
                continue;
              }
              if ( !mResource.Game.mes[cnt1].score.mdata[mResource.Game.mes[cnt1].score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].data.me.scoreData.isSet ) {
                return 0; //比較データ見終わるまで待つ
              }
              else if ( mResource.Game.mes[cnt1].score.mdata[mResource.Game.mes[cnt1].score.full2num[mResource.Game.mes[k].score.mdata[n].itemFullNum]].data.me.scoreData.score <= 1 ) { // 僕
                ret = true;
              }
            }
            if ( ret ) {
              return -1;
            }
            else {
              // att
              if ( mResource.Game.mes[k].score.mdata[n].attribution == mParams.Attribution.Perf ) {
                mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].data.me.harmonyEffect = GameData.HarmonyEffect.Cure;
                return 1;
              }
              if ( mResource.Game.mes[k].score.mdata[n].wapperType == MusicScoreData.WrapperType.WhiteStone ) {
                mResource.Game.fullScore.mdata[mResource.Game.mes[k].score.mdata[n].itemFullNum].data.me.harmonyEffect = GameData.HarmonyEffect.FullCharge;
                return 1;
              }
              return -1;
            }
          }
          
          return -1;
        }
      }

    }
    else {
      if ( mResource.Game.enemies == null || mResource.Game.enemies.Length <= 0 ) {
        return -1;
      }
      
      if ( k < 0 ) { // 敵
        // まだ全員分終わってなければ待機
        if ( score <= 1 ) {
          // 自分は大目玉じゃない
          // 敵
          if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
            for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
              if ( !mResource.Game.enemies[cnt1].score.mdata[mResource.Game.enemies[cnt1].score.full2num[mResource.Game.enemy.score.mdata[n].itemFullNum]].data.enemy.scoreData.isSet ) {
                return 0; //比較データ見終わるまで待つ
              }
            }
            return -1;
          }
          
          return -1;
        }
        else {
          // 自分は大目玉
          // 敵
          bool ret = false;
          if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
            for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
              if ( !mResource.Game.enemies[cnt1].score.mdata[mResource.Game.enemies[cnt1].score.full2num[mResource.Game.enemy.score.mdata[n].itemFullNum]].data.enemy.scoreData.isSet ) {
                return 0; //比較データ見終わるまで待つ
              }
              else if ( mResource.Game.enemies[cnt1].score.mdata[mResource.Game.enemies[cnt1].score.full2num[mResource.Game.enemy.score.mdata[n].itemFullNum]].data.enemy.scoreData.score <= 1 ) { // 敵
                ret = true;
              }
            }
            if ( ret ) {
              return -1;
            }
            else {
              // att
              if ( mResource.Game.enemy.score.mdata[n].attribution == mParams.Attribution.Perf ) {
                mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].data.enemy.harmonyEffect = GameData.HarmonyEffect.Cure;
                return 1;
              }
              if ( mResource.Game.enemy.score.mdata[n].wapperType == MusicScoreData.WrapperType.WhiteStone ) {
                mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].data.enemy.harmonyEffect = GameData.HarmonyEffect.FullCharge;
                return 1;
              }
            }
            return -1;
          }
          
          if ( ret ) {
            return -1;
          }
          
          if ( mResource.Game.enemy.score.mdata[n].attribution == mParams.Attribution.Perf ) {
            mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].data.enemy.harmonyEffect = GameData.HarmonyEffect.Cure;
            return 1;
          }
          if ( mResource.Game.enemy.score.mdata[n].wapperType == MusicScoreData.WrapperType.WhiteStone ) {
            mResource.Game.fullScore.mdata[mResource.Game.enemy.score.mdata[n].itemFullNum].data.enemy.harmonyEffect = GameData.HarmonyEffect.FullCharge;
            return 1;
          }
          return -1;
        }
      }
      else {
        // まだ全員分終わってなければ待機
        if ( score <= 1 ) {
          // 自分は大目玉じゃない
          // 敵
          if ( !mResource.Game.enemy.score.mdata[mResource.Game.enemy.score.full2num[mResource.Game.enemies[k].score.mdata[n].itemFullNum]].data.enemy.scoreData.isSet ) {
            return 0; //比較データ見終わるまで待つ
          }
          
          // 敵
          if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
            for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
              if ( k == cnt1 ) {
                continue;
              }
              if ( !mResource.Game.enemies[cnt1].score.mdata[mResource.Game.enemies[cnt1].score.full2num[mResource.Game.enemies[k].score.mdata[n].itemFullNum]].data.enemy.scoreData.isSet ) {
                return 0; //比較データ見終わるまで待つ
              }
            }
            return -1;
          }
          
          return -1;
        }
        else {
          // 自分は大目玉
          // 敵
          bool ret = false;
          if ( !mResource.Game.enemy.score.mdata[mResource.Game.enemy.score.full2num[mResource.Game.enemies[k].score.mdata[n].itemFullNum]].data.enemy.scoreData.isSet ) {
            return 0; //比較データ見終わるまで待つ
          }
          else if ( mResource.Game.enemy.score.mdata[mResource.Game.enemy.score.full2num[mResource.Game.enemies[k].score.mdata[n].itemFullNum]].data.enemy.scoreData.score <= 1 ) { // 敵
            ret = true;
          }
          // 敵
          if ( mResource.Game.enemies != null && mResource.Game.enemies.Length > 0 ) {
            for ( int cnt1 = 0; cnt1 < mResource.Game.enemies.Length; cnt1++ ) {
              if ( k == cnt1 ) {
                continue;
              }
              if ( !mResource.Game.enemies[cnt1].score.mdata[mResource.Game.enemies[cnt1].score.full2num[mResource.Game.enemies[k].score.mdata[n].itemFullNum]].data.enemy.scoreData.isSet ) {
                return 0; //比較データ見終わるまで待つ
              }
              else if ( mResource.Game.enemies[cnt1].score.mdata[mResource.Game.enemies[cnt1].score.full2num[mResource.Game.enemies[k].score.mdata[n].itemFullNum]].data.enemy.scoreData.score <= 1 ) { // 敵
                ret = true;
              }
            }
            if ( ret ) {
              return -1;
            }
            else {
              // att
              if ( mResource.Game.enemies[k].score.mdata[n].attribution == mParams.Attribution.Perf ) {
                mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].data.enemy.harmonyEffect = GameData.HarmonyEffect.Cure;
                return 1;
              }
              if ( mResource.Game.enemies[k].score.mdata[n].wapperType == MusicScoreData.WrapperType.WhiteStone ) {
                mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].data.enemy.harmonyEffect = GameData.HarmonyEffect.FullCharge;
                return 1;
              }
            }
            return -1;
          }
          
          if ( ret ) {
            return -1;
          }
          
          if ( mResource.Game.enemies[k].score.mdata[n].attribution == mParams.Attribution.Perf ) {
            mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].data.enemy.harmonyEffect = GameData.HarmonyEffect.Cure;
            return 1;
          }
          if ( mResource.Game.enemies[k].score.mdata[n].wapperType == MusicScoreData.WrapperType.WhiteStone ) {
            mResource.Game.fullScore.mdata[mResource.Game.enemies[k].score.mdata[n].itemFullNum].data.enemy.harmonyEffect = GameData.HarmonyEffect.FullCharge;
            return 1;
          }
          return -1;
        }
      }

    }

  }

  /// <summary>
  /// 終了.
  /// </summary>
  public void stop() {
    this.Started = false;
  }
#endif

}
