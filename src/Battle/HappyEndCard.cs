/*
 * Row card handled as a buff card with an empty effect. Reading Buff returns a new Buff with no
 * values set, and the card is consumed like any other buff card.
 */
using UnityEngine;

namespace GameMain.Battle
{
    public class HappyEndCard : Card, IInCardList, IBuffSetter
    {
        [SerializeField] private Animator _bubble;

        private bool _floating;
        public bool Floating
        {
            get => _floating;
            set => _floating = value;
        }

        public override string State
        {
            get
            {
                return _animator.GetCurrentAnimatorStateInfo(0).IsName("Action") ? "Action" : "Normal";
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
                // RoundTotal is never set, so the remaining count starts at 0. The first round end
                // takes it below zero and removes the buff from its owner.
                return new Buff();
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

        }

        public override void Dispose()
        {
            _pivot = null;
        }
    }
}
