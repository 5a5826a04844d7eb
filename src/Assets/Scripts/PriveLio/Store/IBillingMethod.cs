/*
 * Declares the contract for a billing backend: setup, purchases, restoring transactions, and
 * opening or searching the store. Setup, purchase and restore report results through callbacks
 * rather than return values.
 */
using System;

namespace PriveLio.Store
{
    public interface IBillingMethod : IDisposable
    {
        void Initialize(Action<string> callback);
        void Dispose();
        void Purchase(string productIdentifier, bool consumable, Action<string> callback);
        void RestoreAllTransactions(Action<string[]> callback);
        /// <summary>
        /// Both parameters are optional, so callers can pass neither.
        /// </summary>
        void OpenStore(string storeParam = null, bool reviewPage = false);
        void SearchStore(string keyword);
    }
}
