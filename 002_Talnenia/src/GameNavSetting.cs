/*
 * Bit-mask constants: every value but NAV_NOTHING sets bit 3, some adding bit 0, bit 1 or both.
 */
using UnityEngine;

public static class GameNavSetting {
    public static int NAV_NOTHING = 0;
    public static int NAV_EVERYTHING = 1 << 3;
    public static int NAV_DEFAULT = 1 << 3 | 1 << 0;
    public static int NAV_NOTWALKBLE = 1 << 3 | 1 << 1;
    public static int NAV_JUMP = 1 << 3 | 1 << 1 | 1 << 0;
}
