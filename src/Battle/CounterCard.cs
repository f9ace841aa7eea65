/*
 * MonsterCard that strikes back: Counter takes one health from the attacker when it is a HeroCard.
 */
using UnityEngine;

namespace GameMain.Battle
{
    public class CounterCard : MonsterCard, ICounterable
    {
        public void Counter(Card card)
        {
            HeroCard hero = card as HeroCard;
            if (hero != null)
            {
                hero.HealthValue -= 1;
            }
        }
    }
}
