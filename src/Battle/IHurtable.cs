/*
 * Exposes readable and writable health for cards that can take damage.
 */
using UnityEngine;

namespace GameMain.Battle
{
    public interface IHurtable
    {
        public int HealthValue { get; set; }
    }
}
