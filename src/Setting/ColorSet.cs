/*
 * Groups fixed colors by hue into nested static classes, each built once by mLayout.color from
 * three integer components. Nested classes such as Red.e, Red.g, Blue.f and Yellow.e hold a Start
 * and End pair instead of a single color. Every field is public static and not readonly, so an
 * assignment anywhere changes the color that every later reader sees.
 */
using UnityEngine;

namespace Setting
{
    public static class ColorSet
    {
        public static class Mono
        {
            /// <summary>
            /// Component values rise from a through f, giving a dark-to-light ramp, with a2 placed
            /// between a and b.
            /// </summary>
            public static Color a = mLayout.color(40, 40, 43);
            public static Color a2 = mLayout.color(50, 50, 53);
            public static Color b = mLayout.color(67, 68, 70);
            public static Color c = mLayout.color(82, 84, 86);
            public static Color d = mLayout.color(150, 153, 157);
            public static Color e = mLayout.color(210, 212, 215);
            public static Color f = mLayout.color(238, 238, 238);
            /// <summary>
            /// black is darker than a, at (14, 14, 17) against (40, 40, 43).
            /// </summary>
            public static new Color black = mLayout.color(14, 14, 17);
            public static Color status = mLayout.color(49, 50, 52);
        }

        public static class Red
        {
            public static Color a = mLayout.color(153, 0, 0);
            public static Color b = mLayout.color(191, 80, 70);
            public static Color c = mLayout.color(231, 77, 61);
            public static Color d = mLayout.color(229, 157, 151);
            public static Color h = mLayout.color(219, 107, 112);
            /// <summary>
            /// f uses the same components as Red.g.End, so both yield the same red.
            /// </summary>
            public static Color f = mLayout.color(195, 13, 35);

            public static class e
            {
                public static Color Start = mLayout.color(221, 48, 105);
                /// <summary>
                /// A literal such as 00 is a plain decimal zero in C#, not an octal prefix.
                /// </summary>
                public static Color End = mLayout.color(228, 00, 44);
            }

            public static class g
            {
                public static Color Start = mLayout.color(215, 95, 110);
                public static Color End = mLayout.color(195, 13, 35);
            }
        }

        public static class Blue
        {
            public static Color a = mLayout.color(00, 102, 153);
            public static Color b = mLayout.color(00, 153, 204);
            public static Color c = mLayout.color(52, 152, 219);
            public static Color d = mLayout.color(138, 185, 216);
            public static Color e = mLayout.color(124, 139, 225);
			public static Color g = mLayout.color(47,130,221);

            public static class f
            {
                public static Color Start = mLayout.color(160, 216, 234);
                public static Color End = mLayout.color(00, 179, 214);
            }
        }

        public static class Yellow
        {
            public static Color a = mLayout.color(245, 124, 15);
            public static Color b = mLayout.color(243, 156, 18);
            public static Color c = mLayout.color(241, 196, 15);
            public static Color d = mLayout.color(255, 136, 0);

            public static class e
            {
                public static Color Start = mLayout.color(243, 192, 122);
                public static Color End = mLayout.color(243, 152, 00);
            }
        }

        public static class Green
        {
            public static Color a = mLayout.color(14, 102, 81);
            /// <summary>
            /// a and b share the components (14, 102, 81), so they produce the same color.
            /// </summary>
            public static Color b = mLayout.color(14, 102, 81);
            public static Color c = mLayout.color(26, 188, 156);
            public static Color d = mLayout.color(24, 160, 175);
            public static Color e = mLayout.color(119, 168, 173);
        }

        public static class Purple
        {
            public static Color b = mLayout.color(153, 51, 204);
            public static Color c = mLayout.color(170, 102, 204);
        }

        public static class Orange
        {
            public static Color a = mLayout.color(206, 72, 31);
            public static Color b = mLayout.color(197, 84, 49);
        }
    }
}
