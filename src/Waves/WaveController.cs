/*
 * Singleton that records launched waves, tracks the earliest pending wave and relays next-wave
 * calls between registered launchers. On a next-wave click it force-launches the launcher whose
 * next wave is soonest. The launch count is the number of distinct launched waves, compared with
 * the config's wave total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreLinq;
using SoundEffects;
using UnityEngine;

namespace Waves
{
    public class WaveController : MonoSingleton<WaveController>
    {
        protected HashSet<WaveData> waves = new HashSet<WaveData>();
        WaveData _lastLaunchedWave;

        public System.Action OnFirstWaveLaunchedEvent;
        /// <summary>
        /// Counts distinct launched waves, so adding the same wave again does not raise it.
        /// </summary>
        public int currWave => waves.Count;
        public int numWaves => wc.numWaves;
        public bool isLastWave => currWave >= numWaves;

        protected WaveConfig wc => WaveConfig.GetInstance();
        protected HashSet<WaveLauncher> waveLaunchers = new HashSet<WaveLauncher>();

        protected SoundManager sound => SoundManager.GetInstance();

        public WaveData nextWaveForLaunch { get; private set; }
        public bool nextWaveClicked { get; private set; }

        public WaveData lastWave => wc.lastWave;

        public WaveData AddLaunchedWave(WaveData _wave)
        {
            if (_wave == null) return null;
            waves.Add(_wave);
            _lastLaunchedWave = _wave;
            // Launching clears the pending wave so SetNextWaveForLaunch can offer a fresh one.
            nextWaveForLaunch = null;
            // The sound plays for id numWaves - 1, for example id 9 of 10 waves.
            if (_wave.id == numWaves - 1) OnLastWaveLaunched();
            return _wave;
        }

        public void SetNextWaveForLaunch(WaveData _wave)
        {
            if (_wave == null) return;
            // Keeps the earliest time: with 30 pending, a wave at 20 replaces it and one at 40 is
            // ignored.
            if (nextWaveForLaunch == null || _wave.time < nextWaveForLaunch.time)
            {
                nextWaveForLaunch = _wave;
            }
        }

        public void RegisterLauncher(WaveLauncher _waveLauncher)
        {
            if (_waveLauncher == null) return;
            waveLaunchers.Add(_waveLauncher);
        }

        public bool WaveLaunched(WaveData _wave)
        {
            return waves.Contains(_wave);
        }

        public void OnFirstWaveLaunched()
        {
            if (OnFirstWaveLaunchedEvent != null) OnFirstWaveLaunchedEvent();
        }

        private void OnLastWaveLaunched()
        {
            var sLastWave = sound.Load("SND_Last_Wave_Launched");
            if (sLastWave != null) sLastWave.Play();
        }

        public void OnAnotherWaveLauncherCalledNextWave(WaveLauncher _callerLauncher)
        {
            if (waveLaunchers == null || waveLaunchers.Count < 1) return;
            foreach (var waveLauncher in waveLaunchers)
            {
                if (waveLauncher == null) continue;
                if (waveLauncher == _callerLauncher) continue;
                waveLauncher.OnAnotherWaveLauncherCalledNextWave();
            }
        }

        public void OnNextWaveClicked(WaveLauncher launcher)
        {

            // Only one click is handled per indicator show. OnShowWaveIndicator clears the flag.
            if (nextWaveClicked) return;

            nextWaveClicked = true;
            WaveLauncher closestLauncher = null;
            // Candidates need a next wave that is not the last launched one.
            var _launchers = waveLaunchers.ToList().FindAll(wl => wl != null && wl.nextWave != null && wl.nextWave != _lastLaunchedWave);
            // Ties on closestWaveForLaunchTime go to whichever comes first in the set's
            // enumeration order.
            if (_launchers != null && _launchers.Count > 0) closestLauncher = _launchers.MinBy(wl => wl.closestWaveForLaunchTime).First();
            // With no candidate the flag stays set, so further clicks do nothing until the
            // indicator is shown again.
            if (closestLauncher == null) return;
            closestLauncher.ForceLaunchWaveOnClick();
        }

        public void OnShowWaveIndicator(WaveLauncher launcher) { nextWaveClicked = false; }
        public void OnHideWaveIndicator(WaveLauncher launcher) { }
    }
}
