/*
 * Drives the game end to end as a player would: each test starts a level from space-separated card
 * words, sends command words, and checks the text screen returned by the last command. Sounds and
 * logged messages go to the console, so they are read from the captured console output instead of
 * from the screen. The helpers pick single lines out of a screen and parse numbers from them. The
 * tests pin card placement by row, swaps, row moves, fights, buffs, win and loss, scene changes,
 * and the arithmetic of attack, health and buff lifetimes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GameMain.Battle;
using GameMain.Home;
using UnityEngine;
using Xunit;

// The engine's state is static: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the example, as the player does: a level, then command words.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects everything written to the console during one test, including the "sound: ..." lines
    /// and logged messages.
    /// </summary>
    private readonly StringWriter _output = new StringWriter();

    public GameTests()
    {
        // Each test gets a new instance of this class, so every test reads only its own output;
        // the console is shared, which is why parallel runs are disabled.
        Console.SetOut(_output);
    }

    /// <summary>
    /// Starts the game afresh with the level and returns the screen after the last command.
    /// </summary>
    private static string Play(string level, params string[] commands)
    {
        // An empty level splits into an empty array, so "" starts a game with no cards.
        Game.Begin(level.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        return Do(commands);
    }

    /// <summary>
    /// Seeded with the current screen, so calling it with no commands returns that screen;
    /// otherwise each command's screen replaces the last and only the final one is returned.
    /// </summary>
    private static string Do(params string[] commands) => commands.Aggregate(Game.Screen(), (_, command) => Game.Do(command));

    /// <summary>
    /// Throws unless exactly one line starts with the prefix, so a missing or repeated hero or card
    /// fails the test here.
    /// </summary>
    private static string Line(string screen, string start) => screen.Split('\n').Single(line => line.StartsWith(start));

    /// <summary>
    /// Takes the first "Attack N" on the hero's line; if there is none, the empty group makes
    /// int.Parse throw.
    /// </summary>
    private static int Attack(string screen, string hero) => int.Parse(Regex.Match(Line(screen, "hero " + hero), "Attack (\\d+)").Groups[1].Value);

    [Fact]
    public void HomeScreenShowsTheVersionAndPlaysTheMusic()
    {
        Assert.Contains("version text: Version:" + Application.version + "_" + Application.platform, Play(""));
        // The music is reported to the console as a looping sound at half volume, not on the
        // screen.
        Assert.Contains("sound: Music (loop) at volume 0.5", _output.ToString());
    }

    [Fact]
    public void StartGivesTheBattleACopyOfTheLevel()
    {
        Assert.Contains("scene: BattleScene", Play("Weapon Monster", "start"));
        // Using card 0 changes only the battle's level data; the level held by Game keeps both
        // cards and both floatings.
        Do("guide", "card 0", "card 0");
        Assert.Single(LevelDataBridge.Instance.data.cards);
        Assert.Equal(2, Game.Level.cards.Count);
        Assert.Equal(2, Game.Level.floatings.Count);
    }

    [Fact]
    public void SelectLevelOpensTheLevelSceneAndExitQuits()
    {
        Assert.Contains("scene: LevelScene", Play("", "levels"));
        bool quit = false;
        Action onQuit = () => quit = true;
        // Application.quitting is static, so the handler is removed again before asserting,
        // leaving later tests unaffected.
        Application.quitting += onQuit;
        Play("", "exit");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void BattleSetsUpHeroesAndTheFirstCardsByRow()
    {
        // The caret puts a card in the raised row. Slots sit two units apart from x = 0, and only
        // four cards are laid out, so the fifth card, Therapy, gets no line.
        var screen = Play("Monster ^Weapon Counter Armor Therapy", "start");
        Assert.Contains("hero Knight: raised at (-3.00, 1.00, 0.00)", screen);
        Assert.Contains("hero Ranger: lowered at (-3.00, -1.00, 0.00)", screen);
        Assert.Contains("card 0 Monster(Clone): lowered at (0.00, -1.00, 0.00)", screen);
        Assert.Contains("card 1 Weapon(Clone): raised at (2.00, 1.00, 0.00)", screen);
        Assert.Contains("card 3 Armor(Clone): lowered at (6.00, -1.00, 0.00)", screen);
        Assert.DoesNotContain("card 4", screen);
        Assert.Contains("guide: shown", screen);
    }

    [Fact]
    public void GuideClosesAndStaysClosedInTheNextBattle()
    {
        Assert.Contains("guide: hidden", Play("", "start", "guide"));
        // Loading the home scene leaves no guide and no audio behind, yet the closed guide stays
        // closed when the next battle starts.
        Do("load HomeScene");
        Assert.True(Game.Guide == null && Game.Audio == null);
        Assert.Contains("guide: hidden", Do("start"));
    }

    [Fact]
    public void SwappingTwoCardsTradesSlotsAndChargesTheRound()
    {
        // The swapped cards keep their rows and trade x positions: Weapon stays raised but moves
        // to x = 6. The swap costs a round, and the Ranger drops from 3 to 2.
        var screen = Play("Monster ^Weapon Counter Armor", "start", "guide", "card 1", "card 3");
        Assert.Contains("card 1 Armor(Clone): lowered at (2.00, -1.00, 0.00)", screen);
        Assert.Contains("card 3 Weapon(Clone): raised at (6.00, 1.00, 0.00)", screen);
        Assert.Contains("Health 2/3", Line(screen, "hero Ranger"));
    }

    [Fact]
    public void ClickingACardTwiceMovesItToTheOtherRow()
    {
        var screen = Play("Monster Weapon Monster", "start", "guide", "card 1", "card 1");
        Assert.Contains("card 1 Weapon(Clone): raised at (2.00, 1.00, 0.00)", screen);
        Assert.Contains("sound: BubbleAppear", _output.ToString());
        Assert.Contains("Weapon(Clone): lowered", Do("card 1", "card 1"));
        Assert.Contains("sound: BubbleBroken", _output.ToString());
    }

    [Fact]
    public void SwappingHeroesKeepsTheRaisedHeroFirst()
    {
        var screen = Play("Monster", "start", "guide", "hero Knight", "hero Ranger");
        Assert.Contains("hero Ranger: raised at (-3.00, 1.00, 0.00)", screen);
        Assert.Contains("hero Knight: lowered at (-3.00, -1.00, 0.00)", screen);
        Assert.Equal("Ranger", Game.Heroes[0].HeroName);
    }

    [Fact]
    public void AnImpossibleMoveIsLoggedAndKeepsTheFirstPick()
    {
        // Knight then card 0 is rejected with the logged message, but the Knight stays picked, so
        // picking the Ranger next swaps the two heroes.
        Play("Monster Monster", "start", "guide", "hero Knight", "card 0");
        Assert.Contains("前置条件不满足。", _output.ToString());
        Assert.Contains("hero Ranger: raised", Do("hero Ranger"));
    }

    [Fact]
    public void TheHeroOnTheFrontCardsRowFightsItUntilItLeaves()
    {
        var screen = Play("Monster Monster Monster Monster ^Therapy", "start", "guide", "card 1", "card 2");
        // The Ranger faces card 0 in its lowered row. After one round the monster has 3 minus the
        // Ranger's attack left, and the Ranger has lost one health.
        Assert.Contains("Health " + (3 - Attack(screen, "Ranger")), Line(screen, "card 0"));
        Assert.Contains("Health 2/3", Line(screen, "hero Ranger"));
        Assert.Contains("sound: CardAttack", _output.ToString());
        int rounds = 1;
        // rounds counts the swaps made. The short-circuit skips rounds++ on the check that finds
        // Therapy, so if it shows up after the second swap, rounds is 2 and the Ranger is expected
        // at 2/3. At most three swaps are made.
        while (!screen.Contains("Therapy") && rounds++ < 3)
        {
            screen = Do("card 1", "card 2");
        }
        Assert.Contains("card 3 Therapy(Clone): raised at (6.00, 1.00, 0.00)", screen);
        Assert.Contains("Health 3", Line(screen, "card 0"));
        Assert.Contains("Health " + (4 - rounds) + "/3", Line(screen, "hero Ranger"));
        screen = Do("card 0", "card 3");
        // Swapping Therapy into slot 0 brings it into the Knight's raised row, and it is expected
        // at 4 minus the Knight's attack.
        Assert.Contains("Health " + (4 - Attack(screen, "Knight")), Line(screen, "card 0 Therapy"));
    }

    [Fact]
    public void BuffCardsGiveTheirBuffsAndAreUsedUp()
    {
        var screen = Play("^Treat ^Weapon ^Armor ^HappyEnd", "start", "guide");
        var knight = Game.Heroes[0];
        // The Knight is set below full health so that HappyEnd's restore to 3/3 can be seen.
        knight.HealthValue = 2;
        Assert.Contains("Health 1", Line(screen, "card 0"));
        screen = Do("card 3", "card 3");
        Assert.Contains("Health 3/3", Line(screen, "hero Knight"));
        Assert.Empty(knight.Buffs);
        Assert.Contains("Attack x2", Line(screen, "card 0"));
        Do("card 2", "card 2");
        Assert.Equal(2, knight.Buffs.Single().AttackMultiValue);
        Do("card 1", "card 1", "card 0", "card 0");
        Assert.Equal(2, knight.Buffs.Count);
        Assert.True(knight.Buffs[1].ResistNextAttack);
        // Every buff card is removed from the queue once it has been used.
        Assert.Equal(0, Game.Queue.childCount);
        Assert.Contains("sound: GettingProperty", _output.ToString());
    }

    [Fact]
    public void UsingUpTheCardsWinsAndLosingAHeroLoses()
    {
        Assert.Contains("end panel: happy end", Play("Weapon", "start", "guide", "card 0", "card 0"));
        // The game ends with the hero: a counter that kills it is not followed by a strike, and
        // no move is taken after.
        foreach (var level in new[] { "Counter", "Monster" })
        {
            Play(level, "start", "guide");
            Game.Heroes[0].HealthValue = 1;
            var lost = Do("card 0", "card 0");
            Assert.Contains("end panel: bad end", lost);
            // After the end, further commands return the same screen unchanged.
            Assert.Equal(lost, Do("card 0", "card 0"));
        }
        // Three CardAttack sounds in total across these three games shows that a fatal counter is
        // followed by no strike.
        Assert.Equal(3, Regex.Matches(_output.ToString(), "sound: CardAttack").Count);
        foreach (var level in new[] { "Counter Counter Counter Counter", "Monster Monster Monster Monster Monster" })
        {
            var screen = Play(level, "start", "guide");
            // Nine rounds is the cap; the loop stops as soon as the bad end shows.
            for (int round = 0; round < 9 && !screen.Contains("bad end"); round++)
            {
                screen = Do("card 2", "card 3");
            }
            Assert.DoesNotContain("hero Ranger", screen);
            Assert.Contains("end panel: bad end", screen);
            Assert.DoesNotContain("happy end", screen);
        }
    }

    [Fact]
    public void BackOpensTheLevelSceneAndDestroysTheBattlesLevelData()
    {
        Play("Weapon", "start", "guide", "card 0", "card 0");
        var data = LevelDataBridge.Instance.data;
        Assert.Contains("scene: LevelScene", Do("back"));
        // The battle's level data object is destroyed on leaving, while Game still holds its own
        // level.
        Assert.True(data == null);
        Assert.True(Game.Level != null);
    }

    [Fact]
    public void OneAudioManagerPlaysEffectsBesideTheMusic()
    {
        Play("Monster Weapon", "start", "guide");
        var audio = AudioManager.Instance;
        Do("card 0", "card 0", "load HomeScene", "start");
        Assert.Same(audio, AudioManager.Instance);
        var sources = audio.GetComponents<AudioSource>();
        // The one manager survives the reload. It holds a source for the music and one for
        // CardAttack, and the music source loops; the music starts only once.
        Assert.Equal(new[] { "Music", "CardAttack" }, sources.Select(source => source.clip.name));
        Assert.True(sources[0].loop);
        Assert.Single(Regex.Matches(_output.ToString(), "sound: Music"));
        Assert.Contains("sound: BubbleAppear", _output.ToString());
    }

    [Fact]
    public void HeroAttackRollsThenMultipliesAddsAndSubtracts()
    {
        Play("Monster", "start");
        var hero = Game.Heroes[0];
        // Fifty samples show that the bare roll is only ever 1 or 2.
        Assert.Equal(new[] { 1, 2 }, Enumerable.Range(0, 50).Select(_ => hero.AttackValue).Distinct().OrderBy(a => a));
        hero.AddBuff(new Buff { AttackMultiValue = 2 });
        hero.AddBuff(new Buff { AttackUpValue = 1 });
        hero.AddBuff(new Buff { AttackDownValue = 2 });
        // The roll is multiplied, then the additions and subtractions are applied: roll 1 gives
        // 1*2+1-2 = 1, and roll 2 gives 2*2+1-2 = 3. Three buffs added leave two entries.
        Assert.Contains(hero.AttackValue, new[] { 1, 3 });
        Assert.Equal(2, hero.Buffs.Count);
        hero.AddBuff(new Buff { AttackDownValue = 5 });
        // A further 5 down pushes even the best roll below zero, and the result is held at 0.
        Assert.Equal(0, hero.AttackValue);
    }

    [Fact]
    public void HealthIgnoresRisesPastTheBasicStopsAtZeroAndArmourBlocksOneDrop()
    {
        Play("Monster", "start");
        var hero = Game.Heroes[0];
        var monster = Game.Queue.GetChild(0).GetComponent<MonsterCard>();
        // Both start at their basic health of 3, so a rise to 4 is ignored.
        hero.HealthValue = monster.HealthValue = 4;
        Assert.Equal(3, hero.HealthValue);
        Assert.Equal(3, monster.HealthValue);
        hero.AddBuff(new Buff { ResistNextAttack = true });
        // The resist buff absorbs this one drop, so health stays 3. The next drop, to -1, goes
        // through and stops at 0.
        hero.HealthValue = 1;
        Assert.Equal(3, hero.HealthValue);
        hero.HealthValue = monster.HealthValue = -1;
        Assert.Equal(0, hero.HealthValue);
        Assert.Equal(0, monster.HealthValue);
    }

    [Fact]
    public void ABuffLastsOneRoundEndMoreThanItsRoundTotal()
    {
        Play("Monster", "start");
        var hero = Game.Heroes[0];
        // A RoundTotal of 1 survives the first round end and is removed at the second, while a
        // default buff is gone after the first.
        var twoRounds = new Buff { RoundTotal = 1 };
        hero.AddBuff(twoRounds);
        hero.AddBuff(new Buff());
        BattleManager.Instance.RoundEndUpEvent.Invoke();
        Assert.Equal(new[] { twoRounds }, hero.Buffs);
        BattleManager.Instance.RoundEndUpEvent.Invoke();
        Assert.Empty(hero.Buffs);
    }

    [Fact]
    public void CounterHitsHeroesOnlyAndTherapyHealsBelowFullHealth()
    {
        Play("Counter Therapy", "start");
        var counter = Game.Queue.GetChild(0).GetComponent<CounterCard>();
        var therapy = Game.Queue.GetChild(1).GetComponent<TherapyCard>();
        // The counter leaves the Therapy card at 3 and takes the hero from 3 to 2.
        counter.Counter(therapy);
        counter.Counter(Game.Heroes[0]);
        Assert.Equal(3, therapy.HealthValue);
        Assert.Equal(2, Game.Heroes[0].HealthValue);
        // Therapy at full health has no effect; from 1 it heals by one, to 2.
        therapy.Therapy();
        Assert.Equal(3, therapy.HealthValue);
        therapy.HealthValue = 1;
        therapy.Therapy();
        Assert.Equal(2, therapy.HealthValue);
    }
}
