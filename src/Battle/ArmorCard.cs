/*
 * Row card that buffs the hero on its own row when it reaches the front. Each read of Buff builds
 * a new Buff that resists the next attack. BattleManager flips Floating and drives the bubble
 * animator, while State reads Action only while the main animator's base layer is in its Action
 * state.
 */
using UnityEngine;

namespace GameMain.Battle
{
    public class ArmorCard : Card, IInCardList, IBuffSetter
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
                Buff buff = new Buff();
                // The Buff setter adds one, so the buff holds 999 rounds and counts one down per
                // round end.
                buff.RoundTotal = 998;
                buff.ResistNextAttack = true;
                return buff;
            }
        }

        public override void UpdateDisplayData()
        {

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
