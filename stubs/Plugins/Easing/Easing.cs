// Stand-in for the easing-equation library mTransform calls (not the real library): the standard easing
// equations, computed. Each takes elapsed time t, start value b, change c and duration d.
using System;

public static class Linear
{
	public static double EaseNone(double t, double b, double c, double d)
	{
		return c * t / d + b;
	}
}

public static class Sine
{
	public static double EaseIn(double t, double b, double c, double d)
	{
		return -c * Math.Cos(t / d * (Math.PI / 2)) + c + b;
	}

	public static double EaseOut(double t, double b, double c, double d)
	{
		return c * Math.Sin(t / d * (Math.PI / 2)) + b;
	}

	public static double EaseInOut(double t, double b, double c, double d)
	{
		return -c / 2 * (Math.Cos(Math.PI * t / d) - 1) + b;
	}
}

public static class Quad
{
	public static double EaseIn(double t, double b, double c, double d)
	{
		t /= d;
		return c * t * t + b;
	}

	public static double EaseOut(double t, double b, double c, double d)
	{
		t /= d;
		return -c * t * (t - 2) + b;
	}

	public static double EaseInOut(double t, double b, double c, double d)
	{
		t /= d / 2;
		if (t < 1) return c / 2 * t * t + b;
		t -= 1;
		return -c / 2 * (t * (t - 2) - 1) + b;
	}
}

public static class Quart
{
	public static double EaseIn(double t, double b, double c, double d)
	{
		t /= d;
		return c * t * t * t * t + b;
	}

	public static double EaseOut(double t, double b, double c, double d)
	{
		t = t / d - 1;
		return -c * (t * t * t * t - 1) + b;
	}

	public static double EaseInOut(double t, double b, double c, double d)
	{
		t /= d / 2;
		if (t < 1) return c / 2 * t * t * t * t + b;
		t -= 2;
		return -c / 2 * (t * t * t * t - 2) + b;
	}
}

public static class Quint
{
	public static double EaseIn(double t, double b, double c, double d)
	{
		t /= d;
		return c * t * t * t * t * t + b;
	}

	public static double EaseOut(double t, double b, double c, double d)
	{
		t = t / d - 1;
		return c * (t * t * t * t * t + 1) + b;
	}

	public static double EaseInOut(double t, double b, double c, double d)
	{
		t /= d / 2;
		if (t < 1) return c / 2 * t * t * t * t * t + b;
		t -= 2;
		return c / 2 * (t * t * t * t * t + 2) + b;
	}
}

public static class Bounce
{
	public static double EaseOut(double t, double b, double c, double d)
	{
		t /= d;
		if (t < 1 / 2.75) return c * (7.5625 * t * t) + b;
		if (t < 2 / 2.75) {
			t -= 1.5 / 2.75;
			return c * (7.5625 * t * t + 0.75) + b;
		}
		if (t < 2.5 / 2.75) {
			t -= 2.25 / 2.75;
			return c * (7.5625 * t * t + 0.9375) + b;
		}
		t -= 2.625 / 2.75;
		return c * (7.5625 * t * t + 0.984375) + b;
	}

	public static double EaseIn(double t, double b, double c, double d)
	{
		return c - EaseOut(d - t, 0, c, d) + b;
	}

	public static double EaseInOut(double t, double b, double c, double d)
	{
		if (t < d / 2) return EaseIn(t * 2, 0, c, d) * 0.5 + b;
		return EaseOut(t * 2 - d, 0, c, d) * 0.5 + c * 0.5 + b;
	}
}

public static class Back
{
	/// <summary>The overshoot of the standard back curve (about 10%).</summary>
	const double S = 1.70158;

	public static double EaseIn(double t, double b, double c, double d)
	{
		t /= d;
		return c * t * t * ((S + 1) * t - S) + b;
	}

	public static double EaseOut(double t, double b, double c, double d)
	{
		t = t / d - 1;
		return c * (t * t * ((S + 1) * t + S) + 1) + b;
	}

	public static double EaseInOut(double t, double b, double c, double d)
	{
		double s = S * 1.525;
		t /= d / 2;
		if (t < 1) return c / 2 * (t * t * ((s + 1) * t - s)) + b;
		t -= 2;
		return c / 2 * (t * t * ((s + 1) * t + s) + 2) + b;
	}
}
