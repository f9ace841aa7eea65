/*
 * A monster card with a fixed base attack changed by buffs, and health capped at its starting
 * value. AttackValue applies multiplier, flat-up and flat-down buffs in that order, with no
 * randomness. It removes no buffs, so the card can read it for display as often as it needs. The
 * card can sit in a card list and fires bubble triggers on a separate Animator.
 */
using UnityEngine;
using TMPro;

namespace GameMain.Battle
{
    public class MonsterCard : Card, IInCardList, IAttackable, IHurtable
    {
        [SerializeField] protected bool _floating;
        [SerializeField] private string _monsterName = "";
        [Space]
        [SerializeField] private int _attackValueBasic = 1;
        [SerializeField] private int _healthValueBasic = 3;
        private int _healthValueCurr;
        /// <summary>
        /// Optional; triggers aimed at it are skipped when it is unassigned.
        /// </summary>
        [SerializeField] private Animator _bubble;

        public bool Floating
        {
            get => _floating;
            set => _floating = value;
        }

        public int AttackValue
        {
            get
            {
                // Example: base 1 with a x2 buff, a +1 buff and a -3 buff gives 2, then 3, then 0
                // after clamping.
                int attackValue = _attackValueBasic;

                foreach (var buff in _buffs)
                {
                    if (buff.AttackMultiValue > 0)
                    {
                        attackValue = (int)(attackValue * buff.AttackMultiValue);
                    }
                }
                foreach (var buff in _buffs)
                {
                    if (buff.AttackUpValue > 0)
                    {
                        attackValue += buff.AttackUpValue;
                    }
                }
                foreach (var buff in _buffs)
                {
                    if (buff.AttackDownValue > 0)
                    {
                        attackValue -= buff.AttackDownValue;
                    }
                }

                if (attackValue < 0)
                {
                    attackValue = 0;
                }
                
                return attackValue;
            }
        }
        public int HealthValue
        {
            get => _healthValueCurr;
            // Unlike HeroCard, no buff can block a hit here. Values above _healthValueBasic are
            // ignored, so healing at full health does nothing.
            set
            {
                if (value <= _healthValueBasic)
                {
                    _healthValueCurr = value;
                }
                if (_healthValueCurr < 0)
                {
                    _healthValueCurr = 0;
                }
            }
        }

        public override string State
        {
            get
            {
                if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Action"))
                {
                    return "Action";
                }

                return "Normal";
            }
            set
            {
                _animator.SetTrigger(value);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _healthValueCurr = _healthValueBasic;
        }

        public void SetTriggerForBubble(string name)
        {
            if (_bubble != null)
            {
                _bubble.SetTrigger(name);
            }
        }

        public override void UpdateDisplayData()
        {
            if (_attackDisplay != null)
            {
                // Reading AttackValue has no side effects here, unlike on HeroCard.
                _attackDisplay.text = AttackValue.ToString();
            }
            if (_healthDisplay != null)
            {
                // Shows current health only, without the max.
                _healthDisplay.text = HealthValue.ToString();
            }
        }

        public override void Dispose()
        {
            // Only clears the pivot reference.
            _pivot = null;
        }
    }
}
