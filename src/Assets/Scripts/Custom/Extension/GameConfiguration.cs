/*
 * Holds global input switches as static state: a fixed-off debug flag, flags for dragging lines
 * and pressing dots, and an optional single line that drags are limited to.
 */
using UnityEngine;


    public static class GameConfiguration
    {
        public static bool IsDebugMode { get { return false; } }
		public static bool allowDragLine = true;
		public static bool allowPressDot = false;
        /// <summary>
        /// Stores the allowed line as dot1 x, dot1 y, dot2 x, dot2 y; null means any line matches.
        /// </summary>
        private static QuadruplePoint<int, int, int, int> allowedSpecificLine;

        public static void AllowDragOnlyOneLine(Line line)
        {
            if (line == null)
            {
                allowedSpecificLine = null;
                return;
            }

            // Copies the coordinates as they are at this call, so the check does not follow later
            // changes to the dots.
            allowedSpecificLine = new QuadruplePoint<int, int, int, int>(line.dot1.x, line.dot1.y, line.dot2.x, line.dot2.y);
        }

        public static bool IsMatchAllowedLine(Line line)
        {
            if (allowedSpecificLine == null)
                return true;

            if (line.dot1.x == allowedSpecificLine.item1 && line.dot1.y == allowedSpecificLine.item2 && line.dot2.x == allowedSpecificLine.item3 && line.dot2.y == allowedSpecificLine.item4)
                return true;

            // Matches the reversed direction too: allowed (1,2)-(3,4) accepts a line with dot1
            // (3,4) and dot2 (1,2).
            if (line.dot2.x == allowedSpecificLine.item1 && line.dot2.y == allowedSpecificLine.item2 && line.dot1.x == allowedSpecificLine.item3 && line.dot1.y == allowedSpecificLine.item4)
                return true;

            return false;
        }
    }
