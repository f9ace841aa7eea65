/*
 * Lets a card hand out a Buff and read or trigger its animation state.
 */
using UnityEngine;

namespace GameMain.Battle
{
    public interface IBuffSetter
    {
        Buff Buff { get; }
        string State { get; set; }
    }
}
