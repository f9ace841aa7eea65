/*
 * A monster that adds one health to itself; at full health the increase is ignored.
 */
using UnityEngine;
using TMPro;

namespace GameMain.Battle
{
    public class TherapyCard : MonsterCard, ITherapyable
    {
        public void Therapy()
        {
            HealthValue += 1;
        }
    }
}
