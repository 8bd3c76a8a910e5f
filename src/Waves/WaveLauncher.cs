using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Waves
{
    /// <summary>
    /// Launches one path's waves at their times on its own clock, spawns their units on the path
    /// and shows the shared indicator counting down to its next wave.
    /// </summary>
    public class WaveLauncher : MonoBehaviourAG
    {
        public int pathIndex;
        public Path path;
        public WaveIndicator waveIndicator;

        private List<WaveData> _waves;
        private int _nextIndex;
        private float _time, _previousWaveTime;
        private bool _indicatorShown;
        private readonly List<KeyValuePair<float, UnitData>> _spawns = new List<KeyValuePair<float, UnitData>>();

        protected WaveController waveController => WaveController.GetInstance();

        /// <summary>Its first wave not yet launched.</summary>
        public WaveData nextWave => _nextIndex < _waves.Count ? _waves[_nextIndex] : null;
        public float closestWaveForLaunchTime => nextWave != null ? nextWave.time - _time : 0f;

        // The remaining time over the wait since its previous wave: 1 just after it, 0 at launch.
        private float remainingFraction => closestWaveForLaunchTime / (nextWave.time - _previousWaveTime);

        private void Start()
        {
            _waves = WaveConfig.GetInstance().GetWavesForPath(pathIndex).OrderBy(_wave => _wave.time).ToList();
            waveController.RegisterLauncher(this);
        }

        private void Update()
        {
            _time += Time.deltaTime;
            if (nextWave != null && _time >= nextWave.time) Launch(nextWave);

            foreach (var spawn in _spawns.Where(_spawn => _spawn.Key <= _time).ToList())
            {
                _spawns.Remove(spawn);
                UnitsController.GetInstance().Spawn(spawn.Value.unitType, path);
            }

            if (nextWave == null) return;
            waveController.SetNextWaveForLaunch(nextWave);
            ShowIndicator();
            waveIndicator.SetRemainingWaveTime(this, remainingFraction);
            if (_indicatorShown) waveIndicator.SetArrowDirection(path.points[0]);
        }

        public void ForceLaunchWaveOnClick()
        {
            waveIndicator.ShowAdditionIcon(WaveConfig.GetInstance().priceForNextWave * remainingFraction);
            _time = nextWave.time;
            Launch(nextWave);
            waveController.OnAnotherWaveLauncherCalledNextWave(this);
        }

        public void OnAnotherWaveLauncherCalledNextWave()
        {
            // Its clock moves up to the latest launched wave's time, as the caller's did.
            foreach (WaveData wave in WaveConfig.GetInstance().waves)
            {
                if (waveController.WaveLaunched(wave)) _time = Mathf.Max(_time, wave.time);
            }
            if (nextWave != null && waveController.WaveLaunched(nextWave)) Launch(nextWave);
        }

        private void Launch(WaveData _wave)
        {
            _nextIndex++;
            _previousWaveTime = _wave.time;
            bool first = waveController.currWave == 0;
            // A wave that another path's launcher already launched is added once.
            if (!waveController.WaveLaunched(_wave)) waveController.AddLaunchedWave(_wave);
            if (first) waveController.OnFirstWaveLaunched();

            foreach (UnitData unit in _wave.units)
            {
                if (unit.pathIndex == pathIndex) _spawns.Add(new KeyValuePair<float, UnitData>(_wave.time + unit.time, unit));
            }
            HideIndicator();
        }

        private void ShowIndicator()
        {
            if (_indicatorShown) return;
            // Show(this) claims the indicator only when no other launcher holds it.
            bool hidden = waveIndicator.status == UITweenAdjustedByDPI.TweenStatus.Hide || waveIndicator.status == UITweenAdjustedByDPI.TweenStatus.Hiding;
            waveIndicator.Show(this);
            if (!hidden || waveIndicator.status != UITweenAdjustedByDPI.TweenStatus.Showing) return;

            _indicatorShown = true;
            waveIndicator.OnNextWaveCalled += OnNextWaveCalled;
            waveController.OnShowWaveIndicator(this);
        }

        private void HideIndicator()
        {
            if (!_indicatorShown) return;
            _indicatorShown = false;
            waveIndicator.OnNextWaveCalled -= OnNextWaveCalled;
            waveIndicator.Hide(this);
            waveController.OnHideWaveIndicator(this);
        }

        private void OnNextWaveCalled(WaveIndicator _indicator)
        {
            waveController.OnNextWaveClicked(this);
        }
    }
}
