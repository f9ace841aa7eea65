/*
 * Runs one battle from the level data that LevelDataBridge carries over. Each round the player
 * clicks twice to swap two heroes, swap two row cards, or move one card between the upper and
 * lower rows. When that move ends, RoundCharge makes the front card act on the hero in its row: a
 * monster trades blows with that hero, while a buff card hands it a Buff and leaves. RoundSettle
 * then applies buff health, fires the round-end event and refills and re-slots the row.
 * ListMoveAndNextRound either shows the win panel or starts a new round, and a hero at zero health
 * ends the game as a loss.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameMain.Home;
using ZalviZa.Utility;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace GameMain.Battle
{
    /// <summary>
    /// 对战管理
    /// </summary>
    public class BattleManager : MonoSingleton<BattleManager>
    {
        /// <summary>
        /// Index 0 always holds the hero on the first hero pivot, because a hero exchange swaps the
        /// pivots and the array slots together.
        /// </summary>
        [SerializeField] private HeroCard[] _heroes = new HeroCard[2];
        /// <summary>
        /// Cards still to be fought, in order. Index 0 is the front card and is removed when that
        /// card is consumed, so the player wins when this list is empty.
        /// </summary>
        [SerializeField] private List<Card> _cardPrefabList = new List<Card>();

        /// <summary>
        /// Child 0 holds the two hero pivots, child 1 the upper-row slots and child 2 the lower-row
        /// slots. The lower row's child count is how many cards are shown at once.
        /// </summary>
        [SerializeField] private Transform _cardPivots;
        /// <summary>
        /// Parent of the live card instances. Its child order is kept equal to slot order, so child
        /// 0 is the card that acts.
        /// </summary>
        [SerializeField] private Transform _listContainer;
        /// <summary>
        /// Counts consumed cards. Only Start reads it, and it is still zero there.
        /// </summary>
        private int _listPointer;

        [SerializeField] private Image _fullScreenFlash;

        [Space]
        [SerializeField] private Canvas _endPanel;
        [SerializeField] private RectTransform _badEnd;
        [SerializeField] private RectTransform _happyEnd;

        /// <summary>
        /// Holds the first click of a pair. RoundBegin resets it each round.
        /// </summary>
        private Card[] _cardsSelected;
        private bool _isFeedingBack;

        /// <summary>
        /// Invoked once per RoundSettle. Every Buff subscribes to it on construction to count down
        /// its rounds.
        /// </summary>
        private UnityEvent _roundEndUpEvent = new UnityEvent();
        public UnityEvent RoundEndUpEvent => _roundEndUpEvent;

        private void Start()
        {
            //从上一场景获取对局数据
            _cardPrefabList = LevelDataBridge.Instance.data.cards;
            //初始化UI
            _endPanel.gameObject.SetActive(false);
            _badEnd.gameObject.SetActive(false);
            _happyEnd.gameObject.SetActive(false);
            //初始生产卡牌
            _heroes[0].Pivot = _cardPivots.GetChild(0).GetChild(0);
            _heroes[1].Pivot = _cardPivots.GetChild(0).GetChild(1);
            // Spawns one card per lower-row slot, or fewer when fewer cards remain. With 4 slots
            // and 6 cards, i runs from 0 to 3; with 4 slots and 2 cards, from 0 to 1.
            for (int i = _listPointer; i < (_cardPivots.GetChild(2).childCount > _cardPrefabList.Count ? _cardPrefabList.Count : _cardPivots.GetChild(2).childCount); i++)
            {
                //游戏对象生产
                GameObject card = Instantiate(_cardPrefabList[i].gameObject);
                // Assigning the parent appends the card as the last child, so child order matches
                // i.
                card.transform.parent = _listContainer;                            //家族归属
                // Floating at this point comes from the prefab, so this row choice only fixes the
                // slot index. SetFloatingDirectly then applies the level's flag for this card and
                // places it.
                card.GetComponent<IInCardList>().Pivot = _cardPivots.GetChild(card.GetComponent<IInCardList>().Floating ? 1 : 2).GetChild(i);     //卡牌坐标
                //卡牌属性
                SetFloatingDirectly(card.GetComponent<IInCardList>(), LevelDataBridge.Instance.data.floatings[i]);
            }
            //新的一轮开始
            MonoSingleton<Guidance>.Instance.Show();
            RoundBegin();
        }

        private void RoundBegin()
        {
            //初始化对局数据
            _isFeedingBack = false;
            // A new array drops any pick left over from the previous round.
            _cardsSelected = new Card[2];
            //初始设置
            foreach (var hero in _heroes)
            {
                // Clearing before adding keeps a single OnPlayerSelect per card across rounds. A
                // card spawned during the last settle gets its listener here.
                hero.OnClick.RemoveAllListeners();
                hero.OnClick.AddListener(OnPlayerSelect);
            }
            var cardList = _listContainer.GetComponentsInChildren<Card>();
            foreach (var card in cardList)
            {
                card.OnClick.RemoveAllListeners();
                card.OnClick.AddListener(OnPlayerSelect);
            }
        }

        #region 玩家操作与结算
        /// <summary>
        /// 玩家进行点击操作后调用
        /// </summary>
        /// <param name="card"></param>
        private void OnPlayerSelect(Card card)
        {
            // Set only when the second click forms a valid pair.
            bool isFeedingBack = false;
            //处理第一次选择
            if (_cardsSelected[0] == null)
            {
                // The first click is only remembered; nothing moves until a second click.
                _cardsSelected[0] = card;
                return;
            }
            //处理满足条件的第二次选择
            if (_cardsSelected[0] is IInCardList && card is IInCardList)        //卡牌
            {
                // Clicking the same row card twice also lands here, and Exchange treats card1 ==
                // card2 as a move between rows.
                isFeedingBack = true;                                           //已满足条件
                StartCoroutine(Exchange((IInCardList)_cardsSelected[0], (IInCardList)card));
            }
            else if (_cardsSelected[0] is HeroCard && card is HeroCard && _cardsSelected[0] != card)    //英雄标志
            {
                // Reached only for two different heroes. A hero paired with a row card, or the
                // same hero clicked twice, goes to the invalid branch below.
                isFeedingBack = true;                                           //已满足条件
                StartCoroutine(Exchange((HeroCard)_cardsSelected[0], (HeroCard)card));
            }
            //恢复按钮可操作
            if (isFeedingBack)
            {
                // Input stays off while the move animates. RoundBegin turns it back on, and that
                // never happens once the game is won or lost.
                foreach (var hero in _heroes)
                {
                    hero.OnClick.RemoveListener(OnPlayerSelect);
                }
                var cardList = _listContainer.GetComponentsInChildren<Card>();
                foreach (var c in cardList)
                {
                    c.OnClick.RemoveListener(OnPlayerSelect);
                }
                _isFeedingBack = true;
            }
            //无效点击
            else
            {
                // The first pick stays stored, so the next click is paired with it again.
                Debug.Log("前置条件不满足。");
            }
        }
        /// <summary>
        /// 操作卡牌后调用
        /// </summary>
        public IEnumerator Exchange(IInCardList card1, IInCardList card2)
        {
            // Every move here lasts 0.8 s, with time / 0.8 rising from 0 toward 1. The final
            // position is set after each loop because the last frame stops short of 1.
            float time = 0;

            if (card1 != null && card1 == card2)
            {
                bool wasFloating = card1.Floating;
                // The slot index is the same in both rows and comes from the pivot's place among
                // its siblings.
                int slotIndex = card1.Pivot.GetSiblingIndex();
                //设置新属性
                card1.Floating = !card1.Floating;
                // Floating has already been flipped. If the card was floating, it goes from the
                // upper slot to the lower one with the bubble breaking; otherwise it goes from
                // lower to upper with the bubble appearing.
                if (wasFloating)    //已和下层交换
                {
                    card1.SetTriggerForBubble("Break");
                    AudioManager.Instance.PlayBubbleBroken();
                    while (time < 0.8f)
                    {
                        (card1 as Card).transform.position = Vector3.Lerp(_cardPivots.GetChild(1).GetChild(slotIndex).position, _cardPivots.GetChild(2).GetChild(slotIndex).position, time / 0.8f);
                        time += Time.deltaTime;
                        yield return null;
                    }
                    (card1 as Card).transform.position = _cardPivots.GetChild(2).GetChild(slotIndex).position;
                }
                else                //未和下层交换
                {
                    card1.SetTriggerForBubble("Appear");
                    AudioManager.Instance.PlayBubbleAppear();
                    while (time < 0.8f)
                    {
                        (card1 as Card).transform.position = Vector3.Lerp(_cardPivots.GetChild(2).GetChild(slotIndex).position, _cardPivots.GetChild(1).GetChild(slotIndex).position, time / 0.8f);
                        time += Time.deltaTime;
                        yield return null;
                    }
                    (card1 as Card).transform.position = _cardPivots.GetChild(1).GetChild(slotIndex).position;
                }
            }
            else
            {
                //位置获取
                int i = card1.Pivot.GetSiblingIndex();
                int j = card2.Pivot.GetSiblingIndex();
                // Each card slides along its own row to the other card's slot, so a swap keeps
                // each card's Floating. For example, a floating card at slot 0 and a lower card at
                // slot 2 end at upper slot 2 and lower slot 0.
                while (time < 0.8f)
                {
                    if (card1.Floating)
                    {
                        (card1 as Card).transform.position = Vector3.Lerp(_cardPivots.GetChild(1).GetChild(i).position, _cardPivots.GetChild(1).GetChild(j).position, time / 0.8f);
                    }
                    else
                    {
                        (card1 as Card).transform.position = Vector3.Lerp(_cardPivots.GetChild(2).GetChild(i).position, _cardPivots.GetChild(2).GetChild(j).position, time / 0.8f);
                    }
                    if (card2.Floating)
                    {
                        (card2 as Card).transform.position = Vector3.Lerp(_cardPivots.GetChild(1).GetChild(j).position, _cardPivots.GetChild(1).GetChild(i).position, time / 0.8f);
                    }
                    else
                    {
                        (card2 as Card).transform.position = Vector3.Lerp(_cardPivots.GetChild(2).GetChild(j).position, _cardPivots.GetChild(2).GetChild(i).position, time / 0.8f);
                    }
                    time += Time.deltaTime;
                    yield return null;
                }
                // Pivot is set to a lower-row slot, and the Pivot setter snaps the card there. The
                // next line then puts a floating card on the upper slot at the same index.
                if(card1.Floating)
                {
                    card1.Pivot = _cardPivots.GetChild(2).GetChild(j);
                    (card1 as Card).transform.position = _cardPivots.GetChild(1).GetChild(j).position;
                }
                else
                {
                    card1.Pivot = _cardPivots.GetChild(2).GetChild(j);
                    (card1 as Card).transform.position = _cardPivots.GetChild(2).GetChild(j).position;
                }
                if (card2.Floating)
                {
                    card2.Pivot = _cardPivots.GetChild(2).GetChild(i);
                    (card2 as Card).transform.position = _cardPivots.GetChild(1).GetChild(i).position;
                }
                else
                {
                    card2.Pivot = _cardPivots.GetChild(2).GetChild(i);
                    (card2 as Card).transform.position = _cardPivots.GetChild(2).GetChild(i).position;
                }
            }
            // Reorders the container's children by pivot slot index, so after a swap the card now
            // in slot 0 becomes child 0, the one RoundCharge uses.
            foreach (var card in _listContainer.GetComponentsInChildren<Card>())
            {
                card.transform.SetSiblingIndex(card.Pivot.GetSiblingIndex());
            }
            RoundCharge();
        }
        public IEnumerator Exchange(HeroCard card1, HeroCard card2)
        {
            float time = 0;
            while (time < 0.8f)
            {
                // Both lerp ends are read from the pivots, which stay put until the swap below.
                card1.transform.position = Vector3.Lerp(card1.Pivot.position, card2.Pivot.position, time / 0.8f);
                card2.transform.position = Vector3.Lerp(card2.Pivot.position, card1.Pivot.position, time / 0.8f);
                time += Time.deltaTime;
                yield return null;
            }
            //两个英雄实例的交换
            Transform temp = card1.Pivot;
            // The Pivot setter snaps each hero onto its new pivot, which finishes the slide.
            card1.Pivot = card2.Pivot;
            card2.Pivot = temp;
            //两个英雄标记的交换，以便后续在索引[0]的英雄是上层英雄
            HeroCard tempCard = _heroes[0];
            _heroes[0] = _heroes[1];
            _heroes[1] = tempCard;
            //英雄属性的交换，英雄在上下层时，属性互补
            _heroes[0].Floating = !_heroes[0].Floating;
            _heroes[1].Floating = !_heroes[1].Floating;
            RoundCharge();
        }

        /// <summary>
        /// 结算完成后，修改――实际操作过后的卡牌集执行对应行为
        /// </summary>
        public void RoundCharge()
        {
            // Only the front card (child 0) acts each round. If nothing starts here, RoundBegin is
            // never reached.
            if (_listContainer.GetChild(0).GetComponent<Card>() != null)
            {
                // IHurtable is tested first, so a card that is both hurtable and a buff setter is
                // treated as an attacker. Either kind is cast to IInCardList to read its row.
                if (_listContainer.GetChild(0).GetComponent<Card>() is IHurtable)                        //卡牌是攻击性卡牌
                {
                    if ((_listContainer.GetChild(0).GetComponent<Card>() as IInCardList).Floating)     //与上层卡牌同层
                    {
                        // Picks the hero on the card's row. For a floating card that is _heroes[0]
                        // if it floats, otherwise _heroes[1]; for a lower card it is the reverse.
                        // Only _heroes[0].Floating is read.
                        if (_heroes[0].Floating)
                        {
                            StartCoroutine(HeroAction(_heroes[0], _listContainer.GetChild(0).GetComponent<Card>() as IHurtable));
                        }
                        else
                        {
                            StartCoroutine(HeroAction(_heroes[1], _listContainer.GetChild(0).GetComponent<Card>() as IHurtable));
                        }
                    }
                    else                                                                      //与下层卡牌同层
                    {
                        if (_heroes[0].Floating)
                        {
                            StartCoroutine(HeroAction(_heroes[1], _listContainer.GetChild(0).GetComponent<Card>() as IHurtable));
                        }
                        else
                        {
                            StartCoroutine(HeroAction(_heroes[0], _listContainer.GetChild(0).GetComponent<Card>() as IHurtable));
                        }
                    }
                }
                else if (_listContainer.GetChild(0).GetComponent<Card>() is IBuffSetter)               //卡牌是增益性卡牌
                {
                    // Uses the same row matching as the attacker branch. A front card that is
                    // neither IHurtable nor IBuffSetter starts no coroutine.
                    if ((_listContainer.GetChild(0).GetComponent<Card>() as IInCardList).Floating)     //与上层卡牌同层
                    {
                        if (_heroes[0].Floating)
                        {
                            StartCoroutine(HeroAction(_heroes[0], _listContainer.GetChild(0).GetComponent<Card>() as IBuffSetter));
                        }
                        else
                        {
                            StartCoroutine(HeroAction(_heroes[1], _listContainer.GetChild(0).GetComponent<Card>() as IBuffSetter));
                        }
                    }
                    else                                                                      //与下层卡牌同层
                    {
                        if (_heroes[0].Floating)
                        {
                            StartCoroutine(HeroAction(_heroes[1], _listContainer.GetChild(0).GetComponent<Card>() as IBuffSetter));
                        }
                        else
                        {
                            StartCoroutine(HeroAction(_heroes[0], _listContainer.GetChild(0).GetComponent<Card>() as IBuffSetter));
                        }
                    }
                }
            }
        }

        public IEnumerator HeroAction(HeroCard hero, IHurtable card)
        {
            // The first loop waits until State reads Action and the second until it no longer
            // does, so damage lands when the swing ends while Flash runs alongside.
            hero.State = "Action";
            while (hero.State != "Action")
                yield return null;
            //发起攻击
            AudioManager.Instance.PlayCardAttack();
            //开始闪烁动画
            StartCoroutine(Flash(card as Card));
            //等待攻击动作播放完毕，基本就和闪烁动画时长一致
            while (hero.State == "Action")
                yield return null;
            //应用效果
            card.HealthValue -= hero.AttackValue;       //应用攻击数值
            // Damage is applied before the counter, so a counter still fires on a blow that kills
            // the card. Only this counter path checks the hero's health.
            if (card is ICounterable)
            {
                (card as ICounterable).Counter(hero);          //如果卡牌可以反击，应用反击数值
                if (hero.HealthValue <= 0)
                {
                    //玩家没有获胜条件了，游戏结束，玩家输了
                    hero.transform.parent = null;
                    Destroy(hero.gameObject);
                    ShowEndPanel(false);
                    // The game is over: no strike back, no new round.
                    (card as Card).UpdateDisplayData();
                    yield break;
                }
            }
            //更新显示
            hero.UpdateDisplayData();
            (card as Card).UpdateDisplayData();
            // A surviving card gets a Therapy call if it supports it, then strikes back through
            // MonsterAction.
            if (card.HealthValue > 0)       //怪物卡牌还存活，开始怪物攻击动作
            {
                //猪猪触发
                if (card is ITherapyable)
                {
                    (card as ITherapyable).Therapy();
                }
                hero.UpdateDisplayData();
                (card as Card).UpdateDisplayData();
                StartCoroutine(MonsterAction(card as MonsterCard, hero));
            }
            else                            //怪物卡牌死了，进入下个回合
            {
                // The prefab list and the level's floating flags are both indexed from the front,
                // so each drops entry 0 to stay aligned with the live row.
                _listPointer++;
                _cardPrefabList.RemoveAt(0);
                LevelDataBridge.Instance.data.floatings.RemoveAt(0);
                (card as Card).transform.parent = null;
                // Destroy takes effect only at the end of the frame. The card was unparented just
                // before so that RoundSettle already sees the smaller child count.
                Destroy((card as Card).gameObject);
                RoundSettle();
            }
        }

        public IEnumerator HeroAction(HeroCard hero, IBuffSetter card)
        {
            // For the buff cards, State sets their own animator trigger, and the same two waits
            // bracket the Action state.
            card.State = "Action";
            AudioManager.Instance.PlayGettingProperty();
            while (card.State != "Action")
                yield return null;
            //发起效果
            while (card.State == "Action")
                yield return null;
            //添加更改属性的buff
            hero.AddBuff(card.Buff);
            //更新显示，卡牌弹出
            hero.UpdateDisplayData();
            (card as Card).UpdateDisplayData();
            // From here on the buff card is consumed exactly as a defeated monster is.
            _listPointer++;
            _cardPrefabList.RemoveAt(0);
            LevelDataBridge.Instance.data.floatings.RemoveAt(0);
            (card as Card).transform.parent = null;
            Destroy((card as Card).gameObject);
            RoundSettle();
        }

        public IEnumerator MonsterAction(MonsterCard monster, IHurtable hero)
        {
            // The attack path with roles swapped. The hero is passed as IHurtable, so its
            // HealthValue drops directly, with no counter or therapy step.
            monster.State = "Action";
            while (monster.State != "Action")
                yield return null;
            //发起攻击
            AudioManager.Instance.PlayCardAttack();
            //开始闪烁动画
            StartCoroutine(Flash(hero as Card));
            //等待攻击动作播放完毕，基本就和闪烁动画时长一致
            while (monster.State == "Action")
                yield return null;
            //应用效果
            hero.HealthValue -= monster.AttackValue;       //应用攻击数值
                                                           //更新显示
            monster.UpdateDisplayData();
            (hero as Card).UpdateDisplayData();
            // At zero or below the hero is removed and the losing panel is shown. RoundSettle is
            // skipped, so buffs stop counting down.
            if (hero.HealthValue <= 0)
            {
                //玩家没有获胜条件了，游戏结束，玩家输了
                (hero as Card).transform.parent = null;
                Destroy((hero as Card).gameObject);
                ShowEndPanel(false);
                yield break;
            }
            RoundSettle();
        }

        /// <summary>
        /// 一轮结束后对buff做结算
        /// </summary>
        private void RoundSettle()
        {
            // Buff health runs before the round-end event, so a buff that expires this round still
            // takes effect one last time.
            BuffSettle(_heroes[0]);
            BuffSettle(_heroes[1]);
            // Each subscribed Buff counts down here and leaves its owner once its rounds run out.
            _roundEndUpEvent.Invoke();
            #region 生产卡牌
            //判断新生产
            bool needNewCard = false;
            // This flag only decides whether the row slides in. For example, 3 slots, 2 live cards
            // and 2 list entries give true (2 < 3 and 2 <= 2) even though nothing is spawned.
            if (_listContainer.childCount < _cardPivots.GetChild(2).childCount && _listContainer.childCount <= _cardPrefabList.Count)
            {
                needNewCard = true;
            }
            // i continues from the live card count because _cardPrefabList still lists the live
            // cards first. With 3 slots, 2 live cards and 4 entries, entry 2 is spawned.
            for (int i = _listContainer.childCount; i < (_cardPivots.GetChild(2).childCount > _cardPrefabList.Count ? _cardPrefabList.Count : _cardPivots.GetChild(2).childCount); i++)
            {
                //游戏对象生产
                GameObject card = Instantiate(_cardPrefabList[i].gameObject);
                card.transform.parent = _listContainer;                            //家族归属
                // Assigning the parent keeps world scale by changing localScale, so resetting it
                // gives the new card the container's scale.
                card.transform.localScale = Vector3.one;
                card.GetComponent<IInCardList>().Pivot = _cardPivots.GetChild(card.GetComponent<IInCardList>().Floating ? 1 : 2).GetChild(i);     //卡牌坐标
                //卡牌属性
                SetFloatingDirectly(card.GetComponent<IInCardList>(), LevelDataBridge.Instance.data.floatings[i]);
            }
            // Re-slots every live card to slot i in its own row, which moves the row forward one
            // place after the front card left. The Pivot setter moves each card at once.
            for (int i = 0; i < _listContainer.childCount; i++)
            {
                //调整坐标
                GameObject card = _listContainer.GetChild(i).gameObject;
                card.GetComponent<IInCardList>().Pivot = _cardPivots.GetChild(card.GetComponent<IInCardList>().Floating ? 1 : 2).GetChild(i);     //卡牌坐标
            }
            #endregion
            #region 移动
            StartCoroutine(ListMoveAndNextRound(needNewCard));
            #endregion
        }

        private IEnumerator ListMoveAndNextRound(bool needNewCard)
        {
            //移动
            float time = 0;
            // ori is tar plus 3 on x: tar (0,0,0) gives ori (3,0,0). The container jumps 3 to the
            // right and slides back over 1 s, so the re-slotted cards seem to come in from the
            // right.
            Vector3 ori = _listContainer.transform.localPosition - new Vector3(-3, 0, 0);
            Vector3 tar = _listContainer.transform.localPosition;
            if (needNewCard)
            {
                _listContainer.transform.localPosition = _listContainer.transform.localPosition - new Vector3(-3, 0, 0);
                while (time < 1f)
                {
                    _listContainer.transform.localPosition = Vector3.Lerp(ori, tar, time / 1f);
                    time += Time.deltaTime;
                    yield return null;
                }
                _listContainer.transform.localPosition = tar;
            }
            //是否胜利
            if(_cardPrefabList.Count <= 0)
            {
                // Winning means no cards remain in the list after settling.
                ShowEndPanel(true);
                yield break;
            }
            RoundBegin();
        }

        private void BuffSettle(HeroCard card)
        {
            foreach (var buff in card.Buffs)        //检查是否存在生命值buff
            {
                // Healing applies only to a living hero, while damage always applies. Several
                // buffs stack in list order.
                if (buff.HealthUpValue > 0 && card.HealthValue > 0)
                {
                    card.HealthValue += buff.HealthUpValue;
                }
                if (buff.HealthDownValue > 0)
                {
                    card.HealthValue -= buff.HealthDownValue;
                }
            }
            card.UpdateDisplayData();
        }

        #endregion

        #region Tool

        /// <summary>
        /// 闪烁效果
        /// </summary>
        private IEnumerator Flash(Card target)
        {
            // Two off/on blinks 0.1 s apart, 0.3 s in all. It runs on its own coroutine, in
            // parallel with the attacker's wait.
            target.CardImage.enabled = false;
            yield return new WaitForSeconds(0.1f);
            target.CardImage.enabled = true;
            yield return new WaitForSeconds(0.1f);
            target.CardImage.enabled = false;
            yield return new WaitForSeconds(0.1f);
            target.CardImage.enabled = true;
        }

        /// <summary>
        /// 仅设置属性，不执行游戏对象的转移。（一般为关卡初始化生产后的属性设置）
        /// </summary>
        /// <param name="card"></param>
        /// <param name="floating"></param>
        private void SetFloatingDirectly(IInCardList card, bool floating)
        {
            //顺序索引获取
            int slotIndex = card.Pivot.GetSiblingIndex();
            // slotIndex came from the current pivot, which may sit in either row. Only the
            // position moves here; the pivot stays where the caller put it.
            card.Floating = floating;
            if (floating)       //已和下层交换
            {
                // Plays the bubble appear trigger without the sound or slide that Exchange uses.
                card.SetTriggerForBubble("Appear");
                (card as Card).transform.position = _cardPivots.GetChild(1).GetChild(slotIndex).position;
            }
            else                //未和下层交换
            {
                (card as Card).transform.position = _cardPivots.GetChild(2).GetChild(slotIndex).position;
            }
        }

        public void BackToLevelChoose()
        {
            // The level data object held by LevelDataBridge, kept across scene loads, is destroyed
            // here.
            SceneManager.LoadScene(nameof(SceneName.LevelScene));
            Destroy(LevelDataBridge.Instance.data);
        }

        private void ShowEndPanel(bool playerWin)
        {
            // Shown for both a win and a loss, with one of the two end graphics enabled on top.
            _endPanel.gameObject.SetActive(true);
            if (playerWin)
            {
                _happyEnd.gameObject.SetActive(true);
            }
            else
            {
                _badEnd.gameObject.SetActive(true);
            }
        }


        #endregion
    }
}
