/*
 * Collision flags; all is -1, every bit set, so it covers player and enemy.
 */
using System;

namespace com.lordazo.shaqfu.CES.Components
{
    [Flags]
    public enum CollisionMask
    {
        none = 0,
        player = 1,
        enemy = 2,
        all = -1
    }
}
