/*
 * Checks that the store's save file is loaded again on a new run. NewRunStore restarts the host
 * and builds a fresh Store through the engine, so the second store can only know the changed coins
 * and ticket if Save wrote them to the test's data folder.
 */
using Example;
using Market;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StoreTests : Run
    {
        static Store NewRunStore()
        {
            Host.Restart();
            return Engine.Build(() => Scenes.Store());
        }

        [Fact]
        public void TheSaveFileIsReadBackOnTheNextRun()
        {
            Store store = NewRunStore();
            store.FindCoin().Stock = 4321;
            store.FindCarTicket(ePlayerCarType.MotoChopper).Quantity = 1;
            // The second NewRunStore can read back only what this call wrote.
            store.Save();

            store = NewRunStore();
            Assert.Equal(4321, store.FindCoin().Stock);
            Assert.True(store.FindCarTicket(ePlayerCarType.MotoChopper).IsBought());
            // The bike the catalogue starts with owned is not counted twice.
            Assert.Equal(1, store.FindCarTicket(ePlayerCarType.MotoBrough).Quantity);
        }
    }
}
