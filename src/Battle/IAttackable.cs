/*
 * Exposes a read-only attack value for cards that can attack.
 */
using UnityEngine;

namespace GameMain.Battle
{
    public interface IAttackable
    {
        public int AttackValue { get; }
    }
}
