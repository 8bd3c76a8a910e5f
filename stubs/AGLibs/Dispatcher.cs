// Stands in for the plugin library's main-thread dispatcher.
using System;
using System.Collections.Generic;

namespace AGLibs
{
    public class Dispatcher : MonoSingleton<Dispatcher>
    {
        private readonly Queue<Action> _queue = new Queue<Action>();

        public void RunOnMainThread(Action _action)
        {
            lock (_queue) _queue.Enqueue(_action);
        }

        private void Update()
        {
            Action[] actions;
            lock (_queue)
            {
                actions = _queue.ToArray();
                _queue.Clear();
            }
            foreach (var action in actions) action();
        }
    }
}
