using System.Collections.Generic;
using UnityEngine;

namespace Waves
{
    /// <summary>
    /// A scene's config: one instance holding a list of data rows.
    /// </summary>
    public abstract class MonoConfigBase<TData, TConfig> : MonoBehaviour where TConfig : MonoConfigBase<TData, TConfig>
    {
        protected static TConfig instance;
        protected List<TData> config = new List<TData>();
    }
}
