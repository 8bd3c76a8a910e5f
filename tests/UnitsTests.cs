/*
 * Tests enemy units moving on the path that UnitsScenario.BuildPath(12) returns: Pneumococcus
 * speed and healing auras, hits, defense and healing limits, the oxygen given on death, reaching
 * the path's end, timed speed-ups, how several unit types fight, and radius enter/leave callbacks.
 * The constructor resets the engine, seeds Random with 1 so that random behaviour repeats from run
 * to run, starts the game and builds the shared path. Units come from UnitsScenario, and time
 * moves forward through Engine.Run or Engine.Step.
 */
using System.Collections.Generic;
using Example;
using NewUnits;
using UnityEngine;
using Xunit;

namespace Tests
{
    using Assert = Xunit.Assert;

    public class UnitsTests
    {
        /// <summary>
        /// Counts radius entries and exits; its update calls FindNearbyEnemyUnits after the base
        /// update, so detection runs every frame.
        /// </summary>
        public class Probe : EnemyUnit
        {
            public int ins, outs;
            public override void Man_Update() { base.Man_Update(); FindNearbyEnemyUnits(); }
            protected override void OnEnemyInRadius(DefensiveUnit _enemyUnit) { ins++; }
            protected override void OnEnemyOutRadius(DefensiveUnit _enemyUnit) { outs++; }
        }

        readonly Path _path;
        readonly Player _player = Player.GetInstance();

        public UnitsTests()
        {
            Engine.Reset();
            // A fixed seed keeps the exact lives, positions and timings asserted below the same on
            // every run.
            Random.InitState(1);
            GameController.Play();
            _path = UnitsScenario.BuildPath(12);
        }

        [Fact]
        public void PneumococcusHealsSpeedsAndHidesFromADefenderThatCannotFightIt()
        {
            var ally = UnitsScenario.BuildEnemy<Tuberculosis>(_path, 1f);
            var pneumococcus = UnitsScenario.BuildEnemy<Pneumococcus>(_path, 0.6f);
            // Damaging the ally gives the pneumococcus something to heal; by 3.7 s the ally is
            // back at 75 lives.
            ally.Hit(22);
            Engine.Run(0.3f);
            // The ally now moves at the pneumococcus's starting speed, and its healing radius is
            // shown.
            Assert.Equal(pneumococcus.initSpeed, ally.speed);
            Assert.True(ally.healingRadius.activeSelf);

            Engine.Run(3.4f);
            Assert.Equal(75, ally.lives);
            Assert.Equal("Healing", pneumococcus.currAnimationID);
            Engine.Run(0.6f);
            Assert.Equal(UnitState.MoveOnPath, pneumococcus.state);
            Assert.True(pneumococcus.speed > pneumococcus.initSpeed);

            // The defender stands 1.4 to the left of the pneumococcus and targets it on the very
            // next step.
            var defender = UnitsScenario.BuildDefender(pneumococcus.position.x - 1.4f, 100, 10, 1.5f);
            Engine.Step(1f / 30);
            Assert.Same(pneumococcus, defender.target);
            Assert.Equal(UnitState.MoveOnPath, pneumococcus.state);
            Engine.Run(0.7f);
            // Within 0.7 s the pneumococcus turns invisible and the defender gives up its target,
            // which leaves the pneumococcus at 60 lives.
            Assert.Equal(Visibility.Invisible, pneumococcus.visibility);
            Assert.NotSame(pneumococcus, defender.target);
            Assert.Equal(60, pneumococcus.lives);
            Engine.PressKey(KeyCode.A);
            Engine.Step(1f / 30);
            Assert.Equal(UnitState.MoveOnPath, pneumococcus.state);

            // Killing the pneumococcus gives the ally back its own starting speed and turns off
            // its healing radius.
            pneumococcus.Kill();
            Assert.Equal(ally.initSpeed, ally.speed);
            Assert.False(ally.healingRadius.activeSelf);
        }

        [Fact]
        public void AnAllyKeepsItsRaisedSpeedWhileAnotherPneumococcusCoversIt()
        {
            var ally = UnitsScenario.BuildEnemy<Tuberculosis>(_path, 1f);
            var staying = UnitsScenario.BuildEnemy<Pneumococcus>(_path, 0.8f);
            var leaving = UnitsScenario.BuildEnemy<Pneumococcus>(_path, 1.2f);
            Engine.Run(0.3f);
            // This pneumococcus is moved away to x 6, but the ally keeps the raised speed because
            // the other one still covers it.
            leaving.position = new Vector3(6f, 0, 0);
            Engine.Run(0.3f);
            Assert.Equal(staying.initSpeed, ally.speed);
            Assert.True(ally.healingRadius.activeSelf);
        }

        [Fact]
        public void RockyKillsADefenderInRangeAndWalksOnCountingHits()
        {
            // The defender at 0.9 dies from a single Rocky hit within 2.5 s, and Rocky then walks
            // on to x 0.75.
            var rocky = UnitsScenario.BuildEnemy<Rocky>(_path, 0);
            var defender = UnitsScenario.BuildDefender(0.9f, 50, 10, 1.5f);
            Engine.Run(2.5f);
            Assert.Equal(UnitState.Dead, defender.state);
            Assert.Equal(1, rocky.hits);
            Assert.Equal(295, rocky.lives);
            Assert.Equal(UnitState.MoveOnPath, rocky.state);
            Assert.Equal(0.75f, rocky.position.x, 2);
        }

        [Fact]
        public void VoltIgnoresLevelAShotsAndShocksButNotOtherBuildings()
        {
            var volt = UnitsScenario.BuildEnemy<Volt>(_path, 0);
            var building = UnitsScenario.BuildShooter(0.5f, true);
            // While the shooter is level A, neither the shock nor its shots hurt Volt, so Volt
            // stays at 120 lives. Once the flag is cleared, Volt loses 7 lives within a second.
            UnitsScenario.BuildShock(0, 1, 20, 2).Strike();
            Engine.Run(2.1f);
            Assert.Equal(120, volt.lives);
            Assert.Equal(1.26f, volt.position.x, 2);

            building.isLevelA = false;
            Engine.Run(1f);
            Assert.Equal(113, volt.lives);
        }

        [Fact]
        public void RabiesMiniBarksAfterTwoToSixSecondsThenEveryTwoToSeven()
        {
            var barks = new List<float>();
            // Every sound must be a bark; the time of each one is recorded.
            Engine.onAudio += (_source, _action) => { Assert.StartsWith("Units_Rabies_Bark", _source.clip.name); barks.Add(Time.time); };
            UnitsScenario.BuildEnemy<Rabies_Mini>(_path, 0);
            Engine.Run(12);
            Assert.True(barks.Count >= 2);
            // The bounds sit 0.05 s above the 6 s and 7 s in the test name, allowing for time that
            // advances in frame steps.
            Assert.InRange(barks[0], 2f, 6.05f);
            for (var i = 1; i < barks.Count; i++) Assert.InRange(barks[i] - barks[i - 1], 2f, 7.05f);
        }

        [Fact]
        public void TuberculosisStopsForADefenderTradesHitsAndDiesGivingOxygen()
        {
            var tuberculosis = UnitsScenario.BuildEnemy<Tuberculosis>(_path, 0);
            // Tuberculosis moves 0.4 in the first second, which matches the 0.4 base speed in
            // ATimedSpeedUpWearsOff. It then stops to trade hits and dies two seconds later,
            // giving 15 oxygen.
            var defender = UnitsScenario.BuildDefender(1.2f, 30, 30, 0.6f);
            var oxygen = _player.oxygen;
            Engine.Run(1);
            Assert.Equal(0.4f, tuberculosis.position.x, 2);
            Engine.Run(1.9f);
            Assert.Equal(UnitState.Idle, tuberculosis.state);
            Assert.Equal(52, tuberculosis.lives);
            Assert.Equal(24, defender.lives);
            Engine.Run(2);
            Assert.Equal(UnitState.Dead, tuberculosis.state);
            Assert.Equal(oxygen + 15, _player.oxygen);
        }

        [Fact]
        public void DefenseLowersAHitAndAHealStopsAtFullLives()
        {
            var unit = UnitsScenario.BuildEnemy<Tuberculosis>(_path, 0);
            // Full lives are 80: Heal(15) from 72 would give 87 but stops at 80.
            unit.Hit(10);
            Assert.Equal(72, unit.lives);
            unit.Heal(15);
            Assert.Equal(80, unit.lives);
        }

        [Fact]
        public void DeathGivesItsOxygenOnce()
        {
            var unit = UnitsScenario.BuildEnemy<Tuberculosis>(_path, 0);
            var oxygen = _player.oxygen;
            // The hit after Kill gives no second reward, so oxygen rises by 15 only once, and the
            // unit leaves the enemy list.
            unit.Hit(100);
            unit.Kill();
            unit.Hit(100);
            Assert.Equal(oxygen + 15, _player.oxygen);
            Assert.DoesNotContain(unit, UnitsController.GetInstance().enemyUnits);
        }

        [Fact]
        public void ThePathsEndTakesLivesAndNoOxygen()
        {
            // Starting at 11.9 on a path of length 12, the unit reaches the end within 0.5 s. The
            // player loses 2 lives, gains no oxygen, and the unit is dead.
            var unit = UnitsScenario.BuildEnemy<Tuberculosis>(_path, 11.9f);
            var lives = _player.lives;
            var oxygen = _player.oxygen;
            Engine.Run(0.5f);
            Assert.Equal(lives - 2, _player.lives);
            Assert.Equal(oxygen, _player.oxygen);
            Assert.Equal(UnitState.Dead, unit.state);
        }

        [Fact]
        public void ATimedSpeedUpWearsOff()
        {
            var unit = UnitsScenario.BuildEnemy<Tuberculosis>(_path, 0);
            // A 0.5 boost lifts the 0.4 base speed by 50% to 0.6. It still holds at 0.9 s and is
            // back to 0.4 at 1.1 s, so it lasts about 1 s.
            unit.SpeedUpByPercentsForSeconds(0.5f, 1);
            Assert.Equal(0.6f, unit.speed, 3);
            Engine.Run(0.9f);
            Assert.Equal(0.6f, unit.speed, 3);
            Engine.Run(0.2f);
            Assert.Equal(0.4f, unit.speed, 3);
        }

        [Fact]
        public void FindNearbyUnitsCallsInAndOutOnceEach()
        {
            var probe = UnitsScenario.BuildEnemy<Probe>(_path, 0);
            // The defender starts close and is then moved to x 3. Although detection runs every
            // frame, entering and leaving are each reported exactly once.
            var defender = UnitsScenario.BuildDefender(0.2f, 50, 0, 1);
            Engine.Run(0.3f);
            defender.position = new Vector3(3, 0, 0);
            Engine.Run(0.3f);
            Assert.Equal(1, probe.ins);
            Assert.Equal(1, probe.outs);
        }
    }
}
