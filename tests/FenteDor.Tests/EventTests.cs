/*
 * Checks that EventDispatcher holds a dispatched event until OnTick delivers its value to the
 * listener, and that both instance accessors give one object.
 */
using Xunit;

namespace FenteDor.Tests
{
    public class EventTests
    {
        [Fact]
        public void DispatchedEventReachesItsListenerOnTheNextTick()
        {
            EventDispatcher dispatcher = new EventDispatcher();
            object received = null;
            dispatcher.RegistEventListener("TestEvent", e => received = e.eventValue);
            dispatcher.DispatchEvent("TestEvent", 7);
            // Dispatch only queues the event; the listener has not run yet.
            Assert.Null(received);
            dispatcher.OnTick();
            Assert.Equal(7, received);
        }

        [Fact]
        public void SingletonInstanceIsOneObject()
        {
            Assert.Same(Singleton<EventDispatcher>.Instance, EventDispatcher.Instance);
        }
    }
}
