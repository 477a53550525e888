/*
 * Turns elapsed time into a progress value, optionally shaped by an ease curve, and maps that
 * progress onto colors, alpha, integers, scales, positions, angles and depth. getProgress is
 * called first, and most other methods take its result, where 0 gives the source value and 1 the
 * target. The interpolation formulas do not clamp progress, so values outside 0 to 1 extrapolate
 * past either end. AlphaInChildren sets alpha directly on the UIPanel, UITexture, UISprite and
 * UILabel components under a GameObject.
 */
using UnityEngine;

/// <summary>
/// m transform.
/// </summary>
public static class mTransform
{
	public enum EASETYPE
	{
		SINE_IN,
		SINE_OUT,
		SINE_INOUT,
		QUAD_IN,
		QUAD_OUT,
		QUAD_INOUT,
		QUART_IN,
		QUART_OUT,
		QUART_INOUT,
		QUINT_IN,
		QUINT_OUT,
		QUINT_INOUT,
		BOUNCE_IN,
		BOUNCE_OUT,
		BOUNCE_INOUT,
		BACK_IN,
		BACK_OUT,
		BACK_INOUT,
		NONE
	}
	
	/// <summary>
	/// Computes (now - start) / (end - start) as 1 minus the remaining fraction. Example: start 2,
	/// end 6, now 3 gives 1 - 3/4 = 0.25. The result is not clamped: a time past end gives more
	/// than 1, and equal start and end divide by zero, so the result is not finite.
	/// </summary>
	public static float getProgress (double nowTime, double startTime, double endTime)
	{
		double total = endTime - startTime;
		return (float)(1 - (endTime - nowTime) / total);
	}

	/// <summary>
	/// Float times are widened to double so that the division runs in double precision.
	/// </summary>
	public static float getProgress (float nowTime, float startTime, float endTime)
	{
		return getProgress ((double)nowTime, (double)startTime, (double)endTime);
	}

	/// <summary>
	/// Long times are converted to double, which holds them exactly only up to 2^53.
	/// </summary>
	public static float getProgress (long nowTime, long startTime, long endTime)
	{
		return getProgress ((double)nowTime, (double)startTime, (double)endTime);
	}
	
	/// <summary>
	/// Each ease class gets elapsed time, start value 0, change 1 and duration, so the curve is
	/// asked to run from 0 to 1 over the span; NONE and any value not matched fall through to
	/// Linear.EaseNone.
	/// </summary>
	public static float getProgress (double nowTime, double startTime, double endTime, EASETYPE easeFlag)
	{
		if (easeFlag == EASETYPE.SINE_IN)
			return (float)Sine.EaseIn ((nowTime - startTime), 0, 1, (endTime - startTime));
		if (easeFlag == EASETYPE.SINE_OUT)
			return (float)Sine.EaseOut ((nowTime - startTime), 0, 1, (endTime - startTime));
		if (easeFlag == EASETYPE.SINE_INOUT)
			return (float)Sine.EaseInOut ((nowTime - startTime), 0, 1, (endTime - startTime));
		if (easeFlag == EASETYPE.QUAD_IN)
			return (float)Quad.EaseIn ((nowTime - startTime), 0, 1, (endTime - startTime));
		if (easeFlag == EASETYPE.QUAD_OUT)
			return (float)Quad.EaseOut ((nowTime - startTime), 0, 1, (endTime - startTime));
		if (easeFlag == EASETYPE.QUAD_INOUT)
			return (float)Quad.EaseInOut ((nowTime - startTime), 0, 1, (endTime - startTime));
		if (easeFlag == EASETYPE.QUART_IN)
			return (float)Quart.EaseIn ((nowTime - startTime), 0, 1, (endTime - startTime));
		if (easeFlag == EASETYPE.QUART_OUT)
			return (float)Quart.EaseOut ((nowTime - startTime), 0, 1, (endTime - startTime));
		if (easeFlag == EASETYPE.QUART_INOUT)
			return (float)Quart.EaseInOut ((nowTime - startTime), 0, 1, (endTime - startTime));
		if (easeFlag == EASETYPE.QUINT_IN)
			return (float)Quint.EaseIn ((nowTime - startTime), 0, 1, (endTime - startTime));
		if (easeFlag == EASETYPE.QUINT_OUT)
			return (float)Quint.EaseOut ((nowTime - startTime), 0, 1, (endTime - startTime));
		if (easeFlag == EASETYPE.QUINT_INOUT)
			return (float)Quint.EaseInOut ((nowTime - startTime), 0, 1, (endTime - startTime));
		if (easeFlag == EASETYPE.BOUNCE_IN)
			return (float)Bounce.EaseIn ((nowTime - startTime), 0, 1, (endTime - startTime));
		if (easeFlag == EASETYPE.BOUNCE_OUT)
			return (float)Bounce.EaseOut ((nowTime - startTime), 0, 1, (endTime - startTime));
		if (easeFlag == EASETYPE.BOUNCE_INOUT)
			return (float)Bounce.EaseInOut ((nowTime - startTime), 0, 1, (endTime - startTime));
		if (easeFlag == EASETYPE.BACK_IN)
			return (float)Back.EaseIn ((nowTime - startTime), 0, 1, (endTime - startTime));
		if (easeFlag == EASETYPE.BACK_OUT)
			return (float)Back.EaseOut ((nowTime - startTime), 0, 1, (endTime - startTime));
		if (easeFlag == EASETYPE.BACK_INOUT)
			return (float)Back.EaseInOut ((nowTime - startTime), 0, 1, (endTime - startTime));
		return (float)Linear.EaseNone ((nowTime - startTime), 0, 1, (endTime - startTime));
	}

	public static float getProgress (float nowTime, float startTime, float endTime, EASETYPE easeFlag)
	{
		return getProgress ((double)nowTime, (double)startTime, (double)endTime, easeFlag);
	}

	public static float getProgress (long nowTime, long startTime, long endTime, EASETYPE easeFlag)
	{
		return getProgress ((double)nowTime, (double)startTime, (double)endTime, easeFlag);
	}

	/// <summary>
	/// GetComponentsInChildren with no extra argument skips inactive objects and includes target
	/// itself; panels and textures are always set, sprites and labels only when enableWidget is
	/// true.
	/// </summary>
	public static void AlphaInChildren (GameObject target, float alpha, bool enableWidget)
	{
		UIPanel[] panelList = target.GetComponentsInChildren <UIPanel> ();
		foreach (UIPanel panel in panelList) {
			if (panel != null) {
				panel.alpha = alpha;
			}
		}
		UITexture[] textureList = target.GetComponentsInChildren <UITexture> ();
		foreach (UITexture texture in textureList) {
			if (texture != null) {
				texture.alpha = alpha;
			}
		}
		if (enableWidget) {
			UISprite[] spritList = target.GetComponentsInChildren <UISprite> ();
			foreach (UISprite sprite in spritList) {
				if (sprite != null) {
					sprite.alpha = alpha;
				}
			}
			
			UILabel[] labelList = target.GetComponentsInChildren <UILabel> ();
			foreach (UILabel label in labelList) {
				if (label != null) {
					label.alpha = alpha;
				}
			}
		}
	}

	/// <summary>
	/// Sets panels and textures only.
	/// </summary>
	public static void AlphaInChildren (GameObject target, float alpha)
	{
		AlphaInChildren (target, alpha, false);
	}
	
	// rgb
	public static Color color (Color sourceColor, Color targetColor, float progress)
	{
		// Linear blend from sourceColor at 0 to targetColor at 1; at 0.25 the result is 0.75 of
		// source plus 0.25 of target.
		return targetColor + (sourceColor - targetColor) * (1 - progress);
	}
	
	// alpha
	public static float fadeOut (float minAlpha, float maxAlpha, float progress)
	{
		// Alpha on a 0 to 255 scale, (max - min) * (1 - progress) + min, passed through
		// mUtil.range with 0 and 255, then divided by 255 for a Color alpha. Example: min 0, max
		// 255, progress 0.25 gives 191.25 and so 0.75.
		return mUtil.range (((maxAlpha - minAlpha) - (maxAlpha - minAlpha) * progress + minAlpha), 0, 255) / 255;
	}
	
	// rgba	
	public static Color fadeOut (Color color, int minAlpha, int maxAlpha, float progress)
	{
		// Only alpha changes; the int bounds widen to float, and the color's own alpha is
		// replaced.
		return new Color (color.r, color.g, color.b, fadeOut (minAlpha, maxAlpha, progress));
	}
	
	// alpha
	public static float fadeIn (float minAlpha, float maxAlpha, float progress)
	{
		// Mirror of fadeOut: progress 0 gives min and progress 1 gives max.
		return fadeOut (minAlpha, maxAlpha, 1 - progress);
	}
	
	// rgba	
	public static Color fadeIn (Color color, int minAlpha, int maxAlpha, float progress)
	{
		return new Color (color.r, color.g, color.b, fadeIn (minAlpha, maxAlpha, progress));
	}
	
	// value
	public static int value (int min, int max, float progress)
	{
		// Reduces to (max - min) * progress truncated toward zero, plus min. Example: min 10, max
		// 20, progress 0.57 gives 5.7, truncated to 5, so the result is 15.
		return (int)((max - min) - (max - min) * (1 - progress)) + min;
	}
	
	// scale
	public static Vector2 scale (Vector2 targetScale, float power, float progress)
	{
		// The factor runs from power at progress 0 down to 1 at progress 1; with power 2 at
		// progress 0.5 it scales targetScale by 1.5.
		return targetScale * ((power - 1) * (1 - progress) + 1);
	}
	
	// scale
	public static Vector3 scale (Vector3 targetScale, float power, float progress)
	{
		return targetScale * ((power - 1) * (1 - progress) + 1);
	}
	
	// scale
	public static Vector2 scale (Vector2 sourceScale, Vector2 targetScale, float progress)
	{
		// Same blend as color: sourceScale at 0, targetScale at 1.
		return targetScale + (sourceScale - targetScale) * (1 - progress);
	}
	
	// scale
	public static Vector3 scale (Vector3 sourceScale, Vector3 targetScale, float progress)
	{
		return targetScale + (sourceScale - targetScale) * (1 - progress);
	}
	
	// scale
	public static Vector4 scale (Vector4 sourceScale, Vector4 targetScale, float progress)
	{
		return targetScale + (sourceScale - targetScale) * (1 - progress);
	}
	
	// direction
	public static Vector2 moveDirection (Vector2 sourcePosition, Vector2 targetPosition, float progress)
	{
		// Point on the line from sourcePosition at 0 to targetPosition at 1; moveSpiral and
		// moveReturn build on it.
		return targetPosition + (sourcePosition - targetPosition) * (1 - progress);
	}

	// direction
	public static Vector3 moveDirection (Vector3 sourcePosition, Vector3 targetPosition, float progress)
	{
		return targetPosition + (sourcePosition - targetPosition) * (1 - progress);
	}

	// direction
	public static Vector4 moveDirection (Vector4 sourcePosition, Vector4 targetPosition, float progress)
	{
		return targetPosition + (sourcePosition - targetPosition) * (1 - progress);
	}
	
	// spin
	public static Vector2 moveSpin (Vector2 sourceRotate, Vector2 targetRotate, Vector2 targetAngle, float progress)
	{
		// targetRotate counts whole turns of 360 degrees added to targetAngle; turns (0, 0, 2)
		// with angle (0, 0, 90) end at z 810, two turns beyond what moveAngle would reach.
		targetRotate = targetRotate * 360 + targetAngle;
		return targetRotate + (sourceRotate - targetRotate) * (1 - progress);
	}

	// spin
	public static Vector3 moveSpin (Vector3 sourceRotate, Vector3 targetRotate, Vector3 targetAngle, float progress)
	{
		targetRotate = targetRotate * 360 + targetAngle;
		return targetRotate + (sourceRotate - targetRotate) * (1 - progress);
	}
	
	// direction
	public static Vector2 moveAngle (Vector2 sourceAngle, Vector2 targetAngle, float progress)
	{
		return targetAngle + (sourceAngle - targetAngle) * (1 - progress);
	}

	// direction
	public static Vector3 moveAngle (Vector3 sourceAngle, Vector3 targetAngle, float progress)
	{
		return targetAngle + (sourceAngle - targetAngle) * (1 - progress);
	}
	
	// circle
	public static Vector2 moveCircle (Vector2 sourcePosition, int R, float angle, float progress)
	{
		// Offset of length R * (1 - progress) from sourcePosition in the direction angle, in
		// radians as Mathf.Cos and Mathf.Sin expect; the offset is R at progress 0 and zero at 1.
		return sourcePosition + new Vector2 (R * (1 - progress) * Mathf.Cos (angle), R * (1 - progress) * Mathf.Sin (angle));
	}

	// circle
	public static Vector3 moveCircle (Vector3 sourcePosition, int R, float angle, float progress)
	{
		// The offset lies in the x-y plane, so z stays as in sourcePosition.
		return sourcePosition + new Vector3 (R * (1 - progress) * Mathf.Cos (angle), R * (1 - progress) * Mathf.Sin (angle), 0);
	}
	
	// spiral
	public static Vector2 moveSpiral (Vector2 sourcePosition, Vector2 targetPosition, int R, float angle, float progress)
	{
		// The straight-line point from moveDirection plus the shrinking offset from moveCircle, so
		// at progress 1 the result is exactly targetPosition.
		return moveCircle (moveDirection (sourcePosition, targetPosition, progress), R, angle, progress);
	}

	// spiral
	public static Vector3 moveSpiral (Vector3 sourcePosition, Vector3 targetPosition, int R, float angle, float progress)
	{
		return moveCircle (moveDirection (sourcePosition, targetPosition, progress), R, angle, progress);
	}
	
	// return
	public static Vector2 moveReturn (Vector2 sourcePosition, Vector2 targetPosition, float progress)
	{
		// Goes out in the first half and back in the second, each at double speed: progress 0.25
		// is halfway to the target, 0.5 is the target, 0.75 is halfway back and 1 is the source
		// again.
		if (progress < 0.5) {
			return moveDirection (sourcePosition, targetPosition, progress * 2);
		} else {
			return moveDirection (targetPosition, sourcePosition, progress * 2 - 1);
		}
	}

	// return
	public static Vector3 moveReturn (Vector3 sourcePosition, Vector3 targetPosition, float progress)
	{
		if (progress < 0.5) {
			return moveDirection (sourcePosition, targetPosition, progress * 2);
		} else {
			return moveDirection (targetPosition, sourcePosition, progress * 2 - 1);
		}
	}
	
	// perspective for UI
	public static Vector3 moveDepth (Vector3 location, float sourceDepth, float targetDepth, float progress)
	{
		// Only z is interpolated, from sourceDepth at 0 to targetDepth at 1; x and y are kept from
		// location.
		return new Vector3 (location.x, location.y, targetDepth + (sourceDepth - targetDepth) * (1 - progress));
	}
}
