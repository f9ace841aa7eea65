/*
 * A treat card that sits in a card list and hands out a buff adding one health, with RoundTotal
 * set to 0. Its display shows that fixed heal amount, and its animation state works like the other
 * cards'.
 */
using UnityEngine;
using TMPro;

namespace GameMain.Battle
{
    public class TreatCard : Card, IInCardList, IBuffSetter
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
                // A new Buff is built on every read, so no two callers share one instance.
                var result = new Buff();
                result.RoundTotal = 0;
                result.HealthUpValue = 1;
                return result;
            }
        }

        public override void UpdateDisplayData()
        {
            if (_healthDisplay != null)
            {
                // Fixed text that matches the HealthUpValue set in Buff.
                _healthDisplay.text = 1.ToString();
            }
        }

        public void SetTriggerForBubble(string name)
        {
            if (_bubble != null)
            {
                _bubble.SetTrigger(name);
            }
        }

        public override void Dispose()
        {
            _pivot = null;
        }
    }
}
