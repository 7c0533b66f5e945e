using System;
using UnityEngine;

namespace KarmaFramework
{
    /// <summary>
    /// Wraps the store's one non-consumable product, the full version. Loaded from
    /// Resources "Prefabs/Misc/Purchaser".
    /// </summary>
    public class Purchaser : MonoBehaviour
    {
        /// <summary>
        /// True once the store has answered the initialisation.
        /// </summary>
        public bool Initialized { get; private set; }
        /// <summary>
        /// True when the initialisation failed.
        /// </summary>
        public bool Failed { get; private set; }

        public void InitializePurchasing()
        {
            throw new NotImplementedException();
        }

        public bool HasFullVersion()
        {
            throw new NotImplementedException();
        }

        public void BuyFullVersion(Action onSuccess, Action onFail)
        {
            throw new NotImplementedException();
        }
    }
}
