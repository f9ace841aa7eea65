/*
 * Base MonoBehaviour for every battle card. A click released over its collider invokes OnClick
 * with the card, which BattleManager uses to pair selections. It also keeps a buff list with
 * two-way ownership and a Pivot that the card snaps to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GameMain.Battle
{
    /// <summary>
    /// 抽象卡牌类
    /// </summary>
    [DisallowMultipleComponent]
    public abstract class Card : MonoBehaviour, IDisposable
    {
        [SerializeField] protected TMP_Text _attackDisplay;
        [SerializeField] protected TMP_Text _healthDisplay;

        [Space]
        [SerializeField] private Collider2D _collider;
        [SerializeField] protected Animator _animator;
        [SerializeField] protected SpriteRenderer _cardImage;

        private UnityEvent<Card> _onClick = new UnityEvent<Card>();
        public UnityEvent<Card> OnClick => _onClick;
        public abstract string State { get; set; }

        protected readonly List<Buff> _buffs = new List<Buff>();
        public List<Buff> Buffs => _buffs;

        protected Transform _pivot;
        /// <summary>
        /// Setting a pivot moves the card onto it at once, so callers wanting another spot set
        /// position afterwards. Dispose in subclasses clears _pivot directly, bypassing this
        /// setter.
        /// </summary>
        public Transform Pivot { get => _pivot; set { _pivot = value; transform.position = _pivot.position; } }

        public SpriteRenderer CardImage => _cardImage;

        protected virtual void Awake()
        {
            // These replace any Inspector values with the components on this GameObject.
            _collider = GetComponent<Collider2D>();
            _animator = GetComponent<Animator>();
        }

        protected virtual void Start()
        {
            UpdateDisplayData();
        }

        public void AddBuff(Buff buff)
        {
            _buffs.Add(buff);
            // Owner lets the buff remove itself when it expires. RemoveBuff clears Owner, which
            // makes the buff unsubscribe at the next round end.
            buff.Owner = this;
        }

        public void RemoveBuff(Buff buff)
        {
            _buffs.Remove(buff);
            buff.Owner = null;
        }

        public abstract void UpdateDisplayData();

        #region 点击监听

        protected virtual void OnMouseUpAsButton()
        {
            _onClick.Invoke(this);
        }

        #endregion

        #region 释放

        public abstract void Dispose();

        #endregion
    }
}
