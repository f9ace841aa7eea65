/*
 * Declares a parameterless Therapy action, which TherapyCard uses to heal itself.
 */
using UnityEngine;

namespace GameMain.Battle
{
    public interface ITherapyable
    {
        public void Therapy();
    }
}
