using UnityEngine.Events;

namespace GameMain.Battle
{
    public class Buff
    {
        private Card _owner;
        public Card Owner { get => _owner; set => _owner = value; }

        private int _roundTotal;
        /// <summary>
        /// Stores one more than given, because the count drops on every round end. RoundTotal 2
        /// means the buff is removed on the third round end.
        /// </summary>
        public int RoundTotal { get => _roundTotal; set { _roundTotal = value + 1; _roundLeft = _roundTotal; } }
        private int _roundLeft;

        public int AttackUpValue { get; set; }
        public int AttackDownValue { get; set; }
        public float AttackMultiValue { get; set; }
        public int HealthUpValue { get; set; }
        public int HealthDownValue { get; set; }
        public bool ResistNextAttack { get; set; }

        public Buff()
        {
            // A Buff can only be built while a BattleManager exists. The listener is removed at
            // the first round end that finds the buff without an owner.
            BattleManager.Instance.RoundEndUpEvent.AddListener(OnRoundEnd);
        }

        private void OnRoundEnd()
        {
            _roundLeft--;       //剩余回合
            // If RoundTotal was never set, _roundLeft starts at 0, so an owned buff is removed at
            // the first round end. The null owner check stops a second removal.
            if (_roundLeft <= 0 && _owner != null)//回合总数结算
            {
                _owner.RemoveBuff(this);
            }
            if (_owner == null)
            {
                BattleManager.Instance.RoundEndUpEvent.RemoveListener(OnRoundEnd);
            }
        }
    }
}
