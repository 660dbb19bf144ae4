/*
 * Checks that when a handler removes itself from EventDispatcher.SELF while its event is being
 * published, the other handlers of that event are still called, and that the removal holds for the
 * next publish.
 */
using System.Collections.Generic;
using Xunit;

public class DispatcherTests
{
	// Launch steps and panels unregister their handler from inside it.
	[Fact]
	public void HandlerRemovingItselfDuringPublishLeavesTheOthersCalled()
	{
		List<string> calls = new List<string>();
		// Declared as null first so the lambda can refer to itself when it unregisters.
		EventHandler first = null;
		first = data => { calls.Add("first"); EventDispatcher.SELF.RemoveEventHandle("TEST_SELF_REMOVE", first); };
		EventHandler second = data => calls.Add("second");
		EventDispatcher.SELF.RegistEventHandle("TEST_SELF_REMOVE", first);
		EventDispatcher.SELF.RegistEventHandle("TEST_SELF_REMOVE", second);

		EventDispatcher.SELF.Publish("TEST_SELF_REMOVE");
		EventDispatcher.SELF.Publish("TEST_SELF_REMOVE");

		Assert.Equal(new[] { "first", "second", "second" }, calls);
	}
}
