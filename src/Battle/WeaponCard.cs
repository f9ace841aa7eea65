/*
 * A weapon card that sits in a card list and hands out a buff doubling attack, with RoundTotal set
 * to 998. On a HeroCard, that multiplier buff is removed the first time its attack value is read.
 */
using UnityEngine;
using TMPro;

namespace GameMain.Battle
{
    public class WeaponCard : Card, IInCardList, IBuffSetter
    {
        private bool _floating;
        [SerializeField] private Animator _bubble;
        
        public bool Floating
        {
            get => _floating;
            set => _floating = value;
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

        public Buff Buff 
        {
            get 
            {
                // A fresh Buff is built on each read; the x2 label in UpdateDisplayData matches
                // this AttackMultiValue.
                var result = new Buff();
                result.RoundTotal = 998;
                result.AttackMultiValue = 2;
                return result;
            }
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
                _attackDisplay.text = "x2";
            }
        }

        public override void Dispose()
        {
            _pivot = null;
        }
    }
}
