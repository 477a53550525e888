/*
 * Static layout for a character image module at absolute position (400, 640), with one nested
 * group for a single character picture and one for a skill icon inside a frame, plus a 1000
 * animation time.
 */
using UnityEngine;

namespace Setting {
	public static class Charactor2DImage {
		public static mDesign Design	= new mDesign("Charactor3DImageModule",new Vector3(400.0f,640.0f,0.0f),mDesign.PositionType.ABSOLUTE);
		public static mDesign Panel		= new mDesign("Charactor3DImagePanel",new Vector3(0.0f,0.0f,0.0f),mDesign.PositionType.RELATIVE);

		public static int AnimationTime	= 1000;

		public static class Single {
			public static class Image {
				/// <summary>
				/// Placed 1100 deep in z, against 250 for the skill group.
				/// </summary>
				public static mDesign Design	= new mDesign("Charactor3DImageEffect",new Vector3(0.0f,40.0f,1100.0f),mDesign.PositionType.RELATIVE);
				public static mDesign Chara		= new mDesign("replace",new Vector3(0.0f,-125.0f,2.0f),new Vector3(450.0f,600.0f,0.0f),Color.white,UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
			}
		}

		public static class Skill {
			public static class Image {
				public static mDesign Design	= new mDesign("Charactor3DImageEffect",new Vector3(0.0f,0.0f,250.0f),mDesign.PositionType.RELATIVE);
				public static mDesign Icon		= new mDesign("replace",new Vector3(0.0f,-75.0f,1.0f),new Vector3(350.0f,350.0f,0.0f),Color.white,UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
				/// <summary>
				/// Shares Icon's position, so the 400-unit square frame extends 25 units past the
				/// 350-unit icon on each side.
				/// </summary>
				public static mDesign Frame		= new mDesign("SkillFrame","MainAtlas",new Vector3(0.0f,-75.0f,1.0f),new Vector3(400.0f,400.0f,0.0f),Color.white,UIWidget.Pivot.Center,mDesign.PositionType.RELATIVE);
			}
		}
	}
}
