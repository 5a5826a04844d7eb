/// <summary>
/// Tuning values for the play scene: the hint count, pick and cursor distances, and the durations
/// and lengths of the cursor tangle effect. All are compile-time constants except PUZZLE_METER and
/// LINE_LOSSY_SCALE_WIDTH, which are static fields that can change at run time.
/// </summary>
public static class Constants
{
    public static class PlayScene
    {
        public const int SHOW_HINT_NUMBER = 3;
        public const float PICK_DIST_MAX = 0.5f;
        public const float CURSOR_TARGET_LIMIT = 0.5f;
        public const float MINIMUM_DISTANCE_WITH_DOT = 0.4f;
        public const float CURSOR_Y_OFFSET = 0f;

        public static float PUZZLE_METER = 100f;
        public static float LINE_LOSSY_SCALE_WIDTH = 0.1f;

        public static class CursorTangleTangle
        {
            public const float START_DURATION = 0.1f;
            public const float MULTIPLIER_DURATION = 0.8f;
            public const float MULTIPLIER_LENGTH = 0.5f;
            public const float MAX_LENGTH = 0.5f;
            public const float SUBTRACTOR_LENGTH = 0.1f;
            public const float BOUNDARY_OF_TRANSITION = 0.1f;
            public const float BOUNDDARY_OF_END = 0.01f;
        }
    }
}
