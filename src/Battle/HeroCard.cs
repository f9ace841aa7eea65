/*
 * A hero card whose attack is rolled and shaped by buffs every time it is read, and whose health
 * loses value unless a buff blocks the next hit. Reading AttackValue adds a random bonus, then
 * applies multiplier, flat-up and flat-down buffs in that order. It also spends the multiplier
 * buffs and caches the result for display. Writes to HealthValue pass the block check and the
 * max-health rule, and Awake fills health to the max.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace GameMain.Battle
{
    public class HeroCard : Card, IAttackable, IHurtable
    {
        [SerializeField] private string _heroName = "";
        [SerializeField] private bool _floating;
        [Space]
        [SerializeField] private int _attackValueBasic = 1;
        [SerializeField] private int _attackValueAmpli = 1;
        [SerializeField] private int _healthValueBasic = 3;
        /// <summary>
        /// Set to _healthValueBasic in Awake; the HealthValue setter keeps it between 0 and that
        /// value.
        /// </summary>
        private int _healthValueCurr;
        /// <summary>
        /// The last rolled attack, which UpdateDisplayData shows without rolling again.
        /// </summary>
        private int _lastAttack;

        public bool Floating
        {
            get => _floating;
            set => _floating = value;
        }
        public string HeroName => _heroName;
        public int AttackValue 
        { 
            // Each read rolls again and removes multiplier buffs, so read it once per attack.
            get 
            {
                _lastAttack = GetAttackValue();
                return _lastAttack;
            }
        }
        public int HealthValue 
        {
            get => _healthValueCurr;
            set 
            {
                // Any drop in health is cancelled when some buff has ResistNextAttack, and the
                // flag is then cleared on every buff, so one block covers one hit.
                if (value < _healthValueCurr) 
                {
                    foreach (var buff in _buffs) 
                    {
                        if (buff.ResistNextAttack) 
                        {
                            foreach (var item in _buffs) 
                            {
                                item.ResistNextAttack = false;
                            }
                            return;
                        }
                    }
                }

                // Values above the max are ignored, not capped: at 3/3, setting 5 leaves 3.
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
                // Only the Action state on layer 0 is reported; every other state counts as
                // Normal.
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

        public override void UpdateDisplayData()
        {
            if (_attackDisplay != null)
            {
                // Uses the cached roll, because reading AttackValue here would roll again and
                // consume buffs.
                _attackDisplay.text = _lastAttack.ToString();
            }
            if (_healthDisplay != null)
            {
                _healthDisplay.text = HealthValue.ToString() + "/" + _healthValueBasic.ToString();
            }
        }

        private int GetAttackValue()
        {
            int attackValue = _attackValueBasic;
            List<Buff> removeList = new List<Buff>();

            // Random.Range with ints excludes the upper bound, so this adds 0 to
            // _attackValueAmpli. Example: basic 1, ampli 1, roll 1, one x2 buff and one +1 buff
            // gives 2, then 4, then 5.
            attackValue += Random.Range(0, _attackValueAmpli + 1);

            foreach (var buff in _buffs)
            {
                if (buff.AttackMultiValue > 0)
                {
                    attackValue = (int)(attackValue * buff.AttackMultiValue);
                    removeList.Add(buff);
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

            // Multiplier buffs are removed only after all three passes, so _buffs is not changed
            // while it is being enumerated.
            foreach (var buff in removeList)
            {
                RemoveBuff(buff);
            }
            
            if (attackValue < 0)
            {
                attackValue = 0;
            }

            return attackValue;
        }

        public override void Dispose()
        {
            // Only drops the pivot reference; the hero keeps its buffs and health.
            _pivot = null;
        }
    }
}
