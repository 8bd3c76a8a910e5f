/*
 * Keeps each enemy type's stats as public static fields of a nested class. ConfigBase lists these
 * classes under names like Units.Rocky, and GetProperty reads one field by name and casts it, so
 * field names and types here must match what callers request.
 */
using UnityEngine;

namespace Global.Config
{
    /// <summary>
    /// Stats of each enemy type; the encyclopedia lists them by priority.
    /// </summary>
    public static class Units
    {
        /// <summary>
        /// Only this type has healingPower, waitBeforeHealTime and a Vector2 range; asking another
        /// type for them finds no field.
        /// </summary>
        public static class Pneumococcus
        {
            public static float lives = 60f;
            public static float attack = 4f;
            public static float defense = 1f;
            public static float teleportWeight = 1f;
            public static float speed = 0.5f;
            public static float oxygenAddition = 12f;
            public static int livesAttack = 1;
            public static int priority = 3;
            public static float healingPower = 15f;
            public static float waitBeforeHealTime = 3f;
            public static Vector2 range = new Vector2(1.2f, 1.2f);
        }

        public static class Rabies_Mini
        {
            public static float lives = 30f;
            public static float attack = 3f;
            public static float defense = 0f;
            public static float teleportWeight = 1f;
            public static float speed = 0.9f;
            public static float oxygenAddition = 6f;
            public static int livesAttack = 1;
            public static int priority = 2;
        }

        public static class Rocky
        {
            public static float lives = 300f;
            public static float attack = 1000f;
            /// <summary>
            /// Under EnemyUnit.Hit's rule each hit loses defense first: a hit of 10 against 5 costs
            /// 5 lives, and hits of 5 or less cost none.
            /// </summary>
            public static float defense = 5f;
            public static float teleportWeight = 3f;
            public static float speed = 0.3f;
            public static float oxygenAddition = 40f;
            public static int livesAttack = 3;
            /// <summary>
            /// The priorities 1 to 5 are each used once across the five types, so sorting by
            /// priority has no ties.
            /// </summary>
            public static int priority = 5;
        }

        public static class Tuberculosis
        {
            public static float lives = 80f;
            public static float attack = 6f;
            public static float defense = 2f;
            public static float teleportWeight = 2f;
            public static float speed = 0.4f;
            public static float oxygenAddition = 15f;
            public static int livesAttack = 2;
            public static int priority = 1;
        }

        public static class Volt
        {
            public static float lives = 120f;
            public static float attack = 8f;
            public static float defense = 3f;
            public static float teleportWeight = 2f;
            public static float speed = 0.6f;
            public static float oxygenAddition = 20f;
            public static int livesAttack = 2;
            public static int priority = 4;
        }
    }
}
