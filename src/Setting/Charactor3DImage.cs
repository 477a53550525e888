/*
 * Static layout constants for a 3D character image module placed at absolute (400, 640), with a
 * relative Panel inside it. Nested groups hold the values for three presentations: the single-raid
 * boss display (Single), skill effects (Skill) and equipment effects (Unit). Each group has the
 * same pair of Viewport corners, a ParticleEffect design and a Charactor3DImageEffect design.
 * Skill adds per-position effect tables, and Unit adds a five-slot ring of positions and facing
 * angles.
 */
using UnityEngine;

namespace Setting
{
	public static class Charactor3DImage
	{
		// Panel
		public static mDesign Design = new mDesign("Charactor3DImageModule", new Vector3(400, 640, 0), mDesign.PositionType.ABSOLUTE);
		public static mDesign Panel = new mDesign("Charactor3DImagePanel", new Vector3(0, 0, 0), mDesign.PositionType.RELATIVE);
		public static int AnimationTime = 500; // ms
		public static Vector3 Angle = new Vector3(0f, 0.5f, 0f);
		/// <summary>
		/// Its x of 240 matches the x shift used by every entry of Skill.PositionLandscape.
		/// </summary>
		public static Vector3 ParticleLandscapePos = new Vector3(240f, -150f, 500f); // スキル演出ではなくてエフェクト演出
		// Panel//

		// シングルレイドのボス表示
		public static class Single
		{
			/// <summary>
			/// TopLeft (−400, 400) and RightBottom (400, −400) bound an 800×800 square centred on
			/// the origin, and Skill and Unit repeat the same corners.
			/// </summary>
			public static mDesign TopLeft = new mDesign("Viewport", new Vector3(-400, 400, 0), mDesign.PositionType.RELATIVE);
			public static mDesign RightBottom = new mDesign("Viewport", new Vector3(400, -400, 0), mDesign.PositionType.RELATIVE);

			public static mDesign ParticleDesign = new mDesign("ParticleEffect", new Vector3(0, -360, 1100), new Vector3(1000, 1, 1), mDesign.PositionType.RELATIVE);

			public static class Image
			{
				public static mDesign Design = new mDesign("Charactor3DImageEffect", new Vector3(0, 40, 1100), mDesign.PositionType.RELATIVE);
			}
		}
		// シングルレイドのボス表示//

		// スキル演出
		public static class Skill
		{
			public static mDesign TopLeft = new mDesign("Viewport", new Vector3(-400, 400, 0), mDesign.PositionType.RELATIVE);
			public static mDesign RightBottom = new mDesign("Viewport", new Vector3(400, -400, 0), mDesign.PositionType.RELATIVE);

			public static mDesign ParticleDesign = new mDesign("ParticleEffect", new Vector3(0, 0, 500), new Vector3(1000, 1, 1), mDesign.PositionType.RELATIVE);
			// Effectの再生位置
			public static System.Collections.Generic.Dictionary<FixedSetting.Skill.AnimationPosition, Vector3>
				Position = new System.Collections.Generic.Dictionary<FixedSetting.Skill.AnimationPosition, Vector3>() {
					{	FixedSetting.Skill.AnimationPosition.Ground, new Vector3(0, -150, 500) },
					{	FixedSetting.Skill.AnimationPosition.Sky, new Vector3(0, 0, 500) },
					{	FixedSetting.Skill.AnimationPosition.UptoTheSky, new Vector3(0, 1750, 2500) },
				};
			/// <summary>
			/// Both tables need an entry for every AnimationPosition that is looked up, because the
			/// Dictionary indexer throws KeyNotFoundException on a missing key. The landscape table
			/// moves each effect to x 240 and brings it nearer in z: Ground and Sky go from 500 to
			/// 250 and UptoTheSky from 2500 to 2000, while y stays the same.
			/// </summary>
			public static System.Collections.Generic.Dictionary<FixedSetting.Skill.AnimationPosition, Vector3>
				PositionLandscape = new System.Collections.Generic.Dictionary<FixedSetting.Skill.AnimationPosition, Vector3>() {
					{	FixedSetting.Skill.AnimationPosition.Ground, new Vector3(240, -150, 250) },
					{	FixedSetting.Skill.AnimationPosition.Sky, new Vector3(240, 0, 250) },
					{	FixedSetting.Skill.AnimationPosition.UptoTheSky, new Vector3(240, 1750, 2000) },
				};

			public static class Image
			{
				public static mDesign Design = new mDesign("Charactor3DImageEffect", new Vector3(0, 0, 250), mDesign.PositionType.RELATIVE);
				public static mDesign Icon = new mDesign("replace", new Vector3(0, 0, 0), new Vector3(112, 112, 0), Color.white, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
				public static mDesign Frame = new mDesign("SkillFrame", "MainAtlas", new Vector3(0, 0, 0), new Vector3(128, 128, 0), Color.white, UIWidget.Pivot.Center, mDesign.PositionType.RELATIVE);
			}
		}
		// スキル演出//

		// 装備演出
		public static class Unit
		{
			public static mDesign TopLeft = new mDesign("Viewport", new Vector3(-400, 400, 0), mDesign.PositionType.RELATIVE);
			public static mDesign RightBottom = new mDesign("Viewport", new Vector3(400, -400, 0), mDesign.PositionType.RELATIVE);

			public static mDesign ParticleDesign = new mDesign("ParticleEffect", new Vector3(0, -200, 1200), new Vector3(1000, 1, 1), mDesign.PositionType.RELATIVE);

			public static class Image
			{
				public static mDesign Design = new mDesign("Charactor3DImageEffect", new Vector3(0, 150, 2200), mDesign.PositionType.RELATIVE);
				/// <summary>
				/// Each UnitPosition entry has length 1 and lies in the XZ plane at 0°, 72°, 144°,
				/// 216° or 288° from +X toward +Z; for example, the second entry is (cos 72°, 0,
				/// sin 72°). UnitAngle pairs with it by index as a yaw of 90° minus that angle, so
				/// 90 − 144 = −54 is written as 306. The two five-entry arrays must keep the same
				/// order.
				/// </summary>
				public static int UnitPositionBase = 800;
				// ユニットの初期配置位置
				public static Vector3[] UnitPosition =
				{
					new Vector3(1, 0, 0),
					new Vector3(0.309017f, 0, 0.95105654f),
					new Vector3(-0.809017f, 0, 0.58778524f),
					new Vector3(-0.809017f, 0, -0.58778524f),
					new Vector3(0.309017f, 0, -0.95105654f),
				};
				// ユニットの初期配置回転角
				public static Vector3[] UnitAngle =
				{
					new Vector3(0, 90, 0),
					new Vector3(0, 18, 0),
					new Vector3(0, 306, 0),
					new Vector3(0, 234, 0),
					new Vector3(0, 162, 0),
				};
			}
		}
		// 装備演出//
	}
}
